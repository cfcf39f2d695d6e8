/*
 * Static order status, order numbers and company id, shared by every request and starting as
 * failed and zero.
 */
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;

/// <summary>
/// Contains common page properties
/// </summary>
public static class pageCommonVariable
{
  public static WebCommon.orderStatusLevel orderStatus = WebCommon.orderStatusLevel.failed;
  public static long orderSeqNo = 0;
  public static long OrderNo = 0;
  public static int companyid = 0;
}
