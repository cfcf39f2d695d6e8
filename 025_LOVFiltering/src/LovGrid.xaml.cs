/*
 * Implements a WPF list-of-values lookup control: it reads a lookup definition by id through the
 * getLovQuery procedure, builds grid columns from it, runs the SQL it assembles, filters rows as
 * the user types into the column-header filter boxes, and hands the chosen row or rows to whoever
 * handles ExecuteMethod. Setting LovId runs LoadLovStructure, which fills the query, footer and
 * multi-select fields, then dm_DataFecthCompleted builds the columns and calls LoadLovData, which
 * calls GetQuery. Each header filter change arrives through dataGrid1_FilterChanged, which decides
 * whether LoadLovData re-runs SQL or applies a RowFilter to the cached dtLovData. When UniqueClm
 * is set, ticked rows collect in DtMulti and are passed on together. Enter, double-click and
 * Escape end the lookup through OnExecuteMethod, and ReSetWindowWidth sizes and places the host
 * window.
 */
using System;
using System.Linq;

namespace LOVFiltering
{
	/// <summary>
	/// Interaction logic for LovGrid.xaml
	/// </summary>
	public partial class LovGrid : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged
	{
		#region Variables

        #region Declarations

        /// <summary>
        /// Holds the column definitions: LoadLovStructure assigns table 1 of the structure to
        /// ColumnProperties, and dm.ColumnProp is the list that the column builder, the selection
        /// handler and CheckBox_Checked iterate.
        /// </summary>
        private DataModel dm = new DataModel();
        private DataModel dmfooter = new DataModel();
        /// <summary>
        /// Set to true once a header filter box has received focus; dataGrid1_AutoGeneratedColumns
        /// retries the focus step only while this is false.
        /// </summary>
        private bool FocusFixed = false;
        /// <summary>
        /// Set to 40 in the constructor only when VerticalId is 1; otherwise it keeps the default
        /// 0.
        /// </summary>
        private int rowLimit;
        /// <summary>
        /// 1 means Query holds a procedure call whose placeholders are substituted; 0 means it
        /// holds table select text that GetQuery wraps in "Select ... where ... order by".
        /// </summary>
        private int IsProcedure = 0;
        /// <summary>
        /// Becomes true after an arrow or page key has moved or armed the selection, and
        /// LoadLovData resets it to false. Space toggles a multi-select tick only while it is true,
        /// so after each load the first Down in multi-select mode only arms it.
        /// </summary>
        private bool downkey = false;
        /// <summary>
        /// Index in SummaryInfo of the BAT_EXPIRY column, recorded by FooterColumnSetting; AlterRow
        /// colours the cell at this index.
        /// </summary>
        private int ExpiryDateColumns = 0;
        /// <summary>
        /// Window placement code read from the position column: R, C, L or U, each handled in
        /// ReSetWindowWidth. Any other value leaves the window where it is.
        /// </summary>
        private string Lovposition = "R";
        /// <summary>
        /// Comma-separated "token~value" pairs that GetQuery substitutes into a procedure query,
        /// read from ProcDefaultValue.
        /// </summary>
        private string StrDefaultValue = "";
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Registered under the name LovId. The LovId CLR property further down has only a setter
        /// and calls LoadLovStructure directly, so it does not read or write this dependency
        /// property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SourceProperty =
            System.Windows.DependencyProperty.Register("LovId", typeof(string), typeof(LovGrid), new System.Windows.PropertyMetadata(""));

        /// <summary>
        /// Backs DefaultSearch. Text put here is written into the first filter box, and while it is
        /// non-empty the initial unfiltered load is skipped.
        /// </summary>
        public static readonly System.Windows.DependencyProperty LovParamProperty =
            System.Windows.DependencyProperty.Register("DefaultSearch", typeof(string), typeof(LovGrid), new System.Windows.PropertyMetadata(""));

        /// <summary>
        /// Keys are placeholder tokens and values are their replacements; GetQuery applies every
        /// pair to Query. For the Matrixbatch ids LoadLovStructure also reads the
        /// "&lt;&lt;PRODUCTCODE&gt;&gt;" key as a procedure parameter, so the dictionary must be
        /// filled before LovId is set.
        /// </summary>
        public static readonly System.Windows.DependencyProperty QueryParamProperty =
            System.Windows.DependencyProperty.Register("QueryParam", typeof(System.Collections.Generic.Dictionary<string, string>), typeof(LovGrid), new System.Windows.PropertyMetadata(new System.Collections.Generic.Dictionary<string, string>()));

        /// <summary>
        /// Only read inside LoadLovStructure: when it is true the unique column is taken from the
        /// definition, and that turns on the checkbox column and multi-select. It has to be set
        /// before LovId for this to take effect.
        /// </summary>
        public static readonly System.Windows.DependencyProperty MultiSearchProperty =
            System.Windows.DependencyProperty.Register("AllowMultiSearch", typeof(bool), typeof(LovGrid), new System.Windows.PropertyMetadata(false));

        /// <summary>
        /// Index of the header whose filter box gets focus, parsed with int.Parse, so any
        /// non-numeric value throws. Empty means column 0, or column 1 when the checkbox column
        /// sits at 0.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DefaultfocusProperty =
            System.Windows.DependencyProperty.Register("Defaultfocus", typeof(string), typeof(LovGrid), new System.Windows.PropertyMetadata(""));
        #endregion
        #region Properties

        #region dependecy Property
        public string DefaultSearch
        {
            get { return (string)GetValue(LovParamProperty); }
            set { SetValue(LovParamProperty, value); }
        }
        public string Defaultfocus
        {
            get { return (string)GetValue(DefaultfocusProperty); }
            set { SetValue(DefaultfocusProperty, value); }
        }
        public System.Collections.Generic.Dictionary<string, string> QueryParam
        {
            get { return (System.Collections.Generic.Dictionary<string, string>)GetValue(QueryParamProperty); }
            set { SetValue(QueryParamProperty, value); }
        }
        public bool AllowMultiSearch
        {
            get { return (bool)GetValue(MultiSearchProperty); }
            set { SetValue(MultiSearchProperty, value); }
        }
        #endregion

        #region Normal Property
        /// <summary>
        /// Caption/value pairs for the selected row's "F"-position columns.
        /// dataGrid1_SelectionChanged rebuilds it on every selection change when the footer is not
        /// in D mode.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<GarreDor.Common.KeyValues> LovDetailInfo { get; private set; }
        /// <summary>
        /// Rows ticked in multi-select mode, each keyed by the string form of its UniqueClm value.
        /// Every add site checks for an existing key first, so a key appears at most once.
        /// LoadLovStructure is the only place that clears it.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<KeyValuesDataView> DtMulti { get; private set; }
        private bool detailExits = false;
        /// <summary>
        /// dataGrid1_SelectionChanged sets it to true on every selection change, and the setter
        /// raises PropertyChanged so bindings refresh.
        /// </summary>
        public bool DetailExists
        {
            get { return detailExits; }
            set
            {
                detailExits = value;
                NotifyPropertyChanged("DetailExists");
            }
        }

        private System.Data.DataTable _lovData;
        /// <summary>
        /// Item source for the grid. LoadLovData assigns it the same table object as dtLovData, and
        /// the setter raises PropertyChanged so the binding picks up each new table.
        /// </summary>
        public System.Data.DataTable LovData
        {
            get
            {
                return _lovData;
            }
            set
            {
                _lovData = value;
                NotifyPropertyChanged("LovData");
            }
        }

        private System.Data.DataTable _FooterData;
        /// <summary>
        /// Result of the footer query for the selected row. It is filled only when FooterMode is D.
        /// </summary>
        public System.Data.DataTable FooterData
        {
            get
            {
                return _FooterData;
            }
            set
            {
                _FooterData = value;
                NotifyPropertyChanged("FooterData");
            }
        }

        private string _RowCount;
        public string RowCount
        {
            get
            {
                return _RowCount;
            }
            set
            {
                _RowCount = value;
                NotifyPropertyChanged("RowCount");
            }
        }

        private string _StrLastFilter;
        /// <summary>
        /// RowFilter expression that last matched at least one row. When a new in-memory filter
        /// matches nothing, LoadLovData puts this one back so the grid keeps its previous rows.
        /// </summary>
        public string StrLastFilter
        {
            get
            {
                return _StrLastFilter;
            }
            set
            {
                _StrLastFilter = value;
                NotifyPropertyChanged("StrLastFilter");
            }
        }

        private string _StrFilterMode;
        /// <summary>
        /// String filter mode taken from the definition and passed to dataGrid1.StringFilterMode;
        /// LoadLovStructure turns an empty value into "S".
        /// </summary>
        public string StrFilterMode
        {
            get
            {
                return _StrFilterMode;
            }
            set
            {
                _StrFilterMode = value;
                NotifyPropertyChanged("StrFilterMode");
            }
        }

        private int _TopShowRecord;
        /// <summary>
        /// Row cap from the definition. Above 0 it forces every load to go back to SQL with "Top
        /// n". At 0 an unfiltered query gets "Top 100" and a filtered query gets no cap.
        /// </summary>
        public int TopShowRecord
        {
            get
            {
                return _TopShowRecord;
            }
            set
            {
                _TopShowRecord = value;
                NotifyPropertyChanged("TopShowRecord");
            }
        }

        private byte[] _DataImage;
        public byte[] DataImage
        {
            get
            {
                return _DataImage;
            }
            set
            {
                _DataImage = value;
                NotifyPropertyChanged("DataImage");
            }
        }

        /// <summary>
        /// Setter-only property: a non-empty id reloads the whole structure and data, while null or
        /// empty is ignored.
        /// </summary>
        public string LovId
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    LoadLovStructure(value);
                }
            }
        }
        private string _Query;
        /// <summary>
        /// In table mode this holds the text that follows SELECT (columns, FROM and optional
        /// WHERE), because GetQuery prepends "Select". GetQuery rewrites it in place, so in table
        /// mode the substituted text carries over to the next call until LoadLovStructure reloads
        /// it.
        /// </summary>
        public string Query
        {
            get { return _Query; }
            set { _Query = value; }
        }
        private string _GroupbyQuery;
        /// <summary>
        /// Text appended after the WHERE part and before any HAVING clause in every query GetQuery
        /// builds.
        /// </summary>
        public string GroupbyQuery
        {
            get { return _GroupbyQuery; }
            set { _GroupbyQuery = value; }
        }
        private string _ProcQuery;
        /// <summary>
        /// Unmodified copy of the query text. When IsProcedure is 1, GetQuery copies it back into
        /// Query first, so each procedure call starts again from the raw placeholders.
        /// </summary>
        public string ProcQuery
        {
            get { return _ProcQuery; }
            set { _ProcQuery = value; }
        }
        private string _FooterQuery;
        public string FooterQuery
        {
            get { return _FooterQuery; }
            set { _FooterQuery = value; }
        }
        private string _OrderBy;
        /// <summary>
        /// Gets the " Order by " prefix in LoadLovStructure; GetQuery replaces company and year
        /// tokens in it in place and appends it last.
        /// </summary>
        public string OrderBy
        {
            get { return _OrderBy; }
            set { _OrderBy = value; }
        }
        private string _LovTitle;
        public string LovTitle
        {
            get { return _LovTitle; }
            set { _LovTitle = value; }
        }
        private string _FilterQuery;
        /// <summary>
        /// DataView RowFilter expression coming from the header filter; LoadLovData applies it in
        /// memory when no SQL re-run is requested.
        /// </summary>
        public string FilterQuery
        {
            get { return _FilterQuery; }
            set { _FilterQuery = value; }
        }
        private string _SqlFilterQuery;
        /// <summary>
        /// SQL condition text. In table mode it is appended with "where" or "and"; in procedure
        /// mode it is quoted into the &lt;&lt;SearchCondtion&gt;&gt; token.
        /// </summary>
        public string SqlFilterQuery
        {
            get { return _SqlFilterQuery; }
            set { _SqlFilterQuery = value; }
        }
        private string _SqlHavingQuery;
        /// <summary>
        /// When non-empty, GetQuery appends it after GroupbyQuery with the "having" keyword.
        /// </summary>
        public string SqlHavingQuery
        {
            get { return _SqlHavingQuery; }
            set { _SqlHavingQuery = value; }
        }
        private string _Lastchar;
        public string Lastchar
        {
            get { return _Lastchar; }
            set { _Lastchar = value; }
        }
        private string _currenttext;
        /// <summary>
        /// Text of the filter box being edited. When a text-type filter matches nothing, its
        /// trailing digits pick a 1-based row to select.
        /// </summary>
        public string Currenttext
        {
            get { return _currenttext; }
            set { _currenttext = value; }
        }
        private string _CurrentColumtype;
        /// <summary>
        /// Type of the column being filtered. varchar, text and date are treated as text columns,
        /// which may be filtered in memory; every other type goes back to SQL.
        /// </summary>
        public string CurrentColumtype
        {
            get { return _CurrentColumtype; }
            set { _CurrentColumtype = value; }
        }
        private string _uniqueClm;
        /// <summary>
        /// Empty disables multi-select. Otherwise it names the column whose values identify rows in
        /// DtMulti and in the DataTable.Select expression LoadLovData uses to restore ticks.
        /// </summary>
        public string UniqueClm
        {
            get { return _uniqueClm; }
            set { _uniqueClm = value; }
        }
        private string _FooterMode;
        /// <summary>
        /// "C" shows the info panel built from LovDetailInfo; "D" shows the SummaryInfo grid filled
        /// by a per-row footer query.
        /// </summary>
        public string FooterMode
        {
            get { return _FooterMode; }
            set { _FooterMode = value; }
        }
        private string _FooterReplace;
        /// <summary>
        /// Comma-separated column names; FooterQty replaces each &lt;&lt;name&gt;&gt; in
        /// FooterQuery with that column's value from the selected row.
        /// </summary>
        public string FooterReplace
        {
            get { return _FooterReplace; }
            set { _FooterReplace = value; }
        }
        private double _FooterHeight;
        /// <summary>
        /// Height of the SummaryInfo grid in D mode. A stored 0 becomes 100, and the window is made
        /// this plus 400 high.
        /// </summary>
        public double FooterHeight
        {
            get { return _FooterHeight; }
            set { _FooterHeight = value; }
        }


        /// <summary>
        /// True when the last load produced no rows. The constructor starts it as true, and
        /// dm_DataFecthCompleted clears it when a DefaultSearch is pending.
        /// </summary>
        public bool NoRecord { get; set; }
        /// <summary>
        /// True only from an initial DefaultSearch open until the first filter change. If that
        /// first filtered load finds nothing, the handler reloads without filters.
        /// </summary>
        public bool BlnFirstOpen { get; set; }

        #endregion

        #endregion

        #region Variable
        /// <summary>
        /// Cached result of the last SQL run. In-memory filtering sets RowFilter on its DefaultView
        /// instead of querying again.
        /// </summary>
        private System.Data.DataTable dtLovData;
        /// <summary>
        /// Table 0 is a single header row with the query, title, order-by and options; table 1
        /// holds the grid column definitions; table 2 holds the footer column settings and is read
        /// only in D mode.
        /// </summary>
        private System.Data.DataSet dsLovStructure;
        /// <summary>
        /// Last id passed to LoadLovStructure; the settings and save buttons reload with it.
        /// </summary>
        private string lovname;
        /// <summary>
        /// True while LoadLovData clears the Select All header checkbox, so OnSubRtnChecked ignores
        /// the event that the change raises.
        /// </summary>
        private bool AutoUncheck;
        #endregion

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the LovGrid class.
		/// </summary>
		public LovGrid()
        {
            // Must run first, because btnSetting, btnsave and dataGrid1 are the XAML elements it
            // creates.
            this.InitializeComponent();
            LovDetailInfo = new System.Collections.ObjectModel.ObservableCollection<GarreDor.Common.KeyValues>();
            DtMulti = new System.Collections.ObjectModel.ObservableCollection<KeyValuesDataView>();
            // The settings and save buttons appear only when the ShowLOVSetting configuration
            // value is exactly "1".
            if (GarreDor.Common.GlobalVariables.GetConfiguration("ShowLOVSetting").Equals("1"))
            {
                btnSetting.Visibility = System.Windows.Visibility.Visible;
                btnsave.Visibility = System.Windows.Visibility.Visible;
            }
            // Binding the control to itself lets the XAML bind to LovData, FooterData,
            // LovDetailInfo and the other notifying properties.
            this.DataContext = this;
            // The grid raises FilterChanged from its header filter boxes, and the bool the handler
            // returns goes back to the grid.
            this.dataGrid1.FilterChanged += dataGrid1_FilterChanged;
            NoRecord = true;
            if (GarreDor.Common.GlobalVariables.VerticalId == 1)
            {
                rowLimit = 40;
            }

        }

        #endregion

        #region Methods

        #region Normal Method

        /// <summary>
        /// To Load Lov Structure
        /// </summary>
        /// <param name="lovId"></param>
        public void LoadLovStructure(string lovId)
        {
            // Must run before any data load, because it sets Query, OrderBy, UniqueClm and the
            // footer fields that GetQuery and the handlers read. It also resets the footer to C
            // mode, so a definition without footer mode D always ends up with the info panel
            // shown.
            System.Collections.Generic.List<GarreDor.Common.KeyValuePair> paru = new System.Collections.Generic.List<GarreDor.Common.KeyValuePair>();
            // Ticked rows belong to the previous table, so switching definitions drops them.
            DtMulti.Clear();
            lovname = lovId;
            FooterQuery = "";
            FooterMode = "C";
            FooterHeight = 0;
            FooterDetail.Visibility = System.Windows.Visibility.Collapsed;
            FooterColumns.Visibility = System.Windows.Visibility.Visible;
            paru.Add(new GarreDor.Common.KeyValuePair("@lovid", lovId));
            // Only these two ids pass the product code as a procedure parameter, taking it from
            // the "<<PRODUCTCODE>>" entry of QueryParam.
            if (lovId == "Matrixbatch" || lovId == "MatrixAllbatch")
            {
                if (QueryParam != null)
                {
                    foreach (System.Collections.Generic.KeyValuePair<string, string> item in QueryParam)
                    {
                        if (item.Key == "<<PRODUCTCODE>>")
                        {
                            paru.Add(new GarreDor.Common.KeyValuePair("@ProductCode", item.Value));
                        }
                    }
                }
            }
            // The definition must return at least two tables and a row in table 0, otherwise the
            // indexing below throws out of this method. Row 0 is read by position: 0 is the query,
            // 1 the title, 2 the order-by and 3 the unique column.
            dsLovStructure = new GarreDor.Common.DatabaseUtil().ExecuteDataSetProcedure("getLovQuery", paru, false);
            dm.ColumnProperties = dsLovStructure.Tables[1];
            dataGrid1.ColumnProperties = dm.ColumnProp;
            // Query and ProcQuery both get the same text; ProcQuery stays untouched as the
            // template for procedure mode.
            Query = dsLovStructure.Tables[0].Rows[0][0].ToString();
            ProcQuery = dsLovStructure.Tables[0].Rows[0][0].ToString();
            OrderBy = dsLovStructure.Tables[0].Rows[0][2].ToString();
            Lovposition = dsLovStructure.Tables[0].Rows[0]["position"].ToString();
            StrDefaultValue = dsLovStructure.Tables[0].Rows[0]["ProcDefaultValue"].ToString();
            IsProcedure = GarreDor.Common.CommonUtil.ConvertToInt(dsLovStructure.Tables[0].Rows[0]["IsProcedure"].ToString());
            GroupbyQuery = dsLovStructure.Tables[0].Rows[0]["GroupByClm"].ToString();
            StrFilterMode = dsLovStructure.Tables[0].Rows[0]["FilterMode"].ToString();
            TopShowRecord = GarreDor.Common.CommonUtil.ConvertToInt(dsLovStructure.Tables[0].Rows[0]["GetTopReceord"].ToString());
            if (string.IsNullOrEmpty(StrFilterMode))
            {
                StrFilterMode = "S";
            }
            dataGrid1.StringFilterMode = StrFilterMode;
            // Footer mode D swaps the info panel for the SummaryInfo grid, builds its columns from
            // table 2 and prepares the footer query whose tokens FooterQty fills per row.
            if (dsLovStructure.Tables[0].Rows[0]["FooterMode"].ToString() == "D")
            {
                FooterQuery = GetFooterQuery(dsLovStructure.Tables[0].Rows[0]["FooterQuery"].ToString());
                FooterDetail.Visibility = System.Windows.Visibility.Visible;
                FooterColumns.Visibility = System.Windows.Visibility.Collapsed;
                FooterColumnSetting(dsLovStructure.Tables[2]);
                FooterMode = "D";
                FooterReplace = dsLovStructure.Tables[0].Rows[0]["FooterFilterClm"].ToString();
                FooterHeight = GarreDor.Common.CommonUtil.ConvertTodouble(dsLovStructure.Tables[0].Rows[0]["Footerheight"].ToString());
                if (FooterHeight == 0)
                {
                    FooterHeight = 100;
                }
            }

            UniqueClm = "";
            // The unique column is only picked up when AllowMultiSearch is already true; otherwise
            // UniqueClm stays empty and every multi-select path is off.
            if (AllowMultiSearch)
            {
                UniqueClm = dsLovStructure.Tables[0].Rows[0][3].ToString();
            }
            // For example a stored "Name" becomes " Order by Name", ready to be appended after the
            // group and having parts.
            if (!string.IsNullOrEmpty(OrderBy) && OrderBy.Length > 0)
            {
                OrderBy = " Order by " + OrderBy;
            }
            // title is always empty here, so the title always comes from column 1 of the header
            // row.
            string title = "";
            if (string.IsNullOrEmpty(title))
            {
                LovTitle = dsLovStructure.Tables[0].Rows[0][1].ToString();
            }
            else
            {
                LovTitle = title;
            }
            // Builds the grid columns and, unless a DefaultSearch is pending, runs the first load.
            dm_DataFecthCompleted();
        }

        private void FooterColumnSetting(System.Data.DataTable DtFooterColumnSetting)
        {
            // Clears SummaryInfo and rebuilds one text column per setting row; rows whose
            // ColumnVisible is "0" get no column at all.
            SummaryInfo.Columns.Clear();
            SummaryInfo.AutoGenerateColumns = false;
            ExpiryDateColumns = 0;
            foreach (System.Data.DataRow dr in DtFooterColumnSetting.Rows)
            {
                if (!dr["ColumnVisible"].ToString().Equals("0"))
                {
                    System.Windows.Controls.DataGridTextColumn dgcol = new System.Windows.Controls.DataGridTextColumn();
                    dgcol.Header = dr["langstring"].ToString();
                    
                    // Passes editable "0", so the binding keeps its default mode.
                    dgcol.Binding = GetBindingWithFormat(dr["rd_column_name"], dr["rd_column_type"].ToString(), "0");
                    // The comparison is case-insensitive here, so "MonthYear" also gets the
                    // month-year converter, which the case-sensitive switch in
                    // GetBindingWithFormat would miss.
                    if (dr["rd_column_type"].ToString().ToLower().Equals("monthyear"))
                    {
                        dgcol.Binding = new System.Windows.Data.Binding(dr["rd_column_name"].ToString()) { Converter = new GarreDor.Common.MonthYearFormat() };
                    }
                    // rd_column_width must parse as a double; any other value throws out through
                    // LoadLovStructure.
                    dgcol.Width = new System.Windows.Controls.DataGridLength(double.Parse(dr["rd_column_width"].ToString()));
                    if (dr["rd_column_align"].ToString().ToUpper().Equals("RIGHT"))
                    {
                        dgcol.CellStyle = this.TryFindResource("RightAlignStyle1") as System.Windows.Style;
                    }
                    if (dr["rd_column_name"].ToString().ToUpper().Equals("BAT_EXPIRY"))
                    {
                        // Taken before the Add, so Count equals the index the new column will
                        // have; with two columns already added it records 2.
                        this.ExpiryDateColumns= SummaryInfo.Columns.Count;
                    }
                    this.SummaryInfo.Columns.Add(dgcol);

                }
            }
        }

        private System.Windows.Data.Binding GetBindingWithFormat(object columnName, string formatter, string editable)
        {
            // The formatter is matched case-sensitively. The monthyear, date and numeric cases
            // each build a fresh Binding, so a TwoWay mode set above survives only for other
            // formatter values.
            System.Windows.Data.Binding b = new System.Windows.Data.Binding(columnName.ToString());
            if (editable.Equals("1"))
            {
                b.Mode = System.Windows.Data.BindingMode.TwoWay;
            }
            switch (formatter)
            {
                case "monthyear":
                    {
                        b = new System.Windows.Data.Binding(columnName.ToString()) { Converter = new GarreDor.Common.MonthYearFormat() };
                        break;
                    }
                case "date":
                    {
                        b = new System.Windows.Data.Binding(columnName.ToString()) { Converter = new GarreDor.Common.DateFormat() };
                        break;
                    }

                case "numeric":
                    {
                        b = new System.Windows.Data.Binding(columnName.ToString());
                        b.StringFormat = GarreDor.Common.GlobalVariables.DecimalFormat;
                        break;
                    }
            }

            return b;
        }

        /// <summary>
        /// To Filter Data
        /// </summary>
        /// <param name="param"></param>
        /// <param name="Lastcharater"></param>
        /// <param name="sqlFilterQuery"></param>
        /// <param name="SqlhavingQuery"></param>
        public void FilterData(string param, string Lastcharater, string sqlFilterQuery, string SqlhavingQuery)
        {
            try
            {
                // Stores the filter inputs, then always re-runs SQL by passing false. Exceptions
                // are swallowed, so a failed load leaves the grid as it was. Currenttext and
                // CurrentColumtype are not touched here.
                FilterQuery = param;
                SqlFilterQuery = sqlFilterQuery;
                SqlHavingQuery = SqlhavingQuery;
                Lastchar = Lastcharater;
                LoadLovData(false);
            }
            catch (System.Exception)
            {

            }
        }

        private int gerlastnumber(string StrValue)
        {
            // Collects the run of digits at the end of the string by walking backwards until it
            // hits a non-digit: "abc12" yields "12" and returns 12, while "12a" stops at once with
            // an empty string. Callers act only on results greater than 0.
            int ReturnValue = 0;
            string s = "";
            for (int i = StrValue.Length - 1; i >= 0; i--)
            {
                if (StrValue.Substring(i, 1).ToString().All(char.IsDigit) == false)
                {
                    break;
                }
                s = StrValue.Substring(i, 1).ToString() + s;
            }
            ReturnValue = GarreDor.Common.CommonUtil.ConvertToInt(s);
            return ReturnValue;

        }


        /// <summary>
        /// To Load Lov Data
        /// </summary>
        public bool LoadLovData(bool Blnrefresh = false)
        {
            // With Blnrefresh false it re-runs SQL; with true it filters the cached table in
            // memory. It returns filtervalid, which is false when a text-type filter matched
            // nothing. If an exception is caught it shows the message and returns ret instead.
            bool ret = false;
            bool textboxfound = false;
            bool filtervalid = true;
            try
            {
                // The cached table holds at most TopShowRecord rows, so a capped definition always
                // goes back to SQL instead of filtering in memory.
                if (TopShowRecord > 0)
                {
                    Blnrefresh = false;
                }
                if (!Blnrefresh)
                {
                    // Keeps the previous table so that when the new query returns no rows the grid
                    // still shows the old rows instead of going blank.
                    System.Data.DataTable dttemp = new System.Data.DataTable();
                    dttemp = dtLovData;
                    dtLovData = new GarreDor.Common.DatabaseUtil().ExecuteQuery(GetQuery(QueryParam), false);
                    if (dtLovData.Rows.Count == 0 || dtLovData == null)
                    {
                        if (dttemp != null)
                        {
                            dtLovData = dttemp;
                            // Only text-type filters report the empty result as invalid; for other
                            // types the old rows come back and the call still reports success.
                            if (CurrentColumtype == "varchar" || CurrentColumtype == "text" || CurrentColumtype == "date")
                            {
                                filtervalid = false;
                            }
                        }
                        else
                        {
                            filtervalid = false;
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(FilterQuery) && FilterQuery.Length > 0)
                    {
                        // In-memory path: the filter is applied to the cached rows without
                        // touching the database.
                        dtLovData.DefaultView.RowFilter = FilterQuery;
                        if (dtLovData.DefaultView.Count == 0)
                        {
                            if (CurrentColumtype == "varchar" || CurrentColumtype == "text" || CurrentColumtype == "date")
                            {
                                filtervalid = false;
                            }
                            // Nothing matched, so the last filter that did match is put back.
                            dtLovData.DefaultView.RowFilter = StrLastFilter;
                            // When the typed text ends in a number, that number picks a 1-based
                            // row: "abc3" with no match selects index 2 if the grid has at least
                            // three rows, and it counts as a valid filter.
                            if ((CurrentColumtype == "varchar" || CurrentColumtype == "text" || CurrentColumtype == "date") && gerlastnumber(Currenttext) > 0)
                            {
                                try
                                {
                                    int rec = gerlastnumber(Currenttext) - 1;
                                    if (rec < dataGrid1.Items.Count) { dataGrid1.SelectedIndex = rec; dataGrid1.ScrollIntoView(dataGrid1.SelectedItem); textboxfound = true; filtervalid = true; }
                                }
                                catch
                                {
                                    textboxfound = false;
                                }
                            }
                        }
                        else
                        {
                            // Remembers a filter that matched, so it can be restored when a later
                            // one matches nothing.
                            StrLastFilter = FilterQuery;
                        }
                    }
                    else
                    {
                        try
                        {
                            // With the filter cleared, text columns reuse the cached table and
                            // query again only when it is empty; other column types always re-run
                            // SQL and forget the last filter.
                            if (CurrentColumtype == "varchar" || CurrentColumtype == "text" || CurrentColumtype == "date")
                            {
                                if (dtLovData.Rows.Count == 0 || dtLovData == null)
                                {
                                    dtLovData = new GarreDor.Common.DatabaseUtil().ExecuteQuery(GetQuery(QueryParam), false);
                                }
                            }
                            else
                            {
                                dtLovData = new GarreDor.Common.DatabaseUtil().ExecuteQuery(GetQuery(QueryParam), false);
                                StrLastFilter = "";
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                // Each new table starts with every Select value at 0, so the header checkbox is
                // cleared and each row already in DtMulti is ticked again in the new table. String
                // keys are quoted with single quotes doubled, so O'Neil becomes 'O''Neil'; other
                // types go in unquoted.
                if (UniqueClm != "" && dtLovData.Rows.Count > 0)
                {

                    AutoUncheck = true;
                    SetunCheckSelectall(0);
                    AutoUncheck = false;
                    foreach (KeyValuesDataView rows in DtMulti)
                    {
                        System.Data.DataRowView r = rows.ObjValue;
                        System.Data.DataRow[] dr = dtLovData.Select(UniqueClm + " = " + (r[UniqueClm] is string ? "'" + r[UniqueClm].ToString().Replace("'", "''") + "'" : r[UniqueClm].ToString()));
                        if (dr.Length > 0)
                        {
                            // The Select column exists because GetQuery puts "0 [Select]," in
                            // front of the query whenever UniqueClm is set.
                            dr[0]["Select"] = "1";
                        }
                    }
                }
                // Assigning through the property raises PropertyChanged, which makes the bound
                // grid show the table.
                LovData = dtLovData;




                if (LovData.Rows.Count > 0)
                {
                    NoRecord = false;
                    ret = true;
                    // Resetting downkey means that in multi-select mode the next Down only arms
                    // Space toggling and does not move the selection.
                    downkey = false;


                    // When the trailing-number jump has already chosen a row, that row is kept
                    // instead of going back to the first row.
                    if (!textboxfound)
                    {
                        dataGrid1.SelectedIndex = 0;
                        try
                        {
                            dataGrid1.ScrollIntoView(dataGrid1.SelectedItem);
                        }
                        catch
                        {

                        }
                    }

                }
                else
                {
                    this.NoRecord = true;
                }
            }
            catch (System.Exception ex)
            {
                // The error is shown to the user and ret is returned, which is still false unless
                // the failure came after rows were found.
                GarreDor.Common.AppMessages.DisplayErrorMessage(null, ex.Message);
                return ret;
            }
            return filtervalid;

        }

        private string GetFooterQuery(string FQuery)
        {
            // Substitutes the same company and year tokens as GetQuery, in upper- and lower-case
            // forms only, and returns "Select  Top 10 " plus the result. The initial value of s is
            // always overwritten.
            string s = FQuery;
            if (!string.IsNullOrEmpty(GarreDor.Common.GlobalVariables.MulticompanyCodes))
            {
                FQuery = FQuery.Replace("<<COMPANYCODES>>", GarreDor.Common.GlobalVariables.MulticompanyCodes.ToString());
            }
            if (!string.IsNullOrEmpty(GarreDor.Common.GlobalVariables.MulticompanyCodes))
            {
                FQuery = FQuery.Replace("<<companycodes>>", GarreDor.Common.GlobalVariables.MulticompanyCodes.ToString());
            }
            if (GarreDor.Common.GlobalVariables.BlnSinlgeInMultiCmpy)
            {
                FQuery = FQuery.Replace("<<COMPANYCODE>>", GarreDor.Common.GlobalVariables.companyCode.ToString());
                FQuery = FQuery.Replace("<<companycode>>", GarreDor.Common.GlobalVariables.companyCode.ToString());
            }
            else
            {
                // Outside single-in-multi mode the code gets "0," in front, so company code 7
                // becomes "0,7".
                FQuery = FQuery.Replace("<<COMPANYCODE>>", "0," + GarreDor.Common.GlobalVariables.companyCode.ToString());
                FQuery = FQuery.Replace("<<companycode>>", "0," + GarreDor.Common.GlobalVariables.companyCode.ToString());
            }
            FQuery = FQuery.Replace("<<COMPANYID>>", GarreDor.Common.GlobalVariables.companyCode.ToString());
            FQuery = FQuery.Replace("<<companyid>>", GarreDor.Common.GlobalVariables.companyCode.ToString());
            FQuery = FQuery.Replace("<<TRANYEAR>>", GarreDor.Common.GlobalVariables.TranYear);
            s = "Select  Top 10 " + FQuery;
            return s;
        }



        /// <summary>
        /// To Get Query
        /// </summary>
        /// <returns></returns>
        private string GetQuery(System.Collections.Generic.Dictionary<string, string> qryparam)
        {
            // ret always gets a new value in both branches below, so this first value is never
            // returned.
            string ret = Query;
            // Procedure mode restores the raw template on every call. Table mode keeps working on
            // the Query text left by the previous call.
            if (IsProcedure == 1)
            {
                Query = ProcQuery;
            }
            // Every QueryParam key is replaced literally wherever it appears, and the dictionary
            // order decides which key wins when keys overlap.
            if (qryparam != null)
            {
                foreach (System.Collections.Generic.KeyValuePair<string, string> item in qryparam)
                {
                    Query = Query.Replace(item.Key, item.Value);
                }
            }
            // Gives every row a leading Select column holding 0, which the checkbox column binds
            // to. The Contains check keeps the prefix from piling up, because table-mode Query
            // persists between calls.
            if (UniqueClm != "")
            {
                if (!Query.Contains("0 [Select],"))
                {
                    Query = "0 [Select]," + Query;
                }

            }
            if (!string.IsNullOrEmpty(GarreDor.Common.GlobalVariables.MulticompanyCodes))
            {
                Query = Query.Replace("<<COMPANYCODES>>", GarreDor.Common.GlobalVariables.MulticompanyCodes.ToString());
            }
            if (!string.IsNullOrEmpty(GarreDor.Common.GlobalVariables.MulticompanyCodes))
            {
                Query = Query.Replace("<<companycodes>>", GarreDor.Common.GlobalVariables.MulticompanyCodes.ToString());
            }
            // In single-in-multi mode the bare company code is used; otherwise it gets "0," in
            // front, so code 7 becomes "0,7".
            if (GarreDor.Common.GlobalVariables.BlnSinlgeInMultiCmpy)
            {
                Query = Query.Replace("<<COMPANYCODE>>", GarreDor.Common.GlobalVariables.companyCode.ToString());
                Query = Query.Replace("<<companycode>>", GarreDor.Common.GlobalVariables.companyCode.ToString());
            }
            else
            {
                Query = Query.Replace("<<COMPANYCODE>>", "0," + GarreDor.Common.GlobalVariables.companyCode.ToString());
                Query = Query.Replace("<<companycode>>", "0," + GarreDor.Common.GlobalVariables.companyCode.ToString());
            }
            Query = Query.Replace("<<COMPANYID>>", GarreDor.Common.GlobalVariables.companyCode.ToString());
            Query = Query.Replace("<<companyid>>", GarreDor.Common.GlobalVariables.companyCode.ToString());
            Query = Query.Replace("<<TRANYEAR>>", GarreDor.Common.GlobalVariables.TranYear);

            // OrderBy gets the same token substitution as Query and is also rewritten in place.
            if (!string.IsNullOrEmpty(GarreDor.Common.GlobalVariables.MulticompanyCodes))
            {
                OrderBy = OrderBy.Replace("<<COMPANYCODES>>", GarreDor.Common.GlobalVariables.MulticompanyCodes.ToString());
            }
            if (!string.IsNullOrEmpty(GarreDor.Common.GlobalVariables.MulticompanyCodes))
            {
                OrderBy = OrderBy.Replace("<<companycodes>>", GarreDor.Common.GlobalVariables.MulticompanyCodes.ToString());
            }
            OrderBy = OrderBy.Replace("<<TRANYEAR>>", GarreDor.Common.GlobalVariables.TranYear);
            if (GarreDor.Common.GlobalVariables.BlnSinlgeInMultiCmpy)
            {
                OrderBy = OrderBy.Replace("<<COMPANYCODE>>", GarreDor.Common.GlobalVariables.companyCode.ToString());
                OrderBy = OrderBy.Replace("<<companycode>>", GarreDor.Common.GlobalVariables.companyCode.ToString());
            }
            else
            {
                OrderBy = OrderBy.Replace("<<COMPANYCODE>>", "0," + GarreDor.Common.GlobalVariables.companyCode.ToString());
                OrderBy = OrderBy.Replace("<<companycode>>", "0," + GarreDor.Common.GlobalVariables.companyCode.ToString());
            }
            OrderBy = OrderBy.Replace("<<COMPANYID>>", GarreDor.Common.GlobalVariables.companyCode.ToString());
            OrderBy = OrderBy.Replace("<<companyid>>", GarreDor.Common.GlobalVariables.companyCode.ToString());
            // In table mode the <<defaultcondition>> token is simply removed; in procedure mode it
            // stays unless StrDefaultValue supplies a replacement.
            if (IsProcedure == 0)
            {
                Query = Query.Replace("<<defaultcondition>>", "");
            }
            //Procedure calling
            if (IsProcedure == 1)
            {
                // The SQL filter is passed as a quoted string with its quotes doubled, so a'b
                // becomes 'a''b'. When there is no filter, <<SearchCondtion>> stays in the text
                // unless StrDefaultValue replaces it.
                if (!string.IsNullOrEmpty(SqlFilterQuery) && SqlFilterQuery.Length > 0)
                {
                    SqlFilterQuery = SqlFilterQuery.Replace("'", "''");
                    Query = Query.Replace("<<SearchCondtion>>", "'" + SqlFilterQuery + "'");
                }
                // For example "<<X>>~1,<<Y>>~2" replaces <<X>> with 1 and <<Y>> with 2. Entries
                // without a tilde are skipped, and a value cannot contain a comma because the list
                // is split on commas.
                foreach (string s in StrDefaultValue.Split(','))
                {
                    string[] dec = s.ToString().Split('~');
                    if (dec.Length > 1)
                    {
                        Query = Query.Replace(dec[0].ToString(), dec[1].ToString());
                    }
                }
                ret = Query;

            }



            //Table Calling

            else
            {
                // For example, with Query "Code, Name from Items where Active=1", a filter "Name
                // like 'a%'" and no row cap, the result is "Select Code, Name from Items where
                // Active=1    and  Name like 'a%'", followed by the group and order parts.
                string Recordcond = "";
                if (TopShowRecord > 0)
                {
                    Recordcond = " Top " + TopShowRecord.ToString() + " ";
                }
                if (!string.IsNullOrEmpty(SqlFilterQuery) && SqlFilterQuery.Length > 0)
                {
                    // The check looks for "where " anywhere in the lowercased text, and if it is
                    // found the filter is joined with "and" instead of starting a new WHERE.
                    if (Query.ToLower().Contains("where "))
                    {
                        ret = "Select " + Recordcond + Query + "    and  " + SqlFilterQuery;
                    }
                    else
                    {
                        ret = "Select " + Recordcond + Query + "   where " + SqlFilterQuery;
                    }
                }
                else
                {
                    // Only an unfiltered, uncapped query gets "Top 100"; a filtered query with
                    // TopShowRecord 0 has no row limit.
                    if (TopShowRecord == 0)
                    {
                        Recordcond = " Top 100 ";
                    }
                    ret = "Select   " + Recordcond + Query;
                }
            }


            // Group, having and order parts are appended the same way in both modes; when
            // GroupbyQuery is empty this only adds spaces.
            if (!string.IsNullOrEmpty(SqlHavingQuery) && SqlHavingQuery.Length > 0)
            {
                ret = ret + " " + GroupbyQuery + " having " + SqlHavingQuery + " " + OrderBy;
            }
            else
            {
                ret = ret + " " + GroupbyQuery + "  " + OrderBy;
            }
            return ret;
        }



        /// <summary>
        /// To Perform Filter Operation
        /// </summary>
        /// <param name="param"></param>
        /// <param name="Lastcharater"></param>
        /// <param name="strCurrenttext"></param>
        /// <param name="CurColumntype"></param>
        /// <returns></returns>
        private bool dataGrid1_FilterChanged(string param, string Lastcharater, string strCurrenttext, string CurColumntype, string sqlFilterQuery, string SqlhavingQuery)
        {
            // FullMatch true filters the cached rows in memory; false re-runs SQL. The first
            // filter typed after an empty one and any non-text column type both force SQL. For
            // example, the first letter typed in a varchar box queries the database, and the
            // letters after it narrow the cached rows.
            bool FullMatch = true;
            if (string.IsNullOrEmpty(FilterQuery) && param != "")
            {
                FullMatch = false;
            }
            if (!(CurColumntype == "varchar" || CurColumntype == "text" || CurColumntype == "date"))
            {
                FullMatch = false;
            }
            FilterQuery = param;
            SqlFilterQuery = sqlFilterQuery;
            SqlHavingQuery = SqlhavingQuery;
            Lastchar = Lastcharater;
            Currenttext = strCurrenttext;
            CurrentColumtype = CurColumntype;

            bool result = LoadLovData(FullMatch);
            // When a DefaultSearch open finds nothing on its first filter, every filter field is
            // cleared and the data is loaded unfiltered.
            if (NoRecord && BlnFirstOpen)
            {
                FilterQuery = "";
                SqlFilterQuery = "";
                SqlHavingQuery = "";
                Lastchar = "";
                Currenttext = "";
                CurrentColumtype = "";
                LoadLovData(FullMatch);
            }
            // After a failed SQL-based filter the filter fields are cleared, so the next change
            // again counts as a first filter and goes to SQL.
            if (result == false && FullMatch == false)
            {
                FilterQuery = "";
                SqlFilterQuery = "";
                SqlHavingQuery = "";

            }

            // The fallback to an unfiltered load is offered on only one filter change.
            BlnFirstOpen = false;
            return result;
        }
        #endregion
        #region Checkbox event

        /// <summary>
        /// to Perform Checkbox Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSubRtnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // LoadLovData clears the header checkbox in code with this flag set, and that must not
            // untick every row.
            if (AutoUncheck)
            {
                return;
            }
            System.Windows.Controls.CheckBox cb = (System.Windows.Controls.CheckBox)sender;

            if (UniqueClm != "")
            {
                if (dtLovData.Rows.Count > 0)
                {

                    foreach (System.Data.DataRowView dr in dtLovData.DefaultView)
                    {
                        // Acts only on rows visible through the current RowFilter. It sets each
                        // row's Select field and adds the row to DtMulti or removes it, checking
                        // by key so nothing is added twice.
                        dr["Select"] = (cb.IsChecked == true) ? "1" : "0";
                        if (cb.IsChecked == true)
                        {
                            System.Collections.Generic.List<KeyValuesDataView> s1 = DtMulti.Where(x => x.Value == dr[UniqueClm].ToString()).ToList<KeyValuesDataView>();
                            if (s1.Count == 0)
                            {
                                DtMulti.Add(new KeyValuesDataView(dr[UniqueClm].ToString(), dr));
                            }
                        }
                        else
                        {
                            System.Collections.Generic.List<KeyValuesDataView> s1 = DtMulti.Where(x => x.Value == dr[UniqueClm].ToString()).ToList<KeyValuesDataView>();
                            if (s1.Count > 0)
                            {
                                DtMulti.Remove(s1[0]);
                            }
                        }
                    }
                }
            }
            e.Handled = true;
        }
        #endregion

        #region Setgrid
        /// <summary>
        /// To build the grid columns and load the data
        /// </summary>
        private void dm_DataFecthCompleted()
        {
            // Counts the checkbox column and every visible "F"-position column; ReSetWindowWidth
            // uses the count to size the info panel.
            int ShowColumn = 0;
            dataGrid1.Columns.Clear();
            BlnFirstOpen = false;
            // In multi-select mode the checkbox column is added first, so grid column 0 is Select
            // and the data columns start at 1.
            if (UniqueClm != "")
            {
                System.Windows.Controls.DataGridCheckBoxColumn Isselect =
                    new System.Windows.Controls.DataGridCheckBoxColumn();

                Isselect.Header = "Select All";
                Isselect.Binding = new System.Windows.Data.Binding("Select");
                Isselect.Width = 70;
                this.dataGrid1.Columns.Add(Isselect);

                // The CheckBoxHeader style is looked up with FindResource, which throws if the
                // resource is missing.
                Isselect.HeaderStyle = null;
                Isselect.HeaderStyle = this.FindResource("CheckBoxHeader") as System.Windows.Style;
                ShowColumn += 1;
            }
            foreach (GarreDor.Common.Model model in dm.ColumnProp)
            {
                System.Windows.Controls.DataGridTextColumn dgcol =
                    new System.Windows.Controls.DataGridTextColumn();

                dgcol.Header = model.ColumnCaption;
                dgcol.Binding = new System.Windows.Data.Binding(model.ColumnName);
                dgcol.Width = model.ColumnWidth;
                // A width of 0 or ColumnVisible 0 collapses the column, so it takes no space and
                // is not counted in the window width.
                if (model.ColumnWidth == 0)
                {
                    dgcol.Visibility = System.Windows.Visibility.Collapsed;
                }
                if (model.ColumnVisible == 0)
                {
                    dgcol.Visibility = System.Windows.Visibility.Collapsed;
                }
                if (model.ColumnType.Equals("monthyear"))
                {
                    dgcol.Binding = new System.Windows.Data.Binding(model.ColumnName) { Converter = new GarreDor.Common.MonthYearFormat() };
                }
                else
                {
                    dgcol.Binding = new System.Windows.Data.Binding(model.ColumnName);
                    // Decimal columns get the global number format and right alignment; a
                    // ColumnStyle set below replaces that cell style.
                    if (model.ColumnType.Equals("decimal"))
                    {

                        dgcol.Binding.StringFormat = GarreDor.Common.GlobalVariables.DecimalFormat;
                        dgcol.CellStyle = this.TryFindResource("RightAlignStyle") as System.Windows.Style;
                    }
                }

                // "F"-position columns stay Hidden in the main grid because their values appear in
                // the info panel. ReSetWindowWidth adds up only Visible columns, so they do not
                // widen the window.
                if (model.ColumnPosition.Equals("F") && model.ColumnWidth > 0 && model.ColumnVisible == 1)
                {
                    dgcol.Visibility = System.Windows.Visibility.Hidden;
                    ShowColumn += 1;
                }
                if (!string.IsNullOrEmpty(model.ColumnStyle))
                {
                    dgcol.CellStyle = this.TryFindResource(model.ColumnStyle) as System.Windows.Style;
                }
                this.dataGrid1.Columns.Add(dgcol);
                // The grid index is saved so CheckBox_Checked can find the column from the column
                // name in a checkbox Tag.
                model.ColumnIndex = dataGrid1.Columns.IndexOf(dgcol);
            }
            // Runs after all columns exist, because it finds the filter box through the header
            // container at a given index.
            setFocusonFirstTextBox();
            try
            {

                // With a DefaultSearch, no load happens here; BlnFirstOpen lets the first filter
                // change fall back to unfiltered data if the search finds nothing.
                if (!string.IsNullOrEmpty(this.DefaultSearch))
                {
                    NoRecord = false;
                    BlnFirstOpen = true;
                    ReSetWindowWidth(ShowColumn);
                }
                else
                {

                    if (LoadLovData(false))
                    {
                        ReSetWindowWidth(ShowColumn);
                        dataGrid1.SelectedIndex = 0;
                    }
                    else
                    {
                        // When the initial load finds no rows, ExecuteMethod is raised with null,
                        // which is the same result Escape produces.
                        OnExecuteMethod(null, EventArgs.Empty);
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// To Set the Window Width
        /// </summary>
        /// <param name="noofrow"></param>
        private void ReSetWindowWidth(int noofrow)
        {
            // noofrow -1 means the info panel height is left unchanged, as when a column is shown
            // or hidden. The width is the sum of the Visible column widths.
            System.Windows.Window s = System.Windows.Window.GetWindow(this);
            double lovWidth = 0;
            foreach (System.Windows.Controls.DataGridColumn item in dataGrid1.Columns)
            {
                if (item.Visibility == System.Windows.Visibility.Visible)
                {
                    lovWidth = lovWidth + item.Width.Value;
                }
            }

            if (FooterMode != "D" && noofrow != -1)
            {
                info.RowHeight = 20;


                // Each row is 20 high plus one for the header, capped at 160: three rows give 80,
                // while nine rows would give 200 and are capped at 160.
                info.Height = info.RowHeight * (noofrow + 1);

                if (info.Height > 160)
                {
                    info.Height = 160;
                }
            }
            int j = dataGrid1.Columns.Count - 1;
            // While the total is wider than the primary screen minus 10, the widths of the last
            // columns are taken off one by one, from the right, whatever their visibility.
            while (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width < lovWidth + 10)
            {
                lovWidth = lovWidth - dataGrid1.Columns[j].Width.Value;
                j--;
            }

            // The grid, its container and the window all get the same 50-unit margin over the
            // column total.
            grd.Width = lovWidth + 50;
            this.dataGrid1.Width = lovWidth + 50;
            s.Width = lovWidth + 50;

            if (FooterMode == "D")
            {
                s.Height = FooterHeight + 400;
                this.SummaryInfo.Width = lovWidth;
                this.SummaryInfo.Height = FooterHeight;
            }
            else
            {
                s.Height = info.Height + 400;
            }
            // R puts the window at the bottom-right of the primary screen: on a 1920-wide screen
            // with columns totalling 600 it gets Left 1300.
            if (Lovposition == "R")
            {
                s.Left = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width) - (lovWidth + 20);
                s.Top = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height) - (s.Height + 30);
            }
            else if (Lovposition == "C")
            {
                // C centres the window using SystemParameters screen size instead of the Screen
                // bounds used by the other modes.
                double screenWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
                double screenHeight = System.Windows.SystemParameters.PrimaryScreenHeight;
                s.Left = (screenWidth / 2) - ((lovWidth + 20) / 2);
                s.Top = (screenHeight / 2) - ((s.Height + 30) / 2);

            }

            else if (Lovposition == "L")
            {
                s.Left = 0;
                s.Top = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height) - (s.Height + 30);
            }
            else if (Lovposition == "U")
            {
                string left, top;
                try
                {
                    // U uses a stored corner point. When a stored value is "0", the screen size is
                    // saved and used instead, so the first open behaves like R. If the settings
                    // calls throw, it falls back to R placement.
                    left = GarreDor.Common.ClsCommon.GetSetting("Calleria", "Lovposition", "Left", "0").ToString();
                    top = GarreDor.Common.ClsCommon.GetSetting("Calleria", "Lovposition", "Top", "0").ToString();

                    if (left == "0")
                    {
                        GarreDor.Common.ClsCommon.SaveSetting("Calleria", "Lovposition", "Left",
                    (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width).ToString()
                    );
                        left = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width).ToString();
                    }
                    if (top == "0")
                    {
                        GarreDor.Common.ClsCommon.SaveSetting("Calleria", "Lovposition", "Top",
                    (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height).ToString()
                    );
                        top = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height).ToString();
                    }


                    s.Left = GarreDor.Common.CommonUtil.ConvertToInt(left) - (lovWidth + 20);
                    s.Top = GarreDor.Common.CommonUtil.ConvertToInt(top) - (s.Height + 30);
                }
                catch
                {
                    s.Left = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width) - (lovWidth + 20);
                    s.Top = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height) - (s.Height + 30);
                }
            }

        }
        #endregion

        /// <summary>
        /// To Set the Focus on first column
        /// </summary>
        private void setFocusonFirstTextBox()
        {
            // An empty Defaultfocus picks column 0, or column 1 when the checkbox column occupies
            // 0. The DefaultSearch text goes into that box.
            if (Defaultfocus == "")
            {
                if (UniqueClm == "")
                {

                    setFocusonFirstTextBox(0, DefaultSearch, true);
                }
                else
                {
                    setFocusonFirstTextBox(1, DefaultSearch, true);
                }
            }
            else
            {
                setFocusonFirstTextBox(int.Parse(Defaultfocus), DefaultSearch, true);
            }
        }

        private void setFocusonFirstTextBox(int columnindex, string text, bool focusable)
        {
            // Walks the grid template to DG_ScrollViewer, then PART_ColumnHeadersPresenter, then
            // the header container, then the filterTextBox inside it. If any step is missing, for
            // example before the template is applied, nothing happens and FocusFixed stays false.
            System.Windows.Controls.Primitives.DataGridColumnHeadersPresenter columnHeadersPresenter = null;

            System.Windows.Controls.Control dataGridScrollViewer = this.dataGrid1.Template.FindName("DG_ScrollViewer", this.dataGrid1) as System.Windows.Controls.Control;
            if (dataGridScrollViewer != null)
            {
                columnHeadersPresenter = dataGridScrollViewer.Template.FindName("PART_ColumnHeadersPresenter", dataGridScrollViewer) as System.Windows.Controls.Primitives.DataGridColumnHeadersPresenter;
            }


            System.Windows.Controls.Primitives.DataGridColumnHeader columnHeader = null;
            if (columnHeadersPresenter != null)
            {
                columnHeader = columnHeadersPresenter.ItemContainerGenerator.ContainerFromIndex(columnindex) as System.Windows.Controls.Primitives.DataGridColumnHeader;
            }
            if (columnHeader != null)
            {
                System.Windows.Controls.ControlTemplate styleTemplate = columnHeader.Template;
                object obj = styleTemplate.FindName("filterTextBox", columnHeader);
                if (obj != null)
                {
                    System.Windows.Controls.TextBox tb = obj as System.Windows.Controls.TextBox;
                    // A null text leaves the box as it is. With focusable false only the text is
                    // set, which CheckBox_Checked uses to clear a filter before hiding its column.
                    if (text != null)
                    {
                        tb.Text = text;
                    }
                    int length = text == null ? 0 : text.Length;
                    if (focusable)
                    {
                        tb.CaretIndex = length;
                        tb.Focus();
                        FocusFixed = true;
                    }
                }

            }

        }

        private void SetunCheckSelectall(int columnindex)
        {
            // Follows the same template path as the focus helper to the header's filterCheckBox
            // and unticks it. Callers set AutoUncheck around the call so OnSubRtnChecked ignores
            // the change.
            System.Windows.Controls.Primitives.DataGridColumnHeadersPresenter columnHeadersPresenter = null;

            System.Windows.Controls.Control dataGridScrollViewer = this.dataGrid1.Template.FindName("DG_ScrollViewer", this.dataGrid1) as System.Windows.Controls.Control;
            if (dataGridScrollViewer != null)
            {
                columnHeadersPresenter = dataGridScrollViewer.Template.FindName("PART_ColumnHeadersPresenter", dataGridScrollViewer) as System.Windows.Controls.Primitives.DataGridColumnHeadersPresenter;
            }


            System.Windows.Controls.Primitives.DataGridColumnHeader columnHeader = null;
            if (columnHeadersPresenter != null)
            {
                columnHeader = columnHeadersPresenter.ItemContainerGenerator.ContainerFromIndex(columnindex) as System.Windows.Controls.Primitives.DataGridColumnHeader;
            }
            if (columnHeader != null)
            {
                System.Windows.Controls.ControlTemplate styleTemplate = columnHeader.Template;
                object obj = styleTemplate.FindName("filterCheckBox", columnHeader);
                if (obj != null)
                {
                    System.Windows.Controls.CheckBox tb = obj as System.Windows.Controls.CheckBox;
                    if (tb != null)
                    {
                        tb.IsChecked = false;
                    }

                }

            }

        }



        #region events
        /// <summary>
        /// To resize the detail grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid1_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // The detail area fills the grid width, or 100 less when an image is shown; the id
            // column takes what the value column leaves. For example, width 800 and value column
            // 200 with no image give an id column of 550 and an info width of 770.
            if (GarreDor.Common.DataClass.ImageExists)
            {
                det.Width = new System.Windows.GridLength(e.NewSize.Width - 100);
                idColumn.Width = det.Width.Value - valueColumn.Width.Value - 30;
                info.Width = idColumn.Width.Value + valueColumn.Width.Value;
            }
            else
            {
                det.Width = new System.Windows.GridLength(e.NewSize.Width);
                idColumn.Width = (det.Width.Value - valueColumn.Width.Value - 50);
                info.Width = (idColumn.Width.Value + valueColumn.Width.Value) + 20;
            }
        }

        private string FooterQty(string Qry, System.Data.DataRowView Dr)
        {
            // Each name in FooterReplace turns <<name>> into the selected row's value, inserted as
            // raw text, so the footer query itself must quote string values. A name with no
            // matching column throws.
            string s = Qry;
            foreach (string re in FooterReplace.Split(','))
            {
                s = s.Replace("<<" + re + ">>", Dr[re].ToString());
            }
            return s;
        }

        /// <summary>
        /// To Select the Row
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Runs on every selection change. In D mode this means one database query per row
            // change; otherwise the info panel is rebuilt from the "F" columns.
            System.Data.DataRowView selected = (System.Data.DataRowView)dataGrid1.SelectedItem;
            LovDetailInfo.Clear();
            DetailExists = true;
            if (selected != null)
            {
                if (FooterMode == "D")
                {
                    FooterData = new GarreDor.Common.DatabaseUtil().ExecuteQuery(FooterQty(FooterQuery, selected), false);
                }
                else
                {
                    foreach (GarreDor.Common.Model model in dm.ColumnProp.Where(x => x.ColumnPosition == "F" && x.ColumnVisible == 1))

                    {
                        if (model.ColumnPosition.Equals("F") && model.ColumnWidth > 0 && model.ColumnVisible == 1)
                        {


                            LovDetailInfo.Add(new GarreDor.Common.KeyValues(model.ColumnCaption, selected[model.ColumnName].ToString(), model.ColumnName.ToString(), true));
                        }

                    }
                }
            }
        }

        /// <summary>
        /// To Perform key down Operation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                try
                {
                    // Enter with nothing selected selects the first row before going on.
                    if (dataGrid1.SelectedIndex == -1)
                    {
                        dataGrid1.SelectedIndex = 0;
                    }
                }
                catch
                {

                }
                if (dataGrid1.SelectedIndex >= 0)
                {
                    e.Handled = true;
                    System.Data.DataRowView selected = (System.Data.DataRowView)dataGrid1.SelectedItem;
                    // When a Status column exists, rows whose Status is "0" cannot be chosen and
                    // only raise an alert.
                    if (selected.DataView.Table.Columns.Contains("Status"))
                    {
                        if (!(selected.Row["Status"].ToString().Equals("0")))
                        {
                            if (UniqueClm == "")
                            {
                                OnExecuteMethod(dataGrid1.SelectedItem, EventArgs.Empty);
                            }
                            else
                            {
                                try
                                {
                                    // When nothing is ticked, the current row is ticked and sent
                                    // alone, so Enter in multi-select mode acts like a single
                                    // pick. selected[0] is the leading Select field that GetQuery
                                    // added.
                                    if (DtMulti == null || DtMulti.Count == 0)
                                    {
                                        selected[0] = "1";
                                        DtMulti.Add(new KeyValuesDataView(selected[UniqueClm].ToString(), selected));
                                    }

                                }
                                catch { }
                                OnExecuteMethod(DtMulti, EventArgs.Empty);
                            }

                        }
                        else
                        {
                            GarreDor.Common.AppMessages.DisplayAlertMessage(null, "This line is Inactive / Blocked , please select another one", 2);
                            return;
                        }
                    }
                    else
                    {
                        if (UniqueClm == "")
                        {
                            OnExecuteMethod(dataGrid1.SelectedItem, EventArgs.Empty);
                        }
                        else
                        {
                            try
                            {
                                if (DtMulti == null || DtMulti.Count == 0)
                                {
                                    selected[0] = "1";
                                    DtMulti.Add(new KeyValuesDataView(selected[UniqueClm].ToString(), selected));
                                }
                            }
                            catch { }
                            OnExecuteMethod(DtMulti, EventArgs.Empty);
                        }
                    }
                    e.Handled = true;
                    return;
                }
            }
            else if (e.Key == System.Windows.Input.Key.Escape)
            {
                // Escape closes the lookup with a null result.
                OnExecuteMethod(null, EventArgs.Empty);
                e.Handled = true;
                return;
            }
            else if (e.Key == System.Windows.Input.Key.Space && UniqueClm != "" && downkey)
            {
                e.Handled = true;
                System.Data.DataRowView dataRow = (System.Data.DataRowView)dataGrid1.SelectedItem;
                if (dataRow == null)
                {
                    return;
                }
                if (dataRow.DataView.Table.Columns.Contains("Status"))
                {
                    if (!(dataRow.Row["Status"].ToString().Equals("0")))
                    {
                        // The loop runs at most once because of the return: a ticked row is
                        // unticked and removed, otherwise it is ticked and added.
                        foreach (KeyValuesDataView removeset in DtMulti.Where(x => x.Value == dataRow[UniqueClm].ToString()))
                        {
                            dataRow[0] = "0";
                            DtMulti.Remove(removeset);
                            return;
                        }
                        dataRow[0] = "1";
                        DtMulti.Add(new KeyValuesDataView(dataRow[UniqueClm].ToString(), dataRow));
                    }
                    else
                    {
                        GarreDor.Common.AppMessages.DisplayAlertMessage(null, "This line is Inactive / Blocked , please select another one", 2);
                        return;
                    }
                }
                else
                {
                    foreach (KeyValuesDataView removeset in DtMulti.Where(x => x.Value == dataRow[UniqueClm].ToString()))
                    {
                        dataRow[0] = "0";
                        DtMulti.Remove(removeset);
                        return;
                    }
                    dataRow[0] = "1";
                    DtMulti.Add(new KeyValuesDataView(dataRow[UniqueClm].ToString(), dataRow));
                }
                e.Handled = true;
                return;
            }
            else if (dataGrid1.Items != null && dataGrid1.Items.Count > 0)
            {
                switch (e.Key)
                {
                    case System.Windows.Input.Key.Down:
                        // The first Down after a load in multi-select mode only arms Space; later
                        // presses move down and wrap from the last row to the first.
                        if (downkey == false && UniqueClm != "")
                        {
                            downkey = true;
                        }

                        else if (dataGrid1.SelectedIndex == dataGrid1.Items.Count - 1)
                        {
                            dataGrid1.SelectedIndex = 0;
                            dataGrid1.ScrollIntoView(dataGrid1.SelectedItem);
                            downkey = true;
                        }
                        else
                        {
                            dataGrid1.SelectedIndex = dataGrid1.SelectedIndex + 1;
                            dataGrid1.ScrollIntoView(dataGrid1.SelectedItem);
                            downkey = true;
                        }
                        break;
                    case System.Windows.Input.Key.Up:
                        // Up wraps from the first row to the last. Next (Page Down) jumps to the
                        // last row and Prior (Page Up) to the first.
                        if (dataGrid1.SelectedIndex > 0)
                        {
                            dataGrid1.SelectedIndex = dataGrid1.SelectedIndex - 1;
                            downkey = true;
                        }
                        else
                        {
                            try
                            {
                                dataGrid1.SelectedIndex = dataGrid1.Items.Count - 1;
                                downkey = true;
                            }
                            catch
                            {
                                dataGrid1.SelectedIndex = 0;
                            }

                        }

                        dataGrid1.ScrollIntoView(dataGrid1.SelectedItem);
                        break;
                    case System.Windows.Input.Key.Next:
                        try
                        {
                            dataGrid1.SelectedIndex = dataGrid1.Items.Count - 1;
                            dataGrid1.ScrollIntoView(dataGrid1.SelectedItem);
                            downkey = true;
                        }
                        catch
                        {
                            dataGrid1.SelectedIndex = 0;
                            dataGrid1.ScrollIntoView(dataGrid1.SelectedItem);
                        }
                        break;
                    case System.Windows.Input.Key.Prior:
                        try
                        {
                            dataGrid1.SelectedIndex = 0;
                            dataGrid1.ScrollIntoView(dataGrid1.SelectedItem);
                            downkey = true;
                        }
                        catch
                        {
                            dataGrid1.SelectedIndex = 0;
                            dataGrid1.ScrollIntoView(dataGrid1.SelectedItem);
                        }
                        break;
                }
            }

            // Marking these keys handled stops the DataGrid from moving the selection a second
            // time.
            if (e.Key == System.Windows.Input.Key.Down || e.Key == System.Windows.Input.Key.Up || e.Key == System.Windows.Input.Key.Prior || e.Key == System.Windows.Input.Key.Next)
            {
                e.Handled = true;
            }
        }
        private void dataGrid1_AutoGeneratedColumns(object sender, EventArgs e)
        {
            // Columns can appear before the header template exists, so focusing the filter box is
            // retried here until it succeeds once.
            if (!FocusFixed)
            {
                setFocusonFirstTextBox();
                dataGrid1.UpdateLayout();
                dataGrid1.ApplyTemplate();
            }
        }
        private void dataGrid1_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // In multi-select mode a mouse press toggles the tick on whatever
            // dataGrid1.SelectedItem is when the event fires. e.Handled stays false so normal
            // click handling goes on.
            if (UniqueClm == "")
            {
                return;
            }
            if (dataGrid1.SelectedIndex >= 0)
            {
                System.Data.DataRowView dataRow = (System.Data.DataRowView)dataGrid1.SelectedItem;

                if (dataRow.DataView.Table.Columns.Contains("Status"))
                {
                    if (!(dataRow.Row["Status"].ToString().Equals("0")))
                    {
                        foreach (KeyValuesDataView removeset in DtMulti.Where(x => x.Value == dataRow[UniqueClm].ToString()))
                        {
                            dataRow[0] = "0";
                            DtMulti.Remove(removeset);
                            return;
                        }
                        dataRow[0] = "1";
                        DtMulti.Add(new KeyValuesDataView(dataRow[UniqueClm].ToString(), dataRow));

                    }
                    else
                    {
                        GarreDor.Common.AppMessages.DisplayAlertMessage(null, "This line is Inactive / Blocked , please select another one", 2);
                    }
                }
                else
                {
                    foreach (KeyValuesDataView removeset in DtMulti.Where(x => x.Value == dataRow[UniqueClm].ToString()))
                    {
                        dataRow[0] = "0";
                        DtMulti.Remove(removeset);
                        return;
                    }
                    dataRow[0] = "1";
                    DtMulti.Add(new KeyValuesDataView(dataRow[UniqueClm].ToString(), dataRow));
                }
                e.Handled = false;
            }

        }
        private void dataGrid1_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Works like Enter, except that in multi-select mode it sends DtMulti as it is, even
            // when nothing is ticked.
            if (dataGrid1.SelectedIndex >= 0)
            {
                System.Data.DataRowView selected = (System.Data.DataRowView)dataGrid1.SelectedItem;
                if (selected.DataView.Table.Columns.Contains("Status"))
                {
                    if (!(selected.Row["Status"].ToString().Equals("0")))
                    {
                        if (UniqueClm == "")
                        {
                            OnExecuteMethod(dataGrid1.SelectedItem, EventArgs.Empty);
                        }
                        else
                        {
                            OnExecuteMethod(DtMulti, EventArgs.Empty);
                        }

                    }
                    else
                    {
                        GarreDor.Common.AppMessages.DisplayAlertMessage(null, "This line is Inactive / Blocked , please select another one", 2);
                    }
                }
                else
                {
                    if (UniqueClm == "")
                    {
                        OnExecuteMethod(dataGrid1.SelectedItem, EventArgs.Empty);
                    }
                    else
                    {
                        OnExecuteMethod(DtMulti, EventArgs.Empty);
                    }
                }

                e.Handled = false;
            }

        }
        private void dataGrid1_LoadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
            // Row headers show 1-based numbers.
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();

            var row = e.Row;

            System.Data.DataRowView drv = (row.Item as System.Data.DataRowView);
            // Background brushes are applied in order, so a later rule overrides an earlier one:
            // Status "0" first, then Active "0", then the RowColorCode colour, then expiry.
            if (drv.DataView.Table.Columns.Contains("Status"))
            {
                if ((drv.Row["Status"].ToString().Equals("0")))
                {
                    e.Row.Background = this.FindResource("RedBackgroundBrush") as System.Windows.Media.Brush;
                }

            }

            if (drv.DataView.Table.Columns.Contains("Active"))
            {
                if ((drv.Row["Active"].ToString().Equals("0")))
                {
                    e.Row.Background = this.FindResource("activeBackgroundBrush") as System.Windows.Media.Brush;
                }
            }

            // A RowColorCode is applied only when the SALShowinColor setting is "1" and the code
            // is non-empty and not one of the three excluded values; a code that does not parse is
            // ignored.
            if (GarreDor.Common.GlobalVariables.GetConfiguration("SALShowinColor").Equals("1"))
            {
                if (drv.DataView.Table.Columns.Contains("RowColorCode") &&
                       !string.IsNullOrEmpty(drv.Row["RowColorCode"].ToString()) &&
                       !(drv.Row["RowColorCode"].ToString().Equals("#00FFFF")) &&
                       !(drv.Row["RowColorCode"].ToString().Equals("#FFFFFFFF")) && !(drv.Row["RowColorCode"].ToString().Equals("#00FFFFFF")))
                {
                    try
                    {
                        System.Windows.Media.Color Rowcolor =
                                   (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(drv.Row["RowColorCode"].ToString());
                        System.Windows.Media.SolidColorBrush rowcontrolcolor = new System.Windows.Media.SolidColorBrush(Rowcolor);
                        e.Row.Background = rowcontrolcolor;
                    }
                    catch
                    {
                    }

                }
            }

            if (drv.DataView.Table.Columns.Contains("ExpColor"))
            {
                // ExpColor holds the name of another column whose date is checked. With
                // AllowExpiryDaysSA set to 30, a date 20 days ahead turns the row red and one 40
                // days ahead does not; an empty or blank setting counts as 0, and a non-numeric
                // one throws from int.Parse.
                string str_newdocdate = new GarreDor.Common.ValidateFuncions().ChangeDateFormat(drv.Row[drv.Row["ExpColor"].ToString()].ToString());

                string str_brnNRVehicle_alert_days = GarreDor.Common.GlobalVariables.GetConfiguration("AllowExpiryDaysSA").ToString();
                if ((string.IsNullOrEmpty(str_brnNRVehicle_alert_days)) || (str_brnNRVehicle_alert_days.Trim().Length == 0))
                {
                    str_brnNRVehicle_alert_days = "0";
                }
                int str_Cus_alert_days = int.Parse(str_brnNRVehicle_alert_days);
                DateTime dat4 = System.Convert.ToDateTime(DateTime.Today);
                long str_days = System.Convert.ToInt64(str_Cus_alert_days);
                dat4 = dat4.AddDays(str_days);

                if (str_newdocdate != "")
                {
                    if (System.Convert.ToDateTime(str_newdocdate) <= System.DateTime.Now || System.Convert.ToDateTime(str_newdocdate) <= dat4)
                    {
                        e.Row.Background = this.FindResource("RedBackgroundBrush") as System.Windows.Media.Brush;

                    }
                }
            }

        }
        #endregion

        #region dataGrid1_LoadingRow

        public static T FindVisualChildByName<T>(System.Windows.DependencyObject parent, string name)
          where T : System.Windows.DependencyObject
        {
            // Depth-first search for the first descendant with the given Name. A match of another
            // type returns null without searching further.
            for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                System.Windows.DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
                string controlName = child.GetValue(System.Windows.FrameworkElement.NameProperty) as string;
                if (controlName == name)
                    return child as T;
                // recursively drill down the tree
                T foundChild = FindVisualChildByName<T>(child, name);
                if (foundChild != null) return foundChild;
            }
            return null;
        }

        #endregion


        private void CheckBox_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox chk = sender as System.Windows.Controls.CheckBox;

            // The checkbox Tag holds a column name, which is turned into the grid index saved when
            // the columns were built. Unticking clears that column's filter text before hiding it,
            // and the window is resized keeping the info panel height.
            if (chk.IsChecked.Value)
            {
                dataGrid1.Columns[GarreDor.Common.DataClass.CurrentProperty(this.dm.ColumnProp, chk.Tag.ToString()).ColumnIndex].Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                setFocusonFirstTextBox(GarreDor.Common.DataClass.CurrentProperty(this.dm.ColumnProp, chk.Tag.ToString()).ColumnIndex, "", false);
                dataGrid1.Columns[GarreDor.Common.DataClass.CurrentProperty(this.dm.ColumnProp, chk.Tag.ToString()).ColumnIndex].Visibility = System.Windows.Visibility.Hidden;
            }
            ReSetWindowWidth(-1);
        }
        #endregion

        #region INotifyPropertyChanged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string prop)
        {
            // The handler is read once and checked for null before it is called, so nothing is
            // raised when there are no subscribers.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
            }
        }

        #endregion

        #region Match window

        #region Eventhandler

        /// <summary>
        /// To Create Event
        /// </summary>
        public event MyOwnLovEventHandler ExecuteMethod;

        /// <summary>
        /// To Get the Result
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnExecuteMethod(object sender, EventArgs e)
        {
            // A DtMulti collection, recognised by its full type name, is converted to an
            // ObservableCollection of DataRowView. Anything else, a single DataRowView or null, is
            // passed on as it is, so handlers receive one of those three shapes.
            if (ExecuteMethod != null)
            {
                if (sender != null && sender.GetType().ToString() == "System.Collections.ObjectModel.ObservableCollection`1[LOVFiltering.KeyValuesDataView]")
                {
                    System.Collections.ObjectModel.ObservableCollection<System.Data.DataRowView> Dt = new System.Collections.ObjectModel.ObservableCollection<System.Data.DataRowView>();
                    System.Collections.ObjectModel.ObservableCollection<KeyValuesDataView> Tmp = (System.Collections.ObjectModel.ObservableCollection<KeyValuesDataView>)(sender);
                    foreach (KeyValuesDataView DrU in Tmp)
                    {
                        Dt.Add(DrU.ObjValue);
                    }
                    ExecuteMethod(Dt, e);
                }
                else
                {
                    ExecuteMethod(sender, e);
                }

            }
        }

        #endregion

        #region Property

        #endregion
        #endregion

        #region DataFecthCompleted Event Handler
        public delegate void DataFecthCompletedEventHandler();
        public event DataFecthCompletedEventHandler DataFecthCompleted;
        public void RaiseDataFecthCompletedEvent()
        {
            // Raises DataFecthCompleted for any subscribers.
            if (DataFecthCompleted != null)
                DataFecthCompleted();
        }
        #endregion
        #region Override Method
        /// <summary>
        /// Handler that receives the selected row or rows
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void MyOwnLovEventHandler(object sender, EventArgs e);
        #endregion

        #region LOV Settings
        private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void btnSetting_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Opens the settings dialog modally, then reloads the definition and data so
                // changed settings show at once. Exceptions are swallowed.
                GarreDor.Common.LOVSettings a = new GarreDor.Common.LOVSettings(lovname);
                a.ShowDialog();
                LoadLovStructure(lovname);
                LoadLovData();
                a = null;
            }
            catch (System.Exception)
            {

            }
        }

        private static string SqlText(string value)
        {
            // Null becomes an empty string and single quotes are doubled, so O'Neil becomes
            // O''Neil.
            return (value ?? "").Replace("'", "''");
        }

        private void btnsave_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Only visible plain text columns are saved, by their SortMemberPath, which for
                // these columns comes from the bound column name; the checkbox column fails the
                // type-name check. Footer column widths are saved whatever their visibility.
                foreach (System.Windows.Controls.DataGridColumn dr in this.dataGrid1.Columns)
                {
                    if (dr.GetType().ToString() == "System.Windows.Controls.DataGridTextColumn")
                    {
                        if (dr.Visibility == System.Windows.Visibility.Visible)
                        {
                            new GarreDor.Common.DatabaseUtil().ExecuteStatement("Update lov_dtl Set ld_column_width='" + GarreDor.Common.CommonUtil.ConvertToInt(dr.Width.DisplayValue.ToString()) + "'" + " where ld_column_name='" + SqlText(dr.SortMemberPath) + "' and ld_id='" + SqlText(lovname) + "'");

                        }
                    }
                }
                if (FooterMode == "D")
                {
                    foreach (System.Windows.Controls.DataGridColumn dr in this.SummaryInfo.Columns)
                    {
                        if (dr.GetType().ToString() == "System.Windows.Controls.DataGridTextColumn")
                        {

                            new GarreDor.Common.DatabaseUtil().ExecuteStatement("Update LOV_Footer_Columns Set lfc_column_width='" + GarreDor.Common.CommonUtil.ConvertToInt(dr.Width.DisplayValue.ToString()) + "'" + " where lfc_column_name='" + SqlText(dr.SortMemberPath) + "' and lfc_id='" + SqlText(lovname) + "'");

                        }
                    }
                }

                // After saving, the definition and data are reloaded so the stored widths take
                // effect.
                GarreDor.Common.AppMessages.DisplayAlertMessage("Saved...LOV Id " + lovname);
                LoadLovStructure(lovname);
                LoadLovData();
            }
            catch
            {

            }

        }

        #endregion

        private void SummaryInfo_LoadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
        }


        private void AlterRow(System.Windows.Controls.DataGridRowEventArgs e)
        {
            try
            {
                // Colours individual SummaryInfo cells: cell 0 red when Active is "0", and the
                // expiry cell red within AllowExpiryDaysSA days, otherwise orange within
                // AlertExpiryDaysSA. With 30 and 60 configured, an expiry 45 days ahead is orange,
                // 10 days ahead red and 90 days ahead unchanged. Any exception is swallowed.
                var cell = GetCell(this.SummaryInfo, e.Row, 0);
                if (cell != null)
                {
                    bool found = false;
                    System.Data.DataRow currentRow = (e.Row.Item as System.Data.DataRowView).Row;
                    if (currentRow == null) { return; }
                    if (currentRow.Table.Columns.Contains("Active"))
                    {
                        if ((currentRow["Active"].ToString().Equals("0")))
                        {
                            cell.Background = System.Windows.Media.Brushes.Red;
                        }
                    }
                    if (currentRow.Table.Columns.Contains("ExpiryDate"))
                    {
                        var cell1 = GetCell(this.SummaryInfo, e.Row, this.ExpiryDateColumns);
                        if (cell1 == null) { return; }

                        string str_newdocdate = new GarreDor.Common.ValidateFuncions().ChangeDateFormat(currentRow["ExpiryDate"].ToString());

                        string str_brnNRVehicle_alert_days = GarreDor.Common.GlobalVariables.GetConfiguration("AllowExpiryDaysSA").ToString();
                        if ((string.IsNullOrEmpty(str_brnNRVehicle_alert_days)) || (str_brnNRVehicle_alert_days.Trim().Length == 0))
                        {
                            str_brnNRVehicle_alert_days = "0";
                        }
                        int str_Cus_alert_days = int.Parse(str_brnNRVehicle_alert_days);
                        DateTime dat4 = System.Convert.ToDateTime(DateTime.Today);
                        long str_days = System.Convert.ToInt64(str_Cus_alert_days);
                        dat4 = dat4.AddDays(str_days);

                        if (str_newdocdate != "")
                        {
                            if (System.Convert.ToDateTime(str_newdocdate) <= System.DateTime.Now || System.Convert.ToDateTime(str_newdocdate) <= dat4)
                            {
                                cell1.Background = System.Windows.Media.Brushes.Red;
                                found = true;
                            }
                        }
                        if (!found)
                        {
                            string str_brnNRVehicle_alert_days1 = GarreDor.Common.GlobalVariables.GetConfiguration("AlertExpiryDaysSA").ToString();
                            if ((string.IsNullOrEmpty(str_brnNRVehicle_alert_days1)) || (str_brnNRVehicle_alert_days1.Trim().Length == 0))
                            {
                                str_brnNRVehicle_alert_days1 = "0";
                            }
                            int str_Cus_alert_days1 = int.Parse(str_brnNRVehicle_alert_days1);
                            DateTime dat3 = System.Convert.ToDateTime(DateTime.Today);
                            long str_days1 = System.Convert.ToInt64(str_Cus_alert_days1);

                            dat3 = dat3.AddDays(str_days1);


                            if (System.Convert.ToDateTime(str_newdocdate) <= System.DateTime.Now || System.Convert.ToDateTime(str_newdocdate) <= dat3)
                            {
                                cell1.Background = System.Windows.Media.Brushes.Orange;

                            }


                        }
                    }

                }
            }
            catch
            {

            }
        }


        public static System.Windows.Controls.DataGridRow GetRow(System.Windows.Controls.DataGrid grid, int index)
        {
            // A virtualized row has no container, so the row is scrolled into view and the lookup
            // is tried once more; the result can still be null.
            System.Windows.Controls.DataGridRow row = grid.ItemContainerGenerator.ContainerFromIndex(index) as System.Windows.Controls.DataGridRow;
            if (row == null)
            {
                // May be virtualized, bring into view and try again.
                grid.ScrollIntoView(grid.Items[index]);
                row = (System.Windows.Controls.DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        /// <summary>
        /// Recursively search for an item in this subtree.
        /// </summary>
        /// <param name="parent">
        /// The parent element.
        /// </param>
        /// <returns>
        /// The first item that matches the submitted type parameter.
        /// If not matching item can be found, 
        /// a null parent is being returned.
        /// </returns>
        public static T GetVisualChild<T>(System.Windows.Media.Visual parent) where T : System.Windows.Media.Visual
        {
            // Depth-first search that returns the first descendant of type T, or null when there
            // is none.
            T child = default(T);

            int numVisuals = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                System.Windows.Media.Visual v = (System.Windows.Media.Visual)System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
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
        /// Get the cell of a specific row and column info.
        /// </summary>
        /// <param name="host">
        /// This represents the attached data grid control instance.
        /// </param>
        /// <param name="row">
        /// This represents the row of the cell that is being retrieved.
        /// </param>
        /// <param name="columnIndex">
        /// This represents the column index of the cell that is being retrieved.
        /// </param>
        /// <returns>
        /// Returns a cell of a specific row in a column.
        /// </returns>
        public static System.Windows.Controls.DataGridCell GetCell(System.Windows.Controls.DataGrid host, System.Windows.Controls.DataGridRow row, int columnIndex)
        {
            // Finds the row's cells presenter and returns the cell container at the column index.
            // If the cell is virtualized, row and column are scrolled into view and the lookup is
            // tried once more.
            if (row == null)
            {
                return null;
            }

            System.Windows.Controls.Primitives.DataGridCellsPresenter cp = GetVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(row);
            if (cp == null)
            {
                return null;
            }

            System.Windows.Controls.DataGridCell cell = (System.Windows.Controls.DataGridCell)cp.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            if (cell == null)
            {
                // May be virtualized, bring into view and try again

                host.ScrollIntoView(row, host.Columns[columnIndex]);
                cell = (System.Windows.Controls.DataGridCell)cp.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            }
            return cell;


        }

    }
}
