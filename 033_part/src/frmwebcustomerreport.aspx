<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Copy_of_site.master" Inherits="frmwebcustomerreport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>Web customers</h3>
<p><asp:DropDownList ID="ddluserstype" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlusertype_changed">
     <asp:ListItem Value="0" Text="Customers" /><asp:ListItem Value="1" Text="Representatives" /></asp:DropDownList>
   <asp:DropDownList ID="ddlstatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlstatus_changed">
     <asp:ListItem Value="0" Text="Active" /><asp:ListItem Value="1" Text="Inactive" /><asp:ListItem Value="2" Text="All" /></asp:DropDownList>
   Search <asp:TextBox ID="txtsearch" runat="server" /> Count <asp:Label ID="lblcount" runat="server" /></p>
<asp:GridView ID="gvcustomerreport" runat="server" AutoGenerateColumns="true" />
<asp:Button ID="btnclose" runat="server" Text="Close" OnClick="close_click" />

<div style="display:none">
<asp:UpdatePanel ID="up" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
</div>

</asp:Content>
