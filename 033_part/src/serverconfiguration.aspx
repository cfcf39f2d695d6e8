<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Copy_of_site.master" Inherits="serverconfiguration" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>Maintenance mode</h3>
<p><asp:CheckBox ID="chkAcInAc" runat="server" Text="Site under maintenance" /></p>
<p>Title <asp:TextBox ID="txtContentHead" runat="server" /></p>
<p>Content <asp:TextBox ID="txtContentDtl" runat="server" TextMode="MultiLine" /></p>
<p>Footer <asp:TextBox ID="txtContentFooter" runat="server" /></p>
<asp:Button ID="btnSubmit" runat="server" Text="Save" OnClick="btnSubmit_Click" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />

<div style="display:none">

</div>

</asp:Content>
