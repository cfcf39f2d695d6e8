<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/MasterPage.Master" Inherits="frmusersettings" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
txtsearch <asp:TextBox ID="txtsearch" runat="server" />
<asp:PlaceHolder ID="ph" runat="server" />
<asp:Button ID="btnsave" runat="server" Text="btnsave" />
<asp:UpdatePanel ID="up" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:Button ID="btnalert" runat="server" Text="btnalert" />
<asp:Label ID="lblalertcontent" runat="server" />
<asp:Panel ID="pnlalert" runat="server"></asp:Panel>
<asp:UpdatePanel ID="upalert" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:Button ID="save" runat="server" Text="save" OnClick="save_click" />
<asp:Button ID="mpalert_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mpalert_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mpalert_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpalert" runat="server" TargetControlID="mpalert_target" PopupControlID="mpalert_panel" BackgroundCssClass="modalBackground" />
</asp:Content>
