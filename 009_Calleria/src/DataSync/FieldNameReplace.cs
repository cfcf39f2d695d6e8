/*
 * Builds a destination-shaped table for a sync run by copying sourceDT and changing only the copy.
 * Each plain field's column is renamed from its source name to its destination name. Empty string
 * columns are then appended for XML-generated fields, and byte[] columns for binary-generated
 * fields. The field list rows are read in the same three groups and the same order as
 * dataSyncFieldList.get.
 */
using System.Linq;
using System;
using System.Text.RegularExpressions;
using System.Data;
namespace Calleria.DataSync {
	internal static class FieldNameReplace {

        public static DataTable sourceFieldNameConvertToDestinationFieldName(DataTable dt_DataSync_Field_List_dstl,DataTable sourceDT)
        {
            DataTable dt = sourceDT.Copy();
            DataRow[] drs = dt_DataSync_Field_List_dstl.Select("dsfl_generate_xml=0 and dsfl_generate_binary=0");
            foreach  (DataRow dr in drs) {
                string sourceFieldName = dr["Dsfl_source_fieldname"].ToString();
                // A name holding an alias, such as "convert(varchar,d) as d2", splits into two
                // parts and only "d2" is kept. The split is case-sensitive and needs the
                // surrounding spaces, so text with " AS " or with two " as " is used whole.
                string[] sourceCoversion = Regex.Split(sourceFieldName, " as ");
                if (sourceCoversion.Length.Equals(2)) {
                    sourceFieldName = sourceCoversion[1];
                }

                string destinationFieldName = dr["Dsfl_destination_fieldname"].ToString();
                string[] destinationCoversion = Regex.Split(destinationFieldName, " as ");
                if (destinationCoversion.Length.Equals(2)) {
                    destinationFieldName = destinationCoversion[1];
                }
                // Every plain source name, after its alias is stripped, must exist as a column in
                // sourceDT; otherwise the indexer returns null and this line throws.
                dt.Columns[sourceFieldName].ColumnName = destinationFieldName;
            }

            drs = dt_DataSync_Field_List_dstl.Select("dsfl_generate_xml=1");
            foreach (DataRow dr in drs)
            {
                string destinationFieldName=   dr["Dsfl_destination_fieldname"].ToString();
                // Added columns hold no values for the copied rows, and a destination name that
                // already exists as a column makes Add throw.
                DataColumn dc = new DataColumn();
                dc.ColumnName = destinationFieldName;
                dc.DataType = typeof(string);
                dt.Columns.Add(dc);
            }

            drs = dt_DataSync_Field_List_dstl.Select("dsfl_generate_binary=1");
            foreach (DataRow dr in drs)
            {
                string destinationFieldName = dr["Dsfl_destination_fieldname"].ToString();
                DataColumn dc = new DataColumn();
                dc.ColumnName = destinationFieldName;
                dc.DataType = typeof(byte[]);
                dt.Columns.Add(dc);
            }

            return dt  ;
        }
    }
}
