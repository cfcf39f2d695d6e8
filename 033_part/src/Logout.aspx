<%@ Page Language="C#" AutoEventWireup="true" Inherits="Logout" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
<asp:Button ID="btn_Timer1_Tick" runat="server" Text="Timer1_Tick" OnClick="Timer1_Tick" />
</form>
</body>
</html>
