/*
 * Shows a report whose structure comes from the database in an extended data grid. Setting
 * ReportId fetches the report's query, caption, sort, grouping, column layout and filter
 * definitions, then hides toolbar elements marked Hide for the current menu and role. A report
 * runs through DoAction: on Loaded when ShowReportAutomatically is set, via ShowReport, or via
 * toolbar handlers that pass the element name. DoAction gathers date and LOV conditions from
 * dialogs or from DateParams, LoadReportData assembles the SQL and readable filter text, and
 * LoadData fetches rows, adds grouping helper rows and publishes them through SourceTable.
 * FinalQuery keeps the last assembled SQL for F5 refresh and the debug window, while colProp and
 * ColProps are shared by the column builder, the settings dialog and printing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Data;
using System.Media;

using GarreDor.Common;
using ExtendedGrid;
using ExtendedGrid.ExtendedColumn;
using ExtendedGrid.Classes;

namespace ReportControl
{
    /// <summary>
    /// Interaction logic for NewReportControl.xaml
    /// </summary>
    public partial class NewReportControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// ReportId
        /// </summary>
        public static readonly DependencyProperty ReportIdProperty = DependencyProperty.Register("ReportId", typeof(int), typeof(NewReportControl), new PropertyMetadata(0));
        /// <summary>
        /// MenuId is only handed to the Settings dialog in DoAction; the stored-procedure calls in
        /// this class take the role from GlobalVariables.
        /// </summary>
        public static readonly DependencyProperty MenuIdProperty = DependencyProperty.Register("MenuId", typeof(int), typeof(NewReportControl), new PropertyMetadata(0));
        public static readonly DependencyProperty RoleIdProperty = DependencyProperty.Register("RoleId", typeof(int), typeof(NewReportControl), new PropertyMetadata(0));
        /// <summary>
        /// ReportParams holds name/value pairs: LoadReportData replaces each &lt;&lt;Name&gt;&gt;
        /// placeholder in the query with its value, and LoadData passes the whole list to the
        /// stored procedure when the report is a procedure.
        /// </summary>
        public static readonly DependencyProperty ParamProperty = DependencyProperty.Register("ReportParams", typeof(List<KeyValuePair>), typeof(NewReportControl), new PropertyMetadata(new List<KeyValuePair>()));
        /// <summary>
        /// DateParams feeds QuickReport: element 0 is the single or from date, element 1 the to
        /// date, which only FROMTODATE filters read.
        /// </summary>
        public static readonly DependencyProperty DateParamProperty = DependencyProperty.Register("DateParams", typeof(List<KeyValuePair>), typeof(NewReportControl), new PropertyMetadata(new List<KeyValuePair>()));
        /// <summary>
        /// When true, ShowReport runs QuickReport with the passed DateParams instead of prompting
        /// with the filter dialogs.
        /// </summary>
        public static readonly DependencyProperty NavigateFromReportProperty = DependencyProperty.Register("NavigateFromReport", typeof(Boolean), typeof(NewReportControl), new PropertyMetadata(false));
        /// <summary>
        /// When true, LoadData shows opening and closing summary rows from tables 0 and 1 of
        /// OpeningClosingValue, so that DataSet has to be set before the report loads.
        /// </summary>
        public static readonly DependencyProperty ShowOpeningSummaryProperty = DependencyProperty.Register("ShowOpeningSummary", typeof(Boolean), typeof(NewReportControl), new PropertyMetadata(false));
        /// <summary>
        /// Filter definitions built by StructureDataFecthCompleted from columns with rd_lov_allowed
        /// set; the LOV and condition dialogs both receive this same collection.
        /// </summary>
        private ObservableCollection<LovFilterData> LovFilterData;
        /// <summary>
        /// Holds one entry per column row whose name equals rh_date_filter_column; QuickReport
        /// reads only the first entry.
        /// </summary>
        private ObservableCollection<LovFilterData> DateFilterData;
        /// <summary>
        /// Backing field for IsDataGenerationInProgress and the progress window that its setter
        /// opens and closes.
        /// </summary>
        bool isDataGenerationInProgress;
        ProgressWindow pbwindow;
        /// <summary>
        /// Incremented on every LoadingRow call; its current value is both the insertion position
        /// of a blank row after a group header and the value put in that row's first column.
        /// </summary>
        int RowIndex;
        private bool _ReportMode;
        private string _ReportTitle;
        /// <summary>
        /// SQL text last built by LoadReportData; btnRefresh reloads it as is and btnDebug shows
        /// it.
        /// </summary>
        private string FinalQuery { get; set; }
        private bool _ShowFilter;
        private string _FilterConditions;
        private DataTable _sourceTable;
        private DataSet _OpeningClosingValue;
        /// <summary>
        /// Names of columns flagged rd_groupby, in column-row order; the position in this list is
        /// the group level written to FieldOrder.
        /// </summary>
        private List<string> GroupbyColumnList = new List<string>();
        /// <summary>
        /// Keyed by DataRow reference, so header rows from a newly loaded table count as unseen.
        /// </summary>
        private HashSet<DataRow> GroupHeaderRowsLoaded = new HashSet<DataRow>();
        /// <summary>
        /// Pairs each rh_orderby name with the rh_defaultorder direction at the same position.
        /// </summary>
        private List<KeyValuePair> SortingColumnList = new List<KeyValuePair>();
        /// <summary>
        /// Starts true and is not changed in this class, so LoadData recomputes row summaries on
        /// every load.
        /// </summary>
        private bool SumColumnExists = true;
        public delegate void OpenLinkWindowEventHandler(object sender, RoutedEventArgs e);
        /// <summary>
        /// Sender is a List&lt;KeyValues&gt; whose first item is the link target tagged Link and
        /// whose remaining items are the clicked row's parameter values; the event args are null.
        /// </summary>
        public event OpenLinkWindowEventHandler OpenLinkWindowEvent;
        public delegate void ChangeReportTitleEventHandler(string title);
        /// <summary>
        /// Raised by the ReportTitle setter, and only while the control sits inside a window.
        /// </summary>
        public event ChangeReportTitleEventHandler ChangeReportTitleEvent;
        /// <summary>
        /// Result of getReportProperty: table 0 has the single header row with query, caption,
        /// filter and sort settings, and table 1 has one row per report column.
        /// </summary>
        private DataSet colProp;
        /// <summary>
        /// Sets DataContext to the control itself so XAML bindings read its properties, configures
        /// grid features and hooks the load, key and row-loading handlers. No data is fetched here;
        /// that starts when ReportId is set and the report runs.
        /// </summary>
        public NewReportControl()
        {
            InitializeComponent();

            DataContext = this;
            this.grid.SearchAutoFilterVisibility = System.Windows.Visibility.Visible;
            this.grid.HeadersVisibility = DataGridHeadersVisibility.All;
            this.grid.IsSynchronizedWithCurrentItem = true;

            grid.GroupByControlVisibility = Visibility.Visible;
            grid.EnableColumnVirtualization = true;
            grid.EnableRowVirtualization = true;
            // This flag is overwritten from ShowOpeningSummary on every LoadData call.
            grid.ShowOpeningRowSummaries = true;
            grid.ShowRowSummaries = true;
            grid.ShowRowNumber = false;

            this.LovFilterData = new ObservableCollection<LovFilterData>();
            this.DateFilterData = new ObservableCollection<LovFilterData>();
            this.Loaded += new RoutedEventHandler(NewReportControl_Loaded);
            this.KeyDown += new KeyEventHandler(NewReportControl_KeyDown);
            this.grid.PreviewKeyDown += new KeyEventHandler(grid_PreviewKeyDown);
            this.grid.LoadingRow += new EventHandler<DataGridRowEventArgs>(grid_LoadingRow);
        }

        private void grid_LoadingRowDetails(object sender, DataGridRowDetailsEventArgs e)
        {
        }

        /// <summary>
        /// Rows whose GroupHeader value is non-empty get the GroupHeaderTemplate and, the first
        /// time each is seen, a blank row inserted into the underlying table at RowIndex. Rows from
        /// tables without a GroupHeader column, and ordinary data rows, only advance RowIndex.
        /// </summary>
        private void grid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            DataGridRow row = e.Row;
            DataRowView dr = row.Item as DataRowView;
            if (dr.DataView.Table.Columns.Contains("GroupHeader"))
            {
                if (!string.IsNullOrEmpty(dr.Row["GroupHeader"].ToString()))
                {
                    // FindResource throws if GroupHeaderTemplate is not found on the resource
                    // lookup path.
                    e.Row.Template = (ControlTemplate)FindResource("GroupHeaderTemplate");

                    // The blank row goes in once per header row; the grid loads a row again each
                    // time it scrolls back into view.
                    if (GroupHeaderRowsLoaded.Add(dr.Row))
                    {
                        DataView dv = dr.DataView;
                        DataRow newRow = dv.Table.NewRow();
                        dv.Table.Rows.InsertAt(newRow, RowIndex);
                        // With RowIndex at 3, for example, the blank row goes in at table position
                        // 3 and its first column receives 3.
                        newRow[0] = RowIndex;
                    }
                }
            }
            // Counts every row container load, including rows reloaded after scrolling back into
            // view.
            RowIndex++;                               
        }

        /// <summary>
        /// Escape asks for confirmation and then closes the containing window; F5 replays
        /// FinalQuery. Being a preview handler, it sees these keys on their way to the grid.
        /// </summary>
        private void grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (AppMessages.DisplayConfirmMessage("Close", "Close Screen", "Do you want to Close this Report"))
                    Window.GetWindow(this).Close();
            }
            else if (e.Key == Key.F5)
                DoAction("btnRefresh");
        }

        /// <summary>
        /// Handles keys raised anywhere in the control: Escape has no action here and F5 refreshes,
        /// as in the grid handler.
        /// </summary>
        void NewReportControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
            }
            else if (e.Key == Key.F5)
                DoAction("btnRefresh");
        }

        public void setScreenProperty()
        {
            try
            {
                /* used to hide the image like refresh,settings */
                CommonUtil.writeLogTime("screen property start proc");
                DatabaseUtil dataaccess = new DatabaseUtil();
                List<KeyValuePair> parameters = new List<KeyValuePair>();
                parameters.Add(new KeyValuePair("@menuid", ReportId));
                parameters.Add(new KeyValuePair("@roleid", GlobalVariables.roleId));
                parameters.Add(new KeyValuePair("@companycode", GlobalVariables.companyCode));
                parameters.Add(new KeyValuePair("@Vertical", GlobalVariables.VerticalId));

                DataSet result = dataaccess.ExecuteDataSetProcedure("getMenuControlProperty", parameters, false);

                DataTable dt = new DataTable();


                CommonUtil.writeLogTime("screen property end proc");

                List<KeyValuePair> GCDocumentCode = new List<KeyValuePair>();

                CommonUtil.writeLogTime("function key start");

                // Only the first result table is read.
                dt = result.Tables[0];


                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["btnstatus"].ToString().Equals("Hide"))
                    {
                        try
                        {
                            UIElement ele = this.FindName((dr["so_name"]).ToString()) as UIElement;
                            if (ele != null)
                            {
                                Image eleButton = ele as Image;
                                eleButton.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                        catch (Exception exc)
                        { MessageBox.Show(exc.Message); }
                    }
                }
                CommonUtil.writeLogTime("function key completed");             
            }
            catch (Exception exc)
            { MessageBox.Show(exc.Message); }
        }

        /// <summary>
        /// Runs the report on load only if ShowReportAutomatically was set; Loaded fires again
        /// whenever the control is reattached to a loaded tree.
        /// </summary>
        void NewReportControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.ShowReportAutomatically)
                ShowReport();
        }

        /// <summary>
        /// QuickReport builds the date condition from DateParams without dialogs; btnLov prompts
        /// with the date dialog and, when LOV filters exist, the LOV dialog.
        /// </summary>
        public void ShowReport()
        {
            if (NavigateFromReport)
            {
                DoAction("QuickReport");
            }
            else
                DoAction("btnLov");
        }

        /// <summary>
        /// Replays FinalQuery, so before the first report load this does nothing.
        /// </summary>
        public void RefreshReport()
        {
            DoAction("btnRefresh");
        }

        /// <summary>
        /// Plain property backed by _ReportMode with no change notification; it must be set before
        /// Loaded to take effect.
        /// </summary>
        public bool ShowReportAutomatically
        {
            get { return _ReportMode; }
            set { _ReportMode = value; }
        }

        /// <summary>
        /// Always notifies bindings; when the control is inside a window it also sets the window
        /// caption with the application prefix and raises ChangeReportTitleEvent. Set before the
        /// control is placed in a window, only the notification happens.
        /// </summary>
        public string ReportTitle
        {
            get { return _ReportTitle; }
            set
            {
                _ReportTitle = value;
                NotifyPropertyChanged("ReportTitle");

                Window w = Window.GetWindow(this);
                if (w != null)
                {
                    w.Title = "GarreDor     -     " + value;

                    RaiseTitleChangeEvent(value);
                }
            }
        }

        public bool ShowFilter
        {
            get { return _ShowFilter; }
            set
            {
                _ShowFilter = value;
                NotifyPropertyChanged("ShowFilter");
            }
        }

        /// <summary>
        /// Report Id
        /// </summary>
        public int ReportId
        {
            get { return (int)GetValue(ReportIdProperty); }
            // Setting ReportId in code fetches the structure and then applies menu visibility,
            // making two database calls per set even for an unchanged value. WPF bindings and
            // styles call SetValue directly, so a ReportId set that way skips both calls.
            set
            {
                SetValue(ReportIdProperty, value);
                SetReportColumns();
                this.setScreenProperty();
            }
        }

        /// <summary>
        /// Readable filter text set by LoadReportData; it is bound for display and passed to
        /// PrintUtil by btnPrint.
        /// </summary>
        public string FilterConditions
        {
            get { return _FilterConditions; }
            set
            {
                _FilterConditions = value;
                NotifyPropertyChanged("FilterConditions");
            }
        }

        public int MenuId
        {
            get { return (int)GetValue(MenuIdProperty); }
            set
            {
                SetValue(MenuIdProperty, value);
            }
        }

        public int RoleId
        {
            get { return (int)GetValue(RoleIdProperty); }
            set
            {
                SetValue(RoleIdProperty, value);
            }
        }

        public bool NavigateFromReport
        {
            get { return (bool)GetValue(NavigateFromReportProperty); }
            set
            {
                SetValue(NavigateFromReportProperty, value);
            }
        }

        public bool ShowOpeningSummary
        {
            get { return (bool)GetValue(ShowOpeningSummaryProperty); }
            set
            {
                SetValue(ShowOpeningSummaryProperty, value);
            }
        }

        public List<KeyValuePair> ReportParams
        {
            get { return (List<KeyValuePair>)GetValue(ParamProperty); }
            set { SetValue(ParamProperty, value); }
        }

        public List<KeyValuePair> DateParams
        {
            get { return (List<KeyValuePair>)GetValue(DateParamProperty); }
            set { SetValue(DateParamProperty, value); }
        }

        /// <summary>
        /// Set by SetSourceObject; raises PropertyChanged so anything bound to it updates.
        /// </summary>
        public DataTable SourceTable
        {
            get { return _sourceTable; }
            set
            {
                _sourceTable = value;
                NotifyPropertyChanged("SourceTable");
            }
        }

        /// <summary>
        /// Supplied by the host; LoadData reads tables 0 and 1 only when ShowOpeningSummary is
        /// true.
        /// </summary>
        public DataSet OpeningClosingValue
        {
            get { return _OpeningClosingValue; }
            set
            {
                _OpeningClosingValue = value;
            }
        }

        /// <summary>
        /// ReportQuery is the base SELECT and ReportWhereCondition its fixed filter, both from
        /// SetReportColumns. DateCondition is SQL text while DateConditionString is its
        /// caption-based readable form, and IsProcedure chooses between running ReportProcedure and
        /// the built query.
        /// </summary>
        public string ReportQuery { get; set; }
        public string ReportWhereCondition { get; set; }
        private string DateCondition { get; set; }
        private string DateConditionString { get; set; }
        private bool IsProcedure { get; set; }
        private string ReportProcedure { get; set; }
        private DataTable ColProps { get; set; }

        /// <summary>
        /// Loads the report definition and copies header fields from the first row of table 0, then
        /// builds grid columns and filters from table 1. It throws if the result has no header row
        /// or rh_isprocedure is not an integer; '1' makes IsProcedure true and any other integer
        /// false.
        /// </summary>
        private void SetReportColumns()
        {
            CommonUtil.writeLogTime("report structure fetch start");
            List<KeyValuePair> parameters = new List<KeyValuePair>();
            parameters.Add(new KeyValuePair("@reportid", ReportId));
            parameters.Add(new KeyValuePair("@roleid", GlobalVariables.roleId));
            parameters.Add(new KeyValuePair("@companyid", GlobalVariables.companyCode));
            DatabaseUtil dataaccess = new DatabaseUtil();
            colProp = dataaccess.ExecuteDataSetProcedure("getReportProperty", parameters, false);
            CommonUtil.writeLogTime("report structure fetch completed");

            this.ReportQuery = colProp.Tables[0].Rows[0]["rh_report_query"].ToString(); ;
            // Assigning ReportTitle here also updates the window caption if the control is already
            // in a window.
            this.ReportTitle = colProp.Tables[0].Rows[0]["rh_report_caption"].ToString();
            this.ReportWhereCondition = colProp.Tables[0].Rows[0]["rh_report_wherecond"].ToString();
            this.ReportProcedure = colProp.Tables[0].Rows[0]["Query"].ToString();
            this.IsProcedure = (int.Parse(colProp.Tables[0].Rows[0]["rh_isprocedure"].ToString()) == 1) ? true : false;
            CommonUtil.writeLogTime("report structure property assigned");

            ColProps = colProp.Tables[1];

            StructureDataFecthCompleted(ColProps);
        }

        /// <summary>
        /// Refreshes only colProp and ColProps after the settings dialog; the header fields and
        /// grid columns stay as they were.
        /// </summary>
        private void ReSetReportColumns()
        {
            CommonUtil.writeLogTime("report structure fetch start");
            List<KeyValuePair> parameters = new List<KeyValuePair>();
            parameters.Add(new KeyValuePair("@reportid", ReportId));
            parameters.Add(new KeyValuePair("@roleid", GlobalVariables.roleId));
            parameters.Add(new KeyValuePair("@companyid", GlobalVariables.companyCode));
            DatabaseUtil dataaccess = new DatabaseUtil();
            colProp = dataaccess.ExecuteDataSetProcedure("getReportProperty", parameters, false);
            ColProps = colProp.Tables[1];
        }


        /// <summary>
        /// Builds the SQL and the readable filter text side by side: condition is a SQL fragment
        /// and conditionstring its readable form. For example, base 'select * from T', fixed where
        /// 'a=1', condition 'b=2' and DateCondition 'd &lt;= x' give 'select * from T where a=1 and
        /// b=2 AND d &lt;= x'. Without a fixed where or condition, the date part starts the clause
        /// with WHERE.
        /// </summary>
        public void LoadReportData(string condition,string conditionstring)
        {
            string query = this.ReportQuery;
            string Errorstring = "";

            bool AddWhere = false;

            if (this.ReportWhereCondition != null && this.ReportWhereCondition.Length > 0)
            {
                query = query + " where " + this.ReportWhereCondition;
                query += (condition != null && condition.Length > 0) ? " and " + condition : "";
                // In this branch the readable text begins with ' and ', which the trimming step
                // below removes.
                Errorstring += (conditionstring != null && conditionstring.Length > 0) ? " and " + conditionstring : "";

                AddWhere = true;
            }
            else if (condition != null && condition.Length > 0)
            {
                query = query + " where " + condition;
                Errorstring = Errorstring + conditionstring;
                AddWhere = true;
            }

            if (this.DateCondition != null && this.DateCondition.Length > 0)
            {
                query += AddWhere ? " AND " + this.DateCondition : " WHERE " + this.DateCondition;

                Errorstring += AddWhere ? " AND " + this.DateConditionString : this.DateConditionString;
            }


            // A parameter named Branch with value 5 turns <<Branch>> in the query into 5 and
            // replaces the bare word Branch in the readable text with 5.
            foreach (KeyValuePair item in ReportParams)
            {
                query = query.Replace("<<" + item.Name.ToString() + ">>", item.Value.ToString());
                Errorstring = Errorstring.Replace(item.Name.ToString(), item.Value.ToString());
            }

            CommonUtil.writeLogTime("report data fetch start");

            // Drops a leading 'and' plus the following space: ' and x = 1' becomes 'x = 1';
            // otherwise the text is just trimmed.
            FilterConditions = Errorstring != null && Errorstring.Length > 0 && Errorstring.Trim().ToLower().StartsWith("and") ? Errorstring.Trim().Substring(4) : Errorstring.Trim();

            // Stored before loading so F5 replays exactly this text without rebuilding filters.
            FinalQuery = query;
            LoadData(query);
        }

        /// <summary>
        /// With group-by columns, adds one extra row per distinct value of each group column,
        /// carrying the group level in FieldOrder and the value in GroupHeader, then publishes the
        /// merged table. For example, group column Region with values North and South adds two rows
        /// with FieldOrder 0. Without group columns the table is published unchanged.
        /// </summary>
        private void SetSourceObject(DataTable dt)
        {
            if (GroupbyColumnList.Count > 0)
            {
                // Clone copies only the schema, so header rows have exactly the data table's
                // columns.
                DataTable dtgrid = dt.Clone();

                for (int i = 0; i < GroupbyColumnList.Count; i++)
                {
                    // Field<string> throws InvalidCastException if a group column holds a
                    // non-string type.
                    foreach (string value in dt.AsEnumerable().GroupBy(x => x.Field<string>(GroupbyColumnList[i])).Select(x => x.Key))
                    {
                        DataRow newRow = dtgrid.NewRow();
                        dtgrid.Rows.Add(newRow);
                        newRow["FieldOrder"] = i;
                        newRow["GroupHeader"] = value;
                    }
                }
                // With no primary key on the tables, Merge appends the header rows instead of
                // matching them to existing rows.
                dt.Merge(dtgrid);
                SourceTable = dt;
            }
            else
                SourceTable = dt;
        }

        /// <summary>
        /// Fetches rows either from ReportProcedure with ReportParams, ignoring query, or by
        /// running query, then adds the FieldOrder and GroupHeader helper columns before
        /// publishing. Group descriptions, opening/closing and row summaries follow, and the
        /// progress window is closed. Any exception also closes the progress window, shows an alert
        /// and writes the error log.
        /// </summary>
        private void LoadData(string query)
        {
            try
            {
                DataTable dt = new DataTable();

                if (IsProcedure)
                {
                    dt = new DatabaseUtil().ExecuteProcedure(ReportProcedure, ReportParams);
                }
                else
                {
                    dt = new DatabaseUtil().ExecuteQuery(query, false);
                }

                // Data rows default to FieldOrder 100, while header rows get their group level 0,
                // 1 and so on.
                DataColumn order = new DataColumn("FieldOrder", typeof(int));
                order.DefaultValue = 100;
                dt.Columns.Add(order);
                dt.Columns.Add(new DataColumn("GroupHeader", typeof(string)));

                SetSourceObject(dt);

                // The view is taken after SourceTable is published, so it belongs to whatever the
                // grid now shows as its items source.
                var collectionView = CollectionViewSource.GetDefaultView(grid.ItemsSource);
                if (collectionView != null)
                {
                    for (int i = 0; i < GroupbyColumnList.Count; i++)
                        collectionView.GroupDescriptions.Add(new PropertyGroupDescription(GroupbyColumnList[i]));

                    collectionView.Refresh();
                }

                grid.ShowOpeningRowSummaries = this.ShowOpeningSummary;
                if (this.ShowOpeningSummary)
                {
                    // Table 0 feeds the opening summary row and table 1 the closing summary row.
                    grid.RowOpeningSummariesTable = this.OpeningClosingValue.Tables[0];
                    grid.RowClosingSummariesTable = this.OpeningClosingValue.Tables[1];
                }

                if (SumColumnExists)
                {
                    grid.ShowRowSummaries = true;
                    grid.UpdateRowSummaries();
                }
                
                CommonUtil.writeLogTime("report data fetch end");

                this.IsDataGenerationInProgress = false;

                // An empty result shows No Records only after the progress window has closed.
                if (SourceTable == null || SourceTable.Rows.Count == 0)
                    AppMessages.DisplayMessage("No Record", "No Records", "No Records Available");
            }
            catch (Exception ex)
            {
                this.IsDataGenerationInProgress = false;
                AppMessages.DisplayAlertMessage(null, ex.Message, 2);
                CommonUtil.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Binds to the column name and picks a converter or format by rd_column_format: monthyear
        /// and date use converters, numeric uses GlobalVariables.DecimalFormat. Matching is
        /// case-sensitive, so 'Numeric', an empty value or anything else gives a plain binding.
        /// </summary>
        private Binding GetBindingWithFormat(object columnName, string formatter)
        {
            Binding bind = new Binding(columnName.ToString());

            switch (formatter)
            {
                case "monthyear":
                    bind = new Binding(columnName.ToString()) { Converter = new MonthYearFormat() };
                    break;
                case "date":
                    bind = new Binding(columnName.ToString()) { Converter = new DateFormat() };
                    break;
                case "numeric":
                    bind = new Binding(columnName.ToString());
                    bind.StringFormat = GlobalVariables.DecimalFormat;
                    break;
            }

            return bind;
        }

        /// <summary>
        /// Rebuilds grid columns and filter lists from the column rows in dt, taking the date
        /// filter and sort settings from table 0 of colProp. If the sort name and direction lists
        /// differ in length it alerts and returns with the grid columns already cleared, and the
        /// filter and group lists keep their earlier entries.
        /// </summary>
        private void StructureDataFecthCompleted(DataTable dt)
        {
            this.grid.Columns.Clear();

            string FilterType = colProp.Tables[0].Rows[0]["rh_date_filter"].ToString();
            string FilterColumn = colProp.Tables[0].Rows[0]["rh_date_filter_column"].ToString();

            // 'Name,Date' with 'ASC,DESC' gives the pairs Name/ASC and Date/DESC; two empty fields
            // each split into one empty string, so they still match in length.
            string[] SortingName = colProp.Tables[0].Rows[0]["rh_orderby"].ToString().Split(',');
            string[] SortingOrder = colProp.Tables[0].Rows[0]["rh_defaultorder"].ToString().Split(',');

            if (SortingName.Length != SortingOrder.Length)
            {
                AppMessages.DisplayAlertMessage("Mismatch in order by columns");
                return;
            }
            this.LovFilterData.Clear();
            this.DateFilterData.Clear();
            GroupbyColumnList.Clear();
            SortingColumnList.Clear();
            for (int SortingCount = 0; SortingCount < SortingName.Length; SortingCount++)
            {
                SortingColumnList.Add(new KeyValuePair(SortingName[SortingCount], SortingOrder[SortingCount]));
            }

            foreach (DataRow item in dt.Rows)
            {
                // Only rows with column_isvisible '1' become grid columns; the other rows can
                // still supply LOV or date filters below.
                if (!string.IsNullOrEmpty(item["column_isvisible"].ToString()) && item["column_isvisible"].ToString().Equals("1"))
                {
                    ExtendedDataGridTextColumn grdCol = new ExtendedDataGridTextColumn();
                    grdCol.Header = item["langstring"].ToString();
                    grdCol.Binding = GetBindingWithFormat(item["rd_column_name"], item["rd_column_format"].ToString());
                    // double.Parse throws on an empty or non-numeric width.
                    grdCol.Width = new DataGridLength(double.Parse(item["rd_column_width"].ToString()));
                    grdCol.ColumnDataType = item["rd_column_type"].ToString();
                    grdCol.ColumnAlignment = item["rd_column_align"].ToString();
                    grdCol.ColumnFormatter = item["rd_column_format"].ToString();
                    grdCol.AllowAutoFilter = true;
                    // The comparison ignores case; TryFindResource returns null if
                    // RightAlignStyle1 is missing.
                    if (item["rd_column_align"].ToString().ToUpper().Equals("RIGHT"))
                        grdCol.CellStyle = (Style)TryFindResource("RightAlignStyle1");

                    // A link value of ten characters or more makes a link column: its new cell
                    // style replaces any right-align style and routes cell double-clicks to
                    // PreviewMouseLeftButtonDown.
                    if (!string.IsNullOrEmpty(item["rd_column_link"].ToString()) && item["rd_column_link"].ToString().Length > 9)
                    {
                        grdCol.LinkParamColumn = item["rd_column_paramcolumn"].ToString();
                        grdCol.LinkParamName = item["rd_column_paramnames"].ToString();
                        grdCol.HyperLink = item["rd_column_link"].ToString();

                        Style style = new Style(typeof(DataGridCell));
                        style.Setters.Add(new EventSetter(DataGridCell.PreviewMouseDoubleClickEvent, new MouseButtonEventHandler(PreviewMouseLeftButtonDown)));
                        grdCol.CellStyle = style;
                    }
                    if (!string.IsNullOrEmpty(item["rd_sumoperations"].ToString()) && item["rd_sumoperations"].ToString().Trim().Length > 0)
                    {
                        grdCol.SummaryColumnSettings = SetSummaryOperations(item["rd_sumoperations"].ToString());
                    }
                    grdCol.IsReadOnly = true;

                    this.grid.Columns.Add(grdCol);

                    // Group-by columns are still added but collapsed, and their names drive
                    // SetSourceObject's header rows and the view's group descriptions.
                    if (!string.IsNullOrEmpty(item["rd_groupby"].ToString()) && item["rd_groupby"].ToString().Equals("1")){
                        GroupbyColumnList.Add(item["rd_column_name"].ToString());
                        grdCol.Visibility = Visibility.Collapsed;
                    }
                        
                }

                // DBNull becomes empty text and is skipped first; any other value must be a
                // boolean for the cast to succeed.
                if (!string.IsNullOrEmpty(item["rd_lov_allowed"].ToString()) && (bool)item["rd_lov_allowed"])
                {
                    // rd_lov_order and rd_lovMultiselect must parse as integers; an empty
                    // rd_lovfiltertype defaults to FILTER, and only entries of type LOV make
                    // btnLov open the LOV dialog.
                    LovFilterData.Add(new LovFilterData
                    {
                        ColumnCaption = item["langstring"].ToString(),
                        ColumnValue = "",
                        LovName = item["rd_lovname"].ToString(),
                        FieldType = item["rd_column_type"].ToString(),
                        ColumnName = item["rd_column_name"].ToString(),
                        ReturnColumnName = item["rd_lovreturn_column"].ToString(),                        
                        ConditionString = "",
                        ReturnColumnValue = item["rd_lovreturnvalue"].ToString(),                        
                        LovOrder = int.Parse(item["rd_lov_order"].ToString()),
                        lovMultiselect = int.Parse(item["rd_lovMultiselect"].ToString()),
                        FilterType = (!string.IsNullOrEmpty(item["rd_lovfiltertype"].ToString())) ? item["rd_lovfiltertype"].ToString() : "FILTER"
                    });
                }

                // A date filter entry is added for the column named by rh_date_filter_column
                // whenever a filter type is set, whether or not that column is visible.
                if (!string.IsNullOrEmpty(FilterType) && FilterType.Length > 0 && FilterColumn.Equals(item["rd_column_name"].ToString()))
                {
                    DateFilterData.Add(new LovFilterData
                    {
                        ColumnCaption = item["langstring"].ToString(),
                        ColumnValue = "",
                        LovName = "",
                        FieldType = item["rd_column_type"].ToString(),
                        ColumnName = item["rd_column_name"].ToString(),
                        ReturnColumnName = FilterColumn,
                        ConditionString = "",
                        FilterType = FilterType
                    });
                }
            }

            CommonUtil.writeLogTime("report structure created");
        }

        /// <summary>
        /// 
        /// Event method to raise event on grid column double click to open the link page
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        ///
        private void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {            
            // Builds the link payload from the clicked row: first the column's HyperLink tagged
            // Link, then one pair per LinkParamColumn entry holding the row's value and the
            // LinkParamName at the same position. For example, columns 'code,qty' and names
            // 'pCode,pQty' on a row with code 7 and qty 2 give (link, Link), (7, pCode), (2,
            // pQty).
            DataGridCell el = sender as DataGridCell;
            ExtendedDataGridTextColumn col = el.Column as ExtendedDataGridTextColumn;
            // The row is located through its item index; GetRow maps an index of -1 to the first
            // row.
            DataGridRow row = GetRow(GetRowIndex(el));
            List<KeyValues> keyValues = new List<KeyValues>();
            if (row != null)
            {
                DataRowView drv = row.Item as DataRowView;
                if (drv != null)
                {
                    keyValues.Add(new KeyValues(col.HyperLink, "Link"));
                    var arrPname = col.LinkParamColumn.Split(',');
                    var arrPname1 = col.LinkParamName.Split(',');

                    for (int i = 0; i < arrPname.Length; i++)
                    {
                        keyValues.Add(new KeyValues(drv[arrPname[i]].ToString(), arrPname1[i].ToString()));
                    }
                    RaiseMyEvent(keyValues, null);
                }
            }
        }

        /// <summary>
        /// Passes sender and args unchanged to OpenLinkWindowEvent subscribers, if there are any.
        /// </summary>
        public void RaiseMyEvent(object sender, RoutedEventArgs e)
        {
            if (OpenLinkWindowEvent != null)
                OpenLinkWindowEvent(sender, e);
        }

        public void RaiseTitleChangeEvent(string title)
        {
            if (ChangeReportTitleEvent != null)
                ChangeReportTitleEvent(title);
        }

        /// <summary>
        /// Turns a comma list such as 'Sum,Avg' into summary operands in the same order. Names are
        /// case-sensitive, and unknown or space-padded names such as ' Avg' add nothing.
        /// </summary>
        private SummaryColumnSettings SetSummaryOperations(string operations)
        {
            SummaryColumnSettings summary = new SummaryColumnSettings();
            string[] functions = operations.Split(',');
            summary.SummaryOperands.Clear();
            for (int i = 0; i < functions.Length; i++)
            {                
                switch (functions[i])
                {
                    case "Sum": summary.SummaryOperands.Add(new SumSummaryOperands()); break;
                    case "Avg": summary.SummaryOperands.Add(new AverageSummaryOperands()); break;
                    case "Count": summary.SummaryOperands.Add(new CountSummaryOperands()); break;
                    case "Min": summary.SummaryOperands.Add(new MinimumSummaryOperands()); break;
                    case "Max": summary.SummaryOperands.Add(new MaximumSummaryOperands()); break;
                    case "Smallest": summary.SummaryOperands.Add(new SmallestSummaryOperands()); break;
                    case "Largest": summary.SummaryOperands.Add(new LargestSummaryOperands()); break;
                }
            }
            return summary;
        }

        /// <summary>
        /// Sets AllowAutoFilter on every grid column, casting each to ExtendedDataGridTextColumn,
        /// the type StructureDataFecthCompleted creates.
        /// </summary>
        private void EnableAutoFilter(bool res)
        {
            foreach (DataGridColumn dc in grid.Columns)
            {                
                (dc as ExtendedDataGridTextColumn).AllowAutoFilter = res;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Routes clicks to DoAction by the element's Name, so the names in XAML must equal the
        /// case labels in DoAction.
        /// </summary>
        private void btnAction_Click(object sender, RoutedEventArgs e)
        {
            Control ele = (Control)sender;
            if (ele != null) DoAction(ele.Name);
        }

        /// <summary>
        /// Same routing for image toolbar items; a sender that is not an Image is ignored.
        /// </summary>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Image ele = sender as Image;
            if (ele == null) return;
            DoAction(ele.Name);
        }

        /// <summary>
        /// Dispatches every report action by element name. Exports write to an Export folder beside
        /// the current working directory, created on demand, naming the file after the report title
        /// with spaces turned into underscores.
        /// </summary>
        private void DoAction(string director)
        {
            string LovString = "";
            string ConditionString = "";
            string f = Path.Combine(Environment.CurrentDirectory, @"../Export");
            DateFilterWindow fw;
            switch (director)
            {
                case "btnRefresh":
                    if (!string.IsNullOrEmpty(FinalQuery) && FinalQuery.Length > 0)
                        LoadData(FinalQuery);
                    break;

                case "QuickReport":
                    // QuickReport uses DateParams only when a date filter definition and at least
                    // one date exist; otherwise DateCondition keeps its previous value. FROMTODATE
                    // reads DateParams[0] and [1], so it needs both.
                    if (DateFilterData != null && DateFilterData.Count > 0 && DateParams != null && DateParams.Count > 0)
                    {
                        if (DateFilterData[0].FilterType.ToUpper().Equals("FROMTODATE"))
                        {
                            // For column inv_date and params A and B, the SQL becomes inv_date
                            // BETWEEN 'GetDate(A)' AND 'GetDate(B)', while the readable text uses
                            // the caption and the values exactly as given.
                            this.DateCondition = DateFilterData[0].ColumnName + " BETWEEN '" + CommonUtil.GetDate(DateParams[0].Value.ToString()) + "' AND '" + CommonUtil.GetDate(DateParams[1].Value.ToString()) + "'";
                            this.DateConditionString = DateFilterData[0].ColumnCaption + " BETWEEN '" + DateParams[0].Value.ToString() + "' AND '" + DateParams[1].Value.ToString() + "'";

                            this.DateFilterData[0].FromDate = DateParams[0].Value.ToString();
                            this.DateFilterData[0].ToDate = DateParams[1].Value.ToString();
                        }
                        else if (DateFilterData[0].FilterType.ToUpper().Equals("ASONDATE"))
                        {
                            // Filter types are compared upper-cased, so 'asondate' also matches;
                            // any unrecognised type falls through to the equality case below.
                            this.DateConditionString = DateFilterData[0].ColumnCaption + " <= '" + DateParams[0].Value.ToString() + "'";
                            this.DateCondition = DateFilterData[0].ColumnName + " <= '" + CommonUtil.GetDate(DateParams[0].Value.ToString()) + "'";
                            this.DateFilterData[0].FromDate = DateParams[0].Value.ToString();

                        }
                        else if (DateFilterData[0].FilterType.ToUpper().Equals("GREATERTHAN"))
                        {
                            this.DateConditionString = DateFilterData[0].ColumnCaption + " > '" + DateParams[0].Value.ToString() + "'";
                            this.DateCondition = DateFilterData[0].ColumnName + " > '" + CommonUtil.GetDate(DateParams[0].Value.ToString()) + "'";
                            this.DateFilterData[0].FromDate = DateParams[0].Value.ToString();
                        }
                        else if (DateFilterData[0].FilterType.ToUpper().Equals("GREATERTHANEQUAL"))
                        {
                            this.DateConditionString = DateFilterData[0].ColumnCaption + " >= '" + DateParams[0].Value.ToString() + "'";
                            this.DateCondition = DateFilterData[0].ColumnName + " >= '" + CommonUtil.GetDate(DateParams[0].Value.ToString()) + "'";
                            this.DateFilterData[0].FromDate = DateParams[0].Value.ToString();
                        }
                        else
                        {
                            this.DateConditionString = DateFilterData[0].ColumnCaption + " = '" + DateParams[0].Value.ToString() + "'";
                            this.DateCondition = DateFilterData[0].ColumnName + " = '" + CommonUtil.GetDate(DateParams[0].Value.ToString()) + "'";
                            this.DateFilterData[0].FromDate = DateParams[0].Value.ToString();
                        }
                    }
                    // QuickReport passes empty LOV conditions, so only the fixed where, the date
                    // condition and placeholders shape the query.
                    IsDataGenerationInProgress = true;
                    LoadReportData(LovString, ConditionString);
                    break;

                case "btnLov":
                    // The date dialog is shown even when DateFilterData is empty, and its results
                    // replace DateCondition and DateConditionString whatever they are.
                    fw = new DateFilterWindow(DateFilterData);
                    fw.ShowDialog();

                    this.DateCondition = fw.FilterCondition;
                    this.DateConditionString = fw.FilterConditionString;
                    fw = null;

                    // The LOV dialog opens only if some filter has type LOV; otherwise the LOV
                    // condition strings stay empty.
                    if (LovFilterData.Where(x => x.FilterType == "LOV").Count() > 0)
                    {
                        LovFilterWindow lovwindow = new LovFilterWindow(LovFilterData);
                        lovwindow.ShowDialog();
                        LovString = lovwindow.FilterConditions;
                        ConditionString = lovwindow.FilterConditionstring;
                        lovwindow = null;
                    }
                    IsDataGenerationInProgress = true;
                    LoadReportData(LovString, ConditionString);
                    break;
                case "btnCondition":
                    // The condition dialog does not reload the report, and no result is read back
                    // from it here.
                    ConditionsFilterWindow lovcondition = new ConditionsFilterWindow(LovFilterData);
                    lovcondition.ShowDialog();
                    lovcondition = null;
                    break;

                case "btnSetting":
                    // After the settings dialog closes, the column definitions are fetched again
                    // through ReSetReportColumns.
                    Settings settingWindow = new Settings(ReportId, colProp, MenuId);
                    settingWindow.ShowDialog();
                    ReSetReportColumns();
                    break;
                case "btnSave":
                    Settings settingSaveWindow = new Settings(ReportId, CollectionToDataSet());
                    break;
                case "btnDebug":
                    // Shows FinalQuery, which is null before any report has been loaded.
                    QueryWindow query = new QueryWindow(FinalQuery);
                    query.ShowDialog();
                    query = null;
                    break;
                case "btnExportCsv":
                    // For title 'Sales Report', for example, the file becomes Sales_Report.csv
                    // inside the Export folder.
                    if (!Directory.Exists(f))
                    {
                        Directory.CreateDirectory(f);
                    }
                    f = f + "/" + ReportTitle.Replace(' ', '_') + ".csv";
                    try
                    {
                        grid.ExportToCsv("GARBEVAN", f, true);
                        AppMessages.DisplayMessage("Success", "Success", "Export Successfully");
                    }
                    catch (Exception ex)
                    {
                        CommonUtil.WriteErrorLog(ex);
                        AppMessages.DisplayMessage("Error", "Error", ex.Message);
                    }
                    break;
                case "btnExportPrint":
                    PrintDialog print = new PrintDialog();
                    if (print.ShowDialog() == true)
                    {
                        // The grid is measured and arranged to the printable area with a 5-unit
                        // offset so the printed visual fits the page.
                        System.Windows.Size sz = new System.Windows.Size(print.PrintableAreaWidth, print.PrintableAreaHeight);
                        grid.Measure(sz);
                        grid.Arrange(new Rect(5, 5, sz.Width, sz.Height));
                        print.PrintVisual(grid, ReportTitle);
                    }
                    break;
                case "btnPrint":
                    DataGrid grd = CommonUtil.FindChild<DataGrid>(this.grid, "rowSummariesGrid");
                    // Prints through PrintUtil using the column definitions, the grid, its row
                    // summaries table and the readable filter text.
                    new PrintUtil().PrintReports(ColProps, grid, ReportTitle, grid.RowSummariesTable, FilterConditions, ReportId, "D",
                                                  null, false, 0, 0, "", null, "80", "", "", "");
                    break;
                case "btnExportExcel":
                    if (!Directory.Exists(f))
                    {
                        Directory.CreateDirectory(f);
                    }
                    f = f + "/" + ReportTitle.Replace(' ', '_') + ".xls";
                    try
                    {
                        AppMessages.DisplayMessage("Success", "Success", "Export Successfully");
                    }
                    catch (Exception ex)
                    {
                        CommonUtil.WriteErrorLog(ex);
                        AppMessages.DisplayMessage("Error", "Error", ex.Message);
                    }
                    break;

                case "btnExportPdf":
                    if (!Directory.Exists(f))
                    {
                        Directory.CreateDirectory(f);
                    }
                    f = f + "/" + ReportTitle.Replace(' ', '_') + ".pdf";
                    try
                    {
                        grid.ExportToPdf(f, ExcelTableStyle.TableStyleLight18, true);
                        AppMessages.DisplayMessage("Success", "Success", "Export Successfully");
                    }
                    catch (Exception ex)
                    {
                        CommonUtil.WriteErrorLog(ex);
                        AppMessages.DisplayMessage("Error", "Error", ex.Message);
                    }
                    break;
            }
        }

        /// <summary>
        /// Captures the current grid layout as one row per column: binding path (header text for
        /// other column types), display position used for both column and LOV order, lovallowed
        /// fixed at 1, actual width, group-by membership and the summary functions now shown. The
        /// table goes at index 1 after an empty table, the same index the column table has in
        /// colProp.
        /// </summary>
        private DataSet CollectionToDataSet()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("reportid", typeof(int));
            dt.Columns.Add("columnname", typeof(string));
            dt.Columns.Add("columnorder", typeof(int));
            dt.Columns.Add("lovorder", typeof(int));
            dt.Columns.Add("lovallowed", typeof(int));
            dt.Columns.Add("columnwidth", typeof(double));
            dt.Columns.Add("groupallowed", typeof(int));
            dt.Columns.Add("sumoperation", typeof(string));
            int orderIndex = 0;
            foreach (DataGridColumn dgc in grid.Columns)
            {
                string bindingPropertyPath = dgc.Header.ToString();
                ExtendedDataGridTextColumn extgrid = dgc as ExtendedDataGridTextColumn;
                if (extgrid != null && extgrid.Binding is Binding)
                {
                    bindingPropertyPath = (((extgrid.Binding as Binding).Path.Path));
                }

                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
                dr[0] = ReportId;
                dr[1] = bindingPropertyPath;
                dr[2] = dgc.DisplayIndex;
                dr[3] = dgc.DisplayIndex;
                dr[4] = 1;
                dr[5] = dgc.ActualWidth;

                // A column counts as grouped when an entry in the grid's group-by collection has a
                // SortMemberPath equal to its binding path.
                bool CheckGroupByExists = this.grid.GroupByCollection.ToList().Exists(x => x.SortMemberPath.Equals(bindingPropertyPath));

                dr[6] = (CheckGroupByExists) ? 1 : 0;
                dr[7] = GetSummaryOperatiors(bindingPropertyPath);
                orderIndex++;
            }
            return new DataSet { Tables = { new DataTable(), dt } };
        }

        /// <summary>
        /// Rebuilds the comma list SetSummaryOperations reads by checking rows 0 to 6 of the grid's
        /// summary table, taken in the order Sum, Avg, Count, Min, Max, Smallest, Largest; a
        /// non-empty cell marks that function. For example, values in rows 0 and 2 give
        /// 'Sum,Count'. The table needs seven rows and a column with this name.
        /// </summary>
        private string GetSummaryOperatiors(string columnName)
        {
            string result = "";
            object rowData;
            rowData = this.grid.RowSummariesTable.Rows[0][columnName];
            if (rowData != null && !string.IsNullOrEmpty(rowData.ToString()))
                result += "Sum";
            rowData = this.grid.RowSummariesTable.Rows[1][columnName];
            if (rowData != null && !string.IsNullOrEmpty(rowData.ToString()))
                result += ((result.Length > 0) ? "," : "") + "Avg";
            rowData = this.grid.RowSummariesTable.Rows[2][columnName];
            if (rowData != null && !string.IsNullOrEmpty(rowData.ToString()))
                result += ((result.Length > 0) ? "," : "") + "Count";
            rowData = this.grid.RowSummariesTable.Rows[3][columnName];
            if (rowData != null && !string.IsNullOrEmpty(rowData.ToString()))
                result += ((result.Length > 0) ? "," : "") + "Min";
            rowData = this.grid.RowSummariesTable.Rows[4][columnName];
            if (rowData != null && !string.IsNullOrEmpty(rowData.ToString()))
                result += ((result.Length > 0) ? "," : "") + "Max";
            rowData = this.grid.RowSummariesTable.Rows[5][columnName];
            if (rowData != null && !string.IsNullOrEmpty(rowData.ToString()))
                result += ((result.Length > 0) ? "," : "") + "Smallest";
            rowData = this.grid.RowSummariesTable.Rows[6][columnName];
            if (rowData != null && !string.IsNullOrEmpty(rowData.ToString()))
                result += ((result.Length > 0) ? "," : "") + "Largest";

            return result;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Method to Set PropertyChanged Event
        /// </summary>
        /// <param name="info"></param>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Setting true creates a new topmost ProgressWindow and shows it, calling
        /// CommonUtil.DoEvents around Show; setting false closes and releases the current one.
        /// LoadData sets false on both success and failure, which closes the window opened by
        /// btnLov and QuickReport.
        /// </summary>
        public bool IsDataGenerationInProgress
        {
            get { return isDataGenerationInProgress; }
            set
            {
                isDataGenerationInProgress = value;
                if (value)
                {
                    
                    pbwindow = new ProgressWindow();
                    pbwindow.Topmost = true;
                    CommonUtil.DoEvents();
                    pbwindow.Show();
                    CommonUtil.DoEvents();
                }
                else
                {
                    if (pbwindow != null)
                    {
                        pbwindow.Close();
                        pbwindow = null;
                    }
                }
                CommonUtil.DoEvents();
                NotifyPropertyChanged("IsDataGenerationInProgress");                
            }
        }

        /// <summary>
        /// Each mouse enter creates and shows a new ExportButtons window, given pop and the
        /// containing window.
        /// </summary>
        private void pop_MouseEnter(object sender, MouseEventArgs e)
        {
            ExportButtons popUp = new ExportButtons(pop,Window.GetWindow(this));
            popUp.Show();
        }

        /// <summary>
        /// Walks up the visual tree one parent at a time until it finds a DataGrid; reaching the
        /// root first throws NullReferenceException.
        /// </summary>
        private DataGrid GetDataGridFromChild(DependencyObject dataGridPart)
        {
            if (VisualTreeHelper.GetParent(dataGridPart) == null)
                throw new NullReferenceException("Control is null.");
            else if (VisualTreeHelper.GetParent(dataGridPart) is DataGrid)
                return (DataGrid)VisualTreeHelper.GetParent(dataGridPart);
            return GetDataGridFromChild(VisualTreeHelper.GetParent(dataGridPart));
        }

        /// <summary>
        /// Reads the cell's non-public RowDataItem property through reflection to get its row item,
        /// then returns that item's position in the owning grid's Items, or -1 if absent.
        /// </summary>
        private int GetRowIndex(DataGridCell dataGridCell)
        {
            PropertyInfo ob = dataGridCell.GetType().GetProperty("RowDataItem", BindingFlags.Instance | BindingFlags.NonPublic);
            DataGrid dataGrid = GetDataGridFromChild(dataGridCell);
            return dataGrid.Items.IndexOf(ob.GetValue(dataGridCell, null));
        }

        /// <summary>
        /// With row virtualization the container may not exist yet; the method then forces layout,
        /// scrolls the item into view and asks again, which can still return null.
        /// </summary>
        private DataGridRow GetRow(int index)
        {
            index = index == -1 ? 0 : index;
            DataGridRow row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                grid.UpdateLayout();
                grid.ScrollIntoView(grid.Items[index]);
                row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }
    }

    
}
