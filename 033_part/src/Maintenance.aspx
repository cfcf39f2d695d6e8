<%@ Page Language="C#" AutoEventWireup="true" Inherits="Maintenance" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
<asp:Label ID="labPhonenumber" runat="server" />
<asp:Label ID="lblCmpyName" runat="server" />
<asp:Label ID="lblContent" runat="server" />
<asp:Label ID="lblHeading" runat="server" />
<asp:Label ID="lblPincode" runat="server" />
<asp:Label ID="lblStreet" runat="server" />
</form>
</body>
</html>
