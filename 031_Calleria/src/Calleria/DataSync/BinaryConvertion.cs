/*
 * Turns a DataTable into the bytes of a spreadsheet file. One method reads the install path from
 * the INI settings and hands a temp folder under it, with the table, to a converter. The other
 * builds the sheet itself through an Excel helper, saves it in that folder under a name made from
 * a random number and the current time, reads the file back into memory and deletes it. Both call
 * GlobalVariables.ReadINI first so that installpath is set before the folder path is built.
 */
using System;
using System.Data;
using System.IO;
using Calleria.Tools.Common;
using GarreDor.Common;
namespace Calleria.DataSync
{
    internal class BinaryConvertion
    {
        /// <summary>
        /// Only the folder path and the table go to the converter, and whatever byte array it
        /// returns is passed back unchanged.
        /// </summary>
        public byte[] DataTableToExcel(DataTable dt)
        {
            GlobalVariables.ReadINI();
            string myPath = GlobalVariables.installpath + @"\DataToFileTemp";
            DataTableToExcel dataTableToExcel = new Calleria.Tools.Common.DataTableToExcel();
            byte[] bfiledata = dataTableToExcel.Covnert(myPath,dt);
            return bfiledata;
        }

        public byte[] DataTableToExcelOld(DataTable dt)
        {
            // Declared outside the try so the finally block can still close Excel when any step
            // fails.
            ExcelUtlity m_oExcel = null;
            // filename, columnnames and columndata live outside the try so the catch can put them
            // into the error message.
            string filename = "";
            string columnnames = "";
            string columndata = "";
            try
            {
                byte[] bfiledata = null;

                GlobalVariables.ReadINI();
                string myPath = GlobalVariables.installpath+@"\DataToFileTemp";
                // The temp folder is created on first use; CreateDirectory also makes any missing
                // parent folders.
                if (!Directory.Exists(myPath))
                {
                    Directory.CreateDirectory(myPath);
                }
                
                Random rnd = new Random();
                int num = rnd.Next(1000);


                // Name parts are the random number, then day, month and year, then hour, minute
                // and second, each written without zero padding.
                filename = myPath + "\\" + num + "_" + DateTime.Now.Day.ToString() +
                    DateTime.Now.Month.ToString() + DateTime.Now.Year.ToString() +
                    "_" + DateTime.Now.Hour.ToString() +
                    DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + ".xls";

                // Works on a copy, so the caller's table is never changed.
                DataTable dtexcel = dt.Copy();

                m_oExcel = new ExcelUtlity();

                m_oExcel.CreateExcel();

                System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();

                // Column names go both to the header list for the worksheet and to a comma-joined
                // string that is used only in the error message.
                foreach (DataColumn clm in dtexcel.Columns)
                {
                    list.Add(clm.ColumnName);
                    if (columnnames.Length > 0)
                    {
                        columnnames += ",";
                    }
                    columnnames += clm.ColumnName;
                }

                m_oExcel.createWorksheet("Data", list.ToArray());

                DataRow[] allRows = dtexcel.Select();
                // Data rows start at row 2 and column 1; the column names were already passed to
                // createWorksheet.
                int r = 2;
                foreach (DataRow dr in allRows)
                {
                    int c = 1;
                    string tmpColumndata = "";
                    foreach (DataColumn clm in dtexcel.Columns)
                    {
                        if (tmpColumndata.Length > 0)
                        {
                            tmpColumndata += ",";
                        }
                        tmpColumndata += dr[clm].ToString();
                        DateTime dtdummy = DateTime.Now;
                        // Values that parse as a date or time are written with a leading
                        // apostrophe, and all others as their plain ToString text; dtdummy only
                        // receives the parsed value and is not used.
                        if (DateTime.TryParse(dr[clm].ToString(), out dtdummy))
                        {
                            m_oExcel.writeCellValue(r, c, "'" + dr[clm].ToString());
                        }
                        else
                        {
                            m_oExcel.writeCellValue(r, c, dr[clm].ToString());
                        }
                        c += 1;
                    }
                    // Each row's comma-joined text is appended to columndata, which matters only
                    // if an exception reaches the catch.
                    columndata = columndata + tmpColumndata + System.Environment.NewLine;
                    r += 1;
                }

                m_oExcel.saveExcel(filename);                

                m_oExcel.exitExcel();

                // The saved file is read back whole, with its FileInfo length setting how many
                // bytes ReadBytes takes.
                FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                long numBytes = new FileInfo(filename).Length;
                bfiledata = br.ReadBytes((int)numBytes);
                br.Close();
                br.Dispose();

                if (m_oExcel != null)
                {
                    m_oExcel.exitExcel();
                }

                // A failed delete is ignored so that the bytes already read are still returned.
                if (File.Exists(filename))
                {
                    try
                    {
                        File.Delete(filename);
                    }catch{}
                }

                return bfiledata;
            }
            catch (Exception e)
            {
                // Any failure is rethrown with the row and column counts, the file name, the
                // column names and the row text built so far, followed by the traced original
                // exception.
                throw new Exception("Rows : " + dt.Rows.Count + System.Environment.NewLine +
                    "Columns : " + dt.Columns.Count + System.Environment.NewLine +
                    "File Name " + filename + System.Environment.NewLine +
                    columnnames + System.Environment.NewLine +
                    columndata + System.Environment.NewLine +
                    "Error : " + ExceptionTrace.Trace(e));
            }
            finally
            {
                if (m_oExcel != null)
                {
                    m_oExcel.exitExcel();
                }
            }
        }
    }
}
