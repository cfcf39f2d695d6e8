using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;

namespace GarreDor.Common
{
    /// <summary>One offer detail row (what the offer gives).</summary>
    public partial class Offerdtl : INotifyPropertyChanged
    {
        private int _OfferForCode;
        private string _OfferForName = "";
        private string _OfferValue = "";
        private string _OfferValue1 = "";
        private int _ProductCode;
        private string _ProductName = "";
        private int _RowSerial;
        private int _Slno;
        private int _SpanCode;
        private string _SpanName = "";

        public int OfferForCode { get { return _OfferForCode; } set { _OfferForCode = value; OnPropertyChanged("OfferForCode"); } }
        public string OfferForName { get { return _OfferForName; } set { _OfferForName = value; OnPropertyChanged("OfferForName"); } }
        public string OfferValue { get { return _OfferValue; } set { _OfferValue = value; OnPropertyChanged("OfferValue"); } }
        public string OfferValue1 { get { return _OfferValue1; } set { _OfferValue1 = value; OnPropertyChanged("OfferValue1"); } }
        public int ProductCode { get { return _ProductCode; } set { _ProductCode = value; OnPropertyChanged("ProductCode"); } }
        public string ProductName { get { return _ProductName; } set { _ProductName = value; OnPropertyChanged("ProductName"); } }
        public int RowSerial { get { return _RowSerial; } set { _RowSerial = value; OnPropertyChanged("RowSerial"); } }
        public int Slno { get { return _Slno; } set { _Slno = value; OnPropertyChanged("Slno"); } }
        public int SpanCode { get { return _SpanCode; } set { _SpanCode = value; OnPropertyChanged("SpanCode"); } }
        public string SpanName { get { return _SpanName; } set { _SpanName = value; OnPropertyChanged("SpanName"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) { handler(this, new PropertyChangedEventArgs(name)); }
        }
    }
}
