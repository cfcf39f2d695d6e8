/*
 * Builds an editable settings grid from database rows and writes the edited values back. The
 * query-string tag picks the row set and the panel code: menu maps to UM, adminmenu to AM, lov to
 * the list-of-values table, and anything else to C. MenuSettingsLoad rebuilds the grid on every
 * request, including postbacks, so save_click can find each generated control by the same ID and
 * read its posted value. For AM, values are kept per user, chosen in ddluserid, in a detail table
 * rather than in the shared configuration rows.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Text;

public class frmadminmenusettings : System.Web.UI.Page
{
    /// <summary>
    /// Controls declared in the page markup, which ASP.NET binds to these fields by ID; ph is the
    /// container that receives the generated settings table.
    /// </summary>
    protected HtmlGenericControl bname;
    protected DropDownList ddluserid;
    protected TextBox txtsearch;
    protected PlaceHolder ph;
    protected Button btnsave;
    protected Button btnclose;
    protected UpdatePanel up;
    protected HtmlButton Button1;
    protected Button btnalert;
    protected AjaxControlToolkit.ModalPopupExtender mpalert;
    protected Label lblalertcontent;
    protected Panel pnlalert;
    protected UpdatePanel upalert;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a signed-in admin user the request is sent to the login page, and any exception
        // from the redirect is only logged.
        if(Session["adminpaneluserid"] == null)
        {
        try {
         Response.Redirect("login.aspx");
        } catch (Exception ex) {
                        Log.writeLog(ex);
        }
        }
        string _page = Request.QueryString["tag"];
        // The user list is filled only on the first GET of the admin menu page, before the grid is
        // built, so the first build sees ddluserid with its placeholder item selected; on
        // postbacks the list comes back from view state.
        if (!IsPostBack && _page.ToLower().Equals("adminmenu"))
        {
            adminuserload();
            this.ddluserid.Visible = true;
        }
        // Runs on postbacks too, so the dynamic controls exist again under the same IDs before
        // click handlers read them.
        MenuSettingsLoad(_page);
    }
    /// <summary>
    /// Clears the placeholder and builds a table with a serial number, a caption, an editor control
    /// and, for panel C only, a description cell for each row the query returns; any exception is
    /// logged and leaves whatever was built so far.
    /// </summary>
    private void MenuSettingsLoad(string _page)
    {
        try
        {
            this.ph.Controls.Clear();
            string _panel = string.Empty;
           
            switch (_page.ToLower())
            {
                case "menu":
                    _panel = "UM";
                    break;
                case "adminmenu":
                    _panel = "AM";
                    break;
                case "lov":
                    _panel = "lov";
                    break;
                default:
                    _panel = "C";
                    break;
            }
            
            // Heading text follows the same tag mapping as the panel code, with Configuration
            // Settings for any unrecognised tag.
            this.bname.InnerHtml = _page.ToLower().Equals("menu") ? "&nbsp; Menu Settings" : _page.ToLower().Equals("lov") ? "&nbsp; LOV Settings" : _page.ToLower().Equals("adminmenu") ? "&nbsp; Admin Menu Settings" : "&nbsp; Configuration Settings";
            
            //Load
            string query = "select wuc_id,wuc_caption," +
                "wuc_value,wuc_control_type,wuc_control_script,wuc_affect_detail_table," +
                "wuc_description,wuc_description_image_script " +
                "from wo_user_configuration where wuc_panel='A' and wuc_type='" + _panel + "'";
            // A CRM login sees inactive rows as well; any other login type adds the active filter.
            query = Session["Logintype"].ToString().ToLower().Equals("crm")?query:query + " and wuc_active=1";
            string _LOVquery = "select wlfd_id,wlfd_name,wlfd_active from web_lov_framework_detail where wlfd_always_hiden=0 and wlfd_base_column=0 order by wlfd_array_index";
            // Per-user values are loaded only when a real user is picked; the placeholder has
            // value 0. The join replaces each setting's value with that user's stored value, or 0
            // when it is null.
            if (_panel.Equals("AM") && ddluserid.Items.Count > 0 && ddluserid.SelectedItem.Value != "0")
            {
                query = "select wuc.wuc_id,wuc.wuc_caption,wuc.wuc_control_type,isnull( wucd.wucd_value,0) as wuc_value from " +
                "wo_user_configuration wuc " +
               "inner join wo_user_configuration_detail wucd on wuc.wuc_id=wucd.wucd_wuc_id " +
              "where wuc.wuc_type='AM' and wuc.wuc_active=1 and wucd.wucd_user_id=" + SelectedUserId();
                DataTable datacheck = QueryExecuteObject.dataTable(query);
                // A user with no stored detail rows falls back to the shared active AM rows, so
                // the grid shows the default values instead of being empty.
                if (datacheck.Rows.Count == 0)
                {
                    query = "select wuc_id,wuc_caption,wuc_value," +
                   "wuc_control_type,wuc_control_script,wuc_affect_detail_table " +
                   "from wo_user_configuration where wuc_panel='A' and wuc_type='" + _panel + "' and wuc_active=1";
                }
            }
            string _querys = _page.ToLower().Equals("lov") ? _LOVquery : query;
            DataTable dt = QueryExecuteObject.dataTable(_querys);
            StringBuilder menusid = new StringBuilder();
            
            if (dt.Rows.Count > 0)
            {
                Table tbl = new Table();
                tbl.ID = "tblmenusettings";
                int _serialno = 1;
                
                // Each editor's ID is the control type joined to the trimmed caption, for example
                // chk plus Orders gives chkOrders; save_click rebuilds the same key from the same
                // row to find it.
                foreach (DataRow dr in dt.Rows)
                {
                    string controltype = string.Empty;
                    string id = string.Empty;
                    string caption = string.Empty;
                    string value = string.Empty;
                    string key = string.Empty;                    
                    if (!_page.ToLower().Equals("lov")) {
                     controltype = dr["wuc_control_type"].ToString();
                     id = dr["wuc_id"].ToString();
                     caption = dr["wuc_caption"].ToString();
                     value = dr["wuc_value"].ToString();
                    } else {
                        // LOV rows carry no control type, so each one is shown as a checkbox bound
                        // to its active flag.
                        controltype = "chk";
                        id = dr["wlfd_id"].ToString();
                        caption = dr["wlfd_name"].ToString();
                        value = dr["wlfd_active"].ToString();
                    }                    
                    key = controltype + caption.Trim();
                    TableRow row = new TableRow();
                    TableCell tcsno = new TableCell();
                    TableCell tccap = new TableCell(); ;
                    TableCell tcval = new TableCell();
                    tcsno.Text = _serialno.ToString();
                    tccap.Text = caption;
                    
                    if (controltype.ToLower().Equals("chk"))
                    {
                        CheckBox chk = new CheckBox();
                        chk.ID = key;
                        tcval.Controls.Add(chk);
                        // Only 0 or a case-insensitive false gives an unchecked box; 1, True or an
                        // empty value all give a checked box.
                        bool chkvalue = value == "0" || value.ToLower().Equals("false") ? false : true;
                        chk.Checked = chkvalue;
                    }
                    else if (controltype.ToLower().Equals("txt"))
                    {
                        TextBox txt = new TextBox();
                        txt.ID = key;
                        txt.Attributes.Add("class", "form-control");
                        tcval.Controls.Add(txt);
                        txt.Text = value;
                    }
                    else if (controltype.ToLower().Equals("tym"))
                    {
                        TextBox txt = new TextBox();
                        txt.ID = key;
                        txt.Attributes.Add("type", "Time");
                        txt.Attributes.Add("class", "form-control");
                        tcval.Controls.Add(txt);
                        txt.Text = value;
                    }
                    else if (controltype.ToLower().Equals("ddl"))
                    {
                        DropDownList ddl = new DropDownList();
                        ddl.ID = key;
                        ddl.Attributes.Add("class", "form-control");
                        tcval.Controls.Add(ddl);
                        // The row's own control script is run as a query; its first column becomes
                        // the item value and its second the display text, in that order.
                        DataTable datafill = QueryExecuteObject.dataTable(dr["wuc_control_script"].ToString());
                        if (datafill.Rows.Count > 0)
                        {
                            ddl.DataSource = datafill;
                            ddl.DataValueField = datafill.Columns[0].ToString();
                            ddl.DataTextField = datafill.Columns[1].ToString(); ;
                            ddl.DataBind();
                        }
                        
                        // The stored value is selected only if it matches an item; otherwise the
                        // list keeps its first item selected.
                        ListItem selecteditem = ddl.Items.FindByValue(value);
                        if (selecteditem != null)
                        {
                            ddl.SelectedValue = selecteditem.Value;
                        }
                    }
                    
                    row.Cells.Add(tcsno);
                    row.Cells.Add(tccap);
                    row.Cells.Add(tcval);
                    // Panel C gets a fourth cell, so the widths 2, 48, 45 and 5 percent add up to
                    // 100; other panels use 2, 48 and 50.
                    if (_panel.Equals("C"))
                    {
                        TableCell tcdescimagelabel = new TableCell();
                        string desctext = dr["wuc_description"].ToString();
                        string descimagescr = dr["wuc_description_image_script"].ToString();
                        string desscwithtex = "\"" + desctext + "\"";
                        // The description is wrapped in double quotes and put in place of @desc in
                        // the image script; for description Shows tax and script <img
                        // title=@desc>, the cell text becomes <img title="Shows tax">, which the
                        // cell renders as HTML.
                        string desctext1 = descimagescr.Replace("@desc", desscwithtex);
                        tcdescimagelabel.Text = desctext1;                        
                        tccap.Attributes.Add("style", "width:48%;font-weight:bold");
                        tcval.Attributes.Add("style", "width:45%");
                        tcsno.Attributes.Add("style", "width:2%;color:blue;font-weight:bold;");
                        tcdescimagelabel.Attributes.Add("style", "width:5%;font-weight:bold;text-align:center;");
                        row.Cells.Add(tcdescimagelabel);                        
                    }
                    else
                    {
                        tccap.Attributes.Add("style", "width:48%;font-weight:bold");
                        tcval.Attributes.Add("style", "width:50%");
                        tcsno.Attributes.Add("style", "width:2%;color:blue;font-weight:bold;");
                    }
                    tbl.Rows.Add(row);
                    tbl.Attributes.Add("class", "table table-bordered");
                    _serialno = _serialno + 1;
                }
                this.ph.Controls.Add(tbl);
            }

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    /// <summary>
    /// Rebuilds the statement list from the same row query the grid used, reads each generated
    /// control and hands all statements to BeginCommit in one call; a message script is registered
    /// after that call, or after skipping it when no rows came back.
    /// </summary>
    public void save_click(object sender, System.EventArgs e)
    {
        try
        {
            string _panel = string.Empty;
            string _page = Request.QueryString["tag"];
            // There is no lov case here, so lov falls to panel C; the LOV query and LOV update are
            // still chosen from the tag further down.
            switch (_page.ToLower())
            {
                case "menu":
                    _panel = "UM";
                    break;
                case "adminmenu":
                    _panel = "AM";
                    break;
                    
                default:
                    _panel = "C";
                    break;
            }
            List<string> query = new List<string>();
            // For AM, the user's existing detail rows are deleted first so the inserts that follow
            // replace them instead of adding duplicates.
            if (_panel.Equals("AM")) {
                string deletequery = "Delete from wo_user_configuration_detail where " +
                              "wucd_user_id=" + SelectedUserId() + " and wucd_type='AM'";
                query.Add(deletequery);
            }
            string querys = "select wuc_id,wuc_caption," +
                "wuc_value,wuc_control_type,wuc_control_script,wuc_affect_detail_table " +
                "from wo_user_configuration where wuc_panel='A' and wuc_type='" + _panel + "'";
            // Uses the same CRM rule as the load so the rows read here match the controls that
            // were built.
            querys = Session["Logintype"].ToString().ToLower().Equals("crm")?querys:querys + "  and wuc_active=1";
            string _LOVquerys = "select wlfd_id,wlfd_name,wlfd_active from web_lov_framework_detail where wlfd_always_hiden=0 and wlfd_base_column=0 order by wlfd_array_index";
            string deci = _page.ToLower().Equals("lov") ? _LOVquerys : querys;
            DataTable dt = QueryExecuteObject.dataTable(deci);
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    string query1 = string.Empty;
                    string value = string.Empty;
                    string controltype = string.Empty;
                    string id = string.Empty;
                    string caption = string.Empty;
                    string origcaption = string.Empty;
                    string key = string.Empty;
                    if (!_page.ToLower().Equals("lov"))
                    {
                        controltype = dr["wuc_control_type"].ToString();
                        id = dr["wuc_id"].ToString();
                        caption = dr["wuc_caption"].ToString();
                        origcaption = dr["wuc_value"].ToString();                        
                    }
                    else
                    {
                        controltype = "chk";
                        id = dr["wlfd_id"].ToString();
                        caption = dr["wlfd_name"].ToString();
                        origcaption = dr["wlfd_active"].ToString();                       
                    }
                    key = controltype + caption.Trim();
                    // Rows without a matching control, for example ones added after the grid was
                    // built, are skipped rather than saved.
                    if (ph.FindControl(key) == null)
                        continue;
                    if (controltype.ToLower().Equals("chk"))
                    {
                        bool selected = ((CheckBox)ph.FindControl(key)).Checked;
                        // Checkboxes are saved as 1 or 0.
                        value = selected == false ? "0" : "1";
                    }
                    else if (controltype.ToLower().Equals("txt"))
                    {
                        // Apostrophes are stripped from free text, so it's is saved as its; time
                        // values keep theirs.
                        value = ((TextBox)ph.FindControl(key)).Text.Replace("'", "");
                    }
                    else if (controltype.ToLower().Equals("tym"))
                    {
                        value = ((TextBox)ph.FindControl(key)).Text;
                    }
                    else if (controltype.ToLower().Equals("ddl"))
                    {
                        value = ((DropDownList)ph.FindControl(key)).SelectedValue;
                    }
                    
                    // Any remaining single quotes are doubled for the SQL literal, so O'Brien
                    // becomes O''Brien.
                    string sqlvalue = value.Replace("'", "''");
                    
                    if (_panel.Equals("AM")) {
                        // bool.Parse accepts only true or false text; any other value throws, the
                        // outer catch logs it, and nothing is committed. Only rows flagged this
                        // way get a detail row for the user.
                        if (dt.Columns.Contains("wuc_affect_detail_table") && bool.Parse(dr["wuc_affect_detail_table"].ToString()))
                        {
                            string insertquery = "insert into  wo_user_configuration_detail" +
                                "(wucd_wuc_id,wucd_user_id,wucd_value,wucd_type,wucd_created_date,wucd_modified_date)" +
                                "values(" + dr["wuc_id"].ToString() + "," + SelectedUserId() + ",'" + sqlvalue + "','" + _panel + "',getdate(),getdate())";
                            query.Add(insertquery);
                        }
                    }
                    else
                    {
                        // Both statements are built for every row, but only the one matching the
                        // tag is queued, keyed by the row id.
                        string lovupdate = "update web_lov_framework_detail set  wlfd_active='" + sqlvalue + "' where wlfd_id=" + id;
                        string updatequeryvalue = "update wo_user_configuration set wuc_value='" + sqlvalue + "' where  wuc_id= " + id;
                        string updatequery = _page.ToLower().Equals("lov") ? lovupdate : updatequeryvalue;
                        query.Add(updatequery);
                    }
                    
                }
                // The delete, if any, comes first in the list, then the inserts or updates in row
                // order.
                QueryExecuteObject.BeginCommit(query);
            }
            ScriptManager.RegisterStartupScript(this, this.GetType(), "message", "showmessage()", true);
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    /// <summary>
    /// Redirecting with the same tag reloads the page as a fresh GET, so the grid is rebuilt from
    /// the stored values and the user list is filled again.
    /// </summary>
    public void modalclose_click(object sender, System.EventArgs e)
    {
        string tag = Request.QueryString["tag"];
        Response.Redirect("frmadminmenusettings.aspx?tag="+ tag);
    }
    public void close_click(object sender, System.EventArgs e)
    {
        Response.Redirect("admindefault.aspx");
    }
    /// <summary>
    /// The placeholder value 0 does not trigger a rebuild; Page_Load has already rebuilt the grid
    /// once on this postback, and this builds it again for the newly chosen user.
    /// </summary>
    public void ddluserid_selectedindexchanged(object sender, System.EventArgs e)
    {
        if (!ddluserid.SelectedItem.Value.Equals("0")) {
            MenuSettingsLoad(Request.QueryString["tag"]);
        }
    }
    private void adminuserload() {
       try {
         // Lists active users except the one with id 1, with the placeholder inserted at index 0
         // and value 0 so that loads and saves can tell when no user is chosen.
         string query = "select wa_id,wa_user from weborder_users where wa_active=1 and wa_id not in(1)";
        DataTable dt = QueryExecuteObject.dataTable(query);
        if (dt.Rows.Count > 0) {
            ddluserid.DataSource = dt;
            ddluserid.DataTextField = "wa_user";
            ddluserid.DataValueField = "wa_id";
            ddluserid.DataBind();
            ddluserid.Items.Insert(0, new ListItem("-- Select Users --", "0"));
        }
        } catch (Exception ex) {
           Log.writeLog(ex);
        }
    }
    /// <summary>
    /// Returns the selected user value only if it parses as a long, so 42 stays 42 and any
    /// non-numeric value becomes 0; the result is concatenated directly into SQL text.
    /// </summary>
    private string SelectedUserId()
    {
        long userid;
        return long.TryParse(ddluserid.SelectedItem.Value, out userid) ? userid.ToString() : "0";
    }
    /// <summary>
    /// Joins the returned setting ids with commas, so rows 3 and 7 give 3,7; if the query throws,
    /// the exception is logged and an empty string is returned.
    /// </summary>
    private string GetMenuIds() {
        string selectedids = string.Empty;
        try
        {
            string query = "select wucd_wuc_id from wo_user_configuration_detail where wucd_type='AM' and ad wuc_active=1 " +
                           "wucd_user_id=" + SelectedUserId();
            DataTable dt = QueryExecuteObject.dataTable(query);
            selectedids = string.Join(",", dt.AsEnumerable().Select(s => s.Field<int>("wucd_wuc_id").ToString()).ToArray());

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
        return selectedids;
    }
}
