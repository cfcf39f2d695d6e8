/*
 * Holds the settings and one decimal value for a single report column, all set at once by the
 * constructor and changeable afterwards through public setters.
 */
namespace ReportControl
{
    class LColumnCollection
    {
       
        public string ColumnName { get; set; }
        public int ColumnIndex { get; set; }
        public string ColumnDataType { get; set; }
        public string ColumnAlignment { get; set; }
        public int CharLength { get; set; }
        public int ColumnDisplayIndex { get; set; }
        public string ColumnFormatter { get; set; }
        public string SortMember { get; set; }
        public int ColumnLefts { get; set; }
        public int ColumnWidths { get; set; }
        public string ColumnOperation { get; set; }
        public decimal ColumnValue { get; set; }

        /// <summary>
        /// The parameter order differs from the property order: both indexes come first, then the
        /// name, then CharLength before the data type, so positional callers must follow this
        /// signature. Values are stored exactly as given, with no checks for null strings or index
        /// and width ranges.
        /// </summary>
        public LColumnCollection(int ColumnIndex, int ColumnDisplayIndex, string ColumnName, int CharLength, string ColumnDataType, string ColumnAlignment, string ColumnFormatter, string SortMember, int ColumnLefts, int ColumnWidths, string ColumnOperation, decimal ColumnValue)
        {
            this.ColumnName = ColumnName;
            this.ColumnIndex = ColumnIndex;
            this.ColumnDisplayIndex = ColumnDisplayIndex;
            this.ColumnDataType = ColumnDataType;
            this.ColumnAlignment = ColumnAlignment;
            this.CharLength = CharLength;
            this.ColumnFormatter = ColumnFormatter;
            this.SortMember = SortMember;
            this.ColumnLefts = ColumnLefts;
            this.ColumnWidths = ColumnWidths;
            this.ColumnOperation = ColumnOperation;
            this.ColumnValue = ColumnValue;
        }
    }
}
