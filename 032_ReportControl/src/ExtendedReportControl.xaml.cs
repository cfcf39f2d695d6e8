using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using GarreDor.Common;

namespace ReportControl
{
    public partial class ExtendedReportControl : UserControl, INotifyPropertyChanged
    {

        #region Properties and Variables

        /// <summary>
        /// Last query text built by LoadReportData. F5 and RefreshReport rerun it without reopening
        /// the filter dialogs, and the debug window shows it. For procedure reports it holds only
        /// an Exec string with quoted values; the procedure itself is run from
        /// ProcedureParamCollection.
        /// </summary>
        string FinalQuery { get; set; }

        /// <summary>
        /// Filter entries for columns flagged rd_lov_allowed. After the structure is built this is
        /// the same collection instance as LOVParams, so values written by the LOV window are
        /// visible through both. The mail cases read EmailValue and ColumnValue from these entries.
        /// </summary>
        ObservableCollection<LovFilterData> LovFilterData;
        /// <summary>
        /// Columns that carry an rd_Paramater spec written as name|value. The part after the bar is
        /// both a fallback procedure argument and the replacement text for a &lt;&lt;name&gt;&gt;
        /// placeholder in the query.
        /// </summary>
        ObservableCollection<ReportParamater> ReportParamaterData;
        /// <summary>
        /// Date filter entries built from rh_date_filter_column; wherever conditions or procedure
        /// dates are built here, only the entry at index 0 is read.
        /// </summary>
        ObservableCollection<LovFilterData> DateFilterData;
        /// <summary>
        /// Column names to group on, finally ordered by rd_groupby_Order. A non-empty list together
        /// with a non-empty SumColumnList turns on subtotal rows, and the same names become the
        /// grid view's group descriptions.
        /// </summary>
        List<String> GroupbyColumnList = new List<string>();
        /// <summary>
        /// Columns with rd_total set to 1; they are the columns summed into subtotal rows.
        /// </summary>
        List<String> SumColumnList = new List<string>();
        /// <summary>
        /// Pairs of column name and direction text taken by position from rh_orderby and
        /// rh_defaultorder; they fill the &lt;&lt;OrderbyColumns&gt;&gt; placeholder and the view's
        /// sort descriptions.
        /// </summary>
        List<KeyValuePair> SortingColumnList = new List<KeyValuePair>();

        /// <summary>
        /// Backing field of IsDataGenerationInProgress, whose setter also opens and closes the
        /// progress window.
        /// </summary>
        bool isDataGenerationInProgress;
        /// <summary>
        /// Progress window shown during a load; null whenever none is open.
        /// </summary>
        ProgressWindow pbwindow = null;
      

        /// <summary>
        /// Backing field of ShowReportAutomatically.
        /// </summary>
        private bool _ReportMode;
        private string _ReportTitle;
        private string _ReportSubTitle;
        private bool _ShowFilter;
        /// <summary>
        /// Display text of all filters including the date part, with a leading "and" removed; used
        /// as subtitle for Excel and as filter text in PDF mail.
        /// </summary>
        private string _FilterConditions;
        /// <summary>
        /// SQL fragment of the filter and date conditions as appended to the query; only the
        /// non-procedure branch fills it.
        /// </summary>
        private string _FilterConditionsRaw;
        /// <summary>
        /// Display text of the filter conditions without the date part; the print window and the
        /// view log get the date text separately.
        /// </summary>
        private string _FilterConditionsoutdt;
        /// <summary>
        /// Extra recipient placed first in the mail recipient lists.
        /// </summary>
        private string _LovMailID;
        private DataTable _sourceTable;
        /// <summary>
        /// Table 0 holds opening rows and table 1 closing rows when ShowOpeningSummary is on.
        /// </summary>
        private DataSet _OpeningClosingValue;
        /// <summary>
        /// Starts true; DynamicColumnCreate sets it to false, after which LoadData1 no longer
        /// refreshes grid row summaries. Nothing here sets it back to true.
        /// </summary>
        bool SumColumnExists = true;
        private bool _ChartEnabled;
        /// <summary>
        /// Dataset from getReportProperty: table 0 has the single report header row, table 1 the
        /// column rows. Handed to the Settings dialog as well.
        /// </summary>
        DataSet colProp = null;
        /// <summary>
        /// Caption and value pairs for the selected row, rebuilt on every selection change while
        /// charting is on; the same instance is passed to every listener.
        /// </summary>
        DataTable ChartInfo = new DataTable();
        /// <summary>
        /// Chart kind exposed for binding; defaults to bar.
        /// </summary>
        private string _ChartType = "bar";

        #endregion

        #region ConstructorAndWindowLoad

        /// <summary>
        /// Sets grid defaults, per-instance collections and event wiring; no data is fetched until
        /// ReportId is set.
        /// </summary>
        public ExtendedReportControl()
        {
            InitializeComponent();
            // Bindings on this control resolve against its own properties, and PropertyChanged
            // from NotifyPropertyChanged refreshes them.
            this.DataContext = this;
            grid.SearchAutoFilterVisibility = Visibility.Visible;
            grid.HeadersVisibility = DataGridHeadersVisibility.All;
            grid.IsSynchronizedWithCurrentItem = true;
            grid.GroupByControlVisibility = Visibility.Collapsed;
            // Row virtualization means row containers exist only for visible rows, which is why
            // GetRow may have to scroll before it finds one.
            grid.EnableColumnVirtualization = true;
            grid.EnableRowVirtualization = true;
            grid.ShowRowSummaries = true;
            grid.ShowRowNumber = false;
            grid.SelectionUnit = DataGridSelectionUnit.CellOrRowHeader;
            // Fresh collections per instance; the SetValue calls that follow are needed because a
            // reference-type default in PropertyMetadata is one object shared by every control, so
            // all instances would otherwise add to the same lists.
            LovFilterData = new ObservableCollection<LovFilterData>();
            DateFilterData = new ObservableCollection<LovFilterData>();
            ReportParamaterData = new ObservableCollection<ReportParamater>();
            SetValue(ParamProperty, new List<KeyValuePair>());
            SetValue(ProcedureParamProperty, new List<KeyValuePair>());
            SetValue(DateParamProperty, new List<KeyValuePair>());
            SetValue(LOVParamProperty, new ObservableCollection<LovFilterData>());
            // Starts as an empty string so the mail cases can test it with IsNullOrEmpty and
            // concatenate it without a null.
            LovMail = "";
            this.Loaded += new RoutedEventHandler(ExtendedReportControl_Loaded);
            this.KeyDown += new KeyEventHandler(ExtendedReportControl_KeyDown);
            // Preview handler on the grid so function keys are seen before the grid itself acts on
            // them.
            grid.PreviewKeyDown += new KeyEventHandler(grid_PreviewKeyDown);
            grid.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(grid_SelectionChanged);

            // Columns are created once here; grid_SelectionChanged only clears and refills rows.
            ChartInfo.Columns.Add("ColumnTitle", typeof(string));
            ChartInfo.Columns.Add("ColumnValue", typeof(string));
        }

        /// <summary>
        /// In chart mode turns the selected row into ChartInfo rows, one per column that is both
        /// visible and chart-allowed, and raises RowSelectionChangedEvent with the table as sender;
        /// otherwise the selected item itself is the sender. Any exception is discarded so a
        /// failing lookup never interrupts selection.
        /// </summary>
        void grid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (ChartEnabled)
                {
                    // Cleared first so a new selection never mixes with values of the previous
                    // row.
                    ChartInfo.Clear();
                    var row = grid.SelectedItem as DataRowView;
                    // With no DataRowView selected, nothing is raised in chart mode.
                    if (row != null)
                    {

                        foreach (DataRow dr in ColProps.Rows)
                        {
                            // Both flags are compared as the text "1"; empty or any other value
                            // leaves the column out of the chart.
                            if (!string.IsNullOrEmpty(dr["column_isvisible"].ToString()) && dr["column_isvisible"].ToString().Equals("1") && !string.IsNullOrEmpty(dr["rd_chart_allowed"].ToString()) && dr["rd_chart_allowed"].ToString().Equals("1"))
                            {
                                DataRow dr1 = ChartInfo.NewRow();
                                // The row is attached before its fields are filled; the values are
                                // written straight into the attached row.
                                ChartInfo.Rows.Add(dr1);
                                dr1[0] = dr["langstring"].ToString();
                                // The value is looked up by rd_column_name and stored as text; a
                                // name missing from the row throws and is caught below.
                                dr1[1] = row[dr["rd_column_name"].ToString()].ToString();
                            }
                        }
                        RaiseRowSelectionChangedEvent(ChartInfo, null);
                    }
                }
                else
                    RaiseRowSelectionChangedEvent(grid.SelectedItem, null);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Function-key map: Escape asks to close the window, F5 refresh, F4 filters, F2 save
        /// layout, F6 print, F8 Excel export, F7 settings. Each key acts only while its toolbar
        /// image is visible, so hiding done by setScreenProperty also blocks the key.
        /// </summary>
        void grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Escape)
            {
                // The close is confirmed by the user first; answering no leaves the report open.
                if (AppMessages.DisplayConfirmMessage("Close", "Close Screen", "Do you want to Close this Report"))
                {
                    Window.GetWindow(this).Close();
                }
                // Handled is not set for Escape, so the key still reaches the grid afterwards.
                return;
            }
            if (e.Key == Key.F5)
            {
                // A hidden button leaves the key unhandled and the method returns without acting.
                if (btnRefresh.Visibility != Visibility.Visible)
                    return;
                DoAction("btnRefresh");
                e.Handled = true;
                return;
            }
            if (e.Key == Key.F4)
            {
                if (btnLov.Visibility != Visibility.Visible)
                    return;
                DoAction("btnLov");
                e.Handled = true;
                return;
            }
            if (e.Key == Key.F2)
            {
                if (btnSave.Visibility != Visibility.Visible)
                    return;
                DoAction("btnSave");
                e.Handled = true;
                return;
            }
            if (e.Key == Key.F6)
            {
                if (btnPrint.Visibility != Visibility.Visible)
                    return;
                DoAction("btnPrint");
                e.Handled = true;
                return;
            }
            if (e.Key == Key.F8)
            {
                if (btnExportExcel.Visibility != Visibility.Visible)
                    return;
                DoAction("btnExportExcel");
                e.Handled = true;
                return;
            }
            if (e.Key == Key.F7)
            {
                if (btnSetting.Visibility != Visibility.Visible)
                    return;
                DoAction("btnSetting");
                e.Handled = true;
                return;
            }
        }

        void ExtendedReportControl_KeyDown(object sender, KeyEventArgs e)
        {
        }

        #endregion

        #region ReportLoad and Other Captionsetting

        /// <summary>
        /// Applies role rights and global switches to the toolbar. getMenuControlProperty returns
        /// rows naming elements through so_name; rows whose btnstatus is "Hide" collapse that
        /// element. Then configuration keys equal to "0" collapse the export, setting, print, save,
        /// CSV, PDF and mail images.
        /// </summary>
        public void setScreenProperty()
        {
            try
            {
                CommonUtil.writeLogTime("screen property start proc");
                DatabaseUtil dbu = new DatabaseUtil();
                List<KeyValuePair> SPParam = new List<KeyValuePair>();
                // The report id is passed as the menu id for this lookup.
                SPParam.Add(new KeyValuePair("@menuid", ReportId));
                SPParam.Add(new KeyValuePair("@roleid", GlobalVariables.roleId));
                SPParam.Add(new KeyValuePair("@companycode", GlobalVariables.companyCode));
                SPParam.Add(new KeyValuePair("@Vertical", GlobalVariables.VerticalId));
                DataSet dt = dbu.ExecuteDataSetProcedure("getMenuControlProperty", SPParam, false);
                DataTable RT = new DataTable();
                CommonUtil.writeLogTime("screen property end proc");
                List<KeyValuePair> Controls2 = new List<KeyValuePair>();
                CommonUtil.writeLogTime("function key start");
                RT = dt.Tables[0];
                foreach (DataRow dtrow in RT.Rows)
                {
                    // Only the exact text "Hide" collapses; other status values leave the element
                    // as declared in markup.
                    if (dtrow["btnstatus"].ToString().Equals("Hide"))
                    {
                        try
                        {
                            // FindName returns null for names not registered in this control, and
                            // those rows are skipped.
                            UIElement button = this.FindName(dtrow["so_name"].ToString()) as UIElement;
                            if (button != null)
                            {
                                // If the named element is not an Image, img is null, the exception
                                // is shown in a message box for that row alone and the loop
                                // continues.
                                Image img = button as Image;
                                img.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }

                    }
                }


                CommonUtil.writeLogTime("function key completed");

                try
                {
                    // Each switch is compared with the text "0"; any other value keeps the button.
                    // An exception in one check stops the remaining checks without a message.
                    if (GlobalVariables.GetConfiguration("ReportExcelExport").Equals("0"))
                        btnExportExcel.Visibility = Visibility.Collapsed;

                    if (GlobalVariables.GetConfiguration("ReportSetting").Equals("0"))
                        btnSetting.Visibility = Visibility.Collapsed;

                    if (GlobalVariables.GetConfiguration("ReportPrint").Equals("0"))
                        btnPrint.Visibility = Visibility.Collapsed;

                    if (GlobalVariables.GetConfiguration("ReportColumnsave").Equals("0"))
                        btnSave.Visibility = Visibility.Collapsed;


                    if (GlobalVariables.GetConfiguration("ReportCSVExport").Equals("0"))
                        btnExportCsv.Visibility = Visibility.Collapsed;


                    if (GlobalVariables.GetConfiguration("ReportPDFExport").Equals("0"))
                        btnExportPdf.Visibility = Visibility.Collapsed;

                    if (GlobalVariables.GetConfiguration("ReportSendmail").Equals("0"))
                        btnSendMail.Visibility = Visibility.Collapsed;

                }
                catch { }
            }
            catch (Exception ex)
            {
                // An outer failure, for example in the procedure call, is shown as a message box
                // and no buttons are hidden.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Shows the report on load only when ShowReportAutomatically is true; otherwise the host
        /// has to call ShowReport.
        /// </summary>
        void ExtendedReportControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.ShowReportAutomatically)
            {
                this.ShowReport();
            }
        }

        /// <summary>
        /// Runs the report without dialogs from preset parameters, then mails the PDF only when at
        /// least one row came back, so an empty result sends nothing.
        /// </summary>
        public void SendAutoMail()
        {
            DoAction("QuickReport");
            if (this.SourceTable != null && this.SourceTable.Rows.Count > 0)
                DoAction("AutoMail");
        }

        /// <summary>
        /// A report opened from another report's link uses the parameters already supplied and
        /// skips the filter dialogs; otherwise the date and LOV dialogs open.
        /// </summary>
        public void ShowReport()
        {
            if (NavigateFromReport)
            {
                DoAction("QuickReport");
                return;
            }
            DoAction("btnLov");
        }

        /// <summary>
        /// Reruns the last built query; does nothing before a first load.
        /// </summary>
        public void RefreshReport()
        {
            DoAction("btnRefresh");
        }

        #endregion

        #region Reportproperty

        /// <summary>
        /// Read once by the Loaded handler, so it must be set before the control is loaded to have
        /// an effect.
        /// </summary>
        public bool ShowReportAutomatically
        {
            get { return _ReportMode; }
            set { _ReportMode = value; }
        }

        public string ReportTitle
        {
            get { return _ReportTitle; }
            // Besides notifying bindings, the setter retitles the hosting window and raises
            // ChangeReportTitleEvent, but only when the control is already inside a window; a
            // title set earlier changes neither.
            set
            {
                _ReportTitle = value;
                NotifyPropertyChanged("ReportTitle");
                Window window = Window.GetWindow(this);

                if (window != null)
                {
                    // The window caption is a fixed prefix, spaces and the report title.
                    window.Title = "GarreDor     -     " + value;
                    RaiseTitleChangeEvent(value);
                }
            }
        }

        public string ReportSubTitle
        {
            get { return _ReportSubTitle; }
            set { _ReportSubTitle = value; }
        }

        public bool ShowFilter
        {
            get { return _ShowFilter; }
            // Notifies bindings so the filter area can follow the value.
            set
            {
                _ShowFilter = value;
                NotifyPropertyChanged("ShowFilter");
            }
        }

        #endregion

        #region DependencyProperty

        /// <summary>
        /// Property values are held by the dependency system; the CLR wrappers below add side
        /// effects that run only when the wrapper is used, because bindings and styles call
        /// SetValue directly.
        /// </summary>
        public static readonly DependencyProperty ReportIdProperty = DependencyProperty.Register("ReportId", typeof(int), typeof(ExtendedReportControl), new PropertyMetadata(0));
        public static readonly DependencyProperty MenuIdProperty = DependencyProperty.Register("MenuId", typeof(int), typeof(ExtendedReportControl), new PropertyMetadata(0));
        public static readonly DependencyProperty RoleIdProperty = DependencyProperty.Register("RoleId", typeof(int), typeof(ExtendedReportControl), new PropertyMetadata(0));
        /// <summary>
        /// This default list is shared by all instances, which is why the constructor replaces it
        /// per control.
        /// </summary>
        public static readonly DependencyProperty ParamProperty = DependencyProperty.Register("ReportParams", typeof(List<KeyValuePair>), typeof(ExtendedReportControl), new PropertyMetadata(new List<KeyValuePair>()));
        public static readonly DependencyProperty ProcedureParamProperty = DependencyProperty.Register("ProcedureParamCollection", typeof(List<KeyValuePair>), typeof(ExtendedReportControl), new PropertyMetadata(new List<KeyValuePair>()));
        public static readonly DependencyProperty DateParamProperty = DependencyProperty.Register("DateParams", typeof(List<KeyValuePair>), typeof(ExtendedReportControl), new PropertyMetadata(new List<KeyValuePair>()));
        public static readonly DependencyProperty LOVParamProperty = DependencyProperty.Register("LOVParams", typeof(ObservableCollection<LovFilterData>), typeof(ExtendedReportControl), new PropertyMetadata(new ObservableCollection<LovFilterData>()));
        public static readonly DependencyProperty RowSelectionProperty = DependencyProperty.Register("EnableFullRowSelection", typeof(bool), typeof(ExtendedReportControl), new PropertyMetadata(false));
        public static readonly DependencyProperty ShowIconsProperty = DependencyProperty.Register("ShowIcons", typeof(bool), typeof(ExtendedReportControl), new PropertyMetadata(true));
        public static readonly DependencyProperty NavigateFromReportProperty = DependencyProperty.Register("NavigateFromReport", typeof(bool), typeof(ExtendedReportControl), new PropertyMetadata(false));
        public static readonly DependencyProperty BackEndReportProperty = DependencyProperty.Register("BackEndReport", typeof(bool), typeof(ExtendedReportControl), new PropertyMetadata(false));
        public static readonly DependencyProperty ShowOpeningSummaryProperty = DependencyProperty.Register("ShowOpeningSummary", typeof(bool), typeof(ExtendedReportControl), new PropertyMetadata(false));


        /// <summary>
        /// Setting the id triggers all setup synchronously: metadata and structure through
        /// SetReportColumns, then toolbar rights through setScreenProperty. SetValue comes first
        /// because both read ReportId.
        /// </summary>
        public int ReportId
        {
            get
            {
                return (int)GetValue(ReportIdProperty);
            }
            set
            {
                SetValue(ReportIdProperty, value);
                SetReportColumns();
                setScreenProperty();
                // Only these listed ids show the XML export button; once shown it is not hidden
                // again by a later id.
                if (this.ReportId == 6101 || this.ReportId == 6102 || this.ReportId == 6103 || this.ReportId == 6104 || this.ReportId == 6105 || this.ReportId == 6106 || this.ReportId == 6107)
                {
                    btnExportXML.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Display form of the filters; LoadReportData sets it on every load.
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


        public string FilterConditionsRaw
        {
            get { return _FilterConditionsRaw; }
            set
            {
                _FilterConditionsRaw = value;
                NotifyPropertyChanged("FilterConditionsRaw");
            }
        }

        public string FilterConditionsoutdt
        {
            get { return _FilterConditionsoutdt; }
            set
            {
                _FilterConditionsoutdt = value;
                NotifyPropertyChanged("FilterConditionsoutdt");
            }
        }

        /// <summary>
        /// Extra mail recipient; not raised to bindings.
        /// </summary>
        public string LovMail
        {
            get { return _LovMailID; }
            set { _LovMailID = value; }
        }

        public int MenuId
        {
            get
            {
                return (int)GetValue(MenuIdProperty);
            }
            set
            {
                SetValue(MenuIdProperty, value);
            }
        }

        public int RoleId
        {
            get
            {
                return (int)GetValue(RoleIdProperty);
            }
            set
            {
                SetValue(RoleIdProperty, value);
            }
        }

        public bool BackEndReport
        {
            get
            {
                return (bool)GetValue(BackEndReportProperty);
            }
            set
            {
                SetValue(BackEndReportProperty, value);
            }
        }

        public bool NavigateFromReport
        {
            get
            {
                return (bool)GetValue(NavigateFromReportProperty);
            }
            set
            {
                SetValue(NavigateFromReportProperty, value);
            }
        }

        /// <summary>
        /// Mirrors the value into the grid; LoadData1 also reapplies it and reads
        /// OpeningClosingValue when it is true.
        /// </summary>
        public bool ShowOpeningSummary
        {
            get
            {
                return (bool)GetValue(ShowOpeningSummaryProperty);
            }
            set
            {
                SetValue(ShowOpeningSummaryProperty, value);
                grid.ShowOpeningRowSummaries = value;
            }
        }

        // Get Dependency Properties for parameters


        List<KeyValuePair> ProcedureParamCollection
        {
            get
            {
                return (List<KeyValuePair>)GetValue(ProcedureParamProperty);
            }
            set
            {
                SetValue(ProcedureParamProperty, value);
            }
        }


        /// <summary>
        /// Named values from the LOV window or QuickReport; replaced for &lt;&lt;NAME&gt;&gt;
        /// placeholders and matched against procedure parameter names. LoadReportData appends
        /// company and year values to it on each non-procedure load.
        /// </summary>
        public List<KeyValuePair> ReportParams
        {
            get
            {
                return (List<KeyValuePair>)GetValue(ParamProperty);
            }
            set
            {
                SetValue(ParamProperty, value);
            }
        }

        /// <summary>
        /// Preset dates for QuickReport: entry 0 is the from or single date, entry 1 the to date
        /// for a FROMTODATE filter.
        /// </summary>
        public List<KeyValuePair> DateParams
        {
            get
            {
                return (List<KeyValuePair>)GetValue(DateParamProperty);
            }
            set
            {
                SetValue(DateParamProperty, value);
            }
        }

        /// <summary>
        /// Filter entries; after the structure is built it is the same collection as the private
        /// LovFilterData, and QuickReport reads it for preset conditions.
        /// </summary>
        public ObservableCollection<LovFilterData> LOVParams
        {
            get
            {
                return (ObservableCollection<LovFilterData>)GetValue(LOVParamProperty);
            }
            set
            {
                SetValue(LOVParamProperty, value);
            }

        }
        #endregion

        #region Functionalitybasedproperty


        public bool EnableFullRowSelection
        {
            get
            {
                return (bool)GetValue(RowSelectionProperty);
            }
            set
            {
                SetValue(RowSelectionProperty, value);
                // Full-row selection is forced on when a chart-allowed column exists, so a
                // selected row maps to one chart record.
                grid.SelectionUnit = value ? DataGridSelectionUnit.FullRow : DataGridSelectionUnit.CellOrRowHeader;
            }
        }

        public bool ShowIcons
        {
            get
            {
                return (bool)GetValue(ShowIconsProperty);
            }
            set
            {
                SetValue(ShowIconsProperty, value);
                // The icon column is 30 units wide when shown and zero when hidden.
                IconPanel.Width = new GridLength(value ? 30 : 0);
            }
        }

        public DataTable SourceTable
        {
            get
            {
                return _sourceTable;
            }
            set
            {
                // Only in back-end mode does LoadData1 also assign the grid's ItemsSource directly
                // from this table.
                _sourceTable = value;
                NotifyPropertyChanged("SourceTable");
            }
        }

        /// <summary>
        /// Must hold at least two tables whenever ShowOpeningSummary is true, since tables 0 and 1
        /// are read without a count check during loads.
        /// </summary>
        public DataSet OpeningClosingValue
        {
            get { return _OpeningClosingValue; }
            set { _OpeningClosingValue = value; }
        }

        public bool ChartEnabled
        {
            get { return _ChartEnabled; }
            set { _ChartEnabled = value; NotifyPropertyChanged("ChartEnabled"); }
        }

        public string ChartType
        {
            get { return _ChartType; }
            set { _ChartType = value; NotifyPropertyChanged("ChartType"); }
        }

        #endregion

        #region ReportProperty

        /// <summary>
        /// Base SELECT text from rh_report_query; may contain &lt;&lt;NAME&gt;&gt; and
        /// &lt;&lt;OrderbyColumns&gt;&gt; placeholders.
        /// </summary>
        public string ReportQuery { get; set; }
        /// <summary>
        /// Fixed where-clause from metadata, always placed before any user filter.
        /// </summary>
        public string ReportWhereCondition { get; set; }
        public string ReportGroupBy { get; set; }
        public int AutoMail { get; set; }
        /// <summary>
        /// SQL form of the date filter appended to non-procedure queries; DateConditionString is
        /// its display form.
        /// </summary>
        string DateCondition { get; set; }
        public string StrTodate { get; set; }
        public string StrFromDate { get; set; }

        string DateConditionString { get; set; }

        /// <summary>
        /// True when rh_isprocedure is 1; decides between the procedure and query paths in
        /// LoadReportData and LoadData1.
        /// </summary>
        bool IsProcedure { get; set; }

        string ReportProcedure { get; set; }
        /// <summary>
        /// Comma-separated parameter list. For procedures it is a list of names; for plain queries
        /// it is a list of name=value pairs that may contain placeholders.
        /// </summary>
        string ReportProcedureParams { get; set; }
        /// <summary>
        /// Default values, comma-separated and matched to ReportProcedureParams by position.
        /// </summary>
        string ReportParamsDefault { get; set; }

        /// <summary>
        /// True when rh_IsDynClm is 1; each load then rebuilds columns from the returned data.
        /// </summary>
        bool IsDynamicClm { get; set; }

        string strDynaClm { get; set; }

        /// <summary>
        /// Column metadata rows, table 1 of colProp; read by chart selection, printing and PDF
        /// export.
        /// </summary>
        DataTable ColProps { get; set; }


        #endregion

        #region To Set the Report Structure

        /// <summary>
        /// Loads getReportProperty for this report, role and company, copies the header row into
        /// the report properties, shows the auto-mail and info images when configured, builds the
        /// grid structure and finally sets the title. There is no try block, so an empty header
        /// table or a non-numeric flag throws out of the ReportId setter.
        /// </summary>
        private void SetReportColumns()
        {
            CommonUtil.writeLogTime("report structure fetch start");
            List<KeyValuePair> Controls = new List<KeyValuePair>();
            Controls.Add(new KeyValuePair("@reportid", ReportId));
            Controls.Add(new KeyValuePair("@roleid", GlobalVariables.roleId));
            Controls.Add(new KeyValuePair("@companyid", GlobalVariables.companyCode));
            DatabaseUtil dbu = new DatabaseUtil();

            colProp = dbu.ExecuteDataSetProcedure("getReportProperty", Controls, false);
            CommonUtil.writeLogTime("report structure fetch completed");

            // Every header value comes from row 0 of table 0.
            ReportQuery = colProp.Tables[0].Rows[0]["rh_report_query"].ToString();
            ReportWhereCondition = colProp.Tables[0].Rows[0]["rh_report_wherecond"].ToString();
            ReportGroupBy = colProp.Tables[0].Rows[0]["rh_report_groupby"].ToString();
            ReportProcedure = colProp.Tables[0].Rows[0]["Query"].ToString();
            ReportProcedureParams = colProp.Tables[0].Rows[0]["rh_report_parameter"].ToString();
            ReportParamsDefault = colProp.Tables[0].Rows[0]["rh_parameter_default"].ToString();
            // Int32.Parse throws on an empty or non-numeric flag; only 1 counts as true.
            IsProcedure = Int32.Parse(colProp.Tables[0].Rows[0]["rh_isprocedure"].ToString()) == 1 ? true : false;
            IsDynamicClm = Int32.Parse(colProp.Tables[0].Rows[0]["rh_IsDynClm"].ToString()) == 1 ? true : false;
            strDynaClm = colProp.Tables[0].Rows[0]["rh_DynParam"].ToString();
            CommonUtil.writeLogTime("report structure property assigned");
            AutoMail = 0;
            // Once made visible, the auto-mail image stays visible for later ids.
            if (colProp.Tables[0].Rows[0]["rh_AutoMail"].ToString().Equals("1"))
            {
                AutoMail = 1;
                BtnAutoMail.Visibility = System.Windows.Visibility.Visible;
            }

            // The log count is read first so the detail query and the info image are used only
            // when at least one view-log row exists.
            int RViewCount = CommonUtil.ConvertToInt(dbu.GetValue("Select Count(0) from Report_Viewlog Where RVL_ReportID='" + ReportId + "' and RVL_Companyid='" + GlobalVariables.companyCode + "'", "0", false).ToString());
            if (RViewCount > 0)
            {
                DataTable DPsecific = dbu.ExecuteQuery("Select convert(varchar(20),RVL_ViewDate,0) ViewDate,convert(varchar(20),RVL_PrintDate,0) PrintDate,RVL_ViewFilter,RVL_PrintFilter from Report_Viewlog Where RVL_ReportID='" + ReportId + "' and RVL_Companyid='" + GlobalVariables.companyCode + "'", false);
                if (DPsecific != null && DPsecific.Rows.Count > 0)
                {
                    // Only the first log row is shown; dates are formatted by the database query.
                    txtLastView.Text = "Last View On : " + DPsecific.Rows[0]["ViewDate"].ToString();
                    txtLastPrint.Text = "Last Print On : " + DPsecific.Rows[0]["PrintDate"].ToString();
                    txtViewFilter.Text = "View Filter : " + DPsecific.Rows[0]["RVL_ViewFilter"].ToString();
                    txtPrintFilter.Text = "Print Filter : " + DPsecific.Rows[0]["RVL_PrintFilter"].ToString();
                }
                BtnInfo.Visibility = System.Windows.Visibility.Visible;
            }

            // ColProps is set before the structure is built because selection, print and export
            // read it, even though the structure method takes the table as a parameter.
            ColProps = colProp.Tables[1];
            StructureDataFecthCompleted(ColProps);
            // The title is set last, so the window caption changes only after the structure is
            // complete.
            ReportTitle = colProp.Tables[0].Rows[0]["rh_report_caption"].ToString();
        }

        /// <summary>
        /// Re-reads the metadata after the Settings dialog so colProp and ColProps match the saved
        /// layout; grid columns and filter lists are left as they were until a new ReportId
        /// rebuilds them.
        /// </summary>
        private void ReSetReportColumns()
        {
            CommonUtil.writeLogTime("report structure fetch start");
            List<KeyValuePair> Controls = new List<KeyValuePair>();
            Controls.Add(new KeyValuePair("@reportid", ReportId));
            Controls.Add(new KeyValuePair("@roleid", GlobalVariables.roleId));
            Controls.Add(new KeyValuePair("@companyid", GlobalVariables.companyCode));
            DatabaseUtil dbu = new DatabaseUtil();
            colProp = dbu.ExecuteDataSetProcedure("getReportProperty", Controls, false);
            ColProps = colProp.Tables[1];
        }

        #endregion

        #region To Load Report Data

        /// <summary>
        /// Builds what LoadData1 needs from the filter condition (SQL) and conditionstring
        /// (display). Procedure reports fill ProcedureParamCollection name by name; plain reports
        /// grow ReportQuery with where, date, placeholder, group-by and order-by parts. Both paths
        /// set the display properties FilterConditions and FilterConditionsoutdt before loading.
        /// </summary>
        public void LoadReportData(string condition, string conditionstring)
        {
            string Query = ReportQuery;
            string conditionssting = "";
            // Reset so a procedure load never keeps the raw conditions of an earlier query load.
            FilterConditionsRaw = "";

            bool WhereExists = false;

            if (IsProcedure)
            {
                // Cleared in place, so the list held by the dependency property is reused rather
                // than replaced.
                ProcedureParamCollection.Clear();

                if (!string.IsNullOrEmpty(ReportProcedureParams) && ReportProcedureParams.Length > 0)
                {
                    string[] param = ReportProcedureParams.Split(',');
                    // Defaults line up with names by index; for names "@a,@b" and defaults "5", @b
                    // has no default, the index throws and the catch below sends "0".
                    string[] param_defaults = ReportParamsDefault.Split(',');

                    for (int i = 0; i < param.Length; i++)
                    {
                        // Names are compared upper-cased and include the @ sign; these names take
                        // values from global session settings rather than from filters.
                        if (param[i].ToUpper().Equals("@COMPANYCODE") || param[i].ToUpper().Equals("@COMPANYID"))
                        {
                            ProcedureParamCollection.Add(new KeyValuePair(
                                param[i].ToString(),
                                GlobalVariables.companyCode));
                        }
                        else if (param[i].ToUpper().Equals("@COMPANYCODES"))
                        {
                            ProcedureParamCollection.Add(new KeyValuePair(
                                param[i].ToString(),
                                GlobalVariables.MulticompanyCodes));
                        }
                        else if (param[i].ToUpper().Equals("@TRANYEAR"))
                        {
                            ProcedureParamCollection.Add(new KeyValuePair(
                                param[i].ToString(),
                                GlobalVariables.TranYear));
                        }
                        else if (param[i].ToUpper().Equals("@FROMDATE") || param[i].ToUpper().Equals("@ASONDATE"))
                        {
                            if (DateFilterData != null && DateFilterData.Count > 0)
                            {
                                ProcedureParamCollection.Add(new KeyValuePair(
                                   param[i].ToString(),
                                   CommonUtil.GetDate(DateFilterData[0].FromDate)));
                                StrFromDate = DateFilterData[0].FromDate.ToString();
                            }
                        }
                        else if (param[i].ToUpper().Equals("@TODATE") || param[i].ToUpper().Equals("@GREATERTHAN"))
                        {
                            if (DateFilterData != null && DateFilterData.Count > 0)
                            {
                                ProcedureParamCollection.Add(new KeyValuePair(
                                   param[i].ToString(),
                                   CommonUtil.GetDate(DateFilterData[0].ToDate)));
                                StrTodate = DateFilterData[0].ToDate.ToString();
                            }
                        }
                        else if (param[i].ToUpper().Equals("@ROLEID"))
                        {
                            ProcedureParamCollection.Add(new KeyValuePair(
                                   param[i].ToString(),
                                   GlobalVariables.roleId));
                        }
                        else if (param[i].ToUpper().Equals("@VSTCONDITION"))
                        {
                            ProcedureParamCollection.Add(new KeyValuePair(param[i].ToString(), condition));
                        }
                        else
                        {

                            bool exists = false;
                            // Values from ReportParams win over column parameter specs and
                            // defaults; the first name match is used.
                            foreach (KeyValuePair kp in ReportParams)
                            {
                                if (kp.Name.ToUpper() == param[i].ToUpper())
                                {
                                    exists = true;
                                    ProcedureParamCollection.Add(new KeyValuePair(
                                    param[i].ToString(),
                                        kp.Value.ToString()));
                                    break;
                                }
                            }
                            if (!exists)
                            {
                                foreach (ReportParamater rp in ReportParamaterData)
                                {
                                    // Specs are written as name|value, and the value after the bar
                                    // is sent when the name matches.
                                    string[] refparam = rp.ParamaterName.Split('|');
                                    if (refparam[0].ToUpper() == param[i].ToUpper())
                                    {
                                        exists = true;
                                        ProcedureParamCollection.Add(new KeyValuePair(
                                        param[i].ToString(),
                                        refparam[1].ToString()));
                                        break;
                                    }
                                }
                            }
                            try
                            {
                                if (!exists)
                                {
                                    ProcedureParamCollection.Add(new KeyValuePair(
                                   param[i].ToString(),
                                   param_defaults[i].ToString()));
                                }
                            }
                            catch
                            {
                                ProcedureParamCollection.Add(new KeyValuePair(param[i].ToString(), "0"));
                            }
                        }
                    }
                }

                // The display text has a leading "and" removed: " and Area = 'North'" trims to
                // "and Area = 'North'", and Substring(4) leaves "Area = 'North'".
                conditionssting = conditionstring;
                if (!string.IsNullOrEmpty(conditionssting))
                    FilterConditionsoutdt = conditionssting != null
            && conditionssting.Length > 0
            && conditionssting.Trim().ToLower().StartsWith("and")
                ? conditionssting.Trim().Substring(4) : conditionssting.Trim();
                else
                    FilterConditionsoutdt = "";
                // The date text is joined after the filter text with " AND ", or stands alone when
                // there are no filters.
                if (!string.IsNullOrEmpty(conditionssting))
                    conditionssting = conditionssting + " AND ";
                conditionssting = conditionssting + DateConditionString;
                // Values are written quoted whatever their type; this text is only for refresh and
                // the debug window.
                FinalQuery = "Exec " + this.ReportProcedure;
                foreach (KeyValuePair kp in ProcedureParamCollection)
                {
                    FinalQuery = FinalQuery + " " + kp.Name.ToString() + "='" + kp.Value.ToString() + "',";
                }
                // Removes the final comma: "Exec p @a='1', @b='2'," becomes "Exec p @a='1',
                // @b='2'".
                FinalQuery = FinalQuery.TrimEnd(',');
                Query = FinalQuery;
            }
            else
            {
                // The metadata where-clause comes first and user filters are joined to it with "
                // and ".
                if (!String.IsNullOrEmpty(this.ReportWhereCondition) && this.ReportWhereCondition.Length > 0)
                {
                    Query = Query + " where " + this.ReportWhereCondition;
                    Query += !String.IsNullOrEmpty(condition) && condition.Length > 0 ? " and " + condition : "";
                    conditionssting += !String.IsNullOrEmpty(conditionstring) && conditionstring.Length > 0 ? " and " + conditionstring : "";
                    // The raw fragment keeps its leading " and " in this case; LoadReportData
                    // never removes it from FilterConditionsRaw.
                    FilterConditionsRaw = !String.IsNullOrEmpty(condition) && condition.Length > 0 ? " and " + condition : "";
                    WhereExists = true;
                }
                else if (!String.IsNullOrEmpty(condition) && condition.Length > 0)
                {
                    // With no fixed where-clause the filter itself becomes the where-clause.
                    Query = Query + " where " + condition;
                    conditionssting += conditionstring;
                    FilterConditionsRaw += condition;
                    WhereExists = true;
                }

                if (!string.IsNullOrEmpty(conditionssting))
                    FilterConditionsoutdt = conditionssting != null
                && conditionssting.Length > 0
                && conditionssting.Trim().ToLower().StartsWith("and")
                ? conditionssting.Trim().Substring(4) : conditionssting.Trim();
                else
                    FilterConditionsoutdt = "";
                // The date condition is joined with AND when a where-clause already exists, else
                // it starts one; for "select * from T" with no filters the query becomes "select *
                // from T WHERE " plus the date condition.
                if (this.DateCondition != null && this.DateCondition.Length > 0)
                {
                    Query += WhereExists ? " AND " + this.DateCondition : " WHERE " + this.DateCondition;
                    FilterConditionsRaw = FilterConditionsRaw + (WhereExists ? " AND " + this.DateCondition : "  " + this.DateCondition);
                    conditionssting += WhereExists ? " AND " + this.DateConditionString : this.DateConditionString;
                    // The readable from and to dates are kept for other callers, but only when the
                    // filter has them.
                    if (DateFilterData != null && DateFilterData.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(DateFilterData[0].ToDate))
                        {
                            StrTodate = DateFilterData[0].ToDate.ToString();
                        }
                        if (!string.IsNullOrEmpty(DateFilterData[0].FromDate))
                        {
                            StrFromDate = DateFilterData[0].FromDate.ToString();
                        }
                    }
                }

                // Added on every load; the list is not cleared, so later copies find no
                // placeholder left to replace.
                this.ReportParams.Add(new KeyValuePair("COMPANYCODE", GlobalVariables.companyCode));
                this.ReportParams.Add(new KeyValuePair("TRANYEAR", GlobalVariables.TranYear));
                this.ReportParams.Add(new KeyValuePair("COMPANYCODES", GlobalVariables.MulticompanyCodes));
                foreach (KeyValuePair kp in ReportParams)
                {
                    // Query placeholders are written <<NAME>>, while the display text has the bare
                    // name replaced.
                    Query = Query.Replace("<<" + kp.Name.ToString() + ">>", kp.Value.ToString());
                    conditionssting = conditionssting.Replace(kp.Name.ToString(), kp.Value.ToString());
                }

                // A plain query may still carry a name=value list; after placeholder and date
                // replacement it is parsed into ProcedureParamCollection. An entry without "="
                // throws, and a value containing "=" is cut at that sign.
                if (!String.IsNullOrEmpty(this.ReportProcedureParams) && this.ReportProcedureParams.Length > 0)
                {
                    string pars = this.ReportProcedureParams;
                    foreach (KeyValuePair kp in ReportParams)
                    {
                        pars = pars.Replace("<<" + kp.Name.ToString() + ">>", kp.Value.ToString());
                    }

                    if (DateFilterData != null && DateFilterData.Count > 0)
                    {
                        // Dates are converted by CommonUtil.GetDate before being placed in the
                        // list.
                        pars = pars.Replace("<<FROMDATE>>", CommonUtil.GetDate(DateFilterData[0].FromDate));
                        pars = pars.Replace("<<TODATE>>", CommonUtil.GetDate(DateFilterData[0].ToDate));
                    }

                    string[] parameters = pars.Split(',');
                    ProcedureParamCollection.Clear();
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        // For example "@year=<<TRANYEAR>>" becomes name "@year" with the current
                        // TranYear as value.
                        ProcedureParamCollection.Add(new KeyValuePair(parameters[i].Split('=')[0].ToString(), parameters[i].Split('=')[1].ToString()));
                    }
                }

                // Column parameter specs run after ReportParams, so a placeholder already filled
                // from ReportParams is no longer there to replace.
                foreach (ReportParamater rp in ReportParamaterData)
                {
                    string[] refparam = rp.ParamaterName.Split('|');
                    Query = Query.Replace("<<" + refparam[0].ToString() + ">>", refparam[1].ToString());
                }

                CommonUtil.writeLogTime("report data fetch start");

                // GROUP BY is appended after all where and date parts and before any
                // placeholder-based ordering.
                if (!String.IsNullOrEmpty(this.ReportGroupBy) && this.ReportGroupBy.Length > 0)
                {
                    Query = Query + " group by " + this.ReportGroupBy;
                }

                // <<OrderbyColumns>> becomes the sort pairs joined by commas, or the literal 0
                // when no pair has both a name and a direction.
                if (Query.Contains("<<OrderbyColumns>>"))
                {
                    string orderbyColumns = "";
                    foreach (KeyValuePair kp in SortingColumnList)
                    {
                        try
                        {
                            // A direction value that is not a string throws on the cast and that
                            // pair is skipped.
                            if (kp.Name != "" && ((string)kp.Value).ToString() != "")
                            {
                                orderbyColumns += kp.Name + " " + (string)kp.Value + ",";
                            }
                        }
                        catch { }
                    }
                    if (string.IsNullOrEmpty(orderbyColumns))
                    {
                        orderbyColumns = "0";
                    }

                    // Trailing comma dropped: pairs (Name, asc) and (Amt, desc) give "Name asc,Amt
                    // desc".
                    Query = Query.Replace("<<OrderbyColumns>>", orderbyColumns.TrimEnd(','));
                }
                FinalQuery = Query;
            }


            // The leading "and" is stripped here too, since the non-procedure branch starts its
            // text with " and " when a fixed where-clause exists.
            FilterConditions = conditionssting != null
            && conditionssting.Length > 0
            && conditionssting.Trim().ToLower().StartsWith("and")
                ? conditionssting.Trim().Substring(4) : conditionssting.Trim();

            // Always called; for procedures the query text is ignored by LoadData1.
            LoadData1(Query);

        }

        /// <summary>
        /// Runs the load and shapes the result. Detail rows get FieldOrder 1; subtotal rows get 200
        /// and are added either by summing in memory (procedures) or by a second grouped SQL query
        /// (plain reports). The view is then grouped and sorted so subtotals fall after their
        /// details. Errors are shown and logged, and the finally block always clears the progress
        /// flag.
        /// </summary>
        void LoadData1(string query)
        {
            try
            {
                DataTable dtReport = new DataTable();
                if (IsProcedure)
                {
                    dtReport = new DatabaseUtil().ExecuteProcedure(this.ReportProcedure, ProcedureParamCollection);
                }
                else
                {
                    dtReport = new DatabaseUtil().ExecuteQuery(query, false);
                }

                // Dynamic reports rebuild columns from the returned data before subtotals, which
                // also turns off row summaries through SumColumnExists.
                if (IsDynamicClm)
                {
                    DynamicColumnCreate(dtReport);
                }
                // For this one report id each view is logged with mode V, user, machine and the
                // filter text; a failure in logging is ignored and the load goes on.
                if (ReportId == 3109)
                {
                    try
                    {
                        List<KeyValuePair> Controls = new List<KeyValuePair>();
                        Controls.Add(new KeyValuePair("@Reportid", ReportId));
                        Controls.Add(new KeyValuePair("@companycode", GlobalVariables.companyCode));
                        Controls.Add(new KeyValuePair("@Mode", "V"));
                        Controls.Add(new KeyValuePair("@Userid", GlobalVariables.UserId));
                        Controls.Add(new KeyValuePair("@SystemName", System.Environment.MachineName));
                        Controls.Add(new KeyValuePair("@Filter", DateConditionString + "  " + FilterConditionsoutdt));

                        string temp = new DatabaseUtil().ExecuteNonQueryProcedure("dbo.SavePrintReportlog", Controls, null, null).ToString();
                    }
                    catch
                    {
                    }
                }
                // Every detail row gets FieldOrder 1 through the default value; subtotal rows use
                // 200, and an ascending sort on this column places subtotals after details within
                // each group.
                DataColumn dc = new DataColumn("FieldOrder", typeof(int));
                dc.DefaultValue = 1;
                dtReport.Columns.Add(dc);

                if (IsProcedure)
                {
                    string results = "";
                    try
                    {
                        // Subtotals need both at least one group column and one sum column.
                        if ((SumColumnList != null && SumColumnList.Count > 0) && ((GroupbyColumnList != null && GroupbyColumnList.Count > 0)))
                        {
                            string groupByColumns = "";
                            DataTable newTable = new DataTable();


                            // newTable first holds only the group columns, with the source column
                            // types.
                            if (GroupbyColumnList != null && GroupbyColumnList.Count > 0)
                            {
                                foreach (string dr in GroupbyColumnList)
                                {
                                    DataColumn newColumn = dtReport.Columns[dr];
                                    newTable.Columns.Add(dr, newColumn.DataType);
                                    groupByColumns = groupByColumns + ',' + dr;
                                }
                                groupByColumns = groupByColumns.TrimEnd(new char[] { ',' });
                                groupByColumns = groupByColumns.TrimStart(new char[] { ',' });
                            }
                            // results records the last stage reached so the error log shows where
                            // a failure happened.
                            results = "Before distinct";
                            // Distinct is judged on newTable's columns, which at this point are
                            // only the group columns, giving one row per group key.
                            List<DataRow> rows = dtReport.AsEnumerable().Distinct(new DataRowComparer(newTable.Columns)).ToList();
                            results = "Distinct Completed";

                            foreach (string dr in SumColumnList)
                            {
                                DataColumn newColumn = dtReport.Columns[dr];
                                newTable.Columns.Add(dr, newColumn.DataType);
                            }
                            results = "Sum Stating";

                            // For each group key a filter expression is built and every sum column
                            // is totalled with DataTable.Compute over that filter.
                            foreach (DataRow dr in rows)
                            {
                                DataRow drownew = newTable.NewRow();

                                string filterString = "";
                                int count = 0;
                                foreach (string dr1 in GroupbyColumnList)
                                {
                                    if (count > 0)
                                    {
                                        // Quotes are doubled for the filter syntax: group values
                                        // "O'Neil" and "Pen" on Area and Item give "Area='O''Neil'
                                        // and  Item='Pen'".
                                        filterString = filterString + " and  " + dr1 + "='" + dr[dr1].ToString().Replace("'", "''") + "'";
                                    }
                                    else
                                    {
                                        filterString = dr1 + "='" + dr[dr1].ToString().Replace("'", "''") + "'";
                                    }
                                    count++;
                                    // Group values are stored as text and converted by the
                                    // DataTable to the column type.
                                    drownew[dr1] = dr[dr1].ToString();
                                }
                                results = "Sum " + filterString;

                                foreach (string dr1 in SumColumnList)
                                {
                                    // One Compute call per sum column per group, each scanning the
                                    // detail rows through the filter.
                                    decimal sum = CommonUtil.ConvertToDecimal(dtReport.Compute("Sum(" + dr1 + ")", filterString).ToString());
                                    drownew[dr1] = sum;
                                }
                                results = "Sum Over" + filterString;
                                newTable.Rows.Add(drownew);
                            }
                            results = "Sum Completed";


                            if (newTable != null && newTable.Rows.Count > 0)
                            {
                                results = "Sum Row Import";
                                // The FieldOrder column with default 200 is added before import,
                                // so every subtotal row carries 200.
                                dc = new DataColumn("FieldOrder", typeof(int));
                                dc.DefaultValue = 200;
                                newTable.Columns.Add(dc);
                                foreach (DataRow dr in newTable.Rows)
                                {
                                    // ImportRow matches columns by name; columns missing from
                                    // newTable stay empty in the subtotal rows.
                                    dtReport.ImportRow(dr);
                                }
                                results = "Sum Row Done";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A subtotal failure is shown and logged but the detail rows are still
                        // displayed.
                        AppMessages.DisplayAlertMessage(null, ex.Message, 2);
                        CommonUtil.WriteErrorLog(results, ex.Message.ToString());
                    }

                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    StringBuilder sbs = new StringBuilder();

                    // Builds one grouped query over the report query: group columns g1,g2 and sum
                    // column s1 give "SELECT g1,g2,SUM(s1) s1 FROM (query) a Group by g1,g2".
                    if ((SumColumnList != null && SumColumnList.Count > 0) && ((GroupbyColumnList != null && GroupbyColumnList.Count > 0)))
                    {
                        int count = 0;

                        sb.Append(" SELECT ");


                        if (GroupbyColumnList != null && GroupbyColumnList.Count > 0)
                        {
                            foreach (string gc in GroupbyColumnList)
                            {
                                if (count > 0)
                                {
                                    sb.Append(",");
                                }
                                sb.Append(gc);
                                count++;
                            }
                        }

                        foreach (string gc in SumColumnList)
                        {
                            if (count > 0)
                            {
                                sb.Append(",");
                            }
                            sb.Append("SUM(" + gc + ") " + gc);
                            count++;
                        }

                        // The report query is wrapped as derived table a, so grouping is done by
                        // the database on the same filtered rows.
                        sb.Append(" FROM (" + query + ") a ");

                        if (GroupbyColumnList != null && GroupbyColumnList.Count > 0)
                        {
                            count = 0;
                            sb.Append(" Group by ");
                            foreach (string gc in GroupbyColumnList)
                            {
                                if (count > 0)
                                {
                                    sb.Append(",");
                                }
                                sb.Append(gc);
                                count++;
                            }
                        }
                    }
                    // The builder is empty when subtotals are off, so no second query runs.
                    if (sb.ToString().Length > 0)
                    {
                        DataTable dt = new DatabaseUtil().ExecuteQuery(sb.ToString(), false);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            dc = new DataColumn("FieldOrder", typeof(int));
                            dc.DefaultValue = 200;
                            dt.Columns.Add(dc);
                            foreach (DataRow dr in dt.Rows)
                            {
                                dtReport.ImportRow(dr);
                            }
                        }
                    }
                }

                // Assigned only after subtotal rows are imported, so listeners see the complete
                // table.
                this.SourceTable = dtReport;
                if (BackEndReport)
                {
                    this.grid.ItemsSource = this.SourceTable.DefaultView;
                }
                // Grouping and sorting act on the default collection view of whatever the grid
                // currently shows.
                ICollectionView cv = CollectionViewSource.GetDefaultView(this.grid.ItemsSource);
                if (cv != null)
                {
                    // The first group column becomes the outermost group.
                    for (int i = 0; i < GroupbyColumnList.Count; i++)
                    {
                        cv.GroupDescriptions.Add(new PropertyGroupDescription(GroupbyColumnList[i]));
                    }

                    if (GroupbyColumnList != null && GroupbyColumnList.Count > 0)
                    {
                        // The FieldOrder sort is added before user sorts, so it takes precedence
                        // and keeps subtotals below details within a group.
                        cv.SortDescriptions.Add(new SortDescription("FieldOrder", ListSortDirection.Ascending));
                    }

                    foreach (KeyValuePair kp in SortingColumnList)
                    {
                        try
                        {
                            // Empty names or directions are skipped; a non-string direction throws
                            // and that pair is ignored.
                            if (kp.Name != "" && (string)kp.Value != "")
                            {
                                // Only the exact lowercase text "desc" sorts descending; "DESC" or
                                // anything else sorts ascending.
                                cv.SortDescriptions.Add(new SortDescription(kp.Name,
                                    ((string)kp.Value).ToString().Equals("desc") ? ListSortDirection.Descending : ListSortDirection.Ascending));
                            }
                        }
                        catch { }
                    }

                    cv.Refresh();
                }
                grid.ShowOpeningRowSummaries = ShowOpeningSummary;
                // Opening and closing tables are read only when enabled; a missing table throws
                // and the outer catch reports it.
                if (ShowOpeningSummary)
                {
                    grid.RowOpeningSummariesTable = OpeningClosingValue.Tables[0];
                    grid.RowClosingSummariesTable = OpeningClosingValue.Tables[1];
                }

                // Row summaries refresh only while SumColumnExists is true.
                if (SumColumnExists)
                {
                    grid.ShowRowSummaries = true;
                    grid.UpdateRowSummaries();
                }

                // Cleared before the no-records message so the progress window is closed before
                // the message appears.
                IsDataGenerationInProgress = false;
                CommonUtil.writeLogTime("report data fetch end");
                // Back-end reports never show the empty-result message.
                if (!BackEndReport)
                {


                    if (SourceTable == null || SourceTable.Rows.Count == 0)
                    {
                        AppMessages.DisplayMessage("No Record", "No Records", "No Records Available");
                    }
                }
                grid.Focus();
            }
            catch (Exception ex)
            {
                AppMessages.DisplayAlertMessage(null, ex.Message, 2);
                CommonUtil.WriteErrorLog(ex);
            }
            finally
            {
                // Runs again after an error, so the progress window closes on every path.
                IsDataGenerationInProgress = false;
            }
        }

        /// <summary>
        /// Simpler loader with no dynamic columns, subtotal rows or FieldOrder sort. Every sort
        /// pair is applied, including empty ones, each failure ignored per pair, and the progress
        /// flag is cleared only when no exception occurs.
        /// </summary>
        void LoadData(string query)
        {
            try
            {
                if (IsProcedure)
                {
                    this.SourceTable = new DatabaseUtil().ExecuteProcedure(this.ReportProcedure, ProcedureParamCollection);
                }
                else
                {
                    this.SourceTable = new DatabaseUtil().ExecuteQuery(query, false);
                }

                if (BackEndReport)
                {
                    this.grid.ItemsSource = this.SourceTable.DefaultView;
                }
                ICollectionView cv = CollectionViewSource.GetDefaultView(this.grid.ItemsSource);
                if (cv != null)
                {
                    for (int i = 0; i < GroupbyColumnList.Count; i++)
                    {
                        cv.GroupDescriptions.Add(new PropertyGroupDescription(GroupbyColumnList[i]));
                    }

                    foreach (KeyValuePair kp in SortingColumnList)
                    {
                        try
                        {
                            cv.SortDescriptions.Add(new SortDescription(kp.Name,
                                ((string)kp.Value).ToString().Equals("desc") ? ListSortDirection.Descending : ListSortDirection.Ascending));
                        }
                        catch { }
                    }

                    cv.Refresh();
                }
                grid.ShowOpeningRowSummaries = ShowOpeningSummary;
                if (ShowOpeningSummary)
                {
                    grid.RowOpeningSummariesTable = OpeningClosingValue.Tables[0];
                    grid.RowClosingSummariesTable = OpeningClosingValue.Tables[1];
                }

                if (SumColumnExists)
                {
                    grid.ShowRowSummaries = true;
                    grid.UpdateRowSummaries();
                }

                CommonUtil.writeLogTime("report data fetch end");
                IsDataGenerationInProgress = false;
                if (SourceTable == null || SourceTable.Rows.Count == 0)
                {
                    AppMessages.DisplayMessage("No Record", "No Records", "No Records Available");
                }
            }
            catch (Exception ex)
            {
                AppMessages.DisplayAlertMessage(null, ex.Message, 2);
                CommonUtil.WriteErrorLog(ex);
            }
        }

        #endregion

        #region To Build Structure Dynamically

        /// <summary>
        /// Picks a display binding for a column format name; unknown or empty names keep the plain
        /// binding created first.
        /// </summary>
        Binding GetBindingWithFormat(Object columnName, string formatter)
        {
            Binding converBind = new Binding(columnName.ToString());
            switch (formatter)
            {
                case "monthyear":
                    converBind = new Binding(columnName.ToString()) { Converter = new MonthYearFormat() };
                    break;
                case "date":
                    converBind = new Binding(columnName.ToString()) { Converter = new DateFormat() };
                    break;

                // Numeric columns use the configured decimal format string from global settings.
                case "numeric":
                    converBind = new Binding(columnName.ToString());
                    converBind.StringFormat = GlobalVariables.DecimalFormat;
                    break;
                case "money":
                    converBind = new Binding(columnName.ToString()) { Converter = new currencyFormat() };
                    break;
                // "nodecimal" and "int" share the format "0", which rounds to a whole number: 12.6
                // shows as 13.
                case "nodecimal":
                case "int":
                    converBind = new Binding(columnName.ToString());
                    converBind.StringFormat = "0";
                    break;
            }
            return converBind;
        }

        /// <summary>
        /// Rebuilds column metadata from the returned data. strDynaClm must have exactly three
        /// colon-separated parts, each written key~value with keys Con, Skip and RSqr, for example
        /// "Con~x:Skip~a,b:RSqr~0". The values go to CommonUtil.DataTableToColumnproperty, then the
        /// metadata is re-read and only the columns are rebuilt. A part without a tilde throws and
        /// is shown in a message box.
        /// </summary>
        void DynamicColumnCreate(DataTable DtValues)
        {
            try
            {
                if (!string.IsNullOrEmpty(strDynaClm))
                {
                    // Set before the part count check, so row summaries stay off even if no
                    // rebuild happens.
                    SumColumnExists = false;


                    String DynaCondition = "";
                    String DynaSkipclm = "";
                    // Rounding is on unless an RSqr part gives another value; only the text "1"
                    // means true.
                    String DynaRound = "1";


                    string[] strdynaarray = strDynaClm.Split(':');

                    if (strdynaarray.Length == 3)
                    {
                        foreach (string strpara in strdynaarray)
                        {
                            string[] strpara1 = strpara.Split('~');
                            if (strpara1[0].ToString() == "Con" && !string.IsNullOrEmpty(strpara1[1].ToString()))
                            {
                                DynaCondition = strpara1[1].ToString();
                            }
                            if (strpara1[0].ToString() == "Skip" && !string.IsNullOrEmpty(strpara1[1].ToString()))
                            {
                                DynaSkipclm = strpara1[1].ToString();
                            }
                            if (strpara1[0].ToString() == "RSqr" && !string.IsNullOrEmpty(strpara1[1].ToString()))
                            {
                                DynaRound = strpara1[1].ToString();
                            }
                        }

                        // The skip list is wrapped in a leading and a trailing comma before being
                        // passed on.
                        CommonUtil.DataTableToColumnproperty(DtValues, this.ReportId.ToString(), DynaCondition, "," + DynaSkipclm + ",", DynaRound == "1" ? true : false);
                        CommonUtil.writeLogTime("DynamicColumnCreate :report structure fetch start");
                        List<KeyValuePair> Controls = new List<KeyValuePair>();
                        Controls.Add(new KeyValuePair("@reportid", ReportId));
                        Controls.Add(new KeyValuePair("@roleid", GlobalVariables.roleId));
                        Controls.Add(new KeyValuePair("@companyid", GlobalVariables.companyCode));
                        DatabaseUtil dbu = new DatabaseUtil();
                        colProp = dbu.ExecuteDataSetProcedure("getReportProperty", Controls, false);
                        CommonUtil.writeLogTime("DynamicColumnCreate : report structure fetch completed");
                        // ColProps is replaced so chart selection and printing use the new column
                        // rows.
                        ColProps = colProp.Tables[1];
                        ColumnsOnlyReset(ColProps);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds grid columns and SumColumnList only; grouping, sort, LOV, date and chart
        /// settings from StructureDataFecthCompleted stay as they are. Errors are shown in a
        /// message box.
        /// </summary>
        void ColumnsOnlyReset(DataTable dt)
        {
            try
            {
                // Cleared before the columns so the grid is not showing old data against new
                // columns; LoadData1 assigns the new table afterwards.
                SourceTable = null;
                grid.Columns.Clear();
                SumColumnList.Clear();

                foreach (DataRow dr in dt.Rows)
                {
                    if (!string.IsNullOrEmpty(dr["column_isvisible"].ToString()) && dr["column_isvisible"].ToString().Equals("1"))
                    {
                        ExtendedGrid.ExtendedColumn.ExtendedDataGridTextColumn textColmn = new ExtendedGrid.ExtendedColumn.ExtendedDataGridTextColumn();
                        textColmn.Header = dr["langstring"].ToString();
                        textColmn.Binding = GetBindingWithFormat(dr["rd_column_name"], dr["rd_column_format"].ToString());
                        // Width is parsed with double.Parse, so an empty width throws and ends the
                        // rebuild.
                        textColmn.Width = new DataGridLength(double.Parse(dr["rd_column_width"].ToString()));
                        textColmn.ColumnDataType = dr["rd_column_type"].ToString();
                        textColmn.ColumnAlignment = dr["rd_column_align"].ToString();
                        textColmn.ColumnFormatter = dr["rd_column_format"].ToString();
                        textColmn.AllowAutoFilter = true;
                        if (dr["rd_column_align"].ToString().ToUpper().Equals("RIGHT"))
                        {
                            textColmn.CellStyle = (Style)TryFindResource("RightAlignStyle1");
                        }
                        // A link is set only when rd_column_link is longer than nine characters;
                        // shorter values count as no link.
                        if (!string.IsNullOrEmpty(dr["rd_column_link"].ToString()) && dr["rd_column_link"].ToString().Length > 9)
                        {
                            textColmn.LinkParamColumn = dr["rd_column_paramcolumn"].ToString();
                            textColmn.LinkParamName = dr["rd_column_paramnames"].ToString();
                            textColmn.HyperLink = dr["rd_column_link"].ToString();
                            Style tempCellStyle = new Style(typeof(DataGridCell));
                            // Double-click and Enter both open the link. This cell style replaces
                            // the right-align style set just above, so link columns lose that
                            // alignment style.
                            tempCellStyle.Setters.Add(new EventSetter(DataGridCell.PreviewMouseDoubleClickEvent, new MouseButtonEventHandler(PreviewMouseLeftButtonDown)));
                            tempCellStyle.Setters.Add(new EventSetter(DataGridCell.KeyDownEvent, new KeyEventHandler(LinkKeyDown)));
                            textColmn.CellStyle = tempCellStyle;
                            Style HypterLink = (Style)TryFindResource("txtUnderline");
                            if (HypterLink != null)
                                textColmn.ElementStyle = HypterLink;
                        }

                        if (!string.IsNullOrEmpty(dr["rd_sumoperations"].ToString()) && dr["rd_sumoperations"].ToString().Trim().Length > 0)
                        {
                            // Summary operations are parsed from a comma list by
                            // SetSummaryOperations.
                            textColmn.SummaryColumnSettings = SetSummaryOperations(dr["rd_sumoperations"].ToString());
                        }
                        textColmn.IsReadOnly = true;
                        grid.Columns.Add(textColmn);
                        if (!string.IsNullOrEmpty(dr["rd_total"].ToString()) && dr["rd_total"].ToString().Equals("1"))
                        {
                            SumColumnList.Add(dr["rd_column_name"].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds the grid and all filter lists from the header row and column rows. Sort pairs
        /// come from rh_orderby and rh_defaultorder; each visible column gets a text column with
        /// format, width, link and summaries; column rows also produce parameter, LOV and date
        /// filter entries. Grouping is then re-read in group order and a hidden FieldOrder column
        /// is added.
        /// </summary>
        void StructureDataFecthCompleted(DataTable dt)
        {
            // Create dynamic Grid Columns

            grid.Columns.Clear();
            string DateFilters = colProp.Tables[0].Rows[0]["rh_date_filter"].ToString();
            string DateFilterColumn = colProp.Tables[0].Rows[0]["rh_date_filter_column"].ToString();

            string[] columns = colProp.Tables[0].Rows[0]["rh_orderby"].ToString().Split(',');
            string[] orders = colProp.Tables[0].Rows[0]["rh_defaultorder"].ToString().Split(',');
            // The two lists must have the same length; on a mismatch the method returns after the
            // grid columns were already cleared, leaving the grid without columns.
            if (columns.Length != orders.Length)
            {
                AppMessages.DisplayAlertMessage("Mismatch in order by columns");
                return;
            }

            LovFilterData.Clear();
            DateFilterData.Clear();
            // LOVParams may be the same collection as LovFilterData, so this clear and the one
            // above may empty the same list.
            LOVParams.Clear();
            GroupbyColumnList.Clear();
            SortingColumnList.Clear();
            SumColumnList.Clear();
            // Reset, then set again by the first visible chart-allowed column.
            ChartEnabled = false;
            // "NA" in any case marks a position with no sort; "Name,NA" with "asc,desc" gives one
            // pair, (Name, asc).
            for (int j = 0; j < columns.Length; j++)
            {
                if (columns[j].ToString().ToUpper() != "NA")
                    SortingColumnList.Add(new KeyValuePair(columns[j], orders[j]));
            }

            foreach (DataRow dr in dt.Rows)
            {

                if (!string.IsNullOrEmpty(dr["column_isvisible"].ToString()) && dr["column_isvisible"].ToString().Equals("1"))
                {
                    ExtendedGrid.ExtendedColumn.ExtendedDataGridTextColumn textColmn = new ExtendedGrid.ExtendedColumn.ExtendedDataGridTextColumn();
                    textColmn.Header = dr["langstring"].ToString();
                    textColmn.Binding = GetBindingWithFormat(dr["rd_column_name"], dr["rd_column_format"].ToString());
                    textColmn.Width = new DataGridLength(double.Parse(dr["rd_column_width"].ToString()));
                    textColmn.ColumnDataType = dr["rd_column_type"].ToString();
                    textColmn.ColumnAlignment = dr["rd_column_align"].ToString();
                    textColmn.ColumnFormatter = dr["rd_column_format"].ToString();
                    textColmn.AllowAutoFilter = true;
                    if (dr["rd_column_align"].ToString().ToUpper().Equals("RIGHT"))
                    {
                        textColmn.CellStyle = (Style)TryFindResource("RightAlignStyle1");
                    }

                    if (!string.IsNullOrEmpty(dr["rd_column_link"].ToString()) && dr["rd_column_link"].ToString().Length > 9)
                    {
                        textColmn.LinkParamColumn = dr["rd_column_paramcolumn"].ToString();
                        textColmn.LinkParamName = dr["rd_column_paramnames"].ToString();
                        textColmn.HyperLink = dr["rd_column_link"].ToString();
                        Style tempCellStyle = new Style(typeof(DataGridCell));
                        tempCellStyle.Setters.Add(new EventSetter(DataGridCell.PreviewMouseDoubleClickEvent, new MouseButtonEventHandler(PreviewMouseLeftButtonDown)));
                        tempCellStyle.Setters.Add(new EventSetter(DataGridCell.KeyDownEvent, new KeyEventHandler(LinkKeyDown)));
                        textColmn.CellStyle = tempCellStyle;

                        Style HypterLink = (Style)TryFindResource("txtUnderline");
                        if (HypterLink != null)
                            textColmn.ElementStyle = HypterLink;
                    }
                    if (!String.IsNullOrEmpty(dr["rd_sumoperations"].ToString()) && dr["rd_sumoperations"].ToString().Trim().Length > 0)
                    {
                        textColmn.SummaryColumnSettings = SetSummaryOperations(dr["rd_sumoperations"].ToString());
                    }
                    textColmn.IsReadOnly = true;
                    grid.Columns.Add(textColmn);

                    if (!String.IsNullOrEmpty(dr["rd_groupby"].ToString()) && dr["rd_groupby"].ToString().Equals("1"))
                    {
                        GroupbyColumnList.Add(dr["rd_column_name"].ToString());
                        // Group columns are hidden because their values appear in the group
                        // headers.
                        textColmn.Visibility = Visibility.Collapsed; // To Hide the group by Column
                    }

                    if (!string.IsNullOrEmpty(dr["rd_total"].ToString()) && dr["rd_total"].ToString().Equals("1"))
                    {
                        SumColumnList.Add(dr["rd_column_name"].ToString());
                    }

                    // The first chart-allowed visible column turns charting on and forces full-row
                    // selection.
                    if (!ChartEnabled && !string.IsNullOrEmpty(dr["rd_chart_allowed"].ToString()) && dr["rd_chart_allowed"].ToString().Equals("1"))
                    {
                        ChartEnabled = true;
                        if (!EnableFullRowSelection)
                        {
                            EnableFullRowSelection = true;
                        }
                    }
                }


                // Parameter specs are taken from every column row, visible or not.
                if (!string.IsNullOrEmpty(dr["rd_Paramater"].ToString()))
                {
                    ReportParamater rp = new ReportParamater();
                    rp.ColumnCaption = dr["langstring"].ToString();
                    rp.ColumnName = dr["rd_column_name"].ToString();
                    rp.ParamaterName = dr["rd_Paramater"].ToString();
                    ReportParamaterData.Add(rp);
                }

                // The cast needs a boolean value in rd_lov_allowed; any other non-empty type
                // throws out of the method.
                if (!String.IsNullOrEmpty(dr["rd_lov_allowed"].ToString()) && (Boolean)dr["rd_lov_allowed"])
                {
                    LovFilterData lf = new LovFilterData();
                    lf.ColumnCaption = dr["langstring"].ToString();
                    lf.ColumnValue = "";
                    lf.LovName = dr["rd_lovname"].ToString();
                    lf.FieldType = dr["rd_column_type"].ToString();
                    lf.ColumnName = dr["rd_column_name"].ToString();
                    lf.ReturnColumnName = dr["rd_lovreturn_column"].ToString();
                    lf.ConditionString = "";
                    lf.ReturnColumnValue = dr["rd_lovreturnvalue"].ToString();
                    lf.IsMandatory = Int32.Parse(dr["rd_islovmandatory"].ToString());
                    lf.lovMultiselect = Int32.Parse(dr["rd_lovMultiselect"].ToString());
                    lf.LovOrder = Int32.Parse(dr["rd_lov_order"].ToString());
                    // FilterType defaults to "FILTER"; the LOV dialog opens only when at least one
                    // entry is "LOV".
                    lf.FilterType = !string.IsNullOrEmpty(dr["rd_lovfiltertype"].ToString()) ? dr["rd_lovfiltertype"].ToString() : "FILTER";
                    lf.EmailColumnName = string.IsNullOrEmpty(dr["rd_lovmailcolumn"].ToString()) ? "" : dr["rd_lovmailcolumn"].ToString();
                    lf.EmailValue = "";
                    lf.ParamaterName = dr["rd_Paramater"].ToString();
                    LovFilterData.Add(lf);

                }

                // Assigns the same instance on every row, so from here on LOVParams and
                // LovFilterData are one collection.
                LOVParams = LovFilterData;

                // rh_date_filter_column may list several columns; each matching visible or hidden
                // column row adds a date entry, but only the first entry is used when conditions
                // are built.
                string[] mergedColumns = DateFilterColumn.Split(',');

                foreach (string dtc in mergedColumns)
                {
                    if (!string.IsNullOrEmpty(DateFilters) && DateFilters.Length > 0
                        && dtc.Equals(dr["rd_column_name"].ToString()))
                    {
                        LovFilterData lf = new LovFilterData();
                        lf.ColumnCaption = dr["langstring"].ToString();
                        lf.ColumnValue = "";
                        lf.LovName = "";
                        lf.FieldType = dr["rd_column_type"].ToString();
                        lf.ColumnName = dr["rd_column_name"].ToString();
                        lf.ReturnColumnName = dtc;
                        lf.ConditionString = "";
                        lf.FilterType = DateFilters;
                        // Date filters are mandatory for procedure reports, or when the column's
                        // LOV mandatory flag is 1.
                        lf.IsMandatory = IsProcedure == true ? 1 : 0;
                        int rd_islovmandatory = Int32.Parse(dr["rd_islovmandatory"].ToString());
                        if (rd_islovmandatory == 1)
                        {
                            lf.IsMandatory = 1;
                        }
                        DateFilterData.Add(lf);
                        continue;

                    }
                }
            }

            // Rebuilt from a sorted select so group nesting follows rd_groupby_Order rather than
            // row order, keeping only visible columns.
            GroupbyColumnList.Clear();
            DataRow[] rowsorder = dt.Select("rd_groupby=1", "rd_groupby_Order", DataViewRowState.CurrentRows);
            foreach (DataRow rw in rowsorder)
            {
                if (!string.IsNullOrEmpty(rw["column_isvisible"].ToString()) && rw["column_isvisible"].ToString().Equals("1"))
                {
                    GroupbyColumnList.Add(rw["rd_column_name"].ToString());
                }
            }
            // row order identification column
            if (GroupbyColumnList != null && GroupbyColumnList.Count > 0)
            {
                // A hidden, zero-width column bound to FieldOrder, added after all other columns
                // and only when grouping is on.
                ExtendedGrid.ExtendedColumn.ExtendedDataGridTextColumn textColmn = new ExtendedGrid.ExtendedColumn.ExtendedDataGridTextColumn();
                textColmn.Header = "";

                textColmn.Binding = (new Binding("FieldOrder"));
                textColmn.Width = new DataGridLength(0);
                textColmn.Visibility = Visibility.Collapsed;
                textColmn.IsReadOnly = true;
                grid.Columns.Add(textColmn);
            }
            CommonUtil.writeLogTime("report structure created");
        }

        void LinkKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                DataGridCell dataGridCell = sender as DataGridCell;
                ExtendedGrid.ExtendedColumn.ExtendedDataGridTextColumn dgtc = dataGridCell.Column as ExtendedGrid.ExtendedColumn.ExtendedDataGridTextColumn;
                // The row is found through its index; an item not found gives -1, which GetRow
                // treats as row 0.
                DataGridRow row = GetRow(GetRowIndex(dataGridCell));
                List<KeyValues> Controls1 = new List<KeyValues>();
                if (row != null)
                {
                    DataRowView dr = row.Item as DataRowView;
                    if (dr != null)
                    {
                        Controls1.Add(new KeyValues(dgtc.HyperLink, "Link"));
                        string[] SourceColumn = dgtc.LinkParamColumn.Split(',');
                        string[] DestinColumn = dgtc.LinkParamName.Split(',');
                        for (int i = 0; i < SourceColumn.Length; i++)
                        {
                            Controls1.Add(new KeyValues((dr[SourceColumn[i]]).ToString(),
                                DestinColumn[i].ToString()));
                        }
                        RaiseMyEvent(Controls1, null);
                    }
                }
                // Set even when no row was found, so Enter never moves to the next row in a link
                // cell.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same link collection as LinkKeyDown, wired to the cell's double-click event.
        /// </summary>
        void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataGridCell dataGridCell = sender as DataGridCell;
            ExtendedGrid.ExtendedColumn.ExtendedDataGridTextColumn dgtc = dataGridCell.Column as ExtendedGrid.ExtendedColumn.ExtendedDataGridTextColumn;
            DataGridRow row = GetRow(GetRowIndex(dataGridCell));
            List<KeyValues> Controls1 = new List<KeyValues>();
            if (row != null)
            {
                DataRowView dr = row.Item as DataRowView;
                if (dr != null)
                {
                    Controls1.Add(new KeyValues(dgtc.HyperLink, "Link"));
                    string[] SourceColumn = dgtc.LinkParamColumn.Split(',');
                    string[] DestinColumn = dgtc.LinkParamName.Split(',');
                    for (int i = 0; i < SourceColumn.Length; i++)
                    {
                        Controls1.Add(new KeyValues((dr[SourceColumn[i]]).ToString(),
                            DestinColumn[i].ToString()));
                    }
                    RaiseMyEvent(Controls1, null);
                }
            }
        }

        #endregion

        #region Bubbling Event

        public delegate void OpenLinkWindowEventHandler(object sender, RoutedEventArgs e);

        public event OpenLinkWindowEventHandler OpenLinkWindowEvent;

        /// <summary>
        /// Raised with the link parameter list as sender; the event arguments passed here are
        /// always null.
        /// </summary>
        public void RaiseMyEvent(object sender, RoutedEventArgs e)
        {
            if (OpenLinkWindowEvent != null)
            {
                OpenLinkWindowEvent(sender, e);
            }
        }


        public delegate void RowSelectionChangedEventHandler(object sender, RoutedEventArgs e);

        public event RowSelectionChangedEventHandler RowSelectionChangedEvent;

        /// <summary>
        /// Sender is ChartInfo in chart mode, or the selected grid item otherwise.
        /// </summary>
        public void RaiseRowSelectionChangedEvent(object sender, RoutedEventArgs e)
        {
            if (RowSelectionChangedEvent != null)
            {
                RowSelectionChangedEvent(sender, e);
            }
        }

        public delegate void AuotMailChangedEventHandler(string title);

        public event AuotMailChangedEventHandler AutoMailChangedEvent;

        /// <summary>
        /// Receives the report id as text when the auto-mail image is used; what happens next is up
        /// to the listener.
        /// </summary>
        public void RaiseAutoMailChangedEvent(string title)
        {
            if (AutoMailChangedEvent != null)
            {
                AutoMailChangedEvent(title);
            }
        }

        public delegate void ChangeReportTitleEventHandler(string title);

        public event ChangeReportTitleEventHandler ChangeReportTitleEvent;

        /// <summary>
        /// Raised by the ReportTitle setter, only when the control is inside a window.
        /// </summary>
        public void RaiseTitleChangeEvent(string title)
        {
            if (ChangeReportTitleEvent != null)
            {
                ChangeReportTitleEvent(title);
            }
        }

        public delegate void ReportCloseEventHandler(string title);

        public event ReportCloseEventHandler ChangeReportCloseEvent;

        /// <summary>
        /// Raised with an empty string when a filter dialog is closed instead of confirmed.
        /// </summary>
        public void RaiseReportCloseEvent(string title)
        {
            if (ChangeReportCloseEvent != null)
            {
                ChangeReportCloseEvent(title);
            }
        }
        #endregion

        /// <summary>
        /// Turns a comma list of operation names into grid summary operands. Names are matched
        /// exactly and untrimmed, unknown names are ignored: "Sum, Avg" adds only Sum, since " Avg"
        /// matches no case.
        /// </summary>
        private ExtendedGrid.Classes.SummaryColumnSettings SetSummaryOperations(string operations)
        {
            ExtendedGrid.Classes.SummaryColumnSettings obj = new ExtendedGrid.Classes.SummaryColumnSettings();
            string[] Op = operations.Split(',');
            obj.SummaryOperands.Clear();
            for (int i = 0; i < Op.Length; i++)
            {
                switch (Op[i])
                {
                    case ("Sum"):
                        obj.SummaryOperands.Add(new ExtendedGrid.Classes.SumSummaryOperands());
                        break;
                    case ("Avg"):
                        obj.SummaryOperands.Add(new ExtendedGrid.Classes.AverageSummaryOperands());
                        break;
                    case ("Count"):
                        obj.SummaryOperands.Add(new ExtendedGrid.Classes.CountSummaryOperands());
                        break;
                    case ("Min"):
                        obj.SummaryOperands.Add(new ExtendedGrid.Classes.MinimumSummaryOperands());
                        break;
                    case ("Max"):
                        obj.SummaryOperands.Add(new ExtendedGrid.Classes.MaximumSummaryOperands());
                        break;
                    case ("Smallest"):
                        obj.SummaryOperands.Add(new ExtendedGrid.Classes.SmallestSummaryOperands());
                        break;
                    case ("Largest"):
                        obj.SummaryOperands.Add(new ExtendedGrid.Classes.LargestSummaryOperands());
                        break;
                }
            }
            return obj;
        }




        /// <summary>
        /// Switches the auto-filter on every column; each column is cast to the extended column
        /// type, which is the type all columns here are created with.
        /// </summary>
        private void EnableAutoFilter(bool res)
        {
            foreach (ExtendedGrid.ExtendedColumn.ExtendedDataGridTextColumn ca in grid.Columns)
            {
                ca.AllowAutoFilter = res;
            }
        }


        #region Control Event

        /// <summary>
        /// The clicked control's Name is the action key, so control names must equal DoAction's
        /// case labels.
        /// </summary>
        private void btnAction_Click(object sender, RoutedEventArgs e)
        {
            Control br = (Control)sender;
            if (br != null)
            {
                DoAction(br.Name);
            }
        }

        /// <summary>
        /// Same dispatch for toolbar images, keyed by the image's Name.
        /// </summary>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Image image = sender as Image;
            if (image == null)
                return;
            else
            {
                DoAction(image.Name);
            }
        }

        /// <summary>
        /// Runs one toolbar action chosen by control name. Filter cases build condition and
        /// conditionstring and call LoadReportData; export cases write into an Export folder one
        /// level above the current directory; mail cases build recipients from LovMail plus each
        /// filter's EmailValue. Unknown names do nothing.
        /// </summary>
        void DoAction(string director)
        {
            string condition = "";
            string conditionstring = "";
            string exportpath = System.IO.Path.Combine(Environment.CurrentDirectory, "../Export");

            switch (director)
            {
                case "btnRefresh":
                    // Reruns the last query without reopening the dialogs and without the progress
                    // window; procedure reports reuse the last argument list.
                    if (!String.IsNullOrEmpty(FinalQuery) && FinalQuery.Length > 0)
                    {
                        LoadData1(FinalQuery);
                    }
                    break;

                case "BtnAutoMail":
                    int rptid = ReportId;
                    RaiseAutoMailChangedEvent(rptid.ToString());
                    break;
                // Unattended mail: recipients are LovMail followed by each filter's EmailValue,
                // comma-joined, so LovMail "a" with filters giving "b" and "c" yields "a,b,c". The
                // selected values of those filters are listed in the final text passed to
                // MailUtil.SendMail.
                case "AutoMail":
                    string toaddress = "";
                    if (!string.IsNullOrEmpty(LovMail))
                    {
                        toaddress = LovMail + ",";
                    }
                    string filternames = "";
                    foreach (LovFilterData lfd in LovFilterData)
                    {
                        if (lfd.EmailValue != "")
                        {
                            toaddress = toaddress + lfd.EmailValue + ",";
                            filternames = filternames + lfd.ColumnValue + ",";
                        }
                    }
                    toaddress = toaddress.TrimEnd(',');
                    filternames = filternames.TrimEnd(',');
                    if (!Directory.Exists(exportpath))
                    {
                        Directory.CreateDirectory(exportpath);
                    }
                    Random rand = new Random();
                    // File name is the title with spaces, slashes and backslashes turned into
                    // underscores, a ddMMyyyyHHmmss timestamp and a random number from 0 to 999,
                    // so repeated mails do not overwrite each other.
                    string fileName = ReportTitle.Replace(' ', '_').Replace('/', '_').Replace('\\', '_')
                        + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + "_" + rand.Next(1000) + ".pdf";
                    exportpath = exportpath + "\\" + fileName;
                    try
                    {

                        // The PDF is written first; the texts and settings are read afterwards.
                        PrintDGV.Print_DataGridView(grid, ColProps, ReportTitle, FilterConditions, grid.RowSummariesTable, "", false, true, 0, 0, 1, false, "", null, "P", exportpath, 1, null, "A4");
                        // Texts are looked up in options by report id: flag 'C' and flag 'S' give
                        // the two texts, and the VSTmail option gives a signature appended to the
                        // 'C' text.
                        string msgs = new DatabaseUtil().GetValue("select optdesc from options where optname='" + this.ReportId + "' and IsStockAffect='C'", "", false).ToString();
                        string msgss = new DatabaseUtil().GetValue("select optdesc from options where optname='" + this.ReportId + "' and IsStockAffect='S'", "", false).ToString();

                        string signatr = new DatabaseUtil().GetValue("select optdesc from options where optname='VSTmail'", "", false).ToString();
                        if (msgs != "")
                        {

                            // Placeholders <<DateCondition>> and <<CompanyName>> and one
                            // <<ReturnColumnValue>> per filter are replaced by the date text,
                            // company name and each filter's selected value.
                            msgs = msgs.Replace("<<DateCondition>>", DateConditionString);
                            msgs = msgs.Replace("<<CompanyName>>", GlobalVariables.CompanyName);
                            foreach (LovFilterData lfd in LovFilterData)
                            {
                                msgs = msgs.Replace("<<" + lfd.ReturnColumnValue + ">>", lfd.ColumnValue);
                            }
                        }
                        else
                        {
                            // Without a stored text the title is followed directly by the company
                            // name, with no separator.
                            msgs = ReportTitle + GlobalVariables.CompanyName;
                        }


                        if (msgss != "")
                        {

                            msgss = msgss.Replace("<<DateCondition>>", DateConditionString);
                            msgss = msgss.Replace("<<CompanyName>>", GlobalVariables.CompanyName);
                            foreach (LovFilterData lfd in LovFilterData)
                            {
                                msgss = msgss.Replace("<<" + lfd.ReturnColumnValue + ">>", lfd.ColumnValue);
                            }
                        }
                        else
                        {
                            msgss = ReportTitle + GlobalVariables.CompanyName;
                        }

                        // The MailSetting value for this report and company is read as an integer
                        // and passed as the first argument; with no setting it is 0.
                        int Oulookoverinternet = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select MAS_FromMailId from MailSetting where MAS_MenuID='" + ReportId + "' and MAS_companyid='" + GlobalVariables.companyCode + "' ", "0", false).ToString());

                        List<KeyValues> filenames = new List<KeyValues>();
                        filenames.Add(new KeyValues(fileName, exportpath));
                        MailUtil.SendMail(Oulookoverinternet,
                            toaddress,
                            msgss,
                            msgs + signatr, filenames,
                            "Report ID :" + ReportId + "  " + filternames, GlobalVariables.companyCode);

                    }
                    catch (Exception ex)
                    {

                        CommonUtil.WriteErrorLog(ex);
                        AppMessages.DisplayMessage("Error", "Error", ex.Message);
                    }
                    break;
                // Interactive mail: builds the same recipient list, creates attachments in the
                // formats configured for this report, then opens MailComposer modally.
                case "btnSendMail":
                    string toaddress1 = "";
                    if (!string.IsNullOrEmpty(LovMail))
                    {
                        toaddress1 = LovMail + ",";
                    }
                    foreach (LovFilterData lfd in LovFilterData)
                    {
                        if (lfd.EmailValue != "")
                        {
                            toaddress1 = toaddress1 + lfd.EmailValue + ",";
                        }
                    }
                    toaddress1 = toaddress1.TrimEnd(',');



                    // Format text defaults to "PDF" when no setting row exists.
                    string FileFormat = new DatabaseUtil().GetValue("Select  MAS_FileFormat from MailSetting where  MAS_MenuID='" + ReportId + "' and MAS_companyid='" + GlobalVariables.companyCode + "'", "PDF", false).ToString();

                    if (!Directory.Exists(exportpath))
                    {
                        Directory.CreateDirectory(exportpath);
                    }
                    try
                    {
                        List<KeyValues> filenames = new List<KeyValues>();
                        // Each format is tested with Contains, so "PDF,Excel" yields two
                        // attachments and "All" yields three; an empty setting yields a PDF.
                        if (string.IsNullOrEmpty(FileFormat) || FileFormat.Contains("PDF") || FileFormat.Contains("All"))
                        {
                            string pdffileName = exportpath + "\\" + ReportTitle.Replace(' ', '_').Replace('/', '_').Replace('\\', '_') + ".pdf";
                            PrintDGV.Print_DataGridView(grid, ColProps, ReportTitle, FilterConditions, grid.RowSummariesTable, "", false, true, 0, 0, 1, false, "", null, "P", pdffileName, 1, null, "A4");
                            // The attachment name replaces only spaces and slashes, while the file
                            // path also replaces backslashes.
                            filenames.Add(new KeyValues(ReportTitle.Replace(' ', '_').Replace('/', '_') + ".pdf", pdffileName));
                        }
                        if (FileFormat.Contains("Excel") || FileFormat.Contains("All"))
                        {
                            string exlfileName = exportpath + "\\" + ReportTitle.Replace(' ', '_').Replace('/', '_').Replace('\\', '_') + ".xls";
                            List<KeyValuePair> kp = new List<KeyValuePair>();
                            if (OpeningClosingValue != null && OpeningClosingValue.Tables.Count > 0)
                            {
                                kp.Add(new KeyValuePair("Opening", OpeningClosingValue.Tables[0]));
                                kp.Add(new KeyValuePair("Closing", OpeningClosingValue.Tables[1]));
                            }
                            kp.Add(new KeyValuePair("Footer", grid.RowSummariesTable));
                            // The subtitle is overwritten with the current filter text before
                            // export.
                            this.ReportSubTitle = FilterConditions;
                            bool exlgroup = true;
                            // These listed ids export without grouping.
                            if (this.ReportId == 6101 || this.ReportId == 6102 || this.ReportId == 6103 || this.ReportId == 6104 || this.ReportId == 6105 || this.ReportId == 6106 || this.ReportId == 6107)
                            {
                                exlgroup = false;
                            }
                            ExportUtil.ExportToExcel(grid, ReportTitle, ReportTitle, this.ReportSubTitle, false, kp, exlgroup,
                                exportpath, ReportTitle.Replace(' ', '_').Replace('/', '_') + ".xls");
                            filenames.Add(new KeyValues(ReportTitle.Replace(' ', '_').Replace('/', '_') + ".xls", exlfileName));
                        }
                        if (FileFormat.Contains("CSV") || FileFormat.Contains("All"))
                        {
                            string csvfileName = exportpath + "\\" + ReportTitle.Replace(' ', '_').Replace('/', '_').Replace('\\', '_') + ".csv";
                            grid.ExportToCsv("GARBEVAN", csvfileName, false);
                            filenames.Add(new KeyValues(ReportTitle.Replace(' ', '_').Replace('/', '_') + ".csv", csvfileName));
                        }

                        List<KeyValues> SummaryValue = new List<KeyValues>();
                        // Placeholder values go to the composer only when the report's auto-mail
                        // flag is set, and only for filters with an e-mail column; otherwise it
                        // gets null.
                        if (AutoMail == 1)
                        {
                            SummaryValue.Add(new KeyValues("<<DateCondition>>", this.DateConditionString));
                            SummaryValue.Add(new KeyValues("<<CompanyName>>", GlobalVariables.CompanyName));
                            foreach (LovFilterData lfd in LovFilterData)
                            {
                                if (!string.IsNullOrEmpty(lfd.EmailColumnName))
                                {
                                    SummaryValue.Add(new KeyValues("<<" + lfd.ReturnColumnValue + ">>", lfd.ColumnValue));
                                }
                            }
                        }
                        else
                        {
                            SummaryValue = null;
                        }
                        MailComposer objMail = new MailComposer(toaddress1, filenames, ReportId, SummaryValue);
                        objMail.ShowDialog();
                        objMail.Close();
                        objMail = null;
                    }
                    catch (Exception ex)
                    {
                        CommonUtil.WriteErrorLog(ex);
                        AppMessages.DisplayMessage("Error", "Error", ex.Message);
                    }
                    break;
                // Runs without dialogs using DateParams and LOVParams preset by the host. The
                // first date filter's type picks the operator: FROMTODATE gives BETWEEN the first
                // and second dates, ASONDATE gives <=, GREATERTHAN >, GREATERTHANEQUAL >=, and
                // anything else =. With ASONDATE and a first date X, DateCondition becomes the
                // column, " <= '", the converted X and a closing quote.
                case "QuickReport":
                    if (DateFilterData != null && DateFilterData.Count > 0 && DateParams != null && DateParams.Count > 0)
                    {

                        if (DateFilterData[0].FilterType.ToUpper().Equals("FROMTODATE"))
                        {
                            // FROMTODATE reads two DateParams entries; the SQL form uses converted
                            // dates and the display form the values as given.
                            DateCondition = DateFilterData[0].ColumnName + " BETWEEN '" + CommonUtil.GetDate(DateParams[0].Value.ToString()) + "' AND '" + CommonUtil.GetDate(DateParams[1].Value.ToString()) + "'";
                            DateConditionString = DateFilterData[0].ColumnCaption + " BETWEEN '" + DateParams[0].Value.ToString() + "' AND '" + DateParams[1].Value.ToString() + "'";

                            DateFilterData[0].FromDate = DateParams[0].Value.ToString();
                            DateFilterData[0].ToDate = DateParams[1].Value.ToString();
                        }

                        else if (DateFilterData[0].FilterType.ToUpper().Equals("ASONDATE"))
                        {
                            DateConditionString = DateFilterData[0].ColumnCaption + " <= '" + DateParams[0].Value.ToString() + "'";
                            DateCondition = DateFilterData[0].ColumnName + " <= '" + CommonUtil.GetDate(DateParams[0].Value.ToString()) + "'";
                            DateFilterData[0].FromDate = DateParams[0].Value.ToString();
                        }

                        else if (DateFilterData[0].FilterType.ToUpper().Equals("GREATERTHAN"))
                        {
                            DateConditionString = DateFilterData[0].ColumnCaption + " > '" + DateParams[0].Value.ToString() + "'";
                            DateCondition = DateFilterData[0].ColumnName + " > '" + CommonUtil.GetDate(DateParams[0].Value.ToString()) + "'";
                            DateFilterData[0].FromDate = DateParams[0].Value.ToString();
                        }
                        else if (DateFilterData[0].FilterType.ToUpper().Equals("GREATERTHANEQUAL"))
                        {
                            DateConditionString = DateFilterData[0].ColumnCaption + " >= '" + DateParams[0].Value.ToString() + "'";
                            DateCondition = DateFilterData[0].ColumnName + " >= '" + CommonUtil.GetDate(DateParams[0].Value.ToString()) + "'";
                            DateFilterData[0].FromDate = DateParams[0].Value.ToString();
                        }
                        else
                        {
                            DateConditionString = DateFilterData[0].ColumnCaption + " = '" + DateParams[0].Value.ToString() + "'";
                            DateCondition = DateFilterData[0].ColumnName + " = '" + CommonUtil.GetDate(DateParams[0].Value.ToString()) + "'";
                            DateFilterData[0].FromDate = DateParams[0].Value.ToString();
                        }

                    }

                    if (LOVParams != null && LOVParams.Count > 0)
                    {
                        // The private filter list is replaced by the host-supplied collection, so
                        // later mail cases read the host's entries.
                        LovFilterData = LOVParams;
                        int count = 0;
                        StringBuilder sb = new StringBuilder();
                        StringBuilder sbDisplay = new StringBuilder();

                        foreach (LovFilterData lfd in LovFilterData)
                        {
                            // Filters with a parameter name feed ReportParams rather than the
                            // where clause: their selected condition, or the default after the bar
                            // when nothing was selected.
                            if (lfd.ParamaterName != "")
                            {
                                string[] param = lfd.ParamaterName.Split('|');
                                if (lfd.ConditionString != "")
                                {
                                    ReportParams.Add(new KeyValuePair(param[0], lfd.ConditionString));
                                    // Display text for parameter filters is appended with no " and
                                    // " separator.
                                    sbDisplay.Append(lfd.ConditionStringToDisplay);
                                }
                                else
                                {
                                    ReportParams.Add(new KeyValuePair(param[0], param[1]));
                                }
                            }
                            else
                            {

                                // Other filters are joined with " and " in both the SQL and
                                // display strings; count counts only these, so the first one has
                                // no leading joiner.
                                if (!string.IsNullOrEmpty(lfd.ConditionString) && lfd.ConditionString.Length > 0)
                                {
                                    if (count != 0)
                                    {
                                        sb.Append(" and ");
                                        sbDisplay.Append(" and ");
                                    }
                                    sb.Append(lfd.ConditionString);
                                    sbDisplay.Append(lfd.ConditionStringToDisplay);
                                    count++;
                                }
                            }
                        }
                        condition = sb.ToString();
                        conditionstring = sbDisplay.ToString();
                    }
                    // Set before the load so the progress window is up while LoadReportData runs
                    // synchronously; LoadData1 clears it.
                    IsDataGenerationInProgress = true;
                    LoadReportData(condition, conditionstring);
                    break;
                // Interactive path: the date dialog always opens, the LOV dialog only when an LOV
                // filter exists. Closing either dialog with the "WinClose" result raises
                // ChangeReportCloseEvent and loads nothing.
                case "btnLov":
                    ClsCommon.Windowsunload();
                    DateFilterWindow DateFilterCondition = new DateFilterWindow(DateFilterData);
                    DateFilterCondition.ShowDialog();
                    if (DateFilterCondition.FilterCondition == "WinClose")
                    {
                        RaiseReportCloseEvent("");
                        break;
                    }
                    else
                    {
                        // The dialog's condition replaces any previous date condition, even when
                        // there is no date filter.
                        this.DateCondition = DateFilterCondition.FilterCondition;
                        this.DateConditionString = DateFilterCondition.FilterConditionString;
                    }

                    DateFilterCondition = null;

                    if (LovFilterData.Where(x => x.FilterType == "LOV").Count() > 0)
                    {
                        LovFilterWindow FilterCondition = new LovFilterWindow(LovFilterData);
                        FilterCondition.ShowDialog();
                        if (FilterCondition.FilterConditions == "WinClose")
                        {
                            RaiseReportCloseEvent("");
                            break;
                        }
                        else
                        {
                            condition = FilterCondition.FilterConditions;
                            conditionstring = FilterCondition.FilterConditionstring;
                            // The dialog's parameter list replaces ReportParams as a whole.
                            this.ReportParams = FilterCondition.ReportParams;
                        }

                        FilterCondition = null;
                    }
                    IsDataGenerationInProgress = true;
                    LoadReportData(condition, conditionstring);
                    break;
                // Opens the conditions window on the filter list; no reload follows.
                case "btnCondition":
                    ConditionsFilterWindow LovFilterConditionwind = new ConditionsFilterWindow(this.LovFilterData);
                    LovFilterConditionwind.ShowDialog();
                    LovFilterConditionwind = null;
                    break;
                // After the modal settings dialog the metadata is re-read; any exception is
                // ignored.
                case "btnSetting":
                    try
                    {
                        Settings settings = new Settings(ReportId, this.colProp, MenuId, true, true, IsProcedure);
                        settings.ShowDialog();
                        ReSetReportColumns();
                        settings = null;
                    }
                    catch (Exception)
                    {

                    }
                    break;
                // Passes the current column layout from CollectionToDataSet to a Settings
                // instance, which is not shown as a dialog here.
                case "btnSave":
                    new Settings(ReportId, CollectionToDataSet());
                    break;
                case "btnDebug":
                    // Shows the last built query text.
                    QueryWindow Query = new QueryWindow(FinalQuery);
                    Query.ShowDialog();
                    Query = null;
                    break;
                case "btnExportCsv":
                    if (!Directory.Exists(exportpath))
                    {
                        Directory.CreateDirectory(exportpath);
                    }
                    // One file per title, so each CSV export overwrites the previous one.
                    exportpath = exportpath + "/" + ReportTitle.Replace(' ', '_').Replace('/', '_').Replace('\\', '_') + ".csv";
                    try
                    {
                        grid.ExportToCsv("GARBEVAN", exportpath, true);
                        AppMessages.DisplayMessage("Success", "Success", "Export Successfully");
                    }
                    catch (Exception ex)
                    {
                        CommonUtil.WriteErrorLog(ex);
                        AppMessages.DisplayMessage("Error", "Error", ex.Message);
                    }
                    break;
                // Lays the grid out at the printable area size with a five-unit offset and prints
                // it as a visual.
                case "btnExportPrint":
                    PrintDialog printDialog = new PrintDialog();
                    if (printDialog.ShowDialog() == true)
                    {
                        Size pageSize = new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight);
                        grid.Measure(pageSize);
                        grid.Arrange(new Rect(5, 5, pageSize.Width, pageSize.Height));
                        printDialog.PrintVisual(grid, ReportTitle);
                    }
                    break;
                case "btnPrint":
                    // The print window gets the filter text without dates and the date text
                    // separately.
                    new PrintOptionWindow(ColProps, grid, ReportTitle, grid.RowSummariesTable, FilterConditionsoutdt, ReportId, false, "", null, null, "", DateConditionString).ShowDialog();
                    break;
                case "btnExportXML":
                    // XML export uses the report id, the named parameters and the date filters.
                    ExportXMLUtil.GenerateXML(ReportId, ReportParams, DateFilterData);
                    break;
                case "btnExportExcel":
                    if (!Directory.Exists(exportpath))
                    {
                        Directory.CreateDirectory(exportpath);
                    }
                    exportpath = exportpath + "/" + ReportTitle.Replace(' ', '_').Replace('/', '_').Replace('\\', '_') + ".xls";
                    try
                    {
                        List<KeyValuePair> kp = new List<KeyValuePair>();
                        if (OpeningClosingValue != null && OpeningClosingValue.Tables.Count > 0)
                        {
                            kp.Add(new KeyValuePair("Opening", OpeningClosingValue.Tables[0]));
                            kp.Add(new KeyValuePair("Closing", OpeningClosingValue.Tables[1]));
                        }
                        kp.Add(new KeyValuePair("Footer", grid.RowSummariesTable));
                        this.ReportSubTitle = FilterConditions;
                        bool exlgroup = true;
                        if (this.ReportId == 6101 || this.ReportId == 6102 || this.ReportId == 6103 || this.ReportId == 6104 || this.ReportId == 6105 || this.ReportId == 6106 || this.ReportId == 6107)
                        {
                            exlgroup = false;
                        }
                        // When hosted in a window, it is passed to the export call.
                        Window window = Window.GetWindow(this);
                        if (window != null)
                        {
                            ExportUtil.ExportToExcel(grid, ReportTitle, ReportTitle, this.ReportSubTitle, true, kp, exlgroup, window, true);
                        }
                        else
                            ExportUtil.ExportToExcel(grid, ReportTitle, ReportTitle, this.ReportSubTitle, true, kp, exlgroup);
                        AppMessages.DisplayMessage("Success", "Success", "Export Successfully");
                    }
                    catch (Exception ex)
                    {
                        CommonUtil.WriteErrorLog(ex);
                        AppMessages.DisplayMessage("Error", "Error", ex.Message);
                    }
                    break;
                case "btnExportPdf":
                    if (!Directory.Exists(exportpath))
                    {
                        Directory.CreateDirectory(exportpath);
                    }
                    // One PDF per title, overwritten on each export.
                    exportpath = exportpath + "/" + ReportTitle.Replace(' ', '_').Replace('/', '_').Replace('\\', '_') + ".pdf";
                    try
                    {
                        PrintDGV.Print_DataGridView(grid, ColProps, ReportTitle, FilterConditionsoutdt, grid.RowSummariesTable, "", false, true, 0, 0, 1, false, "", null, "P", exportpath, 1, null, "A4", "", "", ReportId,DateConditionString);
                        // The displayed path has "bin\../" replaced, shortening it only when the
                        // current directory ends in a bin folder.
                        MessageBox.Show("PDF file created , you can find the file " +
                            exportpath.Replace("bin\\../", "\\"));
                        try
                        {
                            // The PDF is opened with the default handler; a failure to open is
                            // ignored.
                            System.Diagnostics.ProcessStartInfo processInfo = new System.Diagnostics.ProcessStartInfo(exportpath);
                            System.Diagnostics.Process.Start(processInfo);
                        }
                        catch
                        {

                        }
                    }
                    catch (Exception ex)
                    {
                        CommonUtil.WriteErrorLog(ex);
                        AppMessages.DisplayMessage("Error", "Error", ex.Message);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// To convert the Extended Window layout to dataSet
        /// </summary>
        /// <returns>Dataset</returns>
        DataSet CollectionToDataSet()
        {
            // Captures the grid layout as one row per column: the name is the binding path for
            // extended columns, else the header; column and LOV order are both DisplayIndex; width
            // is the actual rendered width; visibility, grouping, totals and print flags are
            // written as 0, LOV allowed as 1, and multilov is left empty.
            DataTable dt = new DataTable();
            dt.Columns.Add("reportid", typeof(int));
            dt.Columns.Add("columnname", typeof(string));
            dt.Columns.Add("columnorder", typeof(int));
            dt.Columns.Add("lovorder", typeof(int));
            dt.Columns.Add("lovallowed", typeof(int));
            dt.Columns.Add("columnwidth", typeof(double));
            dt.Columns.Add("ColumnVisible", typeof(int));
            dt.Columns.Add("groupby", typeof(int));
            dt.Columns.Add("grouptotal", typeof(int));
            dt.Columns.Add("grouporder", typeof(int));
            dt.Columns.Add("allowprint", typeof(int));
            dt.Columns.Add("sumoperation", typeof(string));
            dt.Columns.Add("multilov", typeof(string));

            int dtcindex = 0;
            foreach (DataGridColumn dc in grid.Columns)
            {
                string columnHeader = dc.Header.ToString();
                ExtendedGrid.ExtendedColumn.ExtendedDataGridTextColumn etc = dc as
                    ExtendedGrid.ExtendedColumn.ExtendedDataGridTextColumn;
                if (etc != null)
                {
                    if (etc.Binding is Binding)
                        columnHeader = ((etc.Binding) as Binding).Path.Path;
                }

                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
                dr[0] = this.ReportId;
                dr[1] = columnHeader;
                dr[2] = dc.DisplayIndex;
                dr[3] = dc.DisplayIndex;
                dr[4] = 1;
                dr[5] = dc.ActualWidth;
                dr[6] = 0;
                dr[7] = 0;
                dr[8] = 0;
                dr[9] = 0;
                dr[10] = 0;
                dr[11] = "";

                dtcindex++;
            }
            // The layout table is placed at index 1 behind an empty table, the same position as
            // the column rows in getReportProperty's result.
            return new DataSet { Tables = { new DataTable(), dt } };
        }

        /// <summary>
        /// Reads rows 0 to 6 of the grid's summary table in the fixed order Sum, Avg, Count, Min,
        /// Max, Smallest, Largest and lists the names whose cell for the column is non-empty.
        /// Non-empty rows 0 and 2 give "Sum,Count". The names match SetSummaryOperations, and the
        /// table must have at least seven rows.
        /// </summary>
        private string GetSummaryOperatiors(string columnName)
        {
            string result = "";
            object sum;
            sum = grid.RowSummariesTable.Rows[0][columnName];
            if (sum != null && !String.IsNullOrEmpty(sum.ToString()))
            {
                result = result + "Sum";
            }
            sum = grid.RowSummariesTable.Rows[1][columnName];
            if (sum != null && !String.IsNullOrEmpty(sum.ToString()))
            {
                result = result + (result.Length > 0 ? "," : "") + "Avg";
            }
            sum = grid.RowSummariesTable.Rows[2][columnName];
            if (sum != null && !String.IsNullOrEmpty(sum.ToString()))
            {
                result = result + (result.Length > 0 ? "," : "") + "Count";
            }
            sum = grid.RowSummariesTable.Rows[3][columnName];
            if (sum != null && !String.IsNullOrEmpty(sum.ToString()))
            {
                result = result + (result.Length > 0 ? "," : "") + "Min";
            }
            sum = grid.RowSummariesTable.Rows[4][columnName];
            if (sum != null && !String.IsNullOrEmpty(sum.ToString()))
            {
                result = result + (result.Length > 0 ? "," : "") + "Max";
            }
            sum = grid.RowSummariesTable.Rows[5][columnName];
            if (sum != null && !String.IsNullOrEmpty(sum.ToString()))
            {
                result = result + (result.Length > 0 ? "," : "") + "Smallest";
            }
            sum = grid.RowSummariesTable.Rows[6][columnName];
            if (sum != null && !String.IsNullOrEmpty(sum.ToString()))
            {
                result = result + (result.Length > 0 ? "," : "") + "Largest";
            }
            return result;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Exceptions thrown by listeners are discarded.
        /// </summary>
        void NotifyPropertyChanged(String info)
        {
            try
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(info));
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// True opens a new topmost progress window unless the report runs in the back end; false
        /// closes and forgets it.
        /// </summary>
        public bool IsDataGenerationInProgress
        {
            get { return isDataGenerationInProgress; }
            set
            {
                isDataGenerationInProgress = value;
                if (value)
                {
                    if (!BackEndReport)
                    {
                        pbwindow = new ProgressWindow();
                        pbwindow.Topmost = true;
                        // DoEvents before and after Show lets the window paint before the
                        // synchronous database work blocks the UI thread.
                        CommonUtil.DoEvents();
                        pbwindow.Show();
                        CommonUtil.DoEvents();
                    }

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

        private void pop_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        #region Datagridfunction

        /// <summary>
        /// Walks up visual parents recursively until a DataGrid is found; reaching the top of the
        /// tree throws.
        /// </summary>
        DataGrid GetDataGridFromChild(DependencyObject dataGridPart)
        {
            if (VisualTreeHelper.GetParent(dataGridPart) == null)
            {
                throw new NullReferenceException("Control is null.");
            }

            if (VisualTreeHelper.GetParent(dataGridPart) is DataGrid)
            {
                return (DataGrid)VisualTreeHelper.GetParent(dataGridPart);
            }
            return this.GetDataGridFromChild(VisualTreeHelper.GetParent(dataGridPart));
        }

        /// <summary>
        /// Reads the cell's non-public RowDataItem by reflection and returns its position in the
        /// grid items, or -1 when it is not there.
        /// </summary>
        int GetRowIndex(DataGridCell dataGridCell)
        {
            // Use reflection to get DataGridCell.RowDataItem property value.
            System.Reflection.PropertyInfo rowDataItemProperty = dataGridCell.GetType().GetProperty("RowDataItem", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

            DataGrid dataGrid = this.GetDataGridFromChild(dataGridCell);
            return dataGrid.Items.IndexOf(rowDataItemProperty.GetValue(dataGridCell, null));
        }

        /// <summary>
        /// Maps -1 to the first row; when virtualization has not created the row container, updates
        /// layout, scrolls the item into view and tries once more, so the result can still be null.
        /// </summary>
        DataGridRow GetRow(int index)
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

        #endregion

        private void btnDebug_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }

        private void btnExportPdf_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }

        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Opens the popup with the last view and print details filled in by SetReportColumns.
        /// </summary>
        private void BtnInfo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            popupinfo.IsOpen = true;
        }
    }
}
