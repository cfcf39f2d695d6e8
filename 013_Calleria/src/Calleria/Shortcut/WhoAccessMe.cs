/*
 * Lists SQL Server sessions reported by sp_who2 and lets the user end every session from one host.
 * The constructor reads INI settings into GlobalVariables, then loadWhoAccessMe queries master,
 * keeps the matching rows in dtAccessDetail and fills three combos with "All" plus distinct
 * values. Selecting a combo item runs GridFilter, which turns the three selections into a
 * DataTable.Select filter and binds the matching rows. The kill button sends kill for each spid of
 * the chosen host and then reloads. If the grid is still empty when the form is shown, it closes
 * itself.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using GarreDor.Common;
using System.Linq;
using System.Linq.Expressions;

namespace Calleria.Shortcut
{
    public partial class WhoAccessMe : Form
    {
        /// <summary>
        /// Filtered sp_who2 rows with lower-case column names, ordered by spid, read by GridFilter
        /// and the kill handler; it is assigned only when a load finds at least one row, so a later
        /// empty load leaves the previous table in place.
        /// </summary>
        DataTable dtAccessDetail;
        public WhoAccessMe()
        {
            InitializeComponent();
            // Runs before the first load because loadWhoAccessMe builds its connection string from
            // GlobalVariables fields.
            GlobalVariables.ReadINI();
            
            loadWhoAccessMe();

        }

        private void loadWhoAccessMe()
        {
            // Starts disabled on every load; GridFilter re-enables it only once a specific host is
            // selected.
            but_KillConnection.Enabled = false;
            SqlConnectionStringBuilder objScon = null;
            SqlConnection objSqlCon = null;
            SqlCommand objSqlCmd = null;
            try
            {
                // Clearing data sources, items and grid columns keeps a Refresh from appending to
                // the previous lists and lets the next grid binding recreate its columns.
                cb_Database.DataSource = null;
                cb_Database.Items.Clear();
                cb_SystemName.DataSource = null;
                cb_SystemName.Items.Clear();
                cb_ProgramName.DataSource = null;
                cb_ProgramName.Items.Clear();
                dgv_WhoAccessMe.DataSource = null;
                dgv_WhoAccessMe.Rows.Clear();
                dgv_WhoAccessMe.Columns.Clear();

                objScon = new SqlConnectionStringBuilder();
                // Example: ServerName "SRV" with instance "SQL1" gives "SRV\SQL1"; with an empty
                // instance name it gives "SRV".
                objScon.DataSource = GlobalVariables.ServerName + (GlobalVariables.SqlInstanceName.Equals("")?"":"\\" + GlobalVariables.SqlInstanceName);
                objScon.InitialCatalog = "master";
                objScon.UserID = GlobalVariables.SqlUserId;
                objScon.Password = GlobalVariables.SqlPassword;
                objScon.WorkstationID = "ServerSortCut";
                objScon.ApplicationName = Calleria.Tools.Common.SQLConnection.getConnectionApplicationName();

                objSqlCon = new SqlConnection(objScon.ConnectionString);
                objSqlCon.Open();
                objSqlCmd = new SqlCommand();
                DataTable dtsp_who2 = new DataTable();
                // A timeout of 0 lets sp_who2 run without a time limit.
                objSqlCmd.CommandTimeout = 0;
                objSqlCmd.CommandType = CommandType.StoredProcedure;
                objSqlCmd.CommandText = "sp_who2";
                objSqlCmd.Connection = objSqlCon;
                dtsp_who2.Load(objSqlCmd.ExecuteReader());
                // sp_who2 names its columns SPID, HostName, DBName ...; the grid below looks them up by
                // lower-case name, which only a case-insensitive column lookup finds (Mono's is not).
                foreach (DataColumn dc in dtsp_who2.Columns)
                    dc.ColumnName = dc.ColumnName.ToLower();
                objSqlCmd.Dispose();
                // Keeps rows with spid above 50 whose dbname is neither null, empty nor master and
                // whose hostname is not like 'DBMaintainOpen', sorted by spid ascending.
                DataRow[] rows = dtsp_who2.Select("spid>50 and isnull(dbname,'') not in('','master') and hostname not like('DBMaintainOpen')", "spid");
                if (rows.Length > 0)
                {
                    // CopyToDataTable throws on an empty row set, which is why this sits inside
                    // the Length check.
                    dtAccessDetail = rows.CopyToDataTable();
                    //System System Combo Start
                    DataTable dtDistinctSystemName = (from r in dtAccessDetail.AsEnumerable() group r by new { hostname = r["hostname"] } into g select g.OrderBy(r => r["hostname"]).First()).CopyToDataTable();
                    // Grouping keeps one row per distinct host, in order of first appearance in
                    // the spid-sorted table, so hosts are not alphabetical; "All" at index 0 means
                    // no host filter.
                    cb_SystemName.Items.Insert(0, "All");
                    foreach (DataRow dr in dtDistinctSystemName.Rows)
                        cb_SystemName.Items.Add(dr["hostname"].ToString());
                    //System System Combo End

                    //Database Combo Start
                    DataTable dtDatabaseCombo = (from r in dtAccessDetail.AsEnumerable()
                                                 group r by new { dbname = r["dbname"] } into g select g.OrderBy(r => r["dbname"]).First()).CopyToDataTable();
                    // Same pattern as the host combo: one entry per distinct dbname, with "All"
                    // first.
                    cb_Database.Items.Insert(0, "All");
                    foreach (DataRow dr in dtDatabaseCombo.Rows)
                        cb_Database.Items.Add(dr["dbname"].ToString());
                    //Database  Combo End

                    //Program Name Combo Start
                    DataTable dtProgramNameCombo = (from r in dtAccessDetail.AsEnumerable()
                                                    group r by new { programname = r["programname"] } into g
                                                    select g.OrderBy(r => r["programname"]).First()).CopyToDataTable();
                    // Same pattern again for programname; this column also appears in the grid.
                    cb_ProgramName.Items.Insert(0, "All");
                    foreach (DataRow dr in dtProgramNameCombo.Rows)
                        cb_ProgramName.Items.Add(dr["programname"].ToString());
                    //Program Name Combo End

                    cb_Database.SelectedIndexChanged -= ComboBox_SelectedIndexChanged;
                    // Removing each handler before adding it keeps exactly one subscription per
                    // combo, even though Refresh calls this method repeatedly and cb_ProgramName
                    // is already wired in the designer; otherwise GridFilter would run once per
                    // extra subscription.
                    cb_SystemName.SelectedIndexChanged -= ComboBox_SelectedIndexChanged;
                    cb_ProgramName.SelectedIndexChanged -= ComboBox_SelectedIndexChanged;
                    cb_Database.SelectedIndexChanged += ComboBox_SelectedIndexChanged;
                    cb_SystemName.SelectedIndexChanged += ComboBox_SelectedIndexChanged;
                    cb_ProgramName.SelectedIndexChanged += ComboBox_SelectedIndexChanged;
                    // The combos were just cleared, so each move from -1 to 0 fires the handler
                    // and runs GridFilter; a combo not yet set has a null SelectedItem and counts
                    // as "All", so the grid ends up bound to every row.
                    cb_SystemName.SelectedIndex = 0;
                    cb_Database.SelectedIndex = 0;
                    cb_ProgramName.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Sollelia Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (objSqlCmd != null)
                    objSqlCmd.Dispose();

                // The connection is released only if it is still open.
                if (objSqlCon != null && objSqlCon.State == ConnectionState.Open)
                {
                    objSqlCon.Dispose();
                    objSqlCon.Close();
                }
                // Clear empties the builder, including the password it held.
                if (objScon != null)
                    objScon.Clear();
            }
        }

        private void but_Refresh_Click(object sender, EventArgs e)
        {
            loadWhoAccessMe();
        }

        /// <summary>
        /// An unselected combo or "All" adds no clause, and single quotes are doubled so values
        /// stay valid DataTable string literals. Example: database "Sales", host "PC'1", program
        /// "All" gives dbname='Sales' and hostname='PC''1'.
        /// </summary>
        private void GridFilter()
        {
            try
            {
                string strSelectedDB = "All";
                string strSelectedSystem = "All";
                string strSelectedProgram = "All";
                if (cb_Database.SelectedItem != null)
                {
                    strSelectedDB = cb_Database.SelectedItem.ToString().Trim();
                }
                if (cb_SystemName.SelectedItem != null)
                {
                    strSelectedSystem = cb_SystemName.SelectedItem.ToString().Trim();
                }
                if(cb_ProgramName.SelectedItem != null)
                {
                    strSelectedProgram = cb_ProgramName.SelectedItem.ToString().Trim();
                }
                DataRow[] rows = null;
                string strCriteria = string.Empty;
                if (strSelectedDB != "All")
                    strCriteria = "dbname='" + strSelectedDB.Replace("'", "''") + "'";

                if (strSelectedSystem != "All")
                {
                    // Kill is allowed only for one specific host because the kill handler targets
                    // the selected host.
                    but_KillConnection.Enabled = true;
                    strCriteria += (strCriteria.Trim().Length > 0 ? " and " : "") + "hostname='" + strSelectedSystem.Replace("'", "''") + "'";
                }
                else
                    but_KillConnection.Enabled = false;

                if(strSelectedProgram != "All")
                    strCriteria += (strCriteria.Trim().Length > 0 ? " and " : "") + "programname='" + strSelectedProgram.Replace("'", "''") + "'"; 

                // An empty criteria string makes Select return every row.
                rows = dtAccessDetail.Select(strCriteria);
                if (rows.Length.Equals(0))
                {
                    dgv_WhoAccessMe.DataSource = null;
                    MessageBox.Show("No records", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Every column is hidden, then the five below are shown; the lookups depend on
                    // the lower-cased names set during load.
                    dgv_WhoAccessMe.DataSource = rows.CopyToDataTable();
                    foreach (DataGridViewColumn c in dgv_WhoAccessMe.Columns)
                        c.Visible = false;
                    
                    dgv_WhoAccessMe.Columns["spid"].HeaderText = "Connection Process Id";
                    dgv_WhoAccessMe.Columns["spid"].Visible = true;
                    dgv_WhoAccessMe.Columns["spid"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

                    dgv_WhoAccessMe.Columns["hostname"].HeaderText = "Host Name";
                    dgv_WhoAccessMe.Columns["hostname"].Visible = true;
                    dgv_WhoAccessMe.Columns["hostname"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

                    dgv_WhoAccessMe.Columns["dbname"].HeaderText = "Database Name";
                    dgv_WhoAccessMe.Columns["dbname"].Visible = true;
                    dgv_WhoAccessMe.Columns["dbname"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

                    dgv_WhoAccessMe.Columns["programname"].HeaderText = "Program Name";
                    dgv_WhoAccessMe.Columns["programname"].Visible = true;
                    dgv_WhoAccessMe.Columns["programname"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

                    dgv_WhoAccessMe.Columns["lastbatch"].HeaderText = "Date Time";
                    dgv_WhoAccessMe.Columns["lastbatch"].Visible = true;
                    dgv_WhoAccessMe.Columns["lastbatch"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox instance = (ComboBox)sender;
            GridFilter();
        }

        private void but_KillConnection_Click(object sender, EventArgs e)
        {
            // The kill goes ahead only when LoginScreen returns true.
            bool isProceed = Calleria.Activation.LoginCRM.LoginScreen(Calleria.Activation.LoginCRM.loginType.System_Login_Not_Required, "4", true);

            if(isProceed)
            {
                // Matches on hostname alone, so every session of that host is killed, including
                // rows hidden by the database or program filter.
                DataRow[] rows = dtAccessDetail.Select("hostname='" + cb_SystemName.SelectedItem.ToString().Trim().Replace("'", "''") + "'");

                int spid = 0;
                foreach (DataRow r in rows)
                {
                    // Sends kill for each positive spid; exceptions are swallowed per spid so one
                    // failure does not stop the remaining kills.
                    spid = Convert.ToInt32(r["spid"].ToString());
                    if (spid > 0)
                    {
                        try
                        {
                            Calleria.Tools.Common.SQLCMD.executeNonQuery("kill " + spid, GlobalVariables.SqlConnectionString, 50);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                // Rereads settings and reloads so the grid and combos show only the sessions that
                // remain.
                GlobalVariables.ReadINI();
                loadWhoAccessMe();
            }
        }

        private void WhoAccessMe_Shown(object sender, EventArgs e)
        {
            // The grid is filled during the constructor's load, so zero rows here means no
            // matching sessions or a failed load, and the form closes after the message.
            if (dgv_WhoAccessMe.Rows.Count.Equals(0))
            {
                MessageBox.Show("No Data", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
            }
        }
    }
}
