/*
 * Copies the visible columns of a DataGridView into one Excel worksheet through COM interop, then
 * protects and saves the workbook. An optional header row is written first, then one sheet row per
 * grid row, carrying fonts and colours across. Then saveExcel runs last, because it closes the
 * workbook and quits Excel. The fields hold the Excel objects and the grid shared by all methods
 * and must hold live objects before any call. The flag xlSetRowWiseProperties chooses whether
 * styling comes from a row's default style over the whole written row, or from each cell's own
 * style cell by cell.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;
namespace Calleria.Tools.Common
{
    public class DGVWritToExcel
    {
        /// <summary>
        /// Used here only to turn a 1-based sheet column number into the column letters needed for
        /// range addresses such as "A1:C1".
        /// </summary>
        common pv_common;
        /// <summary>
        /// Passed for every optional argument of Protect, SaveAs and Close.
        /// </summary>
        private System.Reflection.Missing MissingValue;
        /// <summary>
        /// sXLWorksheet is the only sheet written; sXLApp and sXLBook are touched only by saveExcel
        /// to autofit, save, close and quit.
        /// </summary>
        private Excel.Application sXLApp;
        private Excel.Workbooks sXLBooks;
        private Excel.Workbook sXLBook;
        private Excel.Sheets sXLSheets;
        private Excel.Worksheet sXLWorksheet;
        /// <summary>
        /// Visible grid columns map in order to sheet columns 1, 2, 3…, so a hidden grid column
        /// leaves no gap in the sheet.
        /// </summary>
        private DataGridView dataGridView;
        /// <summary>
        /// True styles each written row as one range from the row's default style; false styles
        /// each cell separately from its own cell style.
        /// </summary>
        private bool xlSetRowWiseProperties;
        /// <summary>
        /// Set by setColumnHeader so that writVaueInSheetRow writes grid row r to sheet row r + 2
        /// instead of r + 1, leaving row 1 for the headers.
        /// </summary>
        private bool dgvColumnHeaderWrited;
        /// <summary>
        /// Copies ForeColor and BackColor (as OLE colour values) and the bold, underline, italic,
        /// strikeout and size of the grid's ColumnHeadersDefaultCellStyle onto the given Excel
        /// range. Both branches read that same style object, so the result does not depend on the
        /// flag, and dgvColIndex is not used.
        /// </summary>
        private void setColumnHeaderProperties_GetFromDGVColumnHeader(int dgvColIndex, Excel.Font sXLFont, Excel.Range sXLRange)
        {
            try
            {
                string fontName;
                bool fontBold;
                bool fontUnderline;
                bool fontItalic;
                bool fontStrikeout;
                double fontSize;
                DataGridViewCellStyle dgvColumnHeaderCellStyle1 = dataGridView.ColumnHeadersDefaultCellStyle;
                fontName = dgvColumnHeaderCellStyle1.Font.Name;
                fontBold = dgvColumnHeaderCellStyle1.Font.Bold;
                fontUnderline = dgvColumnHeaderCellStyle1.Font.Underline;
                fontItalic = dgvColumnHeaderCellStyle1.Font.Italic;
                fontStrikeout = dgvColumnHeaderCellStyle1.Font.Strikeout;
                fontSize = dgvColumnHeaderCellStyle1.Font.Size;
                if (xlSetRowWiseProperties)
                {
                    sXLRange.Font.Color = System.Drawing.ColorTranslator.ToOle(dgvColumnHeaderCellStyle1.ForeColor);
                    sXLRange.Interior.Color = System.Drawing.ColorTranslator.ToOle(dgvColumnHeaderCellStyle1.BackColor);
                }
                else
                {
                    DataGridViewCellStyle dgvColumnHeaderCellStyle = dataGridView.ColumnHeadersDefaultCellStyle;
                    if (dgvColumnHeaderCellStyle.Font != null)
                    {
                        fontName = dgvColumnHeaderCellStyle.Font.Name;
                        fontBold = dgvColumnHeaderCellStyle.Font.Bold;
                        fontUnderline = dgvColumnHeaderCellStyle.Font.Underline;
                        fontItalic = dgvColumnHeaderCellStyle.Font.Italic;
                        fontStrikeout = dgvColumnHeaderCellStyle.Font.Strikeout;
                        fontSize = dgvColumnHeaderCellStyle.Font.Size;
                    }
                    sXLRange.Font.Color = System.Drawing.ColorTranslator.ToOle(dgvColumnHeaderCellStyle.ForeColor);
                    sXLRange.Interior.Color = System.Drawing.ColorTranslator.ToOle(dgvColumnHeaderCellStyle.BackColor);
                }
                sXLFont.Bold = fontBold;
                sXLFont.Underline = fontUnderline;
                sXLFont.Italic = fontItalic;
                sXLFont.Strikethrough = fontStrikeout;
                sXLFont.Size = fontSize;
            }
            catch (Exception ex)
            {
                // The rethrown exception carries only the original stack trace text as its
                // message; the original exception type and message do not reach the caller.
                throw new Exception(ex.StackTrace);
            }
        }
        /// <summary>
        /// Starts from the grid's DefaultCellStyle font, then overrides it with the row's
        /// DefaultCellStyle (row-wise mode) or the cell's own Style (per-cell mode) when that style
        /// sets a font. Cell.Style holds only what was set on the cell itself, so styles inherited
        /// from columns or alternating rows are not picked up.
        /// </summary>
        private void setCellProperties_GetFromDGVCell(int dgvRowIndex, int dgvColIndex, Excel.Font sXLFont, Excel.Range sXLRange)
        {
            try
            {
                string fontName;
                bool fontBold;
                bool fontUnderline;
                bool fontItalic;
                bool fontStrikeout;
                double fontSize;
                DataGridViewCellStyle dataGridViewCellStyle = dataGridView.DefaultCellStyle;
                fontName = dataGridViewCellStyle.Font.Name;
                fontBold = dataGridViewCellStyle.Font.Bold;
                fontUnderline = dataGridViewCellStyle.Font.Underline;
                fontItalic = dataGridViewCellStyle.Font.Italic;
                fontStrikeout = dataGridViewCellStyle.Font.Strikeout;
                fontSize = dataGridViewCellStyle.Font.Size;
                // In row-wise mode dgvColIndex is ignored and the whole row shares one style.
                if (xlSetRowWiseProperties)
                {
                    DataGridViewCellStyle dataGridViewRowCellStyle = dataGridView.Rows[dgvRowIndex].DefaultCellStyle;
                    if (dataGridViewRowCellStyle.Font != null)
                    {
                        fontName = dataGridViewRowCellStyle.Font.Name;
                        fontBold = dataGridViewRowCellStyle.Font.Bold;
                        fontUnderline = dataGridViewRowCellStyle.Font.Underline;
                        fontItalic = dataGridViewRowCellStyle.Font.Italic;
                        fontStrikeout = dataGridViewRowCellStyle.Font.Strikeout;
                        fontSize = dataGridViewRowCellStyle.Font.Size;
                    }
                    // Colours are applied only when set; an empty colour leaves whatever colour
                    // the Excel range already has.
                    if (!dataGridViewRowCellStyle.ForeColor.IsEmpty)
                    {
                        sXLRange.Font.Color = System.Drawing.ColorTranslator.ToOle(dataGridViewRowCellStyle.ForeColor);
                    }
                    if (!dataGridViewRowCellStyle.BackColor.IsEmpty)
                    {
                        sXLRange.Interior.Color = System.Drawing.ColorTranslator.ToOle(dataGridViewRowCellStyle.BackColor);
                    }
                }
                else
                {
                    DataGridViewCellStyle dataGridViewRowCellStyle = dataGridView.Rows[dgvRowIndex].Cells[dgvColIndex].Style;
                    if (dataGridViewRowCellStyle.Font != null)
                    {
                        fontName = dataGridViewRowCellStyle.Font.Name;
                        fontBold = dataGridViewRowCellStyle.Font.Bold;
                        fontUnderline = dataGridViewRowCellStyle.Font.Underline;
                        fontItalic = dataGridViewRowCellStyle.Font.Italic;
                        fontStrikeout = dataGridViewRowCellStyle.Font.Strikeout;
                        fontSize = dataGridViewRowCellStyle.Font.Size;
                    }
                    if (!dataGridViewRowCellStyle.ForeColor.IsEmpty)
                    {
                        sXLRange.Font.Color = System.Drawing.ColorTranslator.ToOle(dataGridViewRowCellStyle.ForeColor);
                    }
                    if (!dataGridViewRowCellStyle.BackColor.IsEmpty)
                    {
                        sXLRange.Interior.Color = System.Drawing.ColorTranslator.ToOle(dataGridViewRowCellStyle.BackColor);
                    }
                }
                sXLFont.Bold = fontBold;
                sXLFont.Underline = fontUnderline;
                sXLFont.Italic = fontItalic;
                sXLFont.Strikethrough = fontStrikeout;
                sXLFont.Size = fontSize;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
        /// <summary>
        /// Writes the trimmed header text of each visible column into sheetWriteRow (row 1 by
        /// default) and adds filter drop-downs across it. When headers are hidden it does nothing,
        /// and data rows then start at sheet row 1. Example: grid columns X, Y (hidden), Z give
        /// headers in A1 and B1.
        /// </summary>
        public void setColumnHeader(int sheetWriteRow = 1)
        {
            try
            {
                if (dataGridView.ColumnHeadersVisible)
                {
                    // Set before any column is checked, so even with no visible columns the data
                    // rows move down one.
                    dgvColumnHeaderWrited = true;
                    string sXLColumnName = "";
                    Excel.Range sXLMergeRange = null;
                    int sheetWriteColIndex = 0;
                    for (int dgvColIndex = 0; dgvColIndex < dataGridView.Columns.Count; dgvColIndex++)
                    {
                        if (dataGridView.Columns[dgvColIndex].Visible)
                        {
                            sheetWriteColIndex = sheetWriteColIndex + 1;
                            sXLWorksheet.Cells[sheetWriteRow, sheetWriteColIndex] = dataGridView.Columns[dgvColIndex].HeaderText.ToString().Trim();
                            sXLColumnName = pv_common.GetExcelColumnName(sheetWriteColIndex);
                            if (!xlSetRowWiseProperties)
                            {
                                // The range always starts at column A, so each visible column
                                // restyles the whole header from A; the third visible column
                                // styles A1:C1.
                                sXLMergeRange = sXLWorksheet.Range["A" + sheetWriteRow, sXLColumnName + sheetWriteRow];
                                Excel.Font sXLFont = sXLMergeRange.Font;
                                setColumnHeaderProperties_GetFromDGVColumnHeader(dgvColIndex, sXLFont, sXLMergeRange);
                            }
                        }
                        // This runs for every grid column from the first visible one on, including
                        // hidden ones, and restyles the range from A to the last visible column written so far.
                        if (xlSetRowWiseProperties && sheetWriteColIndex > 0)
                        {
                            sXLColumnName = pv_common.GetExcelColumnName(sheetWriteColIndex);
                            sXLMergeRange = sXLWorksheet.Range["A" + sheetWriteRow, sXLColumnName + sheetWriteRow];
                            Excel.Font sXLFont = sXLMergeRange.Font;
                            setColumnHeaderProperties_GetFromDGVColumnHeader(dgvColIndex, sXLFont, sXLMergeRange);
                        }
                    }
                    // AutoFilter with only field 1 and no criteria puts drop-downs over A through
                    // the last visible column without filtering anything.
                    if (sheetWriteColIndex > 0)
                    {
                        sXLColumnName = pv_common.GetExcelColumnName(sheetWriteColIndex);
                        sXLMergeRange = sXLWorksheet.Range["A" + sheetWriteRow, sXLColumnName + sheetWriteRow];
                        sXLMergeRange.AutoFilter(1, Type.Missing, Excel.XlAutoFilterOperator.xlAnd, Type.Missing, true);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
        /// <summary>
        /// rowIndex is the 0-based grid row; with headers written, grid row 0 goes to sheet row 2,
        /// otherwise to sheet row 1. Null cell values become empty strings; other values are
        /// written as trimmed strings. The merge, centring and filter options apply to this one row
        /// only.
        /// </summary>
        public void writVaueInSheetRow(int rowIndex, bool setAutoFilter, bool cellMerge, bool centerAlign)
        {
            try
            {
                int sheetWriteColIndex = 0;
                int sheetWriteRowIndex = (rowIndex + 1);
                if (dgvColumnHeaderWrited)
                {
                    sheetWriteRowIndex = (rowIndex + 2);
                }
                for (int dgvColIndex = 0; dgvColIndex < dataGridView.Columns.Count; dgvColIndex++)
                {
                    if (dataGridView.Columns[dgvColIndex].Visible)
                    {
                        sheetWriteColIndex = sheetWriteColIndex + 1;
                        if (dataGridView.Rows[rowIndex].Cells[dgvColIndex].Value == null)
                        {
                            sXLWorksheet.Cells[sheetWriteRowIndex, sheetWriteColIndex] = "";
                        }
                        else
                        {
                            sXLWorksheet.Cells[sheetWriteRowIndex, sheetWriteColIndex] = dataGridView.Rows[rowIndex].Cells[dgvColIndex].Value.ToString().Trim();
                        }
                        // Per-cell mode styles just this single cell from that cell's own style.
                        if (!xlSetRowWiseProperties)
                        {
                            string sXLColumnName = "";
                            sXLColumnName = pv_common.GetExcelColumnName(sheetWriteColIndex);
                            Excel.Range sXLMergeRange = sXLWorksheet.Range[sXLColumnName + sheetWriteRowIndex, sXLColumnName + sheetWriteRowIndex];
                            Excel.Font sXLFont = sXLMergeRange.Font;
                            setCellProperties_GetFromDGVCell(rowIndex, dgvColIndex, sXLFont, sXLMergeRange);
                        }
                    }
                }
                // Row-wise mode styles A through the last visible column once, from the row's
                // default style, then optionally merges that span and centres it.
                if (xlSetRowWiseProperties)
                {
                    if (sheetWriteColIndex > 0)
                    {
                        string sXLColumnName = "";
                        sXLColumnName = pv_common.GetExcelColumnName(sheetWriteColIndex);
                        Excel.Range sXLMergeRange = sXLWorksheet.Range["A" + sheetWriteRowIndex, sXLColumnName + sheetWriteRowIndex];
                        Excel.Font sXLFont = sXLMergeRange.Font;
                        setCellProperties_GetFromDGVCell(rowIndex, 0, sXLFont, sXLMergeRange);
                        if (cellMerge)
                        {
                            // Merging cells that each hold a value keeps only the top-left value
                            // in Excel.
                            sXLMergeRange.Merge(Missing.Value);
                        }
                        if (centerAlign)
                        {
                            sXLMergeRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
                        }
                    }
                }
                // Adds filter drop-downs on this row and freezes the panes below it: selecting the
                // next row and setting FreezePanes keeps this row and all above it in view.
                // Example: sheet row 2 selects row 3, freezing rows 1–2.
                if (setAutoFilter)
                {
                    if (sheetWriteColIndex > 0)
                    {
                        string sXLColumnName = "";
                        sXLColumnName = pv_common.GetExcelColumnName(sheetWriteColIndex);
                        Excel.Range sXLMergeRange = sXLWorksheet.Range["A" + sheetWriteRowIndex, sXLColumnName + sheetWriteRowIndex];
                        sXLMergeRange.AutoFilter(1, Type.Missing, Excel.XlAutoFilterOperator.xlAnd, Type.Missing, true);
                        Excel.Range freeze = ((Excel.Range)sXLWorksheet.Rows[sheetWriteRowIndex + 1, Type.Missing]);
                        freeze.Activate();
                        freeze.Select();
                        freeze.Application.ActiveWindow.FreezePanes = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
        /// <summary>
        /// Autofits, locks and protects the sheet, saves the workbook, then closes it and quits
        /// Excel, returning the path used. After it returns, the shared Excel objects can no longer
        /// be written to.
        /// </summary>
        public string saveExcel(string xlSaveFileNameWithLocation)
        {
            string fullFilePath = "";
            try
            {
                // Goes through the application, so it autofits the columns and rows of Excel's
                // active sheet.
                sXLApp.Columns.EntireColumn.AutoFit();
                sXLApp.Columns.EntireRow.AutoFit();
                // With alerts off, SaveAs replaces an existing file without asking.
                sXLApp.DisplayAlerts = false;
                // Unlocks every column, then locks whole columns A through the grid's column count
                // (hidden columns included). Math.Max keeps the row bound at least 1 so the range
                // stays valid for an empty grid. Example: 5 grid columns lock A:E.
                sXLWorksheet.Columns.Locked = false;
                sXLWorksheet.Range[sXLWorksheet.Cells[1, 1],
                   sXLWorksheet.Cells[Math.Max(1, dataGridView.Rows.Count),
                   dataGridView.Columns.Count]].EntireColumn.Locked = true;
                // allow only unlocked cells to be selected
                sXLWorksheet.EnableSelection = Excel.XlEnableSelection.xlUnlockedCells;
                // Locking only takes effect once the sheet is protected; every argument is left
                // missing, so no password is set.
                sXLWorksheet.Protect(
                   MissingValue, MissingValue, MissingValue, MissingValue, MissingValue
                   , MissingValue, MissingValue, MissingValue, MissingValue, MissingValue
                   , MissingValue, MissingValue, MissingValue, MissingValue, MissingValue
                   , MissingValue);
                fullFilePath = xlSaveFileNameWithLocation;
                // A bare file name goes into the user's Documents folder, e.g. "report.xls"
                // becomes "<profile>\Documents\report.xls".
                if (xlSaveFileNameWithLocation.Contains("\\") == false)
                {
                    string xlSaveFilePathLocation = System.IO.Path.Combine(System.Environment.ExpandEnvironmentVariables("%userprofile%"), "Documents");
                    fullFilePath = xlSaveFilePathLocation + "\\" + fullFilePath;
                }
                // xlWorkbookNormal selects Excel's older workbook file format.
                sXLBook.SaveAs(fullFilePath, Excel.XlFileFormat.xlWorkbookNormal, MissingValue, MissingValue, MissingValue, MissingValue, Excel.XlSaveAsAccessMode.xlNoChange, MissingValue, MissingValue, MissingValue, MissingValue, MissingValue);
                // Closed with SaveChanges false because SaveAs has already written the file.
                sXLBook.Close(false, MissingValue, MissingValue);
                sXLApp.Quit();
                // Two collect-and-finalize passes let the runtime wrappers around the Excel COM
                // objects release their references so the Excel process can exit.
                GC.WaitForPendingFinalizers();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
            return fullFilePath;
        }
    }
}
