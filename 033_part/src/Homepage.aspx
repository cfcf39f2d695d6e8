<%@ Page Language="C#" AutoEventWireup="true" Inherits="Homepage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
<asp:Label ID="lblFrmTocount" runat="server" />
<asp:Label ID="lblInvoice" runat="server" />
<asp:Label ID="lblThisWeekcount" runat="server" />
<asp:Label ID="lbloutstand" runat="server" />
<asp:Label ID="lbltoday" runat="server" />
<asp:Label ID="lblyesterday" runat="server" />
</form>
</body>
</html>
