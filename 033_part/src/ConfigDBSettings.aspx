<%@ Page Language="C#" AutoEventWireup="true" Inherits="ConfigDBSettings" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order - Database Settings</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<h2>Web Order database settings</h2>
<asp:Label ID="lblmessage" runat="server" Text="Sign in with your CRM customer id to change the database connection." />
<div id="step2" runat="server">
  <p>CRM User ID <asp:TextBox ID="txtUserID" runat="server" /></p>
  <p>Password <asp:TextBox ID="txtPwd" runat="server" TextMode="Password" /></p>
  <asp:Button ID="btnLogin" runat="server" Text="Login" OnClick="btnLogin_Click" />
  <asp:Label ID="lblError" runat="server" CssClass="error" />
</div>
<div id="step3" runat="server">
  <p>Server <asp:TextBox ID="txtServerIP" runat="server" /></p>
  <p>Instance <asp:TextBox ID="txtInstanceName" runat="server" /></p>
  <p>Port <asp:TextBox ID="txtPort" runat="server" /></p>
  <p>Database <asp:TextBox ID="txtDatabaseName" runat="server" /></p>
  <p>SQL User ID <asp:TextBox ID="txtSQLUserId" runat="server" /></p>
  <p>SQL Password <asp:TextBox ID="txtSQLPassword" runat="server" TextMode="Password" /></p>
  <asp:Button ID="btnLoginWO" runat="server" Text="Save" OnClick="btnLoginWO_Click" />
  <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</div>
</form>
</body>
</html>
