using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;

namespace GarreDor.Common
{
    /// <summary>A batch offer as the offer editor saves it.</summary>
    public partial class OfferData
    {
        public string Basedon { get; set; } = "";
        public int BatchCode { get; set; }
        public bool BlnActive { get; set; }
        public int CompanyCode { get; set; }
        public string frmDate { get; set; } = "";
        public string off1disc { get; set; } = "";
        public string off1Free { get; set; } = "";
        public string off1Qty { get; set; } = "";
        public string off2disc { get; set; } = "";
        public string off2Free { get; set; } = "";
        public string off2Qty { get; set; } = "";
        public string offAmt1 { get; set; } = "";
        public string offAmt2 { get; set; } = "";
        public int ProductCode { get; set; }
        public string todate { get; set; } = "";
    }
}
