using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace GarreDor.Common
{
    public static partial class DataClass
    {
        /// <summary>True when the LOV detail panel shows an image beside the details.</summary>
        public static bool ImageExists { get; set; }

        /// <summary>The settings of the column named <paramref name="columnName"/>.</summary>
        public static Model CurrentProperty(ObservableCollection<Model> columns, string columnName)
        {
            return columns.FirstOrDefault(x => x.ColumnName == columnName);
        }

        /// <summary>
        /// An empty audit table (the table-valued parameter of dbo.UpdateMastersauditDtl): one row per
        /// changed master field, with its old and new value.
        /// </summary>
        public static DataTable CreateMasterAuditTable()
        {
            DataTable table = new DataTable("MastersAudit");
            foreach (string column in new[] { "CompanyID", "MenuCode", "MasterCode", "Variables", "OldValue", "NewValue",
                "UserID", "systemName", "RefOldValue", "RefNewValue", "Action", "EntryFrom" })
            {
                table.Columns.Add(column);
            }
            return table;
        }
    }
}
