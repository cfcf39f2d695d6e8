using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ReportControl
{
    /// <summary>Compares report rows on the given columns only (rows equal in those columns are duplicates).</summary>
    public class DataRowComparer : IEqualityComparer<DataRow>
    {
        readonly List<string> columns;

        public DataRowComparer(DataColumnCollection columns)
        {
            this.columns = columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
        }

        public bool Equals(DataRow x, DataRow y)
        {
            return columns.All(c => object.Equals(x[c], y[c]));
        }

        public int GetHashCode(DataRow row)
        {
            int hash = 17;
            foreach (string c in columns)
            {
                hash = hash * 31 + (row[c] == null ? 0 : row[c].GetHashCode());
            }
            return hash;
        }
    }
}
