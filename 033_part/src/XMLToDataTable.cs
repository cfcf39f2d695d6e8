/*
 * Turns an XML string into a DataTable by letting DataSet.ReadXml infer tables. When inference
 * yields no table, the text is rewrapped under a new data root and read again, and the first table
 * of that read is returned.
 */
using System;
using System.Linq;
using System.Web;
using System.IO;
using System.Data;

public static class XMLToDatatable
{
    public static DataTable XMLDataToDataTable(string xmlData)
    {
        StringReader theReader = new StringReader(xmlData);

        DataSet theDataSet = new DataSet();
        theDataSet.ReadXml(theReader);
        if (theDataSet.Tables.Count.Equals(0))
        {
            string first="", second="";
            // Lines are trimmed and joined with no separator, so text split across lines runs
            // together; for example <row><a>1</a></row> becomes <data><row><a>1</a></row></data>.
            StringReader str = new StringReader(xmlData);

            while (true)
            {
                string temp = str.ReadLine();
                if (temp == null)
                    break;
                // Keeps only the first XML declaration, so it stays ahead of the new root element;
                // anything after it on the same line goes into the body.
                string trimmed = temp.Trim();
                if(first.Trim().Equals("") && trimmed.StartsWith("<?xml", StringComparison.Ordinal) && trimmed.ToLower().Contains("version") && trimmed.Contains("?>"))
                {
                    int end = trimmed.IndexOf("?>", StringComparison.Ordinal) + 2;
                    first = trimmed.Substring(0, end);
                    second += trimmed.Substring(end).Trim();
                }
                else
                    second += temp.Trim();
            }
            second = first + System.Environment.NewLine + "<data>" + second+"</data>";
            theReader = new StringReader(second);
            theDataSet = new DataSet();
            theDataSet.ReadXml(theReader);
        }
        // If the second read still infers no table, this index throws.
        return theDataSet.Tables[0];
    }
}
