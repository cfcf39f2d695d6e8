/*
 * Builds a per-user settings form from the active wo_user_configuration rows and saves it back to
 * wo_user_configuration_detail for Session["UserID"]. GridLoad runs on every request, including
 * postbacks, and creates one checkbox, text box or drop-down per configuration row inside the
 * placeholder ph. It fills each control from the user's stored value when one exists. save_click
 * finds those same controls by ID, reads their values, and writes one update or insert statement
 * per row. The control ID rule (control type plus trimmed caption) must stay the same in both
 * methods, or FindControl returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;


public partial class frmusersettings : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // GridLoad runs on postbacks too, so the dynamic controls exist again with the same IDs
        // before save_click reads their posted values.
        GridLoad();
    }

    private void GridLoad()
    {
        try
        {
            // Clearing first means a second call, as after a save, replaces the table instead of
            // adding a duplicate one.
            ph.Controls.Clear();

            string qry = "select wuc_id,wuc_caption,wuc_value,wuc_control_type,wuc_control_script,wuc_affect_detail_table,wuc_description,wuc_description_image_script from wo_user_configuration where wuc_panel='U' and wuc_type='C' and wuc_active=1";
            DataTable dtDefaultValue = QueryExecuteObject.dataTable(qry);

            // Loads all of this user's stored values at once; each configuration row then looks up
            // its own value in memory rather than querying again.
            string qryuserdetail = "select wucd_wuc_id,wucd_user_id,wucd_value from wo_user_configuration_detail where wucd_user_id=" + Session["UserID"].ToString();
            DataTable dtUserDetail = QueryExecuteObject.dataTable(qryuserdetail);

            if (dtDefaultValue.Rows.Count > 0)
            {
                Table tbl = new Table();
                tbl.ID = "tbluser";

                foreach (DataRow row in dtDefaultValue.Rows)
                {
                    string type = row["wuc_control_type"].ToString();
                    string id = row["wuc_id"].ToString();
                    string caption = row["wuc_caption"].ToString();
                    // For example, type "chk" with caption " Notify " gives the ID "chkNotify";
                    // save_click derives the same ID to find the control.
                    string control_id = type + caption.Trim();

                    TableRow tr = new TableRow();
                    TableCell tdcap = new TableCell();
                    TableCell tdcon = new TableCell();
                    TableCell tdnote = new TableCell();

                    tdcap.Text = caption;
                    string auto_text=row["wuc_description"].ToString();
                    string tooltip_img_script=row["wuc_description_image_script"].ToString();
                    string auto_text1="\"" + auto_text + "\"";
                    // The description is wrapped in double quotes and substituted for the "@desc"
                    // placeholder in the stored markup, which becomes the text of the third cell.
                    string img_script =tooltip_img_script.Replace("@desc",auto_text1);
                    
                    tdnote.Text=img_script;

                   // DataTable.Select filters the user rows in memory; an empty result means the
                   // user has no stored value and the control keeps its default.
                   DataRow[] dr= dtUserDetail.Select("wucd_wuc_id=" + id);

                    // A control type other than chk, txt or ddl gets no control, only its caption
                    // and note cells.
                    if (type.ToLower().Equals("chk"))
                    {
                        CheckBox chk = new CheckBox();
                        chk.ID = control_id;
                        tdcon.Controls.Add(chk);

                        if (dr.Length > 0)
                        {
                            // Only the exact string "0" leaves the box unchecked; any other stored
                            // value, such as "1" or "yes", checks it.
                            chk.Checked = dr[0]["wucd_value"].ToString() == "0" ? false : true;
                        }

                    }
                    else if (type.ToLower().Equals("txt"))
                    {
                        TextBox txt = new TextBox();
                        txt.ID = control_id;
                        txt.Attributes.Add("class", "form-control");
                        tdcon.Controls.Add(txt);
                        if (dr.Length > 0)
                        {
                            txt.Text = dr[0]["wucd_value"].ToString();
                        }
                    }
                    else if (type.ToLower().Equals("ddl"))
                    {
                        DropDownList ddl = new DropDownList();
                        ddl.ID = control_id;
                        ddl.Attributes.Add("class", "form-control");
                        tdcon.Controls.Add(ddl);

                        // The row's wuc_control_script is itself run as a query; its first column
                        // supplies option values and its second the displayed text.
                        var dt = QueryExecuteObject.dataTable(row["wuc_control_script"].ToString());
                        if (dt.Rows.Count > 0)
                        {
                            ddl.DataSource = dt;
                            ddl.DataValueField = dt.Columns[0].ToString();
                            ddl.DataTextField = dt.Columns[1].ToString();
                            ddl.DataBind();
                        }

                        if (dr.Length > 0)
                        {
                            // If the stored value is no longer among the options, FindByValue
                            // returns null and the list keeps its default selection.
                            ListItem item = ddl.Items.FindByValue(dr[0]["wucd_value"].ToString());
                            if (item != null)
                            {
                                ddl.SelectedValue = item.Value;
                            }
                        }

                    }
                    tr.Cells.Add(tdcap);
                    tr.Cells.Add(tdcon);
                    tr.Cells.Add(tdnote);


                    tbl.Rows.Add(tr);

                    // These attributes are set again on each pass, so they apply to whichever rows
                    // have been added.
                    tbl.Attributes.Add("class", "table table-bordered");
                    tdcap.Attributes.Add("style", "width:50%;font-weight:bold");
                    tdcon.Attributes.Add("style", "width:40%");
                    tdnote.Attributes.Add("style", "width:10%;font-weight:bold;text-align:center;");
                }
                ph.Controls.Add(tbl);
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    private void GridViewFreezeHeader(GridView gv)
    {
        // With no rows, HeaderRow is not used, so an empty grid is left unchanged.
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
            var getqueryList = new List<string>();
            string qry = "select wuc_id,wuc_caption,wuc_value,wuc_control_type,wuc_control_script,wuc_affect_detail_table from wo_user_configuration where wuc_panel='U' and wuc_type='C' and wuc_active=1";
            DataTable dtDefaultValue = QueryExecuteObject.dataTable(qry);

            // The save only runs when the first configuration row's wuc_affect_detail_table parses
            // as true. A value other than "True" or "False" makes bool.Parse throw, and the catch
            // below logs it.
            if (dtDefaultValue.Rows.Count > 0 && bool.Parse(dtDefaultValue.Rows[0]["wuc_affect_detail_table"].ToString()) == true)
            {

                string qryuserdetail = "select wucd_wuc_id,wucd_user_id,wucd_value from wo_user_configuration_detail where wucd_user_id=" + Session["UserID"].ToString();
                DataTable dtUserDetail = QueryExecuteObject.dataTable(qryuserdetail);

                foreach (DataRow row in dtDefaultValue.Rows)
                {
                    string query = string.Empty;
                    string value = string.Empty;
                    string type = row["wuc_control_type"].ToString();
                    string caption = row["wuc_caption"].ToString();
                    string control_id = type + caption.Trim();
                    string id = row["wuc_id"].ToString();

                    DataRow[] dr = dtUserDetail.Select("wucd_wuc_id=" + id);

                    if (type.ToLower().Equals("chk"))
                    {
                        // If the control is not found, the cast yields null and reading Checked
                        // throws; the exception skips BeginCommit, so no statement from this save
                        // runs.
                        bool chk_val = (ph.FindControl(control_id) as CheckBox).Checked;
                        value = chk_val == false ? "0" : "1";
                    }
                    else if (type.ToLower().Equals("txt"))
                    {
                        value = (ph.FindControl(control_id) as TextBox).Text;


                    }
                    else if (type.ToLower().Equals("ddl"))
                    {
                        value = (ph.FindControl(control_id) as DropDownList).SelectedValue;
                    }

                    // Builds a Unicode string literal with single quotes doubled, so O'Neil
                    // becomes N'O''Neil'; a null value becomes N''.
                    string sqlValue = "N'" + (value ?? string.Empty).Replace("'", "''") + "'";

                    // Chooses an update when the user already has a detail row for this
                    // configuration item, otherwise an insert.
                    query = dr.Length > 0 ? "Update wo_user_configuration_detail set wucd_value=" + sqlValue + " where wucd_wuc_id=" + id + " and  wucd_user_id=" + Session["UserID"].ToString() : "insert into wo_user_configuration_detail(wucd_wuc_id,wucd_value,wucd_user_id)values(" + id + "," + sqlValue + "," + Session["UserID"].ToString() + ")";

                    getqueryList.Add(query);

                }

                // All statements are collected first and passed to BeginCommit in one call after
                // the loop.
                QueryExecuteObject.BeginCommit(getqueryList);
                // Rebuilds the form so the controls show the values just saved, then registers a
                // client call to showmessage() for when the response renders.
                GridLoad();
            ScriptManager.RegisterStartupScript(this, this.GetType(), "message", "showmessage();", true);

            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

}
