/*
 * Shows one checkbox per row of mobile_data_sync_api_setting, ordered by mdsas_order, and saves
 * the checked states back. Page_Load sends users with no admin session to the login page, then
 * rebuilds the table on every request, postbacks included. save_click depends on that rebuild: it
 * looks up each checkbox by its setting name and reads the posted state. It then collects one
 * update statement per editable row and hands them all to BeginCommit in a single call. Finally it
 * queues a client-side message script.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
/// <summary>
/// This Webpage used for maintaining the mobile data sync settings
/// </summary>
public partial class frmadminmobilesyncsettings : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
       
        // Without an admin user id in session the request goes to login.aspx; a failure during the
        // redirect is only logged.
        if (Session["adminpaneluserid"] == null)
        {
            try
            {
                Response.Redirect("login.aspx");
            }
            catch (Exception ex)
            {
                Log.writeLog(ex);
            }
        }
            // Runs on postbacks too, so the dynamic checkboxes exist under the same IDs before
            // save_click looks them up.
            MobileSettingsLoad();            
        
    }
    private void MobileSettingsLoad()
    {
        try
        {

            // Clears the placeholder first so a rebuild never stacks a second table on top of the
            // first.
            ph.Controls.Clear();

                // Access is 1 only when the setting is not mandatory and user access is allowed.
                // For example, mdsas_ismandatory=0 with mdsas_allow_user_access=1 gives 1, while
                // mdsas_ismandatory=1 gives 0 whatever the other flag is.
                string query = "select mdsas_id,mdsas_name,mdsas_order,mdsas_sync_active, (case when (mdsas_ismandatory=0 and mdsas_allow_user_access=1) then 1 else 0 end) as Access from mobile_data_sync_api_setting order by mdsas_order";
                DataTable dt = QueryExecuteObject.dataTable(query);

                if (dt.Rows.Count > 0)
                {
                    Table tbl = new Table();
                    tbl.ID = "tblsyncsettings";
                    int rowscount = 1;

                    foreach (DataRow row in dt.Rows)
                    {
                        string keyval = row["mdsas_name"].ToString();

                        TableRow newrow = new TableRow();

                        TableCell cel1 = new TableCell();
                        TableCell cel2 = new TableCell();
                        TableCell cel3 = new TableCell();

                        // The first cell holds a 1-based serial number, so the third setting shows
                        // 3.
                        cel3.Text = rowscount.ToString();
                        cel1.Text = keyval;

                        CheckBox chk = new CheckBox();
                        // The checkbox ID is the setting name, and save_click uses that same name
                        // to find it again.
                        chk.ID = keyval;
                        // bool.Parse accepts only true/false text. Any other value throws, and the
                        // catch below logs it before the table is added to the placeholder.
                        chk.Checked = bool.Parse(row["mdsas_sync_active"].ToString());
                        // Rows with Access 0 are shown but cannot be changed by the user.
                        chk.Enabled = (row["Access"].ToString() == "1" ? true : false);                      
                        
                        

                        cel2.Controls.Add(chk);
                        //Add table cell to table row
                        newrow.Cells.Add(cel3);
                        newrow.Cells.Add(cel1);
                        newrow.Cells.Add(cel2);
                       
                        tbl.Rows.Add(newrow);

                        tbl.Attributes.Add("class", "table table-bordered");
                        cel1.Attributes.Add("style", "width:50%;font-weight:bold");
                        cel2.Attributes.Add("style", "width:48%");
                        cel3.Attributes.Add("style", "width:2%;color:blue;font-weight:bold;");

                        rowscount++;
                    }
                    //Add table to placeholder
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
        // Filters to Access=1 with the same expression used in MobileSettingsLoad, so mandatory or
        // locked settings are never included in the updates.
        string query = "select * from (select mdsas_id,mdsas_name,mdsas_order,mdsas_sync_active, (case when (mdsas_ismandatory=0 and mdsas_allow_user_access=1) then 1 else 0 end) as Access from mobile_data_sync_api_setting epm  ) mdsas where access=1 order by mdsas_order";
        DataTable dt = QueryExecuteObject.dataTable(query);

        List<string> query1 = new List<string>();

        foreach (DataRow row in dt.Rows)
        {
            string ckboxName = row["mdsas_name"].ToString();
            string id = row["mdsas_id"].ToString();
            // Finds the checkbox that MobileSettingsLoad recreated under this setting name during
            // Page_Load.
            CheckBox ckob = (ph.FindControl(ckboxName) as CheckBox);
            bool checkornot = ckob.Checked;
            // The bool is concatenated as its text form, so the stored value is 'True' or 'False'.
            string queryexecution = "update mobile_data_sync_api_setting set mdsas_sync_active='" + checkornot + "' where mdsas_id=" + id;
            query1.Add(queryexecution);
        }

        // All updates are passed together in one list rather than run one by one.
        QueryExecuteObject.BeginCommit(query1);

        // Registers a call to the client-side showmessage() so it runs when the page comes back.
        ScriptManager.RegisterStartupScript(this, GetType(), "message", "showmessage()", true);

    }   
    /// <summary>
    /// Reloads this page from scratch, so the table is rebuilt from the saved values.
    /// </summary>
    public void modalclose_click(object sender, EventArgs e)
    { Response.Redirect("frmadminmobilesyncsettings.aspx"); }
    public void close_click(object sender, EventArgs e)
    {
        Response.Redirect("admindefault.aspx");
    }
}
