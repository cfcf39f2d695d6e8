/*
 * Code-behind for the bill status page; loading runs no code.
 */
using System;
using System.Web.UI;

namespace ObsaRen.BillStatus
{
    public partial class BillStatus : System.Web.UI.Page
    {
	protected void Page_Load(object sender, EventArgs e)
	{
	}
    }
}
