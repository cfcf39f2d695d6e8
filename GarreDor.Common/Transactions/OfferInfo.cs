using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;

namespace GarreDor.Common
{
    /// <summary>One offer step of a product batch (qty, free, discount).</summary>
    public partial class OfferInfo
    {
        public long BatchId { get; set; }
        public decimal OfferDisAmt { get; set; }
        public decimal OfferDiscount { get; set; }
        public int OfferFree { get; set; }
        public int OfferID { get; set; }
        public int OfferQty { get; set; }
        public long ProdCode { get; set; }
    }
}
