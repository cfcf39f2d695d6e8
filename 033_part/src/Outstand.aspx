<%@ Page Language="C#" AutoEventWireup="true" Inherits="Outstand" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
<asp:Label ID="Label11" runat="server" />
<asp:Button ID="Button2" runat="server" Text="Button2" OnClick="Button2_Click"/>
<asp:Label ID="lblError" runat="server" />
<asp:Label ID="lblPassErr" runat="server" />
<asp:Label ID="Label2" runat="server" />
<asp:ImageButton ID="btnRefresh" runat="server" AlternateText="btnRefresh" />
<asp:Label ID="lblCustomerName" runat="server" />
CustomerName <asp:TextBox ID="CustomerName" runat="server" />
<asp:LinkButton ID="btnShowCustInfo" runat="server" Text="btnShowCustInfo" />
<asp:UpdatePanel ID="up" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:Button ID="btnViewData" runat="server" Text="btnViewData" OnClick="btnViewData_Click"/>
<asp:ImageButton ID="ImageButton3" runat="server" AlternateText="ImageButton3" OnClick="ImageButton3_Click"/>
<asp:Label ID="lblErrorMsg" runat="server" />
searchText <asp:TextBox ID="searchText" runat="server" />
<asp:Label ID="lblOSAmtText" runat="server" />
<asp:Label ID="lblOutStandingAmt" runat="server" />
<asp:Label ID="lblBillCountText" runat="server" />
<asp:Label ID="lblBillCount" runat="server" />
<asp:Button ID="btndummy" runat="server" Text="btndummy" />
SetCustomerName <asp:TextBox ID="SetCustomerName" runat="server" />
txtCustomerCode <asp:TextBox ID="txtCustomerCode" runat="server" />
<div id="Formtxt" runat="server"></div>
<asp:Label ID="Label" runat="server" />
<asp:Label ID="lblAddress" runat="server" />
<asp:Label ID="Label4" runat="server" />
<asp:Label ID="lblArea" runat="server" />
<asp:Label ID="Label5" runat="server" />
<asp:Label ID="lblPlace" runat="server" />
<asp:Label ID="Label6" runat="server" />
<asp:Label ID="lblPincode" runat="server" />
<asp:Label ID="Label7" runat="server" />
<asp:Label ID="lblMobile" runat="server" />
<asp:Label ID="Label8" runat="server" />
<asp:Label ID="lblSalesMan" runat="server" />
<asp:Label ID="Label9" runat="server" />
<asp:Label ID="lblTotalQty" runat="server" />
<asp:Label ID="Label10" runat="server" />
<asp:Label ID="lblOSAmt" runat="server" />
<asp:Label ID="Label12" runat="server" />
<asp:Label ID="lblBillCount1" runat="server" />
<asp:Panel ID="pnlCustDetails" runat="server"></asp:Panel>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowUpdating="GridView1_RowUpdating" OnPreRender="GridView1_PreRender"><Columns><asp:TemplateField><ItemTemplate><asp:Label ID="lblBilledHeading" runat="server" /><asp:Label ID="lblOrderHeading" runat="server" /><asp:Label ID="lbl_Num" runat="server" /><asp:Label ID="lbl_osd_billamount" runat="server" /><asp:TextBox ID="txt_OrdType" runat="server" /><asp:TextBox ID="txt_OrdeBy" runat="server" /><asp:TextBox ID="txt_OrderDate" runat="server" /><asp:TextBox ID="txt_Status" runat="server" /><asp:TextBox ID="txt_amount" runat="server" /><asp:TextBox ID="txt_billdate" runat="server" /><asp:TextBox ID="txt_billno" runat="server" /><asp:TextBox ID="txt_status" runat="server" /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:Panel ID="Panel1" runat="server"></asp:Panel>
<asp:UpdatePanel ID="UpdatePanel" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:Button ID="btnNo" runat="server" Text="btnNo" />
<asp:Panel ID="custhide" runat="server"></asp:Panel>
<asp:Panel ID="custoutdetails" runat="server"></asp:Panel>
<asp:Panel ID="datehide" runat="server"></asp:Panel>
<asp:GridView ID="gvcompanyoutstanding" runat="server" AutoGenerateColumns="true" ><Columns><asp:TemplateField><ItemTemplate><asp:Label ID="lblBilledHeading" runat="server" /><asp:Label ID="lblOrderHeading" runat="server" /><asp:Label ID="lbl_Num" runat="server" /><asp:Label ID="lbl_osd_billamount" runat="server" /><asp:TextBox ID="txt_OrdType" runat="server" /><asp:TextBox ID="txt_OrdeBy" runat="server" /><asp:TextBox ID="txt_OrderDate" runat="server" /><asp:TextBox ID="txt_Status" runat="server" /><asp:TextBox ID="txt_amount" runat="server" /><asp:TextBox ID="txt_billdate" runat="server" /><asp:TextBox ID="txt_billno" runat="server" /><asp:TextBox ID="txt_status" runat="server" /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:GridView ID="gvoutstandingsummary" runat="server" AutoGenerateColumns="true" ><Columns><asp:TemplateField><ItemTemplate><asp:Label ID="lblBilledHeading" runat="server" /><asp:Label ID="lblOrderHeading" runat="server" /><asp:Label ID="lbl_Num" runat="server" /><asp:Label ID="lbl_osd_billamount" runat="server" /><asp:TextBox ID="txt_OrdType" runat="server" /><asp:TextBox ID="txt_OrdeBy" runat="server" /><asp:TextBox ID="txt_OrderDate" runat="server" /><asp:TextBox ID="txt_Status" runat="server" /><asp:TextBox ID="txt_amount" runat="server" /><asp:TextBox ID="txt_billdate" runat="server" /><asp:TextBox ID="txt_billno" runat="server" /><asp:TextBox ID="txt_status" runat="server" /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:Label ID="lblonaccount" runat="server" />
<asp:Label ID="lblonaccountext" runat="server" />
<asp:Label ID="lblonaccounts" runat="server" />
<asp:Panel ID="mobileview" runat="server"></asp:Panel>
<asp:Panel ID="outstandingsearchtext" runat="server"></asp:Panel>
<asp:PlaceHolder ID="ph" runat="server" />
<asp:Panel ID="totaloutstanding" runat="server"></asp:Panel>
txtfromdate <asp:TextBox ID="txtfromdate" runat="server" />
txttodate <asp:TextBox ID="txttodate" runat="server" />
<asp:Button ID="Refresh" runat="server" Text="Refresh" OnClick="Refresh_Click" />
<asp:Button ID="SearchButton" runat="server" Text="SearchButton" OnClick="SearchButton_Click" />
<asp:Button ID="ButtonClear" runat="server" Text="ButtonClear" OnClick="ButtonClear_Click" />
<asp:Button ID="view" runat="server" Text="view" OnClick="view_click" />
<asp:Button ID="search" runat="server" Text="search" OnClick="search_click" />
<asp:Button ID="btn_viewgriddata" runat="server" Text="viewgriddata" OnClick="viewgriddata" />
<asp:Button ID="mp2_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mp2_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mp2_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mp2" runat="server" TargetControlID="mp2_target" PopupControlID="mp2_panel" BackgroundCssClass="modalBackground" />
<asp:Button ID="mperrorpopup_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mperrorpopup_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mperrorpopup_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mperrorpopup" runat="server" TargetControlID="mperrorpopup_target" PopupControlID="mperrorpopup_panel" BackgroundCssClass="modalBackground" />
</form>
</body>
</html>
