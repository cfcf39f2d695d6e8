<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Copy_of_site.master" Inherits="frmadminuser" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:CheckBox ID="chkwebuseractive" runat="server" Text="chkwebuseractive" />
<asp:GridView ID="gvuserinfogrid" runat="server" AutoGenerateColumns="true" ><Columns><asp:TemplateField><ItemTemplate></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:HiddenField ID="hfuserid" runat="server" />
txtwebusername <asp:TextBox ID="txtwebusername" runat="server" />
txtwebuserpassword <asp:TextBox ID="txtwebuserpassword" runat="server" />
<asp:Button ID="Edit" runat="server" Text="Edit" OnClick="Edit_click" />
<asp:Button ID="Delete" runat="server" Text="Delete" OnClick="Delete_click" />
<asp:Button ID="Addnew" runat="server" Text="Addnew" OnClick="Addnew_click" />
<asp:Button ID="Save" runat="server" Text="Save" OnClick="Save_click" />
<asp:Button ID="mpclose" runat="server" Text="mpclose" OnClick="mpclose_click" />
<asp:Button ID="mpuserinfo_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mpuserinfo_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mpuserinfo_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpuserinfo" runat="server" TargetControlID="mpuserinfo_target" PopupControlID="mpuserinfo_panel" BackgroundCssClass="modalBackground" />
</asp:Content>
