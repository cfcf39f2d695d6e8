// Stands in for ExtendedGrid's text column: the report settings a column carries.
using System.Windows.Controls;
using ExtendedGrid.Classes;

namespace ExtendedGrid.ExtendedColumn
{
    public class ExtendedDataGridTextColumn : DataGridTextColumn
    {
        public bool AllowAutoFilter { get; set; }
        public string ColumnAlignment { get; set; }
        public string ColumnDataType { get; set; }
        public string ColumnFormatter { get; set; }
        public string HyperLink { get; set; }
        public string LinkParamColumn { get; set; }
        public string LinkParamName { get; set; }
        public SummaryColumnSettings SummaryColumnSettings { get; set; }
    }
}
