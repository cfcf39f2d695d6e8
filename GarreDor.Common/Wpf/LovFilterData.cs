namespace GarreDor.Common
{
    /// <summary>
    /// One filter of a report (a report_dtl row marked for filtering): how it is asked for (LOV,
    /// number, text, date), the value picked and the SQL condition built from it.
    /// </summary>
    public partial class LovFilterData
    {
        public string ColumnName { get; set; }
        public string ColumnCaption { get; set; }
        public string ColumnValue { get; set; }
        public string FilterType { get; set; }
        public string ConditionString { get; set; }
        public string ConditionStringToDisplay { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string LovName { get; set; }
        public string ParamaterName { get; set; }
        public int IsMandatory { get; set; }
        public string EmailColumnName { get; set; }
        public string EmailValue { get; set; }
        public string ReturnColumnName { get; set; }
        public string ReturnColumnValue { get; set; }
        public string FieldType { get; set; }
        public int LovOrder { get; set; }
        public int lovMultiselect { get; set; }
    }

    /// <summary>A report column that feeds a procedure parameter (ParamaterName: "name|default").</summary>
    public partial class ReportParamater
    {
        public string ColumnCaption { get; set; }
        public string ColumnName { get; set; }
        public string ParamaterName { get; set; }
    }
}
