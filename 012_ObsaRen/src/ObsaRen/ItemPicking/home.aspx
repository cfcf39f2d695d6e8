<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="home.aspx.cs" Inherits="ObsaRen.ItemPicking.home" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Item Picking</title>
    <script type="text/javascript" src="../Scripts/service.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="menu"></div>
        <div>Racks <span id="racks"></span> <input type="button" value="Save racks" onclick="saveRacks()" /></div>
    </form>
    <script type="text/javascript">
        var q = new URLSearchParams(location.search);
        var deviceid = q.get('deviceid') || '', userid = q.get('userid') || '0';
        callService('itempicking.asmx/GetItemPickingMenu', { headerdata: headerdata({ screenid: '0', deviceid: deviceid, userid: userid }) }, function (menu) {
            document.getElementById('menu').innerHTML = (menu || []).filter(function (m) { return m.bdm_active == 1; })
                .map(function (m) { return '<div><a href="' + (m.bdm_web_url || ('ItemPicking.aspx?userid=' + userid + '&screenid=' + m.bdm_id + '&deviceid=' + deviceid)) + '">' + m.bdm_desc + '</a></div>'; }).join('');
        });
        callService('itempicking.asmx/GetRackList', { headerdata: headerdata({ mtr_id: deviceid }) }, function (racks) {
            document.getElementById('racks').innerHTML = (racks || []).map(function (r) { return '<label><input type="checkbox" name="rack" value="' + r.rack_id + '"' + (r.device_mapped ? ' checked' : '') + ' />' + r.rack_name + '</label>'; }).join(' ');
        });
        function saveRacks() {
            var ids = Array.prototype.map.call(document.querySelectorAll('input[name=rack]:checked'), function (c) { return c.value; }).join(',');
            callService('itempicking.asmx/SaveTempRackIDS', { headerdata: headerdata({ deviceid: deviceid, rackids: ids, ispackerscreen: '0' }) }, function (r) { alert((r[0] || {}).successmessage || (r[0] || {}).errormessage); });
        }
    </script>
</body>
</html>
