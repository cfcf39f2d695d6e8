/*
 * Turns a DataTable into the bytes of an Excel file. DataTableToExcel passes the table and a
 * DataToFileTemp folder under the installation path to a converter object. DataTableToExcelOld
 * builds the workbook itself through ExcelUtlity, saves it as a temporary .xls file, reads the
 * file back into memory and deletes it. If any step fails, it rethrows with the table's shape, the
 * file name and all cell text gathered so far.
 */
using Calleria.Tools.Common;
using System.IO;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using CalleriaSoft.Common;
namespace Calleria.DataSync
{
  class BinaryConvertion
  {
    public byte[] DataTableToExcel(System.Data.DataTable dt)
    {
           
            // ReadINI has to run first, because installpath is read from global state on the next
            // line.
            GlobalVariables.ReadINI();
            string pathdir = GlobalVariables.installpath + "\\DataToFileTemp"; 
            DataTableToExcel cls = new DataTableToExcel();
            byte[] bytes =cls.Covnert(pathdir, dt);
            return bytes;

    }

  
    public byte[] DataTableToExcelOld(DataTable dt)
    {
        ExcelUtlity excel = null;
        string pathdir = "";
        string columnsInfo = "";
        string cellData = "";
     
        byte[] bytes = null;
        try
        {
            GlobalVariables.ReadINI();
            pathdir = GlobalVariables.installpath + "\\DataToFileTemp";
            if(!Directory.Exists(pathdir))
            {
                Directory.CreateDirectory(pathdir);
            }
            // The file name joins a random number from 0 to 999 with the unpadded day, month,
            // year, hour, minute and second, so two calls in the same second rarely get the same
            // name.
            Random random = new Random();
            int next2 = random.Next(0x3e8);
            pathdir = pathdir +"\\"+next2.ToString()+"_"+ DateTime.Now.Day.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Year.ToString()+"_"+DateTime.Now.Hour.ToString()+DateTime.Now.Minute.ToString()+DateTime.Now.Second.ToString()+".xls" ;
      
            // Works on a copy, so the caller's table is not touched.
            DataTable dataTable = dt.Copy();
            excel = new ExcelUtlity();
            excel.CreateExcel();
            List<string> columnNames = new List<string>();
            // Collects the column names for the worksheet and a comma list of them that only the
            // error message uses.
            dataTable.Columns.OfType<DataColumn>().ToList<DataColumn>().ForEach(x =>
        {
            columnNames.Add(x.ColumnName);
            if (columnsInfo.Length > 0)
            {
                columnsInfo += ",";
            }
            columnsInfo += x.ColumnName;
        });

            excel.createWorksheet("Data", columnNames.ToArray());

            var rows = dataTable.Select();
            // Cells are addressed from 1, and data rows begin at row 2, moving down one row per
            // DataRow.
            int currentRow = 2;
            foreach (DataRow dr in rows)
            {
                int currentCell = 1;
                string cellinfo = "";
                foreach (DataColumn dColumn in dataTable.Columns)
                {
                    if (cellinfo.Length > 0)
                    {
                        cellinfo += ",";
                    }
                    cellinfo += dr[dColumn].ToString();

                    DateTime testdate = DateTime.Now;
                    // Text that DateTime.TryParse accepts is written with a leading apostrophe,
                    // and everything else goes in as its ToString text.
                    if (DateTime.TryParse(dr[dColumn].ToString(), out testdate))
                    {
                        excel.writeCellValue(currentRow, currentCell, "'" + dr[dColumn].ToString());
                    }
                    else
                    {
                        excel.writeCellValue(currentRow, currentCell, dr[dColumn].ToString());
                    }

                    currentCell++;                    
                }
                // cellData keeps a comma-separated copy of every finished row, used only for the
                // exception text.
                cellData += cellinfo + System.Environment.NewLine;
                currentRow++;
            }

            excel.saveExcel(pathdir);
            excel.exitExcel();

            // The saved file is read whole, and the cast to int limits this to files under 2 GB.
            FileStream filestream = new FileStream(pathdir, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(filestream);

            long numBytes = new FileInfo(pathdir).Length;
            bytes = br.ReadBytes((int)numBytes);

            br.Close();
            br.Dispose();
            if (excel != null)
            {
                excel.exitExcel();
            }
            // A failed delete is ignored and leaves the temporary file in place.
            if (File.Exists(pathdir))
            {
                try
                {
                    File.Delete(pathdir);
                }
                catch
                {
                }
            }
            return bytes;


        }
        catch (Exception exp)
        {
            throw new Exception("Rows : " + dt.Rows.Count + System.Environment.NewLine +
                "Columns : " + dt.Columns.Count + System.Environment.NewLine +
                "File Name " + pathdir + System.Environment.NewLine +
                columnsInfo + System.Environment.NewLine +
                cellData + System.Environment.NewLine + 
                "Error : " + ExceptionTrace.Trace(exp));
        }
        finally
        {
            // exitExcel runs here on every path, so after a successful run it has been called
            // three times.
            if (excel != null)
            {
                excel.exitExcel();
            }
        }

    }
  }
}
