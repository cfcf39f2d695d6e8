namespace GarreDor.Common
{
    /// <summary>A key and value pair for lists on screen (combo items, link lists, check lists).</summary>
    public partial class KeyValues
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public string Name { get; set; }
        public string Id { get; set; }
        public bool IsTrue { get; set; }

        public KeyValues(string key, string value)
        {
            Key = key;
            Value = value;
            Name = key;
            Id = value;
        }

        /// <summary>A check-list item: shown as <paramref name="name"/>, keyed by <paramref name="id"/>, ticked when <paramref name="isTrue"/>.</summary>
        public KeyValues(string name, string id, string value, bool isTrue)
        {
            Key = name;
            Name = name;
            Id = id;
            Value = value;
            IsTrue = isTrue;
        }
    }
}
