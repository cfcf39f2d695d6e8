/*
 * Builds a comma-separated list of either the source or the destination field names from the field
 * list table. Rows are taken in three groups: plain fields first, then XML-generated fields, then
 * binary-generated fields. This matches the order in which FieldNameReplace renames and adds
 * columns. Names are appended exactly as stored, including any " as " alias text.
 */
namespace Calleria.DataSync {
    using System;
    using System.Data;
    using System.Linq;
	internal static class dataSyncFieldList {
        /// <param name="gfn">Getting FiledName Source or Destination</param>
        /// <returns>Filed Name</returns>
		public static string get(DataTable dt_DataSync_Field_List_dstl,getFieldName gfn)
        {
			// Returns "" when no row has a non-blank name in the column chosen by gfn.
			string result = "";
            DataRow[] drs = dt_DataSync_Field_List_dstl.Select("dsfl_generate_xml=0 and dsfl_generate_binary=0 ");
            foreach  (DataRow dr in drs) {
                if (result.Length > 0) {
                    result += ",";
                }
                // For example, plain rows "id" and "name" plus an XML row "doc", with gfn set to
                // source, give "id,name,doc".
                if (gfn.Equals(getFieldName.source) && dr["Dsfl_source_fieldname"].ToString().Trim().Length > 0)
                {
                    result += dr["Dsfl_source_fieldname"].ToString();
                }
                else if (gfn.Equals(getFieldName.destination) && dr["Dsfl_destination_fieldname"].ToString().Trim().Length > 0)
                {
                    result += dr["Dsfl_destination_fieldname"].ToString();
                }
            }
            // In the XML and binary groups the comma is written only together with a name, so a
            // blank name adds nothing.
            drs = dt_DataSync_Field_List_dstl.Select("dsfl_generate_xml=1");
            foreach (DataRow dr in drs)
            {
                if (gfn.Equals(getFieldName.source) && dr["Dsfl_source_fieldname"].ToString().Trim().Length > 0)
                {
                    if (result.Length > 0)
                    {
                        result += ",";
                    }
                    result += dr["Dsfl_source_fieldname"].ToString();
                }
                else if (gfn.Equals(getFieldName.destination) && dr["Dsfl_destination_fieldname"].ToString().Trim().Length > 0)
                {
                    if (result.Length > 0)
                    {
                        result += ",";
                    }
                    result += dr["Dsfl_destination_fieldname"].ToString();
                }
            }
            drs = dt_DataSync_Field_List_dstl.Select("dsfl_generate_binary=1");
            foreach (DataRow dr in drs)
            {
                if (gfn.Equals(getFieldName.source) && dr["Dsfl_source_fieldname"].ToString().Trim().Length > 0)
                {
                    if (result.Length > 0)
                    {
                        result += ",";
                    }
                    result += dr["Dsfl_source_fieldname"].ToString();
                }
                else if (gfn.Equals(getFieldName.destination) && dr["Dsfl_destination_fieldname"].ToString().Trim().Length > 0)
                {
                    if (result.Length > 0)
                    {
                        result += ",";
                    }
                    result += dr["Dsfl_destination_fieldname"].ToString();
                }
            }

            return result;
		}
        /// <summary>
        /// Selects which column get reads: source reads Dsfl_source_fieldname, and destination
        /// reads Dsfl_destination_fieldname.
        /// </summary>
        public enum getFieldName:int { source = 0, destination = 1 }
    }
}
