<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Copy_of_site.master" Inherits="frmscroll" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:CheckBox ID="chkwebscrollactive" runat="server" Text="chkwebscrollactive" />
<asp:GridView ID="gvscrollinfogrid" runat="server" AutoGenerateColumns="true" ></asp:GridView>
<asp:HiddenField ID="hfuserid" runat="server" />
<asp:Label ID="lbldateerror" runat="server" />
txtfromdate <asp:TextBox ID="txtfromdate" runat="server" />
txtmessage <asp:TextBox ID="txtmessage" runat="server" />
txtorderby <asp:TextBox ID="txtorderby" runat="server" />
txttitle <asp:TextBox ID="txttitle" runat="server" />
txttodate <asp:TextBox ID="txttodate" runat="server" />
<asp:Button ID="Edit" runat="server" Text="Edit" OnClick="Edit_click" />
<asp:Button ID="Delete" runat="server" Text="Delete" OnClick="Delete_click" />
<asp:Button ID="Addnew" runat="server" Text="Addnew" OnClick="Addnew_click" />
<asp:Button ID="Save" runat="server" Text="Save" OnClick="Save_click" />
<asp:Button ID="mpscrollinfo_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mpscrollinfo_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mpscrollinfo_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpscrollinfo" runat="server" TargetControlID="mpscrollinfo_target" PopupControlID="mpscrollinfo_panel" BackgroundCssClass="modalBackground" />
</asp:Content>
