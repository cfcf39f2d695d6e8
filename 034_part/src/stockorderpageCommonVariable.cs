/*
 * Static fields hold one order status, sequence number, order number and company id, shared across
 * the whole application domain.
 */
using System;
using System.Web;

public static class stockorderpageCommonVariable
{
    /// <summary>
    /// Starts at the stockentry level; the numeric fields below start at zero.
    /// </summary>
    public static WebCommon.orderStatusLevel orderStatus = WebCommon.orderStatusLevel.stockentry;
    public static System.Int64 orderSeqNo = 0;
    public static System.Int64 OrderNo = 0;
    public static int companyid = 0;
}
