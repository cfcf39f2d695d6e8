using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;

namespace GarreDor.Common
{
    /// <summary>One line of an accounts voucher.</summary>
    public partial class AccountsDetailData
    {
        public int RowSerial { get; set; }
    }
}
