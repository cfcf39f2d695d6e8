using System.Data;

namespace LOVFiltering
{
    /// <summary>
    /// A row picked in a multi-select LOV: Value is the row's key (the unique column), ObjValue the row.
    /// </summary>
    public class KeyValuesDataView
    {
        public KeyValuesDataView(string value, DataRowView objValue)
        {
            Value = value;
            ObjValue = objValue;
        }

        public string Value { get; set; }

        public DataRowView ObjValue { get; set; }
    }
}
