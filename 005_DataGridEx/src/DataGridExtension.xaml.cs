/*
 * A WPF user control that loads a report definition by id, fetches the report rows from the
 * database and hands them to an inner grid, myGrid, for paging, filtering and selection. Setting
 * ReportId starts a background worker that reads the report header and column definitions; its
 * completion handler then either runs a stored procedure or builds SQL text from the header's
 * query, where-condition and order-by, and assigns the result to DataSource. Text boxes in the
 * column headers raise RefreshDataEvent, which filters RptSource in memory into a new DataSource.
 * The control is its own DataContext, so the page and record counters and the four paging commands
 * are read by the XAML, with changes raised through PropertyChanged. Row selection and the Enter
 * or Escape keys raise ExecuteMethod with the selected row item as sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using GarreDor.Common;

namespace DataGridEx
{
    /// <summary>
    /// Interaction logic for DataGridExtension.xaml
    /// </summary>
    public partial class DataGridExtension : UserControl, INotifyPropertyChanged
    {
        #region declaration

        /// <summary>
        /// Raised by NotifyPropertyChanged for the plain CLR properties (ShowCurrentPage,
        /// ShowTotalPage, ShowTotalRecord, IsDataGenerationInProgress), which are not dependency
        /// properties and so need this to reach their bindings.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Source of Report Grid View Datatable
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
          DependencyProperty.Register("RptSource", typeof(DataTable), typeof(DataGridExtension),
          new PropertyMetadata(new DataTable()));
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DataTable), typeof(DataGridExtension),
            new PropertyMetadata(new DataTable()));

        /// <summary>
        /// Holds one row per report column; setRefreshedData reads its rd_column_name values to
        /// shape the filtered table.
        /// </summary>
        public static readonly DependencyProperty ColumnProperty =
            DependencyProperty.Register("ReportColumnProperty", typeof(DataTable), typeof(DataGridExtension),
            new PropertyMetadata(new DataTable()));

        /// <summary>
        /// Default of 10 rows per page; the CLR setter also forwards the value to myGrid.
        /// </summary>
        public static readonly DependencyProperty PageSizeProperty =
            DependencyProperty.Register("PageSize", typeof(int), typeof(DataGridExtension),
            new PropertyMetadata(10));

        /// <summary>
        /// 0 until set; the CLR setter starts the whole report load.
        /// </summary>
        public static readonly DependencyProperty ReportIdProperty =
            DependencyProperty.Register("ReportId", typeof(int), typeof(DataGridExtension),
            new PropertyMetadata(0));

        public static readonly DependencyProperty RoleIdProperty =
            DependencyProperty.Register("RoleId", typeof(int), typeof(DataGridExtension),
            new PropertyMetadata(1));

        public static readonly DependencyProperty GridReadOnlyProperty =
            DependencyProperty.Register("GridReadOnly", typeof(bool), typeof(DataGridExtension),
            new PropertyMetadata(true));

        public static readonly DependencyProperty IsLovProperty =
            DependencyProperty.Register("IsLov", typeof(bool), typeof(DataGridExtension),
            new PropertyMetadata(false));

        /// <summary>
        /// The value is passed on to myGrid.SelectFirstRow by the CLR setter.
        /// </summary>
        public static readonly DependencyProperty SelectFirstRowProperty =
           DependencyProperty.Register("SelectFirstRow", typeof(int), typeof(DataGridExtension),
           new PropertyMetadata(0));

        /// <summary>
        /// Backing values for ShowCurrentPage and ShowTotalPage, which the paging methods compare
        /// to decide whether a move is possible.
        /// </summary>
        private int _curPage;
        private int _totPage;

        /// <summary>
        /// The default list in metadata is one object for all instances; the constructor gives each
        /// control its own list so parameters added to one control do not show up in another.
        /// </summary>
        public static readonly DependencyProperty ParamProperty =
            DependencyProperty.Register("ReportParams", typeof(List<GarreDor.Common.KeyValuePair>), typeof(DataGridExtension), new PropertyMetadata(new List<GarreDor.Common.KeyValuePair>()));

        /// <summary>
        /// Display index of the column header whose text box setFocusonFirstTextBox() selects and
        /// focuses.
        /// </summary>
        public static readonly DependencyProperty DefaultcolumnProperty =
           DependencyProperty.Register("Defaultcolumn", typeof(int),
           typeof(DataGridExtension), new PropertyMetadata(0));

        /// <summary>
        /// Copy of ReportId read inside the worker's DoWork, because a DependencyObject's GetValue
        /// may only be called on the thread that created it.
        /// </summary>
        int _reportId = 0;
        int _roleid = 1;
        /// <summary>
        /// Text in the form "selected/total"; "0/0" before any data is loaded.
        /// </summary>
        string _totalRecords = "0/0";
        /// <summary>
        /// Row count of the last table assigned to DataSource, used as the denominator of
        /// ShowTotalRecord.
        /// </summary>
        long totrec = 0;
        /// <summary>
        /// True when the header row's rh_isprocedure is 1, so the report comes from ReportProcedure
        /// rather than ReportQuery.
        /// </summary>
        bool IsProcedure
        {
            get;
            set;
        }
        /// <summary>
        /// Comma-separated procedure parameter names from rh_report_parameter, filled with values
        /// in the ReportId completion handler.
        /// </summary>
        string ReportProcedureParams
        {
            get;
            set;
        }        
        /// <summary>
        /// Procedure name, taken from the header row's "Query" column.
        /// </summary>
        string ReportProcedure
        {
            get;
            set;
        }
        /// <summary>
        /// These four come from the report header row; LoadReportData joins the query,
        /// where-condition and order-by into one statement, and Report_Name titles the Excel
        /// export.
        /// </summary>
        string ReportQuery = string.Empty;
        string ReportWhereCondition = string.Empty;
        string orderbyClause = string.Empty;
        string Report_Name = string.Empty;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridExtension"/> class.
        /// </summary>
        public DataGridExtension()
        {
            // Must run first, since every line after it reads controls declared in the XAML.
            InitializeComponent();
            // Lets the XAML bind to this control's counters, busy flag and paging commands
            // directly.
            DataContext = this;
            SetValue(ParamProperty, new List<GarreDor.Common.KeyValuePair>());

            // The inner grid raises this with the header text box that changed as sender.
            myGrid.RefreshDataEvent += setRefreshedData;
            SizeChanged += DataGridExtension_SizeChanged;
            // A configuration value of "0" hides the matching toolbar button; any other value
            // leaves it as declared in the XAML.
            if (GlobalVariables.GetConfiguration("ReportExcelExport").Equals("0"))
            {
                btnexcel.Visibility = Visibility.Collapsed;
            }
            if (GlobalVariables.GetConfiguration("ReportSetting").Equals("0"))
            {
                btnSetting.Visibility = Visibility.Collapsed;
            }
            if (GlobalVariables.GetConfiguration("ReportColumnsave").Equals("0"))
            {
                btnsave.Visibility = Visibility.Collapsed;
            }
            // Restores the saved full-text search choice; a stored "1" checks the box, and any
            // other value leaves it at its XAML state.
            string value = ClsCommon.GetSetting("Calleria", "ReportFilter", "MasterRptFullText", "0");
            if (value == "1")
                ChkFullsearch.IsChecked = true;
        }

        private void DataGridExtension_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Keeps the toolbar 10 units narrower than the control, e.g. an 800-wide control gets
            // a 790-wide toolbar.
            tbar.Width = e.NewSize.Width - 10;
        }





        #endregion

        #region Properties

        /// <summary>
        /// Result of getReportProperty: Tables[0] holds the report header row and Tables[1] the
        /// column definitions. It is written by the load worker and by ReSetReportColumns, and
        /// passed to the settings dialog.
        /// </summary>
        DataSet colProp;

        /// <summary>
        /// The sender's Name is the column key for both myGrid.queryParam and
        /// myGrid.columnDataTypes. Removing the key first keeps at most one filter per column, and
        /// empty or whitespace text just drops that column's filter. The remaining filters are
        /// joined with " and " into a DataTable.Select expression over RptSource, e.g. {name:"ab",
        /// qty:"5"} becomes "name like 'ab%' and qty = 5"; with no filters the expression is empty
        /// and Select returns every row.
        /// </summary>
        protected void setRefreshedData(object sender, RoutedEventArgs e)
        {
            TextBox myTextBox = (TextBox)sender;
            myGrid.queryParam.Remove(myTextBox.Name);
            if (!String.IsNullOrEmpty(myTextBox.Text) && !String.IsNullOrWhiteSpace(myTextBox.Text.Trim()))
            {
                myGrid.queryParam.Add(myTextBox.Name, myTextBox.Text);
            }

            System.Text.StringBuilder theQuery = new System.Text.StringBuilder();

            var j = 0;
            foreach (var item in myGrid.queryParam)
            {
                if (j != 0) theQuery.Append(" and ");

                theQuery.Append(getOpearator(item.Key, item.Value));
                j++;
            }

            var dt = new DataTable();

            var newDataRows = RptSource.Select(theQuery.ToString(), null);
            // The result table has only the columns listed in ReportColumnProperty, in that order
            // and all typed as string; ImportRow fills them by matching column names, so source
            // columns not in the list are dropped.
            foreach (DataRow dr in ReportColumnProperty.Rows)
            {
                dt.Columns.Add(dr["rd_column_name"].ToString());
            }
            foreach (DataRow row in newDataRows)
            {
                dt.ImportRow(row);
            }

            DataSource = dt;
        }

        /// <summary>
        /// Builds one filter clause from the column's type in myGrid.columnDataTypes. Text types
        /// use a prefix match, or a contains match when the full-text box is checked, and double
        /// single quotes, so "O'B" on name gives "name like 'O''B%'". Int values are parsed as
        /// long; dates compare as quoted text. Any other type yields an empty string.
        /// </summary>
        private String getOpearator(String field, String value)
        {
            var returnVal = String.Empty;


            var currentType = myGrid.columnDataTypes[field];

            switch (currentType)
            {
                case "varchar":
                case "char":
                    if (ChkFullsearch.IsChecked == true)
                        returnVal = field + " like '%" + value.Replace("'", "''") + "%'";
                    else
                        returnVal = field + " like '" + value.Replace("'", "''") + "%'";
                    break;
                case "int":
                    // Text that is not a whole number matches no row.
                    long number;
                    // E.g. "42" on qty gives "qty = 42", while "12a" gives "false".
                    returnVal = long.TryParse(value, out number) ? field + " = " + number : "false";
                    break;
                case "date":
                    returnVal = field + " ='" + value.Replace("'", "''") + "'";
                    break;
            }

            return returnVal;
        }

        /// <summary>
        /// Report Parameters 
        /// </summary>
        public List<GarreDor.Common.KeyValuePair> ReportParams
        {
            set
            {
                SetValue(ParamProperty, value);
            }
            get
            {
                return (List<GarreDor.Common.KeyValuePair>)GetValue(ParamProperty);
            }
        }

        /// <summary>
        /// Pagesize for the report
        /// </summary>
        [Bindable(true)]
        public int PageSize
        {
            get
            {
                return (int)GetValue(PageSizeProperty);
            }
            set
            {
                // Stored on the dependency property and pushed to myGrid, which does the actual
                // page slicing.
                SetValue(PageSizeProperty, value);
                myGrid.PageSize = value;
            }
        }

        /// <summary>
        /// Report ID
        /// </summary>
        [Bindable(true)]
        public int ReportId
        {
            get
            {
                return (int)GetValue(ReportIdProperty);
            }
            set
            {
                // Each assignment from code reloads the report from the database, even if the id
                // is unchanged.
                SetValue(ReportIdProperty, value);
                _reportId = value;
                // Shows the busy state; every path out of the completion handler sets it back to
                // false.
                IsDataGenerationInProgress = true;
                var bw = new BackgroundWorker();
                // Runs on a thread-pool thread, so it reads only the _reportId copy and the global
                // values and leaves all UI work to the completion handler.
                bw.DoWork += new
                DoWorkEventHandler((object sender, DoWorkEventArgs e) =>
                {
                    #region " getReportProperty "
                    CommonUtil.writeLogTime("start fetch report record start");
                    List<GarreDor.Common.KeyValuePair> param = new List<GarreDor.Common.KeyValuePair>();
                    param.Add(new GarreDor.Common.KeyValuePair("@reportid", _reportId));
                    param.Add(new GarreDor.Common.KeyValuePair("@roleid", GlobalVariables.roleId));
                    param.Add(new GarreDor.Common.KeyValuePair("@companyid", GlobalVariables.companyCode));
                    colProp = new DatabaseUtil().ExecuteDataSetProcedure("getReportProperty", param, false);
                    #endregion

                });
                // RunWorkerCompleted runs on the thread that started the worker, here the UI
                // thread, so dependency properties and the grid may be touched here.
                bw.RunWorkerCompleted += new
                RunWorkerCompletedEventHandler((object sender, RunWorkerCompletedEventArgs e) =>
                {
                    #region " Execute Procedure "
                    CommonUtil.writeLogTime("start fetch report record complete");
                    // Stops when the fetch threw, returned fewer than two tables or had no header
                    // row; only a thrown error is logged and shown. e.Error is tested first, so
                    // colProp is not read after a failed fetch.
                    if (e.Error != null || colProp.Tables.Count < 2 || colProp.Tables[0].Rows.Count == 0)
                    {
                        if (e.Error != null)
                        {
                            CommonUtil.WriteErrorLog(e.Error);
                            AppMessages.DisplayAlertMessage(e.Error.Message);
                        }
                        IsDataGenerationInProgress = false;
                        return;
                    }
                    // Column definitions go to myGrid before any data is assigned.
                    ReportColumnProperty = colProp.Tables[1];
                    ReportProcedure = colProp.Tables[0].Rows[0]["Query"].ToString();
                    IsProcedure = int.Parse(colProp.Tables[0].Rows[0]["rh_isprocedure"].ToString()) == 1 ? true : false;
                    ReportProcedureParams = colProp.Tables[0].Rows[0]["rh_report_parameter"].ToString();

                    ReportQuery = colProp.Tables[0].Rows[0]["rh_report_query"].ToString();
                    ReportWhereCondition = colProp.Tables[0].Rows[0]["rh_report_wherecond"].ToString();
                    orderbyClause = colProp.Tables[0].Rows[0]["rh_orderby"].ToString();
                    Report_Name = colProp.Tables[0].Rows[0]["rh_report_caption"].ToString();
                    #region " Populate Report "            
                    try
                    {
                        DataTable SelectedReportData = new DataTable();
                        if (IsProcedure)
                        {
                            List<GarreDor.Common.KeyValuePair> params2 = new List<GarreDor.Common.KeyValuePair>();
                            // Each listed name gets a value from the globals: @COMPANYCODE gets
                            // "0," plus the company code, @COMPANYID the code alone, @COMPANYCODES
                            // the multi-company list, @TRANYEAR the year, @REPORTID this report,
                            // @YESNO an empty string and any other name "0". Names are upper-cased
                            // but not trimmed, so "@CompanyId, @TranYear" makes the second name "
                            // @TRANYEAR", which falls to "0".
                            if (!String.IsNullOrEmpty(ReportProcedureParams) && ReportProcedureParams.Length > 0)
                            {
                                string[] reportProParams = ReportProcedureParams.Split(',');
                                for (int i = 0; i < reportProParams.Length; i++)
                                {
                                    if (reportProParams[i].ToUpper().Equals("@COMPANYCODE"))
                                    {
                                        params2.Add(new GarreDor.Common.KeyValuePair(reportProParams[i].ToString(), "0," + GlobalVariables.companyCode));
                                    }
                                    else if (reportProParams[i].ToUpper().Equals("@COMPANYID"))
                                    {
                                        params2.Add(new GarreDor.Common.KeyValuePair(reportProParams[i].ToString(), GlobalVariables.companyCode));
                                    }
                                    else if (reportProParams[i].ToUpper().Equals("@COMPANYCODES"))
                                    {
                                        params2.Add(new GarreDor.Common.KeyValuePair(reportProParams[i].ToString(), GlobalVariables.MulticompanyCodes));
                                    }
                                    else if (reportProParams[i].ToUpper().Equals("@TRANYEAR"))
                                    {
                                        params2.Add(new GarreDor.Common.KeyValuePair(reportProParams[i].ToString(), GlobalVariables.TranYear));
                                    }
                                    else if (reportProParams[i].ToUpper().Equals("@REPORTID"))
                                    {
                                        params2.Add(new GarreDor.Common.KeyValuePair(reportProParams[i].ToString(), ReportId));
                                    }
                                    else if (reportProParams[i].ToUpper().Equals("@YESNO"))
                                    {
                                        params2.Add(new GarreDor.Common.KeyValuePair(reportProParams[i].ToString(), ""));

                                    }

                                    else
                                    {
                                        params2.Add(new GarreDor.Common.KeyValuePair(reportProParams[i].ToString(), "0"));
                                    }
                                }
                            }


                            SelectedReportData = new DatabaseUtil().ExecuteProcedure(ReportProcedure, params2);
                        }
                        else
                        {

                            // The query path builds SQL text with no extra conditions.
                            SelectedReportData = new DatabaseUtil().ExecuteQuery(LoadReportData("", ""), false);

                        }

                        // The DataSource setter reads myGrid's page state before SourceProperties
                        // is given the new table, so the counters are read again after the try
                        // block.
                        DataSource = SelectedReportData;
                        myGrid.SourceProperties = SelectedReportData;
                    }
                    catch (Exception ex)
                    {
                        CommonUtil.WriteErrorLog(ex);
                        AppMessages.DisplayAlertMessage(ex.Message);
                    }

                    CommonUtil.writeLogTime("report populated");
                    #endregion

                    // Asks myGrid to select its first row once the report is populated.
                    SelectFirstRow = 0;
                    ShowCurrentPage = myGrid.CurPage;
                    ShowTotalPage = myGrid.TotPage.ToString();
                    IsDataGenerationInProgress = false;
                    #endregion
                });
                // Starts DoWork; the setter returns at once, before any data has arrived.
                bw.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Builds the report SQL as ReportQuery, then " where " plus the stored condition and any
        /// extra condition joined by " and ", then placeholder values, then " order by ". E.g.
        /// query "select * from t", condition "co in (&lt;&lt;COMPANYCODE&gt;&gt;)", order "name",
        /// multi-company mode and code 5 give "select * from t where co in (0,5) order by name".
        /// </summary>
        private string LoadReportData(string condition, string conditionstring)
        {
            string ExecQuery = ReportQuery;
            string whereStr = "";
            if (!String.IsNullOrEmpty(ReportWhereCondition) && ReportWhereCondition.Length > 0)
            {
                ExecQuery += " where " + ReportWhereCondition;

                ExecQuery += !String.IsNullOrEmpty(condition) && condition.Length > 0 ? " and " + condition : "";
                whereStr += !String.IsNullOrEmpty(conditionstring) && conditionstring.Length > 0 ? " and " + conditionstring : "";

            }
            else if (!String.IsNullOrEmpty(condition) && condition.Length > 0)
            {
                ExecQuery += " where " + condition;
                whereStr += conditionstring;
            }
            // ReportParams entries come before the global ones, so a caller's COMPANYCODE fills
            // the placeholder first and the global entry then finds nothing left to replace.
            List<GarreDor.Common.KeyValuePair> reportParams = new List<GarreDor.Common.KeyValuePair>(ReportParams);
            // In single-company mode the code is used alone; otherwise it is prefixed with "0,".
            if (GlobalVariables.BlnSinlgeInMultiCmpy)
            {
                reportParams.Add(new GarreDor.Common.KeyValuePair("COMPANYCODE", GlobalVariables.companyCode));
            }
            else { reportParams.Add(new GarreDor.Common.KeyValuePair("COMPANYCODE", "0," + GlobalVariables.companyCode)); }

            reportParams.Add(new GarreDor.Common.KeyValuePair("COMPANYID", GlobalVariables.companyCode));
            reportParams.Add(new GarreDor.Common.KeyValuePair("TRANYEAR", GlobalVariables.TranYear));
            reportParams.Add(new GarreDor.Common.KeyValuePair("COMPANYCODES", GlobalVariables.MulticompanyCodes));
            foreach (GarreDor.Common.KeyValuePair item in reportParams)
            {
                // Replace is case-sensitive, so a placeholder must match the parameter name's case
                // exactly, e.g. "<<TRANYEAR>>".
                ExecQuery = ExecQuery.Replace("<<" + item.Name.ToString() + ">>", item.Value.ToString());
                whereStr = whereStr.Replace(item.Name.ToString(), item.Value.ToString());
            }

            if (!String.IsNullOrEmpty(orderbyClause) && orderbyClause.Length > 0)
            {
                ExecQuery += " order by " + orderbyClause;
            }
            return ExecQuery;
        }
        /// <summary>
        /// Role ID of the logged in uer
        /// </summary>
        public int RoleId
        {
            get
            {
                return (int)GetValue(RoleIdProperty);
            }
            set
            {
                SetValue(RoleIdProperty, value);
                _roleid = value;

            }
        }

        /// <summary>
        /// Once the Report populated auto select the first row in 
        /// report which generated
        /// </summary>
        [Bindable(true)]
        public int SelectFirstRow
        {
            get
            {
                return (int)GetValue(SelectFirstRowProperty);
            }
            set
            {
                SetValue(SelectFirstRowProperty, value);
                // The value is also passed straight to myGrid on each assignment from code.
                myGrid.SelectFirstRow(value);
            }
        }

        /// <summary>
        /// Once the Report populated auto focus happen on the first 
        /// column in report which generated
        /// </summary>
        [Bindable(true)]
        public int DefaultCoulmn
        {
            get
            {
                return (int)GetValue(DefaultcolumnProperty);
            }
            set
            {
                // Only stored; setFocusonFirstTextBox() reads it when choosing the header to
                // focus.
                SetValue(DefaultcolumnProperty, value);
            }
        }

        /// <summary>
        /// Report ReadOnly
        /// </summary>
        [Bindable(true)]
        public bool GridReadOnly
        {
            get
            {
                return (bool)GetValue(GridReadOnlyProperty);
            }
            set
            {
                SetValue(GridReadOnlyProperty, value);
                // The inner grid applies the read-only state; the dependency property alone does
                // not.
                myGrid.SetGridReadonly = value;
            }
        }

        /// <summary>
        /// Report Columns 
        /// Generated using a data set which has the columns
        /// </summary>
        public DataTable ReportColumnProperty
        {
            get
            {
                return (DataTable)GetValue(ColumnProperty);
            }
            set
            {
                SetValue(ColumnProperty, value);
                // myGrid builds its columns from this table.
                myGrid.ColumnProperties = value;
            }
        }

        /// <summary>
        /// Report data which needs to be populated
        /// </summary>
        [Bindable(true)]
        public DataTable DataSource
        {
            get
            {
                return (DataTable)GetValue(DataSourceProperty);
            }
            set
            {
                // The page counters are read from myGrid's current state, and the record counter
                // resets to "0/total" until a row is selected, e.g. 250 rows give "0/250".
                SetValue(DataSourceProperty, value);
                ShowCurrentPage = myGrid.CurPage;
                ShowTotalPage = myGrid.TotPage.ToString();
                totrec = value.Rows.Count;
                ShowTotalRecord = "0/" + totrec;
            }
        }

        public int ShowCurrentPage
        {
            get
            {
                return _curPage;
            }
            set
            {
                _curPage = value;
                NotifyPropertyChanged("ShowCurrentPage");

            }
        }

        public string ShowTotalPage
        {
            get
            {
                // The getter adds the " Of " prefix, e.g. 7 reads as " Of 7", while the setter
                // expects a plain integer string, so the getter's text cannot be passed back to
                // the setter.
                return " Of " + _totPage.ToString();
            }
            set
            {
                _totPage = int.Parse(value);
                NotifyPropertyChanged("ShowTotalPage");
            }
        }

        public string ShowTotalRecord
        {
            get
            {
                return _totalRecords;
            }
            set
            {
                // Raising the change lets the bound record counter update after each selection.
                _totalRecords = value;
                NotifyPropertyChanged("ShowTotalRecord");

            }
        }

        protected void NotifyPropertyChanged(String prop)
        {
            // The handler is copied to a local so that a subscriber removed between the null test
            // and the call cannot cause a null call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(prop));
            }
        }

        #endregion

        #region "Navigation"

        /// <summary>
        /// Unfiltered rows that the header filters select from; setRefreshedData always starts from
        /// this table, not from DataSource, so filters never stack on earlier results.
        /// </summary>
        [Bindable(true)]
        public DataTable RptSource
        {
            get
            {
                return (DataTable)GetValue(SourceProperty);
            }
            set
            {
                SetValue(SourceProperty, value);
            }
        }

        private void MoveRecords(int page)
        {

            // myGrid returns the rows of the requested page; assigning them to DataSource re-reads
            // the current and total page from myGrid.
            DataSource = myGrid.ShowData(page);
        }

        private void moveFirst()
        {
            // Shows a message instead of reloading when already on page 1; _curPage itself is
            // updated by the DataSource setter after the move.
            if (_curPage == 1)
            {
                MessageBox.Show("You are already on First Page.");
                return;
            }

            MoveRecords(1);
        }

        private Boolean CanMoveFirst()
        {
            if (_curPage == 1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public System.Windows.Input.ICommand MoveFirst
        {
            // Each read returns a new RelayCommand pairing the move with its check.
            get { return new RelayCommand(moveFirst, CanMoveFirst); }
        }

        private void moveNext()
        {
            if (_curPage == _totPage)
            {
                MessageBox.Show("You are already on Last page, you can not go to next page of Last page.");
                return;
            }

            // _curPage is advanced before the call so the next page is requested, e.g. page 2 of 5
            // asks for page 3; the DataSource setter then overwrites it with myGrid's value.
            _curPage++;
            MoveRecords(_curPage);
        }

        private Boolean CanMoveNext()
        {
            // Compared for equality, so moving next is allowed whenever the current page is not
            // exactly the last one.
            if (_curPage == _totPage)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public System.Windows.Input.ICommand MoveNext
        {
            get { return new RelayCommand(moveNext, CanMoveNext); }
        }

        private void movePrevious()
        {
            if (_curPage == 1)
            {
                MessageBox.Show("You are already on First page, you can not go to previous of First page.");
                return;
            }

            // Decremented before the call so the previous page is requested, e.g. page 3 asks for
            // page 2.
            _curPage--;
            MoveRecords(_curPage);
        }

        private Boolean CanMovePrevious()
        {
            if (_curPage == 1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public System.Windows.Input.ICommand MovePrevious
        {
            get { return new RelayCommand(movePrevious, CanMovePrevious); }
        }

        private void moveLast()
        {
            if (_totPage == _curPage)
            {
                MessageBox.Show("You are already on Last Page.");
                return;
            }

            // Requests the page numbered _totPage, e.g. page 5 of 5.
            MoveRecords(_totPage);
        }

        private Boolean CanMoveLast()
        {
            if (_totPage == _curPage)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public System.Windows.Input.ICommand MoveLast
        {
            get { return new RelayCommand(moveLast, CanMoveLast); }
        }



        #endregion "Navigation"

        #region "SelectionChange"

        /// <summary>
        /// Updates the record counter and raises ExecuteMethod
        /// when a row is selected and the report is not a LOV.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void myGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // In a list-of-values grid selection changes are ignored here entirely.
            if (!IsLov)
            {
                int index = (sender as DataGrid).SelectedIndex;
                // Index -1 means no row is selected, such as after a reload, so the counter and
                // event are skipped.
                if (index != -1)
                {
                    // Shows the 1-based position, e.g. index 4 of 250 rows reads "5/250".
                    ShowTotalRecord = (((sender as DataGrid).SelectedIndex + 1)) + "/" + totrec;
                    OnExecuteMethod();
                }
            }
        }

        #endregion

        #region "ExecuteMethod"

        public event EventHandler ExecuteMethod;
        protected virtual void OnExecuteMethod()
        {
            EventHandler handler = ExecuteMethod;
            if (handler != null)
            {
                // Subscribers receive the selected row item as sender, not this control.
                handler(myGrid.SelectedItem, EventArgs.Empty);
            }
        }

        #endregion "ExecuteMethod"

        private bool isDataGenerationInProgress;
        public bool IsDataGenerationInProgress
        {
            set
            {
                // Bound busy flag, set true when a report load starts and false when it ends.
                isDataGenerationInProgress = value;
                NotifyPropertyChanged("IsDataGenerationInProgress");
            }
            get
            {
                return isDataGenerationInProgress;
            }
        }

        /// <summary>
        /// If True the report is a LOV and selection changes neither
        /// update the record counter nor raise ExecuteMethod
        /// </summary>
        public bool IsLov
        {
            get
            {
                return (bool)GetValue(IsLovProperty);
            }
            set
            {
                SetValue(IsLovProperty, value);

                // Raises the change also through PropertyChanged, because the XAML binds to this
                // control as DataContext.
                NotifyPropertyChanged("IsLov");
            }
        }

        #region " KeyDown Event "
        /// <summary>
        /// On Press of 'Enter' Key or 'Esc' on the Key Board
        /// OnExecuteMethod() is executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void myGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Unlike selection, these keys raise ExecuteMethod whether or not IsLov is set.
            if (e.Key == Key.Return || e.Key == Key.Escape)
            {
                OnExecuteMethod();
            }
        }

        #endregion

        #region Report Column width Setting


        void Image_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image llbl = sender as Image;
            if (llbl == null)
            {
                return;
            }
            // The window's Tag supplies an access flag for the settings dialog; an empty string
            // counts as "0".
            string AcessFlag = System.Windows.Window.GetWindow(this).Tag.ToString();
            if (String.IsNullOrEmpty(AcessFlag))
            {
                AcessFlag = "0";
            }
            // The dialog is modal, so the column definitions are reloaded only after it closes.
            Settings set = new Settings(ReportId, colProp, int.Parse(AcessFlag), false, true, false);
            set.ShowDialog();
            ReSetReportColumns();
        }

        /// <summary>
        /// Runs synchronously on the UI thread and refreshes only colProp and the column
        /// definitions; the report rows and header fields stay as loaded.
        /// </summary>
        private void ReSetReportColumns()
        {
            #region " getReportProperty "
            CommonUtil.writeLogTime("report structure fetch start");
            List<GarreDor.Common.KeyValuePair> param = new List<GarreDor.Common.KeyValuePair>();
            param.Add(new GarreDor.Common.KeyValuePair("@reportid", ReportId));
            param.Add(new GarreDor.Common.KeyValuePair("@roleid", GlobalVariables.roleId));
            param.Add(new GarreDor.Common.KeyValuePair("@companyid", GlobalVariables.companyCode));
            colProp = new DatabaseUtil().ExecuteDataSetProcedure("getReportProperty", param, false);
            ReportColumnProperty = colProp.Tables[1];
            #endregion
        }
        #endregion

        #region Focus

        public void setFocusonFirstTextBox()
        {
            // Uses the DefaultCoulmn value as the display index of the header to focus.
            setFocusonFirstTextBox(DefaultCoulmn, "", true);
        }

        /// <summary>
        /// Clears the text of every text box found inside every column header of myGrid.
        /// </summary>
        public void SelectAlltext(int columnindex = 0)
        {
            var c = this.GetVisualChildCollection<DataGridColumnHeader>(myGrid);
            List<TextBox> mylist2;
            foreach (var item in c)
            {
                mylist2 = this.GetVisualChildCollection<TextBox>(item);
                if (mylist2.Count > 0)
                {
                    foreach (var x2 in mylist2)
                    {
                        x2.Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first header whose DisplayIndex equals columnindex and contains a text box,
        /// then selects all text in its first text box and focuses it; headers at that index
        /// without text boxes are skipped.
        /// </summary>
        private void setFocusonFirstTextBox(int columnindex, String text, bool focusable)
        {
            var c = this.GetVisualChildCollection<DataGridColumnHeader>(myGrid);
            List<TextBox> mylist2;
            foreach (var item in c)
            {
                if (item.DisplayIndex == columnindex)
                {
                    mylist2 = this.GetVisualChildCollection<TextBox>(item);
                    if (mylist2.Count > 0)
                    {
                        foreach (var x2 in mylist2)
                        {
                            x2.SelectAll();
                            x2.Focus();
                            break;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Collects every visual of type T below parent, searching depth-first.
        /// </summary>
        public List<T> GetVisualChildCollection<T>(object parent) where T : Visual
        {
            List<T> visualCollection = new List<T>();

            GetVisualChildCollection(parent as DependencyObject, visualCollection);
            return visualCollection;
        }

        /// <summary>
        /// Does not look below a child that is already a T, so a T nested inside another T is not
        /// collected.
        /// </summary>
        private void GetVisualChildCollection<T>(DependencyObject parent, List<T> visualCollection) where T : Visual
        {

            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (child is T)
                {
                    visualCollection.Add(child as T);
                }
                else if (child != null)
                {
                    GetVisualChildCollection(child, visualCollection);
                }
            }
        }

        #endregion "Focus"

        private void btnRefersh_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clears all header filters, then puts focus on the default column's filter box.
            SelectAlltext();
            setFocusonFirstTextBox();
        }

        /// <summary>
        /// Writes each column's current width to report_dtl, keyed by the column's SortMemberPath
        /// and this report id. Any failure ends the loop with no message, leaving the columns
        /// before it already updated.
        /// </summary>
        private void btnsave_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                foreach (var item in myGrid.Columns)
                {
                    new DatabaseUtil().ExecuteStatement("Update report_dtl Set rd_column_width='"
                                                          + CommonUtil.ConvertToInt(item.Width.DisplayValue.ToString())
                                                          + "' where rd_column_name='" + (item.SortMemberPath ?? "").Replace("'", "''") + "' and rd_report_id='" + ReportId + "' ");
                }
                AppMessages.DisplayAlertMessage("Saved...");
            }
            catch { }
        }

        private void myGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Deferred to Render priority so the row's cells exist by the time GetCell looks for
            // them.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
            {
                AlterRow(e);
            }));
        }


        /// <summary>
        /// Rows whose "Status" column is "0" or "False" get a red first cell, and the whole grid's
        /// font is made bold. A missing Status column or any other error is swallowed and the row
        /// is left unstyled.
        /// </summary>
        private void AlterRow(DataGridRowEventArgs e)
        {
            try
            {
                var b = GetCell(myGrid, e.Row, 0);
                if (b == null)
                    return;
                DataRow s = (e.Row.Item as DataRowView).Row;
                if (s == null) { return; }
                if (s["Status"].ToString() == "0" || s["Status"].ToString() == "False")
                {
                    b.Foreground = Brushes.Red;
                    myGrid.FontWeight = FontWeights.Bold;
                }
            }
            catch { }
        }

        /// <summary>
        /// A virtualized row has no container until it is scrolled into view, so the lookup is
        /// retried once after scrolling; the result can still be null.
        /// </summary>
        public static DataGridRow GetRow(DataGrid grid, int index)
        {
            DataGridRow row = grid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
            if (row == null)
            {

                grid.ScrollIntoView(grid.Items[index]);
                row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        /// <summary>
        /// Returns the first T found depth-first, or the default (null) when none exists.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// Returns null when the row or its cells presenter is missing; a virtualized cell is
        /// scrolled into view and looked up a second time.
        /// </summary>
        public static DataGridCell GetCell(DataGrid host, DataGridRow row, int columnIndex)
        {
            if (row == null) return null;

            var presenter = GetVisualChild<DataGridCellsPresenter>(row);
            if (presenter == null) return null;

            // try to get the cell but it may possibly be virtualized
            var cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            if (cell == null)
            {
                // now try to bring into view and retrieve the cell
                host.ScrollIntoView(row, host.Columns[columnIndex]);
                cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            }
            return cell;
        }


        private void btnexcel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Report_Name titles the export; it stays empty until a report load has completed.
            ExportUtil.ExportToExcel(myGrid, Report_Name, Report_Name, "", true, null, true, this, true);
        }


        private void ChkFullsearch_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Turns on contains matching in the inner grid and saves the choice for the next
                // start; getOpearator reads the checkbox directly. Errors are swallowed.
                myGrid.FullTextSearch = true;
                
                ClsCommon.SaveSetting("Calleria", "ReportFilter", "MasterRptFullText", "1"); 
            }
            catch { }
        }

        private void ChkFullsearch_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Turns contains matching off again and saves "0"; errors are swallowed here as
                // well.
                myGrid.FullTextSearch = false;
                ClsCommon.SaveSetting("Calleria", "ReportFilter", "MasterRptFullText", "0"); 
            }
            catch { }
        }
    }
}
