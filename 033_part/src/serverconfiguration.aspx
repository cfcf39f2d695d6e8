<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Copy_of_site.master" Inherits="serverconfiguration" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:CheckBox ID="chkAcInAc" runat="server" Text="chkAcInAc" />
txtContentDtl <asp:TextBox ID="txtContentDtl" runat="server" />
txtContentFooter <asp:TextBox ID="txtContentFooter" runat="server" />
txtContentHead <asp:TextBox ID="txtContentHead" runat="server" />
<asp:Button ID="btnSubmit" runat="server" Text="btnSubmit" OnClick="btnSubmit_Click" />
<asp:Button ID="btnCancel" runat="server" Text="btnCancel" OnClick="btnCancel_Click" />
</asp:Content>
