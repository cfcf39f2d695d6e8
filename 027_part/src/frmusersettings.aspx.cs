/*
 * Builds a per-user settings form at run time from active wo_user_configuration rows with panel U
 * and type C, and saves entries into wo_user_configuration_detail keyed by the session's UserID.
 * GridLoad runs on every request, so the controls are recreated with the same IDs before
 * save_click finds them with FindControl. Because they are added during load, ASP.NET still
 * applies the posted values afterwards, so the user's edits replace the stored ones. save_click
 * writes one update or insert per setting in a single commit, then rebuilds the form from stored
 * values.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;

public class frmusersettings : System.Web.UI.Page
{
    protected ScriptManager scr;
    protected TextBox txtsearch;
    protected PlaceHolder ph;
    protected Button btnsave;
    protected UpdatePanel up;
    protected Button btnalert;
    protected AjaxControlToolkit.ModalPopupExtender mpalert;
    protected Label lblalertcontent;
    protected Panel pnlalert;
    protected UpdatePanel upalert;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Not limited to first loads: the dynamic controls must exist on every postback for
        // save_click to find them.
        GridLoad();
    }
    private void GridLoad()
    {
        try
        {
            // Clearing first stops a second call, such as the one after saving, from adding a
            // duplicate table.
            ph.Controls.Clear();
            string qr = "select wuc_id,wuc_caption,wuc_value,wuc_control_type,wuc_control_script,wuc_affect_detail_table,wuc_description,wuc_description_image_script from wo_user_configuration where wuc_panel='U' and wuc_type='C' and wuc_active=1";
            DataTable dtable = QueryExecuteObject.dataTable(qr);

            string qrdetail = "select wucd_wuc_id,wucd_user_id,wucd_value from wo_user_configuration_detail where wucd_user_id='" + Session["UserID"].ToString().Replace("'", "''") + "'";
            DataTable dtdetail = QueryExecuteObject.dataTable(qrdetail);

            if (dtable.Rows.Count > 0)
            {
                Table tbl = new Table();
                tbl.ID="tbluser";
                foreach (DataRow dr in dtable.Rows)
                {

                    string controltype = dr["wuc_control_type"].ToString();
                    string wucid = dr["wuc_id"].ToString();
                    string caption = dr["wuc_caption"].ToString();
                    // Control IDs are the type code plus the trimmed caption, e.g. "txt" and
                    // "Discount" give "txtDiscount", so rows with the same type and caption would
                    // get the same ID.
                    string controlid = controltype + caption.Trim();

                    TableRow row = new TableRow();
                    TableCell cell1 = new TableCell();
                    TableCell cell2 = new TableCell();
                    TableCell cell3 = new TableCell();

                    cell1.Text = caption;

                    string descriptionpath= dr["wuc_description"].ToString();
                    string descriptionscript = dr["wuc_description_image_script"].ToString();
                    string filedescriptionpath = "\"" + descriptionpath + "\"";

                    // Every "@desc" in the row's script is replaced by the description in double
                    // quotes, e.g. description a.png turns show(@desc) into show("a.png"). The
                    // result is rendered as raw cell markup.
                    string finalscript = descriptionscript.Replace("@desc", filedescriptionpath);

                    cell3.Text = finalscript;

                    // DataTable.Select picks the user's stored value for this setting; an empty
                    // result leaves the control at its default.
                    DataRow[] dtrow = dtdetail.Select("wucd_wuc_id=" + wucid);

                    

                    if (controltype.ToLower().Equals("chk"))
                    {
                        CheckBox chk = new CheckBox();
                        chk.ID = controlid;
                        cell2.Controls.Add(chk);
                        if (dtrow.Length>0)
                        {
                            // Only the stored text "0" leaves the box unchecked; any other stored
                            // value checks it.
                            bool boolcheck = (dtrow[0]["wucd_value"].ToString()=="0")? false : true;
                            chk.Checked = boolcheck;
                        }
                    }
                    else if (controltype.ToLower().Equals("txt"))
                    {
                        TextBox txt = new TextBox();
                        txt.ID = controlid;
                        txt.Attributes.Add("class", "form-control");
                        cell2.Controls.Add(txt);
                        if (dtrow.Length>0)
                        {
                            txt.Text = dtrow[0]["wucd_value"].ToString();
                        }
                    }
                    else if (controltype.ToLower().Equals("ddl"))
                    {
                        DropDownList ddl = new DropDownList();
                        ddl.ID = controlid;
                        ddl.Attributes.Add("class", "form-control");
                        cell2.Controls.Add(ddl);

                        // The row's wuc_control_script is run as a query to fill the list: its
                        // first column gives item values and its second the shown text.
                        DataTable ddldata = QueryExecuteObject.dataTable(dr["wuc_control_script"].ToString());
                        if (ddldata.Rows.Count > 0)
                        {
                            ddl.DataSource = ddldata;
                            ddl.DataValueField = ddldata.Columns[0].ToString();
                            ddl.DataTextField = ddldata.Columns[1].ToString();
                            ddl.DataBind();
                        }
                        if (dtrow.Length>0)
                        {
                            // The stored value is selected only when the list contains it, so a
                            // stale value leaves the first item selected.
                            ListItem selitem = ddl.Items.FindByValue(dtrow[0]["wucd_value"].ToString());
                            if (selitem != null)
                            {
                                ddl.SelectedValue = selitem.Value;
                            }
                        }
                    }
                    row.Cells.Add(cell1);
                    row.Cells.Add(cell2);
                    row.Cells.Add(cell3);                    
                    tbl.Rows.Add(row);

                    tbl.Attributes.Add("class", "table table-bordered");
                    cell1.Attributes.Add("style", "width:50%;font-weight:bold");
                    cell2.Attributes.Add("style", "width:40%");
                    cell3.Attributes.Add("style", "width:10%;font-weight:bold;text-align:center;");
                }
                ph.Controls.Add(tbl);
            }

        }
        catch(Exception e)
        {
            Log.writeLog(e);            
        }
    }


    private void GridViewFreezeHeader(GridView gv)
    {
        if (gv.Rows.Count > 0)
        {
            gv.UseAccessibleHeader = true;
            gv.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
    }
    public void save_click(object sender, EventArgs e)
    {
        try
        {
            List<string> _list = new List<string>();
            string qr = "select wuc_id,wuc_caption,wuc_value,wuc_control_type,wuc_control_script,wuc_affect_detail_table from wo_user_configuration where wuc_panel='U' and wuc_type='C' and wuc_active=1";
                
            DataTable dtable = QueryExecuteObject.dataTable(qr);
            // The whole save depends on the first row's wuc_affect_detail_table flag. bool.Parse
            // accepts only text like True or False, so other text throws, is logged, and nothing
            // is saved.
            if (dtable.Rows.Count > 0 && bool.Parse(dtable.Rows[0]["wuc_affect_detail_table"].ToString()))
            {
                string userid = Session["UserID"].ToString().Replace("'", "''");
                string qrdetail = "select wucd_wuc_id,wucd_user_id,wucd_value from wo_user_configuration_detail where wucd_user_id='" + userid + "'";
                DataTable dtdetail = QueryExecuteObject.dataTable(qrdetail);

                foreach (DataRow dr in dtable.Rows)
                {
                    string qrchk = string.Empty;
                    string value = string.Empty;
                    string controltype = dr["wuc_control_type"].ToString();
                    string caption = dr["wuc_caption"].ToString();
                    string controlid = controltype + caption.Trim();
                    string wucid = dr["wuc_id"].ToString();

                    DataRow[] dtrow = dtdetail.Select("wucd_wuc_id=" + wucid);

                    if (controltype.ToLower().Equals("chk"))
                    {
                        // A missing control, e.g. after a caption changed since the form was
                        // built, makes the cast result null and throws. Since the commit comes
                        // after the loop, nothing is written.
                        bool status = (ph.FindControl(controlid) as CheckBox).Checked;
                        // Check boxes are stored as "0" or "1", matching what GridLoad reads back.
                        value = (status == false) ? "0" : "1";
                    }
                    else if (controltype.ToLower().Equals("txt"))
                    {
                        value = (ph.FindControl(controlid) as TextBox).Text;
                    }
                    else if (controltype.ToLower().Equals("ddl"))
                    {
                        value = (ph.FindControl(controlid) as DropDownList).SelectedValue;
                    }

                    // A null value becomes empty, and single quotes are doubled before the value
                    // goes into a quoted SQL literal.
                    value = (value ?? string.Empty).Replace("'", "''");
                                        
                    // An existing detail row for this setting and user is updated; otherwise a new
                    // one is inserted.
                    qrchk =(dtrow.Length>0)?"Update wo_user_configuration_detail set wucd_value='"+value+"' where wucd_wuc_id="+wucid+" and  wucd_user_id='"+userid+"'":
                        "insert into wo_user_configuration_detail(wucd_wuc_id,wucd_value,wucd_user_id)values("+wucid+",'"+value+"','"+userid+"')";

                    _list.Add(qrchk);

                }
                // All statements go to BeginCommit together, in one call, after every control has
                // been read.
                QueryExecuteObject.BeginCommit(_list);
                GridLoad();
                // Asks the page to run the client function showmessage() once this response loads.
                ScriptManager.RegisterStartupScript(this, this.GetType(), "message", "showmessage();", true);
            }
        }
        catch(Exception ex)
        {
            Log.writeLog(ex);            
        }
    }
}
