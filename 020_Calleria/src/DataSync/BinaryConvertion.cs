/*
 * Turns a DataTable into the bytes of an Excel workbook. DataTableToExcel reads the INI settings
 * and passes a DataToFileTemp folder under the install path to the DataTableToExcel helper class.
 * DataTableToExcelOld builds the workbook itself through ExcelUtlity and saves it to a temporary
 * .xls file. It then reads that file back into memory and deletes it, so the caller receives only
 * the byte array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Calleria.Tools.Common;
using CalleriaSoft.Common;

namespace Calleria.DataSync
{
    class BinaryConvertion
    {
        public byte[] DataTableToExcel(DataTable dt)
        {
            GlobalVariables.ReadINI();
            string tempDir = GlobalVariables.installpath + @"\DataToFileTemp";

            DataTableToExcel obj = new DataTableToExcel();
            return obj.Covnert(tempDir,dt);
        }

        public byte[] DataTableToExcelOld(DataTable dt)
        {
            // These are declared outside the try so the catch block can put them in its error
            // message and the finally block can close Excel.
            Calleria.Tools.Common.ExcelUtlity obj = null;
            string TempName = "";
            string colList = "";
            string newvalueList = "";
            string typeList = "";

            try
            {
                #region "Data Table To Excel"
                byte[] bt = null;

                GlobalVariables.ReadINI();
                string tempDir = GlobalVariables.installpath + @"\DataToFileTemp";
                if (!System.IO.Directory.Exists(tempDir))
                {
                    System.IO.Directory.CreateDirectory(tempDir);
                }

                Random rd = new Random();
                int id = rd.Next(1000);

                // The name joins a random number below 1000 with the day, month, year, hour,
                // minute and second, none of them zero-padded, and ends with .xls.
                TempName = tempDir + "\\" + id.ToString() + "_" + DateTime.Now.Day.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() +  ".xls";

                System.Data.DataTable dtData = dt.Copy();
               
                obj = new Calleria.Tools.Common.ExcelUtlity();
                obj.CreateExcel();

                List<string> cols = new List<string>();
                foreach (DataColumn col in dtData.Columns)
                {
                    cols.Add(col.ColumnName);

                    if (colList.Length > 0) { colList += ","; }
                    colList += col.ColumnName;
                }

                // Column names become the header row of the sheet named Data, so data rows start
                // at row 2 and columns are counted from 1.
                obj.createWorksheet("Data", cols.ToArray());

                DataRow[] r = dtData.Select();
                int rw = 2;
                foreach (DataRow dr in r)
                {
                    int col = 1; string newValue = "";
                    foreach (DataColumn dc in dtData.Columns)
                    {
                        if (newValue.Length > 0) { newValue += ","; }
                        newValue += dr[dc].ToString();

                        DateTime dtSample = DateTime.Now;
                        // Text that parses as a date is written with a leading apostrophe, which
                        // Excel takes as a sign to keep the cell as text rather than convert it.
                        if (DateTime.TryParse(dr[dc].ToString(), out dtSample))
                        {
                            obj.writeCellValue(rw, col, "'" + dr[dc].ToString());
                        }
                        else
                        {
                            obj.writeCellValue(rw, col, dr[dc].ToString());
                        }
                        
                        col++;
                    }

                    // Each row's comma-joined values are kept only for the error message built in
                    // the catch block.
                    newvalueList = newvalueList + newValue + Environment.NewLine;

                    rw++;
                }
                obj.saveExcel(TempName);
                obj.exitExcel();



                #region "Excel Binary Convertiom"
                #region "Need To Binary Convertion"
                #region "obj Creation"
                System.IO.FileStream _FileStream = new System.IO.FileStream(TempName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.IO.BinaryReader _BinaryReader = new System.IO.BinaryReader(_FileStream);


                long _TotalBytes = new System.IO.FileInfo(TempName).Length;
                bt = _BinaryReader.ReadBytes((Int32)_TotalBytes);

                _BinaryReader.Close();
                _BinaryReader.Dispose();

                if (obj != null) { obj.exitExcel(); }
                // Deleting the temporary file is best effort: a failure is ignored and the bytes
                // are still returned.
                if (System.IO.File.Exists(TempName))
                {
                    try { System.IO.File.Delete(TempName); }
                    catch { }
                }

                return bt;
                #endregion
                #endregion
                #endregion


                #endregion
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the row and column counts, the temporary file name,
                // the column list, the row values gathered so far and the traced inner exception.
                throw new Exception("Rows : " + dt.Rows.Count + Environment.NewLine + "Columns : " + dt.Columns.Count + Environment.NewLine + "File Name " + TempName + Environment.NewLine + colList + Environment.NewLine + newvalueList + Environment.NewLine + "Error : " + Calleria.Tools.Common.ExceptionTrace.Trace(ex));
            }
            finally
            {
                if (obj != null) { obj.exitExcel(); }
            }
        }

    }
}
