<%@ Page Language="C#" AutoEventWireup="true" Inherits="MainPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<div class="header">
  <asp:Label ID="lblCmpyName" runat="server" Font-Bold="true" /> <asp:Label ID="lblStreet" runat="server" />
  <asp:Label ID="lblPincode" runat="server" /> <asp:Label ID="labPhonenumber" runat="server" />
  <span style="display:none"><asp:Label ID="lblmobilecmpname" runat="server" /><asp:Label ID="lblmobilePincode" runat="server" /><asp:Label ID="lblmobilePhonenumber" runat="server" /><asp:Label ID="lblmobilerepname" runat="server" /></span>
  <span style="float:right">Welcome <asp:Label ID="lblrepname" runat="server" /> |
    <asp:LinkButton ID="LinkLogout" runat="server" Text="Logout" OnClick="LinkLogout_Click" /></span>
</div>
<ul class="menu">
  <li id="homepage" runat="server" visible="false"><a href="Homepage.aspx" target="mainiframe">Home</a></li>
  <li id="orderpage" runat="server" visible="false"><a href="OrderPage.aspx" target="mainiframe">Order</a></li>
  <li id="stockorder" runat="server" visible="false"><a href="Stockorder.aspx" target="mainiframe">Stock Order</a></li>
  <li id="today" runat="server" visible="false"><a href="Today.aspx?tag=FTD" target="mainiframe">Order Summary</a></li>
  <li id="orderreport" runat="server" visible="false"><a href="orderreport.aspx" target="mainiframe">Order Report</a></li>
  <li id="unsaved" runat="server" visible="false"><a href="unsaved.aspx" target="mainiframe">Unsaved Orders</a></li>
  <li id="invoice" runat="server" visible="false"><a href="InvoiceBill.aspx?tag=cbs" target="mainiframe">Invoice</a></li>
  <li id="repinvoice" runat="server" visible="false"><a href="InvoiceBill.aspx?tag=rbs" target="mainiframe">Bill Summary</a></li>
  <li id="creditdays" runat="server" visible="false"><a href="InvoiceBill.aspx?tag=rcs" target="mainiframe">Credit Days Exceeded</a></li>
  <li id="outstand" runat="server" visible="false"><a href="Outstand.aspx?tag=outstanding" target="mainiframe">Outstanding</a></li>
  <li id="outstandsummary" runat="server" visible="false"><a href="Outstand.aspx?tag=outstandingsummary" target="mainiframe">Outstanding Summary</a></li>
  <li id="expiry" runat="server" visible="false"><a href="ExpiryManagement.aspx" target="mainiframe">Expiry</a></li>
  <li id="importorder" runat="server" visible="false"><a href="testexcel.aspx" target="mainiframe">Import Order</a></li>
</ul>
<iframe id="mainiframe" name="mainiframe" runat="server" src="Homepage.aspx"></iframe>
<p class="footer">Version <asp:Label ID="lblVersion" runat="server" /> (<asp:Label ID="lblReleaseDate" runat="server" />)</p>
</form>
</body>
</html>
