<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Copy_of_site.master" Inherits="frmscroll" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>Scroll messages</h3>
<asp:LinkButton ID="lnkaddnew" runat="server" Text="Add new message" OnClick="Addnew_click" />
<asp:HiddenField ID="hfuserid" runat="server" />
<asp:GridView ID="gvscrollinfogrid" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField DataField="wss_title" HeaderText="Title" />
    <asp:BoundField DataField="wss_message" HeaderText="Message" />
    <asp:BoundField DataField="wss_order" HeaderText="Order" />
    <asp:BoundField DataField="wss_from_date" HeaderText="From" DataFormatString="{0:yyyy-MM-dd}" />
    <asp:BoundField DataField="wss_to_date" HeaderText="To" DataFormatString="{0:yyyy-MM-dd}" />
    <asp:BoundField DataField="wss_active" HeaderText="Active" />
    <asp:TemplateField><ItemTemplate>
      <asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" OnClick="Edit_click" CommandArgument='<%# Eval("wss_id") + "|" + Eval("wss_title") + "|" + Eval("wss_message") + "|" + Eval("wss_order") + "|" + Eval("wss_from_date") + "|" + Eval("wss_to_date") + "|" + Eval("wss_active") %>' />
      <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" OnClick="Delete_click" CommandArgument='<%# Eval("wss_id") %>' />
    </ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
<asp:Panel ID="pnlscroll" runat="server" CssClass="popup" style="display:none">
  <p>Title <asp:TextBox ID="txttitle" runat="server" /></p>
  <p>Message <asp:TextBox ID="txtmessage" runat="server" TextMode="MultiLine" /></p>
  <p>Order <asp:TextBox ID="txtorderby" runat="server" /></p>
  <p>From <asp:TextBox ID="txtfromdate" runat="server" /> To <asp:TextBox ID="txttodate" runat="server" /></p>
  <p><asp:CheckBox ID="chkwebscrollactive" runat="server" Text="Active" /> <asp:Label ID="lbldateerror" runat="server" CssClass="error" /></p>
  <asp:LinkButton ID="lnksave" runat="server" Text="Save" OnClick="Save_click" />
  <input type="button" id="btnscrollclose" value="Close" />
</asp:Panel>
<asp:Button ID="btndummy" runat="server" style="display:none" />
<ajaxToolkit:ModalPopupExtender ID="mpscrollinfo" runat="server" TargetControlID="btndummy" PopupControlID="pnlscroll" CancelControlID="btnscrollclose" BackgroundCssClass="modalBackground" />

<div style="display:none">

</div>

</asp:Content>
