<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Copy_of_site.master" Inherits="frmadminuser" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>Web users</h3>
<asp:LinkButton ID="lnkaddnew" runat="server" Text="Add new user" OnClick="Addnew_click" />
<asp:HiddenField ID="hfuserid" runat="server" />
<asp:GridView ID="gvuserinfogrid" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField DataField="wa_id" HeaderText="Id" />
    <asp:BoundField DataField="wa_user" HeaderText="User" />
    <asp:BoundField DataField="wa_active" HeaderText="Active" />
    <asp:TemplateField><ItemTemplate>
      <asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" OnClick="Edit_click" CommandArgument='<%# Eval("wa_id") + "|" + Eval("wa_user") + "|" + Eval("wa_password") + "|" + Eval("wa_allow_edit") + "|" + Eval("wa_active") %>' />
      <asp:LinkButton ID="lnkDelete" runat="server" Text="Deactivate" OnClick="Delete_click" CommandArgument='<%# Eval("wa_id") %>' />
    </ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
<asp:Panel ID="pnluserDetails" runat="server" CssClass="popup" style="display:none">
  <p>User name <asp:TextBox ID="txtwebusername" runat="server" /></p>
  <p>Password <asp:TextBox ID="txtwebuserpassword" runat="server" TextMode="Password" /></p>
  <p><asp:CheckBox ID="chkwebuseractive" runat="server" Text="Active" /></p>
  <asp:LinkButton ID="lnksave" runat="server" Text="Save" OnClick="Save_click" />
  <asp:LinkButton ID="lnkclose" runat="server" Text="Close" OnClick="mpclose_click" />
</asp:Panel>
<asp:Button ID="btndummy" runat="server" style="display:none" />
<ajaxToolkit:ModalPopupExtender ID="mpuserinfo" runat="server" TargetControlID="btndummy" PopupControlID="pnluserDetails" BackgroundCssClass="modalBackground" />

<div style="display:none">

</div>

</asp:Content>
