<%@ Page Language="C#" AutoEventWireup="true" Inherits="unsaved" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
CustomerName <asp:TextBox ID="CustomerName" runat="server" />
<asp:Panel ID="Formtxt" runat="server"></asp:Panel>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowCommand="GridView1_RowCommand"></asp:GridView>
<asp:ImageButton ID="ImageButton3" runat="server" AlternateText="ImageButton3" OnClick="ImageButton3_Click"/>
<asp:Panel ID="Panel1" runat="server"></asp:Panel>
<asp:Label ID="SetCustomerName" runat="server" />
<asp:Button ID="btnShowCustInfo" runat="server" Text="btnShowCustInfo" />
<asp:Label ID="lblAddress" runat="server" />
<asp:Label ID="lblArea" runat="server" />
<asp:Label ID="lblBillCount" runat="server" />
<asp:Label ID="lblBillCount1" runat="server" />
<asp:Label ID="lblBillCountText" runat="server" />
<asp:Label ID="lblErrorMsg" runat="server" />
<asp:Label ID="lblMobile" runat="server" />
<asp:Label ID="lblOSAmt" runat="server" />
<asp:Label ID="lblOSAmtText" runat="server" />
<asp:Label ID="lblOutStandingAmt" runat="server" />
<asp:Label ID="lblPincode" runat="server" />
<asp:Label ID="lblPlace" runat="server" />
<asp:Label ID="lblSalesMan" runat="server" />
<asp:Label ID="lblTotalQty" runat="server" />
txtCustomerCode <asp:TextBox ID="txtCustomerCode" runat="server" />
<asp:Button ID="Refresh" runat="server" Text="Refresh" OnClick="Refresh_Click" />
<asp:Button ID="btnViewData" runat="server" Text="btnViewData" OnClick="btnViewData_Click" />
</form>
</body>
</html>
