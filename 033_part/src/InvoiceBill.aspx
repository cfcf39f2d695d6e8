<%@ Page Language="C#" AutoEventWireup="true" Inherits="InvoiceBill" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" ><Columns><asp:TemplateField><ItemTemplate><asp:Label ID="lblBilledHeading" runat="server" /><asp:Label ID="lblOrderHeading" runat="server" /></ItemTemplate></asp:TemplateField><asp:TemplateField /><asp:TemplateField /><asp:TemplateField /><asp:TemplateField /><asp:TemplateField /><asp:TemplateField /><asp:TemplateField /><asp:TemplateField /><asp:TemplateField /><asp:TemplateField /><asp:TemplateField /></Columns></asp:GridView>
<asp:Button ID="btnNo" runat="server" Text="btnNo" />
<asp:Panel ID="datehide" runat="server"></asp:Panel>
<asp:Panel ID="divbreak" runat="server"></asp:Panel>
<asp:GridView ID="gvcreditdayexceed" runat="server" AutoGenerateColumns="true" ><Columns><asp:TemplateField><ItemTemplate><asp:Label ID="lblBilledHeading" runat="server" /><asp:Label ID="lblOrderHeading" runat="server" /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:GridView ID="gvrepbillsummary" runat="server" AutoGenerateColumns="true" ><Columns><asp:TemplateField><ItemTemplate><asp:Label ID="lblBilledHeading" runat="server" /><asp:Label ID="lblOrderHeading" runat="server" /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:HiddenField ID="hfgridvalue" runat="server" />
<asp:Panel ID="infohide" runat="server"></asp:Panel>
<asp:Label ID="lblAddress" runat="server" />
<asp:Label ID="lblArea" runat="server" />
<asp:Label ID="lblBillCount" runat="server" />
<asp:Label ID="lblBillCount1" runat="server" />
<asp:Label ID="lblCustName" runat="server" />
<asp:Label ID="lblMessage" runat="server" />
<asp:Label ID="lblMobile" runat="server" />
<asp:Label ID="lblOSAmt" runat="server" />
<asp:Label ID="lblOutStandingAmt" runat="server" />
<asp:Label ID="lblPincode" runat="server" />
<asp:Label ID="lblPlace" runat="server" />
<asp:Label ID="lblSalesMan" runat="server" />
<asp:Label ID="lblTotalQty" runat="server" />
<asp:Label ID="lblonaccount" runat="server" />
<asp:Label ID="lblonaccounts" runat="server" />
<asp:Label ID="lblpagetitle" runat="server" />
<asp:Panel ID="mobileview" runat="server"></asp:Panel>
<asp:Panel ID="orderitem" runat="server"></asp:Panel>
<asp:PlaceHolder ID="ph" runat="server" />
searchText <asp:TextBox ID="searchText" runat="server" />
txtFrom <asp:TextBox ID="txtFrom" runat="server" />
txtTo <asp:TextBox ID="txtTo" runat="server" />
<asp:Button ID="Refresh" runat="server" Text="Refresh" OnClick="Refresh_Click" />
<asp:Button ID="btnSearch" runat="server" Text="btnSearch" OnClick="btnSearch_Click" />
<asp:Button ID="lnkexecel" runat="server" Text="lnkexecel" OnClick="lnkexecel_Click" />
<asp:Button ID="lnkcsv" runat="server" Text="lnkcsv" OnClick="lnkcsv_click" />
<asp:Button ID="btn_viewgriddata" runat="server" Text="viewgriddata" OnClick="viewgriddata" />
<asp:Button ID="view" runat="server" Text="view" OnClick="view_click" />
<asp:Button ID="creditview" runat="server" Text="creditview" OnClick="creditview_click" />
<asp:Button ID="mperrorpopup_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mperrorpopup_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mperrorpopup_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mperrorpopup" runat="server" TargetControlID="mperrorpopup_target" PopupControlID="mperrorpopup_panel" BackgroundCssClass="modalBackground" />
</form>
</body>
</html>
