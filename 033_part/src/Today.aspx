<%@ Page Language="C#" AutoEventWireup="true" Inherits="Today" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
<asp:Panel ID="CustForm" runat="server"></asp:Panel>
CustomerName <asp:TextBox ID="CustomerName" runat="server" />
<asp:Panel ID="Formctrl" runat="server"></asp:Panel>
<asp:Panel ID="Formtxt" runat="server"></asp:Panel>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCommand="GridView1_RowCommand" OnRowDataBound="GridView1_RowDataBound">
  <Columns>
    <asp:TemplateField HeaderText="Bill no"><ItemTemplate><asp:Label ID="lbl_b_Billno" runat="server" Text='<%# Eval("soh_billno") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Date"><ItemTemplate><asp:Label ID="lbl_billdate" runat="server" Text='<%# Eval("soh_billdate", "{0:dd-MM-yyyy}") %>' /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="soh_orderno" HeaderText="Order no" />
    <asp:BoundField DataField="orderstatus" HeaderText="Status" />
    <asp:TemplateField HeaderText="Amount"><ItemTemplate><asp:Label ID="lbl_amount" runat="server" Text='<%# Eval("soh_amount", "{0:0.00}") %>' /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="generatedBy" HeaderText="Ordered by" />
    <asp:BoundField DataField="cus_name" HeaderText="Customer" />
    <asp:BoundField DataField="cus_place" HeaderText="Place" />
    <asp:TemplateField HeaderText="Company"><ItemTemplate><asp:Label ID="lbl_cmp_name" runat="server" Text='<%# Eval("cmp_name") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Items"><ItemTemplate><asp:ImageButton ID="btn_View_Billdetails" runat="server" AlternateText="View" OnClick="View_Billdetails" CommandArgument='<%# Eval("soh_seqno") + ";" + Eval("soh_tranyear") + ";" + Eval("soh_companyid") + "|" + Eval("orderstatus") %>' /></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="true" ><Columns><asp:TemplateField><ItemTemplate><asp:Label ID="lbl_amount" runat="server" /><asp:Label ID="lbl_b_Billno" runat="server" /><asp:Label ID="lbl_billdate" runat="server" /><asp:Label ID="lbl_cmp_name" runat="server" /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:ImageButton ID="ImageButton3" runat="server" AlternateText="ImageButton3" OnClick="ImageButton3_Click"/>
<asp:Label ID="Label2" runat="server" />
<asp:Panel ID="Panel2" runat="server"></asp:Panel>
<asp:Label ID="SetCustomerName" runat="server" />
<asp:Button ID="btnCompare" runat="server" Text="btnCompare" />
<asp:Button ID="btnShowCustInfo" runat="server" Text="btnShowCustInfo" />
<asp:Button ID="btnViewData" runat="server" Text="btnViewData" OnClick="btnViewData_Click"/>
<asp:Button ID="btndetailReorder" runat="server" Text="btndetailReorder" OnClick="Reorder_click" />
<asp:Panel ID="custinfohide" runat="server"></asp:Panel>
<asp:Label ID="lbCmpe" runat="server" />
<asp:Label ID="lblAddress" runat="server" />
<asp:Label ID="lblAmtValue" runat="server" />
<asp:Label ID="lblArea" runat="server" />
<asp:Label ID="lblBillCount" runat="server" />
<asp:Label ID="lblBillCount1" runat="server" />
<asp:Label ID="lblBillCountText" runat="server" />
<asp:Label ID="lblBillno" runat="server" />
<asp:Label ID="lblCompValue" runat="server" />
<asp:Label ID="lblCustName" runat="server" />
<asp:Label ID="lblErrorMsg" runat="server" />
<asp:Label ID="lblMobile" runat="server" />
<asp:Label ID="lblOSAmt" runat="server" />
<asp:Label ID="lblOSAmtText" runat="server" />
<asp:Label ID="lblOutStandingAmt" runat="server" />
<asp:Label ID="lblPincode" runat="server" />
<asp:Label ID="lblPlace" runat="server" />
<asp:Label ID="lblSalesMan" runat="server" />
<asp:Label ID="lblTotalQty" runat="server" />
<asp:Label ID="lblgv2Heading" runat="server" />
<asp:Label ID="lblonaccount" runat="server" />
<asp:Label ID="lblonaccountext" runat="server" />
<asp:Label ID="lblonaccounts" runat="server" />
<asp:Panel ID="mobileheading" runat="server"></asp:Panel>
<asp:Panel ID="mobileview" runat="server"></asp:Panel>
<asp:Button ID="reorderbtn" runat="server" Text="reorderbtn" />
searchText <asp:TextBox ID="searchText" runat="server" />
txtCustomerCode <asp:TextBox ID="txtCustomerCode" runat="server" />
txtFrom <asp:TextBox ID="txtFrom" runat="server" />
txtTo <asp:TextBox ID="txtTo" runat="server" />
<asp:Button ID="Refresh" runat="server" Text="Refresh" OnClick="Refresh_Click" />
<asp:Button ID="SearchButton" runat="server" Text="SearchButton" OnClick="SearchButton_Click" />
<asp:Button ID="ButtonClear" runat="server" Text="ButtonClear" OnClick="ButtonClear_Click" />
<asp:Button ID="btnSearch" runat="server" Text="btnSearch" OnClick="btnSearch_Click" />
<asp:Button ID="Reorder" runat="server" Text="Reorder" OnClick="Reorder_click" />
<asp:Button ID="mp1_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mp1_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mp1_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mp1" runat="server" TargetControlID="mp1_target" PopupControlID="mp1_panel" BackgroundCssClass="modalBackground" />
</form>
</body>
</html>
