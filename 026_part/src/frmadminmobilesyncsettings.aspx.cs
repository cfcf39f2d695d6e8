/*
 * Shows one numbered checkbox per row of mobile_data_sync_api_setting, checked from
 * mdsas_sync_active and enabled only when the row is not mandatory and allows user access. It
 * saves those check states back as a batch of updates. Page_Load rebuilds the table on every
 * request, including postbacks, so the checkboxes exist with their IDs before save_click looks
 * them up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Security.Cryptography;

public partial class frmadminmobilesyncsettings : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        MobileSettingsLoad();
    }
    private void MobileSettingsLoad()
    {
        
        try
        {
            // Clearing first keeps rebuilt controls from piling up next to ones added earlier in
            // the same request.
            ph.Controls.Clear();
            string sql = "select mdsas_id,mdsas_name,mdsas_order,mdsas_sync_active, (case when (mdsas_ismandatory=0 and mdsas_allow_user_access=1) then 1 else 0 end) as Access from mobile_data_sync_api_setting order by mdsas_order";
            DataTable dtAllReports = QueryExecuteObject.dataTable(sql);
            StringBuilder sb = new StringBuilder();
            if (dtAllReports.Rows.Count > 0)
            {
                
                Table tbl = new Table();
                tbl.ID = "tblsyncsettings";
                int i = 1;
                foreach (DataRow dr in dtAllReports.Rows)
                {


                    string strapi = dr["mdsas_name"].ToString();
                    string strid = dr["mdsas_id"].ToString();
                    
                    TableRow rw = new TableRow();
                    TableCell cell = new TableCell();
                    TableCell cell2 = new TableCell();
                    TableCell cell3 = new TableCell();
                    cell3.Text = i.ToString();
                    cell.Text = strapi;
                    CheckBox cb = new CheckBox();
                    // The setting name becomes the control ID, so names must be unique and valid
                    // as IDs for the checkboxes to be added and found again when saving.
                    cb.ID = strapi;
                    // Boolean.Parse accepts only "True" or "False" text; anything else throws, is
                    // logged by the catch, and leaves the placeholder empty because the table is
                    // added only after the loop.
                    cb.Checked = Boolean.Parse(dr["mdsas_sync_active"].ToString());
                    cb.Enabled = (dr["Access"].ToString().ToString() == "1" ? true : false);
                    cell2.Controls.Add(cb);
                    rw.Cells.Add(cell3);
                    rw.Cells.Add(cell);
                    rw.Cells.Add(cell2);
                    tbl.Rows.Add(rw);
                    tbl.Attributes.Add("class", "table table-bordered");
                    cell.Attributes.Add("style", "width:50%;font-weight:bold");
                    cell2.Attributes.Add("style", "width:48%");
                    cell3.Attributes.Add("style", "width:2%;color:blue;font-weight:bold;");
                    i++;

                }
                ph.Controls.Add(tbl);
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }

    }
    public void save_click(object sender, EventArgs e)
    {
        // Only rows with Access = 1 are written back, so disabled checkboxes never change their
        // settings.
        string sql = "select * from (select mdsas_id,mdsas_name,mdsas_order,mdsas_sync_active, (case when (mdsas_ismandatory=0 and mdsas_allow_user_access=1) then 1 else 0 end) as Access from mobile_data_sync_api_setting epm  ) mdsas where access=1 order by mdsas_order";
        DataTable dtApiReports = QueryExecuteObject.dataTable(sql);
        List<string> mylist = new List<string>();
        foreach (DataRow dr in dtApiReports.Rows)
        {


            string apiname = dr["mdsas_name"].ToString();
            string apiid = dr["mdsas_id"].ToString();
            // Each such row needs a checkbox from the rebuild; if none is found, the as-cast gives
            // null and reading Checked throws.
            Boolean bln = (ph.FindControl(apiname) as CheckBox).Checked;

            // A bool concatenates as "True" or "False", the same text Boolean.Parse reads back on
            // the next load.
            string sqlupd = "update mobile_data_sync_api_setting set mdsas_sync_active='" + bln + "' where mdsas_id=" + apiid ;

            mylist.Add(sqlupd);


        }
        // All updates go to BeginCommit together in one call, then the client function showmessage
        // runs.
        QueryExecuteObject.BeginCommit(mylist);
        ScriptManager.RegisterStartupScript((Page)this, this.GetType(), "message", "showmessage()", true);
    }
    public void modalclose_click(object sender, EventArgs e)
    {
        // Redirecting makes a fresh request, so the table is rebuilt from the stored values
        // without posted check states.
        Response.Redirect("frmadminmobilesyncsettings.aspx");
    }

}
