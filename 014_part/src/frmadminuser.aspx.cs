/*
 * Manages web order user accounts through a grid and a modal popup. On first load every
 * weborder_users row is bound and the first row's delete link is hidden. Edit fills the popup from
 * a pipe-separated CommandArgument, and Addnew opens it empty with hfuserid set to "0". Save uses
 * that hidden id to choose between an insert and an update, and Delete only clears wa_active.
 * Clear runs before each popup opens so that earlier values and a disabled username box do not
 * carry over.
 */
using System;
using GarreDor.Utilities;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Web.Security;
using System.Web.UI.HtmlControls;


public partial class frmadminuser : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, including postbacks, so the header stays in thead after view
        // state rebuilds the grid.
        GridViewFreezeHeader(gvuserinfogrid);
        if (!IsPostBack)
        {
            Userinfo_Load();
        }
    }
    private void Userinfo_Load()
    {
        try
        {
           
            string strSql = "select * from weborder_users" ;
            DataTable dt = QueryExecuteObject.dataTable(strSql);
            gvuserinfogrid.DataSource = dt;
            gvuserinfogrid.DataBind();
            //disablebuttondelete
            GridViewRow row = gvuserinfogrid.Rows[0];
            (row.FindControl("lnkDelete") as LinkButton).Visible = false;
            GridViewFreezeHeader(gvuserinfogrid);
        }
        catch (Exception exp) { Log.writeLog(exp); }
    }  
    private void GridViewFreezeHeader(GridView gv)
    {
        try
        {
            if (gv.Rows.Count > 0)
            {
                gv.UseAccessibleHeader = true;
                gv.HeaderRow.TableSection = TableRowSection.TableHeader;
            }
        }
        catch (Exception err) { Log.writeLog(err); }
    }
    private void textboxfocus(TextBox _txt)
    {
        _txt.Focus();
        // The onfocus handler selects the box's text, so typing replaces the current value.
        _txt.Attributes.Add("onfocus", "this.select()");
    }
    public void Edit_click(object sender, EventArgs e)
    {
        try
        {
            Clear();
            // Fields are read by position: 0 is the id, 1 the user name, 3 the name-edit flag and
            // 4 the active flag. Split always returns at least one element, so the length check
            // passes, and a shorter argument throws when indexed.
            string[] values = (sender as LinkButton).CommandArgument.ToString().Split('|');
            if (values.Length > 0)
            {        
                mpuserinfo.Show();
                hfuserid.Value = values[0].ToString();
                txtwebusername.Text = values[1].ToString();
                txtwebuserpassword.Text = "";
                // Clearing the value attribute keeps an earlier password from being rendered back
                // into the box.
                txtwebuserpassword.Attributes.Add("value", "");
                chkwebuseractive.Checked = Boolean.Parse(values[4].ToString());
                // Only the active checkbox is locked here; the name and password stay editable for
                // that user.
                if (hfuserid.Value.Equals("1"))  // for super user cant edit
                {
                    chkwebuseractive.Enabled = false;
                }
                // When values[3] is false the name box is locked and focus moves to the password.
                if (Boolean.Parse(values[3].ToString()))
                {
                    textboxfocus(txtwebusername);
                }
                else
                {
                    txtwebusername.Enabled = false;
                    textboxfocus(txtwebuserpassword);
                }

                GridViewFreezeHeader(gvuserinfogrid);
            }
        }
        catch (Exception exp) { Log.writeLog(exp); }
    }   
    public void Delete_click(object sender, EventArgs e)
    {
        try
        {
            // A non-numeric argument makes int.Parse throw, and the error is logged; ids of 0 or
            // less do nothing.
            int userid = int.Parse((sender as LinkButton).CommandArgument.ToString());
            if (userid > 0)
            {

               // The row is kept and only marked inactive, then the grid is reloaded.
               string strsql = "update weborder_users set wa_active=0 where wa_id=" + userid;
               QueryExecuteObject.BeginCommit(new List<string> { strsql });
               Userinfo_Load();
            }
        }
        catch (Exception exp) { Log.writeLog(exp); }
    }
    public void Addnew_click(object sender, EventArgs e)
    {
        try
        {
            Clear();
            hfuserid.Value = "0";
            txtwebusername.Focus();
            mpuserinfo.Show();
        }
        catch (Exception ex) { Log.writeLog(ex); }
    }
    public void Save_click(object sender, EventArgs e)
    {
        if (Validation())
        {
            // hfuserid holds "0" for a new user and the row id when editing. An empty value makes
            // int.Parse throw here, outside the try.
            int webuserid = int.Parse(hfuserid.Value);
            try
            {
                List<string> list = new List<string>();
               // A new user needs a password, while an existing user may leave the password blank.
               if (txtwebusername.Text.Length > 0 && (txtwebuserpassword.Text.Length > 0 || webuserid > 0))
                    {
                        // update
                        string strPwdEncrypt = CryptoGraphy.EncryptText(txtwebuserpassword.Text.Trim());
                        // The password column is set only when a new password was typed, so a
                        // blank box keeps the stored one. Apostrophes in the name are doubled so
                        // they stay inside the quoted literal.
                        string strsql = "Update weborder_users set wa_user='" + txtwebusername.Text.Trim().Replace("'", "''") + "'" + (txtwebuserpassword.Text.Trim().Length > 0 ? ",wa_password='" + strPwdEncrypt + "'" : "") + ",wa_active='" + chkwebuseractive.Checked + "',wa_modified_date='" + DateTime.Now + "' Where wa_id=" + webuserid;
                        //insert
                        string strsqlcheck = "insert into weborder_users(wa_id,wa_user,wa_password,wa_active,wa_allow_edit,wa_created_date,wa_modified_date)values((select isnull(max(wa_id),0)+1 from weborder_users),'" + txtwebusername.Text.Trim().Replace("'", "''") + "','" + strPwdEncrypt + "','" + chkwebuseractive.Checked + "','1',getdate(),getdate())";
                        // An insert takes max(wa_id)+1 as its id, which gives 1 on an empty table,
                        // and always sets wa_allow_edit to '1'.
                        string strsqlcmd = Convert.ToString(webuserid == 0 ? strsqlcheck : strsql);
                        list.Add(strsqlcmd);                     
                        QueryExecuteObject.BeginCommit(list);
                        Clear();
                        // The redirect reloads the page as a fresh GET, which rebinds the grid and
                        // closes the popup.
                        Response.Redirect("frmadminuser.aspx");
                    }
            }
            catch (Exception ex) { Log.writeLog(ex); }
        }
        else
        {
            txtwebusername.Focus(); 
            mpuserinfo.Show();
        }
    }   
    private void Clear()
    {       
        txtwebuserpassword.Text = "";
        txtwebusername.Text = "";
        txtwebuserpassword.Attributes.Add("value", "");
        txtwebusername.Enabled = true;
        chkwebuseractive.Checked = false;
        hfuserid.Value = "";
    }
    private bool Validation()
    {
        try
        {
            StringBuilder result = new StringBuilder();
            // Borders are reset on each call so a field that has since been filled loses its red
            // border.
            txtwebusername.BorderColor = txtwebuserpassword.BorderColor = ColorTranslator.FromHtml("#555");
            // The two checks are the same test, so a name made only of spaces passes.
            if (txtwebusername.Text.Length == 0 || txtwebusername.Text == "")
            {
                txtwebusername.BorderColor = System.Drawing.Color.Red;
                result.AppendLine("Username Is Empty");

            }
            // A password is required only when hfuserid is "0", that is, for a new user.
            if ((txtwebuserpassword.Text.Length == 0 || txtwebuserpassword.Text == "") && hfuserid.Value == "0")
            {
                txtwebuserpassword.BorderColor = System.Drawing.Color.Red;
                result.AppendLine("Password Is Empty");

            }
            if (result.Length > 0)
            { return false; }
        }
        catch (Exception ex) { Log.writeLog(ex); }
        // An exception inside the try is only logged, so control falls through to here and returns
        // true.
        return true;
    }
    public void mpclose_click(object sender, EventArgs e)
    {
        mpuserinfo.Hide();        
        // The redirect discards the popup state and reloads the page from scratch.
        Response.Redirect("frmadminuser.aspx");
    }
}
