using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;

namespace GarreDor.Common
{
    /// <summary>One offer eligibility row (what makes a bill eligible).</summary>
    public partial class Offereligibledtl : INotifyPropertyChanged
    {
        private int _ConditionCode;
        private string _ConditionName = "";
        private string _EgbleFrom = "";
        private string _EgbleTo = "";
        private int _ItemConditionCode;
        private string _ItemConditionName = "";
        private DataTable _Offerdtl;
        private int _OfferonCode;
        private string _OfferonName = "";
        private int _ProductCode;
        private string _ProductName = "";
        private int _RowSerial;
        private int _Slno;

        public int ConditionCode { get { return _ConditionCode; } set { _ConditionCode = value; OnPropertyChanged("ConditionCode"); } }
        public string ConditionName { get { return _ConditionName; } set { _ConditionName = value; OnPropertyChanged("ConditionName"); } }
        public string EgbleFrom { get { return _EgbleFrom; } set { _EgbleFrom = value; OnPropertyChanged("EgbleFrom"); } }
        public string EgbleTo { get { return _EgbleTo; } set { _EgbleTo = value; OnPropertyChanged("EgbleTo"); } }
        public int ItemConditionCode { get { return _ItemConditionCode; } set { _ItemConditionCode = value; OnPropertyChanged("ItemConditionCode"); } }
        public string ItemConditionName { get { return _ItemConditionName; } set { _ItemConditionName = value; OnPropertyChanged("ItemConditionName"); } }
        public DataTable Offerdtl { get { return _Offerdtl; } set { _Offerdtl = value; OnPropertyChanged("Offerdtl"); } }
        public int OfferonCode { get { return _OfferonCode; } set { _OfferonCode = value; OnPropertyChanged("OfferonCode"); } }
        public string OfferonName { get { return _OfferonName; } set { _OfferonName = value; OnPropertyChanged("OfferonName"); } }
        public int ProductCode { get { return _ProductCode; } set { _ProductCode = value; OnPropertyChanged("ProductCode"); } }
        public string ProductName { get { return _ProductName; } set { _ProductName = value; OnPropertyChanged("ProductName"); } }
        public int RowSerial { get { return _RowSerial; } set { _RowSerial = value; OnPropertyChanged("RowSerial"); } }
        public int Slno { get { return _Slno; } set { _Slno = value; OnPropertyChanged("Slno"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) { handler(this, new PropertyChangedEventArgs(name)); }
        }
    }
}
