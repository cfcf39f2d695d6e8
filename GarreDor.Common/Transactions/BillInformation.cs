using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;

namespace GarreDor.Common
{
    /// <summary>One bill of a party that a receipt or payment adjusts.</summary>
    public partial class BillInformation : INotifyPropertyChanged
    {
        private string _AdjustAmount = "";
        private decimal _Balance;
        private decimal _BillAmount;
        private string _BillType = "";
        private decimal _CashDiscount;
        private string _Discount = "";
        private bool _DiscountAllowed;
        private string _DiscountPercent = "";
        private string _DiscType = "";
        private int _DntAllowCash;
        private decimal _Excess;
        private decimal _GoodsValue;
        private string _InvoiceDate = "";
        private string _InvoiceNo = "";
        private int _LedgerCode;
        private int _NoofDays;
        private string _PurNo = "";
        private int _RowSerial;
        private decimal _Shortage;
        private int _Sno;

        public string AdjustAmount { get { return _AdjustAmount; } set { _AdjustAmount = value; OnPropertyChanged("AdjustAmount"); } }
        public decimal Balance { get { return _Balance; } set { _Balance = value; OnPropertyChanged("Balance"); } }
        public decimal BillAmount { get { return _BillAmount; } set { _BillAmount = value; OnPropertyChanged("BillAmount"); } }
        public string BillType { get { return _BillType; } set { _BillType = value; OnPropertyChanged("BillType"); } }
        public decimal CashDiscount { get { return _CashDiscount; } set { _CashDiscount = value; OnPropertyChanged("CashDiscount"); } }
        public string Discount { get { return _Discount; } set { _Discount = value; OnPropertyChanged("Discount"); } }
        public bool DiscountAllowed { get { return _DiscountAllowed; } set { _DiscountAllowed = value; OnPropertyChanged("DiscountAllowed"); } }
        public string DiscountPercent { get { return _DiscountPercent; } set { _DiscountPercent = value; OnPropertyChanged("DiscountPercent"); } }
        public string DiscType { get { return _DiscType; } set { _DiscType = value; OnPropertyChanged("DiscType"); } }
        public int DntAllowCash { get { return _DntAllowCash; } set { _DntAllowCash = value; OnPropertyChanged("DntAllowCash"); } }
        public decimal Excess { get { return _Excess; } set { _Excess = value; OnPropertyChanged("Excess"); } }
        public decimal GoodsValue { get { return _GoodsValue; } set { _GoodsValue = value; OnPropertyChanged("GoodsValue"); } }
        public string InvoiceDate { get { return _InvoiceDate; } set { _InvoiceDate = value; OnPropertyChanged("InvoiceDate"); } }
        public string InvoiceNo { get { return _InvoiceNo; } set { _InvoiceNo = value; OnPropertyChanged("InvoiceNo"); } }
        public int LedgerCode { get { return _LedgerCode; } set { _LedgerCode = value; OnPropertyChanged("LedgerCode"); } }
        public int NoofDays { get { return _NoofDays; } set { _NoofDays = value; OnPropertyChanged("NoofDays"); } }
        public string PurNo { get { return _PurNo; } set { _PurNo = value; OnPropertyChanged("PurNo"); } }
        public int RowSerial { get { return _RowSerial; } set { _RowSerial = value; OnPropertyChanged("RowSerial"); } }
        public decimal Shortage { get { return _Shortage; } set { _Shortage = value; OnPropertyChanged("Shortage"); } }
        public int Sno { get { return _Sno; } set { _Sno = value; OnPropertyChanged("Sno"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) { handler(this, new PropertyChangedEventArgs(name)); }
        }
    }
}
