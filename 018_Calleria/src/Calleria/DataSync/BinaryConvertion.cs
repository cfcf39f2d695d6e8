/*
 * Turns a DataTable into the bytes of a spreadsheet file. DataTableToExcel loads the settings file
 * so the install path is known, then passes the table and a temp folder under that path to a
 * converter class. DataTableToExcelOld does the work itself: it writes the table through
 * ExcelUtlity into a temporary .xls file, reads that file back into memory, deletes it and returns
 * the bytes. Its error path rethrows with the table size, the file name and a comma-joined dump of
 * headers and rows, so the data that failed can be seen.
 */
using System;
using System.IO;
using System.Data;
using Calleria.Tools.Common;
using System.Collections.Generic;
using CalleriaSoft.Common;
namespace Calleria.DataSync
{
    class BinaryConvertion
    {
        public byte[] DataTableToExcel(DataTable dt)
        {           
            // ReadINI has to run first, because installpath is read from the settings it loads.
            GlobalVariables.ReadINI();
            string tempPath = GlobalVariables.installpath + "\\DataToFileTemp";
            byte[] retByte = new DataTableToExcel().Covnert(tempPath, dt);
            return retByte;             
        }

        public byte[] DataTableToExcelOld(DataTable dt)
        {            
            ExcelUtlity excelUtil = null;
            string file = "";
            // Cellheaders and Cellrows are never written to the sheet; they only feed the
            // exception message built in the catch block.
            string Cellheaders = "";
            string Cellrows = "";
            try
            {
                byte[] fileByte = null;

                CalleriaSoft.Common.GlobalVariables.ReadINI();
                
                string tempPath = CalleriaSoft.Common.GlobalVariables.installpath + "\\DataToFileTemp";

                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }

                Random ran = new Random();
                int anyFileName = ran.Next(1000);
                // The file name joins a random number below 1000 with the day, month, year, hour,
                // minute and second, each written without padding or separators.
                file = tempPath + "\\" + anyFileName.ToString() + "_" + DateTime.Now.Day.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + ".xls";

                DataTable tempDataTable = dt.Copy();

                // Start - Open Excel and Insert DataTable
                excelUtil = new ExcelUtlity();
                excelUtil.CreateExcel();

                List<string> columnNames = new List<string>();
                foreach (DataColumn dataColumn in tempDataTable.Columns)
                {
                    columnNames.Add(dataColumn.ColumnName);
                    if (Cellheaders.Length > 0)
                    {
                        Cellheaders += ",";
                    }
                    Cellheaders += dataColumn.ColumnName;
                }
                // The column names become the header row of sheet "Data", which is why data rows
                // start at rowIndex 2; cell indexes are 1-based.
                excelUtil.createWorksheet("Data", columnNames.ToArray());

                DataRow[] dataRows = tempDataTable.Select();
                int rowIndex = 2;
                foreach (DataRow dataRow in dataRows)
                {
                    int columnIndex = 1;
                    string rowText = "";
                    foreach (DataColumn dataColumn in tempDataTable.Columns)
                    {
                        if (rowText.Length > 0)
                        {
                            rowText += ",";
                        }
                        rowText += dataRow[dataColumn].ToString();
                        DateTime dateValue = DateTime.Now;
                        // A value that parses as a date is written with a leading apostrophe,
                        // which makes Excel keep the cell as text instead of turning it into a
                        // date.
                        if (DateTime.TryParse(dataRow[dataColumn].ToString(), out dateValue))
                        {
                            excelUtil.writeCellValue(rowIndex, columnIndex, "'" + dataRow[dataColumn].ToString());
                        }
                        else
                        {
                            excelUtil.writeCellValue(rowIndex, columnIndex, dataRow[dataColumn].ToString());
                        }
                        columnIndex++;
                    }
                    Cellrows = Cellrows + rowText + Environment.NewLine;
                    rowIndex++;
                }

                // The workbook is saved to the temp path here, and that file is what gets read
                // back as the result.
                excelUtil.saveExcel(file);
                excelUtil.exitExcel();    
                // End - Open Excel and Insert DataTable

                FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read);

                BinaryReader reader = new BinaryReader(fs);
                long length = new FileInfo(file).Length;
                fileByte = reader.ReadBytes((int)length);
                reader.Close();
                reader.Dispose();
                if (excelUtil != null)
                {
                    excelUtil.exitExcel();
                }
                // Deleting the temp file is best-effort: a failure is swallowed, so the bytes
                // already read are still returned.
                if (File.Exists(file))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch
                    {
                    }
                }
                return fileByte;
            }
            catch(Exception ex)
            {
                // The wrapped message carries the row and column counts, the temp file name and
                // the comma-separated text of the rows completed before the failure.
                throw new Exception("Rows : " + dt.Rows.Count + Environment.NewLine +
                    "Columns : " + dt.Columns.Count + Environment.NewLine +
                    "File Name " + file + Environment.NewLine +
                    Cellheaders + Environment.NewLine +
                    Cellrows + Environment.NewLine +
                    "Error : " + ExceptionTrace.Trace(ex));
            }
            finally
            {
                // The finally block calls exitExcel whether the conversion succeeded or threw.
                if (excelUtil != null)
                {
                    excelUtil.exitExcel();
                }
            }
        }
    }
}
