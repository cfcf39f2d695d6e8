<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CashierPage.aspx.cs" Inherits="ObsaRen.CashierModule.login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Cashier Login</title>
    <script type="text/javascript" src="../Scripts/service.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="scr" runat="server" />
        <asp:UpdatePanel ID="up" runat="server">
            <ContentTemplate>
                Company <select id="company" onchange="loadCounters()"></select>
                User <select id="user"></select>
                Password <input type="password" id="password" />
                <input type="button" value="Login" onclick="login()" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
    <script type="text/javascript">
        var users = [];
        callService('CashierModule.asmx/GetCompanyList', {}, function (list) {
            document.getElementById('company').innerHTML = (list || []).map(function (c) { return '<option value="' + c.companyid + '">' + c.companyname + '</option>'; }).join('');
            loadCounters();
        });
        function loadCounters() {
            callService('CashierModule.asmx/GetCounterlist', { cmpid: parseInt(value('company') || '0'), moduleid: 1 }, function (json) {
                users = JSON.parse(json || '[]');
                document.getElementById('user').innerHTML = users.map(function (u, i) { return '<option value="' + i + '">' + u.label + '</option>'; }).join('');
            });
        }
        function login() {
            var u = users[parseInt(value('user'))];
            if (!u) return;
            var v = u.value.split('\u03c6');
            callService('CashierModule.asmx/PasswordMatch', { password: value('password'), roleid: v[1], companyid: value('company'), userid: v[0], username: u.label }, function (ok) {
                if (ok) { sessionStorage.setItem('userid', v[0]); location.href = 'CashierPage.aspx'; } else { alert('Invalid password'); }
            });
        }
    </script>
</body>
</html>
