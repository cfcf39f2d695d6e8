<%@ Page Language="C#" AutoEventWireup="true" Inherits="Maintenance" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order - Maintenance</title><link rel="stylesheet" href="site.css" /></head>
<body>
<form id="form1" runat="server">
<div class="header">
  <asp:Label ID="lblCmpyName" runat="server" Font-Bold="true" /> <asp:Label ID="lblStreet" runat="server" />
  <asp:Label ID="lblPincode" runat="server" /> <asp:Label ID="labPhonenumber" runat="server" />
</div>
<h2><asp:Label ID="lblHeading" runat="server" /></h2>
<p><asp:Label ID="lblContent" runat="server" /></p>
</form>
</body>
</html>
