/*
 * Runs a purchase-import screen that has two modes on one form. In mapping mode the user drags
 * column headers from a previewed spreadsheet onto a list of required fields, and the mapping is
 * saved per supplier or branch. In import mode an invoice file is read through that saved mapping,
 * each line is matched to a product, and the result is saved as a purchase. Both modes begin with
 * the pick made through TxtSupplierName, which fills LabSupCode. Most handlers parse that label as
 * an int, so a code must be picked before Mapping, Import, View, Save, Pending Invoice or Reset
 * run. The shared helper objmain carries supplier code, type "S"/"B", date format and invoice
 * header values between handlers.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using GarreDor.Common;


namespace PrjPurchaseImport
{
    public partial class FrmPurImpt : Form
    {

        /// <summary>
        /// Helper fetched once in the constructor. Handlers write its properties (SupplierCode,
        /// Strtype, StrdateFrmt, invoice fields) just before each call into it, so setting them
        /// before the call is what makes each call see the current supplier and type.
        /// </summary>
        Cls_PurchaseImport objmain;
        /// <summary>
        /// Index of the grid column headed "Product Name", recorded while laying out the invoice
        /// grid. The Enter-key product lookup takes its search filter from this cell. If no such
        /// header exists it keeps its earlier value, 0 at first.
        /// </summary>
        int IntProductCell;
        /// <summary>
        /// False while the grid holds lines read from a file: Delete clears the picked product and
        /// Enter opens the product lookup. True after Pending Invoice loads saved entries: Delete
        /// then removes the entry from storage.
        /// </summary>
        bool Viewmode;
        public FrmPurImpt()
        {
            InitializeComponent();
            objmain = Cls_PurchaseImport.Instance();
            GlobalVariables.ReadINI();
            // Both work panels start hidden. They appear only after a supplier or branch has been
            // picked, which shows PanMainMenu, and then Mapping or Import is pressed.
            PanMapping.Visible = false;
            PanImport.Visible = false;

            // The designer placeholder text is blanked so these labels stay empty until a pick
            // fills them.
            LabSupAddress.Text = "";
            LabSupCode.Text = "";
        }

        /// <summary>
        /// Handler for the Import button (CmdImport). InitializeComponent never adds PanImport to
        /// any container, so it becomes visible only when it is parented into SPMain.Panel2 here.
        /// The pick controls are disabled so the supplier code cannot change mid-import, and
        /// clear() wipes any earlier invoice.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            PanMapping.Visible = false;
            PanImport.Visible = true;
            SCImportMain.Parent = PanImport;
            PanImport.Parent = SPMain.Panel2;
            PanImport.Dock = DockStyle.Fill;
            TxtSupplierName.Enabled = false;
            GrpSupplier.Enabled = false;
            clear();
        }

        /// <summary>
        /// Enter opens a lookup of suppliers or branches, depending on the checked option. A
        /// cancelled lookup returns null and leaves everything unchanged. A chosen row sets name,
        /// code, address, stored expiry format and type, then loads the saved mapping for that
        /// code.
        /// </summary>
        private void TxtSupplierName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (OptSupplier.Checked)
                {
                    DataRowView dr = LOV.ShowLOV(500, 500, "SupplierMaster");
                    if (dr != null)
                    {
                        TxtSupplierName.Text = dr["Sup_Name"].ToString();
                        LabSupCode.Text = dr["Sup_code"].ToString();
                        LabSupAddress.Text = dr["Sup_address"].ToString() + "\n" + dr["Sup_Place"].ToString() + "\n" + dr["sup_officephone1"].ToString();
                        objmain.StrdateFrmt = dr["Sup_ImpExpformat"].ToString();
                        PanMainMenu.Visible = true;
                        objmain.Strtype = "S";
                        //get Column Name
                        DataTable dt = (DataTable)objmain.GetColumnName(int.Parse(LabSupCode.Text.ToString()));
                        DvgMapColumn.DataSource = dt;
                        if (dt.Rows.Count == 0)
                            CmdImport.Enabled = false;
                        else
                            CmdImport.Enabled = true;
                    }
                }
                else if (OptBranch.Checked)
                {
                    // Same path as the supplier branch above, but it reads the branch_ columns and
                    // sets type "B".
                    DataRowView dr = LOV.ShowLOV(500, 500, "branch");
                    if (dr != null)
                    {
                        TxtSupplierName.Text = dr["branch_name"].ToString();
                        LabSupCode.Text = dr["branch_code"].ToString();
                        objmain.StrdateFrmt = dr["branch_ImpExpformat"].ToString();
                        LabSupAddress.Text = dr["branch_address"].ToString() + "\n" + dr["branch_Place"].ToString() + "\n" + dr["branch_officephone1"].ToString();
                        PanMainMenu.Visible = true;
                        objmain.Strtype = "B";
                        //get Column Name
                        DataTable dt = (DataTable)objmain.GetColumnName(int.Parse(LabSupCode.Text.ToString()));
                        DvgMapColumn.DataSource = dt;
                        if (dt.Rows.Count == 0)
                            CmdImport.Enabled = false;
                        else
                            CmdImport.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the chosen path, or "" when the dialog is cancelled. Callers put the result
        /// straight into a text box, and the View handlers then stop on the empty path.
        /// </summary>
        private String fileBrowse()
        {
            String strFilename = "";
            DialogResult res = openFileDialog1.ShowDialog();
            if (res == DialogResult.OK)
            {
                strFilename = openFileDialog1.FileName.ToString();
            }
            return strFilename;
        }

        private void CmdMapBrowse_Click(object sender, EventArgs e)
        {
            TxtMapPath.Text = fileBrowse();
        }

        /// <summary>
        /// Previews the sample file for mapping. It loads the file with no query, sheet or extra
        /// options into the right-hand grid, whose column headers become the drag sources.
        /// </summary>
        private void cmdMapView_Click(object sender, EventArgs e)
        {
            if (TxtMapPath.Text == "")
            {
                MessageBox.Show("Please select the Excel File.");
                return;
            }
            DgvMappexcel.DataSource = ClsExcel.ImportExcelFile(TxtMapPath.Text.ToString(), "", "", "", "");
        }

        /// <summary>
        /// Drags the header text of the column that holds the current cell, not the cell's own
        /// value. A drag starts only on a left click while there is a current cell with a non-null
        /// value.
        /// </summary>
        private void DgvMappexcel_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridViewHeaderCell dc = null;
            if (DgvMappexcel.CurrentCell != null)
                dc = DgvMappexcel.Columns[DgvMappexcel.CurrentCell.ColumnIndex].HeaderCell;
            if ((e.Button == MouseButtons.Left) && (DgvMappexcel.CurrentCell != null) && DgvMappexcel.CurrentCell.Value != null)
            {
                DoDragDrop(dc.Value, DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Only text payloads are accepted. That is the format the header string from
        /// DgvMappexcel_MouseDown arrives in.
        /// </summary>
        private void DvgMapColumn_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Text))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Writes the dropped header name into the last column of the mapping row under the
        /// pointer. Drops are ignored when they land outside a cell, on another column, on the
        /// header row or on a row whose field name is empty. Exceptions are swallowed, so a failed
        /// drop leaves the grid as it was.
        /// </summary>
        private void DvgMapColumn_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data != null)
                {
                    // CmdMapping_Click removes five columns from the saved table, so a
                    // seven-column table leaves two and i is 1. That is the same cell
                    // CmdMapSave_Click reads as the mapped column.
                    int i = DvgMapColumn.Columns.Count - 1;
                    string item = e.Data.GetData(System.Windows.Forms.DataFormats.Text).ToString();
                    System.Drawing.Point p = DvgMapColumn.PointToClient(new System.Drawing.Point(e.X, e.Y));
                    DataGridView.HitTestInfo hit = DvgMapColumn.HitTest(p.X, p.Y);
                    // RowIndex is -1 when the pointer is over the column headers or empty grid
                    // space.
                    if (hit.RowIndex < 0)
                        return;
                    if ((hit.Type == DataGridViewHitTestType.Cell) & (hit.ColumnIndex == i) & (!string.IsNullOrEmpty(DvgMapColumn.Rows[hit.RowIndex].Cells[0].Value.ToString())))
                        try
                        {
                            DvgMapColumn.Rows[hit.RowIndex].Cells[hit.ColumnIndex].Value = item;
                        }
                        catch (Exception)
                        {
                        }
                }
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Field names ending in "*" are mandatory and need a mapped column in cell 1. Product Name
        /// is required only when mapping by name, and Product Code only when mapping by code. An
        /// unmapped "Tax /GST Perc" is allowed but clears Gst. After that an unmapped CGST or SGST
        /// fails. Any other unmapped mandatory field fails at once.
        /// </summary>
        private void CmdMapSave_Click(object sender, EventArgs e)
        {
            Boolean Gst = true;
            for (int i = 0; i < DvgMapColumn.Rows.Count; i++)
            {
                String Rval = DvgMapColumn.Rows[i].Cells[0].Value.ToString();
                // Only the final character decides whether a field is mandatory; for example
                // "Batch No*" yields "*".
                Rval = Rval.Substring(Rval.Length - 1);
                if (Rval == "*" && DvgMapColumn.Rows[i].Cells[1].Value.ToString() == "")
                {
                    if (DvgMapColumn.Rows[i].Cells[0].Value.ToString().TrimEnd('*') == "Product Name")
                    {
                        if (OptItemName.Checked)
                        {
                            MessageBox.Show("Please map the mandatory Columns ");
                            return;
                        }
                    }
                    else
                    {
                        if (DvgMapColumn.Rows[i].Cells[0].Value.ToString().TrimEnd('*') == "Product Code")
                        {
                            if (OptItemCode.Checked)
                            {
                                MessageBox.Show("Please map the mandatory Columns ");
                                return;
                            }
                        }
                        else
                        {
                            if (DvgMapColumn.Rows[i].Cells[0].Value.ToString().TrimEnd('*') == "Tax /GST Perc")
                            {
                                // Gst affects only CGST and SGST rows that come after the tax row.
                                // The outcome therefore follows the row order of the loaded
                                // mapping: CGST listed before an unmapped tax row is checked while
                                // Gst is still true.
                                Gst = false;
                            }
                            else
                            {
                                if (DvgMapColumn.Rows[i].Cells[0].Value.ToString().TrimEnd('*') == "CGST")
                                {
                                    if (Gst == false)
                                    {
                                        MessageBox.Show("Please map the Tax /GST Perc or CGST  and SGST");
                                        return;
                                    }
                                }
                                else
                                {
                                    if (DvgMapColumn.Rows[i].Cells[0].Value.ToString().TrimEnd('*') == "SGST")
                                    {
                                        if (Gst == false)
                                        {
                                            MessageBox.Show("Please map the Tax /GST Perc or CGST  and SGST");
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("Please map the mandatory Columns ");
                                        return;
                                    }

                                }
                            }
                        }
                    }
                }
            }
            // A rejected expiry format ends the save here, and nothing is stored.
            if (!objmain.CheckDateFormat(Cboexpformat.Text))
                return;

            // Sets the state SaveMapdetails reads: code, map-by flag (1 for code, 0 for name),
            // type and format. The whole bound table is passed, including rows left unmapped.
            objmain.SupplierCode = int.Parse(LabSupCode.Text.ToString());
            objmain.ItemMapOn = OptItemCode.Checked ? 1 : 0;
            if (OptBranch.Checked)
            {
                objmain.Strtype = "B";
            }
            else
            {
                objmain.Strtype = "S";
            }
            objmain.StrdateFrmt = Cboexpformat.Text;
            DataTable dt = (DataTable)DvgMapColumn.DataSource;
            objmain.SaveMapdetails(dt);
            MessageBox.Show("Saved..!");
        }

        /// <summary>
        /// Mapping mode. It shows the mapping panel and locks the pick. It then loads the stored
        /// expiry format and the saved mapping for this code. If nothing is saved, it loads the
        /// default field list from the parameterless GetColumnName.
        /// </summary>
        private void CmdMapping_Click(object sender, EventArgs e)
        {
            labdesc.Visible = false;
            PanImport.Visible = false;
            PanMapping.Visible = true;
            SCMappping.Parent = PanMapping;
            PanMapping.Parent = SPMain.Panel2;
            PanMapping.Dock = DockStyle.Fill;
            // Index 0 gives a starting format, which is then replaced by whatever text GetExpdate
            // returns for this supplier.
            Cboexpformat.SelectedIndex = 0;
            SPMappingGrid.Visible = true;
            TxtSupplierName.Enabled = false;
            GrpSupplier.Enabled = false;
            objmain.SupplierCode = int.Parse(LabSupCode.Text.ToString());
            Cboexpformat.Text = objmain.GetExpdate();
            if (OptBranch.Checked)
            {
                objmain.Strtype = "B";
            }
            else
            {
                objmain.Strtype = "S";
            }
            DvgMapColumn.DataSource = objmain.GetColumnName(int.Parse(LabSupCode.Text.ToString()));
            // A non-empty column 4 in the first saved row turns on the red notice that includes
            // that value.
            if (DvgMapColumn.RowCount > 0 && DvgMapColumn.Rows[0].Cells[4].Value.ToString() != "")
            {
                labdesc.Visible = true;
                labdesc.Text = "Already mapped in " + DvgMapColumn.Rows[0].Cells[4].Value.ToString();
            }
            if (DvgMapColumn.RowCount == 0)
                DvgMapColumn.DataSource = objmain.GetColumnName();
            else
            {
                // Column 2 of the first row holds the map-by flag that CmdMapSave_Click stores as
                // ItemMapOn: 1 checks Item Code, and any other value checks Item Name.
                if (int.Parse(DvgMapColumn.Rows[0].Cells[2].Value.ToString()) == 1)
                {
                    OptItemCode.Checked = true;
                }
                else
                {
                    OptItemName.Checked = true;
                }
                // Removing index 2 five times drops the original columns 2 to 6, because each
                // removal shifts the rest left. This leaves field name and mapped column, which
                // the drop handler and the save check rely on. These are grid columns only, so the
                // bound DataTable keeps its data.
                DvgMapColumn.Columns.RemoveAt(2);
                DvgMapColumn.Columns.RemoveAt(2);
                DvgMapColumn.Columns.RemoveAt(2);
                DvgMapColumn.Columns.RemoveAt(2);
                DvgMapColumn.Columns.RemoveAt(2);
            }
            // Widths are set after the removals so they apply to the two columns that remain.
            DvgMapColumn.Columns[0].Width = 150;
            DvgMapColumn.Columns[1].Width = 150;
        }

        /// <summary>
        /// Hides the mapping panel, re-enables the pick and unbinds both grids. The stored mapping
        /// is not touched.
        /// </summary>
        private void CmdMapCancel_Click(object sender, EventArgs e)
        {
            PanMapping.Visible = false;
            TxtSupplierName.Enabled = true;
            GrpSupplier.Enabled = true;
            DvgMapColumn.DataSource = null;
            DgvMappexcel.DataSource = null;
        }

        /// <summary>
        /// Delete clears the mapped column of the current row so the field can be mapped again or
        /// left empty.
        /// </summary>
        private void DvgMapColumn_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DvgMapColumn.CurrentRow.Cells[1].Value = "";
            }
        }

        private void CmdImportBrowse_Click(object sender, EventArgs e)
        {
            TxtImportPath.Text = fileBrowse();
        }

        /// <summary>
        /// Import preview. The saved mapping must carry a file mode. CSV files are read through
        /// header tags and column indexes; other files are read through a built column query. Both
        /// paths fill the invoice header boxes, warn when the invoice number was already imported,
        /// bind the lines, lay out the grid and show totals.
        /// </summary>
        private void CmdImportView_Click(object sender, EventArgs e)
        {
            String Scmptype = "";
            DataTable dtexcel;
            DataTable dt;
            Viewmode = false;

            if (TxtImportPath.Text == "")
            {
                MessageBox.Show("Please select the Excel File.");
                return;
            }
            // Code and type are set before GetColumnName, and getMapProdcuct later depends on the
            // same state.
            objmain.SupplierCode = int.Parse(LabSupCode.Text.ToString());
            if (OptBranch.Checked)
            {
                objmain.Strtype = "B";
            }
            else
            {
                objmain.Strtype = "S";
            }
            //get Column Name
            DataTable dant = (DataTable)objmain.GetColumnName(int.Parse(LabSupCode.Text.ToString()));
            // Company type, used only in the non-CSV branch to decide whether branch imports pull
            // two extra columns.
            Scmptype = new DatabaseUtil().GetValue("Select cmp_Type From Company_Master where Cmp_id=1", "", false).ToString();
            // Only the first mapping row is inspected for the file mode, so a mapping must already
            // be saved. An empty result table shows the same message.
            if (dant.Rows.Count == 0 || dant.Rows[0]["PIM_FileMode"].ToString() == "")
            {
                MessageBox.Show("Please first mapping the columns...");
                return;
            }
            // CSV mode reads the file without a header row (HDR=No). Column 0 of every row is a
            // record tag, and each mapping row names the tag (PIM_HeaderTag) and the column index
            // (PIM_MapColumn) that hold its value.
            if (dant.Rows[0]["PIM_FileMode"].ToString() == "CSV")
            {
                dt = ClsExcel.ImportExcelFile(TxtImportPath.Text.ToString(), "", "", "", "HDR=No");
                if (dt == null)
                    return;
                // Each of the four invoice-header fields mapped with both a tag and a column takes
                // its value from the first file row whose column 0 equals that tag. The break
                // stops at that first match. A bad index also breaks, moving on to the next field.
                DataRow[] drw = dant.Select(" (PIM_ColumnName='Inv No' or PIM_ColumnName='Inv Date' or PIM_ColumnName='Inv Amount' or PIM_ColumnName='Cash Disc%') and PIM_HeaderTag<>'' and PIM_MapColumn<>'' ");
                foreach (DataRow ddw in drw)
                {
                    foreach (DataRow drs in dt.Rows)
                    {
                        if (drs[0].ToString() == ddw["PIM_HeaderTag"].ToString())
                        {
                            // Example: Inv No mapped to tag "H", column 2, with a file row "H, x,
                            // INV-7" sets TxtInvNo to "INV-7".
                            int ADRS = int.Parse(ddw["PIM_MapColumn"].ToString());
                            try
                            {
                                if (ddw["PIM_ColumnName"].ToString().Equals("Inv No"))
                                    if (drs[ADRS].ToString() == "")
                                        TxtInvNo.Text = "";
                                    else
                                        TxtInvNo.Text = drs[ADRS].ToString();
                                if (ddw["PIM_ColumnName"].ToString().Equals("Cash Disc%"))
                                    if (drs[ADRS].ToString() == "")
                                        txtCashDisc.Text = "0";
                                    else
                                        txtCashDisc.Text = drs[ADRS].ToString();
                                if (ddw["PIM_ColumnName"].ToString().Equals("Inv Amount"))
                                    if (drs[ADRS].ToString() == "")
                                        TxtInvAmt.Text = "0";
                                    else
                                        TxtInvAmt.Text = drs[ADRS].ToString();
                                try
                                {
                                    // Inv Date: an empty cell gives today. Otherwise dashes become
                                    // slashes before GetInvDate and ParseDate, and any failure
                                    // also falls back to today.
                                    if (ddw["PIM_ColumnName"].ToString().Equals("Inv Date"))
                                        if (drs[ADRS].ToString() == "")
                                            DTPInvDate.Value = DateTime.Today;
                                        else
                                            DTPInvDate.Value = CommonUtil.ParseDate(objmain.GetInvDate((drs[ADRS].ToString()).Replace("-", "/")));
                                }
                                catch
                                {
                                    DTPInvDate.Value = DateTime.Today;
                                }
                                break;

                            }
                            catch
                            {
                                break;
                            }
                        }
                    }

                }
                // Keeps only the rows carrying the detail tag of each product mapping row. If no
                // product row qualifies, Strdetailtag stays "" and every row is kept.
                drw = dant.Select(" (PIM_ColumnName='Product Name' or PIM_ColumnName='Product Code') and PIM_HeaderTag<>'' and PIM_MapColumn<>'' ");
                String Strdetailtag = "";
                foreach (DataRow ddw in drw)
                {
                    Strdetailtag = ddw["PIM_HeaderTag"].ToString();
                    if (Strdetailtag == "")
                    {
                        MessageBox.Show("Please  mapping detail the columns...");
                        return;
                    }
                    dt.Rows.Cast<DataRow>().Where(r => r.ItemArray[0].ToString() != Strdetailtag).ToList()
                    .ForEach(r => r.Delete());
                    // AcceptChanges removes the deleted rows physically, so the copy loop below
                    // sees only detail lines.
                    dt.AcceptChanges();
                }
                // The output starts with two columns for the matched product name and code,
                // followed by one string column per mapped field name. The four header fields are
                // then removed because they went into the text boxes. A repeated field name would
                // make Columns.Add throw.
                DataTable dtNew = new DataTable();
                dtNew.Clear();
                dtNew.Columns.Clear();
                dtNew.Columns.Add("Dorrezo Product Name", typeof(String));
                dtNew.Columns.Add("Dorrezo product Code", typeof(String));
                foreach (DataRow ddw in dant.Rows)
                    if (!string.IsNullOrEmpty(ddw["PIM_ColumnName"].ToString()))
                        dtNew.Columns.Add(ddw["PIM_ColumnName"].ToString(), typeof(String));
                if (dtNew.Columns.Contains("Inv No"))
                    dtNew.Columns.Remove("Inv No");
                if (dtNew.Columns.Contains("Inv Date"))
                    dtNew.Columns.Remove("Inv Date");
                if (dtNew.Columns.Contains("Inv Amount"))
                    dtNew.Columns.Remove("Inv Amount");
                if (dtNew.Columns.Contains("Cash Disc%"))
                    dtNew.Columns.Remove("Cash Disc%");
                // Only mapping rows with the detail tag and a column index are copied, so fields
                // without an index stay empty in each new row.
                drw = dant.Select(" PIM_HeaderTag='" + Strdetailtag + "' and PIM_MapColumn<>'' ", "PIM_MapColumn asc");
                foreach (DataRow drs in dt.Rows)
                {
                    DataRow ddnew = dtNew.NewRow();
                    foreach (DataRow ddw in drw)
                    {
                        int ADRS = int.Parse(ddw["PIM_MapColumn"].ToString());
                        String bval = drs[ADRS].ToString();
                        try
                        {
                            // Batch and numeric fields are trimmed, and an empty Free becomes "0"
                            // so the totals below can add it.
                            if (ddw["PIM_ColumnName"].ToString() == "Batch No" || ddw["PIM_ColumnName"].ToString() == "Expiry" || ddw["PIM_ColumnName"].ToString() == "Qty" ||
                          ddw["PIM_ColumnName"].ToString() == "Free" || ddw["PIM_ColumnName"].ToString() == "Pur Rate" || ddw["PIM_ColumnName"].ToString() == "Sales Rate" ||
                          ddw["PIM_ColumnName"].ToString() == "MRP")
                                bval = bval.Trim();
                            if (ddw["PIM_ColumnName"].ToString() == "Free" && string.IsNullOrEmpty(bval))
                                bval = "0";
                        }
                        catch
                        { }
                        ddnew[ddw["PIM_ColumnName"].ToString()] = bval;
                    }
                    dtNew.Rows.Add(ddnew);
                }


                // Warns when this supplier already has a purchase with the same invoice number,
                // but the preview continues. Single quotes are doubled to keep the literal intact.
                DataTable chdt = new DatabaseUtil().ExecuteQuery("select ph_billno from pur_header where ph_supplierCode=" + objmain.SupplierCode + " and Ph_invno='" + TxtInvNo.Text.Replace("'", "''") + "'", false);
                if (chdt.Rows.Count > 0)
                {
                    MessageBox.Show("This invoice number already imported. Please verify it.", "Already Exist");
                }


                dt = objmain.getMapProdcuct(dtNew);
                DgvExcelInv.DataSource = dt;
            }
            else
            {
                // Builds a select list that aliases each mapped source column to its field name,
                // with a blank for unmapped fields, after three blank product-match columns.
                // Example: the row ("Qty*", "Quantity") adds "[Quantity] As [Qty],".
                string strQry = "";
                string strExQry;
                string strsheetname = "";
                strQry = "'' As [Dorrezo Product Name],'' as [Dorrezo product Code],'' as [DORREZO Pack],";
                foreach (DataRow ddw in dant.Rows)
                {
                    if (ddw[1].ToString() != "")
                    {
                        strQry = strQry + "[" + ddw[1].ToString().TrimEnd('*') + "] As [" + ddw[0].ToString().TrimEnd('*') + "],";
                    }
                    else
                        strQry = strQry + "' ' As [" + ddw[0].ToString().TrimEnd('*') + "],";
                    // The source column mapped to "Batch No*" is what ImportExcelFile receives as
                    // its sheet-name argument.
                    if (ddw[0].ToString() == "Batch No*")
                    {
                        strsheetname = ddw[1].ToString().TrimEnd('*');
                    }
                }
                // For branch imports in a company of type HO, HQ or OS, the file is read once
                // more. Its batch-id and barcode columns are appended, unaliased, when present.
                if (objmain.Strtype == "B")
                {
                    if (Scmptype == "HO" || Scmptype == "HQ" || Scmptype == "OS")
                    {
                        dtexcel = ClsExcel.ImportExcelFile(TxtImportPath.Text.ToString(), "", "", "", "");
                        if (dtexcel.Columns.Contains("DORREZOBatchid"))
                        {
                            strQry += "DORREZOBatchid,";
                        }
                        if (dtexcel.Columns.Contains("DORREZOBarCode"))
                        {
                            strQry += "DORREZOBarCode,";
                        }
                    }
                }

                // Drops the trailing comma. CSV paths get the bare select list; other files get a
                // full SELECT with the <<SheetName>> placeholder left for ImportExcelFile.
                strQry = strQry.Substring(0, strQry.Length - 1);
                if (TxtImportPath.Text.ToString().EndsWith(".csv"))
                {
                    strExQry = strQry;
                }
                else
                {
                    strExQry = "Select " + strQry + " from [<<SheetName>>]";
                }
                dt = objmain.getMapProdcuct(ClsExcel.ImportExcelFile(TxtImportPath.Text.ToString(), "", strExQry, strsheetname, ""));
                if (dt == null)
                    return;

                try
                {
                    // If any of these columns is missing, the first access throws and the catch
                    // ends trimming for all remaining rows.
                    foreach (DataRow ddr in dt.Rows)
                    {
                        ddr["Batch No"] = ddr["Batch No"].ToString().Trim();
                        ddr["Expiry"] = ddr["Expiry"].ToString().Trim();
                        ddr["Qty"] = ddr["Qty"].ToString().Trim();
                        ddr["Free"] = ddr["Free"].ToString().Trim();
                        ddr["Pur Rate"] = ddr["Pur Rate"].ToString().Trim();
                        ddr["Sales Rate"] = ddr["Sales Rate"].ToString().Trim();
                        ddr["MRP"] = ddr["MRP"].ToString().Trim();
                        if (string.IsNullOrEmpty(ddr["Free"].ToString()))
                        {
                            ddr["Free"] = "0";
                        }
                    }

                }
                catch { }

                DataView dv = new DataView(dt);
                try
                {
                    // Keeps rows whose Qty and Free are at least 0, with nulls counted as 0. If
                    // the expression cannot be applied, the catch leaves the view unfiltered.
                    dv.RowFilter = "isnull(Qty,0) >=0 and isnull(Free,0)>=0";
                }
                catch { }
                dt = dv.ToTable();
                try
                {
                    // Header values come from the first row only, and their columns are dropped so
                    // the grid shows just line data. An empty table makes Rows[0] throw; the outer
                    // catch then leaves the boxes unchanged.
                    if (dt.Columns.Contains("Inv No"))
                    {
                        if (dt.Rows[0]["Inv No"].ToString() == "")
                            TxtInvNo.Text = "";
                        else
                            TxtInvNo.Text = dt.Rows[0]["Inv No"].ToString();
                        dt.Columns.Remove("Inv No");
                    }
                    if (dt.Columns.Contains("Cash Disc%"))
                    {
                        if (dt.Rows[0]["Cash Disc%"].ToString() == "")
                            txtCashDisc.Text = "0";
                        else
                            txtCashDisc.Text = dt.Rows[0]["Cash Disc%"].ToString();
                        dt.Columns.Remove("Cash Disc%");
                    }
                    if (dt.Columns.Contains("Inv Amount"))
                    {
                        if (dt.Rows[0]["Inv Amount"].ToString() == "")
                            TxtInvAmt.Text = "0";
                        else
                            TxtInvAmt.Text = dt.Rows[0]["Inv Amount"].ToString();
                        dt.Columns.Remove("Inv Amount");
                    }
                    try
                    {
                        if (dt.Columns.Contains("Inv Date"))
                        {
                            if (dt.Rows[0]["Inv Date"].ToString() == "")
                                DTPInvDate.Value = DateTime.Today;
                            else
                                DTPInvDate.Value = CommonUtil.ParseDate((dt.Rows[0]["Inv Date"].ToString()).Replace("-", "/"));
                            dt.Columns.Remove("Inv Date");
                        }
                    }
                    catch
                    {
                        DTPInvDate.Value = DateTime.Today;
                    }
                }
                catch { }
                // Same duplicate-invoice warning as in the CSV branch, using the invoice number
                // just read.
                DataTable dt1 = new DatabaseUtil().ExecuteQuery("select ph_billno from pur_header where ph_supplierCode=" + objmain.SupplierCode + " and Ph_invno='" + TxtInvNo.Text.Replace("'", "''") + "'", false);
                if (dt1.Rows.Count > 0)
                {
                    MessageBox.Show("This invoice number already imported. Please verify it.", "Already Exist");
                }
                DgvExcelInv.DataSource = dt;
            }

            // Layout shared by both branches. Column 1 holds the matched product code and is
            // hidden. IntProductCell is captured here for the Enter-key lookup.
            DgvExcelInv.Columns[1].Visible = false;
            DgvExcelInv.Columns[0].Width = 250;
            DgvExcelInv.Columns[2].Width = 250;
            for (int i = 0; i < DgvExcelInv.Columns.Count; i++)
            {
                if (DgvExcelInv.Columns[i].HeaderText == "Dorrezo product Code")
                    DgvExcelInv.Columns[i].Visible = false;
                else if (DgvExcelInv.Columns[i].HeaderText == "Dorrezo Product Name")
                    DgvExcelInv.Columns[i].Width = 250;
                else if (DgvExcelInv.Columns[i].HeaderText == "Product Name")
                { DgvExcelInv.Columns[i].Width = 250; IntProductCell = i; }
                else
                    DgvExcelInv.Columns[i].Width = 75;
            }

            // Sums Qty, Free and Qty × Pur Rate. Example: lines (Qty 10, rate 5.5) and (Qty 4,
            // rate 2) give total quantity 14 and goods value 63.
            float intqty = 0;
            float intfree = 0;
            float intvalue = 0;
            foreach (DataRow ddr in dt.Rows)
            {
                intqty = intqty + objmain.Convrdouble(ddr["Qty"].ToString());
                intfree = intfree + objmain.Convrdouble(ddr["Free"].ToString());
                intvalue = intvalue + objmain.Convrdouble(ddr["Qty"].ToString()) * objmain.Convrdouble(ddr["Pur Rate"].ToString());
            }
            labNoofItem.Text = dt.Rows.Count.ToString();
            LabTotalQty.Text = intqty.ToString();
            labtotalfree.Text = intfree.ToString();
            Labgoods.Text = intvalue.ToString();
            DgvExcelInv.Focus();
        }

        /// <summary>
        /// In edit mode, Delete blanks the matched product name in cell 0. Enter on an empty cell 0
        /// opens the product lookup, filtered by the first five characters of the file's product
        /// name; for example "PARACETAMOL" gives "PARAC", and names of five characters or fewer
        /// give no filter. The chosen name, code and pack fill cells 0 to 2.
        /// </summary>
        private void DgvExcelInv_KeyDown(object sender, KeyEventArgs e)
        {
            String Strfilter = "";
            if (Viewmode == false)
            {
                if (e.KeyCode == Keys.Delete)
                {
                    DgvExcelInv.CurrentRow.Cells[0].Value = "";
                }
                if (e.KeyCode == Keys.Return)
                {
                    if (DgvExcelInv.CurrentCell.ColumnIndex == 0 && DgvExcelInv.CurrentCell.Value.ToString() == "")
                    {
                        if (DgvExcelInv.CurrentRow.Cells[IntProductCell].Value.ToString().Length > 5)
                            Strfilter = DgvExcelInv.CurrentRow.Cells[IntProductCell].Value.ToString().Substring(0, 5);
                        DataRowView dr = LOV.ShowLOV((System.Windows.Window)null, 500, 500, "product", Strfilter);
                        if (dr != null)
                        {
                            DgvExcelInv.CurrentCell.Value = dr["prod_name"].ToString();
                            DgvExcelInv.CurrentRow.Cells[1].Value = dr["prod_code"].ToString();
                            DgvExcelInv.CurrentRow.Cells[2].Value = dr["prod_pack"].ToString();
                        }
                    }
                }
            }
            // In pending mode, Delete asks for confirmation, deletes the stored entry by the id in
            // hidden column 0, then removes the grid row.
            if (Viewmode == true && e.KeyCode == Keys.Delete)
            {
                DialogResult res = MessageBox.Show("Do you want to delete this Entry..?", "Purchase Import", MessageBoxButtons.YesNo);
                if (res == DialogResult.Yes)
                {
                    objmain.DeleteImtpur(int.Parse(DgvExcelInv.CurrentRow.Cells[0].Value.ToString()));
                    DgvExcelInv.Rows.Remove(DgvExcelInv.CurrentRow);
                }
            }
        }

        /// <summary>
        /// Leaves import mode and re-enables the pick so another supplier can be chosen.
        /// </summary>
        private void CmdCancel_Click(object sender, EventArgs e)
        {
            PanImport.Visible = false;
            TxtSupplierName.Enabled = true;
            GrpSupplier.Enabled = true;
            clear();
        }

        /// <summary>
        /// Resets every invoice input and total, and unbinds the grid. The Import handler, the
        /// Cancel handler and a successful save all call it.
        /// </summary>
        void clear()
        {
            labNoofItem.Text = "";
            LabTotalQty.Text = "";
            labtotalfree.Text = "";
            Labgoods.Text = "";
            txtCashDisc.Text = "";
            TxtInvAmt.Text = "";
            TxtInvNo.Text = "";
            TxtImportPath.Text = "";
            DTPInvDate.Value = DateTime.Now;
            DgvExcelInv.DataSource = null;
        }

        /// <summary>
        /// Every line with a product name from the file must have a matched product in cell 0,
        /// otherwise saving stops. The header values are then pushed into objmain and the bound
        /// table goes to SavePurdetails. The form is cleared only when that call returns true.
        /// </summary>
        private void CmdImportSave_Click(object sender, EventArgs e)
        {
            Viewmode = false;

            for (int i = 0; i < DgvExcelInv.Rows.Count; i++)
            {
                if (DgvExcelInv.Rows[i].Cells[0].Value.ToString() == "" && DgvExcelInv.Rows[i].Cells["Product Name"].Value.ToString() != "")
                {
                    MessageBox.Show("Please Map the Product");
                    return;
                }

            }
            objmain.SupplierCode = int.Parse(LabSupCode.Text.ToString());
            objmain.StrInvNo = TxtInvNo.Text.ToString();
            objmain.DtInvDate = DTPInvDate.Value;
            if (OptBranch.Checked)
            {
                objmain.Strtype = "B";
            }
            else
            {
                objmain.Strtype = "S";
            }
            objmain.FlCashdisc = objmain.Convrdouble(txtCashDisc.Text.ToString());
            objmain.FlInvAmt = objmain.Convrdouble(TxtInvAmt.Text.ToString());
            DataTable dt = (DataTable)DgvExcelInv.DataSource;
            if (objmain.SavePurdetails(dt))
            {
                MessageBox.Show("Saved..!");
                clear();
            }
        }

        /// <summary>
        /// Shared Enter handler for the invoice inputs: Enter moves focus as Tab would.
        /// </summary>
        private void TxtInvNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                System.Windows.Forms.SendKeys.Send("{TAB}");
        }

        /// <summary>
        /// Accepts digits and backspace (char 8) only, so Cash Disc and Inv Amount accept whole
        /// numbers typed from the keyboard.
        /// </summary>
        private void txtCashDisc_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!(char.IsDigit(e.KeyChar)) && e.KeyChar != 8)
            {
                e.Handled = true;
            }
        }

        private void CmdExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Pending Invoice: switches to delete mode and loads saved imported entries for this code.
        /// Column 0 holds the id that the Delete key uses, so it is hidden.
        /// </summary>
        private void CmdDelete_Click(object sender, EventArgs e)
        {
            Viewmode = true;
            objmain.SupplierCode = int.Parse(LabSupCode.Text.ToString());
            DgvExcelInv.DataSource = objmain.getImportDtl();
            DgvExcelInv.Columns[0].Visible = false;
        }

        private void DgvExcelInv_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void TxtSupplierName_TextChanged(object sender, EventArgs e)
        {

        }

        private void OptSupplier_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Enter on either option moves focus to the name box, where Enter opens the lookup.
        /// </summary>
        private void OptSupplier_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                TxtSupplierName.Focus();
            }
        }

        private void OptBranch_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Loads a mapping profile from XML. With DTD processing set to Ignore and no resolver, a
        /// DOCTYPE is skipped and no external resource is fetched while reading. The profile is
        /// accepted only when its first table is named PurImt_Mapping, and the current expiry
        /// format is stored with it.
        /// </summary>
        private void BtnCVSimport_Click(object sender, EventArgs e)
        {
            openFileDialog2.DefaultExt = "xml";
            openFileDialog2.Filter = "DORREZO Profile Files|*.xml";
            DialogResult res = openFileDialog2.ShowDialog();
            if (res == DialogResult.OK)
            {
                string filepath = openFileDialog2.FileName.ToString();
                DataSet ds = new DataSet();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(filepath, settings))
                {
                    ds.ReadXml(reader);
                }
                if (ds.Tables[0].TableName == "PurImt_Mapping")
                {
                    objmain.StrdateFrmt = Cboexpformat.Text;

                    if (objmain.SaveImportdetails(ds.Tables[0]))
                        MessageBox.Show("imported successfully");

                }
                else
                {
                    MessageBox.Show("Select The Valid  Profile");
                }
            }
        }

        /// <summary>
        /// Handler of the hidden button1; it calls the helper's export.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            objmain.export();
        }

        private void NUDStatingrow_ValueChanged(object sender, EventArgs e)
        {

        }

        private void Cboexpformat_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void toolTip2_Popup(object sender, PopupEventArgs e)
        {

        }
        /// <summary>
        /// After a confirmation that defaults to No, deletes the stored mapping for this code and
        /// type. It then reruns CmdMapping_Click, which reloads the grid and falls back to the
        /// default field list when nothing is left.
        /// </summary>
        private void LabReset_Click(object sender, EventArgs e)
        {
            DialogResult dr = (MessageBox.Show(this, "Do you want to Reset Column Mapping..?", "Reset Mapping", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2));
            if (dr == DialogResult.Yes)
            {
                int intCode = int.Parse(LabSupCode.Text.ToString());
                string StrType = "S";

                if (OptBranch.Checked)
                {
                    StrType = "B";
                }
                else
                {
                    StrType = "S";
                }
                objmain.DeleteMapping(intCode, StrType);
                CmdMapping_Click(null, null);
            }
        }
    }
}
