/*
 * Holds the settings for one report column: its name, position, data type, alignment, width in
 * characters, formatting, sort key and an operation with its decimal value. Instances are plain
 * data holders, filled entirely through one of the two constructors and changed afterwards only
 * through the public setters.
 */
namespace ReportControl
{
    public  class ColumnCollection
    {
        public string ColumnName { get; set; }
        /// <summary>
        /// ColumnIndex and ColumnDisplayIndex are stored separately, so where a column sits in the
        /// data and where it is shown can differ.
        /// </summary>
        public int ColumnIndex { get; set; }
        public string ColumnDataType { get; set; }
        public string ColumnAlignment { get; set; }
        public int CharLength { get; set; }
        public int ColumnDisplayIndex { get; set; }
        public string ColumnFormatter { get; set; }
        public string SortMember { get; set; }
        public string ColumnOperation { get; set; }
        public decimal ColumnValue { get; set; }

        /// <summary>
        /// Short form for text columns: the data type is fixed to "varchar", alignment to "left"
        /// and the formatter to null.
        /// </summary>
        public ColumnCollection(int ColumnIndex, int ColumnDisplayIndex,string ColumnName, int CharLength, string SortMember,string ColumnOperation, decimal ColumnValue)
        {
            this.ColumnName = ColumnName;
            this.ColumnIndex = ColumnIndex;
            this.ColumnDisplayIndex = ColumnDisplayIndex;
            this.CharLength = CharLength;
            this.ColumnDataType = "varchar";
            this.ColumnAlignment = "left";
            this.ColumnFormatter = null;
            this.SortMember = SortMember;
            this.ColumnOperation = ColumnOperation;
            this.ColumnValue = ColumnValue;
        }

        /// <summary>
        /// Full form: every setting is taken from the caller, and nothing is defaulted.
        /// </summary>
        public ColumnCollection(int ColumnIndex, int ColumnDisplayIndex, string ColumnName, int CharLength, string ColumnDataType, string ColumnAlignment, string ColumnFormatter, string SortMember,string ColumnOperation, decimal ColumnValue)
        {
            this.ColumnName = ColumnName;
            this.ColumnIndex = ColumnIndex;
            this.ColumnDisplayIndex = ColumnDisplayIndex;
            this.ColumnDataType = ColumnDataType;
            this.ColumnAlignment = ColumnAlignment;
            this.CharLength = CharLength;
            this.ColumnFormatter = ColumnFormatter;
            this.SortMember = SortMember;
            this.ColumnOperation = ColumnOperation;
            this.ColumnValue = ColumnValue;
        }       
    }
}
