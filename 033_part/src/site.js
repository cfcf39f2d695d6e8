// Script the pages and the server-side code call (plainest form): message boxes, the loading note,
// the session expiry warning and the client-side calls to AutoCompleteService.asmx and page methods.
function byId(id) { return document.getElementById(id); }
function showBox(text) { if (text) alert(text); }
function ShowPopupValidation(msg) { showBox(msg || 'Please check the entered values.'); }
function ShowPopupvalidate(msg) { showBox(msg); }
function ShowEndDateValidate() { showBox('To date must not be before from date.'); }
function ShowPopup() { var p = document.querySelector('.popup'); if (p) p.style.display = 'block'; }
function ShowLoading(msg) { var l = byId('loading'); if (!l) { l = document.createElement('div'); l.id = 'loading'; l.className = 'loading'; document.body.appendChild(l); } l.innerHTML = msg || 'Loading...'; l.style.display = 'block'; }
function hideprogress() { var l = byId('loading'); if (l) l.style.display = 'none'; }
function onhidepop() { document.querySelectorAll('.popup,.modalBackground').forEach(function (p) { p.style.display = 'none'; }); }
function showmessage() { var p = document.querySelector('.popup'); if (p) p.style.display = 'block'; }
function mpshow() { showmessage(); }
function Expiryalert(msg) { showBox(msg); }
function alertmsg(msg) { showBox(msg); }
function SessionExpireAlert(timeout) {
    setTimeout(function () { alert('Your session is about to expire.'); }, Math.max(timeout - 60000, 1000));
    setTimeout(function () { window.top.location = 'SessionTimeout.aspx'; }, timeout);
}
// JSON call to a [WebMethod] of AutoCompleteService.asmx or of the page (PageMethods)
function callService(url, args, done) {
    var x = new XMLHttpRequest();
    x.open('POST', url, true);
    x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
    x.onload = function () { var r = null; try { r = JSON.parse(x.responseText); } catch (e) { } done(r && r.d !== undefined ? r.d : r, x.status); };
    x.send(JSON.stringify(args || {}));
}
function Orderdelete(productcode) {
    if (!confirm('Delete this product from the order?')) return;
    callService('AutoCompleteService.asmx/Orderdelete', { productcode: String(productcode) }, function () { location.reload(); });
}
// Product search (order page): fills a list from AutoCompleteService.GetAutoCompleteData; picking a row
// puts the product string (fields joined with the phi sign) into the code box and its name into the name box.
function productSearch(box, listId, codeBoxId, nameBoxId, customerBoxId) {
    var text = box.value;
    if (text.length < 2) return;
    var cust = customerBoxId && byId(customerBoxId) ? byId(customerBoxId).value : '0';
    callService('AutoCompleteService.asmx/GetAutoCompleteData', { username: text, userType: '', customerCode: cust || '0', companyid: '', mfrcode: '', showstockonly: '0' }, function (rows) {
        var list = byId(listId);
        list.innerHTML = '';
        (rows || []).forEach(function (r) {
            var f = r.split('\u03c6');
            var o = document.createElement('option');
            o.value = f[0] + '\u03c6' + f[2] + '\u03c6' + f[4] + '\u03c6' + f[5] + '\u03c6' + f[13] + '\u03c6' + f[7] + '\u03c6' + f[8] + '\u03c6' + f[9] + '\u03c6' + f[10] + '\u03c6' + f[11] + '\u03c6' + f[12] + '\u03c6' + f[3] + '\u03c6' + f[15];
            o.text = f[2] + '  (' + f[1] + ')  rate ' + f[4] + '  MRP ' + f[5] + '  stock ' + f[13];
            list.appendChild(o);
        });
        list.onchange = function () { byId(codeBoxId).value = list.value; byId(nameBoxId).value = list.options[list.selectedIndex].text.split('  (')[0]; };
        if (list.options.length) { list.selectedIndex = 0; list.onchange(); }
    });
}
function customerSearch(box, listId, codeBoxId, nameBoxId, custype, loginid) {
    if (box.value.length < 1) return;
    callService('AutoCompleteService.asmx/GetCustomerData', { username: box.value, custype: custype || '', loginid: loginid || '', loginuseraccesscompany: '' }, function (rows) {
        var list = byId(listId);
        list.innerHTML = '';
        (rows || []).forEach(function (r) {
            var f = r.split('|');
            var o = document.createElement('option');
            o.value = f[0]; o.text = f[1];
            list.appendChild(o);
        });
        list.onchange = function () { byId(codeBoxId).value = list.value; byId(nameBoxId).value = list.options[list.selectedIndex].text; };
        if (list.options.length) { list.selectedIndex = 0; list.onchange(); }
    });
}
// testexcel.aspx: products for an imported line (SearchProduct gives "name|stock|code"); the pick fills GetProdID / GetQty
function excelProductSearch(box) {
    var listId = box.id + '_list', list = byId(listId);
    if (!list) { list = document.createElement('datalist'); list.id = listId; document.body.appendChild(list); box.setAttribute('list', listId); }
    callService('testexcel.aspx/SearchProduct', { prefixText: box.value, count: 10 }, function (rows) {
        list.innerHTML = '';
        (rows || []).forEach(function (r) { var o = document.createElement('option'); o.value = r; list.appendChild(o); });
    });
}
function excelProductPick(box) { var f = box.value.split('|'); byId('GetProdID').value = f[2] || ''; byId('GetQty').value = f[1] || ''; }
