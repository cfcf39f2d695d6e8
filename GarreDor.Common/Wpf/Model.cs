namespace GarreDor.Common
{
    /// <summary>
    /// Settings of one grid column (LOV and report columns: lov_dtl / report_dtl rows).
    /// </summary>
    public partial class Model
    {
        public int ReportId { get; set; }
        public string ColumnName { get; set; }
        public string ColumnCaption { get; set; }
        public int ColumnWidth { get; set; }
        public string ColumnType { get; set; }
        public string ColumnFormat { get; set; }
        public string ColumnImage { get; set; }
        public int ColumnOrder { get; set; }
        public string ColumnAlign { get; set; }
        public string ColumnParamName { get; set; }
        public string ColumnParamValue { get; set; }
        public string ColumnPosition { get; set; }
        public string ColumnStyle { get; set; }
        public int ColumnVisible { get; set; }
        public int IsSelected { get; set; }
        /// <summary>Index of the column in the grid once it is built.</summary>
        public int ColumnIndex { get; set; }
    }
}
