/*
 * Lets the user pick a hierarchical list-of-values heading from a combo box, shows that heading's
 * detail rows in a grid, and saves edits to the details together with the heading's active flag.
 * loadHead queries every heading row, binds the combo box, wires the event handlers and calls
 * loadGrid. loadGrid reads the chosen row into _hlsh_id and the status check box, then queries the
 * detail rows into _dt_Detail. saveData reads those two fields when it writes. After a successful
 * save, and on Refresh, loadHead runs again, so the whole chain is rebuilt each time.
 */
using Calleria.Tools.Common;
using GarreDor.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace Calleria.Tools.Config.UI
{
    public class HierarchalLOVSetting
    {
        private DataGridView _dgv_Setting;
        private DataTable _dt_Detail;
        private DataTable _dt_Head;
        private ComboBox _cmb_SettingCaption;
        private Button _but_Save;
        private Button _but_Refresh;
        private CheckBox _chb_Status;

        /// <summary>
        /// Id of the heading whose details are in the grid. loadGrid sets it and saveData sends it
        /// to the stored procedure.
        /// </summary>
        private int _hlsh_id;
        public HierarchalLOVSetting(ComboBox cmb_SettingCaption,
                DataGridView dgv_Setting, 
                Button but_Save,Button but_Refresh,
                CheckBox chb_Status)
        {
            // Runs before loadHead, which needs GlobalVariables.SqlConnectionString for its query.
            GlobalVariables.ReadINI();
            _dgv_Setting = dgv_Setting;
            _cmb_SettingCaption = cmb_SettingCaption;
            _but_Save = but_Save;
            _but_Refresh = but_Refresh;
            _chb_Status=chb_Status;
            loadHead();
        }
        private void loadHead()
        {
            _dt_Head = SQLDT.dataTable("select hlsh_id, hlsh_lovid, hlsh_caption, hlsh_query, hlsh_status "+
                        "from Hierarchal_LOV_Setting_Head",
                        GlobalVariables.SqlConnectionString, 500);

            // Setting DataSource can raise SelectedIndexChanged. On Refresh the handler is already
            // attached, so the flag keeps it from reloading the grid mid-binding. loadGrid is then
            // called once at the end instead.
            _comboboxDataLoading = true;
            _cmb_SettingCaption.DataSource = _dt_Head;
            _cmb_SettingCaption.DisplayMember = "hlsh_caption";
            _cmb_SettingCaption.ValueMember = "hlsh_id";
            _comboboxDataLoading = false;

            // Removing first means repeated loadHead calls (Refresh, after a save) still leave
            // exactly one subscription. Removing a handler that was never added does nothing.
            _but_Save.Click -= new EventHandler(ButtonClick);
            _but_Save.Click += new EventHandler(ButtonClick);
            _but_Refresh.Click -= new EventHandler(ButtonClick);
            _but_Refresh.Click += new EventHandler(ButtonClick);          
            _dgv_Setting.EditingControlShowing -= new DataGridViewEditingControlShowingEventHandler(dgvEditingControlShowing);
            _dgv_Setting.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dgvEditingControlShowing);
            _cmb_SettingCaption.SelectedIndexChanged -=new EventHandler(ComboBox_SelectedIndexChanged);
            _cmb_SettingCaption.SelectedIndexChanged +=new EventHandler(ComboBox_SelectedIndexChanged);
            loadGrid();
        }
        

        /// <summary>
        /// Static, so the flag is shared by every instance of this class.
        /// </summary>
        private static bool _comboboxDataLoading;
        void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(_comboboxDataLoading)
                return;

            loadGrid();
        }
        private void ButtonClick(object sender, EventArgs e)
        {
            // Dispatch is by control Name. The buttons passed in must be named "but_Save" and
            // "but_Refresh", or the click does nothing.
            Button btn = (Button)sender;
            if (btn.Name.Equals("but_Save"))
            {
                saveData();
            }
            else if (btn.Name.Equals("but_Refresh"))
            {
                // Re-queries both headings and details, so unsaved grid edits are dropped.
                loadHead();
            }
        }

        private void dgvEditingControlShowing(object sender,DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses its editing TextBox between cells, so the handler is removed before
            // it is added again.
            TextBox tb = e.Control as TextBox;
            if (tb != null)
            {
                tb.KeyPress -= new KeyPressEventHandler(cellTextBox_KeyPress);
                tb.KeyPress += new KeyPressEventHandler(cellTextBox_KeyPress);
            }
        }
        private void cellTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets only characters that char.IsNumber accepts, plus backspace, reach the cell.
            // Setting Handled drops any other key press.
            if (!char.IsNumber(e.KeyChar))
            {

                if (!e.KeyChar.Equals('\b'))
                {
                    e.Handled = true;
                }
                
            }
      }

        /// <summary>
        /// With an empty head table, SelectedItem is null and the grid is left empty.
        /// </summary>
        private void loadGrid()
        {
            // DataSource must be cleared first, because Rows.Clear throws on a grid that is still
            // bound.
            _dgv_Setting.DataSource = null;
            _dgv_Setting.Rows.Clear();
            _dgv_Setting.Columns.Clear();
            DataRowView dr = (DataRowView)_cmb_SettingCaption.SelectedItem;
            if (dr == null)
                return;
            _hlsh_id = Convert.ToInt32(dr["hlsh_id"].ToString());
            _chb_Status.Checked = false;
            // The box is checked only when the value formats as "True", as a true boolean does.
            // False or DBNull leaves it unchecked.
            if(dr["hlsh_status"].ToString().Equals("True")) 
                _chb_Status.Checked = true;
            // The aliases Name, Order and Active are the column names that the setup below and
            // saveData's sort and checks rely on. The hidden id columns carry the keys that the
            // update needs.
            _dt_Detail = SQLDT.dataTable("select hlsd_caption as [Name], hlsd_fieldname, "+
                        "hlsd_order as [Order], hlsd_status as [Active], hlsd_fielddatatype, "+
                    "hlsd_id, hlsd_hlsh_id "+
                        "from Hierarchal_LOV_Setting_Detail where hlsd_hlsh_id="+_hlsh_id
                        +" order by hlsd_order", GlobalVariables.SqlConnectionString, 500);
            _dgv_Setting.DataSource=_dt_Detail;
            _dgv_Setting.RowHeadersVisible = false;
            _dgv_Setting.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            _dgv_Setting.Columns["Name"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _dgv_Setting.Columns["Name"].ReadOnly = true;
            _dgv_Setting.Columns["Order"].Width = 50;
            _dgv_Setting.Columns["Order"].SortMode = DataGridViewColumnSortMode.Automatic;
            _dgv_Setting.Columns["Active"].Width = 50;
            _dgv_Setting.Columns["hlsd_fieldname"].Visible = false;
            _dgv_Setting.Columns["hlsd_fielddatatype"].Visible = false;
            _dgv_Setting.Columns["hlsd_id"].Visible = false;
            _dgv_Setting.Columns["hlsd_hlsh_id"].Visible = false;
            
        }

        private void saveData()
        {
            try
            {
                string _tempstatus = "";
                // Checks active rows in ascending Order. Example: orders 1, 2, 2 give _tempstatus
                // "1,2" when the second 2 comes, ",1,2," contains ",2," and the save stops. The
                // added commas keep 12 from matching 2.
                foreach (DataRow dr in _dt_Detail.Select("","Order asc"))
                {
                    if (dr["Active"].ToString().Equals("True"))
                    {
                        if (("," + _tempstatus + ",").Contains("," + dr["Order"].ToString() + ","))
                        {
                            MessageBox.Show("Duplicate Order Number Not Allowed", "Calleria Soft", MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                            return;
                        }
                        if(_tempstatus.Length>0)
                            _tempstatus += ",";
                        _tempstatus += dr["Order"].ToString();
                    }
                    else
                    {
                        // Inactive rows are forced to order 0, which marks them changed. This
                        // happens while the loop runs, so rows reset before a duplicate is found
                        // stay reset in the table.
                        dr["Order"] = "0";
                    }
                }
            
            int status=0;
            if (_chb_Status.Checked)
                status = 1;

            SqlConnection sqlcon = SQLConnection.Open(GlobalVariables.SqlConnectionString);
            
            SqlTransaction trans = null;
            // Uses the same column list and aliases as loadGrid, so the commands the builder
            // generates line up with the columns of the change set.
            SqlDataAdapter da = new SqlDataAdapter("select hlsd_caption as [Name], hlsd_fieldname, "+
                    "hlsd_order as [Order], hlsd_status as [Active], hlsd_fielddatatype, "+
                    "hlsd_id, hlsd_hlsh_id "+
                    "from Hierarchal_LOV_Setting_Detail with(nolock)" , sqlcon);
            SqlCommandBuilder cmd = new SqlCommandBuilder(da);
            
                    DataTable dtModified;
                    
                try
                {
                    dtModified = _dt_Detail.GetChanges();
                    if (dtModified != null)
                    {
                        da.Fill(dtModified);
                        // The builder's generated commands take their transaction from
                        // SelectCommand, so setting it here puts Update inside the transaction.
                        trans = sqlcon.BeginTransaction();
                        da.SelectCommand.Transaction = trans;
                        da.Update(dtModified);
                    }
                    else
                    {
                        // A transaction is opened even with no row changes, because the stored
                        // procedure call below runs under it.
                        trans = sqlcon.BeginTransaction();
                        
                    }
                    List<SQLAddParameter> SQLpara = new List<SQLAddParameter>();
                    SQLpara.Add(new SQLAddParameter("@hlsh_id",_hlsh_id.ToString()));
                    SQLpara.Add(new SQLAddParameter("@hlsh_status", status.ToString()));
                    // Saves the heading status in the same transaction as the detail rows, so the
                    // commit or rollback covers both.
                    SQLCMD.executeStoreProcedure("usp_saveHierarchicalLOV", SQLpara, trans, 500);
                    trans.Commit();
                    SQLConnection.Close(sqlcon);
                    // Clears the row change flags only after the commit. loadHead then reloads
                    // everything from the database.
                    _dt_Detail.AcceptChanges();
                    MessageBox.Show("Setting updated.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    loadHead();
                }
                catch (Exception)
                {
                    // The rollback path leaves the connection open. The error is passed on to the
                    // outer catch, which shows it.
                    if (trans != null)
                        trans.Rollback();
                    throw;
                }
                
                
            }

            catch (Exception ex)
            {
                // Shows errors from either block, including those rethrown after a rollback.
                MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            }

       


     }
}
