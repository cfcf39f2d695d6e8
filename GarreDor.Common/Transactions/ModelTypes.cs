namespace GarreDor.Common
{
    /// <summary>The header of an accounts voucher (the bill adjustment window keeps one).</summary>
    public partial class AccountsHeaderData
    {
    }

    /// <summary>The header of a loyalty slab entry (the loyalty grid keeps one).</summary>
    public partial class LoyaltyMaster
    {
    }

    /// <summary>The header of an offer master entry (the offer grid keeps one).</summary>
    public partial class OfferMain
    {
    }

    /// <summary>One column of a report filter (the matrix mapping keeps a list of them).</summary>
    public partial class ReportColumns
    {
    }

    /// <summary>The voucher entry grid of the accounts screens; the bill adjustment window registers a property under it.</summary>
    public partial class VoucherGrid
    {
    }
}
