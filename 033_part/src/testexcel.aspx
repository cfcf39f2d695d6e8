<%@ Page Language="C#" AutoEventWireup="true" Inherits="testexcel" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
<asp:HiddenField ID="GetProdID" runat="server" />
<asp:HiddenField ID="GetQty" runat="server" />
<asp:Button ID="btnNo" runat="server" Text="btnNo" />
<asp:Button ID="btnPlaceOrder" runat="server" Text="btnPlaceOrder" OnClick="btnPlaceOrder_Click"/>
<asp:Button ID="btnUpdateMapping" runat="server" Text="btnUpdateMapping" OnClick="btnUpdateMapping_Click"/>
ddlProdCode <asp:DropDownList ID="ddlProdCode" runat="server" />
ddlProdName <asp:DropDownList ID="ddlProdName" runat="server" />
ddlQty <asp:DropDownList ID="ddlQty" runat="server" />
<asp:Panel ID="dvMappingControls" runat="server"></asp:Panel>
<asp:FileUpload ID="fuUploadExcel" runat="server" />
<asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="true" ><Columns><asp:TemplateField><ItemTemplate><asp:Label ID="lblPCode" runat="server" /><asp:Label ID="lblPName" runat="server" /><asp:Label ID="lblQty" runat="server" /><asp:TextBox ID="txtPName" runat="server" AutoPostBack="true" OnTextChanged="txtSearch_TextChanged" onkeyup="excelProductSearch(this)" onchange="excelProductPick(this)" /><asp:LinkButton ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:Label ID="lblFilename" runat="server" />
<asp:Label ID="lblHeader" runat="server" />
<asp:Label ID="lblMessage" runat="server" />
<asp:Label ID="lblMsg" runat="server" />
<asp:Button ID="btnMapping" runat="server" Text="btnMapping" OnClick="btnMapping_Click" />
<asp:Button ID="btnImport" runat="server" Text="btnImport" OnClick="btnImport_Click" />
<asp:Button ID="btnSave" runat="server" Text="btnSave" OnClick="btnSave_Click" />
<asp:Button ID="btnSaveProduct" runat="server" Text="btnSaveProduct" OnClick="btnSaveProduct_Click" />
<asp:Button ID="mpe_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mpe_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mpe_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpe" runat="server" TargetControlID="mpe_target" PopupControlID="mpe_panel" BackgroundCssClass="modalBackground" />
<asp:Button ID="mpeProdDuplicateAlert_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mpeProdDuplicateAlert_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mpeProdDuplicateAlert_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeProdDuplicateAlert" runat="server" TargetControlID="mpeProdDuplicateAlert_target" PopupControlID="mpeProdDuplicateAlert_panel" BackgroundCssClass="modalBackground" />
</form>
</body>
</html>
