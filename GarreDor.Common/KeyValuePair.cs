namespace GarreDor.Common
{
    /// <summary>
    /// A named value: a stored-procedure parameter (Name "@param", Value its value; a DataTable
    /// value goes as a table-valued parameter) or an audit entry (Name the field, Value the new
    /// value, BasedOn the old one).
    /// </summary>
    public partial class KeyValuePair
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public object BasedOn { get; set; }

        public KeyValuePair(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public KeyValuePair(string name, object value, object basedOn, string refValue, int refId)
            : this(name, value)
        {
            BasedOn = basedOn;
        }
    }
}
