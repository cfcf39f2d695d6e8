/*
 * Shows the admin menu settings held in wo_user_configuration (panel A, type UM) as a numbered
 * table of checkboxes, text boxes or drop-down lists, and writes edited values back. Page_Load
 * rebuilds the table on every request, postbacks included, so save_click can find each control
 * again by an ID made from the row's control type and trimmed caption. save_click reruns the same
 * query, reads each control in row order and passes all update statements to BeginCommit in a
 * single call. modalclose_click reloads the page so the stored values are shown again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class frmadminmenusettings : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on postbacks too, because the dynamic controls must exist with the same IDs
        // before the click handlers run, so that ASP.NET can load their posted values into them.
        MenuSettingsLoad();
       
    }


    private void MenuSettingsLoad()
    {
        try
        {
            ph.Controls.Clear();
            string qry = "select wuc_id,wuc_caption,wuc_value,wuc_control_type,wuc_control_script,wuc_affect_detail_table from wo_user_configuration where wuc_panel='A' and wuc_type='UM'";
            DataTable dt = QueryExecuteObject.dataTable(qry);

            if (dt.Rows.Count > 0)
            {
                Table tbl = new Table();
                tbl.ID = "tblmenusettings";
                int row = 1;
                foreach (DataRow dr in dt.Rows)
                {

                    string controlType = dr["wuc_control_type"].ToString();
                    string loadValue = dr["wuc_caption"].ToString();
                    string valu = dr["wuc_value"].ToString();
                    // For example, type chk and caption " Show Orders " give the ID chkShow
                    // Orders. save_click builds the same string, so each pair of type and caption
                    // must be unique.
                    string controlId = controlType + loadValue.Trim();
                    TableRow tr = new TableRow();
                    TableCell tc = new TableCell();
                    TableCell tc1 = new TableCell();
                    TableCell tcSerial = new TableCell();
                    tcSerial.Text = row.ToString();
                    tc.Text = loadValue;

                    if (controlType.ToLower().Equals("chk"))
                    {
                        CheckBox chk = new CheckBox();
                        chk.ID = controlId;
                        tc1.Controls.Add(chk);
                        // Only the stored text 0 leaves the box unchecked; any other value, an
                        // empty one included, checks it.
                        bool status = valu == "0" ? false : true;
                        chk.Checked = status;
                    }
                    else if (controlType.ToLower().Equals("txt"))
                    {
                        TextBox txt = new TextBox();
                        txt.ID = controlId;
                        txt.Attributes.Add("class", "form-control");
                        tc1.Controls.Add(txt);
                        txt.Text = valu;
                    }
                    else if (controlType.ToLower().Equals("ddl"))
                    {
                        DropDownList ddl = new DropDownList();
                        ddl.ID = controlId;
                        ddl.Attributes.Add("class", "form-control");
                        tc1.Controls.Add(ddl);
                        // The row's own wuc_control_script is run as a query: its first column
                        // gives each item's value and its second the shown text.
                        DataTable dt1 = QueryExecuteObject.dataTable(dr["wuc_control_script"].ToString());
                        if (dt1.Rows.Count > 0)
                        {
                            ddl.DataSource = dt1;
                            ddl.DataValueField = dt1.Columns[0].ToString();
                            ddl.DataTextField = dt1.Columns[1].ToString();
                            ddl.DataBind();
                        }
                        // When the stored value is not among the items, the list keeps its default
                        // first item, and that item's value is what a later save writes back.
                        ListItem selectedItem = ddl.Items.FindByValue(valu);
                        if (selectedItem != null)
                        {
                            ddl.SelectedValue = selectedItem.Value;
                        }
                    }

                    tr.Cells.Add(tcSerial);
                    tr.Cells.Add(tc);
                    tr.Cells.Add(tc1);
                    tbl.Rows.Add(tr);
                    tbl.Attributes.Add("class", "table table-bordered");
                    tc.Attributes.Add("style", "width:50%;font-weight:bold");
                    tc1.Attributes.Add("style", "width:50%");
                    tcSerial.Attributes.Add("style", "width:2%;color:blue;font-weight:bold;");
                    row++;
                }
                ph.Controls.Add(tbl);
            }
        }
        catch (Exception er)
        {
            Log.writeLog(er);
        }
    }
    public void save_click(object sender, System.EventArgs e)
    {
        try
        {
            List<string> updateqry = new List<string>();
            string qry = "select wuc_id,wuc_caption,wuc_value,wuc_control_type,wuc_control_script,wuc_affect_detail_table from wo_user_configuration where wuc_panel='A' and wuc_type='UM'";
            DataTable dt = QueryExecuteObject.dataTable(qry);
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    string sql = string.Empty;
                    string value = string.Empty;
                    string controlType = dr["wuc_control_type"].ToString();
                    string loadValue = dr["wuc_caption"].ToString();
                    string controlId = controlType + loadValue.Trim();
                    string sno = dr["wuc_id"].ToString();

                    if (controlType.ToLower().Equals("chk"))
                    {
                        // If the control is not found, the as cast yields null and reading it
                        // throws. The catch logs this, and nothing is committed, since BeginCommit
                        // is called only after the loop.
                        bool status = (ph.FindControl(controlId) as CheckBox).Checked;
                        value = status == false ? "0" : "1";
                    }
                    else if (controlType.ToLower().Equals("txt"))
                    {
                        value = (ph.FindControl(controlId) as TextBox).Text;
                    }
                    else if (controlType.ToLower().Equals("ddl"))
                    {
                        value = (ph.FindControl(controlId) as DropDownList).SelectedValue;
                    }
                    // A row whose type is none of chk, txt or ddl keeps the empty value, so its
                    // wuc_value is written as an empty string.
                    sql = "update wo_user_configuration set wuc_value='" + (value ?? string.Empty).Replace("'", "''") + "' where " + " wuc_id= " + sno + "";
                    updateqry.Add(sql);
                }
                // Every statement is handed over at once, only after every control has been read.
                QueryExecuteObject.BeginCommit(updateqry);
            }
        }
        catch (Exception er)
        {
            Log.writeLog(er);
        }

        // This sits after the try block, so showmessage() runs in the browser whether the save
        // went through or its exception was logged.
        ScriptManager.RegisterStartupScript(this, this.GetType(), "message", "showmessage()", true);
    }
    public void modalclose_click(object sender, EventArgs e)
    {
        // Redirecting to the same page makes a fresh GET, so the controls show the stored values
        // rather than the posted ones.
        Response.Redirect("frmadminmenusettings.aspx");
    }
}
