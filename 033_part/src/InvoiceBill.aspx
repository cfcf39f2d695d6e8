<%@ Page Language="C#" AutoEventWireup="true" Inherits="InvoiceBill" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
<h3><asp:Label ID="lblpagetitle" runat="server" Text="Invoices" /></h3>
<div id="mobileview" runat="server">
  <asp:Label ID="lblCustName" runat="server" Font-Bold="true" />
  <div id="infohide" runat="server">Address <asp:Label ID="lblAddress" runat="server" /> <asp:Label ID="lblArea" runat="server" /> <asp:Label ID="lblPlace" runat="server" /> <asp:Label ID="lblPincode" runat="server" />
    Mobile <asp:Label ID="lblMobile" runat="server" /> Rep <asp:Label ID="lblSalesMan" runat="server" />
    Outstanding <asp:Label ID="lblOutStandingAmt" runat="server" /> Bills <asp:Label ID="lblBillCount" runat="server" /> On account <asp:Label ID="lblonaccount" runat="server" />
    <span style="display:none"><asp:Label ID="lblOSAmt" runat="server" /><asp:Label ID="lblBillCount1" runat="server" /><asp:Label ID="lblonaccounts" runat="server" /><asp:Label ID="lblTotalQty" runat="server" /></span></div>
  <div id="datehide" runat="server">From <asp:TextBox ID="txtFrom" runat="server" /> To <asp:TextBox ID="txtTo" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="Show" OnClick="btnSearch_Click" /> <asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="Refresh_Click" />
    Search <asp:TextBox ID="searchText" runat="server" /></div>
</div>
<asp:HiddenField ID="hfgridvalue" runat="server" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField DataField="sid_billno" HeaderText="Bill no" />
    <asp:BoundField DataField="sid_billdate" HeaderText="Date" DataFormatString="{0:dd-MM-yyyy}" />
    <asp:BoundField DataField="cus_name" HeaderText="Customer" />
    <asp:BoundField DataField="cmp_name" HeaderText="Company" />
    <asp:BoundField DataField="sid_ordertype" HeaderText="Type" />
    <asp:BoundField DataField="sid_billamount" HeaderText="Amount" DataFormatString="{0:0.00}" />
    <asp:BoundField DataField="sid_tranyear" HeaderText="Year" />
    <asp:BoundField DataField="sid_companyid" HeaderText="Company id" Visible="false" />
    <asp:BoundField DataField="sid_seqno" HeaderText="Seq" Visible="false" />
    <asp:TemplateField HeaderText="Items"><ItemTemplate><asp:ImageButton ID="imgview" runat="server" AlternateText="View" OnClick="viewgriddata" CommandArgument='<%# Eval("sid_seqno") + ";" + Eval("sid_companyid") + ";" + Eval("sid_tranyear") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Excel"><ItemTemplate><asp:ImageButton ID="imgexcel" runat="server" AlternateText="Excel" OnClick="lnkexecel_Click" CommandArgument='<%# Eval("sid_seqno") + "|" + Eval("sid_companyid") + "|" + Eval("sid_tranyear") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="CSV"><ItemTemplate><asp:ImageButton ID="imgcsv" runat="server" AlternateText="CSV" OnClick="lnkcsv_click" CommandArgument='<%# Eval("sid_seqno") + "|" + Eval("sid_companyid") + "|" + Eval("sid_tranyear") %>' /></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
<asp:GridView ID="gvrepbillsummary" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField DataField="sid_cust_code" HeaderText="Code" />
    <asp:BoundField DataField="cus_name" HeaderText="Customer" />
    <asp:BoundField DataField="cus_address" HeaderText="Address" />
    <asp:BoundField DataField="billcount" HeaderText="Bills" />
    <asp:BoundField DataField="billvalue" HeaderText="Value" DataFormatString="{0:0.00}" />
    <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkview" runat="server" Text="Bills" OnClick="view_click" CommandArgument='<%# Eval("sid_cust_code") %>' /></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
<asp:GridView ID="gvcreditdayexceed" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField DataField="cus_code" HeaderText="Code" />
    <asp:BoundField DataField="cus_name" HeaderText="Customer" />
    <asp:BoundField DataField="Cus_CrDays" HeaderText="Credit days" />
    <asp:BoundField DataField="mincrdayscount" HeaderText="Oldest bill (days)" />
    <asp:BoundField DataField="Cus_outstand_amount" HeaderText="Outstanding" DataFormatString="{0:0.00}" />
    <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkcreditview" runat="server" Text="Bills" OnClick="creditview_click" CommandArgument='<%# Eval("cus_code") %>' /></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
<div id="divbreak" runat="server"></div>
<div id="orderitem" runat="server"></div>
<asp:PlaceHolder ID="ph" runat="server" />
<asp:Panel ID="pnlPopup" runat="server" CssClass="popup" style="display:none">
  <asp:Label ID="lblMessage" runat="server" /><br /><asp:Button ID="btnNo" runat="server" Text="OK" />
</asp:Panel>
<asp:Button ID="btnerrorpopup" runat="server" style="display:none" />
<ajaxToolkit:ModalPopupExtender ID="mperrorpopup" runat="server" TargetControlID="btnerrorpopup" PopupControlID="pnlPopup" OkControlID="btnNo" BackgroundCssClass="modalBackground" />

<div style="display:none">

</div>

</form>
</body>
</html>
