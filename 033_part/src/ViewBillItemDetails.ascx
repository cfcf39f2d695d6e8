<%@ Control Language="C#" AutoEventWireup="true" Inherits="ViewBillItemDetails" %>
<asp:Panel ID="pnlbillitems" runat="server" CssClass="popup" style="display:none">
  <h4><asp:Label ID="lblBilledHeading" runat="server" /></h4>
  <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="true" />
  <h4><asp:Label ID="lblOrderHeading" runat="server" Text="Ordered Items" /></h4>
  <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="true" />
  <input type="button" id="btnbillitemsclose" value="Close" />
</asp:Panel>
<asp:Button ID="btnbillitems" runat="server" style="display:none" />
<ajaxToolkit:ModalPopupExtender ID="mp1" runat="server" TargetControlID="btnbillitems" PopupControlID="pnlbillitems" CancelControlID="btnbillitemsclose" BackgroundCssClass="modalBackground" />
