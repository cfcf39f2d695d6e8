/*
 * Maintains web order accounts in weborder_users through a grid and a modal popup. The grid lists
 * every row. Edit and Add New fill the popup and record the target id in hfuserid, where "0" means
 * a new account and a positive id means an update. Save validates, builds one insert or update,
 * commits it and redirects to reload the page, while Delete only sets wa_active to 0. Clear resets
 * hfuserid to an empty string, so every path that opens the popup must set it again before Save
 * parses it.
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
using System.Drawing;
using System.Text;
public class frmadminuser : System.Web.UI.Page
{
    protected LinkButton lnkaddnew;
    protected HiddenField hfuserid;
    protected UpdatePanel upaddnew;
    protected LinkButton lnkEdit;
    protected LinkButton lnkDelete;
    protected GridView gvuserinfogrid;
    protected Button btndummy;
    protected AjaxControlToolkit.ModalPopupExtender mpuserinfo;
    protected HtmlButton mpclose;
    protected TextBox txtwebusername;
    protected TextBox txtwebuserpassword;
    protected CheckBox chkwebuseractive;
    protected LinkButton lnksave;
    protected UpdatePanel upview;
    protected Panel pnluserDetails;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Applied on every request, postbacks included, not only when the grid is bound.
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
            string qr = "select * from weborder_users";
            DataTable dtable = QueryExecuteObject.dataTable(qr);
            gvuserinfogrid.DataSource = dtable;
            gvuserinfogrid.DataBind();
            // The first grid row never shows a Delete link. With an empty table, Rows[0] throws,
            // and the catch logs it.
            GridViewRow row = gvuserinfogrid.Rows[0];
            LinkButton lnkdel = row.FindControl("lnkDelete") as LinkButton;
            lnkdel.Visible = false;
            GridViewFreezeHeader(gvuserinfogrid);
        }
        catch(Exception e)
        {
            Log.writeLog(e);            
        }
    }
    private void GridViewFreezeHeader(GridView gv)
    {
        try
        {
            // HeaderRow is only touched when data rows exist; this moves the header row into a
            // thead element with th cells.
            if (gv.Rows.Count > 0)
            {
                gv.UseAccessibleHeader = true;
                gv.HeaderRow.TableSection = TableRowSection.TableHeader;
            }
        }
        catch(Exception e)
        {
            Log.writeLog(e);            
        }
    }
    private void textboxfocus(TextBox _txt)
    {
        _txt.Focus();
        _txt.Attributes.Add("onfocus", "this.select()");
    }
    public void Edit_click(object sender, EventArgs e)
    {
        try
        {
            Clear();
            // CommandArgument is pipe separated: item 0 is the id, 1 the user name, 3 whether the
            // name may be edited and 4 the active flag. Items 3 and 4 must parse as bool, and
            // fewer than five items throw and are logged.
            string[] s = (sender as LinkButton).CommandArgument.ToString().Split('|');
            if (s.Length > 0)
            {
                mpuserinfo.Show();
                hfuserid.Value = s[0].ToString();
                txtwebusername.Text = s[1].ToString();
                txtwebuserpassword.Text = "";
                // Both the text and the value attribute are blanked so no stored password reaches
                // the page; leaving the box empty on save keeps the stored one.
                txtwebuserpassword.Attributes.Add("value", "");
                chkwebuseractive.Checked = bool.Parse(s[4].ToString());

                // Account id 1 cannot have its active flag changed from this popup.
                if (hfuserid.Value.Equals("1"))
                {
                    chkwebuseractive.Enabled = false;
                }

                if (bool.Parse(s[3].ToString()))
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
        catch (Exception ex)
        {
            Log.writeLog(ex);            
        }

    }
    public void Delete_click(object sender, EventArgs e)
    {
        try
        {
            // A non-numeric argument throws and is logged; ids of 0 or below are ignored.
            int userid =int.Parse((sender as LinkButton).CommandArgument.ToString());
            if (userid > 0)
            {
                // Rows are never removed; the account is only marked inactive and the grid is
                // rebound.
                string qr = "update weborder_users set wa_active=0 where wa_id=" + userid;
                QueryExecuteObject.BeginCommit(new List<string> { qr });
                Userinfo_Load();
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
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
        catch(Exception ex)
        {
            Log.writeLog(ex);            
        }
    }
    public void Save_click(object sender, EventArgs e)
    {
        if (Validation())
        {
            int userid = int.Parse(hfuserid.Value);
            try
            {
                List<string> _list = new List<string>();
                // A new account needs a password, while an existing one may keep its old password
                // when the box is empty.
                if (txtwebusername.Text.Length > 0 && (txtwebuserpassword.Text.Length > 0 || userid > 0))
                {
                    string password = CryptoGraphy.EncryptText(txtwebuserpassword.Text.Trim()).Replace("'", "''");
                    string username = txtwebusername.Text.Trim().Replace("'", "''");
                    // The bool is written as its text, "True" or "False", and the password column
                    // is set only when a new password was typed.
                    string updqr = "Update weborder_users set wa_user='" + username + "'" + (txtwebuserpassword.Text.Trim().Length > 0 ? ",wa_password='" + password + "'" : "") + ",wa_active='" + chkwebuseractive.Checked + "',wa_modified_date='" + DateTime.Now + "' Where wa_id=" + userid;
                    // The new id is one more than the current maximum, e.g. 8 when the highest is
                    // 7, or 1 in an empty table; new accounts get wa_allow_edit 1.
                    string insqr = "insert into weborder_users(wa_id,wa_user,wa_password,wa_active,wa_allow_edit,wa_created_date,wa_modified_date)" +
                                   "values((select isnull(max(wa_id),0)+1 from weborder_users),'" + username + "','" + password + "','" + chkwebuseractive.Checked + "','1',getdate(),getdate())";
                    string qr = userid == 0 ? insqr : updqr;
                    _list.Add(qr);
                    QueryExecuteObject.BeginCommit(_list);
                    Clear();
                    // Redirecting reloads the page from scratch, closing the popup and showing the
                    // refreshed grid.
                    Response.Redirect("frmadminuser.aspx");
                }
            }
            catch (Exception ex)
            {
                Log.writeLog(ex);
            }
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
            StringBuilder strmessage = new StringBuilder();
            txtwebusername.BorderColor = txtwebuserpassword.BorderColor = ColorTranslator.FromHtml("#555");

            if (txtwebusername.Text.Length == 0 || txtwebusername.Text == "")
            {
                txtwebusername.BorderColor = Color.Red;
                strmessage.AppendLine("Username Is Empty");
            }
            // The password is required only when hfuserid is "0", that is, when adding an account.
            if ((txtwebuserpassword.Text.Length == 0 || txtwebuserpassword.Text == "") && hfuserid.Value == "0")
            {
                txtwebuserpassword.BorderColor = Color.Red;
                strmessage.AppendLine("Password Is Empty");
            }

            if (strmessage.Length > 0)
            {
                return false;
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
        }
        // An exception during the checks is logged and counts as valid.
        return true;
    }
    public void mpclose_click(object sender, EventArgs e)
    {
        mpuserinfo.Hide();
        Response.Redirect("frmadminuser.aspx");
    }
}
