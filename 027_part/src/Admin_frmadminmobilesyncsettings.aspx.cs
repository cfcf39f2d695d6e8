/*
 * Shows each mobile data-sync API setting as a numbered checkbox row and saves the checked states.
 * MobileSettingsLoad runs on every request, postbacks included, so the checkboxes exist when
 * save_click looks them up by setting name, which doubles as the control ID. Only settings that
 * are not mandatory and allow user access can be changed, both on screen and in the rows
 * save_click writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.Profile;
using System.Text;
using System.Data.OleDb;
using System.Data.SqlClient;

public partial class frmadminmobilesyncsettings : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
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
        // The table is rebuilt even on postback so save_click can read the posted checkbox states.
        MobileSettingsLoad();
    }
    #region Load
    //mobile settings load
    private void MobileSettingsLoad()
    {
        try
        {
            ph.Controls.Clear();

            // Access is 1 only when mdsas_ismandatory is 0 and mdsas_allow_user_access is 1; any
            // other row shows a disabled checkbox.
            string strselect = "select mdsas_id,mdsas_name,mdsas_order,mdsas_sync_active, (case when (mdsas_ismandatory=0 and mdsas_allow_user_access=1) then 1 else 0 end) as Access from mobile_data_sync_api_setting order by mdsas_order";

            DataTable dt = QueryExecuteObject.dataTable(strselect);

            StringBuilder menu = new StringBuilder();

            if (dt.Rows.Count > 0)
            {
                Table menutbl = new Table();
                menutbl.ID = "tblsyncsettings";

                int tblid = 1;

                foreach (DataRow dr in dt.Rows)
                {
                    String MobileSettings = dr["mdsas_name"].ToString();
                    String mdsas_id = dr["mdsas_id"].ToString();

                    TableRow tr = new TableRow();
                    TableCell tc = new TableCell();
                    TableCell tcc = new TableCell();
                    TableCell tccnt = new TableCell();


                    tccnt.Text = tblid.ToString();
                    tc.Text = MobileSettings;

                    CheckBox chk = new CheckBox();
                    // The setting name is the checkbox ID, and save_click finds the box by the
                    // same name, so names must be distinct.
                    chk.ID =  MobileSettings;
                    // Convert.ToBoolean parses the text of mdsas_sync_active, so the value must
                    // read as "True" or "False".
                    chk.Checked = Convert.ToBoolean(dr["mdsas_sync_active"].ToString());
                    chk.Enabled = dr["Access"].ToString().ToString() == "1" ? true : false;
                    tcc.Controls.Add(chk);

                    tr.Cells.Add(tccnt);
                    tr.Cells.Add(tc);
                    tr.Cells.Add(tcc);

                    menutbl.Rows.Add(tr);
                    menutbl.Attributes.Add("class", "table table-bordered");

                    tc.Attributes.Add("style", "width:50%;font-weight:bold");
                    tcc.Attributes.Add("style", "width:48%");
                    tccnt.Attributes.Add("style", "width:2%;color:blue;font-weight:bold;");

                    tblid++;




                }
                ph.Controls.Add(menutbl);
            }

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    #endregion
    #region Event Handling
    // Save Button Click
    public void save_click(object sender, EventArgs e)
    {
        // The Access=1 filter means only boxes that could be enabled are written, so disabled
        // settings keep their stored value.
        string strselect = "select * from (" +
        "select mdsas_id,mdsas_name,mdsas_order,mdsas_sync_active, (case when (mdsas_ismandatory=0 and mdsas_allow_user_access=1) then 1 else 0 end) as Access from mobile_data_sync_api_setting epm " +
        " ) mdsas where access=1 order by mdsas_order";

        DataTable dt = QueryExecuteObject.dataTable(strselect);

        List<string> sqllst = new List<string>();

        foreach (DataRow dr in dt.Rows)
        {
            string MobileSettings = dr["mdsas_name"].ToString();
            string mdsas_id = dr["mdsas_id"].ToString();
            bool ischecked = (ph.FindControl(MobileSettings) as CheckBox).Checked;


            // The bool becomes the text "True" or "False" inside the quoted value.
            String strupdate = "update mobile_data_sync_api_setting set mdsas_sync_active='" + ischecked + "' where mdsas_id=" + mdsas_id;

            sqllst.Add(strupdate);
        }
        // All updates go to BeginCommit together as one list.
        QueryExecuteObject.BeginCommit(sqllst);

        ScriptManager.RegisterStartupScript(this, this.GetType(), "message", "showmessage()", true);
    }
    // Pop up message close click
    public void modalclose_click(object sender, EventArgs e)
    {
        Response.Redirect("frmadminmobilesyncsettings.aspx");
    }

    // Close button Click
    public void close_click(object sender, EventArgs e)
    {
        Response.Redirect("admindefault.aspx");
    }
    #endregion
}
