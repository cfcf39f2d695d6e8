<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Newstocktaking.aspx.cs" Inherits="ObsaRen.StockTracking.Newstocktaking" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Stock Taking</title>
    <script type="text/javascript" src="../Scripts/service.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div>Transaction <span id="transid"></span> <span id="transtatus"></span>
            <input type="button" value="Close" onclick="closeTaking()" /> <input type="button" value="Clear" onclick="clearTaking()" /></div>
        Manufacturer <select id="mfrid"><option value="">All</option></select>
        Rack <select id="rackid"><option value="">All</option></select>
        Category <select id="pcatid"><option value="">All</option></select>
        Search <input type="text" id="searchtext" /> <input type="button" value="Find" onclick="findProducts()" />
        <div id="products"></div>
        <div id="batches"></div>
        <input type="button" value="Report" onclick="report()" />
        <div id="report"></div>
    </form>
    <script type="text/javascript">
        var st = 'Web_StockTaking.asmx/', userid = sessionStorage.getItem('userid') || '0', companyid = sessionStorage.getItem('companyid') || '0', transid = '0', product = null;
        function loadStatus() {
            callService(st + 'GetStockStatus', { headerdata: headerdata({ userid: userid, cmpid: companyid, tag: 's' }) }, function (rows) {
                var s = (rows || [])[0] || {}; transid = s.transid || '0';
                document.getElementById('transid').innerText = transid + ' ' + (s.date || '');
                document.getElementById('transtatus').innerText = s.transtatus || '';
            });
        }
        ['mfr', 'rack', 'itemcat'].forEach(function (type) {
            callService(st + 'GetFilterRecords', { headerdata: headerdata({ cmpid: companyid, type: type }) }, function (rows) {
                var id = type == 'mfr' ? 'mfrid' : type == 'rack' ? 'rackid' : 'pcatid';
                document.getElementById(id).innerHTML += (rows || []).map(function (r) { return '<option value="' + r.FilterId + '">' + r.FilterName + '</option>'; }).join('');
            });
        });
        function findProducts() {
            callService(st + 'GetProductList', { headerdata: headerdata({ searchtext: value('searchtext'), companyid: companyid, mfrid: value('mfrid'), rackid: value('rackid'), pcatid: value('pcatid') }) }, function (rows) {
                window.products = rows || [];
                document.getElementById('products').innerHTML = window.products.map(function (p, i) { return '<div><a href="#" onclick="selectProduct(' + i + ');return false;">' + p.prod_code + ' ' + p.prod_name + ' ' + p.prod_pack + '</a></div>'; }).join('');
            });
        }
        function selectProduct(i) {
            product = window.products[i];
            callService(st + 'GetBatchList', { headerdata: headerdata({ productcode: product.prod_code, batchid: '', userid: userid }) }, function (rows) {
                window.batches = rows || [];
                document.getElementById('batches').innerHTML = window.batches.map(function (b, j) { return '<div>' + b.bat_batchno + ' ' + b.bat_expiry + ' MRP ' + b.bat_mrp + ' ' + b.bat_godown_name + ' count <input type="text" id="count' + j + '" value="' + (b.taking_qty || '') + '" /> <input type="button" value="Save" onclick="saveCount(' + j + ')" /></div>'; }).join('');
            });
        }
        function saveCount(j) {
            var b = window.batches[j];
            callService(st + 'SaveOrder', { headerdata: headerdata({ transid: transid, userid: userid, companyid: companyid, productcode: product.prod_code, batchid: b.bat_batchid, qty: value('count' + j) }) }, function (r) { loadStatus(); alert(((r || [])[0] || {}).stroutput || ''); });
        }
        function closeTaking() { callService(st + 'StatusClose', { headerdata: headerdata({ companyid: companyid, userid: userid }) }, loadStatus); }
        function clearTaking() { callService(st + 'ClearTransaction', { headerdata: headerdata({ companyid: companyid, userid: userid, transid: transid }) }, loadStatus); }
        function report() {
            callService(st + 'GetReportHeader', { headerdata: headerdata({ userid: userid }) }, function (rows) { showTable('report', rows); });
        }
        loadStatus();
    </script>
</body>
</html>
