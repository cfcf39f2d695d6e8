<%@ Page Language="C#" AutoEventWireup="true" Inherits="ExpiryManagement" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />

</form>
</body>
</html>
