/*
 * Builds an editable settings table from configuration rows and writes the edited values back.
 * Page_Load reads the "tag" query value, fills the user list on the first admin-menu request, and
 * rebuilds the table on every request so that posted values can be read back. save_click runs the
 * same select again and finds each control by the ID built the same way, which is control type
 * plus trimmed caption. It then hands all resulting statements to BeginCommit as one ordered list.
 * The tag chooses the row set: "menu", "adminmenu", "lov", or anything else for configuration. For
 * admin menus, the user chosen in ddluserid switches both reading and writing to that user's
 * detail rows.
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

public partial class frmadminmenusettings : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // A request without an admin session id is sent to the login page, and any exception the
        // redirect raises is logged.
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
        // The tag drives the row set, the heading text and the save logic, so it is read again in
        // every handler rather than stored.
        string _page = Request.QueryString["tag"];
        // The user list is filled only on the first request for the admin-menu tag.
        if (!IsPostBack &&_page.ToLower().Equals("adminmenu"))
        {
            adminuserload();
            ddluserid.Visible = true;
        }
        
        // The table is rebuilt on postbacks too, because dynamically added controls must exist
        // again in this request before save_click can find them with FindControl and read their
        // posted values.
        MenuSettingsLoad(_page);
    }
    #region Load
    //menusettings load
    private void MenuSettingsLoad(string _page)
    {
        try
        {
            // Clearing the placeholder lets a second call in the same request, from
            // ddluserid_selectedindexchanged, replace the table instead of adding a second one
            // with the same control IDs.
            ph.Controls.Clear();

            string configtype = string.Empty;
            // Maps the tag to the wuc_type code: "menu" gives UM, "adminmenu" gives AM, "lov"
            // gives lov, and any other tag gives C.
            switch (_page.ToLower())
            {
                case "menu":
                    configtype = "UM";
                    break;
                case "adminmenu":
                    configtype = "AM";
                    break;
                case "lov":
                    configtype = "lov";
                    break;
                default:
                    configtype = "C";
                    break;
            }

            bname.InnerHtml = _page.ToLower().Equals("menu") ? "&nbsp; Menu Settings" : 
                              _page.ToLower().Equals("lov")? "&nbsp; LOV Settings":
                              _page.ToLower().Equals("adminmenu") ? "&nbsp; Admin Menu Settings" : "&nbsp; Configuration Settings";
                                
            
            string strselect = "select wuc_id,wuc_caption,wuc_value,wuc_control_type,wuc_control_script,wuc_affect_detail_table,wuc_description,wuc_description_image_script from wo_user_configuration where wuc_panel='A' and wuc_type='"+configtype+"'";
            
             // Inactive rows are included only when the session login type is "crm"; every other
             // login type sees rows with wuc_active=1 only.
             strselect =Session["Logintype"].ToString().ToLower().Equals("crm")?strselect:strselect +
                " and wuc_active=1";

            //filter for adminmenu userwise
            string strselectLOV = "select wlfd_id,wlfd_name,wlfd_active from web_lov_framework_detail where wlfd_always_hiden=0" +
                                    " and wlfd_base_column=0 order by wlfd_array_index";
            
            // When an admin-menu user other than the "0" placeholder is chosen, values come from
            // that user's detail rows, and isnull turns a missing detail value into 0.
            if (configtype.Equals("AM") && ddluserid.Items.Count > 0 && ddluserid.SelectedItem.Value != "0")
            {
                strselect = "select wuc.wuc_id,wuc.wuc_caption,wuc.wuc_control_type,isnull( wucd.wucd_value,0) as wuc_value from wo_user_configuration wuc inner join wo_user_configuration_detail wucd"+
                                " on wuc.wuc_id=wucd.wucd_wuc_id where wuc.wuc_type='AM' and wuc.wuc_active=1 and wucd.wucd_user_id="+ddluserid.SelectedItem.Value;
                // This query runs only to see whether the user has any detail rows. With none, the
                // select falls back to the active AM rows, so wo_user_configuration's default
                // values are shown instead.
                DataTable dt = QueryExecuteObject.dataTable(strselect);

                if (dt.Rows.Count == 0)
                {
                    strselect = "select wuc_id,wuc_caption,wuc_value,wuc_control_type,wuc_control_script,wuc_affect_detail_table from wo_user_configuration where wuc_panel='A' and wuc_type='" + configtype + "' and wuc_active=1";
                }
            }



            

            // The LOV tag always uses the web_lov_framework_detail query, whatever strselect holds
            // at this point.
            string menuselect = _page.ToLower().Equals("lov") ? strselectLOV : strselect;

            DataTable dt1  = QueryExecuteObject.dataTable(menuselect);

            StringBuilder menu = new StringBuilder();

            if (dt1.Rows.Count > 0)
            {
                Table menutbl = new Table();
                menutbl.ID = "tblmenusettings";

                // tblid is the 1-based row number shown in the first cell of each row.
                int tblid = 1;

                foreach (DataRow dr in dt1.Rows)
                {
                    string phtype = string.Empty;
                    string phvalue = string.Empty;
                    string menuname = string.Empty;
                    string menuvalue = string.Empty;
                    string phid = string.Empty;
                    // LOV rows have no control-type column, so they are always rendered as
                    // checkboxes, with wlfd_active as the checked value.
                    if (!_page.ToLower().Equals("lov"))
                    {
                        phtype = dr["wuc_control_type"].ToString();
                        phvalue = dr["wuc_id"].ToString();
                        menuname = dr["wuc_caption"].ToString();
                        menuvalue = dr["wuc_value"].ToString();
                    }
                    else
                    {
                        phtype = "chk";
                        phvalue = dr["wlfd_id"].ToString();
                        menuname = dr["wlfd_name"].ToString();
                        menuvalue = dr["wlfd_active"].ToString();
                    }
                    // The control ID joins type and trimmed caption, so "chk" and " Orders " give
                    // "chkOrders". save_click rebuilds this exact string to find the control, so
                    // both places must build it the same way, and two rows with the same type and
                    // caption would share one ID.
                    phid = phtype + menuname.Trim();
                   

                    TableRow tr = new TableRow();
                    TableCell tc = new TableCell();
                    TableCell tcc = new TableCell();
                    TableCell tccnt = new TableCell();

                    tccnt.Text = tblid.ToString();
                    tc.Text = menuname;
                   
                    //checkbox
                    if (phtype.ToLower().Equals("chk"))
                    {
                        CheckBox chk = new CheckBox();
                        chk.ID = phid;
                        tcc.Controls.Add(chk);
                        // Only "0" or "false" in any case unchecks the box; "1", "True" and even
                        // an empty value leave it checked.
                        bool e = (menuvalue == "0" || menuvalue.ToLower().Equals("false")) ? false : true;
                        chk.Checked = e;
                    }
                    //textbox
                    else if (phtype.ToLower().Equals("txt"))
                    {
                        TextBox txt = new TextBox();
                        txt.ID = phid;
                        txt.Attributes.Add("class","form-control");
                        tcc.Controls.Add(txt);
                        txt.Text = menuvalue;
                    }
                    //timeinput box
                    else if (phtype.ToLower().Equals("tym"))
                    {
                        TextBox txt = new TextBox();
                        txt.ID = phid;
                        // A "tym" row is a text box given the HTML type "Time", so the browser
                        // offers a time input while the value is still stored and saved as text.
                        txt.Attributes.Add("type", "Time");
                        txt.Attributes.Add("class", "form-control");
                        tcc.Controls.Add(txt);
                        txt.Text = menuvalue;
                    }
                    // drop down
                    else if (phtype.ToLower().Equals("ddl"))
                    {
                        DropDownList ddl = new DropDownList();
                        ddl.ID = phid;
                        ddl.Attributes.Add("class", "form-control");
                        tcc.Controls.Add(ddl);
                        // For a dropdown, wuc_control_script holds a query whose first column
                        // supplies the item values and whose second supplies the shown text.
                        DataTable tdt = QueryExecuteObject.dataTable(dr["wuc_control_script"].ToString());

                        if (tdt.Rows.Count > 0)
                        {
                            ddl.DataSource = tdt;
                            ddl.DataValueField = tdt.Columns[0].ToString();
                            ddl.DataTextField = tdt.Columns[1].ToString();
                            ddl.DataBind();
                        }
                        // The stored value is selected only if one of the items has it; otherwise
                        // the first bound item stays selected.
                        if (ddl.Items.FindByValue(menuvalue) != null)
                            ddl.SelectedValue = menuvalue;
                    }

                    tr.Cells.Add(tccnt);
                    tr.Cells.Add(tc);
                    tr.Cells.Add(tcc);

                    // Only configuration rows (type C) get a fourth description cell, and the
                    // other three cells are narrowed to leave room for it.
                    if (configtype.Equals("C"))
                    {
                        TableCell tcdesc = new TableCell();

                        string description = dr["wuc_description"].ToString();
                        string descriptionImagescript = dr["wuc_description_image_script"].ToString();

                        string strtootip = '"' + description + '"';

                        // The description, wrapped in double quotes, replaces every "@desc" in the
                        // row's image script, and the result is written as raw cell HTML. For
                        // example, a description of Limit with a script containing title=@desc
                        // gives title="Limit".
                        string imgstr = descriptionImagescript.ToString().Replace("@desc", strtootip);

                        tcdesc.Text = imgstr;

                        tc.Attributes.Add("style", "width:48%;font-weight:bold");
                        tcc.Attributes.Add("style", "width:45%");
                        tccnt.Attributes.Add("style", "width:2%;color:blue;font-weight:bold;");
                        tcdesc.Attributes.Add("style", "width:5%;font-weight:bold;text-align:center;");

                        tr.Cells.Add(tcdesc);
                    }
                    else
                    {
                        tc.Attributes.Add("style", "width:48%;font-weight:bold");
                        tcc.Attributes.Add("style", "width:50%");
                        tccnt.Attributes.Add("style", "width:2%;color:blue;font-weight:bold;");
                    }

                    menutbl.Rows.Add(tr);
                    menutbl.Attributes.Add("class", "table table-bordered");

                    tblid++;
                }
                // The table joins the placeholder only after every row is built, so an exception
                // in any row leaves the placeholder empty once the catch logs it.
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
        try
        {
            string configtype = string.Empty;
            // The tag is mapped again here. "lov" has no case of its own and takes the default C,
            // which only affects the AM test below, so LOV rows still reach the update branch.
            string _page = Request.QueryString["tag"];

            switch (_page.ToLower())
            {
                case "menu":
                    configtype = "UM";
                    break;
                case "adminmenu":
                    configtype = "AM";
                    break;
                default:
                    configtype = "C";
                    break;
            }

            string delquery = string.Empty;
            // For admin menus, the chosen user's existing AM detail rows are deleted, and the
            // inserts built below replace them.
            if (configtype.Equals("AM"))
            {
                delquery = "Delete from wo_user_configuration_detail where wucd_user_id=" + this.ddluserid.SelectedItem.Value + " and wucd_type='AM'";
            
            }


            List<string> sqllst = new List<string>(); 


            // This select matches the one used to build the table (same panel, type and active
            // filter), so each row points at a control made in this request. It also always
            // carries wuc_affect_detail_table for the AM check.
            string strselect = "select wuc_id,wuc_caption,wuc_value,wuc_control_type,wuc_control_script,wuc_affect_detail_table from wo_user_configuration where wuc_panel='A' and wuc_type='"+ configtype +"'";
                                 strselect=Session["Logintype"].ToString().ToLower().Equals("crm")?strselect:strselect+"  and wuc_active=1";

            string strselectLOV = "select wlfd_id,wlfd_name,wlfd_active from web_lov_framework_detail where wlfd_always_hiden=0" +
                                    " and wlfd_base_column=0 order by wlfd_array_index";

            string menuselect = _page.ToLower().Equals("lov") ? strselectLOV : strselect;

            DataTable dt = QueryExecuteObject.dataTable(menuselect);

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {

                    string caption = string.Empty;
                    string value = string.Empty;
                    string controltype = string.Empty;
                    string valueId = string.Empty;
                    string phid = string.Empty; 
                    string maincaption = string.Empty;
                    string dropdownvalue = string.Empty;

                    if (!_page.ToLower().Equals("lov"))
                    {
                        controltype = dr["wuc_control_type"].ToString();
                        valueId = dr["wuc_id"].ToString();
                        maincaption = dr["wuc_caption"].ToString();
                    }
                    else
                    {
                        controltype = "chk";
                        valueId = dr["wlfd_id"].ToString();
                        maincaption = dr["wlfd_name"].ToString();
                    }

                    phid = controltype + maincaption.Trim();

                    // A row whose control was not built in this request is skipped instead of
                    // being saved with an empty value.
                    if (ph.FindControl(phid) == null)
                        continue;

                    if (controltype.ToLower().Equals("chk"))
                    {

                        Boolean ischecked = (ph.FindControl(phid) as CheckBox).Checked;
                        // A checkbox is saved as "1" when checked and "0" when not.
                        value = !ischecked ? "0" : "1";
                    }
                    else if (controltype.ToLower().Equals("txt"))
                    {
                        // Single quotes are removed before the text is placed in the SQL string,
                        // so O'Brien is saved as OBrien.
                        value = (ph.FindControl(phid) as TextBox).Text.Replace("'", "");

                    }
                    else if (controltype.ToLower().Equals("tym"))
                    {
                        value = (ph.FindControl(phid) as TextBox).Text.Replace("'", "");

                    }
                    else if (controltype.ToLower().Equals("ddl"))
                    {
                        value = (ph.FindControl(phid) as DropDownList).SelectedValue;

                    }
                    

                    if (configtype.Equals("AM"))
                    {
                        // For admin menus, a detail row for the chosen user is queued only when
                        // the row's wuc_affect_detail_table text parses as true.
                        if ( dt.Columns.Contains("wuc_affect_detail_table") && bool.Parse(dr["wuc_affect_detail_table"].ToString()))
                        {
                            String str = "insert into  wo_user_configuration_detail(wucd_wuc_id,wucd_user_id,wucd_value,wucd_type,wucd_created_date,wucd_modified_date)" +
                                        "values(" + dr["wuc_id"].ToString() + "," + ddluserid.SelectedItem.Value + ",'" + value + "','" + configtype + "',getdate(),getdate())";
                            sqllst.Add(str);
                        }
                    }
                    else
                    {


                        // For other pages, values are updated in place: LOV rows set wlfd_active
                        // and the rest set wuc_value, each keyed by the row's id.
                        string strupdate
                    = "update web_lov_framework_detail set " +
                        " wlfd_active='" + value + "' where wlfd_id=" + valueId;

                        string strupdate1 = "update wo_user_configuration set wuc_value='" + value + "' where  wuc_id= " + valueId;


                        string updatenew = _page.ToLower().Equals("lov") ? strupdate : strupdate1;

                        sqllst.Add(updatenew);

                    }
                }

                // The delete is put at the front of the list so it runs before the inserts that
                // replace the user's rows.
                if (delquery.Length > 0)
                    sqllst.Insert(0, delquery);
                // BeginCommit receives every statement in list order.
                QueryExecuteObject.BeginCommit(sqllst);
            }
            // The confirmation script is registered whenever no exception occurs, even when the
            // select returned no rows.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "message", "showmessage()", true);
      
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);

        }
    }
    // Pop up message close click
    public void modalclose_click(object sender, EventArgs e)
    {
        string _page = Request.QueryString["tag"];

        
        // Redirecting with the same tag starts a fresh GET, so the table and user list are rebuilt
        // from the saved data.
        Response.Redirect("frmadminmenusettings.aspx?tag="+_page);
    }

    // Close button Click
    public void close_click(object sender, EventArgs e)
    {
        Response.Redirect("admindefault.aspx");
    }

    public void ddluserid_selectedindexchanged(object sender, EventArgs e)
    {
        // Choosing the "0" placeholder leaves the table built in Page_Load. A real user triggers a
        // second load, which clears that table and shows this user's values.
        if (ddluserid.SelectedItem.Value != "0")
        {
            MenuSettingsLoad(Request.QueryString["tag"]);
        }
    }
    #endregion
    #region User Config
    //admin user
    private void adminuserload()
    {
        try
        {
            // Every active user except id 1 is listed, with a "-- Select Users --" item of value
            // "0" inserted at index 0. With no users the list stays empty, and MenuSettingsLoad's
            // item-count check then keeps the default rows.
            string strselect = "select wa_id,wa_user from weborder_users where wa_active=1 and wa_id not in(1)"; 

            DataTable dt=QueryExecuteObject.dataTable(strselect);

            if (dt.Rows.Count > 0)
            {
                ddluserid.DataSource = dt;
                ddluserid.DataTextField = "wa_user";
                ddluserid.DataValueField = "wa_id";
                ddluserid.DataBind();
                ddluserid.Items.Insert(0, new ListItem("-- Select Users --", "0"));
            }

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    #endregion

    #region Dispose
    private string GetMenuIds()
    {
        string str = string.Empty;
        try
        {
            string strselect = "select wucd_wuc_id from wo_user_configuration_detail where wucd_type='AM' and ad wuc_active=1 wucd_user_id=" + ddluserid.SelectedItem.Value;

            DataTable dt = QueryExecuteObject.dataTable(strselect);
            
            str = String.Join(",", (from s in dt.AsEnumerable() select s.Field<int>("wucd_wuc_id").ToString()).ToArray());
        
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
        return str;
    }
    #endregion
}
