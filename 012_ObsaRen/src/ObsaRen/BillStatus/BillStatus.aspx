<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BillStatus.aspx.cs" Inherits="ObsaRen.BillStatus.BillStatus" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Bill Status</title>
    <script type="text/javascript" src="../Scripts/service.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        Company <input type="text" id="cmpid" value="1" />
        Year <input type="text" id="tranyear" />
        Dashboard <input type="text" id="dashboardid" value="1" />
        From <input type="date" id="fromdate" /> To <input type="date" id="todate" />
        <input type="button" value="Show" onclick="loadBillStatus()" />
        <input type="button" value="Live status" onclick="loadLiveStatus()" />
        <div id="billstatus"></div>
        <div id="livestatus"></div>
    </form>
    <script type="text/javascript">
        function filter() {
            return { cmpid: value('cmpid'), tranyear: value('tranyear'), dashboardid: value('dashboardid'), fromdate: value('fromdate'), todate: value('todate'), tablename: '', defaultcondition: '' };
        }
        function loadBillStatus() {
            callService('BillStatusService.asmx/GetBillStatus', { headerdata: headerdata(filter()) }, function (rows) {
                document.getElementById('billstatus').innerHTML = (rows || []).map(function (r) { return r.tblstring || ""; }).join('');
            });
        }
        function loadLiveStatus() {
            callService('BillStatusService.asmx/GetLiveBillStatus', { headerdata: headerdata(filter()) }, function (rows) { showTable('livestatus', rows); });
        }
    </script>
</body>
</html>
