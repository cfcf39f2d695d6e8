/*
 * Shows an admin report of either representatives or customers in gvcustomerreport, filtered by
 * active status. Users without an admin panel session are redirected to login. The grid is bound
 * on the first request and bound again whenever either drop-down changes.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

public partial class frmwebcustomerreport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["adminpaneluserid"] == null)
        {
            try
            {
                // Response.Redirect ends the response by throwing; the catch logs that exception.
                Response.Redirect("login.aspx");

            }
            catch (Exception ex)
            {
                Log.writeLog(ex);
            }
        }


        // Later postbacks keep the grid from view state; only the drop-down handlers bind it
        // again.
        if (!IsPostBack)
        {
            GridLoad();
        }
    }


    public void close_click(object sender, EventArgs e)
    {
        Response.Redirect("admindefault.aspx");
    }



    private void GridLoad()
    {
        try
        {
            // The count starts at "0", so it stays at zero when no rows are found or the query
            // fails.
            lblcount.Text = "0";

            string strselect = string.Empty;

            if (ddluserstype.SelectedItem.Value == "1")
            {
                // Representative columns are aliased to the customer column names, so the same
                // grid columns bind for either user type.
                strselect = "select Rep_Code as Cus_Code,REp_Name as Cus_Name,(Rep_street + Rep_Address + Rep_Place) Address,Rep_Mobile as Cus_Mobile,rep_pwd as cus_webpassword from Rep_Master";

                // Status "0" keeps active rows (ActiveMode 1), "2" applies no filter, and any
                // other value keeps inactive rows (ActiveMode 0).
                strselect = ddlstatus.SelectedItem.Value == "0" ? strselect + " where Rep_ActiveMode=1" : ddlstatus.SelectedItem.Value == "2" ? strselect : strselect + " where Rep_ActiveMode=0";

                strselect = strselect + " Order by Rep_Code";
            }
            else
            {
                strselect = "select Cus_Code,Cus_Name,(Cus_Street+ Cus_Address + Cus_Place) Address,Cus_Mobile,cus_webpassword from Customer_Master";

                strselect = ddlstatus.SelectedItem.Value == "0" ? strselect + " where Cus_ActiveMode=1" : ddlstatus.SelectedItem.Value == "2" ? strselect : strselect + " where Cus_ActiveMode=0";

                strselect = strselect + " Order by Cus_Code";
            }


            System.Data.DataTable dt = QueryExecuteObject.dataTable(strselect);
            gvcustomerreport.DataSource = dt;
            gvcustomerreport.DataBind();

            if (gvcustomerreport.Rows.Count > 0)
            {
                lblcount.Text = dt.Rows.Count.ToString();
                gvcustomerreport.UseAccessibleHeader = true;
                // Moves the header into a thead section, which needs at least one data row for
                // HeaderRow to be used.
                gvcustomerreport.HeaderRow.TableSection = TableRowSection.TableHeader;
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }

    }

    public void ddlstatus_changed(object sender, EventArgs e)
    {
        GridLoad();
    }

    public void ddlusertype_changed(object sender, EventArgs e)
    {
        GridLoad();
    }
}
