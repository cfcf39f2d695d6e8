<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Copy_of_site.master" Inherits="frmwebcustomerreport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
ddlstatus <asp:DropDownList ID="ddlstatus" runat="server" />
ddluserstype <asp:DropDownList ID="ddluserstype" runat="server" />
txtsearch <asp:TextBox ID="txtsearch" runat="server" />
<asp:Label ID="lblcount" runat="server" />
<asp:GridView ID="gvcustomerreport" runat="server" AutoGenerateColumns="true" ></asp:GridView>
<asp:Button ID="btnclose" runat="server" Text="btnclose" />
<asp:UpdatePanel ID="up" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:Button ID="close" runat="server" Text="close" OnClick="close_click" />
</asp:Content>
