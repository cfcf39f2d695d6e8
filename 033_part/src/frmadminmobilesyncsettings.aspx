<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Copy_of_site.master" Inherits="frmadminmobilesyncsettings" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:PlaceHolder ID="ph" runat="server" />
<asp:Button ID="save" runat="server" Text="save" OnClick="save_click" />
<asp:Button ID="modalclose" runat="server" Text="modalclose" OnClick="modalclose_click" />
<asp:Button ID="close" runat="server" Text="close" OnClick="close_click" />
</asp:Content>
