<%@ Page Language="C#" AutoEventWireup="true" Inherits="MobileOrderPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
<asp:HiddenField ID="hfWODonotAllowOrderQtyGreaterThanTotalStock" runat="server" />
<asp:HiddenField ID="hfWODonotAllowZeroStock" runat="server" />
<asp:Label ID="lblcreditdayexceedmessage" runat="server" />
<asp:Label ID="lblcustomername" runat="server" />
</form>
</body>
</html>
