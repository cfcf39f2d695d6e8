using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;

namespace GarreDor.Common
{
    /// <summary>One line of a transaction (product, batch, quantities, rates, taxes, discounts, offers) as the grid and the save engine read it.</summary>
    public partial class TransactionData : INotifyPropertyChanged
    {
        private string _AccountName = "";
        private decimal _ActRate;
        private decimal _ActualCostRate;
        private int _allowDpcoDisc;
        private int _AllowExpiryDays;
        private bool _AllowNegativeStock;
        private bool _AllowRateEdit;
        private bool _AllowReclaim;
        private decimal _Amount;
        private string _Barcode = "";
        private int _BaseUnit;
        private string _Batch = "";
        private int _BatchCode;
        private string _BatchSerial = "";
        private int _BatchSerialID;
        private decimal _BilledQty;
        private string _BoxPacking = "";
        private int _BoxUnit;
        private int _Bulkbatchid;
        private int _BulkItemCode;
        private decimal _BulkWeightunit;
        private int _Caseunit;
        private decimal _CashDiscAmt;
        private decimal _CashDiscPerc;
        private decimal _CGSTPercentage;
        private int _CompanyCode;
        private string _CompanyShortName = "";
        private decimal _CostRate;
        private decimal _CurrentFreeStock;
        private decimal _CurrentStock;
        private decimal _DedutPerc;
        private decimal _Discount;
        private decimal _DiscountAmount;
        private int _DntallowCashDisc;
        private bool _DontAllowDiscount;
        private string _DrugName = "";
        private DataTable _DtSerialCode;
        private string _DueQty = "";
        private string _EANCODE = "";
        private int _Editable;
        private decimal _Expenses;
        private string _Expiry = "";
        private string _Free = "";
        private decimal _Freight;
        private string _Godown = "";
        private int _GodownCode;
        private string _HSNCode = "";
        private int _HSNid;
        private decimal _IncreaseRatePerc;
        private int _IsassembleProd;
        private int _IsDcItem;
        private bool _IsNRXDrug;
        private bool _IsReadOnly;
        private int _IsScheduleDrug;
        private string _lessQty = "";
        private decimal _ManualCostRate;
        private string _Marketby = "";
        private int _MarketCode;
        private string _Matrixcode = "";
        private int _MatrixGroup;
        private string _MaxBillingQty = "";
        private string _MFR = "";
        private int _MfrCode;
        private string _MFRDate = "";
        private string _MinBillingQty = "";
        private decimal _MinMargin;
        private decimal _MRPRate;
        private bool _MustExpiry;
        private bool _MustMRP;
        private string _Offer = "";
        private int _OfferCode;
        private string _OfferName = "";
        private string _OfferNetRate = "";
        private decimal _oldRate;
        private decimal _OrderDiscount;
        private string _OrderNo = "";
        private long _OrderSeqno;
        private string _Packing = "";
        private int _PackingCode;
        private decimal _PRate;
        private int _ProdCatCode;
        private int _ProdGodownID;
        private int _ProdMfrCode;
        private int _ProductCode;
        private List<Productkit> _Productkit;
        private string _ProductName = "";
        private int _Producttype;
        private string _ProdUOM = "";
        private string _ProdWeight = "";
        private decimal _ProfitPercent;
        private decimal _ProfitValue;
        private decimal _PTR;
        private decimal _PTS;
        private string _PurOfferName = "";
        private string _Qty = "";
        private decimal _QtyFrmFree;
        private decimal _Rate;
        private string _RateType = "";
        private string _Reason = "";
        private int _ReasonCode;
        private string _RefNo = "";
        private string _Remarks = "";
        private int _Removable;
        private decimal _RetailMargin;
        private int _RowSerial;
        private string _SACCode = "";
        private decimal _SalDisPerc;
        private decimal _SchDiscount;
        private decimal _SchDiscountAmount;
        private long _Seqno;
        private bool _SerialProduct;
        private int _ServiceLedgercode;
        private int _ShowColorIndicatorLevel;
        private int _Sno;
        private decimal _SRate;
        private string _STax = "";
        private int _STaxCode;
        private int _StkAffBulkItem;
        private string _StkFreeQty = "";
        private string _StkQty = "";
        private string _StrHSN = "";
        private string _Tax = "";
        private int _TaxCode;
        private decimal _TaxPercentage;
        private int _Taxtype;
        private decimal _TCSAmt;
        private decimal _TCSPercentage;
        private decimal _UnitBaseUnit;
        private int _UnitCode;
        private string _UnitName = "";
        private bool _Weighingscales;
        private decimal _WholeSaleMargin;

        public string AccountName { get { return _AccountName; } set { _AccountName = value; OnPropertyChanged("AccountName"); } }
        public decimal ActRate { get { return _ActRate; } set { _ActRate = value; OnPropertyChanged("ActRate"); } }
        public decimal ActualCostRate { get { return _ActualCostRate; } set { _ActualCostRate = value; OnPropertyChanged("ActualCostRate"); } }
        public int allowDpcoDisc { get { return _allowDpcoDisc; } set { _allowDpcoDisc = value; OnPropertyChanged("allowDpcoDisc"); } }
        public int AllowExpiryDays { get { return _AllowExpiryDays; } set { _AllowExpiryDays = value; OnPropertyChanged("AllowExpiryDays"); } }
        public bool AllowNegativeStock { get { return _AllowNegativeStock; } set { _AllowNegativeStock = value; OnPropertyChanged("AllowNegativeStock"); } }
        public bool AllowRateEdit { get { return _AllowRateEdit; } set { _AllowRateEdit = value; OnPropertyChanged("AllowRateEdit"); } }
        public bool AllowReclaim { get { return _AllowReclaim; } set { _AllowReclaim = value; OnPropertyChanged("AllowReclaim"); } }
        public decimal Amount { get { return _Amount; } set { _Amount = value; OnPropertyChanged("Amount"); } }
        public string Barcode { get { return _Barcode; } set { _Barcode = value; OnPropertyChanged("Barcode"); } }
        public int BaseUnit { get { return _BaseUnit; } set { _BaseUnit = value; OnPropertyChanged("BaseUnit"); } }
        public string Batch { get { return _Batch; } set { _Batch = value; OnPropertyChanged("Batch"); } }
        public int BatchCode { get { return _BatchCode; } set { _BatchCode = value; OnPropertyChanged("BatchCode"); } }
        public string BatchSerial { get { return _BatchSerial; } set { _BatchSerial = value; OnPropertyChanged("BatchSerial"); } }
        public int BatchSerialID { get { return _BatchSerialID; } set { _BatchSerialID = value; OnPropertyChanged("BatchSerialID"); } }
        public decimal BilledQty { get { return _BilledQty; } set { _BilledQty = value; OnPropertyChanged("BilledQty"); } }
        public string BoxPacking { get { return _BoxPacking; } set { _BoxPacking = value; OnPropertyChanged("BoxPacking"); } }
        public int BoxUnit { get { return _BoxUnit; } set { _BoxUnit = value; OnPropertyChanged("BoxUnit"); } }
        public int Bulkbatchid { get { return _Bulkbatchid; } set { _Bulkbatchid = value; OnPropertyChanged("Bulkbatchid"); } }
        public int BulkItemCode { get { return _BulkItemCode; } set { _BulkItemCode = value; OnPropertyChanged("BulkItemCode"); } }
        public decimal BulkWeightunit { get { return _BulkWeightunit; } set { _BulkWeightunit = value; OnPropertyChanged("BulkWeightunit"); } }
        public int Caseunit { get { return _Caseunit; } set { _Caseunit = value; OnPropertyChanged("Caseunit"); } }
        public decimal CashDiscAmt { get { return _CashDiscAmt; } set { _CashDiscAmt = value; OnPropertyChanged("CashDiscAmt"); } }
        public decimal CashDiscPerc { get { return _CashDiscPerc; } set { _CashDiscPerc = value; OnPropertyChanged("CashDiscPerc"); } }
        public decimal CGSTPercentage { get { return _CGSTPercentage; } set { _CGSTPercentage = value; OnPropertyChanged("CGSTPercentage"); } }
        public int CompanyCode { get { return _CompanyCode; } set { _CompanyCode = value; OnPropertyChanged("CompanyCode"); } }
        public string CompanyShortName { get { return _CompanyShortName; } set { _CompanyShortName = value; OnPropertyChanged("CompanyShortName"); } }
        public decimal CostRate { get { return _CostRate; } set { _CostRate = value; OnPropertyChanged("CostRate"); } }
        public decimal CurrentFreeStock { get { return _CurrentFreeStock; } set { _CurrentFreeStock = value; OnPropertyChanged("CurrentFreeStock"); } }
        public decimal CurrentStock { get { return _CurrentStock; } set { _CurrentStock = value; OnPropertyChanged("CurrentStock"); } }
        public decimal DedutPerc { get { return _DedutPerc; } set { _DedutPerc = value; OnPropertyChanged("DedutPerc"); } }
        public decimal Discount { get { return _Discount; } set { _Discount = value; OnPropertyChanged("Discount"); } }
        public decimal DiscountAmount { get { return _DiscountAmount; } set { _DiscountAmount = value; OnPropertyChanged("DiscountAmount"); } }
        public int DntallowCashDisc { get { return _DntallowCashDisc; } set { _DntallowCashDisc = value; OnPropertyChanged("DntallowCashDisc"); } }
        public bool DontAllowDiscount { get { return _DontAllowDiscount; } set { _DontAllowDiscount = value; OnPropertyChanged("DontAllowDiscount"); } }
        public string DrugName { get { return _DrugName; } set { _DrugName = value; OnPropertyChanged("DrugName"); } }
        public DataTable DtSerialCode { get { return _DtSerialCode; } set { _DtSerialCode = value; OnPropertyChanged("DtSerialCode"); } }
        public string DueQty { get { return _DueQty; } set { _DueQty = value; OnPropertyChanged("DueQty"); } }
        public string EANCODE { get { return _EANCODE; } set { _EANCODE = value; OnPropertyChanged("EANCODE"); } }
        public int Editable { get { return _Editable; } set { _Editable = value; OnPropertyChanged("Editable"); } }
        public decimal Expenses { get { return _Expenses; } set { _Expenses = value; OnPropertyChanged("Expenses"); } }
        public string Expiry { get { return _Expiry; } set { _Expiry = value; OnPropertyChanged("Expiry"); } }
        public string Free { get { return _Free; } set { _Free = value; OnPropertyChanged("Free"); } }
        public decimal Freight { get { return _Freight; } set { _Freight = value; OnPropertyChanged("Freight"); } }
        public string Godown { get { return _Godown; } set { _Godown = value; OnPropertyChanged("Godown"); } }
        public int GodownCode { get { return _GodownCode; } set { _GodownCode = value; OnPropertyChanged("GodownCode"); } }
        public string HSNCode { get { return _HSNCode; } set { _HSNCode = value; OnPropertyChanged("HSNCode"); } }
        public int HSNid { get { return _HSNid; } set { _HSNid = value; OnPropertyChanged("HSNid"); } }
        public decimal IncreaseRatePerc { get { return _IncreaseRatePerc; } set { _IncreaseRatePerc = value; OnPropertyChanged("IncreaseRatePerc"); } }
        public int IsassembleProd { get { return _IsassembleProd; } set { _IsassembleProd = value; OnPropertyChanged("IsassembleProd"); } }
        public int IsDcItem { get { return _IsDcItem; } set { _IsDcItem = value; OnPropertyChanged("IsDcItem"); } }
        public bool IsNRXDrug { get { return _IsNRXDrug; } set { _IsNRXDrug = value; OnPropertyChanged("IsNRXDrug"); } }
        public bool IsReadOnly { get { return _IsReadOnly; } set { _IsReadOnly = value; OnPropertyChanged("IsReadOnly"); } }
        public int IsScheduleDrug { get { return _IsScheduleDrug; } set { _IsScheduleDrug = value; OnPropertyChanged("IsScheduleDrug"); } }
        public string lessQty { get { return _lessQty; } set { _lessQty = value; OnPropertyChanged("lessQty"); } }
        public decimal ManualCostRate { get { return _ManualCostRate; } set { _ManualCostRate = value; OnPropertyChanged("ManualCostRate"); } }
        public string Marketby { get { return _Marketby; } set { _Marketby = value; OnPropertyChanged("Marketby"); } }
        public int MarketCode { get { return _MarketCode; } set { _MarketCode = value; OnPropertyChanged("MarketCode"); } }
        public string Matrixcode { get { return _Matrixcode; } set { _Matrixcode = value; OnPropertyChanged("Matrixcode"); } }
        public int MatrixGroup { get { return _MatrixGroup; } set { _MatrixGroup = value; OnPropertyChanged("MatrixGroup"); } }
        public string MaxBillingQty { get { return _MaxBillingQty; } set { _MaxBillingQty = value; OnPropertyChanged("MaxBillingQty"); } }
        public string MFR { get { return _MFR; } set { _MFR = value; OnPropertyChanged("MFR"); } }
        public int MfrCode { get { return _MfrCode; } set { _MfrCode = value; OnPropertyChanged("MfrCode"); } }
        public string MFRDate { get { return _MFRDate; } set { _MFRDate = value; OnPropertyChanged("MFRDate"); } }
        public string MinBillingQty { get { return _MinBillingQty; } set { _MinBillingQty = value; OnPropertyChanged("MinBillingQty"); } }
        public decimal MinMargin { get { return _MinMargin; } set { _MinMargin = value; OnPropertyChanged("MinMargin"); } }
        public decimal MRPRate { get { return _MRPRate; } set { _MRPRate = value; OnPropertyChanged("MRPRate"); } }
        public bool MustExpiry { get { return _MustExpiry; } set { _MustExpiry = value; OnPropertyChanged("MustExpiry"); } }
        public bool MustMRP { get { return _MustMRP; } set { _MustMRP = value; OnPropertyChanged("MustMRP"); } }
        public string Offer { get { return _Offer; } set { _Offer = value; OnPropertyChanged("Offer"); } }
        public int OfferCode { get { return _OfferCode; } set { _OfferCode = value; OnPropertyChanged("OfferCode"); } }
        public string OfferName { get { return _OfferName; } set { _OfferName = value; OnPropertyChanged("OfferName"); } }
        public string OfferNetRate { get { return _OfferNetRate; } set { _OfferNetRate = value; OnPropertyChanged("OfferNetRate"); } }
        public decimal oldRate { get { return _oldRate; } set { _oldRate = value; OnPropertyChanged("oldRate"); } }
        public decimal OrderDiscount { get { return _OrderDiscount; } set { _OrderDiscount = value; OnPropertyChanged("OrderDiscount"); } }
        public string OrderNo { get { return _OrderNo; } set { _OrderNo = value; OnPropertyChanged("OrderNo"); } }
        public long OrderSeqno { get { return _OrderSeqno; } set { _OrderSeqno = value; OnPropertyChanged("OrderSeqno"); } }
        public string Packing { get { return _Packing; } set { _Packing = value; OnPropertyChanged("Packing"); } }
        public int PackingCode { get { return _PackingCode; } set { _PackingCode = value; OnPropertyChanged("PackingCode"); } }
        public decimal PRate { get { return _PRate; } set { _PRate = value; OnPropertyChanged("PRate"); } }
        public int ProdCatCode { get { return _ProdCatCode; } set { _ProdCatCode = value; OnPropertyChanged("ProdCatCode"); } }
        public int ProdGodownID { get { return _ProdGodownID; } set { _ProdGodownID = value; OnPropertyChanged("ProdGodownID"); } }
        public int ProdMfrCode { get { return _ProdMfrCode; } set { _ProdMfrCode = value; OnPropertyChanged("ProdMfrCode"); } }
        public int ProductCode { get { return _ProductCode; } set { _ProductCode = value; OnPropertyChanged("ProductCode"); } }
        public List<Productkit> Productkit { get { return _Productkit; } set { _Productkit = value; OnPropertyChanged("Productkit"); } }
        public string ProductName { get { return _ProductName; } set { _ProductName = value; OnPropertyChanged("ProductName"); } }
        public int Producttype { get { return _Producttype; } set { _Producttype = value; OnPropertyChanged("Producttype"); } }
        public string ProdUOM { get { return _ProdUOM; } set { _ProdUOM = value; OnPropertyChanged("ProdUOM"); } }
        public string ProdWeight { get { return _ProdWeight; } set { _ProdWeight = value; OnPropertyChanged("ProdWeight"); } }
        public decimal ProfitPercent { get { return _ProfitPercent; } set { _ProfitPercent = value; OnPropertyChanged("ProfitPercent"); } }
        public decimal ProfitValue { get { return _ProfitValue; } set { _ProfitValue = value; OnPropertyChanged("ProfitValue"); } }
        public decimal PTR { get { return _PTR; } set { _PTR = value; OnPropertyChanged("PTR"); } }
        public decimal PTS { get { return _PTS; } set { _PTS = value; OnPropertyChanged("PTS"); } }
        public string PurOfferName { get { return _PurOfferName; } set { _PurOfferName = value; OnPropertyChanged("PurOfferName"); } }
        public string Qty { get { return _Qty; } set { _Qty = value; OnPropertyChanged("Qty"); } }
        public decimal QtyFrmFree { get { return _QtyFrmFree; } set { _QtyFrmFree = value; OnPropertyChanged("QtyFrmFree"); } }
        public decimal Rate { get { return _Rate; } set { _Rate = value; OnPropertyChanged("Rate"); } }
        public string RateType { get { return _RateType; } set { _RateType = value; OnPropertyChanged("RateType"); } }
        public string Reason { get { return _Reason; } set { _Reason = value; OnPropertyChanged("Reason"); } }
        public int ReasonCode { get { return _ReasonCode; } set { _ReasonCode = value; OnPropertyChanged("ReasonCode"); } }
        public string RefNo { get { return _RefNo; } set { _RefNo = value; OnPropertyChanged("RefNo"); } }
        public string Remarks { get { return _Remarks; } set { _Remarks = value; OnPropertyChanged("Remarks"); } }
        public int Removable { get { return _Removable; } set { _Removable = value; OnPropertyChanged("Removable"); } }
        public decimal RetailMargin { get { return _RetailMargin; } set { _RetailMargin = value; OnPropertyChanged("RetailMargin"); } }
        public int RowSerial { get { return _RowSerial; } set { _RowSerial = value; OnPropertyChanged("RowSerial"); } }
        public string SACCode { get { return _SACCode; } set { _SACCode = value; OnPropertyChanged("SACCode"); } }
        public decimal SalDisPerc { get { return _SalDisPerc; } set { _SalDisPerc = value; OnPropertyChanged("SalDisPerc"); } }
        public decimal SchDiscount { get { return _SchDiscount; } set { _SchDiscount = value; OnPropertyChanged("SchDiscount"); } }
        public decimal SchDiscountAmount { get { return _SchDiscountAmount; } set { _SchDiscountAmount = value; OnPropertyChanged("SchDiscountAmount"); } }
        public long Seqno { get { return _Seqno; } set { _Seqno = value; OnPropertyChanged("Seqno"); } }
        public bool SerialProduct { get { return _SerialProduct; } set { _SerialProduct = value; OnPropertyChanged("SerialProduct"); } }
        public int ServiceLedgercode { get { return _ServiceLedgercode; } set { _ServiceLedgercode = value; OnPropertyChanged("ServiceLedgercode"); } }
        public int ShowColorIndicatorLevel { get { return _ShowColorIndicatorLevel; } set { _ShowColorIndicatorLevel = value; OnPropertyChanged("ShowColorIndicatorLevel"); } }
        public int Sno { get { return _Sno; } set { _Sno = value; OnPropertyChanged("Sno"); } }
        public decimal SRate { get { return _SRate; } set { _SRate = value; OnPropertyChanged("SRate"); } }
        public string STax { get { return _STax; } set { _STax = value; OnPropertyChanged("STax"); } }
        public int STaxCode { get { return _STaxCode; } set { _STaxCode = value; OnPropertyChanged("STaxCode"); } }
        public int StkAffBulkItem { get { return _StkAffBulkItem; } set { _StkAffBulkItem = value; OnPropertyChanged("StkAffBulkItem"); } }
        public string StkFreeQty { get { return _StkFreeQty; } set { _StkFreeQty = value; OnPropertyChanged("StkFreeQty"); } }
        public string StkQty { get { return _StkQty; } set { _StkQty = value; OnPropertyChanged("StkQty"); } }
        public string StrHSN { get { return _StrHSN; } set { _StrHSN = value; OnPropertyChanged("StrHSN"); } }
        public string Tax { get { return _Tax; } set { _Tax = value; OnPropertyChanged("Tax"); } }
        public int TaxCode { get { return _TaxCode; } set { _TaxCode = value; OnPropertyChanged("TaxCode"); } }
        public decimal TaxPercentage { get { return _TaxPercentage; } set { _TaxPercentage = value; OnPropertyChanged("TaxPercentage"); } }
        public int Taxtype { get { return _Taxtype; } set { _Taxtype = value; OnPropertyChanged("Taxtype"); } }
        public decimal TCSAmt { get { return _TCSAmt; } set { _TCSAmt = value; OnPropertyChanged("TCSAmt"); } }
        public decimal TCSPercentage { get { return _TCSPercentage; } set { _TCSPercentage = value; OnPropertyChanged("TCSPercentage"); } }
        public decimal UnitBaseUnit { get { return _UnitBaseUnit; } set { _UnitBaseUnit = value; OnPropertyChanged("UnitBaseUnit"); } }
        public int UnitCode { get { return _UnitCode; } set { _UnitCode = value; OnPropertyChanged("UnitCode"); } }
        public string UnitName { get { return _UnitName; } set { _UnitName = value; OnPropertyChanged("UnitName"); } }
        public bool Weighingscales { get { return _Weighingscales; } set { _Weighingscales = value; OnPropertyChanged("Weighingscales"); } }
        public decimal WholeSaleMargin { get { return _WholeSaleMargin; } set { _WholeSaleMargin = value; OnPropertyChanged("WholeSaleMargin"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) { handler(this, new PropertyChangedEventArgs(name)); }
        }
    }
}
