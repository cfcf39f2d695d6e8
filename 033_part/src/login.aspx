<%@ Page Language="C#" AutoEventWireup="true" Inherits="login" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order - Login</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<div class="header">
  <asp:Label ID="lblCmpyName" runat="server" Font-Bold="true" /><br />
  <asp:Label ID="lblStreet" runat="server" /> <asp:Label ID="lblPincode" runat="server" /> <asp:Label ID="labPhonenumber" runat="server" />
</div>
<h2><asp:Label ID="lblCmpyNameCenter" runat="server" /></h2>
<div id="loginscreen" runat="server">
  <p><asp:DropDownList ID="ddlcustomertype" runat="server">
       <asp:ListItem Value="0" Text="Customer" />
       <asp:ListItem Value="1" Text="Representative" />
     </asp:DropDownList></p>
  <p>User name <asp:TextBox ID="txtusername" runat="server" /></p>
  <p><asp:Label ID="lblpassword" runat="server" AssociatedControlID="txtpassword" Text="Password" /> <asp:TextBox ID="txtpassword" runat="server" TextMode="Password" /></p>
  <asp:Button ID="btnlogin" runat="server" Text="Login" OnClick="login_click" />
  <asp:Button ID="btnclear" runat="server" Text="Clear" OnClick="clear_click" CausesValidation="false" />
  <p><asp:Label ID="lberromessage" runat="server" CssClass="error" Visible="false" /></p>
  <div id="rowpromotion" runat="server"></div>
  <div id="rowcallstatus" runat="server"></div>
  <div id="divmfrhide" runat="server">
    <asp:GridView ID="gvmfr" runat="server" AutoGenerateColumns="false">
      <Columns><asp:BoundField DataField="mfr_name" HeaderText="Manufacturers" /></Columns>
    </asp:GridView>
  </div>
  <hr />
  <p>Admin panel:
    <a href="#" onclick="document.getElementById('hfheading').value='Admin';document.getElementById('adminpanel').style.display='block';return false;">Admin login</a> |
    <a href="#" onclick="document.getElementById('hfheading').value='CRM';document.getElementById('adminpanel').style.display='block';return false;">CRM login</a></p>
  <asp:HiddenField ID="hfheading" runat="server" />
  <div id="adminpanel" style="display:none">
    <h3><asp:Label ID="lbladminheading" runat="server" Text="Admin Login" /></h3>
    <p><asp:Label ID="lbladminusernmae" runat="server" AssociatedControlID="txtadminpanelusername" Text="User name" /> <asp:TextBox ID="txtadminpanelusername" runat="server" /></p>
    <p><asp:Label ID="lbladminpassword" runat="server" AssociatedControlID="txtadminpanelpassword" Text="Password" /> <asp:TextBox ID="txtadminpanelpassword" runat="server" TextMode="Password" /></p>
    <asp:Button ID="btnadminlogin" runat="server" Text="Login" OnClick="adminLogin" />
    <p><asp:Label ID="lbladminpanelerror" runat="server" CssClass="error" Visible="false" /></p>
  </div>
</div>
<div id="maintenancescreen" runat="server">
  <h2><asp:Label ID="lblHeading" runat="server" /></h2>
  <p><asp:Label ID="lblContent" runat="server" /></p>
  <p><asp:Label ID="lblfootercontent" runat="server" /></p>
</div>
<asp:Button ID="btnmpetarget" runat="server" style="display:none" />
<asp:Panel ID="pnlmpe" runat="server" CssClass="popup" style="display:none">
  This user is already logged in on another browser. Continue here?
  <asp:Button ID="btnOk" runat="server" Text="OK" OnClick="btnOk_Click" />
  <input type="button" id="btnmpecancel" value="Cancel" />
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpe" runat="server" TargetControlID="btnmpetarget" PopupControlID="pnlmpe" CancelControlID="btnmpecancel" BackgroundCssClass="modalBackground" />
<asp:Button ID="btnlogintarget" runat="server" style="display:none" />
<asp:Panel ID="pnlloginpopup" runat="server" CssClass="popup" style="display:none">
  You have no access to any company of this site. <input type="button" id="btnloginpopupclose" value="OK" />
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mploginpopup" runat="server" TargetControlID="btnlogintarget" PopupControlID="pnlloginpopup" CancelControlID="btnloginpopupclose" BackgroundCssClass="modalBackground" />
<p class="footer">Version <asp:Label ID="lblVersion" runat="server" /> (<asp:Label ID="lblReleaseDate" runat="server" />)</p>
</form>
</body>
</html>
