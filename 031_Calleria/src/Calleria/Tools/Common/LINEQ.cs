/*
 * Converts a sequence into a DataTable with one column per public property and one row per item.
 * The columns are fixed from the runtime type of the first item, and that same property list is
 * then read from every later item.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Calleria.Tools.Common
{
    public static class LINEQ
    {
        public static DataTable convertToDataTable<T>(IEnumerable<T> Linqlist)
        {
            DataTable dtLinqtable = new DataTable();
            System.Reflection.PropertyInfo[] piLinqcolumns = null;
            // A null or empty sequence gives a table with no columns or rows.
            if (Linqlist == null) return dtLinqtable;
            foreach (T irecord in Linqlist)
            {
                if (piLinqcolumns == null)
                {
                    piLinqcolumns = irecord.GetType().GetProperties();
                    foreach (System.Reflection.PropertyInfo pi in piLinqcolumns)
                    {
                        Type colType = pi.PropertyType;
                        // DataColumn does not accept a Nullable type, so e.g. an int? property
                        // becomes an int column.
                        if (colType.IsGenericType && colType.GetGenericTypeDefinition() == typeof(Nullable<>))
                        {
                            colType = colType.GetGenericArguments()[0];
                        }
                        dtLinqtable.Columns.Add(new DataColumn(pi.Name, colType));
                    }
                }

                DataRow dr = dtLinqtable.NewRow();
                foreach (System.Reflection.PropertyInfo pi in piLinqcolumns)
                {
                    // Null property values are stored as DBNull.Value.
                    dr[pi.Name] = pi.GetValue(irecord, null) == null ? DBNull.Value : pi.GetValue(irecord, null);
                }
                dtLinqtable.Rows.Add(dr);
            }
            return dtLinqtable;
        }

    }
}
