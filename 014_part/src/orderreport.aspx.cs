/*
 * Shows a web order status report for a date range, with a per-status summary and a breakdown by
 * visit type. On the first load both date boxes are set to today and BindGrid runs
 * usp_webOrderStatus, binds GridView1 and builds the two summary tables from the result. An image
 * button on an order row calls viewdetails, which loads that order's items into GridView2 inside
 * the mp1 popup. lnkexecel_Click loads the same detail but exports it to Excel only for pending
 * orders. The RowDataBound handlers colour status cells through GetStatusColor, and FreezeGrid
 * puts each grid's header row in a table head section.
 */
using System;
using System.Web;
using System.Web.Security;
using  System.Web.UI.WebControls;
using  System.Web.UI.WebControls.WebParts;
using  System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using System.Drawing;

public partial class OrderReport : System.Web.UI.Page
{

    #region events

    /// <summary>
    /// Every field is [ThreadStatic], so each thread sees its own copy. The handlers here assign a
    /// field before reading it within the same request.
    /// </summary>
    public static class pageCommonVariable
    {

        [ThreadStatic]
        public static string fromDate = "01/01/1900";
        [ThreadStatic]
        public static string toDate = "01/01/1900";
        [ThreadStatic]
        public static string jsonstring = "";
        [ThreadStatic]
        public static DataTable dtHeader = new DataTable();
        [ThreadStatic]
        public static DataTable dtDetail = new DataTable();

    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Defaults are set only on the first request; postbacks keep whatever the user typed.
        if (!IsPostBack)
        {
            // A Maintenance setting of "1" sends every first visit to Maintenance.aspx.
            if (WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig,
                    WebConfigINI.SettingName.Maintenance).Equals("1"))
            {
                Response.Redirect("Maintenance.aspx");
            }

            DateTime dtCur;

            dtCur = DateTime.Now;
            // Uses the yyyy-MM-dd form because BindGrid parses these boxes with the ymd format.
            pageCommonVariable.fromDate = dtCur.ToString("yyyy-MM-dd");
            txtfromdate.Text = pageCommonVariable.fromDate;

            dtCur = DateTime.Now;
            pageCommonVariable.toDate = dtCur.Date.ToString("yyyy-MM-dd");
            txttodate.Text = pageCommonVariable.toDate;

            BindGrid();
        }

        // Runs on every request, postbacks included, so the header row keeps its table head
        // placement each time the grid renders.
        FreezeGrid(GridView1);
        FreezeGrid(GridView2);
    }

    /// <summary>
    /// The match is exact and case-sensitive: "Billed" gives green, while "billed" or any unlisted
    /// status falls through to black.
    /// </summary>
    public static Color GetStatusColor(string orderstatus)
    {
        switch (orderstatus)
        {
            case "Cancel":
                return Color.Red;
            case "Partial Billed":
                return Color.Orange;
            case "Billed":
                return Color.Green;
            case "Pending":
                return Color.Brown;
            case "Saved":
                return Color.Blue;
        }

        return Color.Black;
    }
    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The fifth cell is coloured from the row's orderstatus field, not from the cell's own
            // text.
            TableCell cell = e.Row.Cells[4];

            cell.ForeColor = GetStatusColor(((System.Data.DataRowView)e.Row.DataItem)["orderstatus"].ToString());
        }
    }

    protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
    {

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Cells 1 and 2 both take the status colour. When cell 1 reads "Total Records", the
            // serial-number label is blanked so the total row carries no number.
            TableCell cell = e.Row.Cells[1];
            cell.ForeColor = GetStatusColor(((System.Data.DataRowView)e.Row.DataItem)["orderstatus"].ToString());

            Label lblSerialNo = (Label)e.Row.FindControl("lblrownumber");
            if (cell.Text.Equals("Total Records"))
            {
                lblSerialNo.Text = "";
            }
            
            TableCell cellord = e.Row.Cells[2];
            cellord.ForeColor = GetStatusColor(((System.Data.DataRowView)e.Row.DataItem)["orderstatus"].ToString());
        }
    }

    public void viewdetails(object sender, EventArgs e)
    {
        try
        {
            // The command argument is split on ';'. Parts 0–2 form the item query, parts 3–5 are
            // joined into the address and part 6 is the outstanding amount. Fewer than seven parts
            // throws, and the catch below logs it.
            string args = (sender as ImageButton).CommandArgument.ToString();
            string[] temp = args.Split(';');
            // Tests the length of the raw string, so only an empty argument skips the lookup.
            if (args.Length > 0)
            {

                pageCommonVariable.dtDetail = new DataTable();
                string Command = temp[0] + ";" + temp[1] + ";" + temp[2];
                OrderItem objOrderItem = new OrderItem();
                DataSet dsDetail = objOrderItem.getList(Command, WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection));
                pageCommonVariable.dtDetail = dsDetail.Tables[0];

                // Reads the bill number from the first detail row; an empty result throws and is
                // logged. All displayed values are HTML-encoded before they go into the markup.
                lblorderdetails.Text = "Order Details Info ( Order No: <font color='red'><b>" + HttpUtility.HtmlEncode(pageCommonVariable.dtDetail.Rows[0]["sod_billno"].ToString()) + "</b></font>)";
                lbloutstanding.Text = "Outstanding: <font color='red'><b>" + HttpUtility.HtmlEncode(temp[6].ToString()) + "</b></font>";
                lblcustinfo.Text = "<b>Customer Info</b> ( Address: " + HttpUtility.HtmlEncode(temp[3] + temp[4] + temp[5]) + ")";
                GridView2.DataSource = dsDetail;
                GridView2.DataBind();
                mp1.Show();
                // Called after DataBind because binding creates a new header row.
                FreezeGrid(GridView2);
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    private void FreezeGrid(GridView gv)
    {
        // Skips grids with no data rows, so HeaderRow is only touched when rows are present.
        if (gv.Rows.Count > 0)
        {
            gv.HeaderRow.TableSection = TableRowSection.TableHeader;
            gv.UseAccessibleHeader = true;
        }

    }

    #endregion

    #region Methods

    public void BindGrid()
    {
        try
        {
            // A blank date box falls back to today, and that value is written back into the box.
            if (!txtfromdate.Text.Trim().Equals(""))
            {
                pageCommonVariable.fromDate = txtfromdate.Text;
            }
            else
            {
                pageCommonVariable.fromDate = DateTime.Now.ToString("yyyy-MM-dd");
                txtfromdate.Text = pageCommonVariable.fromDate;
            }

            if (!txttodate.Text.Trim().Equals(""))
            {
                pageCommonVariable.toDate = txttodate.Text;
            }
            else
            {
                pageCommonVariable.toDate = DateTime.Now.Date.ToString("yyyy-MM-dd");
                txttodate.Text = pageCommonVariable.toDate;
            }

            DateTime fDateTimeDate = WebCommon.DateStringToDate(pageCommonVariable.fromDate,
                                                            WebCommon.givenDateFormat.ymd);
            DateTime toDateTimeDate = WebCommon.DateStringToDate(pageCommonVariable.toDate,
                                                            WebCommon.givenDateFormat.ymd);


            pageCommonVariable.dtHeader = new DataTable();
            // An end date before the start date shows the error popup and resets the end box to
            // the start date. In that case no grid is rebound.
            if (toDateTimeDate < fDateTimeDate)
            {
                mperrorpopup.Show();
                lblMessage.Text = "End Date should be greater than Start date";
                txttodate.Text = txtfromdate.Text;
            }
            else
            {
                // Both dates are sent to the procedure as yyyy-MM-dd, after the first three
                // arguments '0', '' and ''.
                pageCommonVariable.dtHeader = QueryExecuteObject.dataTable("usp_webOrderStatus '0','','','" + fDateTimeDate.ToString("yyyy-MM-dd") + "','" + toDateTimeDate.ToString("yyyy-MM-dd") + "'");
                GridView1.DataSource = pageCommonVariable.dtHeader;
                GridView1.DataBind();

                if (pageCommonVariable.dtHeader.Rows.Count > 0)
                {                                       
                    // Groups the header rows by status, sorted by name. For example, statuses
                    // Billed, Cancel, Billed give Billed 2 and Cancel 1.
                    var OrderCountGroup = from row in pageCommonVariable.dtHeader.AsEnumerable()
                                          group row by row.Field<string>("orderstatus") into orderstatuscount
                                          orderby orderstatuscount.Key
                                          select new
                                          {
                                              Name = orderstatuscount.Key,
                                              CountOfClients = orderstatuscount.Count()
                                          };

                    DataTable dtSummary = new DataTable();
                    dtSummary.Columns.Add("countvalue", typeof(decimal));
                    dtSummary.Columns.Add("orderstatus", typeof(string));
                    foreach (var group in OrderCountGroup)
                    {
                        DataRow drSummary = dtSummary.NewRow();
                        drSummary["countvalue"] = group.CountOfClients;
                        drSummary["orderstatus"] = group.Name;
                        dtSummary.Rows.Add(drSummary);
                    }

                    if (dtSummary.Rows.Count > 0)
                    {
                        DataRow SumRow = dtSummary.NewRow();
                        SumRow["orderstatus"] = "Total Records";
                        // Sums the group rows before the total row is added, so the total never
                        // counts itself. The Billed 2 and Cancel 1 example gives a "Total Records"
                        // row of 3.
                        SumRow["countvalue"] = dtSummary.AsEnumerable().Select(s => s.Field<decimal>("countvalue")).Sum().ToString();
                        dtSummary.Rows.Add(SumRow);
                    }
                    dtSummary.AcceptChanges();

                    lblOrderCountHeading.Visible = false;
                    gvOrderCount.DataSource = dtSummary;
                    gvOrderCount.DataBind();
                                            
                    // Lists each distinct visit type once; each one becomes a row in the
                    // breakdown.
                    IEnumerable<string> list = pageCommonVariable.dtHeader.AsEnumerable().Select(s => s.Field<string>("soh_visittype")).Distinct();

                    DataTable dtVisit = new DataTable();
                    dtVisit.Columns.Add("OrderType", typeof(string));
                    dtVisit.Columns.Add("Rcount", typeof(string));
                    dtVisit.Columns.Add("Ccount", typeof(string));

                    if (list.Count() > 0)
                    {
                        foreach (string vtype in list)
                        {
                            // Customer-generated orders go to Ccount and Rep-generated ones to
                            // Rcount. Orders with any other generatedby value are counted in
                            // neither.
                            int activecount = pageCommonVariable.dtHeader.AsEnumerable().Where(s => s.Field<string>("soh_visittype") == vtype && s.Field<string>("generatedby") == "Customer").Count();
                            int inactivecount = pageCommonVariable.dtHeader.AsEnumerable().Where(s => s.Field<string>("soh_visittype") == vtype && s.Field<string>("generatedby") == "Rep").Count();
                            DataRow drow = dtVisit.NewRow();
                            drow["OrderType"] = vtype;
                            drow["Ccount"] = activecount.ToString();
                            drow["Rcount"] = inactivecount.ToString();
                            dtVisit.Rows.Add(drow);
                        }
                        dtVisit.AcceptChanges();
                    }
                    gvdetailsinfo.DataSource = dtVisit;
                    gvdetailsinfo.DataBind();
                }
            }
        }
        catch (Exception objEx)
        {
            Log.writeLog(objEx);
        }
    }

    #endregion


    #region Pageevent
    /// <summary>
    /// Rebinds with the current date boxes, then restores the header placement on both grids.
    /// </summary>
    public void search_click(object sender, EventArgs e)
    {
        try
        {
            BindGrid();
            FreezeGrid(GridView1);
            FreezeGrid(GridView2);
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    public void refresh_click(object sender, EventArgs e)
    {
        try
        {
            // Passing false lets the request finish normally instead of ending it at the redirect.
            Response.Redirect("orderreport.aspx", false);
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    public void lnkexecel_Click(object sender, EventArgs e)
    {
        string args = (sender as ImageButton).CommandArgument.ToString();
        if (args.Length > 0)
        {
            // This argument is split on '|' rather than ';'. Parts 0, 2 and 1 form the item query
            // in that order, and part 3 is the order status.
            string[] temp = args.Split('|');
            pageCommonVariable.dtDetail = new DataTable();
            string Command = temp[0] + ";" + temp[2] + ";" + temp[1];
            OrderItem objOrderItem = new OrderItem();
            DataSet dsDetail = objOrderItem.getList(Command, WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection));
            pageCommonVariable.dtDetail = dsDetail.Tables[0];

            // Exports only when detail rows exist and the status, lower-cased, is "pending". Every
            // other case shows the message popup instead.
            if (pageCommonVariable.dtDetail.Rows.Count > 0 && temp[3].ToLower() == "pending")
            {
                ExportToExcel.ExcelandCsv(pageCommonVariable.dtDetail, "excel", ScreenID.Orderreport);

            }
            else
            {
                lblMessage.Text = "Pending Bills Are Only Allowed For Excel Downloads...!";
                mperrorpopup.Show();

            }
        }
    }
    /// <summary>
    /// Leaves the report for the admin default page; a failure during the redirect is only logged.
    /// </summary>
    public void bntclose_click(object sender, EventArgs e)
    {
        try
        {
            Response.Redirect("admindefault.aspx");
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }

    }
    #endregion
}
