using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;

namespace GarreDor.Common
{
    /// <summary>The header of a transaction (party, bill date and number, tender amounts, totals) as the grid, the callers and the save engine read it.</summary>
    public partial class TransactionHeaderData : INotifyPropertyChanged
    {
        private bool _AllowNRXproduct;
        private bool _AllowStripQty;
        private string _BankName = "";
        private string _BillDate = "";
        private long _Billno;
        private string _CardNo = "";
        private string _CashAmount = "";
        private string _CashDiscountPerc = "";
        private int _CatpricelevelID;
        private decimal _CCServiceTaxAmt;
        private decimal _CCServiceTaxPerc;
        private string _ChequeAmount = "";
        private string _ChequeDate = "";
        private string _ChequeNo = "";
        private int _Code;
        private int _CompanyCode;
        private string _CouponAmount = "";
        private string _CreditAmount = "";
        private string _CreditCardAmount = "";
        private decimal _CreditCardNetAmount;
        private decimal _CreditLimit;
        private int _CrUnlocked;
        private decimal _CstTaxPercent;
        private int _CusGrade;
        private string _DCNos = "";
        private int _decimalplace;
        private string _Deliveryboy = "";
        private decimal _DiscountAmount;
        private string _DPCODiscountPerc = "";
        private int _DrCode;
        private string _DrName = "";
        private DataTable _DtRepMaxQty;
        private string _DueDate = "";
        private string _EwayRefNo = "";
        private string _FssaiNo = "";
        private string _GeneratedBy = "";
        private decimal _IncRateper;
        private string _InvNo = "";
        private bool _IsCstCustomer;
        private bool _IsGSTExempted;
        private string _LoyaltyAmount = "";
        private decimal _MaxBillAmtPerDay;
        private string _MFRCode = "";
        private DataTable _MFRMappedProfile;
        private string _MFRName = "";
        private DataTable _MFRRateProfile;
        private int _ModifyUserid;
        private DataTable _MultiCompanyCustomerdetail;
        private string _Name = "";
        private decimal _NetAmount;
        private int _OfferMastApplyFor;
        private string _Offline = "";
        private string _OrderDate = "";
        private string _OrderNo = "";
        private string _OthTenderAmount = "";
        private int _OthTenderCode;
        private decimal _Outstanding;
        private int _pricelevelID;
        private string _ProdCashDisc = "";
        private string _ProductCondition = "";
        private decimal _ProfitValue;
        private string _PurBillarea = "";
        private int _PurBilltypeCode;
        private int _PurImportNo;
        private decimal _RemainingBalance;
        private string _Remarks = "";
        private int _RepCode;
        private decimal _ReturnTenderAmt;
        private int _SalesbasedOn;
        private long _Seqno;
        private string _StrLatitude = "";
        private string _StrLongitude = "";
        private string _StrOrderLocation = "";
        private int _TaxType;
        private string _TCSPercentage = "";
        private decimal _TodayBillAmt;
        private decimal _TotFQty;
        private int _TransportCode;
        private string _TransportName = "";
        private string _TranYear = "";
        private int _UserCode;
        private int _WeborderAPIId;
        private DateTime _webOrderDate;
        private string _Weborderno = "";

        public bool AllowNRXproduct { get { return _AllowNRXproduct; } set { _AllowNRXproduct = value; OnPropertyChanged("AllowNRXproduct"); } }
        public bool AllowStripQty { get { return _AllowStripQty; } set { _AllowStripQty = value; OnPropertyChanged("AllowStripQty"); } }
        public string BankName { get { return _BankName; } set { _BankName = value; OnPropertyChanged("BankName"); } }
        public string BillDate { get { return _BillDate; } set { _BillDate = value; OnPropertyChanged("BillDate"); } }
        public long Billno { get { return _Billno; } set { _Billno = value; OnPropertyChanged("Billno"); } }
        public string CardNo { get { return _CardNo; } set { _CardNo = value; OnPropertyChanged("CardNo"); } }
        public string CashAmount { get { return _CashAmount; } set { _CashAmount = value; OnPropertyChanged("CashAmount"); } }
        public string CashDiscountPerc { get { return _CashDiscountPerc; } set { _CashDiscountPerc = value; OnPropertyChanged("CashDiscountPerc"); } }
        public int CatpricelevelID { get { return _CatpricelevelID; } set { _CatpricelevelID = value; OnPropertyChanged("CatpricelevelID"); } }
        public decimal CCServiceTaxAmt { get { return _CCServiceTaxAmt; } set { _CCServiceTaxAmt = value; OnPropertyChanged("CCServiceTaxAmt"); } }
        public decimal CCServiceTaxPerc { get { return _CCServiceTaxPerc; } set { _CCServiceTaxPerc = value; OnPropertyChanged("CCServiceTaxPerc"); } }
        public string ChequeAmount { get { return _ChequeAmount; } set { _ChequeAmount = value; OnPropertyChanged("ChequeAmount"); } }
        public string ChequeDate { get { return _ChequeDate; } set { _ChequeDate = value; OnPropertyChanged("ChequeDate"); } }
        public string ChequeNo { get { return _ChequeNo; } set { _ChequeNo = value; OnPropertyChanged("ChequeNo"); } }
        public int Code { get { return _Code; } set { _Code = value; OnPropertyChanged("Code"); } }
        public int CompanyCode { get { return _CompanyCode; } set { _CompanyCode = value; OnPropertyChanged("CompanyCode"); } }
        public string CouponAmount { get { return _CouponAmount; } set { _CouponAmount = value; OnPropertyChanged("CouponAmount"); } }
        public string CreditAmount { get { return _CreditAmount; } set { _CreditAmount = value; OnPropertyChanged("CreditAmount"); } }
        public string CreditCardAmount { get { return _CreditCardAmount; } set { _CreditCardAmount = value; OnPropertyChanged("CreditCardAmount"); } }
        public decimal CreditCardNetAmount { get { return _CreditCardNetAmount; } set { _CreditCardNetAmount = value; OnPropertyChanged("CreditCardNetAmount"); } }
        public decimal CreditLimit { get { return _CreditLimit; } set { _CreditLimit = value; OnPropertyChanged("CreditLimit"); } }
        public int CrUnlocked { get { return _CrUnlocked; } set { _CrUnlocked = value; OnPropertyChanged("CrUnlocked"); } }
        public decimal CstTaxPercent { get { return _CstTaxPercent; } set { _CstTaxPercent = value; OnPropertyChanged("CstTaxPercent"); } }
        public int CusGrade { get { return _CusGrade; } set { _CusGrade = value; OnPropertyChanged("CusGrade"); } }
        public string DCNos { get { return _DCNos; } set { _DCNos = value; OnPropertyChanged("DCNos"); } }
        public int decimalplace { get { return _decimalplace; } set { _decimalplace = value; OnPropertyChanged("decimalplace"); } }
        public string Deliveryboy { get { return _Deliveryboy; } set { _Deliveryboy = value; OnPropertyChanged("Deliveryboy"); } }
        public decimal DiscountAmount { get { return _DiscountAmount; } set { _DiscountAmount = value; OnPropertyChanged("DiscountAmount"); } }
        public string DPCODiscountPerc { get { return _DPCODiscountPerc; } set { _DPCODiscountPerc = value; OnPropertyChanged("DPCODiscountPerc"); } }
        public int DrCode { get { return _DrCode; } set { _DrCode = value; OnPropertyChanged("DrCode"); } }
        public string DrName { get { return _DrName; } set { _DrName = value; OnPropertyChanged("DrName"); } }
        public DataTable DtRepMaxQty { get { return _DtRepMaxQty; } set { _DtRepMaxQty = value; OnPropertyChanged("DtRepMaxQty"); } }
        public string DueDate { get { return _DueDate; } set { _DueDate = value; OnPropertyChanged("DueDate"); } }
        public string EwayRefNo { get { return _EwayRefNo; } set { _EwayRefNo = value; OnPropertyChanged("EwayRefNo"); } }
        public string FssaiNo { get { return _FssaiNo; } set { _FssaiNo = value; OnPropertyChanged("FssaiNo"); } }
        public string GeneratedBy { get { return _GeneratedBy; } set { _GeneratedBy = value; OnPropertyChanged("GeneratedBy"); } }
        public decimal IncRateper { get { return _IncRateper; } set { _IncRateper = value; OnPropertyChanged("IncRateper"); } }
        public string InvNo { get { return _InvNo; } set { _InvNo = value; OnPropertyChanged("InvNo"); } }
        public bool IsCstCustomer { get { return _IsCstCustomer; } set { _IsCstCustomer = value; OnPropertyChanged("IsCstCustomer"); } }
        public bool IsGSTExempted { get { return _IsGSTExempted; } set { _IsGSTExempted = value; OnPropertyChanged("IsGSTExempted"); } }
        public string LoyaltyAmount { get { return _LoyaltyAmount; } set { _LoyaltyAmount = value; OnPropertyChanged("LoyaltyAmount"); } }
        public decimal MaxBillAmtPerDay { get { return _MaxBillAmtPerDay; } set { _MaxBillAmtPerDay = value; OnPropertyChanged("MaxBillAmtPerDay"); } }
        public string MFRCode { get { return _MFRCode; } set { _MFRCode = value; OnPropertyChanged("MFRCode"); } }
        public DataTable MFRMappedProfile { get { return _MFRMappedProfile; } set { _MFRMappedProfile = value; OnPropertyChanged("MFRMappedProfile"); } }
        public string MFRName { get { return _MFRName; } set { _MFRName = value; OnPropertyChanged("MFRName"); } }
        public DataTable MFRRateProfile { get { return _MFRRateProfile; } set { _MFRRateProfile = value; OnPropertyChanged("MFRRateProfile"); } }
        public int ModifyUserid { get { return _ModifyUserid; } set { _ModifyUserid = value; OnPropertyChanged("ModifyUserid"); } }
        public DataTable MultiCompanyCustomerdetail { get { return _MultiCompanyCustomerdetail; } set { _MultiCompanyCustomerdetail = value; OnPropertyChanged("MultiCompanyCustomerdetail"); } }
        public string Name { get { return _Name; } set { _Name = value; OnPropertyChanged("Name"); } }
        public decimal NetAmount { get { return _NetAmount; } set { _NetAmount = value; OnPropertyChanged("NetAmount"); } }
        public int OfferMastApplyFor { get { return _OfferMastApplyFor; } set { _OfferMastApplyFor = value; OnPropertyChanged("OfferMastApplyFor"); } }
        public string Offline { get { return _Offline; } set { _Offline = value; OnPropertyChanged("Offline"); } }
        public string OrderDate { get { return _OrderDate; } set { _OrderDate = value; OnPropertyChanged("OrderDate"); } }
        public string OrderNo { get { return _OrderNo; } set { _OrderNo = value; OnPropertyChanged("OrderNo"); } }
        public string OthTenderAmount { get { return _OthTenderAmount; } set { _OthTenderAmount = value; OnPropertyChanged("OthTenderAmount"); } }
        public int OthTenderCode { get { return _OthTenderCode; } set { _OthTenderCode = value; OnPropertyChanged("OthTenderCode"); } }
        public decimal Outstanding { get { return _Outstanding; } set { _Outstanding = value; OnPropertyChanged("Outstanding"); } }
        public int pricelevelID { get { return _pricelevelID; } set { _pricelevelID = value; OnPropertyChanged("pricelevelID"); } }
        public string ProdCashDisc { get { return _ProdCashDisc; } set { _ProdCashDisc = value; OnPropertyChanged("ProdCashDisc"); } }
        public string ProductCondition { get { return _ProductCondition; } set { _ProductCondition = value; OnPropertyChanged("ProductCondition"); } }
        public decimal ProfitValue { get { return _ProfitValue; } set { _ProfitValue = value; OnPropertyChanged("ProfitValue"); } }
        public string PurBillarea { get { return _PurBillarea; } set { _PurBillarea = value; OnPropertyChanged("PurBillarea"); } }
        public int PurBilltypeCode { get { return _PurBilltypeCode; } set { _PurBilltypeCode = value; OnPropertyChanged("PurBilltypeCode"); } }
        public int PurImportNo { get { return _PurImportNo; } set { _PurImportNo = value; OnPropertyChanged("PurImportNo"); } }
        public decimal RemainingBalance { get { return _RemainingBalance; } set { _RemainingBalance = value; OnPropertyChanged("RemainingBalance"); } }
        public string Remarks { get { return _Remarks; } set { _Remarks = value; OnPropertyChanged("Remarks"); } }
        public int RepCode { get { return _RepCode; } set { _RepCode = value; OnPropertyChanged("RepCode"); } }
        public decimal ReturnTenderAmt { get { return _ReturnTenderAmt; } set { _ReturnTenderAmt = value; OnPropertyChanged("ReturnTenderAmt"); } }
        public int SalesbasedOn { get { return _SalesbasedOn; } set { _SalesbasedOn = value; OnPropertyChanged("SalesbasedOn"); } }
        public long Seqno { get { return _Seqno; } set { _Seqno = value; OnPropertyChanged("Seqno"); } }
        public string StrLatitude { get { return _StrLatitude; } set { _StrLatitude = value; OnPropertyChanged("StrLatitude"); } }
        public string StrLongitude { get { return _StrLongitude; } set { _StrLongitude = value; OnPropertyChanged("StrLongitude"); } }
        public string StrOrderLocation { get { return _StrOrderLocation; } set { _StrOrderLocation = value; OnPropertyChanged("StrOrderLocation"); } }
        public int TaxType { get { return _TaxType; } set { _TaxType = value; OnPropertyChanged("TaxType"); } }
        public string TCSPercentage { get { return _TCSPercentage; } set { _TCSPercentage = value; OnPropertyChanged("TCSPercentage"); } }
        public decimal TodayBillAmt { get { return _TodayBillAmt; } set { _TodayBillAmt = value; OnPropertyChanged("TodayBillAmt"); } }
        public decimal TotFQty { get { return _TotFQty; } set { _TotFQty = value; OnPropertyChanged("TotFQty"); } }
        public int TransportCode { get { return _TransportCode; } set { _TransportCode = value; OnPropertyChanged("TransportCode"); } }
        public string TransportName { get { return _TransportName; } set { _TransportName = value; OnPropertyChanged("TransportName"); } }
        public string TranYear { get { return _TranYear; } set { _TranYear = value; OnPropertyChanged("TranYear"); } }
        public int UserCode { get { return _UserCode; } set { _UserCode = value; OnPropertyChanged("UserCode"); } }
        public int WeborderAPIId { get { return _WeborderAPIId; } set { _WeborderAPIId = value; OnPropertyChanged("WeborderAPIId"); } }
        public DateTime webOrderDate { get { return _webOrderDate; } set { _webOrderDate = value; OnPropertyChanged("webOrderDate"); } }
        public string Weborderno { get { return _Weborderno; } set { _Weborderno = value; OnPropertyChanged("Weborderno"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) { handler(this, new PropertyChangedEventArgs(name)); }
        }
    }
}
