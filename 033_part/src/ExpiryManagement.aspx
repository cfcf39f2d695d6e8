<%@ Page Language="C#" AutoEventWireup="true" Inherits="ExpiryManagement" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Expiry / return entry</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<h3>Expiry / return entry</h3>
<p>Customer code <input type="text" id="custcode" value="<%= Session["UserID"] %>" /> name <input type="text" id="custname" />
   <input type="hidden" id="utype" value="<%= Session["uType"] %>" /></p>
<p>Product <input type="text" id="product" autocomplete="off" onkeyup="productSearch(this,'prodlist','prodcode','product','custcode');" />
   <select id="prodlist"></select><input type="hidden" id="prodcode" />
   Batch <input type="text" id="batch" size="8" /> Expiry (MM/yy) <input type="text" id="expiry" size="5" />
   Qty <input type="number" id="qty" style="width:60px" /> Reason <input type="text" id="reason" />
   <input type="button" value="Add" onclick="expiryAdd();" /></p>
<table id="items"><tr><th>#</th><th>Product</th><th>Batch</th><th>Expiry</th><th>Qty</th><th>MRP</th><th>Reason</th></tr></table>
<p><input type="button" value="Save" onclick="expirySave();" /> <input type="button" value="Clear" onclick="expiryClear();" /> <span id="message"></span></p>
<script type="text/javascript">
// the page's rows as the page methods take them (JSON, one object a product); the cart is kept by AddCart (screen 'WE')
var rows = [];
function rowsJson() { return JSON.stringify(rows); }
function show() {
    var t = byId('items');
    while (t.rows.length > 1) t.deleteRow(1);
    rows.forEach(function (r) { var tr = t.insertRow(-1); [r.wemd_rowno, r.wemd_product_code, r.wemd_batchno, r.wemd_expiry, r.wemd_qty, r.wemd_mrp, r.wemd_reason].forEach(function (v) { tr.insertCell(-1).innerText = v; }); });
}
function expiryAdd() {
    var f = byId('prodcode').value.split('\u03c6');
    rows.push({ weh_custcode: byId('custcode').value, weh_companyid: f[8] || '1', wemd_rowno: String(rows.length + 1), wemd_product_code: f[0], wemd_batchno: byId('batch').value,
        wemd_expiry: byId('expiry').value, wemd_qty: byId('qty').value, wemd_mrp: f[3] || '0', wemd_reason: byId('reason').value,
        customername: byId('custname').value, utype: byId('utype').value, screentag: 'WE' });
    show();
    callService('ExpiryManagement.aspx/AddCart', { headerdata: rowsJson() }, function (r) { byId('message').innerText = r && r[0] ? r[0].successmessage + r[0].errormessage : ''; });
}
function expirySave() {
    callService('ExpiryManagement.aspx/ExpirySave', { headerdata: rowsJson() }, function (r) { byId('message').innerText = r && r[0] ? r[0].successmessage + r[0].errormessage : ''; if (r && r[0] && !r[0].errormessage) { rows = []; show(); } });
}
function expiryClear() {
    callService('ExpiryManagement.aspx/ClearCookiesData', { customerid: byId('custcode').value }, function () { rows = []; show(); });
}
callService('ExpiryManagement.aspx/GetCookiesData', { customerid: byId('custcode').value }, function (list) {
    (list || []).forEach(function (p) { rows.push({ weh_custcode: byId('custcode').value, weh_companyid: p.CompanyID, wemd_rowno: String(p.Row_Number), wemd_product_code: p.Product_Code, wemd_batchno: p.Boxpack,
        wemd_expiry: p.Prod_Expiry_Age, wemd_qty: String(p.Quantity), wemd_mrp: String(p.MRP), wemd_reason: p.MFR, customername: byId('custname').value, utype: byId('utype').value, screentag: 'WE' }); });
    show();
});
</script>
</form>
</body>
</html>
