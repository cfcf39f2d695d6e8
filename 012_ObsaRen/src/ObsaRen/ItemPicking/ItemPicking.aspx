<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ItemPicking.aspx.cs" Inherits="ObsaRen.ItemPicking.ItemPicking" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Item Picking</title>
    <script type="text/javascript" src="../Scripts/service.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <a id="homelink" href="home.aspx">Menu</a>
        <div id="bills"></div>
        <div>Tray barcode <input type="text" id="traybarcode" /> <input type="button" value="Assign tray" onclick="assignTray()" /></div>
        <div id="products"></div>
        <input type="button" value="Save" onclick="savePicks(0)" /> <input type="button" value="Hold" onclick="savePicks(1)" />
    </form>
    <script type="text/javascript">
        var q = new URLSearchParams(location.search);
        var deviceid = q.get('deviceid') || '', userid = q.get('userid') || '0', screenid = q.get('screenid') || '0';
        var bill = null, products = [];
        document.getElementById('homelink').href = 'home.aspx?userid=' + userid + '&deviceid=' + deviceid;
        function loadBills() {
            callService('itempicking.asmx/GetBillDetails', { headerdata: headerdata({ screenid: screenid, deviceid: deviceid, userid: userid, filterid: '0', filtervalues: '', isascending: '1' }) }, function (rows) {
                document.getElementById('bills').innerHTML = (rows || []).map(function (b, i) { return '<div><a href="#" onclick="selectBill(' + i + ');return false;">' + b.sh_billno + '</a> ' + b.sh_billdate + ' ' + b.cus_name + ' (' + b.itemcount + ')</div>'; }).join('');
                window.bills = rows || [];
            });
        }
        function selectBill(i) {
            bill = window.bills[i];
            callService('itempicking.asmx/GetProductDetails', { headerdata: headerdata({ screenid: screenid, deviceid: deviceid, seqno: bill.sh_seqno, companyid: bill.sh_companyid, tranyear: bill.sh_tranyear }) }, function (rows) {
                products = rows || [];
                document.getElementById('products').innerHTML = products.map(function (p, j) { return '<div>' + p.sd_product_code + ' ' + p.sd_bat_batchno + ' qty ' + p.sd_totalqty + ' picked <input type="text" id="qty' + j + '" value="' + p.sd_totalqty + '" /></div>'; }).join('');
            });
        }
        function assignTray() {
            if (!bill) return;
            callService('itempicking.asmx/TrayAssign', { headerdata: headerdata({ mtr_id: deviceid, siph_sh_seqno: bill.sh_seqno, siph_sh_companyid: bill.sh_companyid, siph_sh_tranyear: bill.sh_tranyear, siph_sh_billserial_billno: bill.sh_billno, siph_barcode: value('traybarcode'), siph_bdm_id: screenid, sipl_user_id: userid, sipl_start_date: new Date().toISOString().substring(0, 19).replace('T', ' ') }) }, function (r) { alert((r[0] || {}).successmessage || (r[0] || {}).errormessage); });
        }
        function savePicks(hold) {
            var rows = products.map(function (p, j) { return { seqno: bill.sh_seqno, companyid: bill.sh_companyid, tranyear: bill.sh_tranyear, sno: p.sd_sno, product_code: p.sd_product_code, batchid: p.sd_batchid, qty: value('qty' + j), psids_id: p.psids_id, bdm_id: screenid, userid: userid, hold: hold }; });
            callService('itempicking.asmx/SavePickerItems', { headerdata: JSON.stringify(rows) }, function (r) { alert((r[0] || {}).successmessage || (r[0] || {}).errormessage); loadBills(); });
        }
        loadBills();
    </script>
</body>
</html>
