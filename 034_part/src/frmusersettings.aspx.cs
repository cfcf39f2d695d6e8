/*
 * Builds a per-user settings form at runtime from the configuration rows whose panel is 'U' and
 * type is 'C', and writes the user's choices back to the detail table. GridLoad reads those rows
 * and the current user's stored values. It then adds a two-column table to the placeholder ph,
 * with a check box, text box or drop-down list for each row, and gives each control an ID made
 * from the control type plus the trimmed caption. save_click reads the same configuration rows and
 * finds each control again by that ID. It turns each value into an insert or an update, runs them
 * as one batch through BeginCommit, and then rebuilds the form. Page_Load rebuilds the controls on
 * every request, postbacks included, so they exist when save_click runs and ASP.NET can load their
 * posted values into them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using GarreDor.Common;

public partial class frmusersettings : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, not only the first, so the dynamic controls are recreated before
        // save_click looks them up by ID.
        GridLoad();
    }
    #region Procefures

    private void GridLoad()
    {
        try
        {
            // Clearing first stops the second call from save_click from adding another table with
            // the same control IDs.
            ph.Controls.Clear();
            string qry = "select wuc_id,wuc_caption,wuc_value,wuc_control_type,wuc_control_script,wuc_affect_detail_table from wo_user_configuration where wuc_panel='U' and wuc_type='C'";
            DataTable dtDefaultValue = QueryExecuteObject.dataTable(qry);

            long userid;
            // A UserID in session that is not a whole number ends the build with no form shown; a
            // missing UserID throws and the exception is logged below.
            if (!long.TryParse(Session["UserID"].ToString(), out userid))
            {
                return;
            }
            // Loaded once and then filtered in memory for each configuration row below, instead of
            // one query per setting.
            string qryuserdetail = "select wucd_wuc_id,wucd_user_id,wucd_value from wo_user_configuration_detail where wucd_user_id=" + userid;
            DataTable dtUserDetail = QueryExecuteObject.dataTable(qryuserdetail);

            if (dtDefaultValue.Rows.Count > 0)
            {
                Table tbl = new Table();
                tbl.ID = "tbluser";
                foreach (DataRow dr in dtDefaultValue.Rows)
                {
                    string controltype = dr["wuc_control_type"].ToString();
                    string id = dr["wuc_id"].ToString();
                    string caption = dr["wuc_caption"].ToString();
                    // This ID must match the one save_click rebuilds; e.g. type 'chk' and caption
                    // 'Alerts ' give 'chkAlerts'.
                    string controlid = controltype + caption.Trim();
                    TableRow row = new TableRow();
                    TableCell cell1 = new TableCell();
                    TableCell cell2 = new TableCell();
                    cell1.Text = caption;
                    // Holds the user's saved value for this setting, if there is one; when the
                    // array is empty the control keeps its default state.
                    DataRow[] detRow = dtUserDetail.Select("wucd_wuc_id=" + id);
                    if (controltype.ToLower().Equals("chk"))
                    {
                        CheckBox ck = new CheckBox();
                        ck.ID = controlid;
                        cell2.Controls.Add(ck);
                        if (detRow.Length > 0)
                        {
                            // Any stored value other than exactly "0" checks the box, so "1" and
                            // any other text both mean checked.
                            bool chckvalue = (detRow[0]["wucd_value"].ToString() == "0" ? false : true);
                            ck.Checked = chckvalue;
                        }
                    }
                    else if (controltype.ToLower().Equals("txt"))
                    {
                        TextBox txt = new TextBox();
                        txt.ID = controlid;
                        txt.Attributes.Add("class", "form-control");
                        cell2.Controls.Add(txt);
                        if (detRow.Length > 0)
                        {
                            txt.Text = detRow[0]["wucd_value"].ToString();
                        }
                    }
                    else if (controltype.ToLower().Equals("ddl"))
                    {
                        DropDownList ddl = new DropDownList();
                        ddl.ID = controlid;
                        ddl.Attributes.Add("class", "form-control");
                        cell2.Controls.Add(ddl);
                        // The row's own SQL supplies the list items; its first column becomes the
                        // item value and its second the text shown.
                        DataTable dt = QueryExecuteObject.dataTable(dr["wuc_control_script"].ToString());
                        if (dt.Rows.Count > 0)
                        {
                            ddl.DataSource = dt;
                            ddl.DataValueField = dt.Columns[0].ToString();
                            ddl.DataTextField = dt.Columns[1].ToString();
                            ddl.DataBind();
                        }
                        if (detRow.Length > 0)
                        {
                            // A saved value that is no longer among the items is ignored, and the
                            // list keeps its default first item.
                            ListItem selectedItem = ddl.Items.FindByValue(detRow[0]["wucd_value"].ToString());
                            if (selectedItem != null)
                            {
                                ddl.SelectedValue = selectedItem.Value;
                            }
                        }
                    }
                    row.Cells.Add(cell1);
                    row.Cells.Add(cell2);
                    tbl.Rows.Add(row);
                    tbl.Attributes.Add("class", "table table-bordered");
                    cell1.Attributes.Add("style", "width:50%;font-weight:bold");
                    cell2.Attributes.Add("style", "width:50%");
                }
                // The table is only added when at least one configuration row exists; otherwise
                // the placeholder stays empty.
                ph.Controls.Add(tbl);
            }

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    /// <summary>
    /// Puts the header row in a thead section so client-side scripts can keep it fixed; grids with
    /// no rows are skipped.
    /// </summary>
    private void GridViewFreezeHeader(GridView gv)
    {
        if (gv.Rows.Count > 0)
        {
            gv.UseAccessibleHeader = true;
            gv.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
    }
    #endregion
    /// <summary>
    /// Saves the current control values for every configuration row, redraws the form and then
    /// calls the page's showmessage script.
    /// </summary>
    public void save_click(object sender, EventArgs e)
    {
        try
        {
            List<string> detqry = new List<string>();
            string qry = "select wuc_id,wuc_caption,wuc_value,wuc_control_type,wuc_control_script,wuc_affect_detail_table from wo_user_configuration where wuc_panel='U' and wuc_type='C'";
            DataTable dtDefaultValue = QueryExecuteObject.dataTable(qry);

            // The whole save depends on the first configuration row's wuc_affect_detail_table
            // flag; bool.Parse accepts only true/false text, and anything else throws and is
            // logged.
            if (dtDefaultValue.Rows.Count > 0 && bool.Parse(dtDefaultValue.Rows[0]["wuc_affect_detail_table"].ToString()))
            {
                long userid;
                if (!long.TryParse(Session["UserID"].ToString(), out userid))
                {
                    return;
                }

                string qryuserdetail = "select wucd_wuc_id,wucd_user_id,wucd_value from wo_user_configuration_detail where wucd_user_id=" + userid;
                DataTable dtUserDetail = QueryExecuteObject.dataTable(qryuserdetail);

                foreach (DataRow dr in dtDefaultValue.Rows)
                {
                    string detqrybase = string.Empty;
                    string qryvalue = string.Empty;
                    string controltype = dr["wuc_control_type"].ToString();
                    string caption = dr["wuc_caption"].ToString();
                    string controlid = controltype + caption.Trim();
                    string id = dr["wuc_id"].ToString();
                    // Whether an existing detail row is found decides between update and insert
                    // below.
                    DataRow[] detRow = dtUserDetail.Select("wucd_wuc_id=" + id);
                    if (controltype.ToLower().Equals("chk"))
                    {
                        // Relies on GridLoad having created a control with this exact ID earlier
                        // in the request; if none exists, the cast gives null, the access throws
                        // and the whole save stops.
                        bool chckvalue = (ph.FindControl(controlid) as CheckBox).Checked;
                        // Stored as "1" or "0", the same form GridLoad reads back.
                        qryvalue = (chckvalue == false ? "0" : "1");
                    }
                    else if (controltype.ToLower().Equals("txt"))
                    {
                        qryvalue = (ph.FindControl(controlid) as TextBox).Text;
                    }
                    else if (controltype.ToLower().Equals("ddl"))
                    {
                        qryvalue = (ph.FindControl(controlid) as DropDownList).SelectedValue;
                    }

                    // Doubling single quotes keeps the value inside one SQL string literal, e.g.
                    // O'Neil becomes 'O''Neil'; an unknown control type leaves the value as ''.
                    string sqlvalue = "'" + qryvalue.Replace("'", "''") + "'";

                    // e.g. id 7, user 42 and value '1' with no saved row give an insert of
                    // (7,'1',42); when a saved row exists, only that row's value is updated.
                    detqrybase = (detRow.Length <= 0 ? "insert into wo_user_configuration_detail(wucd_wuc_id,wucd_value,wucd_user_id)values(" + id + "," + sqlvalue + "," + userid + ")" :
                                            "Update wo_user_configuration_detail set wucd_value=" + sqlvalue + " where wucd_wuc_id=" + id + " and  wucd_user_id=" + userid);

                    detqry.Add(detqrybase);
                }
                // All statements are handed over together after the loop, so none are sent if
                // reading any control throws first.
                QueryExecuteObject.BeginCommit(detqry);
                // Rebuilds the form so the controls show the values that were just saved.
                this.GridLoad();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "message", "showmessage();", true);
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
}
