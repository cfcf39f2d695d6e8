/*
 * Builds delimited text files, with optional spreadsheet or JSON copies, from SQL Server queries
 * configured per MR entry, on a Windows Forms screen. The constructor loads the MR entry for the
 * given id and starts the combo-box cascade by hand: MR first, then company, which reloads
 * transaction years, saved manufacturer groups, the manufacturer list and the report grid in that
 * order, because the last two read the selected group. The static flags cbLoading and lvLoading
 * mute the change handlers while code rebinds or re-ticks controls. AppLoginLoginStatus caches one
 * successful login until an MR or company change, a group save or a generation run clears it.
 * generateFile checks the selection, saves the chosen reports into the group, runs each report's
 * sections and writes one line per result row into folders under the install path, then zips the
 * output and opens the folder.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;
using Calleria.Tools.Common;
using Calleria.Tools.Config.UI;
using Calleria.Activation;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Data;

namespace Calleria.MRDT
{
    /// <summary>
    /// Form whose controls are created in InitializeComponent; all data access goes through the
    /// SQLDT and SQLCMD helpers with query text built by concatenation, and each handler catches
    /// its own exceptions and shows the message in a box, so a failing load leaves the controls as
    /// far as it got.
    /// </summary>
    public class MRDT : Form
    {        
        /// <summary>
        /// Cached result of the last ApplicationLogin dialog; while true, ticking manufacturers,
        /// Select All, ticking unsaved reports and the auto-select box proceed without asking
        /// again.
        /// </summary>
        bool AppLoginLoginStatus;
        /// <summary>
        /// Full manufacturer table for the selected company, the source the search box filters; it
        /// starts as an empty table with no columns, which the search handler treats as not yet
        /// loaded.
        /// </summary>
        DataTable dtMfr = new DataTable();
        DataTable dtGrp = new DataTable();
        /// <summary>
        /// Rows currently shown in lv_MfrList, sorted by name; replaced by loadMfrList and by each
        /// search, then drawn by fillMfrListInListView.
        /// </summary>
        DataRow[] drsMfr;
        /// <summary>
        /// Static, so shared by every instance of this form; while true, lv_MfrList_ItemChecked
        /// ignores check changes made by code.
        /// </summary>
        static bool lvLoading;
        /// <summary>
        /// Static guard read by cb_SelectedIndexChanged and the auto-select checkbox handler; set
        /// around data binding so that rebinding a combo box does not start the reload cascade.
        /// </summary>
        static bool cbLoading;
        /// <summary>
        /// MR id passed to the constructor; loadCompany joins the distributor register codes on
        /// this id, whichever MR is selected later.
        /// </summary>
        static int _DefaultMRID;

        /// <summary>
        /// Wires handlers, sets up the two list views and the toolbar icons, then loads the MR
        /// entry for DefaultMRID and starts the selection cascade.
        /// </summary>
        public MRDT(int DefaultMRID)
        {
            InitializeComponent();

            try
            {
                _DefaultMRID = DefaultMRID;
                
                ts_Menu.MouseEnter += new EventHandler(ts_MouseEnter);
                ts_Menu.MouseLeave += new EventHandler(ts_MouseLeave);
                // All three combo boxes share one handler, which branches on the control's Name.
                cb_CompanyName.SelectedIndexChanged += new EventHandler(cb_SelectedIndexChanged);
                cb_MRName.SelectedIndexChanged += new EventHandler(cb_SelectedIndexChanged);
                cb_MfrGroupList.SelectedIndexChanged += new EventHandler(cb_SelectedIndexChanged);

                ColumnHeader ch_Name = new ColumnHeader(), ch_Code = new ColumnHeader();
                ch_Name.Text = "Name";
                ch_Code.Text = "Code";
                
                lv_MfrList.Columns.AddRange(new ColumnHeader[] { ch_Name, ch_Code });
                // The selected list gets cloned header objects, so that each list view keeps its
                // own column headers.
                lv_MfrSelected.Columns.AddRange(new ColumnHeader[] { (ColumnHeader)ch_Name.Clone(), (ColumnHeader)ch_Code.Clone() });
                
                tsb_MRCompanySetting.ImageScaling = ToolStripItemImageScaling.None;
                // Icons are taken from imageList1 by position, matching the key names set in
                // InitializeComponent; reordering that list changes which icon each button shows.
                tsb_MRCompanySetting.Image = imageList1.Images[0];

                tsb_ReportColumnSetting.ImageScaling = ToolStripItemImageScaling.None;
                tsb_ReportColumnSetting.Image = imageList1.Images[1];

                tsb_ReportSettingView.ImageScaling = ToolStripItemImageScaling.None;
                tsb_ReportSettingView.Image = imageList1.Images[2];

                tsb_SpecifiedColumnUserInput.ImageScaling = ToolStripItemImageScaling.None;
                tsb_SpecifiedColumnUserInput.Image = imageList1.Images[4];


                tsb_Close.ImageScaling = ToolStripItemImageScaling.None;
                tsb_Close.Image = imageList1.Images[3];
                
                // Binding happens with cbLoading set, so no selection handler runs here.
                loadMRCompany(DefaultMRID);

                // The index is set and the handler called directly because the binding suppressed
                // the change event; this loads companies and, through them, every dependent list.
                // With no MR row, nothing further loads.
                if (cb_MRName.Items.Count > 0)
                {
                    cb_MRName.SelectedIndex = 0;
                    cb_SelectedIndexChanged(cb_MRName, new EventArgs());
                }
                // Applies the fixed report grid height once at start-up.
                spc_MfrSelectedList_DateFilter_Report_Resize(spc_MfrSelectedList_DateFilter_Report, new EventArgs());
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Binds active companies, each carrying its distributor register code for the
        /// constructor's MR, or an empty string where none is mapped; generateFile stops on that
        /// empty code. With companyid 0 the first company is selected and the company branch of the
        /// handler runs; any other value only rebinds and leaves the dependent lists as they are.
        /// </summary>
        void loadCompany(int companyid)
        {
            try
            {
                cbLoading = true;                
                DataTable dtCmp = SQLDT.dataTable("select cmp_name, isnull(mcmrc_dist_regcode,'') as mcmrc_dist_regcode, cmp_id from company_master as cm left join mrdt_company_map_register_code as mcmrc on mcmrc.mcmrc_companyid=cm.cmp_id and mcmrc.mcmrc_mcm_id=" + _DefaultMRID + " where cm.cmp_activemode=1 order by cm.cmp_id", SQLConnection.getServerConnection(500),500);

                cb_CompanyName.DataSource = dtCmp;
                cb_CompanyName.DisplayMember = "cmp_name";
                cb_CompanyName.ValueMember = "cmp_id";
                cbLoading = false;

                if (companyid.Equals(0))
                {
                    // With no active companies, index 0 does not exist and the catch reports the
                    // exception.
                    cb_CompanyName.SelectedIndex = 0;
                    cb_SelectedIndexChanged(cb_CompanyName, new EventArgs());
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Fills the transaction years of the selected company with the default year first
        /// (fyd_IsDefault descending) and selects it; a company with no year rows makes
        /// SelectedIndex = 0 throw, and the catch reports it.
        /// </summary>
        void loadTranYear()
        {
            try
            {
                cbLoading = true;
                DataRowView drvCmp = (DataRowView)cb_CompanyName.SelectedItem;
                
                string query = "select fyd_tranyear from dbo.FinancialYear_details where fyd_CompanyID=" + drvCmp["cmp_id"].ToString() + " order by fyd_IsDefault desc";
                DataTable dtTranYear = SQLDT.dataTable(query, SQLConnection.getServerConnection(500),500);

                cb_TranYear.DataSource = dtTranYear;
                cb_TranYear.DisplayMember = "fyd_tranyear";
                cb_TranYear.ValueMember = "fyd_tranyear";
                cbLoading = false;
                cb_TranYear.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads the MR entry for MRID joined to its 'Manual Process ID' keyword setting, whose id
        /// generateFile later substitutes as #mkws_id; an MR without that setting yields no row, so
        /// nothing can be selected.
        /// </summary>
        void loadMRCompany(int MRID)
        {
            try
            {
                // Collapses the error panel so messages from a previous run disappear when the MR
                // is reloaded.
                showHideExcelMessage(false);

                cbLoading = true;

                DataTable dtMrd = SQLDT.dataTable("select mcm_name, mcm_short_name, mcm_id, mcm_dorrezo_skew,  mcm_delimiter, mcm_folder_name, mcm_with_zip, mcm_show_date_range, mcm_from_to_date_format, mcm_column_align, mcm_mfr_always_select, mkws.mkws_id from mrdt_company_master as mcm with(nolock) inner join mrdt_key_word_setting as mkws with(nolock) on mkws.mkws_caption='Manual Process ID' and mkws.mkws_mcm_id=mcm.mcm_id where mcm_id=" + MRID, SQLConnection.getServerConnection(500),500);

                // Activated exists only in this in-memory table; generateFile reads it from the
                // combo box's row view and refuses to run while it is false.
                DataColumn dcActivated = new DataColumn();
                dcActivated.ColumnName = "Activated";
                dcActivated.DataType = typeof(bool);
                dtMrd.Columns.Add(dcActivated);

                string errMsg;
                foreach (DataRow dr in dtMrd.Rows)
                {
                    if (Convert.ToInt32(dr["mcm_id"].ToString()).Equals(MRID))
                    {
                        string mcm_name = dr["mcm_name"].ToString();
                    }
                    dr["Activated"] = false;
                    errMsg = "";
                    // The flag becomes true only when LicenseVerification.LicenseCheck3rdParty
                    // accepts the row's mcm_dorrezo_skew value.
                    if (LicenseVerification.LicenseCheck3rdParty(dr["mcm_dorrezo_skew"].ToString(), out errMsg))
                    {
                        dr["Activated"] = true;
                    }
                }

                cb_MRName.DataSource = dtMrd;
                cb_MRName.DisplayMember = "mcm_name";
                cb_MRName.ValueMember = "mcm_id";
                cbLoading = false;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Adapts the date inputs to the MR's format and date mode, then rebuilds the report grid
        /// from mrdt_report_name with an added boolean status column and ticks the reports saved in
        /// the selected group. A group must be selected, so callers run loadMfrMapList first.
        /// </summary>
        void loadReport()
        {
            try
            {
                DataRowView drvMRD = (DataRowView)cb_MRName.SelectedItem;

                lbl_FromDate.Text = "From Date";
                dtp_FromDate.CustomFormat = drvMRD["mcm_from_to_date_format"].ToString();
                lbl_ToDate.Visible = true;
                dtp_ToDate.Visible = true;
                dtp_ToDate.CustomFormat = drvMRD["mcm_from_to_date_format"].ToString();

                // Month mode shows a single picker labelled Month/Year; generateFile later widens
                // it to the whole month.
                if (!Convert.ToBoolean(drvMRD["mcm_show_date_range"].ToString()))
                {
                    lbl_FromDate.Text = "Month/Year";
                    lbl_ToDate.Visible = false;
                    dtp_ToDate.Visible = false;
                }

                DataTable dtRn = SQLDT.dataTable("select mrn_id, mrn_mcm_id, mrn_name, mrn_file_name_with_ext from mrdt_report_name where mrn_mcm_id=" + drvMRD["mcm_id"].ToString(), SQLConnection.getServerConnection(500),500);
                DataColumn dc_Status = new DataColumn();
                dc_Status.ColumnName = "status";
                dc_Status.DataType = typeof(bool);
                // DefaultValue false keeps every status cell non-null, which the loops calling
                // Convert.ToBoolean on its text rely on.
                dc_Status.DefaultValue = false;

                dtRn.Columns.Add(dc_Status);
                dgv_ReportList.DataSource = dtRn;

                foreach (DataGridViewColumn dgvc in dgv_ReportList.Columns)
                {
                    dgvc.Visible = false;
                    dgvc.ReadOnly = true;
                }

                dgv_ReportList.Columns["mrn_name"].Visible = true;
                dgv_ReportList.Columns["mrn_name"].DisplayIndex = 1;
                dgv_ReportList.Columns["mrn_name"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

                dgv_ReportList.Columns["status"].Visible = true;
                dgv_ReportList.Columns["status"].DisplayIndex = 0;
                dgv_ReportList.Columns["status"].Width = 30;
                // Only the status checkbox column is editable; it is shown first and narrow, while
                // the name column fills the rest of the width.
                dgv_ReportList.Columns["status"].ReadOnly = false;
                string getStatus;
                {
                    DataRowView drvMRGrp = (DataRowView)cb_MfrGroupList.SelectedItem;
                    {
                        string[] ReportIDs = drvMRGrp["mmm_mrn_ids"].ToString().Split(new char[] { ',' });
                        foreach (DataGridViewRow dr in dgv_ReportList.Rows)
                        {
                            string mrn_id = dr.Cells["mrn_id"].Value.ToString();
                            // mmm_mrn_ids is a comma list; Array.Find returns the first entry that
                            // starts with the id, and the row is ticked only when that entry
                            // equals the id exactly. Example: saved '7,3' and id '3' finds '3' and
                            // ticks the row; an empty list gives one empty entry and ticks
                            // nothing.
                            getStatus = Array.Find(ReportIDs, element => element.StartsWith(mrn_id, StringComparison.Ordinal));
                            getStatus = getStatus == null ? "" : getStatus.ToString();
                            
                            if (getStatus.Equals(mrn_id))
                            {
                                dr.Cells["status"].Value = true;
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows a hand cursor over the toolbar; ts_MouseLeave restores the default.
        /// </summary>
        void ts_MouseEnter(object sender, EventArgs e)
        {
            ToolStrip tsBtn = (ToolStrip)sender;
            tsBtn.Cursor = Cursors.Hand;
        }

        void ts_MouseLeave(object sender, EventArgs e)
        {
            ToolStrip tsBtn = (ToolStrip)sender;
            tsBtn.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Binds the saved manufacturer groups of the selected MR and company behind a synthetic
        /// first row 'None' with id 0, which later code treats as no saved group: saving it inserts
        /// rather than updates.
        /// </summary>
        void loadMfrMapList(string groupName)
        {
            try
            {
                cbLoading = true;
                DataRowView drvComp = (DataRowView)cb_CompanyName.SelectedItem;
                DataRowView drvMrd = (DataRowView)cb_MRName.SelectedItem;
                DataTable dtGrp = SQLDT.dataTable("" +
                "select 0 as mmm_id, 'None' as mmm_name, '' as mmm_mfr_codes, CAST('FALSE' as bit) as mmm_selection_type, '' as mmm_mrn_ids " +
                "union all" +
                "(select mmm_id, mmm_name, mmm_mfr_codes, mmm_selection_type, mmm_mrn_ids from mrdt_mfr_map where mmm_mcm_id=" + drvMrd["mcm_id"].ToString() + " and mmm_company_code=" + drvComp["cmp_id"].ToString() + ")", SQLConnection.getServerConnection(500),500);
                cb_MfrGroupList.DataSource = dtGrp;
                cb_MfrGroupList.DisplayMember = "mmm_name";
                cb_MfrGroupList.ValueMember = "mmm_id";
                cbLoading = false;

                if (groupName.Trim().Length > 0)
                {
                    // Re-selects a group by its exact display text; FindStringExact returns -1
                    // when the name is absent, which leaves no group selected. The index is set
                    // after cbLoading is cleared, so a change of index runs the group branch of
                    // the handler.
                    cb_MfrGroupList.SelectedIndex = cb_MfrGroupList.FindStringExact(groupName);
                }
                else
                {
                    cb_MfrGroupList.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Queries active manufacturers with a code above 0 that have at least one product and
        /// belong to company 0 or the selected company; the product join repeats a manufacturer
        /// once per product, and the group by reduces that to one row.
        /// </summary>
        void loadMfrList()
        {
            try
            {
                // Clearing a non-empty search box fires its TextChanged handler, which refills
                // from the previous table before this query replaces it.
                txt_MfrSearch.Clear();

                DataRowView drvComp = (DataRowView)cb_CompanyName.SelectedItem;
                
                string dataQuery = "select mfr_code, mfr_name from mfr_master as mm inner join product_master as pm on pm.prod_mfrcode=mm.mfr_code where mm.mfr_activemode=1 and mm.mfr_code >0 and mm.mfr_companyid in(0," + drvComp["cmp_id"].ToString() + ") group by mfr_code,mfr_name order by mfr_name";
                dtMfr = SQLDT.dataTable(dataQuery, SQLConnection.getServerConnection(500),500);
                drsMfr = dtMfr.Select("", "mfr_name");

                fillMfrListInListView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rebuilds lv_MfrList from drsMfr while lvLoading mutes ItemChecked. A manufacturer is
        /// ticked if its name is already in the selected list; otherwise it is ticked and copied
        /// into the selected list when its code is in the current group's mmm_mfr_codes. Search
        /// filtering therefore keeps earlier selections ticked. Example: group codes '4,9' tick and
        /// copy the manufacturer with code 9.
        /// </summary>
        void fillMfrListInListView()
        {
            try
            {
                lvLoading = true;
                lv_MfrList.Items.Clear();

                foreach (DataRow dr in drsMfr)
                {
                    ListViewItem lvi = new ListViewItem(new string[] { dr["mfr_name"].ToString(), dr["mfr_code"].ToString() });
                    ListViewItem lviGet = findSelectedMfr(lvi.Text);

                    if (lviGet != null)
                    {
                        lvi.Checked = true;
                    }
                    else
                    {
                        // Needs a selected group; the 'None' row has an empty code list, whose
                        // single empty entry matches no code.
                        DataRowView drvMrd = (DataRowView)cb_MfrGroupList.SelectedItem;
                        string mfrCodes = drvMrd["mmm_mfr_codes"].ToString();
                        string[] mfrCodesA = mfrCodes.Split(new char[] { ',' });
                        bool isExists = Array.Exists(mfrCodesA, (string E) => { return E == dr["mfr_code"].ToString(); });
                        
                        if (isExists)
                        {
                            lvi.Checked = true;
                            lv_MfrSelected.Items.Add((ListViewItem)lvi.Clone());
                        }
                    }
                    lv_MfrList.Items.Add(lvi);
                }

                foreach (ColumnHeader ch in lv_MfrList.Columns)
                {
                    ch.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                }

                // Highlights the first row so keyboard navigation starts there.
                if (lv_MfrList.Items.Count > 0)
                {
                    lv_MfrList.Items[0].Selected = true;
                }

                foreach (ColumnHeader ch in lv_MfrSelected.Columns)
                {
                    ch.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                }
                lvLoading = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Linear search of the selected list by display name (first column), returning the first
        /// match or null; the two lists are kept in step by name, not by code.
        /// </summary>
        private ListViewItem findSelectedMfr(string text)
        {
            foreach (ListViewItem item in lv_MfrSelected.Items)
            {
                if (item.Text.Equals(text))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Filters the loaded manufacturers by name prefix and redraws the list; before any table
        /// is loaded the initial DataTable has no rows or columns, and the handler returns without
        /// filtering.
        /// </summary>
        void txt_MfrSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                TextBox tConsumer = (TextBox)sender;
                if (dtMfr.Rows.Count.Equals(0))
                {
                    return;
                }

                if (dtMfr.Columns.Count.Equals(0))
                {
                    return;
                }
                
                // Single quotes are doubled for the DataTable expression syntax; typing Ab gives
                // the filter mfr_name like ('Ab%'), a prefix match.
                drsMfr = dtMfr.Select("mfr_name like ('" + tConsumer.Text.Replace("'", "''") + "%')", "mfr_name");
                fillMfrListInListView();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps lv_MfrSelected in step with user ticks: unticking removes the entry with the same
        /// name, ticking asks for a login once and copies the item, and a refused login undoes the
        /// tick.
        /// </summary>
        void lv_MfrList_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            try
            {
                showHideExcelMessage(false);
                ListView lv = (ListView)sender;
                // Ticks set by fillMfrListInListView and mfrSelectUnselectAll stop here, so they
                // neither prompt for a login nor add a second copy.
                if (lvLoading)
                {
                    return;
                }

                if (!e.Item.Checked)
                {
                    ListViewItem lvi = findSelectedMfr(e.Item.Text);
                    if (lvi != null)
                    {
                        lvi.Remove();
                    }
                }
                else
                {
                    if (!AppLoginLoginStatus)
                    {
                        ApplicationLogin ctrl = new ApplicationLogin(false);
                        ctrl.ShowDialog();
                        AppLoginLoginStatus = ctrl.LoginStatus;
                    }


                    if (!AppLoginLoginStatus)
                    {
                        // The guard is raised while unticking so that this change does not
                        // re-enter the handler.
                        lvLoading = true;
                        e.Item.Checked = false;
                        
                        lvLoading = false;
                        return;
                    }
                    // A clone is added because a ListViewItem can belong to only one ListView.
                    lv_MfrSelected.Items.Add((ListViewItem)e.Item.Clone());
                }

                foreach (ColumnHeader ch in lv_MfrSelected.Columns)
                {
                    ch.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Drives the reload cascade. An MR change reloads companies, which runs the company
        /// branch. A company change reloads years, empties the selection, then reloads groups,
        /// manufacturers and reports in that order, since the last two read the selected group. A
        /// group change resets the selection and group controls, then reloads manufacturers and
        /// reports with the new group's codes and report ids.
        /// </summary>
        void cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cbLoading)
                {
                    return;
                }
                ComboBox cb = (ComboBox)sender;
                if (cb.Name.Equals("cb_MRName"))
                {
                    txt_Group.Clear();
                    // Changing MR or company drops the cached login, so the next tick in the new
                    // context asks again.
                    AppLoginLoginStatus = false;
                    loadCompany(0);
                }
                else if (cb.Name.Equals("cb_CompanyName"))
                {
                    txt_Group.Clear();
                    AppLoginLoginStatus = false;
                    loadTranYear();
                    lv_MfrSelected.Items.Clear();
                    loadMfrMapList("");
                    loadMfrList();
                    loadReport();
                }
                else if (cb.Name.Equals("cb_MfrGroupList"))
                {
                    lv_MfrSelected.Items.Clear();
                    DataRowView drv = (DataRowView)cb_MfrGroupList.SelectedItem;
                    txt_Group.Text = "";
                    but_AddUpdateGroup.Text = "Create Group";
                    // The bit column is compared with its string form 'True'; the guarded
                    // assignment below keeps the checkbox handler from treating this as a user
                    // tick and asking for a login.
                    bool alwaysSelectStatus = drv["mmm_selection_type"].ToString().Equals(bool.TrueString) ? true : false;
                    chk_AlwaysGetInMFRList.Checked = false;
                    // Only saved groups (id other than 0) fill the name box and switch the button
                    // to Update.
                    if (!(drv["mmm_id"].ToString().Equals("0")))
                    {
                        cbLoading = true;
                        chk_AlwaysGetInMFRList.Checked = alwaysSelectStatus;
                        cbLoading = false;
                        txt_Group.Text = drv["mmm_name"].ToString();
                        but_AddUpdateGroup.Text = "Update Group";
                    }
                    loadMfrList();
                    loadReport();
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps the right panel 250 pixels wide: a container 1000 pixels wide gets splitter
        /// distance 750.
        /// </summary>
        void spc_MfrSelected_DateFilter_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                SplitContainer spc = (SplitContainer)sender;
                spc.SplitterDistance = spc.Width - 250;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Saves the current selection as a group. At least one selected manufacturer and a
        /// non-blank name are required. When 'None' (id 0) is selected a new group is inserted;
        /// otherwise the selected one is updated, scoped to its MR and company.
        /// </summary>
        void but_AddUpdateGroup_Click(object sender, EventArgs e)
        {
            try
            {
                if (lv_MfrSelected.Items.Count.Equals(0))
                {
                    MessageBox.Show("Selected Manafacture List is empty. Please select the Manafacture Name then try again.", "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (txt_Group.Text.Trim().Length.Equals(0))
                {
                    MessageBox.Show("Please enter the Group Name", "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txt_Group.Focus();
                    return;
                }

                string mfrCode = "";
                // Codes come from the second subitem (Code column) of each checked entry, joined
                // with commas, for example '4,9'.
                foreach (ListViewItem lvi in lv_MfrSelected.CheckedItems)
                {
                    if (mfrCode.Length > 0)
                    {
                        mfrCode += ",";
                    }
                    mfrCode += lvi.SubItems[1].Text;
                }

                DataRowView drvCmp = (DataRowView)cb_CompanyName.SelectedItem;
                DataRowView drvMrd = (DataRowView)cb_MRName.SelectedItem;
                DataRowView drv = (DataRowView)cb_MfrGroupList.SelectedItem;

                int companyid = Convert.ToInt32(drvCmp["cmp_id"].ToString());
                int MRID = Convert.ToInt32(drvMrd["mcm_id"].ToString());
                int mmm_id = Convert.ToInt32(drv["mmm_id"].ToString());
                bool alwaysSelect = drv["mmm_selection_type"].ToString().Equals("1") ? true : false;
                string group = txt_Group.Text;
                // The checkbox decides the stored flag; the value read from the group row above is
                // replaced.
                alwaysSelect = chk_AlwaysGetInMFRList.Checked;
                if (mmm_id.Equals(0))
                {
                    // The insert leaves mmm_mrn_ids unset; generateFile writes the chosen report
                    // ids into the group before each run.
                    SQLCMD.executeNonQuery("insert into mrdt_mfr_map(mmm_mcm_id, mmm_name, mmm_mfr_codes, mmm_company_code, mmm_selection_type, mmm_ts_date) values(" + MRID + ",'" + txt_Group.Text.Replace("'", "''") + "','" + mfrCode + "'," + companyid + "," + (alwaysSelect ? 1 : 0) + ",getdate())", SQLConnection.getServerConnection(500), 50);
                }
                else
                {
                    SQLCMD.executeNonQuery("update mrdt_mfr_map set mmm_name='" + txt_Group.Text.Replace("'", "''") + "', mmm_mfr_codes='" + mfrCode + "', mmm_selection_type=" + (alwaysSelect ? 1 : 0) + ", mmm_ts_date=getdate() where mmm_id=" + mmm_id + " and mmm_company_code=" + companyid + " and mmm_mcm_id=" + MRID, SQLConnection.getServerConnection(500), 50);
                }
                // A save forces a fresh login for the next protected action; reloading by name
                // selects the group just saved.
                AppLoginLoginStatus = false;
                loadMfrMapList(group);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Right-pads a value for column-aligned output. actualLength is the detail's length
        /// setting, 'width' or 'width,decimals'; the padded width is their sum, followed by two
        /// more spaces. Example: 'AB' with '5,2' gives width 7, so five padding spaces plus two,
        /// 'AB' followed by seven spaces. A value longer than the width gets only the two extra
        /// spaces; actualLength must start with an integer or Convert.ToInt32 throws.
        /// </summary>
        string addSpace(string value, string actualLength)
        {
            int iActualLength = 0;
            string[] actLength = actualLength.Split(new char[] { ',' });
            iActualLength = Convert.ToInt32(actLength[0]);

            if (actLength.Length > 1)
            {
                iActualLength += Convert.ToInt32(actLength[1]);
            }

            int valuelength = iActualLength - value.Length;

            string valueBlank = "";
            for (int i = 1; i < valuelength + 1; i++)
            {
                valueBlank += " ";
            }

            for (int i = 1; i < 3; i++)
            {
                valueBlank += " ";
            }

            return value + valueBlank;
        }

        /// <summary>
        /// Runs a configured scalar query after substituting the run's placeholders as plain text,
        /// and returns the trimmed field value; values go in unquoted, so the query text must
        /// supply quotes around dates and lists. A blank query returns an empty string without
        /// calling the database. Example: 'select x from t where c=#cmp_id' with company 3 runs
        /// 'select x from t where c=3'.
        /// </summary>
        string getQueryValue(int _cmp_id, int _mcm_id, string _tranYear, string _fromDate, string _toDate, string _mfrcods, int _mkws_id, string query)
        {
            if (query.Trim().Length.Equals(0))
            {
                return "";
            }
            string strQuery = query.Replace("#cmp_id", _cmp_id.ToString()).Replace("#mcm_id", _mcm_id.ToString()).Replace("#tranYear", _tranYear).Replace("#fromDate", _fromDate).Replace("#toDate", _toDate).Replace("#mfrcods", _mfrcods).Replace("#mkws_id", _mkws_id.ToString());
            return SQLCMD.getFieldValue(strQuery, SQLConnection.getServerConnection(500),500).Trim();
        }

        /// <summary>
        /// Same substitution, then each $ColumnName is replaced by that column's value in dr, with
        /// single quotes doubled, in the table's column order; generateFile uses this for per-row
        /// query columns and passes the matching source row.
        /// </summary>
        string getQueryValue(int _cmp_id, int _mcm_id, string _tranYear, string _fromDate, string _toDate, string _mfrcods, int _mkws_id, DataRow dr, string query)
        {
            if (query.Trim().Length.Equals(0))
            {
                return "";
            }
            string strQuery = query.Replace("#cmp_id", _cmp_id.ToString()).Replace("#mcm_id", _mcm_id.ToString()).Replace("#tranYear", _tranYear).Replace("#fromDate", _fromDate).Replace("#toDate", _toDate).Replace("#mfrcods", _mfrcods).Replace("#mkws_id", _mkws_id.ToString());
            
            foreach (DataColumn dc in dr.Table.Columns)
            {
                strQuery = strQuery.Replace("$" + dc.ColumnName, dr[dc.ColumnName].ToString().Replace("'", "''"));
            }

            return SQLCMD.getFieldValue(strQuery, SQLConnection.getServerConnection(500),500).Trim();
        }

        void sqlCommandAddParameters(int _cmp_id, int _mcm_id, string _tranYear, string _fromDate, string _toDate, string _mfrcods, int _mkws_id, string argumentCollection ,SqlCommand sqlcmd)
        {
            try
            {
                string[] arguments = argumentCollection.Split(new char[] { ',' });

                for (int i = 0; i < arguments.Length; i++)
                {
                    string getCollection = arguments[i];
                    string collection = getCollection.Split(new char[] { '=' })[0].Trim();
                    string statement = getCollection.Split(new char[] { '=' })[1];

                    if (statement.Contains("#cmp_id"))
                    {
                        sqlcmd.Parameters.Add(new SqlParameter(collection, _cmp_id));
                    }
                    else if (statement.Contains("#mcm_id"))
                    {
                        sqlcmd.Parameters.Add(new SqlParameter(collection, _mcm_id));
                    }
                    else if (statement.Contains("#tranYear"))
                    {
                        sqlcmd.Parameters.Add(new SqlParameter(collection, _tranYear));
                    }
                    else if (statement.Contains("#fromDate"))
                    {
                        sqlcmd.Parameters.Add(new SqlParameter(collection, _fromDate));
                    }
                    else if (statement.Contains("#toDate"))
                    {
                        sqlcmd.Parameters.Add(new SqlParameter(collection, _toDate));
                    }
                    else if (statement.Contains("#mfrcods"))
                    {
                        sqlcmd.Parameters.Add(new SqlParameter(collection, _mfrcods));
                    }
                    else if (statement.Contains("#mkws_id"))
                    {
                        sqlcmd.Parameters.Add(new SqlParameter(collection, _mkws_id));
                    }
                    else
                    {
                        sqlcmd.Parameters.Add(new SqlParameter(collection, statement));
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the MR settings dialog modally, then reloads the MR entry so changed settings and
        /// the Activated flag are read again; the rebind runs under cbLoading, so companies are not
        /// reloaded.
        /// </summary>
        void tsb_MRCompanySetting_Click(object sender, EventArgs e)
        {
            DataRowView drvMrd = (DataRowView)cb_MRName.SelectedItem;
            int mrId = Convert.ToInt32(drvMrd["mcm_id"].ToString());
            string mrCompany = drvMrd["mcm_name"].ToString();
            new MRCompanySetting(mrId).ShowDialog();
            loadMRCompany(mrId);
        }

        void tsb_Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Opens the report setting dialog for the current MR; nothing is reloaded afterwards.
        /// </summary>
        void tsb_ReportSettingView_Click(object sender, EventArgs e)
        {
            DataRowView drvMrd = (DataRowView)cb_MRName.SelectedItem;
            int mrId = Convert.ToInt32(drvMrd["mcm_id"].ToString());
            string mrCompany = drvMrd["mcm_name"].ToString();
            new MRDReportSetting(mrId).ShowDialog();
        }

        /// <summary>
        /// The Space key toggles the current row's status, the same as a mouse click.
        /// </summary>
        void dgv_ReportList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Space))
            {
                ReportListStatusChanged();
            }
        }

        void dgv_ReportList_MouseClick(object sender, MouseEventArgs e)
        {
            ReportListStatusChanged();
        }

        /// <summary>
        /// Flips the current row's status, then checks every ticked report against the group's
        /// saved mmm_mrn_ids. A ticked report missing from that list needs a login; if the login
        /// fails, loadReport rebuilds the grid from the saved list, undoing the new ticks. A
        /// successful login is cached, so later ticks pass without asking.
        /// </summary>
        void ReportListStatusChanged()
        {
            if (dgv_ReportList.CurrentRow == null)
            {
                return;
            }
            // A null cell counts as unticked and becomes true.
            if (dgv_ReportList.CurrentRow.Cells["status"].Value == null)
            {
                dgv_ReportList.CurrentRow.Cells["status"].Value = true;
            }
            else if(Convert.ToBoolean(dgv_ReportList.CurrentRow.Cells["status"].Value.ToString()))
            {
                dgv_ReportList.CurrentRow.Cells["status"].Value = false;
            }
            else
            {
                dgv_ReportList.CurrentRow.Cells["status"].Value = true;
            }


            DataRowView drvMRGrp = (DataRowView)cb_MfrGroupList.SelectedItem;
            int mmm_id = Convert.ToInt32(drvMRGrp["mmm_id"].ToString());
            
            string[] ReportIDs = drvMRGrp["mmm_mrn_ids"].ToString().Split(new char[] { ',' });

            string getStatus = string.Empty;

            foreach (DataGridViewRow dr in dgv_ReportList.Rows)
            {
                if (Convert.ToBoolean(dr.Cells["status"].Value.ToString()))
                {
                    string mrn_id = dr.Cells["mrn_id"].Value.ToString();
                    getStatus = Array.Find(ReportIDs, element => element.StartsWith(mrn_id, StringComparison.Ordinal));
                    getStatus = getStatus == null ? string.Empty : getStatus.ToString();

                    if (!getStatus.Equals(mrn_id))
                    {
                        if (!AppLoginLoginStatus)
                        {
                            ApplicationLogin ctrl = new ApplicationLogin(false);
                            ctrl.ShowDialog();
                            AppLoginLoginStatus = ctrl.LoginStatus;
                            if (!AppLoginLoginStatus)
                            {
                                loadReport();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selecting every listed manufacturer needs a login; unselecting does not.
        /// </summary>
        void but_SelectAll_Click(object sender, EventArgs e)
        {
            if (!AppLoginLoginStatus)
            {
                ApplicationLogin ctrl = new ApplicationLogin(false);
                ctrl.ShowDialog();
                AppLoginLoginStatus = ctrl.LoginStatus;
            }
            if (!AppLoginLoginStatus)
            {
                return;
            }
            mfrSelectUnselectAll(1);
        }

        void but_UnselectAll_Click(object sender, EventArgs e)
        {
            mfrSelectUnselectAll(2);
        }

        /// <summary>
        /// status 1 ticks every row in lv_MfrList and copies each one into the selected list;
        /// status 2, or any other value, unticks them and empties the selected list. lvLoading
        /// mutes ItemChecked during the loop. Only the rows currently shown are affected, so an
        /// active search limits Select All to its matches.
        /// </summary>
        void mfrSelectUnselectAll(int status)
        {
            showHideExcelMessage(false);

            bool _status = false;
            if (status.Equals(1))
            {
                _status = true;
            }

            if (status.Equals(2))
            {
                _status = false;
            }
            
            lvLoading = true;

            foreach (ListViewItem lvi in lv_MfrList.Items)
            {
                lvi.Checked = _status;
                if (_status)
                {
                    lv_MfrSelected.Items.Add((ListViewItem)lvi.Clone());
                }
            }

            if (!_status)
            {
                lv_MfrSelected.Items.Clear();
            }

            foreach (ColumnHeader ch in lv_MfrSelected.Columns)
            {
                ch.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
            }
            lvLoading = false;
        }

        /// <summary>
        /// Opens the column setting dialog and reloads the MR entry only when the dialog sets
        /// settingChanged.
        /// </summary>
        void tsb_ReportColumnSetting_Click(object sender, EventArgs e)
        {
            DataRowView drvMrd = (DataRowView)cb_MRName.SelectedItem;
            int mrId = Convert.ToInt32(drvMrd["mcm_id"].ToString());
            string mrCompany = drvMrd["mcm_name"].ToString();
            MRDReportColumnSetting mrdReport = new MRDReportColumnSetting(mrId);
            mrdReport.ShowDialog();
            if (mrdReport.settingChanged)
            {
                loadMRCompany(mrId);
            }
        }

        /// <summary>
        /// The three generate buttons differ only in the ProcessType passed: text only, text plus
        /// spreadsheet, or text plus JSON.
        /// </summary>
        void but_GenerateFile_Click(object sender, EventArgs e)
        {
            generateFile(ProcessType.text);
        }

        void but_Excel_Click(object sender, EventArgs e)
        {
            generateFile(ProcessType.excel);
        }

        /// <summary>
        /// Produces the files for the ticked reports. In normal flow the while(true) runs once:
        /// break leaves on any validation failure or after the run, and continue retries once after
        /// the MR settings dialog when the distributor register code was empty. Because break and
        /// continue leave the try block, its finally still re-enables the form on every pass.
        /// </summary>
        void generateFile(ProcessType processType)
        {
            // Set after the first retry, so a code that is still empty on the second pass ends the
            // run.
            bool cnfmCreateCompanyMapping = false;
          
            while (true)
            {
                showHideExcelMessage(false);

                // All output goes under the install path's MRDT_Data folder, which is created on
                // first use.
                string MRDT = new Calleria.Tools.Common.common().getInstallPath() + @"\MRDT_Data";
                if (!Directory.Exists(MRDT))
                {
                    Directory.CreateDirectory(MRDT);
                }
                
                // The main panel stays disabled while files are generated and is re-enabled in
                // finally.
                spc_Main.Enabled = false;
                spc_Main.Refresh();
                ExcelUtlity excel = null;

                progressBar1.Maximum = 100;
                progressBar1.Value = 0;
                // Error accumulators: spreadsheet and JSON failures are collected across all
                // reports and shown together at the end instead of stopping the run.
                int createExcelErrCount = 0;
                string createExcelErrMsg = "";
                string createExcelErrMsgOldValue = "";
                string createExcelErrMsgForFileNoneMove = "";
                bool createExcelForFileNoneMove = false;
                int createJSONErrCount = 0;
                string createJSONErrMsgForFileNoneMove = "";
                string createJSONErrMsg = "";
                string createJSONErrMsgOldValue = "";   
                bool createJSONError = false;
                string jsonResult = "";
                bool oneTimeExcuteValue = false;
                string curClmName = "";
                string curClmVal = "";
                string curClmOldVal = "";
                string curClmType = "";
                string curClmFmt = "";
                string curClmDataType = "";
                string curClmDateFmt = "";
                string dataValue = "";
                int _mkws_id = 0;
                int _rowCount = 0;
                string _shortcutName = "";
                
                try
                {
                    #region -- Validation Checking --
                    int selectedMRCount = lv_MfrSelected.Items.Count;
                    if (selectedMRCount.Equals(0))
                    {
                        MessageBox.Show("Selected Manafacture List is empty. Please select the Manafacture Name then try again.", "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    }
                  
                    DataRowView drvCmp = (DataRowView)cb_CompanyName.SelectedItem;
                    int _cmp_id = Convert.ToInt32(drvCmp["cmp_id"].ToString());
                    string _dist_code = drvCmp["mcmrc_dist_regcode"].ToString();

                    DataRowView drvMrd = (DataRowView)cb_MRName.SelectedItem;
                    int _mcm_id = Convert.ToInt32(drvMrd["mcm_id"].ToString());
                    string mcm_name = drvMrd["mcm_name"].ToString();
                    _mkws_id = Convert.ToInt32(drvMrd["mkws_id"].ToString());
                    _shortcutName = drvMrd["mcm_short_name"].ToString();
                    // An empty short name falls back to MRDT plus the MR id, e.g. MRDT7 for id 7,
                    // and names the first output folder.
                    if (_shortcutName.Equals(""))
                    {
                        _shortcutName = "MRDT" + _mcm_id.ToString();
                    }                    
                    string _delimiter = drvMrd["mcm_delimiter"].ToString();
                    string _folder_name = drvMrd["mcm_folder_name"].ToString();
                    bool _with_zip = Convert.ToBoolean(drvMrd["mcm_with_zip"].ToString());
                    bool _column_align = Convert.ToBoolean(drvMrd["mcm_column_align"].ToString());
                    
                    // In month mode the from-date moves to the 1st of its month and the to-date to
                    // the month's last day from DateTime.DaysInMonth, so a from-date in a 30-day
                    // month covers the 1st to the 30th.
                    if (!Convert.ToBoolean(drvMrd["mcm_show_date_range"].ToString()))
                    {
                        dtp_FromDate.Value = DateString.validate("01/" + dtp_FromDate.Value.ToString("MM/yyyy"));
                        dtp_ToDate.Value = DateString.validate(DateTime.DaysInMonth(dtp_FromDate.Value.Year,dtp_FromDate.Value.Month) + "/" + dtp_FromDate.Value.ToString("MM/yyyy"));
                    }

                    DataRowView drvTranYear = (DataRowView)cb_TranYear.SelectedItem;
                    string _tranYear = drvTranYear["fyd_tranyear"].ToString();

                    // Dates reach the queries and placeholders as yyyy-MM-dd text.
                    string _dateRangeFromDate = DateString.validate(dtp_FromDate.Value.ToString()).ToString("yyyy-MM-dd");
                    string _dateRangeToDate = DateString.validate(dtp_ToDate.Value.ToString()).ToString("yyyy-MM-dd");

                    // ufn_given_date_financial_year returns the financial year of the range;
                    // further down, its first row's tranyear must equal the chosen year or the run
                    // stops.
                    DataTable dtFYd = SQLDT.dataTable("select * from dbo.ufn_given_date_financial_year('" + _dateRangeFromDate + "','" + _dateRangeToDate + "')", SQLConnection.getServerConnection(500),500);
                    // The licence flag set in loadMRCompany is checked after the year query; an
                    // inactive licence ends the run here.
                    if (!Convert.ToBoolean(drvMrd["activated"].ToString()))
                    {
                        MessageBox.Show("License not activated from Calleria Software Technologies. Please contact software vendor.", "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    }

                    string yearCompare = dtFYd.Rows[0]["tranyear"].ToString();
                    if (!_tranYear.Equals(yearCompare))
                    {
                        MessageBox.Show("Transaction year compare with date range not matched. Please change the date range or transaction year.", "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    }

                    // An empty code, the isnull default from loadCompany, opens the MR settings
                    // dialog, reloads the MR entry and the company list, then retries the whole
                    // validation once.
                    if (_dist_code.Equals(""))
                    {
                        MessageBox.Show("Distributor Register Code Is Empty", "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        new MRCompanySetting(_mcm_id).ShowDialog();
                        loadMRCompany(_mcm_id);
                        loadCompany(_cmp_id);
                        if (cnfmCreateCompanyMapping)
                        {
                            break;
                        }
                        cnfmCreateCompanyMapping = true;
                        continue;
                    }                    

                    // Comma list of the checked selected codes, e.g. '4,9', substituted as
                    // #mfrcods; it is built before the group list is reloaded below.
                    string _mfrCode = "";
                    foreach (ListViewItem lvi in lv_MfrSelected.CheckedItems)
                    {
                        if (_mfrCode.Length > 0)
                        {
                            _mfrCode += ",";
                        }
                        _mfrCode += lvi.SubItems[1].Text;
                    }

                    DataRowView drvMrdMfrGrp = (DataRowView)cb_MfrGroupList.SelectedItem;
                    int mmm_id = Convert.ToInt32(drvMrdMfrGrp["mmm_id"].ToString());

                    string selectedReportNames = string.Empty;

                    // Ticked report ids are joined with commas, e.g. '2,5', and stored in the
                    // group before generation, so the next load of this group ticks them again.
                    foreach (DataGridViewRow dr in dgv_ReportList.Rows)
                    {
                        bool status = Convert.ToBoolean(dr.Cells["status"].Value.ToString());
                        string mrn_id = dr.Cells["mrn_id"].Value.ToString();
                        if (status)
                        {
                            selectedReportNames = selectedReportNames + (selectedReportNames.Trim().Length>0 ? "," : "") + mrn_id;
                        }
                    }

                    if (selectedReportNames.Trim().Equals(""))
                    {
                        MessageBox.Show("Please select a minimum of one report process.", "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        if(dgv_ReportList.Rows.Count > 0)
                        {
                            dgv_ReportList.CurrentCell = dgv_ReportList.Rows[0].Cells["status"];
                            dgv_ReportList.Focus();
                        }
                        break;
                    }
                    
                    // Scoped to the selected group's id; with 'None' (id 0) selected no group row
                    // has that id.
                    SQLCMD.executeNonQuery("Update mrdt_mfr_map set mmm_mrn_ids='" + selectedReportNames + "' where mmm_id=" + mmm_id + " and mmm_mcm_id=" + _mcm_id, SQLConnection.getServerConnection(500), 50);
                    // Reloading re-selects the group by the name in the text box.
                    loadMfrMapList(txt_Group.Text);
                    #endregion

                    #region -- Create Folder and File Name --

                    // The MR's folder-name query gives the run's base name, used for the data
                    // folder, the zip file, and the spreadsheet and JSON folders.
                    string genFileNameWthOutExt = getQueryValue(_cmp_id, _mcm_id, _tranYear, _dateRangeFromDate, _dateRangeToDate, _mfrCode, _mkws_id, _folder_name);

                    // Layout: MRDT_Data, then the short-name folder, then the distributor code
                    // folder, which holds the base-name data folder with the text files; base name
                    // plus .xlsx or .json under the distributor folder are created as directories
                    // and receive those files.
                    string genPath = MRDT + @"\" + _shortcutName;
                    if (!Directory.Exists(genPath))
                    {
                        Directory.CreateDirectory(genPath);
                    }

                    string genPath1 = genPath + @"\" + _dist_code;
                    if (!Directory.Exists(genPath1))
                    {
                        Directory.CreateDirectory(genPath1);
                    }

                    string genPath2 = genPath1 + @"\" + genFileNameWthOutExt;
                    if (!Directory.Exists(genPath2))
                    {
                        Directory.CreateDirectory(genPath2);
                    }

                    string genExcelPath = genPath1 + @"\" + genFileNameWthOutExt + ".xlsx";
                    if (ProcessType.excel.Equals(processType) && !Directory.Exists(genExcelPath))
                    {
                        Directory.CreateDirectory(genExcelPath);
                    }

                    string genJSONPath = genPath1 + @"\" + genFileNameWthOutExt + ".json";
                    if (ProcessType.json.Equals(processType) && !Directory.Exists(genJSONPath))
                    {
                        Directory.CreateDirectory(genJSONPath);
                    }
                    #endregion
                    
                    #region -- Select and Delete Process --
                    // Becomes true once any ticked report is processed; the zip, open-folder and
                    // error summary steps depend on it.
                    bool reportSelected = false;
                    try
                    {
                        // Commits a pending checkbox edit so the status values read below include
                        // the last click; any error here is ignored.
                        dgv_ReportList.BeginEdit(true);
                        dgv_ReportList.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    }
                    catch
                    {
                    }
                    // Every report row is visited: its previous output file is deleted whether or
                    // not it is ticked, and only ticked rows are generated again.
                    foreach (DataGridViewRow dr in dgv_ReportList.Rows)
                    {
                        dr.Selected = true;
                        bool status = Convert.ToBoolean(dr.Cells["status"].Value.ToString());
                        string fileName = dr.Cells["mrn_file_name_with_ext"].Value.ToString();
                        // The report's file name setting is itself a query run through the
                        // placeholders.
                        string genFileName = getQueryValue(_cmp_id, _mcm_id, _tranYear, _dateRangeFromDate, _dateRangeToDate, _mfrCode, _mkws_id, fileName);

                        if (File.Exists(genPath2 + @"\" + genFileName))
                        {
                            File.Delete(genPath2 + @"\" + genFileName);
                        }

                        if (status)
                        {
                            reportSelected = true;
                            // Sections, in mrsh_row_order, each add lines to the same file; the
                            // visible details of all the MR's sections are fetched once per report
                            // and filtered per section below.
                            DataTable dtSection = SQLDT.dataTable("select mrsh_id, mrsh_mcm_id, mrsh_section, mrsh_row_order, mrsh_execute_type, mrsh_execute_name, mrsh_arg_name_for_code_variable from mrdt_report_section_head where mrsh_mcm_id=" + _mcm_id + " and mrsh_mrn_id=" + dr.Cells["mrn_id"].Value.ToString() + " order by mrsh_row_order", SQLConnection.getServerConnection(500),500);
                            DataTable dtSectionDetails = SQLDT.dataTable("select mrsd_id, mrsd_mcm_id, mrsd_mrsh_id, mrsd_caption, mrsd_fieldname, mrsd_fieldname_type, mrsd_length, mrsd_datatype, mrsd_format, mrsd_col_order, mrsd_one_time_excute_value, mrsd_xml_json_key_name from mrdt_report_section_detail where mrsd_visible=1 and mrsd_mcm_id=" + _mcm_id + " order by mrsd_mrsh_id,mrsd_col_order", SQLConnection.getServerConnection(500),500);

                            // Each report gets a fresh ExcelUtlity, and the previous one is closed
                            // first. If creating the workbook fails, processType drops to text for
                            // the rest of the run, later reports included, and the error is kept
                            // for the summary.
                            if (excel != null)
                            {
                                excel.exitExcel();
                            }
                            excel = new ExcelUtlity();
                            if (ProcessType.excel.Equals(processType))
                            {
                                try
                                {
                                    excel.CreateExcel();
                                }
                                catch (Exception ex)
                                {
                                    createExcelErrMsgForFileNoneMove = ex.Message;
                                    processType = ProcessType.text;
                                    createExcelForFileNoneMove = true;
                                }
                            }

                            // Collects every output line of this report in section order.
                            List<string> allRows = new List<string>();
                            foreach (DataRow drSection in dtSection.Rows)
                            {
                                int drSection_mrsh_id = Convert.ToInt32(drSection["mrsh_id"].ToString());
                                int drSection_mrsh_mcm_id = Convert.ToInt32(drSection["mrsh_mcm_id"].ToString());
                                string drSection_mrsh_execute_type = drSection["mrsh_execute_type"].ToString();
                                string drSection_mrsh_execute_name = drSection["mrsh_execute_name"].ToString();
                                string drSection_mrsh_arg_name_for_code_variable = drSection["mrsh_arg_name_for_code_variable"].ToString();
                                string drSection_mrsh_section = drSection["mrsh_section"].ToString();

                                curClmVal = "";
                                curClmType = "";
                                curClmFmt = "";
                                curClmDataType = "";
                                curClmDateFmt = "";
                                dataValue = "";
                                _rowCount = 0;

                                DataTable dtResult = new DataTable();
                                // Only sections with both an execute type and a name run a query:
                                // 'usp' runs a stored procedure with parameters from
                                // sqlCommandAddParameters, while 'uvw' or any other type runs the
                                // name as command text. A section with no name becomes a fixed
                                // single-line section further down; a name without a type runs
                                // nothing and writes nothing.
                                if (!drSection_mrsh_execute_type.Trim().Equals("") && !drSection_mrsh_execute_name.Trim().Equals(""))
                                {
                                    SqlCommand sqlcmd = new SqlCommand();
                                    SqlConnection connection = SQLConnection.Open(SQLConnection.getServerConnection(5000));
                                    try
                                    {
                                        sqlcmd.Connection = connection;
                                        // CommandTimeout 0 lets long reports run without a time
                                        // limit; the command and connection are disposed in
                                        // finally even when the query fails.
                                        sqlcmd.CommandTimeout = 0;
                                        sqlcmd.CommandText = drSection_mrsh_execute_name;

                                        if (drSection_mrsh_execute_type.ToLower().Equals("usp"))
                                        {
                                            sqlcmd.CommandType = CommandType.StoredProcedure;
                                            sqlCommandAddParameters(_cmp_id, _mcm_id, _tranYear, _dateRangeFromDate, _dateRangeToDate, _mfrCode, _mkws_id, drSection_mrsh_arg_name_for_code_variable, sqlcmd);
                                        }
                                        else if (drSection_mrsh_execute_type.ToLower().Equals("uvw"))
                                        {
                                            sqlcmd.CommandType = CommandType.Text;
                                        }
                                        using (SqlDataReader reader = sqlcmd.ExecuteReader())
                                        {
                                            dtResult.Load(reader);
                                        }
                                    }
                                    finally
                                    {
                                        sqlcmd.Dispose();
                                        connection.Dispose();
                                    }
                                }

                                DataRow[] dr_mrd_clm = dtSectionDetails.Select("mrsd_mrsh_id=" + drSection_mrsh_id, " mrsd_mrsh_id,mrsd_col_order");
                                DataTable _dtSelectedColumn = new DataTable();
                                List<string> clmName = new List<string>();
                                List<string> clmCaption = new List<string>();
                                List<string> clmJSONName = new List<string>();
                                // Columns are set up only when the query returned data. Type 'c'
                                // (constant) and 'q' (query) details add a new column named after
                                // the caption with spaces turned into underscores; other types
                                // must name an existing result column. Each column's settings are
                                // stored as extended properties, which the row loop reads back,
                                // and the column is listed in clmName, clmCaption and clmJSONName
                                // in detail order.
                                if (dtResult.Rows.Count > 0 && dtResult.Columns.Count > 0)
                                {
                                    foreach (DataRow _dr_mrd_clm in dr_mrd_clm)
                                    {
                                        curClmName = _dr_mrd_clm["mrsd_caption"].ToString().Trim();
                                        curClmVal = _dr_mrd_clm["mrsd_fieldname"].ToString().Trim();
                                        curClmOldVal = _dr_mrd_clm["mrsd_xml_json_key_name"].ToString().Trim();
                                        curClmType = _dr_mrd_clm["mrsd_fieldname_type"].ToString().Trim().ToLower();
                                        curClmFmt = _dr_mrd_clm["mrsd_length"].ToString().Trim();
                                        curClmDataType = _dr_mrd_clm["mrsd_datatype"].ToString().Trim();
                                        curClmDateFmt = _dr_mrd_clm["mrsd_format"].ToString().Trim();
                                        string mrsd_col_order = _dr_mrd_clm["mrsd_col_order"].ToString().Trim();
                                        oneTimeExcuteValue = Convert.ToBoolean(_dr_mrd_clm["mrsd_one_time_excute_value"].ToString().Trim());

                                        string curClmVal2 = "";
                                        string curClmVal3 = curClmVal;
                                        string curDefValue = "";

                                        if ((curClmType.Equals("c")) || (curClmType.Equals("q")))
                                        {
                                            if (curClmType.Equals("c"))
                                            {
                                                curClmVal2 = curClmVal.Equals("") == true ? "" : curClmVal;
                                            }
                                            else if(oneTimeExcuteValue && curClmType.Equals("q"))
                                            {
                                                // A one-time query runs once here, and its result
                                                // becomes the default value of every row.
                                                curClmVal2 = getQueryValue(_cmp_id, _mcm_id, _tranYear, _dateRangeFromDate, _dateRangeToDate, _mfrCode, _mkws_id, curClmVal).Trim();
                                            }

                                            DataColumn dtClm = new DataColumn();
                                            dtClm.ColumnName = curClmName.Replace(" ", "_");

                                            // D columns hold DateTime and N columns decimal;
                                            // curDefValue is the type-compatible placeholder for
                                            // per-row queries, which are filled in later.
                                            if (curClmDataType.Equals("D"))
                                            {
                                                dtClm.DataType = typeof(DateTime);
                                                curDefValue = "2000-01-01";
                                            }
                                            else if (curClmDataType.Equals("N"))
                                            {
                                                dtClm.DataType = typeof(decimal);
                                                curDefValue = "0";
                                            }
                                            else
                                            {
                                                dtClm.DataType = typeof(string);
                                                curDefValue = "";
                                            }
                                                                                        
                                            // Per-row query columns start with the placeholder;
                                            // constants and one-time queries use their value as
                                            // the default, which fills every existing row.
                                            if (!oneTimeExcuteValue && curClmType.Equals("q"))
                                            {
                                                dtClm.DefaultValue = curDefValue;
                                            }
                                            else
                                            {
                                                dtClm.DefaultValue = curClmVal2;
                                            }
                                            
                                            dtResult.Columns.Add(dtClm);
                                            // From here curClmVal is the new column's name, so the
                                            // properties below attach to that column.
                                            curClmVal = curClmName.Replace(" ", "_");
                                        }
                                        // ExtendedProperties.Add throws on a repeated key, so a
                                        // column may appear only once among a section's details; a
                                        // field name missing from the result makes Columns[...]
                                        // null and also throws.
                                        dtResult.Columns[curClmVal].ExtendedProperties.Add("OneTimeExcuteValue", oneTimeExcuteValue);
                                        dtResult.Columns[curClmVal].ExtendedProperties.Add("Query", curClmVal3);
                                        dtResult.Columns[curClmVal].ExtendedProperties.Add("FieldNameType", curClmType);
                                        dtResult.Columns[curClmVal].ExtendedProperties.Add("Format", curClmDateFmt);
                                        dtResult.Columns[curClmVal].ExtendedProperties.Add("Length", curClmFmt);
                                        dtResult.Columns[curClmVal].ExtendedProperties.Add("DataType", curClmDataType);
                                        clmName.Add(curClmVal);
                                        clmCaption.Add(curClmName);
                                        clmJSONName.Add(curClmOldVal);
                                    }
                                }

                                if (dtResult.Rows.Count > 0 && dtResult.Columns.Count > 0)
                                {

                                    DataView dv = new DataView(dtResult);
                                    // Projects the result onto the configured columns in detail
                                    // order, keeping dtResult's row order, which the per-row query
                                    // lookup depends on.
                                    _dtSelectedColumn = dv.ToTable("Selected", false, clmName.ToArray());

                                    if (ProcessType.excel.Equals(processType))
                                    {
                                        createExcelForFileNoneMove = false;
                                        createExcelErrMsgForFileNoneMove = "";
                                        try
                                        {
                                            // One worksheet per section, named by mrsh_section
                                            // with the captions as headers; a failure switches the
                                            // run to text-only output.
                                            excel.createWorksheet(drSection_mrsh_section, clmCaption.ToArray());
                                        }
                                        catch (Exception ex)
                                        {
                                            createExcelErrMsgForFileNoneMove = ex.Message;
                                            processType = ProcessType.text;
                                            createExcelForFileNoneMove = true;
                                        }
                                    }
                                }
                                
                                // The progress bar counts the rows of the current section, so it
                                // restarts for each section.
                                progressBar1.Maximum = _dtSelectedColumn.Rows.Count;
                                progressBar1.Value = 0;

                                if (_dtSelectedColumn.Rows.Count > 0 && _dtSelectedColumn.Columns.Count > 0)
                                {
                                    // rowCount starts at 1 and is incremented before use, so data
                                    // begins in sheet row 2 under the headers; colCount is
                                    // 1-based.
                                    int rowCount = 1;
                                    foreach (DataRow dr2 in _dtSelectedColumn.Rows)
                                    {
                                        string impStr = "";
                                        rowCount++;
                                        int colCount = 0;
                                        foreach (DataColumn dtclm in _dtSelectedColumn.Columns)
                                        {
                                            colCount++;
                                            dataValue = "";
                                            string curClmDataType1 = dtclm.ExtendedProperties["DataType"].ToString();
                                            string curClmDateFmt1 = dtclm.ExtendedProperties["Format"].ToString();
                                            string curClmFmt1 = dtclm.ExtendedProperties["Length"].ToString();
                                            string curClmVal21 = dtclm.ExtendedProperties["Query"].ToString();
                                            string curClmType1 = dtclm.ExtendedProperties["FieldNameType"].ToString();
                                            bool curOneTimeExcuteValue = Convert.ToBoolean(dtclm.ExtendedProperties["OneTimeExcuteValue"].ToString());

                                            dataValue = dr2[dtclm.ColumnName].ToString();

                                            // Per-row query columns are evaluated here against the
                                            // dtResult row at the same index, whose $Column
                                            // placeholders supply that row's values.
                                            if ((curClmType1.Equals("q")) && (!curClmVal21.Trim().Equals("")) && (!curOneTimeExcuteValue))
                                            {
                                                int relatedDataIndex = _dtSelectedColumn.Rows.IndexOf(dr2);
                                                DataRow drRelated = dtResult.Rows[relatedDataIndex];
                                                dataValue = getQueryValue(_cmp_id, _mcm_id, _tranYear, _dateRangeFromDate, _dateRangeToDate, _mfrCode, _mkws_id, drRelated, curClmVal21).Trim();
                                            }

                                            if (ProcessType.excel.Equals(processType))
                                            {
                                                try
                                                {
                                                    // The spreadsheet receives the value before the
                                                    // date, number, length and alignment formatting
                                                    // below, which apply only to the text line.
                                                    excel.writeCellValue(rowCount, colCount, dataValue);
                                                }
                                                catch (Exception ex)
                                                {
                                                    createExcelErrMsgForFileNoneMove = ex.Message;
                                                    processType = ProcessType.text;
                                                    createExcelForFileNoneMove = true;
                                                }
                                            }

                                            // Exactly one formatting case applies. A D value with
                                            // a format is parsed and re-formatted. An N value is
                                            // rounded to the decimals after the comma in the
                                            // length setting, or to a whole number without one,
                                            // and unparsable text becomes 0. Any other value is
                                            // cut to the length when longer. Example: length
                                            // '10,2' turns '3.456' into '3.46'; length '5' turns
                                            // 'ABCDEFG' into 'ABCDE'.
                                            if (curClmDataType1.Equals("D") && (!curClmDateFmt1.Equals("")) && (!dataValue.Equals("")))
                                            {
                                                DateTime dt = DateString.validate(dataValue);
                                                dataValue = dt.ToString(curClmDateFmt1).Trim();
                                            }
                                            else if (curClmDataType1.Equals("N") && (!dataValue.Equals("")))
                                            {
                                                string[] spitFmt = curClmFmt1.Split(new char[] { ',' });
                                                if (spitFmt.Length > 1)
                                                {
                                                    decimal val = 0;
                                                    decimal.TryParse(dataValue, out val);
                                                    dataValue = val.ToString("0." + string.Concat(Enumerable.Repeat("0", Convert.ToInt32(spitFmt[1].ToString())))).Trim();
                                                }
                                                else
                                                {
                                                    decimal val = 0;
                                                    decimal.TryParse(dataValue, out val);
                                                    dataValue = val.ToString("#0").Trim();
                                                }
                                            }
                                            else if (!curClmFmt1.Equals("") && !curClmFmt1.Contains(",") && Convert.ToInt32(curClmFmt1) < dataValue.Trim().Length)
                                            {
                                                dataValue = dataValue.Substring(0, Convert.ToInt32(curClmFmt1));
                                            }

                                            // Alignment pads after formatting, so a truncated
                                            // value is padded to its full width.
                                            if (_column_align)
                                            {
                                                dataValue = addSpace(dataValue, curClmFmt1);
                                            }

                                            if (impStr.Length > 0)
                                            {
                                                impStr += _delimiter;
                                            }

                                            // A value containing the delimiter has it replaced by
                                            // a fixed substitute character so each line keeps its
                                            // field count; a whitespace-only delimiter such as a
                                            // tab skips this step.
                                            if (!dataValue.Trim().Equals("") && !_delimiter.Trim().Equals(""))
                                            {
                                                dataValue = dataValue.Replace(_delimiter, "æ");
                                            }
                                            impStr += dataValue;
                                        }
                                        progressBar1.Value += 1;
                                        allRows.Add(impStr);
                                    }
                                    // The JSON copy uses the same projected rows with each column
                                    // renamed to its mrsd_xml_json_key_name; jsonResult is
                                    // overwritten by each section that has rows, so the file
                                    // written after the sections holds the latest conversion.
                                    if (ProcessType.json.Equals(processType))
                                    {
                                        try
                                        {
                                            DataTable dt = _dtSelectedColumn.Copy();
                                            for (int i = 0; i < clmName.Count; i++)
                                            {     
                                                dt.Columns[clmName[i]].ColumnName = clmJSONName[i];
                                            }
                                            jsonResult = JSONConvert.DataTableToJSONWithJavaScriptSerializer(dt);
                                        }
                                        catch (Exception ex)
                                        {
                                            createJSONError = true;
                                            createJSONErrMsg = ex.Message;
                                        }
                                    }
                                }
                                else if (drSection_mrsh_execute_name.Trim().Equals(""))
                                {
                                    // Sections without an execute name produce exactly one line
                                    // built from their details: 'q' runs its query once, 'c' uses
                                    // the constant, and an empty N value becomes 0 before the same
                                    // formatting rules apply. Sections whose query returned no
                                    // rows write nothing.
                                    progressBar1.Maximum = 1;
                                    progressBar1.Value = 0;
                                    string impStr = "";
                                    _rowCount++;
                                    foreach (DataRow dr2 in dtSectionDetails.Select("mrsd_mrsh_id=" + drSection_mrsh_id, " mrsd_mrsh_id,mrsd_col_order"))
                                    {
                                        curClmName = dr2["mrsd_caption"].ToString().Trim();
                                        curClmVal = dr2["mrsd_fieldname"].ToString().Trim();
                                        curClmOldVal = dr2["mrsd_xml_json_key_name"].ToString().Trim();
                                        curClmType = dr2["mrsd_fieldname_type"].ToString().Trim().ToLower();
                                        curClmFmt = dr2["mrsd_length"].ToString().Trim();
                                        curClmDataType = dr2["mrsd_datatype"].ToString().Trim();
                                        curClmDateFmt = dr2["mrsd_format"].ToString().Trim();
                                        string mrsd_col_order = dr2["mrsd_col_order"].ToString().Trim();
                                        dataValue = "";

                                        if (!curClmVal.Equals(""))
                                        {
                                            if (curClmType.ToLower().Equals("q"))
                                            {
                                                dataValue = getQueryValue(_cmp_id, _mcm_id, _tranYear, _dateRangeFromDate, _dateRangeToDate, _mfrCode, _mkws_id, curClmVal).Trim();
                                            }
                                            else if (curClmType.ToLower().Equals("c"))
                                            {
                                                dataValue = curClmVal;
                                            }
                                        }
                                        if (dataValue.Equals("") && curClmDataType.Equals("N"))
                                        {
                                            dataValue = "0";
                                        }

                                        if (curClmDataType.Equals("D") && (!curClmDateFmt.Equals("")) && (!dataValue.Equals("")))
                                        {

                                            // Here the date is parsed with Convert.ToDateTime
                                            // under the current culture, not DateString.validate
                                            // as in the row loop.
                                            DateTime dt = Convert.ToDateTime(dataValue);
                                            dataValue = dt.ToString(curClmDateFmt).Trim();
                                        }
                                        else if (curClmDataType.Equals("N") && (!dataValue.Equals("")))
                                        {
                                            string[] spitFmt = curClmFmt.Split(new char[] { ',' });
                                            if (spitFmt.Length > 1)
                                            {
                                                decimal val = 0;
                                                decimal.TryParse(dataValue, out val);
                                                dataValue = val.ToString("0." + string.Concat(Enumerable.Repeat("0", Convert.ToInt32(spitFmt[1].ToString())))).Trim();
                                            }
                                            else
                                            {
                                                decimal val = 0;
                                                decimal.TryParse(dataValue, out val);
                                                dataValue = val.ToString("#0");
                                            }
                                        }
                                        else if (!curClmFmt.Equals("") && !curClmFmt.Contains(",") && Convert.ToInt32(curClmFmt) < dataValue.Trim().Length)
                                        {
                                            dataValue = dataValue.Substring(0, Convert.ToInt32(curClmFmt)).Trim();
                                        }

                                        if (_column_align)
                                        {
                                            dataValue = addSpace(dataValue, curClmFmt);
                                        }

                                        if (impStr.Length > 0)
                                        {
                                            impStr += _delimiter;
                                        }

                                        if (!dataValue.Trim().Equals("") && !_delimiter.Trim().Equals(""))
                                        {
                                            dataValue = dataValue.Replace(_delimiter, "æ");
                                        }
                                        impStr += dataValue;
                                    }
                                    progressBar1.Value += 1;
                                    allRows.Add(impStr);
                                }
                            }

                            #region -- Clearing --
                            curClmVal = "";
                            curClmType = "";
                            #endregion
                            
                            // The text file is written even when it has no lines, under the data
                            // folder with the generated file name.
                            File.WriteAllLines(genPath2 + @"\" + genFileName, allRows.ToArray());

                            FileInfo fi = new FileInfo(genPath2 + @"\" + genFileName);
                            // The workbook is saved in the .xlsx folder under the text file's name
                            // without its extension, and only while the run is still in
                            // spreadsheet mode and a sheet exists.
                            if (ProcessType.excel.Equals(processType) && null != excel.excelSheet)
                            {
                                try
                                {
                                    excel.saveExcel(genExcelPath + @"\" + fi.Name.Replace(fi.Extension, ""));
                                }
                                catch (Exception ex)
                                {
                                    createExcelErrMsgForFileNoneMove = ex.Message;
                                    createExcelForFileNoneMove = true;
                                }
                            }

                            if (ProcessType.json.Equals(processType) && (!createJSONError))
                            {
                                try
                                {
                                    File.WriteAllText(genJSONPath + @"\" + genFileName.Replace(fi.Extension, ".json"), jsonResult);
                                }
                                catch (Exception ex)
                                {
                                    createJSONError = true;
                                    createJSONErrMsg = ex.Message;
                                }
                            }

                            // Spreadsheet failures that occurred with a sheet present are counted
                            // and listed per file; failures before any sheet existed are appended
                            // without counting, so the summary reports them as a full failure.
                            if (createExcelForFileNoneMove)
                            {
                                if (null != excel.excelSheet)
                                {
                                    createExcelErrCount++;
                                    createExcelErrMsgOldValue = createExcelErrMsg;
                                    createExcelErrMsg = createExcelErrMsgOldValue + "Excel Generate Error for " + genExcelPath + @"\" + fi.Name.Replace(fi.Extension, "") + Environment.NewLine + "Error : " + createExcelErrMsgForFileNoneMove + Environment.NewLine;
                                    createExcelErrMsgForFileNoneMove = "";
                                    createExcelForFileNoneMove = false;
                                }
                                else
                                {
                                    createExcelErrMsg = createExcelErrMsg + "Excel Generate Refrence Error" + createExcelErrMsgForFileNoneMove + Environment.NewLine;
                                }
                            }

                            if (createJSONError)
                            {
                                createJSONErrCount++;
                                createJSONErrMsgOldValue = createJSONErrMsgForFileNoneMove;
                                createJSONErrMsgForFileNoneMove = createJSONErrMsgOldValue + "JSON Generate Error for " + genJSONPath + @"\" + fi.Name.Replace(fi.Extension, ".json") + Environment.NewLine + "Error : " + createJSONErrMsg + Environment.NewLine;
                                createJSONErrMsg = "";
                                createJSONError = false;
                            }

                            // Reports generated in this run are coloured green in the grid.
                            dr.Cells["status"].Style.BackColor = Color.Green;
                            dr.Cells["mrn_name"].Style.BackColor = Color.Green;
                        }
                    }

                    if (true == reportSelected)
                    {
                        // Zipping needs files in the data folder and mcm_with_zip set; the
                        // archive, named after the base name, goes in the short-name folder, which
                        // is opened whenever any report was ticked.
                        if (Directory.GetFiles(genPath2).Length > 0)
                        {
                            if (_with_zip)
                            {
                                Calleria.Tools.Common.sevenZip.zip((new Calleria.Tools.Common.common()).getInstallPath() + "\\Zip", genPath + @"\" + genFileNameWthOutExt + ".zip", genPath2, "", true);
                            }
                        }
                        systemAPI.OpenFolder(genPath);
                    }
                    #endregion

                    #region -- Show Specified Error --

                    if (true == reportSelected)
                    {
                        // With any error text, the summary opens with success and per-type counts
                        // when at least one counted failure exists; otherwise it reports that
                        // generation failed, followed by the collected messages.
                        if (createExcelErrMsg.Trim().Length > 0 || createJSONErrMsgForFileNoneMove.Trim().Length > 0)
                        {
                            string getCaption = "Unable to generate please read below the content." + Environment.NewLine;
                            getCaption += createExcelErrMsg.Trim().Length > 0 ? createExcelErrMsg + Environment.NewLine : "";
                            getCaption += createJSONErrMsgForFileNoneMove.Trim().Length > 0 ? createJSONErrMsgForFileNoneMove : "";

                            if ((createExcelErrCount + createJSONErrCount) > 0)
                            {
                                getCaption = "MRDT files generated successfully." + Environment.NewLine;
                                getCaption += createExcelErrCount>0 ? createExcelErrCount + " excel file unable to generate please read below the content." + Environment.NewLine + createExcelErrMsg : "";
                                getCaption += createJSONErrCount>0? createJSONErrCount + " JSON file unable to generate please read below the content." + Environment.NewLine + createJSONErrMsgForFileNoneMove : "";
                            }

                            txt_ExcelGenerateErrorMessage.Text = getCaption;
                            showHideExcelMessage(true);
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // Builds the error box from the shared cur* variables, which hold the column
                    // and value of the step that was running, followed by the exception trace.
                    string message = "";
                    message = message + "Column Name :: " + curClmName + " Column Value :: " + dataValue + Environment.NewLine ;
                    if (!curClmVal.Equals(""))
                    {
                        if (curClmType.ToLower().Equals("f"))
                        {
                            message = message + "Field Name :" + curClmVal + Environment.NewLine;
                        }
                        if (curClmType.ToLower().Equals("c"))
                        {
                            message = message + "Caption :" + curClmType + Environment.NewLine;
                        }
                        if (curClmType.ToLower().Equals("q"))
                        {
                            message = message + "Query :" + curClmType + Environment.NewLine;
                        }
                    }

                    message += Calleria.Tools.Common.ExceptionTrace.Trace(ex);
                    MessageBox.Show(message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Always closes any spreadsheet instance, clears the cached login so the next
                    // protected action asks again, resets the progress bar and re-enables the
                    // form.
                    if (excel != null)
                    {
                        excel.exitExcel();
                        excel = null;
                    }

                    AppLoginLoginStatus = false;
                    progressBar1.Value = 0;
                    spc_Main.Enabled = true;
                    spc_Main.Refresh();
                }
                // The normal end of a pass; only the empty distributor code path uses continue.
                break;
            }
        }

        /// <summary>
        /// Shows or collapses the bottom error panel. Hiding returns at once when the panel is
        /// already collapsed, that is when splitter distance plus width equals the height; showing
        /// puts the splitter 180 pixels above the bottom, so a height of 348 gives distance 168,
        /// with a 143-pixel message box.
        /// </summary>
        void showHideExcelMessage(bool status)
        {
            if(!status)
            {
                if((spc_MFRAdd_ExcelGenerateError.SplitterDistance + spc_MFRAdd_ExcelGenerateError.SplitterWidth).Equals(spc_MFRAdd_ExcelGenerateError.Height))
                {                    
                    return;
                }
            }

            if(status)
            {
                spc_MFRAdd_ExcelGenerateError.Panel2.Show();
                spc_MFRAdd_ExcelGenerateError.SplitterDistance = spc_MFRAdd_ExcelGenerateError.Height - 180;
                txt_ExcelGenerateErrorMessage.Height = 143;
            }
            else
            {
                spc_MFRAdd_ExcelGenerateError.Panel2.Hide();
                spc_MFRAdd_ExcelGenerateError.SplitterDistance = spc_MFRAdd_ExcelGenerateError.Height;
            }
        }       

        /// <summary>
        /// Fixes the report grid at 355 pixels whenever the container resizes; the constructor also
        /// calls this once.
        /// </summary>
        void spc_MfrSelectedList_DateFilter_Report_Resize(object sender, EventArgs e)
        {
            dgv_ReportList.Height = 355;
        }

        void but_Json_Click(object sender, EventArgs e)
        {
            generateFile(ProcessType.json);
        }

        /// <summary>
        /// Lays lv_MfrList out below the search box so that it fills the rest of the panel, with a
        /// 2-pixel left margin, on every panel resize.
        /// </summary>
        void spc_CompanyList_Buttons_Panel2_SizeChanged(object sender, EventArgs e)
        {
            lv_MfrList.Top = txt_MfrSearch.Top + txt_MfrSearch.Height;
            lv_MfrList.Left = 2;
            lv_MfrList.Width = spc_CompanyList_Buttons.Panel2.Width - lv_MfrList.Left;
            lv_MfrList.Height = spc_CompanyList_Buttons.Panel2.Height - lv_MfrList.Top;
        }

        /// <summary>
        /// Only a user tick acts: it is ignored while cbLoading is set by the group handler, needs
        /// a login, is undone if the login fails, and otherwise reselects every listed manufacturer
        /// by clearing and then selecting all. Unticking does nothing here; the flag is stored only
        /// when the group is saved.
        /// </summary>
        void chk_AlwaysGetInMFRList_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            if(chk.Checked)
            {
                if (cbLoading)
                {
                    return;
                }

                if (!AppLoginLoginStatus)
                {
                    ApplicationLogin ctrl = new ApplicationLogin(false);
                    ctrl.ShowDialog();
                    AppLoginLoginStatus = ctrl.LoginStatus;
                }


                if (!AppLoginLoginStatus)
                {
                    chk.Checked = false;
                    return;
                }
                but_UnselectAll_Click(but_UnselectAll, new EventArgs());
                but_SelectAll_Click(but_SelectAll, new EventArgs());
            }
        }

        void tsb_SpecifiedColumnUserInput_Click(object sender, EventArgs e)
        {

        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        private SplitContainer spc_Main;
        private SplitContainer spc_CompanyList_Data;
        private ToolStrip ts_Menu;
        private ToolStripButton tsb_MRCompanySetting;
        private ToolStripButton tsb_ReportSettingView;
        private ComboBox cb_CompanyName;
        private DateTimePicker dtp_ToDate;
        private Label lbl_ToDate;
        private DateTimePicker dtp_FromDate;
        private Label lbl_FromDate;
        private Button but_GenerateFile;
        private ToolStripButton tsb_Close;
        private Label lbl_MSN;
        private ComboBox cb_MRName;
        private Label lbl_CompanyName;
        private SplitContainer spc_CompanyList_Buttons;
        private ListView lv_MfrList;
        private SplitContainer spc_MfrSelectedList_DateFilter_Report;
        /// <summary>
        /// Selected manufacturers; its entries are clones of lv_MfrList items and are matched to
        /// them by name.
        /// </summary>
        private ListView lv_MfrSelected;
        private TextBox txt_MfrSearch;
        private Label label1;
        private ComboBox cb_MfrGroupList;
        private Label label2;
        private Label label3;
        private SplitContainer spc_MfrSelectedList_AddGroup;
        private Button but_AddUpdateGroup;
        private TextBox txt_Group;
        private Label label4;
        private GroupBox gb_Filter;
        private TableLayoutPanel tlp_Filter;
        private SplitContainer spc_Title_MFRSelected;
        private Label label5;
        private Label label6;
        private ComboBox cb_TranYear;
        private SplitContainer spc_ReportData_Progress;
        private ProgressBar progressBar1;
        private SplitContainer spc_Company_MFRSelected;
        private ImageList imageList1;
        private ToolStripButton tsb_ReportColumnSetting;
        /// <summary>
        /// Report names with the status checkbox column, bound in loadReport; the status values
        /// decide which reports generateFile processes.
        /// </summary>
        private DataGridView dgv_ReportList;
        private SplitContainer spc_GroupList;
        private Button but_UnselectAll;
        private Button but_SelectAll;
        private Button but_Excel;
        private Label lbl_ReportProcessName;
        /// <summary>
        /// Horizontal split whose bottom panel is the error area shown and collapsed by
        /// showHideExcelMessage; Panel2MinSize 0 lets it close completely.
        /// </summary>
        private SplitContainer spc_MFRAdd_ExcelGenerateError;
        private TextBox txt_ExcelGenerateErrorMessage;
        private Label lbl_GenerateExcelErrorTitle;
        private Button but_Json;
        private ToolStripButton tsb_SpecifiedColumnUserInput;
        private CheckBox chk_AlwaysGetInMFRList;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout of nested split containers holding the toolbar, the MR, company
        /// and manufacturer column, the group and selected list above the error panel, and the date
        /// filter, report grid and generate buttons. It wires most event handlers; the constructor
        /// adds the toolbar cursor and combo-box handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MRDT));
            this.spc_Main = new SplitContainer();
            this.ts_Menu = new ToolStrip();
            this.tsb_MRCompanySetting = new ToolStripButton();
            this.tsb_ReportColumnSetting = new ToolStripButton();
            this.tsb_ReportSettingView = new ToolStripButton();
            this.tsb_SpecifiedColumnUserInput = new ToolStripButton();
            this.tsb_Close = new ToolStripButton();
            this.spc_CompanyList_Data = new SplitContainer();
            this.spc_CompanyList_Buttons = new SplitContainer();
            this.but_UnselectAll = new Button();
            this.but_SelectAll = new Button();
            this.cb_CompanyName = new ComboBox();
            this.lbl_MSN = new Label();
            this.cb_MRName = new ComboBox();
            this.lbl_CompanyName = new Label();
            this.label3 = new Label();
            this.lv_MfrList = new ListView();
            this.txt_MfrSearch = new TextBox();
            this.label1 = new Label();
            this.spc_MfrSelectedList_DateFilter_Report = new SplitContainer();
            this.spc_MFRAdd_ExcelGenerateError = new SplitContainer();
            this.spc_MfrSelectedList_AddGroup = new SplitContainer();
            this.spc_Company_MFRSelected = new SplitContainer();
            this.spc_GroupList = new SplitContainer();
            this.label2 = new Label();
            this.cb_MfrGroupList = new ComboBox();
            this.spc_Title_MFRSelected = new SplitContainer();
            this.label5 = new Label();
            this.lv_MfrSelected = new ListView();
            this.but_AddUpdateGroup = new Button();
            this.txt_Group = new TextBox();
            this.label4 = new Label();
            this.chk_AlwaysGetInMFRList = new CheckBox();
            this.txt_ExcelGenerateErrorMessage = new TextBox();
            this.lbl_GenerateExcelErrorTitle = new Label();
            this.spc_ReportData_Progress = new SplitContainer();
            this.but_Json = new Button();
            this.but_Excel = new Button();
            this.but_GenerateFile = new Button();
            this.dgv_ReportList = new DataGridView();
            this.lbl_ReportProcessName = new Label();
            this.gb_Filter = new GroupBox();
            this.tlp_Filter = new TableLayoutPanel();
            this.label6 = new Label();
            this.dtp_ToDate = new DateTimePicker();
            this.lbl_ToDate = new Label();
            this.lbl_FromDate = new Label();
            this.dtp_FromDate = new DateTimePicker();
            this.cb_TranYear = new ComboBox();
            this.progressBar1 = new ProgressBar();
            this.imageList1 = new ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            this.ts_Menu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_CompanyList_Data)).BeginInit();
            this.spc_CompanyList_Data.Panel1.SuspendLayout();
            this.spc_CompanyList_Data.Panel2.SuspendLayout();
            this.spc_CompanyList_Data.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_CompanyList_Buttons)).BeginInit();
            this.spc_CompanyList_Buttons.Panel1.SuspendLayout();
            this.spc_CompanyList_Buttons.Panel2.SuspendLayout();
            this.spc_CompanyList_Buttons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_MfrSelectedList_DateFilter_Report)).BeginInit();
            this.spc_MfrSelectedList_DateFilter_Report.Panel1.SuspendLayout();
            this.spc_MfrSelectedList_DateFilter_Report.Panel2.SuspendLayout();
            this.spc_MfrSelectedList_DateFilter_Report.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_MFRAdd_ExcelGenerateError)).BeginInit();
            this.spc_MFRAdd_ExcelGenerateError.Panel1.SuspendLayout();
            this.spc_MFRAdd_ExcelGenerateError.Panel2.SuspendLayout();
            this.spc_MFRAdd_ExcelGenerateError.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_MfrSelectedList_AddGroup)).BeginInit();
            this.spc_MfrSelectedList_AddGroup.Panel1.SuspendLayout();
            this.spc_MfrSelectedList_AddGroup.Panel2.SuspendLayout();
            this.spc_MfrSelectedList_AddGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Company_MFRSelected)).BeginInit();
            this.spc_Company_MFRSelected.Panel1.SuspendLayout();
            this.spc_Company_MFRSelected.Panel2.SuspendLayout();
            this.spc_Company_MFRSelected.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_GroupList)).BeginInit();
            this.spc_GroupList.Panel1.SuspendLayout();
            this.spc_GroupList.Panel2.SuspendLayout();
            this.spc_GroupList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Title_MFRSelected)).BeginInit();
            this.spc_Title_MFRSelected.Panel1.SuspendLayout();
            this.spc_Title_MFRSelected.Panel2.SuspendLayout();
            this.spc_Title_MFRSelected.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_ReportData_Progress)).BeginInit();
            this.spc_ReportData_Progress.Panel1.SuspendLayout();
            this.spc_ReportData_Progress.Panel2.SuspendLayout();
            this.spc_ReportData_Progress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_ReportList)).BeginInit();
            this.gb_Filter.SuspendLayout();
            this.tlp_Filter.SuspendLayout();
            this.SuspendLayout();
            // 
            // spc_Main
            // 
            this.spc_Main.Dock = DockStyle.Fill;
            this.spc_Main.FixedPanel = FixedPanel.Panel1;
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new Point(0, 0);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = Orientation.Horizontal;
            this.spc_Main.Panel1.Controls.Add(this.ts_Menu);
            this.spc_Main.Panel2.Controls.Add(this.spc_CompanyList_Data);
            this.spc_Main.Size = new Size(1362, 412);
            this.spc_Main.SplitterDistance = 60;
            this.spc_Main.TabIndex = 1;
            // 
            // ts_Menu
            // 
            this.ts_Menu.BackColor = Color.Gainsboro;
            this.ts_Menu.Dock = DockStyle.Fill;
            this.ts_Menu.Items.AddRange(new ToolStripItem[] {
            this.tsb_MRCompanySetting,
            this.tsb_ReportColumnSetting,
            this.tsb_ReportSettingView,
            this.tsb_SpecifiedColumnUserInput,
            this.tsb_Close});
            this.ts_Menu.Location = new Point(0, 0);
            this.ts_Menu.Name = "ts_Menu";
            this.ts_Menu.Size = new Size(1362, 60);
            this.ts_Menu.TabIndex = 0;
            this.ts_Menu.Text = "toolStrip1";
            // 
            // tsb_MRCompanySetting
            // 
            this.tsb_MRCompanySetting.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.tsb_MRCompanySetting.Image = ((Image)(resources.GetObject("tsb_MRCompanySetting.Image")));
            this.tsb_MRCompanySetting.ImageTransparentColor = Color.Magenta;
            this.tsb_MRCompanySetting.Name = "tsb_MRCompanySetting";
            this.tsb_MRCompanySetting.Size = new Size(149, 57);
            this.tsb_MRCompanySetting.Text = "MR Company Setting";
            this.tsb_MRCompanySetting.TextDirection = ToolStripTextDirection.Horizontal;
            this.tsb_MRCompanySetting.TextImageRelation = TextImageRelation.ImageAboveText;
            this.tsb_MRCompanySetting.Click += new EventHandler(this.tsb_MRCompanySetting_Click);
            // 
            // tsb_ReportColumnSetting
            // 
            this.tsb_ReportColumnSetting.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.tsb_ReportColumnSetting.Image = ((Image)(resources.GetObject("tsb_ReportColumnSetting.Image")));
            this.tsb_ReportColumnSetting.ImageTransparentColor = Color.Magenta;
            this.tsb_ReportColumnSetting.Name = "tsb_ReportColumnSetting";
            this.tsb_ReportColumnSetting.Size = new Size(160, 57);
            this.tsb_ReportColumnSetting.Text = "Report Column Setting";
            this.tsb_ReportColumnSetting.TextDirection = ToolStripTextDirection.Horizontal;
            this.tsb_ReportColumnSetting.TextImageRelation = TextImageRelation.ImageAboveText;
            this.tsb_ReportColumnSetting.Click += new EventHandler(this.tsb_ReportColumnSetting_Click);
            // 
            // tsb_ReportSettingView
            // 
            this.tsb_ReportSettingView.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.tsb_ReportSettingView.Image = ((Image)(resources.GetObject("tsb_ReportSettingView.Image")));
            this.tsb_ReportSettingView.ImageTransparentColor = Color.Magenta;
            this.tsb_ReportSettingView.Name = "tsb_ReportSettingView";
            this.tsb_ReportSettingView.Size = new Size(144, 57);
            this.tsb_ReportSettingView.Text = "Report Setting View";
            this.tsb_ReportSettingView.TextDirection = ToolStripTextDirection.Horizontal;
            this.tsb_ReportSettingView.TextImageRelation = TextImageRelation.ImageAboveText;
            this.tsb_ReportSettingView.Click += new EventHandler(this.tsb_ReportSettingView_Click);
            // 
            // tsb_SpecifiedColumnUserInput
            // 
            this.tsb_SpecifiedColumnUserInput.BackColor = Color.Gainsboro;
            this.tsb_SpecifiedColumnUserInput.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.tsb_SpecifiedColumnUserInput.Image = ((Image)(resources.GetObject("tsb_SpecifiedColumnUserInput.Image")));
            this.tsb_SpecifiedColumnUserInput.ImageTransparentColor = Color.Magenta;
            this.tsb_SpecifiedColumnUserInput.Name = "tsb_SpecifiedColumnUserInput";
            this.tsb_SpecifiedColumnUserInput.Size = new Size(198, 57);
            this.tsb_SpecifiedColumnUserInput.Text = "Specified Column User Input";
            this.tsb_SpecifiedColumnUserInput.TextDirection = ToolStripTextDirection.Horizontal;
            this.tsb_SpecifiedColumnUserInput.TextImageRelation = TextImageRelation.ImageAboveText;
            this.tsb_SpecifiedColumnUserInput.Click += new EventHandler(this.tsb_SpecifiedColumnUserInput_Click);
            // 
            // tsb_Close
            // 
            this.tsb_Close.BackColor = Color.Gainsboro;
            this.tsb_Close.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.tsb_Close.Image = ((Image)(resources.GetObject("tsb_Close.Image")));
            this.tsb_Close.ImageTransparentColor = Color.Magenta;
            this.tsb_Close.Name = "tsb_Close";
            this.tsb_Close.Size = new Size(47, 57);
            this.tsb_Close.Text = "Close";
            this.tsb_Close.TextDirection = ToolStripTextDirection.Horizontal;
            this.tsb_Close.TextImageRelation = TextImageRelation.ImageAboveText;
            this.tsb_Close.Click += new EventHandler(this.tsb_Close_Click);
            // 
            // spc_CompanyList_Data
            // 
            this.spc_CompanyList_Data.Dock = DockStyle.Fill;
            this.spc_CompanyList_Data.FixedPanel = FixedPanel.Panel1;
            this.spc_CompanyList_Data.IsSplitterFixed = true;
            this.spc_CompanyList_Data.Location = new Point(0, 0);
            this.spc_CompanyList_Data.Name = "spc_CompanyList_Data";
            this.spc_CompanyList_Data.Panel1.Controls.Add(this.spc_CompanyList_Buttons);
            this.spc_CompanyList_Data.Panel2.Controls.Add(this.spc_MfrSelectedList_DateFilter_Report);
            this.spc_CompanyList_Data.Size = new Size(1362, 348);
            this.spc_CompanyList_Data.SplitterDistance = 350;
            this.spc_CompanyList_Data.SplitterWidth = 1;
            this.spc_CompanyList_Data.TabIndex = 1;
            // 
            // spc_CompanyList_Buttons
            // 
            this.spc_CompanyList_Buttons.Dock = DockStyle.Fill;
            this.spc_CompanyList_Buttons.FixedPanel = FixedPanel.Panel1;
            this.spc_CompanyList_Buttons.IsSplitterFixed = true;
            this.spc_CompanyList_Buttons.Location = new Point(0, 0);
            this.spc_CompanyList_Buttons.Name = "spc_CompanyList_Buttons";
            this.spc_CompanyList_Buttons.Orientation = Orientation.Horizontal;
            this.spc_CompanyList_Buttons.Panel1.Controls.Add(this.but_UnselectAll);
            this.spc_CompanyList_Buttons.Panel1.Controls.Add(this.but_SelectAll);
            this.spc_CompanyList_Buttons.Panel1.Controls.Add(this.cb_CompanyName);
            this.spc_CompanyList_Buttons.Panel1.Controls.Add(this.lbl_MSN);
            this.spc_CompanyList_Buttons.Panel1.Controls.Add(this.cb_MRName);
            this.spc_CompanyList_Buttons.Panel1.Controls.Add(this.lbl_CompanyName);
            this.spc_CompanyList_Buttons.Panel1.Controls.Add(this.label3);
            this.spc_CompanyList_Buttons.Panel2.Controls.Add(this.lv_MfrList);
            this.spc_CompanyList_Buttons.Panel2.Controls.Add(this.txt_MfrSearch);
            this.spc_CompanyList_Buttons.Panel2.Controls.Add(this.label1);
            this.spc_CompanyList_Buttons.Panel2.SizeChanged += new EventHandler(this.spc_CompanyList_Buttons_Panel2_SizeChanged);
            this.spc_CompanyList_Buttons.Size = new Size(350, 348);
            this.spc_CompanyList_Buttons.SplitterDistance = 103;
            this.spc_CompanyList_Buttons.SplitterWidth = 1;
            this.spc_CompanyList_Buttons.TabIndex = 2;
            // 
            // but_UnselectAll
            // 
            this.but_UnselectAll.AutoSize = true;
            this.but_UnselectAll.Cursor = Cursors.Hand;
            this.but_UnselectAll.Location = new Point(174, 76);
            this.but_UnselectAll.Name = "but_UnselectAll";
            this.but_UnselectAll.Size = new Size(172, 26);
            this.but_UnselectAll.TabIndex = 7;
            this.but_UnselectAll.Text = "Unselect All";
            this.but_UnselectAll.UseVisualStyleBackColor = true;
            this.but_UnselectAll.Click += new EventHandler(this.but_UnselectAll_Click);
            // 
            // but_SelectAll
            // 
            this.but_SelectAll.AutoSize = true;
            this.but_SelectAll.Cursor = Cursors.Hand;
            this.but_SelectAll.Location = new Point(3, 76);
            this.but_SelectAll.Name = "but_SelectAll";
            this.but_SelectAll.Size = new Size(172, 26);
            this.but_SelectAll.TabIndex = 6;
            this.but_SelectAll.Text = "Select All";
            this.but_SelectAll.UseVisualStyleBackColor = true;
            this.but_SelectAll.Click += new EventHandler(this.but_SelectAll_Click);
            // 
            // cb_CompanyName
            // 
            this.cb_CompanyName.Cursor = Cursors.Hand;
            this.cb_CompanyName.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_CompanyName.Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cb_CompanyName.FormattingEnabled = true;
            this.cb_CompanyName.Location = new Point(112, 29);
            this.cb_CompanyName.Name = "cb_CompanyName";
            this.cb_CompanyName.Size = new Size(234, 24);
            this.cb_CompanyName.TabIndex = 0;
            // 
            // lbl_MSN
            // 
            this.lbl_MSN.Location = new Point(3, 8);
            this.lbl_MSN.Name = "lbl_MSN";
            this.lbl_MSN.Size = new Size(94, 15);
            this.lbl_MSN.TabIndex = 1;
            this.lbl_MSN.Text = "M.R Name";
            this.lbl_MSN.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cb_MRName
            // 
            this.cb_MRName.Cursor = Cursors.Hand;
            this.cb_MRName.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_MRName.FormattingEnabled = true;
            this.cb_MRName.Location = new Point(112, 3);
            this.cb_MRName.Name = "cb_MRName";
            this.cb_MRName.Size = new Size(235, 24);
            this.cb_MRName.TabIndex = 2;
            // 
            // lbl_CompanyName
            // 
            this.lbl_CompanyName.Location = new Point(3, 34);
            this.lbl_CompanyName.Name = "lbl_CompanyName";
            this.lbl_CompanyName.Size = new Size(109, 14);
            this.lbl_CompanyName.TabIndex = 6;
            this.lbl_CompanyName.Text = "Company Name";
            this.lbl_CompanyName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.BackColor = Color.Silver;
            this.label3.BorderStyle = BorderStyle.FixedSingle;
            this.label3.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label3.ForeColor = Color.MediumBlue;
            this.label3.Location = new Point(3, 57);
            this.label3.Name = "label3";
            this.label3.Size = new Size(343, 18);
            this.label3.TabIndex = 7;
            this.label3.Text = "Manafacture List";
            this.label3.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lv_MfrList
            // 
            this.lv_MfrList.CheckBoxes = true;
            this.lv_MfrList.Cursor = Cursors.Hand;
            this.lv_MfrList.Location = new Point(12, 31);
            this.lv_MfrList.Name = "lv_MfrList";
            this.lv_MfrList.Size = new Size(311, 232);
            this.lv_MfrList.TabIndex = 0;
            this.lv_MfrList.UseCompatibleStateImageBehavior = false;
            this.lv_MfrList.View = View.Details;
            this.lv_MfrList.ItemChecked += new ItemCheckedEventHandler(this.lv_MfrList_ItemChecked);
            // 
            // txt_MfrSearch
            // 
            this.txt_MfrSearch.BorderStyle = BorderStyle.FixedSingle;
            this.txt_MfrSearch.Font = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txt_MfrSearch.Location = new Point(59, 3);
            this.txt_MfrSearch.Multiline = true;
            this.txt_MfrSearch.Name = "txt_MfrSearch";
            this.txt_MfrSearch.Size = new Size(288, 22);
            this.txt_MfrSearch.TabIndex = 2;
            this.txt_MfrSearch.TextChanged += new EventHandler(this.txt_MfrSearch_TextChanged);
            // 
            // label1
            // 
            this.label1.Location = new Point(3, 5);
            this.label1.Name = "label1";
            this.label1.Size = new Size(56, 18);
            this.label1.TabIndex = 1;
            this.label1.Text = "Search";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // spc_MfrSelectedList_DateFilter_Report
            // 
            this.spc_MfrSelectedList_DateFilter_Report.Dock = DockStyle.Fill;
            this.spc_MfrSelectedList_DateFilter_Report.Location = new Point(0, 0);
            this.spc_MfrSelectedList_DateFilter_Report.Name = "spc_MfrSelectedList_DateFilter_Report";
            this.spc_MfrSelectedList_DateFilter_Report.Panel1.Controls.Add(this.spc_MFRAdd_ExcelGenerateError);
            this.spc_MfrSelectedList_DateFilter_Report.Panel2.Controls.Add(this.spc_ReportData_Progress);
            this.spc_MfrSelectedList_DateFilter_Report.Size = new Size(1011, 348);
            this.spc_MfrSelectedList_DateFilter_Report.SplitterDistance = 664;
            this.spc_MfrSelectedList_DateFilter_Report.SplitterWidth = 1;
            this.spc_MfrSelectedList_DateFilter_Report.TabIndex = 1;
            this.spc_MfrSelectedList_DateFilter_Report.Resize += new EventHandler(this.spc_MfrSelectedList_DateFilter_Report_Resize);
            // 
            // spc_MFRAdd_ExcelGenerateError
            // 
            this.spc_MFRAdd_ExcelGenerateError.Dock = DockStyle.Fill;
            this.spc_MFRAdd_ExcelGenerateError.Location = new Point(0, 0);
            this.spc_MFRAdd_ExcelGenerateError.Name = "spc_MFRAdd_ExcelGenerateError";
            this.spc_MFRAdd_ExcelGenerateError.Orientation = Orientation.Horizontal;
            this.spc_MFRAdd_ExcelGenerateError.Panel1.Controls.Add(this.spc_MfrSelectedList_AddGroup);
            this.spc_MFRAdd_ExcelGenerateError.Panel2.Controls.Add(this.txt_ExcelGenerateErrorMessage);
            this.spc_MFRAdd_ExcelGenerateError.Panel2.Controls.Add(this.lbl_GenerateExcelErrorTitle);
            this.spc_MFRAdd_ExcelGenerateError.Panel2MinSize = 0;
            this.spc_MFRAdd_ExcelGenerateError.Size = new Size(664, 348);
            this.spc_MFRAdd_ExcelGenerateError.SplitterDistance = 174;
            this.spc_MFRAdd_ExcelGenerateError.SplitterWidth = 1;
            this.spc_MFRAdd_ExcelGenerateError.TabIndex = 3;
            // 
            // spc_MfrSelectedList_AddGroup
            // 
            this.spc_MfrSelectedList_AddGroup.BorderStyle = BorderStyle.FixedSingle;
            this.spc_MfrSelectedList_AddGroup.Dock = DockStyle.Fill;
            this.spc_MfrSelectedList_AddGroup.FixedPanel = FixedPanel.Panel2;
            this.spc_MfrSelectedList_AddGroup.IsSplitterFixed = true;
            this.spc_MfrSelectedList_AddGroup.Location = new Point(0, 0);
            this.spc_MfrSelectedList_AddGroup.Name = "spc_MfrSelectedList_AddGroup";
            this.spc_MfrSelectedList_AddGroup.Orientation = Orientation.Horizontal;
            this.spc_MfrSelectedList_AddGroup.Panel1.Controls.Add(this.spc_Company_MFRSelected);
            this.spc_MfrSelectedList_AddGroup.Panel2.Controls.Add(this.but_AddUpdateGroup);
            this.spc_MfrSelectedList_AddGroup.Panel2.Controls.Add(this.txt_Group);
            this.spc_MfrSelectedList_AddGroup.Panel2.Controls.Add(this.label4);
            this.spc_MfrSelectedList_AddGroup.Panel2.Controls.Add(this.chk_AlwaysGetInMFRList);
            this.spc_MfrSelectedList_AddGroup.Panel2MinSize = 32;
            this.spc_MfrSelectedList_AddGroup.Size = new Size(664, 174);
            this.spc_MfrSelectedList_AddGroup.SplitterDistance = 141;
            this.spc_MfrSelectedList_AddGroup.SplitterWidth = 1;
            this.spc_MfrSelectedList_AddGroup.TabIndex = 2;
            // 
            // spc_Company_MFRSelected
            // 
            this.spc_Company_MFRSelected.Dock = DockStyle.Fill;
            this.spc_Company_MFRSelected.FixedPanel = FixedPanel.Panel1;
            this.spc_Company_MFRSelected.IsSplitterFixed = true;
            this.spc_Company_MFRSelected.Location = new Point(0, 0);
            this.spc_Company_MFRSelected.Name = "spc_Company_MFRSelected";
            this.spc_Company_MFRSelected.Orientation = Orientation.Horizontal;
            this.spc_Company_MFRSelected.Panel1.Controls.Add(this.spc_GroupList);
            this.spc_Company_MFRSelected.Panel2.Controls.Add(this.spc_Title_MFRSelected);
            this.spc_Company_MFRSelected.Size = new Size(662, 139);
            this.spc_Company_MFRSelected.SplitterDistance = 26;
            this.spc_Company_MFRSelected.SplitterWidth = 1;
            this.spc_Company_MFRSelected.TabIndex = 3;
            // 
            // spc_GroupList
            // 
            this.spc_GroupList.Dock = DockStyle.Fill;
            this.spc_GroupList.FixedPanel = FixedPanel.Panel1;
            this.spc_GroupList.IsSplitterFixed = true;
            this.spc_GroupList.Location = new Point(0, 0);
            this.spc_GroupList.Name = "spc_GroupList";
            this.spc_GroupList.Panel1.Controls.Add(this.label2);
            this.spc_GroupList.Panel2.Controls.Add(this.cb_MfrGroupList);
            this.spc_GroupList.Size = new Size(662, 26);
            this.spc_GroupList.SplitterDistance = 108;
            this.spc_GroupList.SplitterWidth = 1;
            this.spc_GroupList.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Dock = DockStyle.Fill;
            this.label2.Location = new Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(108, 26);
            this.label2.TabIndex = 2;
            this.label2.Text = "Group Name";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cb_MfrGroupList
            // 
            this.cb_MfrGroupList.Cursor = Cursors.Hand;
            this.cb_MfrGroupList.Dock = DockStyle.Fill;
            this.cb_MfrGroupList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_MfrGroupList.Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cb_MfrGroupList.FormattingEnabled = true;
            this.cb_MfrGroupList.Location = new Point(0, 0);
            this.cb_MfrGroupList.Name = "cb_MfrGroupList";
            this.cb_MfrGroupList.Size = new Size(553, 24);
            this.cb_MfrGroupList.TabIndex = 3;
            // 
            // spc_Title_MFRSelected
            // 
            this.spc_Title_MFRSelected.Dock = DockStyle.Fill;
            this.spc_Title_MFRSelected.FixedPanel = FixedPanel.Panel1;
            this.spc_Title_MFRSelected.IsSplitterFixed = true;
            this.spc_Title_MFRSelected.Location = new Point(0, 0);
            this.spc_Title_MFRSelected.Margin = new Padding(0);
            this.spc_Title_MFRSelected.Name = "spc_Title_MFRSelected";
            this.spc_Title_MFRSelected.Orientation = Orientation.Horizontal;
            this.spc_Title_MFRSelected.Panel1.Controls.Add(this.label5);
            this.spc_Title_MFRSelected.Panel2.Controls.Add(this.lv_MfrSelected);
            this.spc_Title_MFRSelected.Size = new Size(662, 112);
            this.spc_Title_MFRSelected.SplitterDistance = 35;
            this.spc_Title_MFRSelected.SplitterWidth = 1;
            this.spc_Title_MFRSelected.TabIndex = 2;
            // 
            // label5
            // 
            this.label5.BackColor = Color.Silver;
            this.label5.BorderStyle = BorderStyle.FixedSingle;
            this.label5.Dock = DockStyle.Fill;
            this.label5.Font = new Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label5.ForeColor = Color.MediumBlue;
            this.label5.Location = new Point(0, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(662, 35);
            this.label5.TabIndex = 8;
            this.label5.Text = "Selected Manafacture List";
            this.label5.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lv_MfrSelected
            // 
            this.lv_MfrSelected.CheckBoxes = true;
            this.lv_MfrSelected.Cursor = Cursors.Hand;
            this.lv_MfrSelected.Dock = DockStyle.Fill;
            this.lv_MfrSelected.Location = new Point(0, 0);
            this.lv_MfrSelected.Name = "lv_MfrSelected";
            this.lv_MfrSelected.Size = new Size(662, 76);
            this.lv_MfrSelected.TabIndex = 1;
            this.lv_MfrSelected.UseCompatibleStateImageBehavior = false;
            this.lv_MfrSelected.View = View.Details;
            // 
            // but_AddUpdateGroup
            // 
            this.but_AddUpdateGroup.Cursor = Cursors.Hand;
            this.but_AddUpdateGroup.Dock = DockStyle.Left;
            this.but_AddUpdateGroup.Location = new Point(584, 0);
            this.but_AddUpdateGroup.Name = "but_AddUpdateGroup";
            this.but_AddUpdateGroup.Size = new Size(78, 30);
            this.but_AddUpdateGroup.TabIndex = 5;
            this.but_AddUpdateGroup.Text = "Create";
            this.but_AddUpdateGroup.UseVisualStyleBackColor = true;
            this.but_AddUpdateGroup.Click += new EventHandler(this.but_AddUpdateGroup_Click);
            // 
            // txt_Group
            // 
            this.txt_Group.BorderStyle = BorderStyle.FixedSingle;
            this.txt_Group.Dock = DockStyle.Left;
            this.txt_Group.Location = new Point(434, 0);
            this.txt_Group.MaxLength = 50;
            this.txt_Group.Multiline = true;
            this.txt_Group.Name = "txt_Group";
            this.txt_Group.Size = new Size(150, 30);
            this.txt_Group.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.Dock = DockStyle.Left;
            this.label4.Location = new Point(331, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(103, 30);
            this.label4.TabIndex = 3;
            this.label4.Text = "Group Name";
            this.label4.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // chk_AlwaysGetInMFRList
            // 
            this.chk_AlwaysGetInMFRList.AutoSize = true;
            this.chk_AlwaysGetInMFRList.Cursor = Cursors.Hand;
            this.chk_AlwaysGetInMFRList.Dock = DockStyle.Left;
            this.chk_AlwaysGetInMFRList.Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.chk_AlwaysGetInMFRList.Location = new Point(0, 0);
            this.chk_AlwaysGetInMFRList.Name = "chk_AlwaysGetInMFRList";
            this.chk_AlwaysGetInMFRList.Size = new Size(331, 30);
            this.chk_AlwaysGetInMFRList.TabIndex = 8;
            this.chk_AlwaysGetInMFRList.Text = "Auto Select All MFR at the processing time.";
            this.chk_AlwaysGetInMFRList.UseVisualStyleBackColor = true;
            this.chk_AlwaysGetInMFRList.CheckedChanged += new EventHandler(this.chk_AlwaysGetInMFRList_CheckedChanged);
            // 
            // txt_ExcelGenerateErrorMessage
            // 
            this.txt_ExcelGenerateErrorMessage.BorderStyle = BorderStyle.FixedSingle;
            this.txt_ExcelGenerateErrorMessage.Dock = DockStyle.Top;
            this.txt_ExcelGenerateErrorMessage.Location = new Point(0, 29);
            this.txt_ExcelGenerateErrorMessage.Multiline = true;
            this.txt_ExcelGenerateErrorMessage.Name = "txt_ExcelGenerateErrorMessage";
            this.txt_ExcelGenerateErrorMessage.ReadOnly = true;
            this.txt_ExcelGenerateErrorMessage.ScrollBars = ScrollBars.Both;
            this.txt_ExcelGenerateErrorMessage.Size = new Size(664, 76);
            this.txt_ExcelGenerateErrorMessage.TabIndex = 0;
            // 
            // lbl_GenerateExcelErrorTitle
            // 
            this.lbl_GenerateExcelErrorTitle.BackColor = Color.OrangeRed;
            this.lbl_GenerateExcelErrorTitle.BorderStyle = BorderStyle.FixedSingle;
            this.lbl_GenerateExcelErrorTitle.Dock = DockStyle.Top;
            this.lbl_GenerateExcelErrorTitle.Font = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbl_GenerateExcelErrorTitle.ForeColor = Color.White;
            this.lbl_GenerateExcelErrorTitle.Location = new Point(0, 0);
            this.lbl_GenerateExcelErrorTitle.Name = "lbl_GenerateExcelErrorTitle";
            this.lbl_GenerateExcelErrorTitle.Size = new Size(664, 29);
            this.lbl_GenerateExcelErrorTitle.TabIndex = 7;
            this.lbl_GenerateExcelErrorTitle.Text = "Error Messgae For Excel Generate ";
            this.lbl_GenerateExcelErrorTitle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // spc_ReportData_Progress
            // 
            this.spc_ReportData_Progress.BorderStyle = BorderStyle.FixedSingle;
            this.spc_ReportData_Progress.Dock = DockStyle.Fill;
            this.spc_ReportData_Progress.FixedPanel = FixedPanel.Panel2;
            this.spc_ReportData_Progress.IsSplitterFixed = true;
            this.spc_ReportData_Progress.Location = new Point(0, 0);
            this.spc_ReportData_Progress.Name = "spc_ReportData_Progress";
            this.spc_ReportData_Progress.Orientation = Orientation.Horizontal;
            this.spc_ReportData_Progress.Panel1.Controls.Add(this.but_Json);
            this.spc_ReportData_Progress.Panel1.Controls.Add(this.but_Excel);
            this.spc_ReportData_Progress.Panel1.Controls.Add(this.but_GenerateFile);
            this.spc_ReportData_Progress.Panel1.Controls.Add(this.dgv_ReportList);
            this.spc_ReportData_Progress.Panel1.Controls.Add(this.lbl_ReportProcessName);
            this.spc_ReportData_Progress.Panel1.Controls.Add(this.gb_Filter);
            this.spc_ReportData_Progress.Panel2.Controls.Add(this.progressBar1);
            this.spc_ReportData_Progress.Size = new Size(346, 348);
            this.spc_ReportData_Progress.SplitterDistance = 322;
            this.spc_ReportData_Progress.SplitterWidth = 1;
            this.spc_ReportData_Progress.TabIndex = 1;
            // 
            // but_Json
            // 
            this.but_Json.Cursor = Cursors.Hand;
            this.but_Json.Dock = DockStyle.Top;
            this.but_Json.Location = new Point(0, 283);
            this.but_Json.Name = "but_Json";
            this.but_Json.Size = new Size(344, 40);
            this.but_Json.TabIndex = 7;
            this.but_Json.Text = "Generate MRDT File [With JSON File]";
            this.but_Json.UseVisualStyleBackColor = true;
            this.but_Json.Click += new EventHandler(this.but_Json_Click);
            // 
            // but_Excel
            // 
            this.but_Excel.Cursor = Cursors.Hand;
            this.but_Excel.Dock = DockStyle.Top;
            this.but_Excel.Location = new Point(0, 243);
            this.but_Excel.Name = "but_Excel";
            this.but_Excel.Size = new Size(344, 40);
            this.but_Excel.TabIndex = 5;
            this.but_Excel.Text = "Generate MRDT File [With Excel File]";
            this.but_Excel.UseVisualStyleBackColor = true;
            this.but_Excel.Click += new EventHandler(this.but_Excel_Click);
            // 
            // but_GenerateFile
            // 
            this.but_GenerateFile.Cursor = Cursors.Hand;
            this.but_GenerateFile.Dock = DockStyle.Top;
            this.but_GenerateFile.Location = new Point(0, 203);
            this.but_GenerateFile.Name = "but_GenerateFile";
            this.but_GenerateFile.Size = new Size(344, 40);
            this.but_GenerateFile.TabIndex = 4;
            this.but_GenerateFile.Text = "Generate MRDT File";
            this.but_GenerateFile.UseVisualStyleBackColor = true;
            this.but_GenerateFile.Click += new EventHandler(this.but_GenerateFile_Click);
            // 
            // dgv_ReportList
            // 
            this.dgv_ReportList.AllowUserToAddRows = false;
            this.dgv_ReportList.AllowUserToDeleteRows = false;
            this.dgv_ReportList.AllowUserToResizeColumns = false;
            this.dgv_ReportList.AllowUserToResizeRows = false;
            this.dgv_ReportList.BackgroundColor = Color.White;
            this.dgv_ReportList.CausesValidation = false;
            this.dgv_ReportList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_ReportList.ColumnHeadersVisible = false;
            this.dgv_ReportList.Cursor = Cursors.Hand;
            this.dgv_ReportList.Dock = DockStyle.Top;
            this.dgv_ReportList.EnableHeadersVisualStyles = false;
            this.dgv_ReportList.Location = new Point(0, 136);
            this.dgv_ReportList.MultiSelect = false;
            this.dgv_ReportList.Name = "dgv_ReportList";
            this.dgv_ReportList.RowHeadersVisible = false;
            this.dgv_ReportList.RowTemplate.Height = 35;
            this.dgv_ReportList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv_ReportList.ShowCellErrors = false;
            this.dgv_ReportList.ShowCellToolTips = false;
            this.dgv_ReportList.ShowEditingIcon = false;
            this.dgv_ReportList.ShowRowErrors = false;
            this.dgv_ReportList.Size = new Size(344, 67);
            this.dgv_ReportList.TabIndex = 0;
            this.dgv_ReportList.KeyDown += new KeyEventHandler(this.dgv_ReportList_KeyDown);
            this.dgv_ReportList.MouseClick += new MouseEventHandler(this.dgv_ReportList_MouseClick);
            // 
            // lbl_ReportProcessName
            // 
            this.lbl_ReportProcessName.BackColor = Color.LightSlateGray;
            this.lbl_ReportProcessName.BorderStyle = BorderStyle.FixedSingle;
            this.lbl_ReportProcessName.Dock = DockStyle.Top;
            this.lbl_ReportProcessName.Font = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbl_ReportProcessName.ForeColor = Color.White;
            this.lbl_ReportProcessName.Location = new Point(0, 107);
            this.lbl_ReportProcessName.Name = "lbl_ReportProcessName";
            this.lbl_ReportProcessName.Size = new Size(344, 29);
            this.lbl_ReportProcessName.TabIndex = 6;
            this.lbl_ReportProcessName.Text = "Report Process Name";
            this.lbl_ReportProcessName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // gb_Filter
            // 
            this.gb_Filter.Controls.Add(this.tlp_Filter);
            this.gb_Filter.Dock = DockStyle.Top;
            this.gb_Filter.Location = new Point(0, 0);
            this.gb_Filter.Name = "gb_Filter";
            this.gb_Filter.Size = new Size(344, 107);
            this.gb_Filter.TabIndex = 0;
            this.gb_Filter.TabStop = false;
            this.gb_Filter.Text = "Date Filter Range";
            // 
            // tlp_Filter
            // 
            this.tlp_Filter.ColumnCount = 2;
            this.tlp_Filter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 38.49557F));
            this.tlp_Filter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 61.50443F));
            this.tlp_Filter.Controls.Add(this.label6, 0, 0);
            this.tlp_Filter.Controls.Add(this.dtp_ToDate, 1, 2);
            this.tlp_Filter.Controls.Add(this.lbl_ToDate, 0, 2);
            this.tlp_Filter.Controls.Add(this.lbl_FromDate, 0, 1);
            this.tlp_Filter.Controls.Add(this.dtp_FromDate, 1, 1);
            this.tlp_Filter.Controls.Add(this.cb_TranYear, 1, 0);
            this.tlp_Filter.Dock = DockStyle.Fill;
            this.tlp_Filter.Location = new Point(3, 19);
            this.tlp_Filter.Name = "tlp_Filter";
            this.tlp_Filter.RowCount = 3;
            this.tlp_Filter.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            this.tlp_Filter.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            this.tlp_Filter.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            this.tlp_Filter.Size = new Size(338, 85);
            this.tlp_Filter.TabIndex = 0;
            // 
            // label6
            // 
            this.label6.Dock = DockStyle.Fill;
            this.label6.Location = new Point(3, 0);
            this.label6.Name = "label6";
            this.label6.Size = new Size(124, 28);
            this.label6.TabIndex = 5;
            this.label6.Text = "Tran Year";
            this.label6.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dtp_ToDate
            // 
            this.dtp_ToDate.CalendarFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.dtp_ToDate.Cursor = Cursors.Hand;
            this.dtp_ToDate.CustomFormat = "dd/MM/yyyy";
            this.dtp_ToDate.Dock = DockStyle.Fill;
            this.dtp_ToDate.Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.dtp_ToDate.Format = DateTimePickerFormat.Custom;
            this.dtp_ToDate.Location = new Point(133, 59);
            this.dtp_ToDate.MinDate = new DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtp_ToDate.Name = "dtp_ToDate";
            this.dtp_ToDate.Size = new Size(202, 24);
            this.dtp_ToDate.TabIndex = 3;
            // 
            // lbl_ToDate
            // 
            this.lbl_ToDate.Dock = DockStyle.Fill;
            this.lbl_ToDate.Location = new Point(3, 56);
            this.lbl_ToDate.Name = "lbl_ToDate";
            this.lbl_ToDate.Size = new Size(124, 33);
            this.lbl_ToDate.TabIndex = 2;
            this.lbl_ToDate.Text = "To Date";
            this.lbl_ToDate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lbl_FromDate
            // 
            this.lbl_FromDate.Dock = DockStyle.Fill;
            this.lbl_FromDate.Location = new Point(3, 28);
            this.lbl_FromDate.Name = "lbl_FromDate";
            this.lbl_FromDate.Size = new Size(124, 28);
            this.lbl_FromDate.TabIndex = 0;
            this.lbl_FromDate.Text = "From Date";
            this.lbl_FromDate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dtp_FromDate
            // 
            this.dtp_FromDate.CalendarFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.dtp_FromDate.Cursor = Cursors.Hand;
            this.dtp_FromDate.CustomFormat = "dd/MM/yyyy";
            this.dtp_FromDate.Dock = DockStyle.Fill;
            this.dtp_FromDate.Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.dtp_FromDate.Format = DateTimePickerFormat.Custom;
            this.dtp_FromDate.Location = new Point(133, 31);
            this.dtp_FromDate.MinDate = new DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtp_FromDate.Name = "dtp_FromDate";
            this.dtp_FromDate.Size = new Size(202, 24);
            this.dtp_FromDate.TabIndex = 1;
            // 
            // cb_TranYear
            // 
            this.cb_TranYear.Cursor = Cursors.Hand;
            this.cb_TranYear.Dock = DockStyle.Fill;
            this.cb_TranYear.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_TranYear.FormattingEnabled = true;
            this.cb_TranYear.Location = new Point(133, 3);
            this.cb_TranYear.Name = "cb_TranYear";
            this.cb_TranYear.Size = new Size(202, 24);
            this.cb_TranYear.TabIndex = 6;
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = DockStyle.Fill;
            this.progressBar1.ForeColor = Color.Green;
            this.progressBar1.Location = new Point(0, 0);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(344, 23);
            this.progressBar1.Style = ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 0;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Configuration.png");
            this.imageList1.Images.SetKeyName(1, "Columns.png");
            this.imageList1.Images.SetKeyName(2, "DocumentsSetting .png");
            this.imageList1.Images.SetKeyName(3, "Exit.png");
            this.imageList1.Images.SetKeyName(4, "columnadd.png");
            // 
            // MRDT
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.LightBlue;
            this.ClientSize = new Size(1362, 412);
            this.Controls.Add(this.spc_Main);
            this.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4);
            this.Name = "MRDT";
            this.Text = "Market Research Data Tool";
            this.WindowState = FormWindowState.Maximized;
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel1.PerformLayout();
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.ts_Menu.ResumeLayout(false);
            this.ts_Menu.PerformLayout();
            this.spc_CompanyList_Data.Panel1.ResumeLayout(false);
            this.spc_CompanyList_Data.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_CompanyList_Data)).EndInit();
            this.spc_CompanyList_Data.ResumeLayout(false);
            this.spc_CompanyList_Buttons.Panel1.ResumeLayout(false);
            this.spc_CompanyList_Buttons.Panel1.PerformLayout();
            this.spc_CompanyList_Buttons.Panel2.ResumeLayout(false);
            this.spc_CompanyList_Buttons.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_CompanyList_Buttons)).EndInit();
            this.spc_CompanyList_Buttons.ResumeLayout(false);
            this.spc_MfrSelectedList_DateFilter_Report.Panel1.ResumeLayout(false);
            this.spc_MfrSelectedList_DateFilter_Report.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_MfrSelectedList_DateFilter_Report)).EndInit();
            this.spc_MfrSelectedList_DateFilter_Report.ResumeLayout(false);
            this.spc_MFRAdd_ExcelGenerateError.Panel1.ResumeLayout(false);
            this.spc_MFRAdd_ExcelGenerateError.Panel2.ResumeLayout(false);
            this.spc_MFRAdd_ExcelGenerateError.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_MFRAdd_ExcelGenerateError)).EndInit();
            this.spc_MFRAdd_ExcelGenerateError.ResumeLayout(false);
            this.spc_MfrSelectedList_AddGroup.Panel1.ResumeLayout(false);
            this.spc_MfrSelectedList_AddGroup.Panel2.ResumeLayout(false);
            this.spc_MfrSelectedList_AddGroup.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_MfrSelectedList_AddGroup)).EndInit();
            this.spc_MfrSelectedList_AddGroup.ResumeLayout(false);
            this.spc_Company_MFRSelected.Panel1.ResumeLayout(false);
            this.spc_Company_MFRSelected.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Company_MFRSelected)).EndInit();
            this.spc_Company_MFRSelected.ResumeLayout(false);
            this.spc_GroupList.Panel1.ResumeLayout(false);
            this.spc_GroupList.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_GroupList)).EndInit();
            this.spc_GroupList.ResumeLayout(false);
            this.spc_Title_MFRSelected.Panel1.ResumeLayout(false);
            this.spc_Title_MFRSelected.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Title_MFRSelected)).EndInit();
            this.spc_Title_MFRSelected.ResumeLayout(false);
            this.spc_ReportData_Progress.Panel1.ResumeLayout(false);
            this.spc_ReportData_Progress.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_ReportData_Progress)).EndInit();
            this.spc_ReportData_Progress.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_ReportList)).EndInit();
            this.gb_Filter.ResumeLayout(false);
            this.tlp_Filter.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
