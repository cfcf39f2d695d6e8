using System;
using System.Linq;
using System.Web;
using System.IO;
using System.Data;

/// <summary>
/// Turns an XML string into a DataTable, always returning the first table the DataSet produced.
/// </summary>
public static class XMLToDatatable
{
    public static DataTable XMLDataToDataTable(string xmlData)
    {
        StringReader theReader = new StringReader(xmlData);

        DataSet theDataSet = new DataSet();
        theDataSet.ReadXml(theReader);
        // No tables means the XML had no repeating rows; the body is wrapped in a <data> root so
        // the elements become columns of one row.
        if (theDataSet.Tables.Count.Equals(0))
        {
            string first="", second="";
            StringReader str = new StringReader(xmlData);

            while (true)
            {
                string temp = str.ReadLine();
                if (temp == null)
                    break;
                // Keeps only the first line naming both version and encoding as the declaration,
                // so it stays ahead of the new root element.
                if(first.Trim().Equals("") && temp.ToLower().Contains("version") && temp.ToLower().Contains("encoding"))
                {
                    first = temp;
                }
                else
                    second += temp.Trim();
            }
            second = first + System.Environment.NewLine + "<data>" + second+"</data>";
            theReader = new StringReader(second);
            theDataSet = new DataSet();
            theDataSet.ReadXml(theReader);
        }
        // Throws if the wrapped XML still gives no table.
        return theDataSet.Tables[0];
    }
}
