using System.Data;

namespace GarreDor.Common
{
    /// <summary>
    /// A keyed entry carrying an object (a screen part: dynamic, so the caller takes it back as its
    /// own type) and the table shown in it.
    /// </summary>
    public partial class KeyValuesObj
    {
        public KeyValuesObj(string id, string value, object objValue, DataTable dtTable, string name)
        {
            Id = id;
            Value = value;
            ObjValue = objValue;
            DtTable = dtTable;
            Name = name;
        }

        public string Id { get; set; }
        public string Value { get; set; }
        public dynamic ObjValue { get; set; }
        public DataTable DtTable { get; set; }
        public string Name { get; set; }
    }
}
