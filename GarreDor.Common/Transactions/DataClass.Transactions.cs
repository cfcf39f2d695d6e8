using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Reflection;

namespace GarreDor.Common
{
    public static partial class DataClass
    {
        /// <summary>Copies every settable property of <paramref name="source"/> onto <paramref name="target"/>.</summary>
        public static void CopyData<T>(T source, T target)
        {
            foreach (PropertyInfo property in typeof(T).GetProperties())
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(target, property.GetValue(source, null), null);
                }
            }
        }

        /// <summary>
        /// Fills a header and its lines from a procedure's two result tables (first row of
        /// <paramref name="header"/>, every row of <paramref name="detail"/>): each column goes to the
        /// property of the same name.
        /// </summary>
        public static void SetDataToObject(DataTable header, DataTable detail, TransactionHeaderData headerData, ObservableCollection<TransactionData> lines)
        {
            if (header != null && header.Rows.Count > 0)
            {
                SetRowToObject(header.Rows[0], headerData);
            }
            SetDataToObject(detail, lines);
        }

        /// <summary>Adds one object per row of <paramref name="table"/>, each column set on the property of the same name.</summary>
        public static void SetDataToObject<T>(DataTable table, ObservableCollection<T> items) where T : new()
        {
            if (table == null)
            {
                return;
            }
            foreach (DataRow row in table.Rows)
            {
                T item = new T();
                SetRowToObject(row, item);
                items.Add(item);
            }
        }

        private static void SetRowToObject(DataRow row, object target)
        {
            Type type = target.GetType();
            foreach (DataColumn column in row.Table.Columns)
            {
                PropertyInfo property = type.GetProperty(column.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || !property.CanWrite || row[column] == DBNull.Value)
                {
                    continue;
                }
                property.SetValue(target, ToPropertyType(row[column], property.PropertyType), null);
            }
        }

        private static object ToPropertyType(object value, Type type)
        {
            if (type == typeof(string))
            {
                if (value is DateTime)
                {
                    string format = string.IsNullOrEmpty(GlobalVariables.DateFormat) ? "dd/MM/yyyy" : GlobalVariables.DateFormat;
                    return ((DateTime)value).ToString(format, CultureInfo.InvariantCulture);
                }
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            if (type == typeof(bool) && !(value is bool))
            {
                return Convert.ToInt32(value, CultureInfo.InvariantCulture) != 0;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
