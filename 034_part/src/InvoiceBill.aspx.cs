/*
 * Serves a customer invoice page that picks one of three reports from the "tag" query-string
 * value, fills a customer details panel, and lets the user view, download or export one bill.
 * Page_Load restores the session from a cookie when needed, then on the first request calls
 * getCustData and ShowData, which run the report query and bind the matching grid through
 * ControlsVisible and GridviewBind. Row buttons carry a packed key in CommandArgument that the
 * download, CSV and view handlers split and place into table-valued function queries. Values built
 * into SQL text pass through sqlNumber or sqlText first, and the static pageCommonVariable keeps
 * the last dates and header table.
 */
#region NameSpaces

using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using System.Data.SqlClient;
#endregion

public partial class InvoiceBill : System.Web.UI.Page
{
    dbDataContext db = new dbDataContext();

    /// <summary>
    /// Static members persist across requests and are shared by every instance of this page in the
    /// application, not kept per user; ShowData and view_click overwrite fromDate, toDate and
    /// dtHeader on each run.
    /// </summary>
    public static class pageCommonVariable
    {
        /// <summary>
        /// These start as fixed text and are replaced with the text-box dates by ShowData and
        /// view_click.
        /// </summary>
        public static string fromDate = "01/01/1900", toDate = "01/01/1900";
        public static DataTable dtHeader = new DataTable();
        public static string jsonstring = "";
        public static string downloadFileName = "";
        public static DataTable dtDetail = null;
        public static DataTable dtBinary = null;
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // When the session has lost the user type, the user is restored from the cookie named in
        // Helpers; the cookie must be present, non-empty, not the text "null", and unprotect to a
        // non-null value, otherwise the session is left as it was.
        if (Session["uType"] == null)
        {
            HttpCookie cookies = Request.Cookies[Helpers.cookiesNameSetting.SessionValue];

            if (cookies != null)
            {
                if (cookies.Value != "" && !string.IsNullOrEmpty(cookies.Value) && cookies.Value != "null")
                {
                    string cook = Helpers.cookiesNameSetting.UnprotectSessionValue(cookies.Value.ToString());
                    if (cook != null)
                    {
                        // The decoded value must hold at least three '~'-separated parts in the
                        // order user id, user type, active flag; e.g. "101~C~1" gives UserID
                        // "101", uType "C" and isactive "1".
                        string[] y = cook.Split('~');

                        Session["UserID"] = y[0];
                        Session["uType"] = y[1];
                        Session["isactive"] = y[2];
                    }

                }
            }
        }

        try
        {
            // Runs on every load including postbacks, so a GridView1 restored from view state
            // still renders its header inside a thead element.
            if (GridView1.Rows.Count > 0)
            {
                GridView1.UseAccessibleHeader = true;
                GridView1.HeaderRow.TableSection = TableRowSection.TableHeader;
            }
        }
        catch (Exception ex) { WebCommon.Log.writeLog(ex); }
        if (!(Page.IsPostBack))
        {
            // Only a setting that reads exactly "1" sends the user to the maintenance page.
            if (Helpers.WebConfigINI.value(Helpers.WebConfigINI.SectionName.Common, Helpers.WebConfigINI.SettingName.IsMaintenance).Equals("1"))
            {
                Response.Redirect("Maintenance.aspx");
            }

            // getCustData runs before ShowData, so the customer labels are filled from the session
            // user even when the report query fails.
            getCustData();
            ShowData();
            lblCustName.Enabled = true;
            // The name is followed by the code in brackets, e.g. name "ABC Stores" for user 101
            // shows "ABC Stores [101]"; sqlNumber turns a non-numeric session value into 0.
            lblCustName.Text = QueryExecuteObject.ExecuteScalar("select cus_name  from customer_master with(nolock) where cus_code=" + sqlNumber(Convert.ToString(Session["UserID"]))) + " [" + Session["UserID"].ToString() + "]";

            orderitem.Visible = false;
        }
    }

    public string HighlightText(string InputText)
    {
        // Splitting on spaces with empty entries removed means a box holding only spaces returns
        // the input unchanged; each word is regex-escaped so symbols such as '.' match literally.
        // Example: search "ab cd" builds "ab|cd", and "xABy" becomes "x<span
        // class=highlight>AB</span>y".
        string Search_Str = searchText.Text;
        string[] words = Search_Str.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return InputText;
        // Setup the regular expression and add the Or operator.  
        Regex RegExp = new Regex(string.Join("|", words.Select(Regex.Escape)), RegexOptions.IgnoreCase);
        // Highlight keywords by calling the  
        //delegate each time a keyword is found.  
        return RegExp.Replace(InputText, new MatchEvaluator(ReplaceKeywords));
    }
    /// <summary>
    /// Wraps the matched text exactly as found, so the original letter case is kept.
    /// </summary>
    public string ReplaceKeywords(Match m)
    {
        return "<span class=highlight>" + m.Value + "</span>";
    }
    protected void Refresh_Click(object sender, EventArgs e)
    {

        searchText.Text = " ";
        // Redirects back to this page with the same tag, starting a fresh non-postback request
        // that runs the first-load path in Page_Load again.
        string tag = Request.QueryString["tag"].ToString();
        Response.Redirect("InvoiceBill.aspx?tag=" + tag);

        DateTime fromDate = DateTime.Now;
        fromDate = fromDate.Date;
        pageCommonVariable.fromDate = fromDate.ToString("yyyy-MM-dd");
        txtFrom.Text = pageCommonVariable.fromDate;

        DateTime toDate = DateTime.Now;
        pageCommonVariable.toDate = toDate.Date.ToString("yyyy-MM-dd");
        txtTo.Text = pageCommonVariable.toDate;

    }
    protected void ShowData()
    {
        try
        {
            // Blank date boxes default to today's date in yyyy-MM-dd, and the box is updated so
            // the user sees the range that was used.
            if (!(txtFrom.Text.Trim().Equals("")))
            {
                pageCommonVariable.fromDate = txtFrom.Text;
            }
            else
            {
                pageCommonVariable.fromDate = DateTime.Now.ToString("yyyy-MM-dd");
                txtFrom.Text = pageCommonVariable.fromDate;
            }

            if (!(txtTo.Text.Trim().Equals("")))
            {
                pageCommonVariable.toDate = txtTo.Text;
            }
            else
            {
                pageCommonVariable.toDate = DateTime.Now.Date.ToString("yyyy-MM-dd");
                txtTo.Text = pageCommonVariable.toDate;
            }

            // Both dates go through WebCommon.DateStringToDate; the report runs only when To is
            // not before From, so equal dates give a one-day range.
            DateTime fDt = WebCommon.DateStringToDate(txtFrom.Text);
            DateTime tDt = WebCommon.DateStringToDate(txtTo.Text);

            pageCommonVariable.dtHeader = new DataTable();
            if (tDt >= fDt)
            {
                pageCommonVariable.dtHeader = new DataTable();
                try
                {
                    string spName = string.Empty;
                    string Qt = Request.QueryString["tag"].ToString();

                    // The tag is compared case-insensitively; a tag other than rbs, cbs or rcs
                    // binds no grid and leaves dtHeader as an empty table.
                    if (Qt.ToLower().Equals("rbs"))
                    {
                        // The session user goes in as the first procedure argument with 0 as the
                        // second and 1 as the last; e.g. user 101 builds usp_Sales_Invoice_Detail
                        // 101,0,'from','to',1 with both dates formatted yyyy-MM-dd.
                        spName = "usp_Sales_Invoice_Detail " + sqlNumber(Session["UserID"].ToString()) + ",0,'" + fDt.ToString("yyyy-MM-dd") + "','" + tDt.ToString("yyyy-MM-dd") + "',1";//1 to show header total name wise
                        DataTable hdt = QueryExecuteObject.dataTable(spName);
                        pageCommonVariable.dtHeader = hdt;

                        ControlsVisible(true, false, false);
                        lblpagetitle.Text = "Bill Summary";
                        GridviewBind(gvrepbillsummary, hdt);
                        // hfgridvalue records the id of the grid bound in this mode.
                        hfgridvalue.Value = "gvrepbillsummary";
                    }
                    else if (Qt.ToLower().Equals("cbs"))
                    {
                        ControlsVisible(false, true, false);
                        // Unlike rbs, the session user is the second argument, the first is 0 and
                        // the last flag is 0.
                        spName = "usp_Sales_Invoice_Detail 0," + sqlNumber(Session["UserID"].ToString()) + ",'" + fDt.ToString("yyyy-MM-dd") + "','" + tDt.ToString("yyyy-MM-dd") + "',0";//0 to show description name wise
                        DataTable hdt = QueryExecuteObject.dataTable(spName);
                        pageCommonVariable.dtHeader = hdt;
                        GridviewBind(GridView1, hdt);
                        hfgridvalue.Value = "GridView1";
                    }
                    else if (Qt.ToLower().Equals("rcs"))
                    {
                        ControlsVisible(false, false, true);
                        lblpagetitle.Text = "Credit Days Exceed Customers";

                        // Rows come back with the largest mincrdayscount first; this mode does not
                        // store its result in dtHeader and passes no dates to the query.
                        string fnCredDaysExd = "select * from dbo.ufn_CreditDaysExceedCustomers(" + sqlNumber(Session["UserID"].ToString()) + ") order by mincrdayscount desc";

                        DataTable cdt = QueryExecuteObject.dataTable(fnCredDaysExd);
                        GridviewBind(gvcreditdayexceed, cdt);
                        hfgridvalue.Value = "gvcreditdayexceed";
                    }


                }
                catch (Exception ex)
                {
                    // A failure in the report query shows as a browser alert with the exception
                    // message instead of an error page.
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + ex.Message + "')", true);
                }
            }
            else
            {
                // For a reversed range the popup script runs on page start and To is reset to
                // From, so the next search uses a one-day range.
                ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowPopup();", true);

                CustomValidator valid = new CustomValidator();
                txtTo.Text = txtFrom.Text;
            }
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + ex.Message + "')", true);
        }
    }
    /// <summary>
    /// Binds and, when rows exist, moves the header into thead; an empty table instead registers
    /// ShowPopupValidation, so every empty result from ShowData or view_click triggers that script.
    /// </summary>
    void GridviewBind(GridView gv, DataTable _dt)
    {
        gv.DataSource = _dt;
        gv.DataBind();
        if (gv.Rows.Count > 0)
        {
            gv.UseAccessibleHeader = true;
            gv.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
        else
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "popup", "ShowPopupValidation();", true);
        }
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        ShowData();
    }

    /// <summary>
    /// For the header row, builds a separate header row holding one cell that spans eight columns.
    /// </summary>
    protected void Gridview3_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                GridView gv = (GridView)sender;
                GridViewRow gvr = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Insert);
                TableCell tc = new TableCell();
                tc.Text = "Your Order Details";
                tc.ColumnSpan = 8;
                gvr.Cells.Add(tc);
            }
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + ex.Message + "')", true);
        }
    }

    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            switch (e.Row.RowType)
            {
                case DataControlRowType.DataRow:
                    break;
            }
        }
        catch (Exception ex) { ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + ex.Message + "')", true); }
    }
    /// <summary>
    /// Reads an XML string into a DataSet, each repeated element becoming a table; a null
    /// XmlResolver stops the reader from fetching external resources the XML refers to. Callers
    /// take Tables[0], so the XML must produce at least one table.
    /// </summary>
    private DataSet LoadXml(string xml)
    {
        var stringReader = new System.IO.StringReader(xml);
        var xmlReader = new XmlTextReader(stringReader);
        xmlReader.XmlResolver = null;
        var dataSet = new DataSet();
        dataSet.ReadXml(xmlReader);
        return dataSet;
    }
    protected void OnSelectedIndexChanged(object sender, EventArgs e)
    {
        string id = (GridView1.SelectedRow.FindControl("lblId") as Label).Text;
        string B_id = (GridView1.SelectedRow.FindControl("lblCompId") as Label).Text;
        string UserName = (GridView1.SelectedRow.FindControl("lblbilldate") as Label).Text;
        string Password = (GridView1.SelectedRow.FindControl("lblbillamount") as Label).Text;
    }
    /// <summary>
    /// The default "0" means the session user, while view_click passes another customer code.
    /// Because of the inner join to rep_master, a customer without a matching rep returns no row,
    /// and every label then keeps its earlier text.
    /// </summary>
    private void getCustData(string custid = "0")
    {
        custid = (custid == "0" ? Session["UserID"].ToString() : custid);
        DataTable cdt = QueryExecuteObject.dataTable("select Cus_Address, Cus_Street, Cus_Place, Cus_Pin, Cus_Mobile, Cus_CrLimit, Cus_CrDays, Cus_DueDays, Cus_outstand_amount, Cus_outstand_bill_count, R.rep_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_code=" + sqlNumber(custid));
        if (cdt.Rows.Count > 0)
        {
            lblAddress.Text = cdt.Rows[0]["Cus_Street"].ToString();
            lblMobile.Text = cdt.Rows[0]["Cus_Mobile"].ToString();
            lblArea.Text = cdt.Rows[0]["Cus_Address"].ToString();
            // Formatted with two decimals, e.g. "1234.5" shows as "1234.50" and "0.5" as "0.50".
            lblOutStandingAmt.Text = Convert.ToDouble(cdt.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
            lblBillCount.Text = cdt.Rows[0]["Cus_outstand_bill_count"].ToString();
            lblSalesMan.Text = cdt.Rows[0]["rep_name"].ToString();
            lblTotalQty.Text = "N/A";
            lblPlace.Text = cdt.Rows[0]["Cus_Place"].ToString();
            lblPincode.Text = cdt.Rows[0]["Cus_Pin"].ToString();
            // The outstanding amount and bill count appear in a second pair of labels, copied from
            // the first.
            lblOSAmt.Text = lblOutStandingAmt.Text;
            lblBillCount1.Text = lblBillCount.Text;
        }
    }
    protected void lnkexecel_Click(object sender, EventArgs e)
    {
        // CommandArgument holds three '|'-separated parts: two numeric keys passed through
        // sqlNumber and a text key passed through sqlText; only the first result row is read, for
        // the bytes, extension and name parts.
        string argms = (sender as ImageButton).CommandArgument.ToString();
        if (argms.Length > 0)
        {
            string[] myString = argms.Split('|');

            string SpName = "SELECT isnull(sid_binary_extension,'') as sid_binary_extension,sid_binary,sid_billno,sid_billdate FROM dbo.ufn_excel_sales_invoice_detail(" + sqlNumber(myString[0]) + "," + sqlNumber(myString[1]) + ",'" + sqlText(myString[2]) + "')";

            DataTable dt = QueryExecuteObject.dataTable(SpName);

            string bext = dt.Rows[0]["sid_binary_extension"].ToString();
            // The name is "INV", the bill number, a hyphen and the bill date text with slashes
            // removed, e.g. bill 45 gives "INV45-" followed by the date digits, then the
            // extension.
            string fileName = "INV" + dt.Rows[0]["sid_billno"].ToString() + "-" + dt.Rows[0]["sid_billdate"].ToString().Replace("/", "");

            // Clearing and buffering drop any page output already written so only the file is
            // sent; End after Flush stops the page so no HTML is appended to the download.
            Response.Clear();
            Response.Buffer = true;
            Response.ContentType = WebCommon.getContentType(bext);
            Response.AddHeader("content-disposition", "attachment;filename=" + fileName + "." + bext);
            Response.Charset = "";
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.BinaryWrite((Byte[])dt.Rows[0]["sid_binary"]);
            Response.Flush();
            Response.End();
        }
    }
    protected void lnkcsv_click(object sender, EventArgs e)
    {
        string argms = (sender as ImageButton).CommandArgument.ToString();
        if (argms.Length > 0)
        {
            string[] myString = argms.Split('|');

            // The extension is fixed to 'csv' in the query, so content type and file name use csv
            // while the bill's XML supplies the rows.
            string SpName = "SELECT 'csv' as sid_binary_extension, sid_xml, sid_billno, sid_billdate FROM dbo.ufn_xml_sales_invoice_detail(" + sqlNumber(myString[0]) + "," + sqlNumber(myString[1]) + ",'" + sqlText(myString[2]) + "')";

            DataTable dt = QueryExecuteObject.dataTable(SpName);

            string bext = dt.Rows[0]["sid_binary_extension"].ToString();
            string fileName = "INV" + dt.Rows[0]["sid_billno"].ToString() + "-" + dt.Rows[0]["sid_billdate"].ToString().Replace("/", "");
            Response.Clear();
            Response.Buffer = true;
            Response.ContentType = WebCommon.getContentType(bext);
            Response.AddHeader("content-disposition", "attachment;filename=" + fileName + "." + bext);
            Response.Charset = "";
            Response.Cache.SetCacheability(HttpCacheability.NoCache);

            DataSet ds = LoadXml(dt.Rows[0]["sid_xml"].ToString());
            DataTable myDT = ds.Tables[0];
            String csvText = "";
            // Builds a header line of column names joined by commas, then one line per row with
            // fields passed through csvField; e.g. columns Item,Qty and a row (Pen, 2) give
            // "Item,Qty", a newline, then "Pen,2". The length check keeps a newline from leading
            // the text.
            for (int k = 0; k < myDT.Columns.Count; k++)
            {
                if (csvText.Length > 0)
                {
                    csvText += ",";
                }

                csvText += myDT.Columns[k].ColumnName;
            }
            foreach (DataRow dr in myDT.Rows)
            {
                if (csvText.Length > 0)
                {
                    csvText += Environment.NewLine;
                }

                csvText += String.Join(",", dr.ItemArray.Select(csvField));
            }
            Response.Write(csvText);
            Response.End();
        }
    }
    /// <summary>
    /// The empty override skips the base check that a server control renders inside a server form,
    /// which would otherwise throw when a control is rendered outside one.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    /// <summary>
    /// Buttons with an empty argument do nothing.
    /// </summary>
    public void viewgriddata(object sender, EventArgs e)
    {
        string argms = (sender as ImageButton).CommandArgument.ToString();

        if (argms.Length > 0)
            ViewData(argms);
    }

    void ViewData(string _value)
    {
        // Unlike the download handlers, this key is ';'-separated, in the same three-part order.
        string[] myString = _value.Split(';');

        String SpName = "select sid_xml,sid_ordertype,sid_billno from dbo.ufn_xml_sales_invoice_detail(" + sqlNumber(myString[0]) + "," + sqlNumber(myString[1]) + ",'" + sqlText(myString[2]) + "')";

        DataTable dt = QueryExecuteObject.dataTable(SpName);

        DataSet ds = LoadXml(dt.Rows[0]["sid_xml"].ToString());

        GridView2.DataSource = ds;
        GridView2.DataBind();
        if (GridView2.Rows.Count > 0)
        {
            GridView2.UseAccessibleHeader = true;
            GridView2.HeaderRow.TableSection = TableRowSection.TableHeader;
        }

        // An order type containing "Direct" hides the order heading; any other value shows it.
        if (dt.Rows[0]["sid_ordertype"].ToString().Contains("Direct"))
            lblOrderHeading.Visible = false;
        else
            lblOrderHeading.Visible = true;

        lblBilledHeading.Text = "Billed Items Details Info (Bill No: " + dt.Rows[0]["sid_billno"].ToString() + ")";

        string qry = "select sobd_seqno, sobd_billdate, sobd_sno, prod_name,  sobd_product_code, prod_pack, sobd_order_qty, sobd_billed_qty, "
            + "sobd_salesseqno, sobd_companyid, sobd_tranyear from  salesorder_billed_detail as sbd " +
                " inner join product_master pm on pm.prod_code=sbd.sobd_product_code "
                + "where sobd_tranyear='@arg2' and sobd_companyid=@arg1 and sobd_seqno in "
                + "(select sobd_seqno from salesorder_billed_detail where sobd_salesseqno=@arg0 group by sobd_seqno)";

        // The same three parts are passed with this query, which refers to them as @arg0 to @arg2
        // in order: sales sequence number, company id and transaction year.
        DataSet gds1 = WebCommon.refreshdata(qry, _value.Split(';'));

        Gridview3.DataSource = gds1.Tables[0];
        Gridview3.DataBind();
        if (Gridview3.Rows.Count > 0)
        {
            Gridview3.UseAccessibleHeader = true;
            Gridview3.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
        // Called after both grids are bound, so they hold this bill's data when shown.
        mp1.Show();
    }

    public void view_click(object sender, EventArgs e)
    {
        // CommandArgument is a customer code; the report uses the cbs layout with that code and
        // the dates in the boxes, and the customer panel and name are reloaded for that customer.
        string argms = (sender as LinkButton).CommandArgument.ToString();
        pageCommonVariable.fromDate = txtFrom.Text;
        pageCommonVariable.toDate = txtTo.Text;

        DateTime fDt = WebCommon.DateStringToDate(txtFrom.Text);
        DateTime tDt = WebCommon.DateStringToDate(txtTo.Text);
        string spName = "usp_Sales_Invoice_Detail 0," + sqlNumber(argms) + ",'" + fDt.ToString("yyyy-MM-dd") + "','" + tDt.ToString("yyyy-MM-dd") + "',0";//0 to show description name wise
        DataTable hdt = QueryExecuteObject.dataTable(spName);
        pageCommonVariable.dtHeader = hdt;

        ControlsVisible(false, true, false);
        getCustData(argms);
        lblCustName.Enabled = true;
        lblCustName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from customer_master with(nolock) where cus_code=" + sqlNumber(argms));

        GridviewBind(GridView1, hdt);
    }

    public void creditview_click(object sender, EventArgs e)
    {
        string argms = (sender as LinkButton).CommandArgument.ToString();
        // A non-empty code redirects to outstand.aspx with the code as cusid.
        if (argms.Length > 0)
            Response.Redirect("outstand.aspx?cusid=" + argms);
    }

    /// <summary>
    /// The first flag shows gvrepbillsummary, the second GridView1 and infohide, the third
    /// gvcreditdayexceed and divbreak; datehide shows when either of the first two is set, so the
    /// credit-days mode alone hides the date panel.
    /// </summary>
    void ControlsVisible(bool gv, bool gvrepbill, bool gvcreditdays)
    {
        bool chk = (gv || gvrepbill);
        gvrepbillsummary.Visible = gv;
        GridView1.Visible = gvrepbill;
        infohide.Visible = gvrepbill;
        gvcreditdayexceed.Visible = gvcreditdays;
        datehide.Visible = chk;
        divbreak.Visible = gvcreditdays;
    }

    /// <summary>
    /// Keeps only values that parse as a 64-bit integer, rewritten from the parsed number; anything
    /// else becomes "0". E.g. "101" stays "101", " 7 " gives "7" and "12a" gives "0".
    /// </summary>
    static string sqlNumber(string value)
    {
        long number;
        return long.TryParse(value, out number) ? number.ToString() : "0";
    }

    /// <summary>
    /// Quotes a field only when it holds a comma, quote, carriage return or line feed, doubling
    /// inner quotes; e.g. a,"b becomes "a,""b" while Pen stays Pen, and null becomes empty text.
    /// </summary>
    private static string csvField(object value)
    {
        string s = Convert.ToString(value);
        return s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
    }

    /// <summary>
    /// Doubles each single quote for use inside a quoted SQL literal, e.g. a'b becomes a''b; null
    /// becomes empty text.
    /// </summary>
    static string sqlText(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }
}

/// <summary>
/// A page class whose load handler does nothing.
/// </summary>
public class Stocklist : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
