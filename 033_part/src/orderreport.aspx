<%@ Page Language="C#" AutoEventWireup="true" Inherits="OrderReport" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1_RowDataBound">
  <Columns>
    <asp:TemplateField><ItemTemplate><asp:Label ID="lblrownumber" runat="server" Text='<%# Container.DataItemIndex + 1 %>' /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="soh_orderno" HeaderText="Order no" />
    <asp:BoundField DataField="soh_billdate" HeaderText="Date" DataFormatString="{0:dd-MM-yyyy}" />
    <asp:BoundField DataField="cus_name" HeaderText="Customer" />
    <asp:BoundField DataField="orderstatus" HeaderText="Status" />
    <asp:BoundField DataField="soh_amount" HeaderText="Amount" DataFormatString="{0:0.00}" />
    <asp:BoundField DataField="generatedByName" HeaderText="Ordered by" />
    <asp:BoundField DataField="soh_visittype" HeaderText="Type" />
    <asp:TemplateField HeaderText="Items"><ItemTemplate><asp:ImageButton ID="btn_viewdetails" runat="server" AlternateText="View" OnClick="viewdetails" CommandArgument='<%# Eval("soh_seqno") + ";" + Eval("soh_tranyear") + ";" + Eval("soh_companyid") + ";" + Eval("cus_street") + ", ;" + Eval("cus_address") + ", ;" + Eval("cus_place") + ";" + Eval("cus_outstand_amount", "{0:0.00}") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Excel"><ItemTemplate><asp:ImageButton ID="lnkexecel" runat="server" AlternateText="Excel" OnClick="lnkexecel_Click" CommandArgument='<%# Eval("soh_seqno") + "|" + Eval("soh_companyid") + "|" + Eval("soh_tranyear") + "|" + Eval("orderstatus") %>' /></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="true"><Columns><asp:TemplateField><ItemTemplate><asp:Label ID="lblrownumber" runat="server" /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:GridView ID="gvOrderCount" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView2_RowDataBound">
  <Columns>
    <asp:TemplateField><ItemTemplate><asp:Label ID="lblrownumber" runat="server" Text='<%# Container.DataItemIndex + 1 %>' /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="orderstatus" HeaderText="Status" />
    <asp:BoundField DataField="countvalue" HeaderText="Orders" />
  </Columns>
</asp:GridView>
<asp:GridView ID="gvdetailsinfo" runat="server" AutoGenerateColumns="true" ><Columns><asp:TemplateField><ItemTemplate><asp:Label ID="lblrownumber" runat="server" /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:Label ID="lblMessage" runat="server" />
<asp:Label ID="lblOrderCountHeading" runat="server" />
<asp:Label ID="lblcustinfo" runat="server" />
<asp:Label ID="lblorderdetails" runat="server" />
<asp:Label ID="lbloutstanding" runat="server" />
txtfromdate <asp:TextBox ID="txtfromdate" runat="server" />
txttodate <asp:TextBox ID="txttodate" runat="server" />
<asp:Button ID="search" runat="server" Text="search" OnClick="search_click" />
<asp:Button ID="refresh" runat="server" Text="refresh" OnClick="refresh_click" />
<asp:Button ID="bntclose" runat="server" Text="bntclose" OnClick="bntclose_click" />
<asp:Button ID="mp1_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mp1_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mp1_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mp1" runat="server" TargetControlID="mp1_target" PopupControlID="mp1_panel" BackgroundCssClass="modalBackground" />
<asp:Button ID="mperrorpopup_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mperrorpopup_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mperrorpopup_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mperrorpopup" runat="server" TargetControlID="mperrorpopup_target" PopupControlID="mperrorpopup_panel" BackgroundCssClass="modalBackground" />
</form>
</body>
</html>
