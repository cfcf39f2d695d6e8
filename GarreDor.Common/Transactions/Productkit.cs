using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;

namespace GarreDor.Common
{
    /// <summary>One component of a kit product on a transaction line.</summary>
    public partial class Productkit
    {
        public int CompanyCode { get; set; }
        public int kitBatchid { get; set; }
        public int KitCode { get; set; }
        public string kitFree { get; set; } = "";
        public string kitQty { get; set; } = "";
        public int ProductCode { get; set; }
        public long Seqno { get; set; }
        public int Sno { get; set; }
        public int StkAffect { get; set; }
        public string TranYear { get; set; } = "";
    }
}
