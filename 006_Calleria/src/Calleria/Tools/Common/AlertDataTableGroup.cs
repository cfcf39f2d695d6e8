/*
 * Builds a read-only DataGridView report from an alert's result table, driven by per-alert field
 * settings and style rows loaded from the database, and can copy each written row into an Excel
 * sheet. All the work runs in the constructor. It loads the style rows into a shared DataView,
 * then walks the field list to create grid columns and collect the sum, count and grouping fields.
 * When filter_Drag_and_Drop_Allowed_Column is true it writes only a totals row. Otherwise it
 * writes header/footer text, a caption row, grouped data rows and optional group and footer
 * totals. setCellProperties styles each written row by re-filtering the shared DataView on a
 * row-type code such as "GH" or "FT". Grouping adds two computed columns to the caller's own
 * table.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Calleria.Tools.Common
{
    class AlertDataTableGroup
    {
        /// <summary>
        /// Import SendMessage function from Win32 API so we can stop the control from redrawing.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int SendMessage(IntPtr hWnd, int wMsg, bool wParam, int lParam);

        // Declare private constants
        private const int WM_SETREDRAW = 11;
        // Declare object instances to be used in main class
        private databaseConSetting pv_dcs = new databaseConSetting();
        private common pv_common = new common();
        private DataTable pv_dt = new DataTable();
        private DataTable pv_Header_Group_dt = new DataTable();
        private DataTable pv_Detail_Group_dt = new DataTable();
        private DataTable pv_Group_dt = new DataTable();
        /// <summary>
        /// Holds the caller's table by reference, so the HeaderGroups and DetailGroups columns
        /// added later stay on the caller's table.
        /// </summary>
        private DataTable pv_Alert_DT = null;
        private DataTable pv_Field_List_DT = null;
        /// <summary>
        /// Style rows for this alert; setCellProperties rewrites its RowFilter on every call, so
        /// each call sees only the rows it filtered for.
        /// </summary>
        private DataView pv_alert_setting_field_list_properties_dv = null;
        private bool pv_Filter_Drag_and_Drop_Allowed_Column = false;

        // Parameter Constructor to read Alert data in DataTable and write in DataGridView
        public AlertDataTableGroup(DataTable alert_DT, int alertId, bool filter_Drag_and_Drop_Allowed_Column, DataGridView writeInDataGridView, String writeToExcelFileName, out string xlFileSaveLocation)
        {
            // Stays empty unless a workbook is saved at the end, which happens only when the flag
            // is false and a non-empty file name was given.
            xlFileSaveLocation = "";
            try
            {
                // Loaded before any grid work because every setCellProperties call below filters
                // this view.
                pv_alert_setting_field_list_properties_dv = SQLDV.DataView("select asflp_ash_id, asflp_asfl_id, asflp_header_rowid, asflp_type, asflp_font, asflp_font_size, asflp_font_bold, asflp_font_italic, asflp_font_underline, asflp_font_strickout, asflp_forecolor, asflp_backcolor from alert_setting_field_list_properties where asflp_ash_id=" + alertId, SQLConnection.getServerConnection(500, ""), 5000);
                // Field settings in display order; that order decides the grid column order and
                // the order in which grouping fields join the group keys.
                pv_Field_List_DT = SQLDT.dataTable("select * from [Alert_Setting_Field_List] where asfl_ash_id=" + alertId + " order by asfl_is_column_display_order", SQLConnection.getServerConnection(500, ""), 5000);
                // Unbinds and empties the grid so columns and rows are rebuilt from the field list
                // alone.
                writeInDataGridView.DataSource = null;
                writeInDataGridView.Rows.Clear();
                writeInDataGridView.Columns.Clear();
                writeInDataGridView.ReadOnly = true;
                writeInDataGridView.ShowCellErrors = false;
                writeInDataGridView.ShowEditingIcon = false;
                writeInDataGridView.ShowRowErrors = false;
                writeInDataGridView.ShowCellToolTips = false;
                writeInDataGridView.AllowUserToAddRows = false;
                writeInDataGridView.AllowUserToDeleteRows = false;
                writeInDataGridView.AllowUserToOrderColumns = false;
                writeInDataGridView.AllowUserToResizeColumns = true;
                writeInDataGridView.ShowCellToolTips = true;
                // Automatic sizing stays off while rows are added; the grouped path switches
                // columns to DisplayedCells only after every row is written.
                writeInDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                writeInDataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
                this.pv_Alert_DT = alert_DT;
                this.pv_Filter_Drag_and_Drop_Allowed_Column = filter_Drag_and_Drop_Allowed_Column;
                DataView dv = pv_Field_List_DT.DefaultView;
                // The flag is appended only when true, so the filter always reads
                // asfl_drag_and_drop_allowed=True; when false, every field row is used.
                if (pv_Filter_Drag_and_Drop_Allowed_Column)
                    dv.RowFilter = "asfl_drag_and_drop_allowed=" + pv_Filter_Drag_and_Drop_Allowed_Column;

                // Header and detail grouping field names are joined into DataColumn expressions
                // such as Region+'~'+City, which later yield keys like North~Leeds.
                string headerrow_field_name_con = "";
                string detailrow_field_name_con = "";
                // Only the last header (or detail) grouping field's id is kept; it is passed to
                // setCellProperties, which ignores it because every call sets affectInRow to true.
                int headerid = 0;
                int detailid = 0;
                // Index of the caption row holding each column's asfl_excel_column_caption; it
                // stays 0 because that row is the first one added.
                int headerwriteInRow = 0;
                // Group and footer totals are switched on for the whole report when any single
                // field carries the matching flag.
                bool grouptotalPer = false;
                bool foottotalPer = false;
                string countrows = "";
                string sumrows = "";
                foreach (DataRowView dr in dv)
                {
                    DataRow drR = dr.Row;
                    int id = Convert.ToInt32(drR["asfl_id"].ToString());
                    int asflId = Convert.ToInt32(drR["asfl_ash_id"].ToString());
                    string field_name = drR["asfl_field_name"].ToString();
                    string display_name = drR["asfl_display_name"].ToString();
                    string excel_column_on_top = drR["asfl_excel_column_caption"].ToString();
                    bool asfl_drag_and_drop_allowed = Convert.ToBoolean(drR["asfl_drag_and_drop_allowed"].ToString());
                    bool asfl_header_Group = Convert.ToBoolean(drR["asfl_is_header_group"].ToString());
                    bool asfl_detail_Group = Convert.ToBoolean(drR["asfl_is_detail_group"].ToString());
                    bool asfl_sum_total_group = Convert.ToBoolean(drR["asfl_is_sum"].ToString());
                    bool asfl_cnt_total_group = Convert.ToBoolean(drR["asfl_is_count"].ToString());
                    bool asfl_group_total = Convert.ToBoolean(drR["asfl_is_group_total"].ToString());
                    bool asfl_footer_total = Convert.ToBoolean(drR["asfl_is_footer_total"].ToString());
                    bool asfl_visible = Convert.ToBoolean(drR["asfl_visible"].ToString());
                    if (asfl_cnt_total_group)
                    {
                        // The list starts with a comma and every name is followed by one, so later
                        // matching looks for a whole name with a comma on each side.
                        if (countrows.Equals(""))
                            countrows += ",";
                        // Example: count fields Qty and Id give ",Qty,Id,", so Contains(",Id,")
                        // matches the Id column but not a column named I.
                        countrows += field_name + ",";
                    }
                    if (asfl_sum_total_group)
                    {
                        if (sumrows.Equals(""))
                            sumrows += ",";
                        sumrows += field_name + ",";
                    }
                    if (pv_Filter_Drag_and_Drop_Allowed_Column)
                    {
                        // With the flag set, every filtered field becomes a column headed by its
                        // display name and filling the width; no caption row is created.
                        writeInDataGridView.ColumnCount += 1; var i = writeInDataGridView.ColumnCount - 1;
                        writeInDataGridView.Columns[i].Name = field_name;
                        writeInDataGridView.Columns[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter; writeInDataGridView.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        writeInDataGridView.Columns[i].HeaderText = display_name;
                        writeInDataGridView.Columns[i].Tag = id.ToString();
                        writeInDataGridView.Columns[i].ToolTipText = null;
                        writeInDataGridView.Columns[i].Visible = asfl_visible;
                    }
                    else
                    {
                        if (asfl_group_total && !grouptotalPer)
                            grouptotalPer = true;
                        if (asfl_footer_total && !foottotalPer)
                            foottotalPer = true;
                        if (asfl_header_Group)
                        {
                            headerid = id;
                            if (!headerrow_field_name_con.Equals(""))
                            {
                                headerrow_field_name_con += "+'~'+";
                            }

                            headerrow_field_name_con += field_name;

                        }
                        else if (asfl_detail_Group)
                        {
                            detailid = id;
                            if (!detailrow_field_name_con.Equals(""))
                            {
                                detailrow_field_name_con += "+'~'+";
                            }
                            detailrow_field_name_con += field_name;
                        }


                        // Grouping fields get no column of their own; their values appear only in
                        // the group rows, in column 0.
                        if (!asfl_header_Group && !asfl_detail_Group)
                        {
                            writeInDataGridView.ColumnCount += 1; var i = writeInDataGridView.ColumnCount - 1;
                            writeInDataGridView.Columns[i].Name = field_name;
                            // The caption row is created when the first non-group column is added,
                            // so it is row 0 and is the last row before header/footer text is
                            // inserted above it.
                            if (writeInDataGridView.Rows.Count.Equals(0))
                                headerwriteInRow = writeInDataGridView.Rows.Add();
                            // Header text comes from pv_common.GetExcelColumnName with the 1-based
                            // column position, while the field's own caption goes into the caption
                            // row cell.
                            writeInDataGridView.Columns[i].HeaderText = pv_common.GetExcelColumnName(i + 1);
                            writeInDataGridView.Columns[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            writeInDataGridView.Rows[headerwriteInRow].Cells[field_name].Value = excel_column_on_top;
                            writeInDataGridView.Rows[headerwriteInRow].Cells[field_name].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            writeInDataGridView.Columns[i].Tag = id.ToString();
                            writeInDataGridView.Columns[i].ToolTipText = null;
                            writeInDataGridView.Columns[i].Visible = asfl_visible;
                            // The field must exist in the alert table: a missing name makes
                            // Columns[field_name] null, the DataType access throws, and the catch
                            // below rethrows.
                            if (pv_Alert_DT.Columns[field_name].DataType.Name.Equals("Decimal"))
                            {
                                writeInDataGridView.Columns[i].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                            }
                        }
                    }
                }

                // affectInRow is true, so the first "CH" property row styles the whole caption
                // row.
                if (!pv_Filter_Drag_and_Drop_Allowed_Column)
                {
                    //Column header highlights row set cell properties
                    setCellProperties(writeInDataGridView, "CH", "asflp_asfl_id", 0, headerwriteInRow, 0, true);
                }
                // Sorting is disabled on every column so that the caption, group and total rows
                // cannot be reordered among the data rows.
                writeInDataGridView.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => f.SortMode = DataGridViewColumnSortMode.NotSortable);

                if (pv_Filter_Drag_and_Drop_Allowed_Column)
                {
                    // A totals row is written when at least one sum field or at least one count
                    // field is configured.
                    if (!sumrows.Equals("") || !countrows.Equals(""))
                    {
                        // Rows.Count before Add equals the new row's index; in this mode the grid
                        // has no rows yet, so the totals row is row 0 and is the only row written.
                        var rows = writeInDataGridView.Rows.Count;
                        var rowgrand = writeInDataGridView.Rows.Add();
                        for (int i = 0; i < writeInDataGridView.ColumnCount; i++)
                        {
                            string colu = writeInDataGridView.Columns[i].Name.ToString();
                            if (sumrows.Contains("," + colu + ","))
                            {
                                // Totals cover the whole alert table (empty filter). A field
                                // flagged for both sum and count shows the count, because the
                                // count is assigned second.
                                writeInDataGridView.Rows[rows].Cells[i].Value = pv_Alert_DT.Compute("SUM(" + colu + ")", "");
                                writeInDataGridView.Rows[rows].Cells[i].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            }
                            if (countrows.Contains("," + writeInDataGridView.Columns[i].Name.ToString() + ","))
                            {
                                writeInDataGridView.Rows[rows].Cells[i].Value = pv_Alert_DT.Compute("COUNT(" + colu + ")", "");
                                writeInDataGridView.Rows[rows].Cells[i].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            }
                        }
                    }
                }
                else
                {
                    //Write in Excel Setting and Test is Export Excel Works
                    DGVWritToExcel dgvXl = null;
                    // A writer is created only for a non-empty file name; every later sheet write
                    // is skipped while it is null.
                    if (!writeToExcelFileName.Equals(""))
                        dgvXl = new DGVWritToExcel(writeInDataGridView, true);

                    //excel header footer setting fetch and write into DataGridView and Excel Sheet   
                    DataView dv_header_footer = SQLDV.DataView("select aehfs_id, aehfs_content from alert_excel_header_footer_setting where aehfs_ash_id=" + alertId, SQLConnection.getServerConnection(500, ""), 5000);
                    foreach (DataRowView drv in dv_header_footer)
                    {
                        // Each text row is inserted just above the current last row, the caption
                        // row, so texts keep query order above it: settings A then B give A, B,
                        // caption. With no non-group columns there is no row, and Insert(-1)
                        // throws.
                        var rowIndex = writeInDataGridView.Rows.Count - 1;
                        writeInDataGridView.Rows.Insert(rowIndex, 1);
                        writeInDataGridView.Rows[rowIndex].Cells[0].Value = drv["aehfs_content"].ToString();
                        writeInDataGridView.Rows[rowIndex].Cells[0].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        // affectInRow is true, so the first "XH" property row styles every text
                        // row whatever its aehfs_id is.
                        setCellProperties(writeInDataGridView, "XH", "asflp_header_rowid", Convert.ToInt32(drv["aehfs_id"].ToString()), rowIndex, 0, true);
                        if (dgvXl != null)
                            dgvXl.writVaueInSheetRow(rowIndex, false, true, true);
                    }
                    // After all texts are inserted, the caption row is last again, so this writes
                    // it to the sheet.
                    if (dgvXl != null)
                        dgvXl.writVaueInSheetRow(writeInDataGridView.Rows.Count - 1, true, false, false);
                    pv_common.dgv_RowFreezeBand(writeInDataGridView.Rows[writeInDataGridView.Rows.Count - 1]);

                    //Creating Header group and Footer for Group Total
                    if (!headerrow_field_name_con.Equals(""))
                    {
                        // HeaderGroups is a computed column on the caller's table; passing the
                        // same table to this constructor again throws because the column name
                        // already exists.
                        pv_Alert_DT.Columns.Add("HeaderGroups", typeof(string), headerrow_field_name_con);
                    }
                    else
                    {
                        // An empty expression adds a plain column whose values stay DBNull;
                        // ToString turns those into "", so no header rows are written and the
                        // filter below leaves HeaderGroups out.
                        pv_Alert_DT.Columns.Add("HeaderGroups", typeof(string), "");
                    }

                    if (!detailrow_field_name_con.Equals(""))
                    {
                        pv_Alert_DT.Columns.Add("DetailGroups", typeof(string), detailrow_field_name_con);
                    }
                    else
                    {
                        pv_Alert_DT.Columns.Add("DetailGroups", typeof(string), "");
                    }

                    // Distinct (HeaderGroups, DetailGroups) pairs, one block of rows each. Pairs
                    // (North, A) and (North, B) write the North header row twice, once above each
                    // detail.
                    pv_Group_dt = pv_Alert_DT.DefaultView.ToTable(true, new string[] { "HeaderGroups", "DetailGroups" });
                    var Expression = "";
                    var sortOrder = "HeaderGroups,DetailGroups ASC";

                    // An empty filter returns every pair, ordered by header key and then by detail
                    // key as strings.
                    DataRow[] rows_alert = pv_Group_dt.Select(Expression, sortOrder);
                    // Loading dataTable rows into DataGridView 
                    ((ISupportInitialize)writeInDataGridView).BeginInit();
                    // Painting stays off until WM_SETREDRAW true is sent and Refresh is called
                    // after all rows are added.
                    SendMessage(writeInDataGridView.Handle, WM_SETREDRAW, false, 0);// Stop redrawing 
                    for (int groupIndex = 0; groupIndex < rows_alert.Length; groupIndex++)
                    {
                        DataRow r = rows_alert[groupIndex];
                        // The group key text goes in column 0 only; rrwrow, read before Add,
                        // equals the new row's index.
                        if (!r["HeaderGroups"].ToString().Equals(""))
                        {
                            //Group Header Write in DataGridView and Excel
                            var rrwrow = writeInDataGridView.Rows.Count;
                            var rwrow = writeInDataGridView.Rows.Add();
                            writeInDataGridView.Rows[rrwrow].Cells[0].Value = r["HeaderGroups"].ToString();
                            writeInDataGridView.Rows[rrwrow].Cells[0].Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                            setCellProperties(writeInDataGridView, "GH", "asflp_asfl_id", headerid, rrwrow, 0, true);
                            if (dgvXl != null)
                                dgvXl.writVaueInSheetRow(rrwrow, false, true, false);
                        }

                        if (!r["DetailGroups"].ToString().Equals(""))
                        {
                            //Group Detail Write in DataGridView and Excel
                            var rrwrow = writeInDataGridView.Rows.Count;
                            var rwrow = writeInDataGridView.Rows.Add();
                            writeInDataGridView.Rows[rrwrow].Cells[0].Value = r["DetailGroups"].ToString();
                            writeInDataGridView.Rows[rrwrow].Cells[0].Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                            setCellProperties(writeInDataGridView, "GD", "asflp_asfl_id", detailid, rrwrow, 0, true);
                            if (dgvXl != null)
                                dgvXl.writVaueInSheetRow(rrwrow, false, true, false);
                        }

                        string groupname_format_condition = "";

                        // Detail rows are selected by the header value and the detail value, using
                        // whichever of the two exist. When neither exists, the condition is
                        // empty and the whole table is selected.
                        if (!r["DetailGroups"].ToString().Equals(""))
                            groupname_format_condition = "DetailGroups='" + r["DetailGroups"].ToString().Replace("'", "''") + "'";
                        // Example: header O'Neil~X and detail 5 give HeaderGroups='O''Neil~X' and
                        // DetailGroups='5'; doubling the quote keeps the filter string valid.
                        if (!r["HeaderGroups"].ToString().Equals(""))
                            groupname_format_condition = "HeaderGroups='" + r["HeaderGroups"].ToString().Replace("'", "''") + "'" + (groupname_format_condition.Equals("") ? "" : " and " + groupname_format_condition);

                        foreach (DataRow dr in pv_Alert_DT.Select(groupname_format_condition))
                        {
                            var rrwro = writeInDataGridView.Rows.Count;
                            var rwro = writeInDataGridView.Rows.Add();
                            // Only fields that have grid columns are copied, and every value is
                            // stored as text, so numbers keep their ToString form.
                            for (int i = 0; i < writeInDataGridView.Columns.Count; i++)
                            {
                                string colu = writeInDataGridView.Columns[i].Name;
                                // DateTime columns are shown as day-month-year. A DBNull value
                                // is shown as an empty cell.
                                if (pv_Alert_DT.Columns[colu].DataType.Name.Equals("DateTime"))
                                {
                                    // The value is turned into text and then parsed back by
                                    // Convert.ToDateTime, so the result relies on the current
                                    // culture reading its own output.
                                    writeInDataGridView.Rows[rrwro].Cells[colu].Value = dr[colu] == DBNull.Value ? "" : Convert.ToDateTime(dr[colu].ToString()).ToString("dd-MM-yyyy");
                                }
                                else
                                {
                                    writeInDataGridView.Rows[rrwro].Cells[colu].Value = dr[colu].ToString();
                                }
                            }
                            // All data rows share the style of the first "D" property row.
                            setCellProperties(writeInDataGridView, "D", "asflp_asfl_id", 0, rrwro, 0, true);
                            if (dgvXl != null)
                                dgvXl.writVaueInSheetRow(rrwro, false, false, false);
                        }

                        //Group Total
                        if (grouptotalPer)
                        {
                            // Group totals reuse the group's filter, so SUM and COUNT cover only
                            // that group's rows; an empty condition covers the whole table.
                            if (!sumrows.Equals("") || !countrows.Equals(""))
                            {
                                var rows = writeInDataGridView.Rows.Count;
                                var rowgrand = writeInDataGridView.Rows.Add();
                                for (int i = 0; i < writeInDataGridView.ColumnCount; i++)
                                {
                                    string colu = writeInDataGridView.Columns[i].Name.ToString();
                                    if (sumrows.Contains("," + colu + ","))
                                    {
                                        // Column 0 gets the "Total  :  " prefix. For a column
                                        // flagged for both sum and count, the count assigned
                                        // second replaces the sum.
                                        if (i.Equals(0))
                                            writeInDataGridView.Rows[rows].Cells[i].Value = "Total  :  " + pv_Alert_DT.Compute("SUM(" + colu + ")", groupname_format_condition);
                                        else
                                            writeInDataGridView.Rows[rows].Cells[i].Value = pv_Alert_DT.Compute("SUM(" + colu + ")", groupname_format_condition);
                                    }
                                    if (countrows.Contains("," + writeInDataGridView.Columns[i].Name.ToString() + ","))
                                    {
                                        if (i.Equals(0))
                                            writeInDataGridView.Rows[rows].Cells[i].Value = "Total  :  " + pv_Alert_DT.Compute("COUNT(" + colu + ")", groupname_format_condition);
                                        else
                                            writeInDataGridView.Rows[rows].Cells[i].Value = pv_Alert_DT.Compute("COUNT(" + colu + ")", groupname_format_condition);
                                    }
                                }

                                setCellProperties(writeInDataGridView, "GT", "asflp_asfl_id", 0, rows, 0, true);
                                if (dgvXl != null)
                                    dgvXl.writVaueInSheetRow(rows, false, false, false);
                            }
                        }
                    }

                    // Bottom Total 
                    if (foottotalPer)
                    {
                        if (!sumrows.Equals("") || !countrows.Equals(""))
                        {
                            // Footer totals run over the whole table with an empty filter.
                            var rows = writeInDataGridView.Rows.Count;
                            var rowgrand = writeInDataGridView.Rows.Add();
                            for (int i = 0; i < writeInDataGridView.ColumnCount; i++)
                            {
                                string colu = writeInDataGridView.Columns[i].Name.ToString();
                                if (sumrows.Contains("," + colu + ","))
                                {
                                    if (i.Equals(0))
                                        writeInDataGridView.Rows[rows].Cells[i].Value = "Total  :  " + pv_Alert_DT.Compute("SUM(" + colu + ")", "");
                                    else
                                        writeInDataGridView.Rows[rows].Cells[i].Value = pv_Alert_DT.Compute("SUM(" + colu + ")", "");
                                }
                                if (countrows.Contains("," + writeInDataGridView.Columns[i].Name.ToString() + ","))
                                {
                                    if (i.Equals(0))
                                    {
                                        // Unlike the group total, column 0 keeps an existing sum:
                                        // a first column flagged for both, with a sum of 120,
                                        // shows "Total  :  120" and no count.
                                        if (writeInDataGridView.Rows[rows].Cells[i].Value == null)
                                            writeInDataGridView.Rows[rows].Cells[i].Value = "Total  :  " + pv_Alert_DT.Compute("COUNT(" + colu + ")", "");
                                    }
                                    else
                                        writeInDataGridView.Rows[rows].Cells[i].Value = pv_Alert_DT.Compute("COUNT(" + colu + ")", "");
                                }
                            }

                            setCellProperties(writeInDataGridView, "FT", "asflp_asfl_id", 0, rows, 0, true);
                            if (dgvXl != null)
                                dgvXl.writVaueInSheetRow(rows, false, false, false);
                        }
                    }

                    //Auto Size set true after this 
                    for (int i = 0; i < writeInDataGridView.Columns.Count; i++)
                        writeInDataGridView.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;

                    ((ISupportInitialize)writeInDataGridView).EndInit();
                    // Redraw is switched back on before Refresh, because the grid does not repaint
                    // by itself when the flag returns to true.
                    SendMessage(writeInDataGridView.Handle, WM_SETREDRAW, true, 0);
                    writeInDataGridView.Refresh();
                    // The save location returned by the writer becomes the out value.
                    if (dgvXl != null)
                        xlFileSaveLocation = dgvXl.saveExcel(writeToExcelFileName);
                }
            }
            catch (Exception ex)
            {
                // The rethrown exception carries only the stack trace text as its message; the
                // original type and message are not passed on.
                throw new Exception(ex.StackTrace);
            }
        }

        /// <summary>
        /// Styles one row, or one cell, from the first property row matching rowType in the shared
        /// view; with no match nothing changes. rowIndex must already exist in the grid.
        /// </summary>
        private void setCellProperties(DataGridView dgv, String rowType, String filterFieldName, int fieldId, Int32 rowIndex, Int32 colIndex, bool affectInRow)
        {
            try
            {
                // With affectInRow true only the type is filtered, so filterFieldName and fieldId
                // take no part; every call in this class passes true.
                if (affectInRow)
                    pv_alert_setting_field_list_properties_dv.RowFilter = " asflp_type='" + rowType + "'";
                else
                    pv_alert_setting_field_list_properties_dv.RowFilter = " asflp_type='" + rowType + "' and " + filterFieldName + " =" + fieldId;

                // Only the first matching row is used when several share a type.
                if (pv_alert_setting_field_list_properties_dv.Count > 0)
                {
                    String font = pv_alert_setting_field_list_properties_dv[0]["asflp_font"].ToString();
                    // Stored values are parsed as text: an empty size fails Convert.ToSingle, and
                    // booleans must read True or False, otherwise a FormatException is rethrown
                    // below.
                    float font_size = Convert.ToSingle(pv_alert_setting_field_list_properties_dv[0]["asflp_font_size"].ToString());
                    bool font_bold = Convert.ToBoolean(pv_alert_setting_field_list_properties_dv[0]["asflp_font_bold"].ToString());
                    bool font_italic = Convert.ToBoolean(pv_alert_setting_field_list_properties_dv[0]["asflp_font_italic"].ToString());
                    bool font_underline = Convert.ToBoolean(pv_alert_setting_field_list_properties_dv[0]["asflp_font_underline"].ToString());
                    bool font_strickout = Convert.ToBoolean(pv_alert_setting_field_list_properties_dv[0]["asflp_font_strickout"].ToString());
                    String font_forecolor = pv_alert_setting_field_list_properties_dv[0]["asflp_forecolor"].ToString();
                    String font_backcolor = pv_alert_setting_field_list_properties_dv[0]["asflp_backcolor"].ToString();
                    if (affectInRow)
                    {
                        var crs = dgv.Rows[rowIndex].DefaultCellStyle;
                        crs.Font = new Font(font, font_size);
                        // Colours are stored as packed ARGB integers; for example -16777216
                        // becomes opaque black.
                        crs.ForeColor = Color.FromArgb(Convert.ToInt32(font_forecolor));
                        crs.BackColor = Color.FromArgb(Convert.ToInt32(font_backcolor));
                        // The base font is Regular, so each XOR adds one flag: bold then italic
                        // gives Bold|Italic.
                        if (font_bold)
                            crs.Font = new Font(crs.Font, crs.Font.Style ^ FontStyle.Bold);
                        if (font_italic)
                            crs.Font = new Font(crs.Font, crs.Font.Style ^ FontStyle.Italic);
                        if (font_underline)
                            crs.Font = new Font(crs.Font, crs.Font.Style ^ FontStyle.Underline);
                        if (font_strickout)
                            crs.Font = new Font(crs.Font, crs.Font.Style ^ FontStyle.Strikeout);
                    }
                    else
                    {
                        // A cell style overrides the row default for that cell only; no call in
                        // this class reaches this branch.
                        var crs = dgv.Rows[rowIndex].Cells[colIndex].Style;
                        crs.Font = new Font(font, font_size);
                        crs.ForeColor = Color.FromArgb(Convert.ToInt32(font_forecolor));
                        crs.BackColor = Color.FromArgb(Convert.ToInt32(font_backcolor));
                        if (font_bold)
                            crs.Font = new Font(crs.Font, crs.Font.Style ^ FontStyle.Bold);
                        if (font_italic)
                            crs.Font = new Font(crs.Font, crs.Font.Style ^ FontStyle.Italic);
                        if (font_underline)
                            crs.Font = new Font(crs.Font, crs.Font.Style ^ FontStyle.Underline);
                        if (font_strickout)
                            crs.Font = new Font(crs.Font, crs.Font.Style ^ FontStyle.Strikeout);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
    }
}
