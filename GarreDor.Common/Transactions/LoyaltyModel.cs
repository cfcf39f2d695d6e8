using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;

namespace GarreDor.Common
{
    /// <summary>One loyalty point slab.</summary>
    public partial class LoyaltyModel : INotifyPropertyChanged
    {
        private string _EndAmount = "";
        private string _EndPoint = "";
        private string _EqualValue = "";
        private int _OfferonCode;
        private string _OfferonName = "";
        private int _ProductCode;
        private string _ProductName = "";
        private int _RowSerial;
        private int _Slno;
        private string _StartAmount = "";
        private string _StartPoint = "";

        public string EndAmount { get { return _EndAmount; } set { _EndAmount = value; OnPropertyChanged("EndAmount"); } }
        public string EndPoint { get { return _EndPoint; } set { _EndPoint = value; OnPropertyChanged("EndPoint"); } }
        public string EqualValue { get { return _EqualValue; } set { _EqualValue = value; OnPropertyChanged("EqualValue"); } }
        public int OfferonCode { get { return _OfferonCode; } set { _OfferonCode = value; OnPropertyChanged("OfferonCode"); } }
        public string OfferonName { get { return _OfferonName; } set { _OfferonName = value; OnPropertyChanged("OfferonName"); } }
        public int ProductCode { get { return _ProductCode; } set { _ProductCode = value; OnPropertyChanged("ProductCode"); } }
        public string ProductName { get { return _ProductName; } set { _ProductName = value; OnPropertyChanged("ProductName"); } }
        public int RowSerial { get { return _RowSerial; } set { _RowSerial = value; OnPropertyChanged("RowSerial"); } }
        public int Slno { get { return _Slno; } set { _Slno = value; OnPropertyChanged("Slno"); } }
        public string StartAmount { get { return _StartAmount; } set { _StartAmount = value; OnPropertyChanged("StartAmount"); } }
        public string StartPoint { get { return _StartPoint; } set { _StartPoint = value; OnPropertyChanged("StartPoint"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) { handler(this, new PropertyChangedEventArgs(name)); }
        }
    }
}
