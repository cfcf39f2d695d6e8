using System;
using System.Data;
using System.Reflection;

namespace GarreDor.Common
{
    public partial class BillInformation
    {
        /// <summary>
        /// The bill as a one-row table (one column per property) for the adjustment list the voucher
        /// saves; PostUnclearAmount says whether unclear amounts are posted with it.
        /// </summary>
        public DataTable CreateDataTable(AccountsHeaderData header, bool postUnclearAmount)
        {
            DataTable table = new DataTable("BillInformation");
            DataRow row = table.NewRow();
            foreach (PropertyInfo property in typeof(BillInformation).GetProperties())
            {
                Type type = property.PropertyType;
                if (property.GetIndexParameters().Length > 0 || !(type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)))
                {
                    continue;
                }
                table.Columns.Add(property.Name, type);
                row[property.Name] = property.GetValue(this, null) ?? DBNull.Value;
            }
            table.Columns.Add("PostUnclearAmount", typeof(bool));
            row["PostUnclearAmount"] = postUnclearAmount;
            table.Rows.Add(row);
            return table;
        }
    }
}
