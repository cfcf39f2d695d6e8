/*
 * Lets a logged-in customer upload an Excel or CSV order sheet, choose which sheet columns hold
 * product code, product name and quantity, link each sheet product to a catalogue product, and
 * pass the result on to the order page. On the first upload, getExcelData fills three column
 * dropdowns, and btnSave_Click stores the chosen column names as a '~' separated string in
 * order_import_column_mapped. Later uploads through btnImport_Click reuse that string, cut the
 * sheet down to those columns and look up earlier product links in order_import_product_mapped.
 * The working table is kept between postbacks in Session["dtGetColumns"] and edited row by row
 * through the grid's search and clear controls. btnSaveProduct_Click saves the links and
 * serializes the order lines into the session-backed JSON string, which btnPlaceOrder_Click copies
 * into a cookie before redirecting. Grid rows and table rows are paired by index, so both must
 * stay in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using AjaxControlToolkit;
using System.IO;
using System.Drawing;
using System.Data.OleDb;
using System.Web.Services;
using System.Web.Script.Serialization;
using Newtonsoft.Json;

public partial class testexcel : System.Web.UI.Page
{

    /// <summary>
    /// Holds values shared across handlers. jsonstring lives in session state under
    /// "pageJsonString" and reads back as an empty string when unset. The two DataTables are
    /// static, so one instance is shared by every request and user in the application domain.
    /// </summary>
    public static class pageCommonVariable
    {
        public static string jsonstring { get { return (HttpContext.Current.Session["pageJsonString"] as string) ?? ""; } set { HttpContext.Current.Session["pageJsonString"] = value; } }
        public static DataTable dtHeader = new DataTable();
        public static DataTable dtDetail = new DataTable();
    }

    /// <summary>
    /// Doubles every single quote so a value can sit inside a quoted SQL literal built by string
    /// concatenation in this page, and turns null into an empty string; for example ab'c becomes
    /// ab''c.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Page.MaintainScrollPositionOnPostBack = true;
        // Runs only on the first request, so later postbacks keep the message set by a handler and
        // do not repeat the mapping lookup.
        if (!IsPostBack)
        {
            lblMsg.Text = "";
            getuserid();
        }
    }


    /// <summary>
    /// Runs when the user confirms in the popup that an existing column mapping should be changed;
    /// the file was already saved by btnMapping_Click, and lblFilename holds its name.
    /// </summary>
    protected void btnUpdateMapping_Click(object sender, EventArgs e)
    {
        try
        {
            if (lblFilename.Text != "")
            {               
                // getExcelData traps and logs its own errors, so a failed read here never reaches
                // the catch below; the next line clears whatever message it left.
                getExcelData(lblFilename.Text);
                lblMsg.Text = "";
                dvMappingControls.Visible = true;
                string filepath = HttpContext.Current.Request.PhysicalApplicationPath + "assets\\uploadfiles\\" + Path.GetFileName(lblFilename.Text);
                getExcelData(filepath);       
            }
        }
        catch (Exception ex)
        {
            lblMsg.Text = "File Not Uploaded!!" + ex.Message.ToString();
            lblMsg.ForeColor = System.Drawing.Color.Red;
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Stores in Session["chkUserID"] how many column-mapping rows exist for the logged-in
    /// customer; btnMapping_Click and btnSave_Click treat a count above zero as an existing
    /// mapping. If Session["UserID"] is missing, ToString throws, the error is only logged, and
    /// chkUserID stays unset.
    /// </summary>
    protected void getuserid()
    {
        try
        {
            object getUserRowCode = QueryExecuteObject.ExecuteScalar("select count(oicm_cust_code) from order_import_column_mapped where oicm_cust_code=" + Session["UserID"].ToString() + "");
            Session["chkUserID"] = getUserRowCode;
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Reads the sheet through WebCommon.getExcelData and offers its column names in the code, name
    /// and quantity dropdowns. Each list starts with an "NA" entry with value "0", which
    /// btnSave_Click reads as not chosen. The whole sheet goes to Session["GetExcelTable"] so
    /// btnSave_Click can cut it down after the user picks columns.
    /// </summary>
    private void getExcelData(string filepath)
    {
        try
        {
            DataTable dtTable = WebCommon.getExcelData(filepath);
            // Only header names are taken; a sheet with columns A, B and C gives each dropdown the
            // entries NA, A, B, C.
            string[] columnName = dtTable.Columns.Cast<DataColumn>().Select(dc => dc.ColumnName).ToArray();
            ddlProdCode.DataSource = columnName;
            ddlProdCode.DataBind();
            ddlProdCode.Items.Insert(0, new ListItem("NA", "0"));
            ddlProdName.DataSource = columnName;
            ddlProdName.DataBind();
            ddlProdName.Items.Insert(0, new ListItem("NA", "0"));
            ddlQty.DataSource = columnName;
            ddlQty.DataBind();
            ddlQty.Items.Insert(0, new ListItem("NA", "0"));
            Session["GetExcelTable"] = dtTable;
            lblMsg.ForeColor = Color.Green;
            lblMsg.Text = "File Uploaded Sucessfully";
        }
        catch (Exception ex)
        {
            // Errors are shown and logged here instead of being rethrown, so callers carry on
            // after a failed read.
            lblMsg.Text = "File Not Uploaded!!" + ex.Message.ToString();
            lblMsg.ForeColor = System.Drawing.Color.Red;
            Log.writeLog(ex);
        }
    }

    protected void btnMapping_Click(object sender, EventArgs e)
    {
        try
        {
            int chkUserID = 0;
            // A missing count is stored as "0" so the ToString below cannot fail; TryParse leaves
            // chkUserID at 0 for anything non-numeric.
            Session["chkUserID"] = (Session["chkUserID"] == null) ? "0" : Session["chkUserID"];
            int.TryParse(Session["chkUserID"].ToString(), out chkUserID);

            if (fuUploadExcel.HasFile)
            {
                lblMsg.Text = "";
                // Only the extension is checked, without regard to case, so Book.XLSX passes and
                // Book.txt stops here.
                string sExt = Path.GetExtension(fuUploadExcel.FileName).ToLowerInvariant();
                if (sExt != ".xls" && sExt != ".xlsx" && sExt != ".csv")
                {
                    lblMsg.Text = "Please Select Excel File";
                    lblMsg.ForeColor = System.Drawing.Color.Red;
                    return;
                }
                // No stored mapping rows, so the handler goes straight to column selection.
                if (chkUserID <= 0)
                {
                    lblMsg.Text = "";
                    dvMappingControls.Visible = true;
                    string sFilename = Path.GetFileName(fuUploadExcel.FileName);
                    lblFilename.Text = sFilename;
                    string sFilePath = HttpContext.Current.Request.PhysicalApplicationPath + "\\assets\\uploadfiles\\" + sFilename;
                    // Any earlier upload with the same file name is deleted first so SaveAs writes
                    // the new content.
                    if (File.Exists(sFilePath))
                    {
                        File.Delete(sFilePath);
                    }
                    fuUploadExcel.SaveAs(sFilePath);
                    getExcelData(sFilePath);
                }
                else
                {
                    // A mapping already exists. The file is saved so btnUpdateMapping_Click can
                    // read it if the user confirms, and the dropdowns stay empty until then.
                    string sFilename = Path.GetFileName(fuUploadExcel.FileName);
                    lblFilename.Text = sFilename;
                    string sFilePath = HttpContext.Current.Request.PhysicalApplicationPath + "\\assets\\uploadfiles\\" + sFilename;
                    if (File.Exists(sFilePath))
                    {
                        File.Delete(sFilePath);
                    }
                    fuUploadExcel.SaveAs(sFilePath);
                    lblMessage.Text = "";
                    lblHeader.Text = "";
                    lblMessage.Text = "Already Mapped..Do you want to change the Column Name";
                    btnNo.Text = "No";
                    // The confirm button is shown for this question; btnSaveProduct_Click hides it
                    // when it reuses the same popup for an alert.
                    btnUpdateMapping.Visible = true;
                    lblHeader.Text = "Confirmation";
                    mpe.Show();
                }
            }
            else
            {
                lblMsg.Text = "Please Select File";
                lblMsg.ForeColor = System.Drawing.Color.Red;
            }
        }
        catch (Exception ex)
        {
            lblMsg.Text = "File Not Uploaded!!" + ex.Message.ToString();
            lblMsg.ForeColor = System.Drawing.Color.Red;
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Imports an order sheet using the stored column mapping. It saves the upload, cuts it down to
    /// the mapped columns, fills each grid row with the catalogue product earlier linked to that
    /// sheet value, and keeps the result in Session["dtGetColumns"] for the search, clear and save
    /// handlers.
    /// </summary>
    protected void btnImport_Click(object sender, EventArgs e)
    {
        lblMsg.Text = "";
        // A missing user id becomes "0", which ends the handler without a message.
        object userID = (Session["UserID"] == null) ? "0" : Session["UserID"];
        int len = Convert.ToInt32(userID);
        if (len.Equals(0))
        {
            return;
        }
        if (fuUploadExcel.HasFile)
        {
            try
            {
                dvMappingControls.Visible = false;
                string sFilename = Path.GetFileName(fuUploadExcel.FileName);
                string sExt = Path.GetExtension(sFilename).ToLowerInvariant();
                if (sExt != ".xls" && sExt != ".xlsx" && sExt != ".csv")
                {
                    lblMsg.Text = "Please Select Excel File";
                    lblMsg.ForeColor = System.Drawing.Color.Red;
                    return;
                }
                lblFilename.Text = sFilename;
                string sFilePath = HttpContext.Current.Request.PhysicalApplicationPath + "assets\\uploadfiles\\" + sFilename;
                if (File.Exists(sFilePath))
                {
                    File.Delete(sFilePath);
                }
                fuUploadExcel.SaveAs(sFilePath);
                DataTable dtGetTable = WebCommon.getExcelData(sFilePath);
                // The stored mapping is the '~' separated list of sheet column names written by
                // btnSave_Click; a missing row is treated as an empty string.
                object mappCols = QueryExecuteObject.ExecuteScalar("select oicm_columns from order_import_column_mapped where oicm_cust_code=" + userID + "");
                mappCols = (mappCols==null) ? "" : mappCols;
                object companyid=QueryExecuteObject.ExecuteScalar("select Cus_CompanyID from Customer_Master where cus_code="+userID+"");

                if (!mappCols.ToString().Equals(""))
                {
                    // The two-column form is stored with a leading '~', so trimming first keeps an
                    // empty first entry out of the split: "~Item~Qty" gives [Item, Qty] and
                    // "Code~Item~Qty" gives [Code, Item, Qty].
                    string mapc = mappCols.ToString().TrimStart('~');
                    string[] cols = mapc.Split('~');
                    // Keeps only the mapped columns, in stored order. Column 0 holds the product
                    // code when three columns are mapped and the product name when two are. A
                    // stored name missing from the sheet throws and ends in the catch below.
                    DataTable dtWithSelectedColumns = new DataView(dtGetTable).ToTable(false, cols);

                    // Quotes every first-column value for the IN list; the values A and B'1 give
                    // 'A','B''1'.
                    string s = String.Join(",", dtWithSelectedColumns.Rows.OfType<DataRow>().Select(r => "'" + SqlText(r[0].ToString()) + "'"));
                    companyid = (companyid == null) ? 0 : companyid;
                    // Fetches earlier links for this customer and company, together with the
                    // catalogue name, code and stock. Stock uses cwts_total_stock, falls back to
                    // prod_totalstock, and is 0 when both are null. With three mapped columns the
                    // match is on the imported code, otherwise on the imported name.
                    DataTable dtDBdata = QueryExecuteObject.dataTable("select isnull(prod_name,'') as dbprod_name, isnull(prod_code,0) as dbprodcode,  isnull(isnull(cwts_total_stock,prod_totalstock),0) as dbqty, oipm_imp_prod_code, oipm_imp_prod_name from order_import_product_mapped as oipm left join product_master as pm on pm.prod_code=oipm.oipm_prod_code left join company_wise_total_stock as cwts on cwts.cwts_product_code=oipm.oipm_prod_code where cwts.cwts_company_code=" + companyid + " and oipm_cust_code=" + userID + " and " + ((dtWithSelectedColumns.Columns.Count.Equals(3)) ? " oipm_imp_prod_code " : " oipm_imp_prod_name ") + " in(" + s + ")");
                    // The grid is bound before the lookup columns are added; the grid rows created
                    // here are later filled by position from this same table.
                    gvDetails.DataSource = dtWithSelectedColumns;
                    gvDetails.DataBind();
                    mappCols =mappCols+ "~garbevan_prod_name~garbevan_prod_code~garbevan_prod_qty";    
                    cols = cols.Where(x => !(string.IsNullOrEmpty(x))).ToArray();                    
                    // After these three columns are added, the table has 6 columns when three were
                    // mapped and 5 when two were; the checks for a count of 6 below rely on this.
                    dtWithSelectedColumns.Columns.Add("garbevan_prod_name");
                    dtWithSelectedColumns.Columns.Add("garbevan_prod_code");
                    dtWithSelectedColumns.Columns.Add("garbevan_prod_qty");
                    foreach (DataRow dr in dtWithSelectedColumns.Rows)
                    {
                        // Despite the variable name, column 0 holds the product code when three
                        // columns are mapped.
                        string prodname = dr[0].ToString();
                        if (prodname.Trim().Length > 0)
                        {
                            // When several links match, the loop leaves the last one's values in
                            // the row; rows with no link keep empty lookup columns.
                            DataRow[] drRow = dtDBdata.Select(((dtWithSelectedColumns.Columns.Count.Equals(6)) ? "oipm_imp_prod_code" : "oipm_imp_prod_name") + "='" + SqlText(prodname) + "'");
                            foreach (var row in drRow)
                            {
                                dr["garbevan_prod_name"] = row["dbprod_name"].ToString();
                                dr["garbevan_prod_code"] = row["dbprodcode"].ToString();
                                // Removes a four-place zero fraction, so 25.0000 shows as 25.
                                dr["garbevan_prod_qty"] = row["dbqty"].ToString().Replace(".0000","");
                            }
                        }
                    }
                    int i = 0;
                    // Grid row i and table row i come from the same binding, so the index i pairs
                    // them.
                    foreach (GridViewRow row in gvDetails.Rows)
                    {
                        Label lbl = (Label)row.FindControl("lblPName");
                        TextBox txtPName = (TextBox)row.FindControl("txtPName");
                        Label lblPCode = (Label)row.FindControl("lblPCode");
                        Label lblQty = (Label)row.FindControl("lblQty");
                        txtPName.Text = dtWithSelectedColumns.Rows[i]["garbevan_prod_name"].ToString();
                        lblPCode.Text = dtWithSelectedColumns.Rows[i]["garbevan_prod_code"].ToString();
                        lblQty.Text = dtWithSelectedColumns.Rows[i]["garbevan_prod_qty"].ToString();

                        i++;
                    }
                    dtWithSelectedColumns.AcceptChanges();
                    string GetOrderQty = "";
                    // The quantity column is always the last mapped one: index 1 for two columns,
                    // index 2 for three.
                    if (cols.Length.Equals(2)) { 
                        GetOrderQty=cols[1].ToString();
                    }else{
                        GetOrderQty=cols[2].ToString();
                    }
                    // Renamed so btnSaveProduct_Click can pass a fixed quantity column name to
                    // SetCAndQColumn.
                    dtWithSelectedColumns.Columns[GetOrderQty].ColumnName = "garbevan_order_qty";
                    Session["dtGetColumns"] = dtWithSelectedColumns;

                }
                else
                {
                    lblMsg.Text = "Please Select the File Again..Mapping the Columns";
                    lblMsg.ForeColor = System.Drawing.Color.Red;
                }
            }
            catch (Exception ex)
            {
                lblMsg.Text = "File Not Uploaded!!" + ex.Message.ToString();
                lblMsg.ForeColor = System.Drawing.Color.Red;
            }

        }
        else
        {
            lblMsg.Text = "Please Select File and Upload Again";
            lblMsg.ForeColor = System.Drawing.Color.Red;
        }
    }


    /// <summary>
    /// Saves the dropdown choice as this customer's column mapping and shows the chosen columns in
    /// the grid. Product name and quantity are required; product code is optional.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        DataTable dt = (DataTable)Session["GetExcelTable"];
        int getUserCode = Convert.ToInt32(Session["chkUserID"].ToString());
        if (ddlProdName.SelectedItem.Text != "NA" && ddlQty.SelectedItem.Text != "NA")
        {
            string[] columns;
            // Column order carries meaning elsewhere: code, name, quantity, with code left out
            // when it is NA.
            if (ddlProdCode.SelectedItem.Text == "NA")
            {
                columns = new string[] { ddlProdName.SelectedItem.Text, ddlQty.SelectedItem.Text };
            }
            else
            {
                columns = new string[] { ddlProdCode.SelectedItem.Text, ddlProdName.SelectedItem.Text, ddlQty.SelectedItem.Text };
            }
            DataTable dtWithSelectedColumns = new DataView(dt).ToTable(false, columns);
            gvDetails.DataSource = dtWithSelectedColumns;
            gvDetails.DataBind();
            // This table has no lookup columns, which is how btnSaveProduct_Click tells it apart
            // from a table built by btnImport_Click.
            Session["dtGetColumns"] = dtWithSelectedColumns;

            // The row count from getuserid decides between insert and update, so each customer
            // keeps one mapping row.
            if (getUserCode <= 0)
            {
                if (ddlProdCode.SelectedItem.Text == "NA")
                {
                    // Two columns are stored with a leading '~': name Item and quantity Qty give
                    // "~Item~Qty", which btnImport_Click trims before splitting.
                    QueryExecuteObject.dataTable("insert into order_import_column_mapped (oicm_cust_code, oicm_columns, oicm_created_date, oicm_modified_date) values (" + Session["UserID"].ToString() + ",'~" + SqlText(dtWithSelectedColumns.Columns[0].ToString()) + "~" + SqlText(dtWithSelectedColumns.Columns[1].ToString()) + "',GETDATE(),GETDATE())");
                }
                else
                {
                    // Three columns are stored without a leading '~', for example "Code~Item~Qty".
                    QueryExecuteObject.dataTable("insert into order_import_column_mapped (oicm_cust_code, oicm_columns, oicm_created_date, oicm_modified_date) values (" + Session["UserID"].ToString() + ",'" + SqlText(dtWithSelectedColumns.Columns[0].ToString()) + "~" + SqlText(dtWithSelectedColumns.Columns[1].ToString()) + "~" + SqlText(dtWithSelectedColumns.Columns[2].ToString()) + "',GETDATE(),GETDATE())");
                }
            }
            else
            {
                if (ddlProdCode.SelectedItem.Text == "NA")
                {
                    QueryExecuteObject.dataTable("update order_import_column_mapped set oicm_columns='~" + SqlText(dtWithSelectedColumns.Columns[0].ToString()) + "~" + SqlText(dtWithSelectedColumns.Columns[1].ToString()) + "' where oicm_cust_code=" + Session["UserID"].ToString() + "");
                }
                else
                {
                    QueryExecuteObject.dataTable("update order_import_column_mapped set oicm_columns='" + SqlText(dtWithSelectedColumns.Columns[0].ToString()) + "~" + SqlText(dtWithSelectedColumns.Columns[1].ToString()) + "~" + SqlText(dtWithSelectedColumns.Columns[2].ToString()) + "' where oicm_cust_code=" + Session["UserID"].ToString() + "");
                }
            }            
            lblMsg.Text = "";

        }
        else
        {
            lblMsg.Text = "Please select the Product name and Qty Columns in Dropdown";
            lblMsg.ForeColor = System.Drawing.Color.Red;
        }
    }

    /// <summary>
    /// Script-callable page method for the autocomplete. It finds active products of the customer's
    /// company whose name, code or stock starts with prefixText. Each result is name, stock and
    /// code joined by '|'; txtSearch_TextChanged takes the part before the first '|' as the name.
    /// </summary>
    [WebMethod]
    [System.Web.Script.Services.ScriptMethod]
    public static List<string> SearchProduct(string prefixText, int count)
    {
        HttpContext httpContext = HttpContext.Current;
        // Resolves the company from the session user; a missing user id or company makes ToString
        // throw.
        object comCode = QueryExecuteObject.ExecuteScalar("select Cus_CompanyID from Customer_Master where Cus_Code=" + httpContext.Session["UserID"].ToString() + "");
        DataTable dtGetProducts = QueryExecuteObject.dataTable("select (pm.Prod_Name + '|' + REPLACE(convert(varchar,cwts_total_stock),'.00','') + '|' + convert(varchar,pm.Prod_Code)) as cname from product_master as pm inner join company_wise_total_stock as cwts on pm.Prod_Code = cwts.cwts_product_code left join QryGetWebProduct as qgwp on qgwp.prod_code=pm.Prod_Code where PStatus <> 0 and cwts_company_code = " + comCode.ToString() + " and (pm.prod_name like '" + SqlText(prefixText) + "%' or pm.Prod_Code like '" + SqlText(prefixText) + "%' or cwts_total_stock like '" + SqlText(prefixText) + "%')");
        List<string> itemNames = new List<string>();
        foreach (DataRow dtrow in dtGetProducts.Rows)
        {
            itemNames.Add(dtrow["cname"].ToString());
        }
        return itemNames;
    }

    /// <summary>
    /// Applies the product picked in a grid row's search box. It refuses the product when any grid
    /// row already shows that code. Otherwise it copies the code and stock from the GetProdID and
    /// GetQty fields into the row labels and, for imported tables, into the matching table row.
    /// </summary>
    protected void txtSearch_TextChanged(object sender, EventArgs e)
    {
        // The text box sits in a cell whose parent is the grid row, so two Parent steps are
        // needed.
        GridViewRow row = ((sender as TextBox).Parent.Parent) as GridViewRow;
        int rowIndex = row.RowIndex;
        Label LblProdCode = (Label)gvDetails.Rows[rowIndex].FindControl("lblPCode");
        Label LblQty = (Label)gvDetails.Rows[rowIndex].FindControl("lblQty");
        TextBox txtPName = (TextBox)gvDetails.Rows[rowIndex].FindControl("txtPName");
        // This check runs before the labels change, so the current row's own old code counts as
        // well; picking the product a row already shows is also refused.
        bool retValue = ProductCheck();
        if (retValue == true)
        {
            mpeProdDuplicateAlert.Show();
            txtPName.Text = "";
            return;
        }

        LblProdCode.Text = GetProdID.Value;
        LblQty.Text = GetQty.Value;
        DataTable dt = (DataTable)Session["dtGetColumns"];
        // Only tables from btnImport_Click have the lookup columns; for a table from
        // btnSave_Click, only the labels are updated.
        if (dt.Columns.Contains("garbevan_prod_code"))
        {
            var can = dt.Select("garbevan_prod_code='" + GetProdID.Value + "'").Count();
            // The write goes ahead when at most one table row already holds this code.
            if (can <= 1)
            {
                // Keeps only the name part of "name|stock|code"; the grid row index equals the
                // table row index.
                string[] prodname = txtPName.Text.Split('|').ToArray();

                dt.Rows[rowIndex].SetField<string>("garbevan_prod_name", prodname[0]);
                dt.Rows[rowIndex].SetField<string>("garbevan_prod_code", GetProdID.Value);
                dt.Rows[rowIndex].SetField<string>("garbevan_prod_qty", GetQty.Value);
                dt.AcceptChanges();

                Session["dtGetColumns"] = dt;
            }
            else
            {
                mpeProdDuplicateAlert.Show();
            }
        }
    }


    /// <summary>
    /// Returns true when any grid row's code label equals the code in GetProdID, meaning the chosen
    /// product is already in use; an empty label also matches an empty GetProdID.
    /// </summary>
    public bool ProductCheck()
    {
        foreach (GridViewRow rows in gvDetails.Rows)
        {
            Label lblPCode = (Label)rows.FindControl("lblPCode");
            Label Qty = (Label)rows.FindControl("lblQty");
            TextBox txtPName = (TextBox)rows.FindControl("txtPName");

            if (lblPCode.Text == GetProdID.Value)
            {
                return true;
            }
        }
        return false;            
    }

    /// <summary>
    /// Clears one grid row's product choice, then blanks the lookup columns of the first table row
    /// that holds the same code.
    /// </summary>
    protected void btnClear_Click(object sender, EventArgs e)
    {
        try
        {
            GridViewRow row = ((sender as LinkButton).Parent.Parent) as GridViewRow;
            TextBox txtPName = (TextBox)row.FindControl("txtPName");
            Label lblPCode = (Label)row.FindControl("lblPCode");
            string sPCode = lblPCode.Text;
            Label lblQty = (Label)row.FindControl("lblQty");
            txtPName.Text = "";
            lblPCode.Text = "";
            lblQty.Text = "";

            DataTable dt = (DataTable)Session["dtGetColumns"];
            // When the code is not found, or the table has no lookup columns, this lookup throws
            // and the catch only logs it; the row's controls stay cleared.
            var name = dt.Select("garbevan_prod_code='" + sPCode + "'");
            var index = dt.Rows.IndexOf(name[0]);
            dt.Rows[index]["garbevan_prod_name"] = "";
            dt.Rows[index]["garbevan_prod_code"] = "";
            dt.Rows[index]["garbevan_prod_qty"] = "";
            dt.AcceptChanges();
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Saves the grid's product links to order_import_product_mapped and builds the order-line JSON
    /// used by btnPlaceOrder_Click. Statements are collected in strArray and sent together through
    /// QueryExecuteObject.BeginCommit at the end.
    /// </summary>
    protected void btnSaveProduct_Click(object sender, EventArgs e)
    {
        try
        {
            string eargs = ((Button)sender).CommandArgument;
            DataTable dt = (DataTable)Session["dtGetColumns"];
            if (dt.Rows.Count > 0)
            {
                int i = 0;
                DataTable dr = new DataTable();
                // An empty copy with the session table's columns; only rows that become order
                // lines are added to it.
                dr = dt.Clone();
                // Existing links for this customer, used below to choose between insert and
                // update.
                DataTable dtGet = QueryExecuteObject.dataTable("select * from order_import_product_mapped where oipm_cust_code=" + Session["UserID"].ToString() + "");
                List<string> strArray = new List<string>();

               
                    // Tables from btnSave_Click have no lookup columns; every filled grid row is
                    // then inserted as a new link without checking dtGet.
                    if (!dr.Columns.Contains("garbevan_prod_code"))
                    {
                        foreach (GridViewRow rows in gvDetails.Rows)
                        {
                            string strSelectqry = string.Empty;
                            string finalstr = string.Empty;
                            Label lblPCode = (Label)rows.FindControl("lblPCode");
                            Label Qty = (Label)rows.FindControl("lblQty");
                            TextBox txtPName = (TextBox)rows.FindControl("txtPName");

                            if (txtPName.Text != "")
                            {
                                DataRow newRow = dr.NewRow();

                                // Three columns means code, name, quantity: the copy takes the
                                // chosen product code in both the code and name columns, and
                                // copies the quantity. With two columns the copy gets the product
                                // code and the quantity.
                                if (dr.Columns.Count == 3)
                                {
                                    // Convert.ToInt64 throws when the code label is empty or not
                                    // numeric; the catch then clears the JSON and hides the order
                                    // button.
                                    finalstr = "insert into order_import_product_mapped (oipm_cust_code, oipm_prod_code , oipm_imp_prod_code, oipm_imp_prod_name, oipm_created_date, oipm_modified_date) values (" + Session["UserID"].ToString() + "," + Convert.ToInt64(lblPCode.Text) + ",'" + SqlText(dt.Rows[rows.RowIndex][0].ToString()) + "','" + SqlText(dt.Rows[rows.RowIndex][1].ToString()) + "',GETDATE(),GETDATE())";
                                    newRow[0] = lblPCode.Text;
                                    newRow[1] = lblPCode.Text;
                                    newRow[2] = dt.Rows[rows.RowIndex][2].ToString();
                                } else {
                                    finalstr = "insert into order_import_product_mapped (oipm_cust_code, oipm_prod_code , oipm_imp_prod_code, oipm_imp_prod_name, oipm_created_date, oipm_modified_date) values (" + Session["UserID"].ToString() + "," + Convert.ToInt64(lblPCode.Text) + ",'','" + SqlText(dt.Rows[rows.RowIndex][0].ToString()) + "',GETDATE(),GETDATE())";
                                    newRow[0] = lblPCode.Text;
                                    newRow[1] = dt.Rows[rows.RowIndex][1].ToString();
                                }
                                
                                dr.Rows.Add(newRow);
                     
                                strArray.Add(finalstr);

                                // The JSON is serialized again after each added row, so its final
                                // value covers every filled row.
                                OrderItem oi = new OrderItem();
                                DataTable d = oi.SetCAndQColumn(dr, "Product Name", "Qty");
                                pageCommonVariable.jsonstring = JsonConvert.SerializeObject(d);
                            }
                        }
                    }
                    else
                    {
                        DataTable drCopy = new DataTable();
                        drCopy = dr.Clone();
                        // For imported tables, the index i advances with the foreach, so
                        // dt.Rows[i] is the same row as drrow.
                        foreach (DataRow drrow in dt.Rows)
                        {
                            string pCode = "";
                            string pName = "";
                            long pCode1 = 0;
                            // Rows whose code is blank or not a positive number are skipped
                            // entirely.
                            long.TryParse(dt.Rows[i]["garbevan_prod_code"].ToString(), out  pCode1);
                            string getQuery = dt.Rows[i]["garbevan_prod_code"].ToString();

                            string getCon = "";

                            // Six columns means code, name and quantity plus the three lookup
                            // columns, so the link is found by imported code; otherwise it is
                            // found by imported name.
                            if (dt.Columns.Count.Equals(6)) {
                                pCode = dt.Rows[i][0].ToString();
                                pName = dt.Rows[i][1].ToString();
                                getCon = "oipm_imp_prod_code='" + SqlText(pCode) + "'";
                            }else{
                                pName = dt.Rows[i][0].ToString();
                                getCon = "oipm_imp_prod_name='" + SqlText(pName) + "'";
                            }
                            if (pCode1 > 0)
                            {
                                DataRow[] drRow = dtGet.Select(getCon);
                                // No link exists for this sheet value yet, so one is inserted.
                                // Example: with two columns, code 1001 picked for sheet name Item
                                // inserts (user, 1001, '', 'Item').
                                if (drRow.Length.Equals(0))
                                {
                                    strArray.Add("insert into order_import_product_mapped (oipm_cust_code, oipm_prod_code , oipm_imp_prod_code, oipm_imp_prod_name, oipm_created_date, oipm_modified_date) values (" + Session["UserID"].ToString() + "," + pCode1 + ",'" + SqlText(pCode) + "','" + SqlText(pName) + "',GETDATE(),GETDATE())");
                                }
                                else
                                {
                                    // An existing link is updated only when its catalogue code
                                    // differs from the one now chosen.
                                    long getprodcode = Convert.ToInt64(drRow[0]["oipm_prod_code"].ToString());
                                    if (!getprodcode.Equals(pCode1))
                                    {
                                        strArray.Add("update order_import_product_mapped set oipm_prod_code=" + pCode1 + ", oipm_modified_date=getdate() where oipm_cust_code=" + Session["UserID"].ToString() + " and oipm_prod_code=" + getprodcode + " and " + getCon);
                                    }
                                }
                                // Every row with a valid code becomes an order line, whether or
                                // not its link changed.
                                dr.ImportRow(drrow);
                                OrderItem oi = new OrderItem();
                                DataTable d = oi.SetCAndQColumn(dr, "garbevan_prod_code", "garbevan_order_qty");
                                pageCommonVariable.jsonstring = JsonConvert.SerializeObject(d);
                            }
                            i += 1;
                        }
                    }
                    btnPlaceOrder.Visible = true;

                    if (strArray.Count > 0)
                    {
                        // Runs all collected inserts and updates; nothing is sent when every link
                        // already matched.
                        QueryExecuteObject.BeginCommit(strArray);
                        btnPlaceOrder.Visible = true;
                    }                
            }
            else
            {
                // An empty table shows an alert in the mpe popup, with the confirm button hidden.
                lblMessage.Text = "";
                lblHeader.Text = "";
                lblMessage.Text = "No record found";
                btnUpdateMapping.Visible = false;
                btnNo.Text = "Close";
                lblHeader.Text = "Alert!";
                mpe.Show();
            }
        }
        catch (Exception ex)
        {
            lblMsg.Text = "Products Not Saved!!" + ex.Message.ToString();
            lblMsg.ForeColor = System.Drawing.Color.Red;
            // On failure the JSON is cleared and the order button hidden, so a partial result is
            // not passed on.
            pageCommonVariable.jsonstring = "";
            btnPlaceOrder.Visible = false;
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Hands the order to OrderPage.aspx through cookies: a status cookie with a fixed starting
    /// value, and a cookie holding the JSON from btnSaveProduct_Click. Both expire after 20 days.
    /// </summary>
    protected void btnPlaceOrder_Click(object sender, EventArgs e)
    {
        try
        {
            var can = new HttpCookie(cookiesNameSetting.placedOrderStatusCookieName);
            can.Value = "0~0~none~";
            can.Expires = DateTime.Now.AddDays(20d);
            Response.Cookies.Add(can);

            var myCookie = new HttpCookie(cookiesNameSetting.cookieName);
            myCookie.Value = pageCommonVariable.jsonstring;
            myCookie.Expires = DateTime.Now.AddDays(20d);
            Response.Cookies.Add(myCookie);

            // The customer name is found only for an active customer with a matching rep;
            // otherwise the result is null.
            string customerName = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code=" + Session["UserID"].ToString() + "");
            // Users whose uType is not "C" get the customer name and code in the query string; "C"
            // users go to OrderPage.aspx without them.
            if (Session["uType"].ToString() != "C")
            {
                Response.Redirect("OrderPage.aspx?CustomerName=" + customerName + "&CustomerCode=" + Session["UserID"].ToString() + "");
            }
            else
            {
                Response.Redirect("OrderPage.aspx",true);
            }
            Response.Redirect("OrderPage.aspx", true);
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
        }
    }
}
