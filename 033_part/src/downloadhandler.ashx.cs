using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;

/// <summary>
/// The download InvoiceBill redirects to: downloadhandler.ashx?invoice=seqno|companyid|tranyear&amp;filetype=excel|csv
/// sends that bill's items as an .xls or .csv file (ExportToExcel, invoice screen columns).
/// </summary>
public class downloadhandler : IHttpHandler, IRequiresSessionState
{
    public void ProcessRequest(HttpContext context)
    {
        string[] invoice = (context.Request.QueryString["invoice"] ?? "").Split('|');
        if (invoice.Length < 3)
        {
            return;
        }
        SqlCommand cmd = new SqlCommand();
        cmd.Parameters.AddWithValue("@seqno", Convert.ToInt64(invoice[0]));
        cmd.Parameters.AddWithValue("@companyid", Convert.ToInt32(invoice[1]));
        cmd.Parameters.AddWithValue("@tranyear", invoice[2]);
        DataTable dt = QueryExecuteObject.dataTable("select sid_xml, sid_billno, sid_billdate from dbo.ufn_xml_sales_invoice_detail(@seqno, @companyid, @tranyear)", cmd);
        ExportToExcel.ExcelandCsv(dt, context.Request.QueryString["filetype"], ScreenID.Invoice);
    }

    public bool IsReusable
    {
        get { return false; }
    }
}
