<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CashierPage.aspx.cs" Inherits="ObsaRen.CashierModule.CashierPage" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Cashier</title>
    <script type="text/javascript" src="../Scripts/service.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="scr" runat="server" />
        <div id="bills"></div>
        <asp:Button ID="btnshow" runat="server" Text="Tender" OnClientClick="return false;" style="display:none" />
        <div id="divprogress" runat="server" style="display:none">Saving...</div>
        <asp:Panel ID="pnltender" runat="server" style="display:none;background:#fff;border:1px solid #000;padding:8px">
            Bill <span id="billno"></span> Amount <span id="billamount"></span><br />
            Cash <input type="text" id="CashAmount" value="0" />
            Card <input type="text" id="CreditCardAmount" value="0" /> Card # <input type="text" id="CardNo" />
            Credit <input type="text" id="CreditAmount" value="0" /><br />
            Cheque <input type="text" id="ChequeAmount" value="0" /> Bank <input type="text" id="BankName" />
            Cheque # <input type="text" id="ChequeNo" /> Date <input type="text" id="ChequeDate" /><br />
            Other <select id="ddlOthTenderAmount" runat="server"></select> <input type="text" id="OthTenderAmount" value="0" />
            Coupon <input type="text" id="CouponAmount" value="0" /> Loyalty <input type="text" id="LoyaltyAmount" value="0" />
            Return <input type="text" id="ReturnTenderAmt" value="0" /><br />
            <input type="button" value="Save" onclick="saveTender()" />
            <input type="button" id="btncancel" value="Cancel" />
        </asp:Panel>
        <ajaxToolkit:ModalPopupExtender ID="mpe" runat="server" TargetControlID="btnshow" PopupControlID="pnltender" CancelControlID="btncancel" />
        <asp:Button ID="btnalert" runat="server" Text="" style="display:none" />
        <asp:UpdatePanel ID="upalert" runat="server"><ContentTemplate>
            <asp:Panel ID="pnlalert" runat="server" style="display:none;background:#fff;border:1px solid #000;padding:8px"><span id="alertmessage"></span> <input type="button" id="btnalertok" value="OK" /></asp:Panel>
        </ContentTemplate></asp:UpdatePanel>
        <ajaxToolkit:ModalPopupExtender ID="mpalert" runat="server" TargetControlID="btnalert" PopupControlID="pnlalert" OkControlID="btnalertok" />
        <asp:Button ID="btnalert2" runat="server" Text="" style="display:none" />
        <asp:UpdatePanel ID="upalert2" runat="server"><ContentTemplate>
            <asp:Panel ID="pnlalert2" runat="server" style="display:none;background:#fff;border:1px solid #000;padding:8px"><span id="alertmessage2"></span> <input type="button" id="btnalertok2" value="OK" /></asp:Panel>
        </ContentTemplate></asp:UpdatePanel>
        <ajaxToolkit:ModalPopupExtender ID="mpalert2" runat="server" TargetControlID="btnalert2" PopupControlID="pnlalert2" OkControlID="btnalertok2" />
    </form>
    <script type="text/javascript">
        var bill = null;
        function showAlert(message) { document.getElementById('alertmessage').innerText = message; document.getElementById('<%= btnalert.ClientID %>').click(); }
        function loadBills() {
            callService('CashierModule.asmx/GetUserBillList', { userid: parseInt(sessionStorage.getItem('userid') || '0') }, function (html) { document.getElementById('bills').innerHTML = html; });
        }
        callService('CashierModule.asmx/BindTenderDetails', {}, function (json) {
            JSON.parse(json || '[]').forEach(function (c) { var e = document.getElementById(c.SCS_ControlName); if (e && !c.SCS_Show) e.style.display = 'none'; });
        });
        callService('CashierModule.asmx/GetUPIList', {}, function (list) {
            document.getElementById('<%= ddlOthTenderAmount.ClientID %>').innerHTML = (list || []).map(function (t) { return '<option value="' + t.TNH_ID + '">' + t.TNH_Caption + '</option>'; }).join('');
        });
        loadBills();
        function TenderDetailShow(b) {
            bill = b;
            document.getElementById('billno').innerText = b.sh_billno;
            document.getElementById('billamount').innerText = b.sh_billamount;
            document.getElementById('CashAmount').value = b.sh_billamount;
            document.getElementById('<%= btnshow.ClientID %>').click();
        }
        function saveTender() {
            var t = { seqno: bill.sh_seqno, tranyear: bill.sh_tranyear, companyid: bill.sh_companyid, tenderuserid: sessionStorage.getItem('userid'),
                CCServiceTaxPerc: 0, CCServiceTaxAmt: 0, CreditCardNetAmount: value('CreditCardAmount'), OthTenderCode: value('<%= ddlOthTenderAmount.ClientID %>') || 0 };
            ['CashAmount', 'CreditCardAmount', 'CreditAmount', 'ChequeAmount', 'CouponAmount', 'CardNo', 'BankName', 'ChequeNo', 'ChequeDate', 'OthTenderAmount', 'ReturnTenderAmt', 'LoyaltyAmount'].forEach(function (k) { t[k] = value(k); });
            document.getElementById('<%= divprogress.ClientID %>').style.display = 'block';
            callService('CashierModule.asmx/SaveTenderDetails', { headerdata: headerdata(t) }, function (ok) {
                document.getElementById('<%= divprogress.ClientID %>').style.display = 'none';
                showAlert(ok ? 'Tender saved.' : 'Tender not saved.');
                loadBills();
            });
        }
    </script>
</body>
</html>
