<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Copy_of_site.master" Inherits="Ordersync" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
ddltranyear <asp:DropDownList ID="ddltranyear" runat="server" />
<asp:GridView ID="gvdatasync" runat="server" AutoGenerateColumns="true" ></asp:GridView>
<asp:Button ID="btnclose" runat="server" Text="btnclose" OnClick="btnclose_click" />
<asp:Button ID="btnsync" runat="server" Text="btnsync" OnClick="btnsync_click" />
</asp:Content>
