<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="login.aspx.cs" Inherits="ObsaRen.StockTracking.login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Stock Taking Login</title>
    <script type="text/javascript" src="../Scripts/service.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        Company <select id="company" onchange="loadUsers()"></select>
        User <select id="user"></select>
        Password <input type="password" id="password" />
        <input type="button" value="Login" onclick="login()" />
    </form>
    <script type="text/javascript">
        var cm = '../CashierModule/CashierModule.asmx/', users = [];
        callService(cm + 'GetCompanyList', {}, function (list) {
            document.getElementById('company').innerHTML = (list || []).map(function (c) { return '<option value="' + c.companyid + '">' + c.companyname + '</option>'; }).join('');
            loadUsers();
        });
        function loadUsers() {
            callService(cm + 'GetCounterlist', { cmpid: parseInt(value('company') || '0'), moduleid: 2 }, function (json) {
                users = JSON.parse(json || '[]');
                document.getElementById('user').innerHTML = users.map(function (u, i) { return '<option value="' + i + '">' + u.label + '</option>'; }).join('');
            });
        }
        function login() {
            var u = users[parseInt(value('user'))];
            if (!u) return;
            var v = u.value.split('\u03c6');
            callService(cm + 'CommonPasswordMatch', { userid: v[0], username: u.label, password: value('password') }, function (ok) {
                if (!ok) { alert('Invalid password'); return; }
                sessionStorage.setItem('userid', v[0]);
                sessionStorage.setItem('companyid', value('company'));
                location.href = 'Newstocktaking.aspx';
            });
        }
    </script>
</body>
</html>
