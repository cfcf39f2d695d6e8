/*
 * Hosts a WPF DataGrid for keyboard-driven, row-by-row entry of LoyaltyModel rows. Assigning
 * TransactionId runs the getTranData procedure, builds one column per returned row, and stores
 * that table in DataProperty, which most handlers later query for a column's type, limits, lookup
 * name and position. Enter validates the current cell and moves to the next editable column; after
 * the last one, a new row is appended, seeded from the previous row's end amount or end point. The
 * RowMode field, RowOperationFinished and RowNavaigationActivated together track whether the user
 * is entering a row, editing one, deleting one or browsing finished rows. The host reacts through
 * the FocusNextControl, RowCompleted and GridPopulated events and through the public focus and
 * clear methods.
 */
using System.Windows.Controls;
using DataGridHelper = Microsoft.Windows.Controls.DataGridHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using GarreDor.Common;

namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for LoyaltyGrid.xaml
    /// </summary>
    public partial class LoyaltyGrid : UserControl, INotifyPropertyChanged
    {
        #region Created Events
        /// <summary>
        /// Raised by OnFocusNextControl, which runs from the OK button and from F3 once the current
        /// row is finished.
        /// </summary>
        public event EventHandler FocusNextControl;

        /// <summary>
        /// Raised on every assignment to RowOperationFinished, even when the value does not change,
        /// so one state change can fire it several times.
        /// </summary>
        public event EventHandler RowCompleted;

        /// <summary>
        /// Raised by OnGridPopulate with the RowOperationFinished value as the sender.
        /// </summary>
        public event EventHandler GridPopulated;
        #endregion

        #region Declaration Section
        /// <summary>
        /// Column metadata for the grid; loadData fills ColumnProperties, and CurrentProperty,
        /// NextColumn and PreviousColumn read from it. Key and text handlers call CurrentProperty
        /// on the current column, so columns must be loaded before the user types.
        /// </summary>
        public DataClass DataProperty = new DataClass();
        /// <summary>
        /// DataSet returned by getTranData; table 0 holds one row per grid column.
        /// </summary>
        private DataSet colProp;
        private bool IsReverseEntry = false;
        private string _SubGroupFilter;
        private int _LoyaltyFor;
        private bool _RowOperationFinished = true;
        /// <summary>
        /// The collection bound as the grid's ItemsSource; InitTrans replaces it with a new
        /// instance and rebinds the grid.
        /// </summary>
        private ObservableCollection<LoyaltyModel> TranData;
        private LoyaltyMaster HeaderDataList;
        /// <summary>
        /// Slno given to the next appended row; it is incremented after each row is added.
        /// </summary>
        private int RowSerialNo;
        /// <summary>
        /// Zero-based index of the row being worked on, kept up to date by hand in the key,
        /// selection and row methods rather than read from the grid each time.
        /// </summary>
        public int CurrentRowIndex = 0;
        /// <summary>
        /// Values used in this class: 0 initial, 1 entering a new row, 2 editing an existing row
        /// (F5), 3 deleting (F8), 4 browsing rows read-only.
        /// </summary>
        private int _RowMode = 0;
        protected virtual void OnFocusNextControl()
        {
            if (this.FocusNextControl != null)
            {
                // The sender passed is the boxed TransactionId value, not this control.
                this.FocusNextControl(TransactionId, EventArgs.Empty);
            }
        }
        protected virtual void OnRowComplete()
        {
            if (this.RowCompleted != null)
            {
                // The sender is the boxed RowOperationFinished value, so handlers cast it to bool
                // to learn whether the row is complete.
                this.RowCompleted(this.RowOperationFinished, EventArgs.Empty);
            }
        }
        protected virtual void OnGridPopulate()
        {
            if (this.GridPopulated != null)
            {
                this.GridPopulated(this.RowOperationFinished, EventArgs.Empty);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String prop)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Last cell reported by SelectedCellsChanged; myGrid_Loaded and the public SetFocusEdit
        /// use it to put that cell back into edit mode.
        /// </summary>
        System.Windows.Controls.DataGridCell CurrentSelectedCell;
        /// <summary>
        /// True only while the lookup dialog opened by CallLov is showing.
        /// </summary>
        bool LovOpened;
        /// <summary>
        /// Stays false until SetIntialFocus first runs, so Loaded events raised before that do not
        /// try to restore focus.
        /// </summary>
        private bool GridLoaded = false;
        /// <summary>
        /// True while the user is browsing finished rows with the arrow keys; in that state
        /// PreviewKeyDown swallows typing, Backspace and Delete.
        /// </summary>
        private bool RowNavaigationActivated = false;

        /// <summary>
        /// DisplayIndex of the last selected cell; Left and Right navigation step from this value.
        /// </summary>
        private int CurrentColumnIndex = 0;

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Registered under the name TransactionId with default 0; loadData and the row logic
        /// compare it against specific ids.
        /// </summary>
        public static readonly DependencyProperty TranIdProperty =
            DependencyProperty.Register("TransactionId", typeof(int), typeof(LoyaltyGrid), new PropertyMetadata(0));

        /// <summary>
        /// loadData is called from this CLR setter, so it runs only when code assigns the property
        /// and only for values above 0; a value that reaches the dependency property only through
        /// SetValue, such as from a binding, does not rebuild the columns.
        /// </summary>
        public int TransactionId
        {
            get { return (int)GetValue(TranIdProperty); }
            set {
                SetValue(TranIdProperty, value);
                if (value > 0)
                {
                    loadData(value);
                }
            }
        }

        public string SubGroupFilter
        {
            get { return _SubGroupFilter; }
            set { _SubGroupFilter = value; }
        }

        /// <summary>
        /// loadData reads this for ids 206, 209 and 210 to title the EqualValue column, so it must
        /// be set before TransactionId.
        /// </summary>
        public int LoyaltyFor
        {
            get { return _LoyaltyFor; }
            set { _LoyaltyFor = value; }
        }

        /// <summary>
        /// Default 1; a value of 4 puts the control in view-only behaviour across the key, mouse
        /// and focus handlers.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("OperationMode", typeof(int),
            typeof(LoyaltyGrid), new PropertyMetadata(1));


        /// <summary>
        /// Setting this from code also runs ModeChangedEvent, which for 2 appends an entry row and
        /// for 4 moves to the first row.
        /// </summary>
        public int OperationMode
        {
            get { return (int)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value);
            ModeChangedEvent(value);
            }
        }

        /// <summary>
        /// The CLR TransDetailData property below reads and writes the TranData field rather than
        /// this dependency property.
        /// </summary>
        public static readonly DependencyProperty TransDetailDataProperty =
        DependencyProperty.Register("TransDetailData", typeof(ObservableCollection<LoyaltyModel>), typeof(LoyaltyGrid));

        public static readonly DependencyProperty RowNavigationProperty =
            DependencyProperty.Register("AllowRowNavigation", typeof(bool), typeof(LoyaltyGrid), new PropertyMetadata(true));


        /// <summary>
        /// Also gates F5/F8 in PreviewKeyDown and the edit panel in EnableDisableEditRowButton;
        /// setting it to false hides the panel at once.
        /// </summary>
        public bool AllowRowNavigation
        {
            get { return (bool)GetValue(RowNavigationProperty); }
            set
            {
                SetValue(RowNavigationProperty, value);
                if (!value)
                {
                    panEditBtn.Visibility = Visibility.Hidden;
                }
            }
        }

        public static readonly DependencyProperty TransactionTypeProperty =
            DependencyProperty.Register("IsChequeTransaction", typeof(bool), typeof(LoyaltyGrid), new PropertyMetadata(true));

        public static readonly DependencyProperty VoucherTypeIdProperty =
            DependencyProperty.Register("VoucherTypeID", typeof(int), typeof(LoyaltyGrid), new PropertyMetadata(1));

        public static readonly DependencyProperty ShowAdjustBillWindowProperty =
            DependencyProperty.Register("ShowAdjustBillWindow", typeof(bool), typeof(LoyaltyGrid), new PropertyMetadata(true));

        /// <summary>
        /// Exposed for the host through the dependency property; it is not read anywhere in this
        /// class.
        /// </summary>
        public bool ShowAdjustBillWindow
        {
            get { return (bool)GetValue(ShowAdjustBillWindowProperty); }
            set { SetValue(ShowAdjustBillWindowProperty, value); }
        }
        #endregion

        #region Custom Properties
        /// <summary>
        /// Assigning this replaces the field directly; InitTrans also replaces the field without
        /// raising a notification.
        /// </summary>
        public LoyaltyMaster HeaderData
        {
            get
            {
                return HeaderDataList;
            }
            set
            {
                HeaderDataList = value;
                this.NotifyPropertyChanged("HeaderDataList");
            }
        }

        /// <summary>
        /// The setter copies the items into the existing TranData rather than swapping the
        /// instance, so the grid's ItemsSource keeps the same collection; a null value throws in
        /// the foreach.
        /// </summary>
        public ObservableCollection<LoyaltyModel> TransDetailData
        {
            get
            {
                return TranData;
            }
            set
            {
                TranData.Clear();
                foreach (LoyaltyModel tls in value)
                {
                    TranData.Add(tls);
                }

                this.NotifyPropertyChanged("TranData");
            }
        }

        /// <summary>
        /// One-based form of CurrentRowIndex; for example, index 2 is reported as 3.
        /// </summary>
        public int CurrentRowPosition
        {
            get
            {
                return CurrentRowIndex + 1;
            }
        }


        private int RowMode
        {
            get
            {
                return _RowMode;
            }
            set
            {
                _RowMode = value;
            }
        }

        /// <summary>
        /// Returns the built-in no-op command, available for XAML to bind keys or buttons to
        /// nothing.
        /// </summary>
        public ICommand NotACommand
        {
            get { return ApplicationCommands.NotACommand; }
        }

        /// <summary>
        /// Each assignment enables or disables the OK button to match and raises RowCompleted, so
        /// OK is usable only while a row is finished.
        /// </summary>
        private bool RowOperationFinished
        {
            get { return _RowOperationFinished; }
            set
            {
                _RowOperationFinished = value;
                btnOk.IsEnabled = value;
                OnRowComplete();
            }
        }
        #endregion

        #region Common functions
        /// <summary>
        /// InitializeComponent must run first because the handlers and InitTrans use myGrid, btnOk
        /// and panEditBtn. The grid allows only one selected cell, which the selection and
        /// edit-cell logic depends on, and InitTrans seeds a single blank entry row.
        /// </summary>
        public LoyaltyGrid()
        {
            InitializeComponent();
            myGrid.SelectionMode = System.Windows.Controls.DataGridSelectionMode.Single;
            myGrid.SelectionUnit = System.Windows.Controls.DataGridSelectionUnit.Cell;
            this.myGrid.PreviewKeyDown += new KeyEventHandler(myGrid_PreviewKeyDown);
            this.myGrid.PreviewKeyUp += new KeyEventHandler(myGrid_PreviewKeyUp);
            this.myGrid.PreviewTextInput += new TextCompositionEventHandler(myGrid_PreviewTextInput);
            this.myGrid.Loaded += new System.Windows.RoutedEventHandler(myGrid_Loaded);
            this.myGrid.SelectedCellsChanged += new System.Windows.Controls.SelectedCellsChangedEventHandler(myGrid_SelectedCellsChanged);
            myGrid.MouseDown += new MouseButtonEventHandler(myGrid_MouseDown);
            this.SizeChanged += new System.Windows.SizeChangedEventHandler(LoyaltyGrid_SizeChanged);
            InitTrans();
        }     

        #endregion

        #region button Events

        /// <summary>
        /// Maps the two panel buttons onto the same code path as the F5 and F8 keys; any other
        /// button name does nothing.
        /// </summary>
        private void btnEditDeleteRow_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null && btn.Name.Equals("btnEditRow"))
            {
                DoEditDelete(Key.F5);
            }
            else
            {
                if (btn != null && btn.Name.Equals("btnDeleteRow"))
                    DoEditDelete(Key.F8);
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            OnFocusNextControl();
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Copies the grid's current item position into CurrentRowIndex.
        /// </summary>
        private void Items_CurrentChanged(object sender, EventArgs e)
        {
            CurrentRowIndex = myGrid.Items.CurrentPosition;
        }
        private void LoyaltyGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        /// <summary>
        /// Rebuilds the columns from the getTranData result. Each row gives the column name (used
        /// as both the Name property and the binding path), the header text, the width, a visible
        /// flag, a type and a format.
        /// </summary>
        private void loadData(int tranid)
        {
            try
            {
                myGrid.Columns.Clear();
                List<KeyValuePair> parameter = new List<KeyValuePair>();
                parameter.Add(new KeyValuePair("@tranid", tranid));

                // The procedure is called with the single @tranid parameter; its table 0 becomes
                // DataProperty.ColumnProperties before any column is built, because GetStyleName
                // reads it.
                colProp = new DatabaseUtil().ExecuteDataSetProcedure("getTranData", parameter, false);
                DataProperty.ColumnProperties = colProp.Tables[0];
                ExDataGridTextColumn c;
                double width;
                foreach (DataRow dr in colProp.Tables[0].Rows)
                {
                    c = new ExDataGridTextColumn();
                    c.SetValue(ExDataGridTextColumn.NameProperty, dr["td_column_name"].ToString());
                    c.Header = dr["langstring"].ToString();
                    c.Binding = new Binding(dr["td_column_name"].ToString());
                    // A width that does not parse throws here; the outer catch shows a warning and
                    // logs it, leaving only the columns added before that row.
                    width = double.Parse(dr["td_column_width"].ToString());
                    c.Width = new System.Windows.Controls.DataGridLength(width);

                    // A width of 0 or a visible flag of "0" collapses the column while still
                    // keeping it in Columns, so column positions stay aligned with the metadata
                    // rows.
                    if (width == 0 || dr["td_column_visible"].ToString().Equals("0"))
                    {
                        c.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    c.CellStyle = (Style)this.FindResource(GetStyleName(c));

                    // The binding set above is replaced by priority: a monthyear type gets
                    // MonthYearFormat, then a numeric format gets a formatted path, then a date
                    // type gets DateFormat, and otherwise a plain binding is used.
                    if (dr["td_column_type"].ToString().ToLower().Equals("monthyear"))
                    {
                        c.Binding = new Binding(dr["td_column_name"].ToString()) { Converter = new MonthYearFormat() };
                    }
                    else if (dr["td_column_format"].ToString().ToLower().Equals("numeric"))
                    {
                        // The path is the result of formatting GlobalVariables.DecimalFormat with
                        // the column name, so that format string must produce a valid binding path
                        // that contains the name.
                        c.Binding = new Binding(string.Format(GlobalVariables.DecimalFormat, dr["td_column_name"]));
                    }
                    else if (dr["td_column_type"].ToString().ToLower().Equals("date"))
                    {
                        c.Binding = new Binding(dr["td_column_name"].ToString()) { Converter = new DateFormat() };
                    }
                    else
                    {
                        c.Binding = new Binding(dr["td_column_name"].ToString());
                    }

                    // This type check is case-sensitive, unlike the lower-cased checks above.
                    if (dr["td_column_type"].ToString().Equals("label"))
                    {
                        c.IsReadOnly = true;
                    }
                    myGrid.Columns.Add(c);
                }
                // For these three ids the EqualValue column header depends on LoyaltyFor: 1 gives
                // "Point", any other value gives "Amount".
                if (TransactionId == 206 || TransactionId == 209 || TransactionId == 210)
                {
                    if (LoyaltyFor == 1)
                        myGrid.Columns[DataProperty.CurrentProperty("EqualValue").ColumnPosition].Header = "Point";
                    else
                        myGrid.Columns[DataProperty.CurrentProperty("EqualValue").ColumnPosition].Header = "Amount";
                }

            }
            catch (Exception Err)
            {
                AppMessages.DisplayMessage("Warning", "Warning", Err.Message);
                CommonUtil.WriteErrorLog(Err);
            }
        }

        /// <summary>
        /// Returns NormalNumberCellStyle for columns whose metadata alignment is exactly "right",
        /// and NormalCellStyle otherwise; if the lookup throws, for example for an unknown column,
        /// the default is kept.
        /// </summary>
        private string GetStyleName(System.Windows.Controls.DataGridColumn c)
        {
            string retVal = "NormalCellStyle";
            try
            {
                if (DataProperty.CurrentProperty(c.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnAlign.Equals("right"))
                {
                    retVal = "NormalNumberCellStyle";
                }
            }
            catch
            {
            }
            return retVal;
        }
        /// <summary>
        /// Always disables OK first. Mode 2 appends a blank row numbered one above the highest
        /// existing Slno and enters its first editable cell in RowMode 1; mode 4 moves the grid's
        /// current item to the first row; any other mode only disables OK.
        /// </summary>
        private void ModeChangedEvent(int value)
        {
            btnOk.IsEnabled = false;
            LoyaltyModel tl;
            System.Windows.Controls.DataGridCell cell;
            switch (value)
            {
                case 2: // Edit record
                    if (TransDetailData.Count > 0)
                    {
                        // Max throws on an empty sequence, hence the count check; for example,
                        // Slnos 1, 2 and 5 give a new Slno of 6 and leave RowSerialNo at 7.
                        RowSerialNo = TransDetailData.Max(m => m.Slno) + 1;
                    }
                    else
                    {
                        RowSerialNo = 1;
                    }
                    tl = new LoyaltyModel();
                    tl.Slno = RowSerialNo;
                    TranData.Add(tl);
                    RowSerialNo++;
                    CurrentRowIndex = myGrid.Items.Count - 1;
                    cell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 0, DataProperty);
                    RowMode = 1;
                    RowNavaigationActivated = false;
                    SetFocusEdit(cell);
                    break;
                case 4: // view record
                    myGrid.Items.MoveCurrentToFirst();
                    CurrentRowIndex = myGrid.Items.CurrentPosition;
                    cell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 0, DataProperty);
                    break;
            }
        }

        /// <summary>
        /// An argument of 0 means the current row, so row 0 is only reached when CurrentRowIndex is
        /// 0; an out-of-range index is swallowed.
        /// </summary>
        public void loaddetails(int rowno = 0)
        {
            try
            {
                if (rowno == 0)
                    rowno = CurrentRowIndex;
                LoyaltyModel selectedRow = myGrid.Items[rowno] as LoyaltyModel;

            }
            catch
            {

            }
        }


        /// <summary>
        /// Runs on key release, after the text box has applied Backspace or Delete, so
        /// ClearTextBoxValue sees the text as it is after deletion.
        /// </summary>
        private void myGrid_PreviewKeyUp(object sender, KeyEventArgs e)
        {

            if (OperationMode != 4 && RowMode != 4)
            {
                if (!RowOperationFinished)
                {
                    if (e.Key == Key.Back || e.Key == Key.Delete)
                    {
                        ClearTextBoxValue();
                    }
                }
            }
        }
        /// <summary>
        /// Acts only while a row is in progress and the cell's txtItem box is blank. For
        /// ProductName it zeroes the product code and name, so ValidateCell performs the product
        /// lookup again on Enter; other columns are left unchanged.
        /// </summary>
        private void ClearTextBoxValue()
        {
            if (RowOperationFinished)
                return;
            TextBox ctl = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
            if (ctl != null)
            {
                if (ctl.Text.Trim().Equals(""))
                {
                    LoyaltyModel selectedRow = myGrid.Items[CurrentRowIndex] as LoyaltyModel;
                    switch (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString())
                    {
                        case "ProductName":
                            {
                                selectedRow.ProductCode = 0;
                                selectedRow.ProductName = "";
                                break;
                            }
                        default:
                            {
                                return;
                            }
                    }

                }
            }
        }
        /// <summary>
        /// Checks each typed character against the current column's metadata type, and setting
        /// Handled to true drops the character. The numeric branch uses the helper's result as is,
        /// the others negate theirs, and types not listed, such as lov, accept any input. The check
        /// is skipped while browsing in RowMode 4.
        /// </summary>
        private void myGrid_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            if(RowMode != 4)
            { 
            DataModel dm = DataProperty.CurrentProperty(myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString());
            string coltype = dm.ColumnType.ToUpper();
            TextBox txt = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");

            switch (coltype)
            {
                case "MONTHYEAR":
                    e.Handled = !CommonUtil.IsValidMonthYear(txt, e.Text, "MONTHYEAR");
                    break;
                case "DATE":
                    e.Handled = !CommonUtil.IsValidDate(txt, e.Text);
                    break;
                case "INT":
                case "INTEGER":
                case "NUMBER":
                case "DECIMAL":
                case "UNSIGDECIMAL":
                case "UNSIGINT":
                    e.Handled = CommonUtil.CheckIsExceedMaxValue(txt, dm.MaxValue, e.Text, dm.DecimalPlace);
                    break;
                case "LOVWITHTEXT":
                case "TEXT":
                    e.Handled = !(CommonUtil.CheckIsExceedMaxLenght(txt, dm.MaxValue, e.Text));
                    break;
            }
            }
        }

        /// <summary>
        /// Outside view mode, mouse-down on the grid is marked handled, so movement between cells
        /// is expected to go through the keyboard handlers that keep CurrentRowIndex in step.
        /// </summary>
        private void myGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (OperationMode != 4)
                e.Handled = true;
        }
        /// <summary>
        /// Uses the last added cell, records its display index and row index, and puts it straight
        /// into edit mode through SetFocusEdit. Setting IsSelected on a cell elsewhere in this
        /// class leads here.
        /// </summary>
        private void myGrid_SelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
        {
            System.Windows.Controls.DataGridCell cell = null;
            if (e.AddedCells.Count > 0)
                cell = DataGridUtil.GetCell(e.AddedCells.Last());

            if (cell != null)
            {

                CurrentColumnIndex = cell.Column.DisplayIndex;
                CurrentSelectedCell = cell;

                if (CurrentRowIndex != DataGridUtil.GetRowIndex(cell))
                {
                    CurrentRowIndex = DataGridUtil.GetRowIndex(cell);
                }
                SetFocusEdit(cell);

            }
        }
        /// <summary>
        /// Once SetIntialFocus has run, a later Loaded event puts the last selected cell back into
        /// edit mode.
        /// </summary>
        private void myGrid_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!GridLoaded)
                return;
            if (CurrentSelectedCell != null)
                SetFocusEdit(CurrentSelectedCell);
        }
        /// <summary>
        /// Clears the row through ResetCurrentData, returns to the initial row state, restores the
        /// normal style on the current cell, then re-enters the first editable cell of the same
        /// row.
        /// </summary>
        private void ResetCurrentRow(LoyaltyModel selectedRow)
        {
            selectedRow.ResetCurrentData();
            RowNavaigationActivated = false;
            RowOperationFinished = true;
            RowMode = 0;
            System.Windows.Controls.DataGridCell cell = DataGridUtil.GetCell(myGrid.CurrentCell);
            if (cell != null)
            {
                cell.Style = (this.TryFindResource(GetStyleName(cell.Column)) as Style);
                cell.OnApplyTemplate();

            }
            SetIntialFocus();
        }

        /// <summary>
        /// Central keyboard dispatcher. Enter and Return, or Left outside browsing, validate the
        /// cell and move forward, or backward for Left. Up, Down and Right, or Left while browsing,
        /// navigate between rows and cells. F5 and F8 edit or delete a row, and F3 triggers OK.
        /// Other keys are either blocked while browsing or filtered by column type.
        /// </summary>
        private void myGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Escape)
            {
                // Escape inside an editing text box asks before clearing the row; it does nothing
                // in the AccountName column or while editing (mode 2) or browsing (mode 4).
                if (e.OriginalSource is TextBox && !myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("AccountName"))
                {
                    if (RowMode != 2 && RowMode != 4)
                    {

                        e.Handled = true;
                        if (AppMessages.DisplayConfirmMessage("Clear Current Row", "Clear Current Row", "Are You sure to clear this Row"))
                        {
                            LoyaltyModel selectedRow = myGrid.Items[CurrentRowIndex] as LoyaltyModel;
                            ResetCurrentRow(selectedRow);
                        }
                    }
                }
            }
            else if (e.Key == Key.Enter || e.Key == Key.Return || (e.Key == Key.Left && RowMode != 4))
            {
                e.Handled = true;
                // The key is consumed even in view mode, but movement happens only when the cell
                // validates and OperationMode is not 4; a failed validation leaves the caret in
                // the same cell.
                if (ValidateCell(myGrid.CurrentColumn) && OperationMode != 4)
                {
                    MoveNextColumn(myGrid.CurrentColumn, e.Key == Key.Left);
                }
            }
            else if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Right || (e.Key == Key.Left && RowMode == 4))
            {
                e.Handled = true;
                MoveCursorPosition(e.Key);
            }
            else if ((e.Key == Key.F5 || e.Key == Key.F8) && AllowRowNavigation)
            {
                // The key is not marked handled here, so it continues to the grid after the row
                // action.
                DoEditDelete(e.Key);
            }
            else if (e.Key == Key.F3 && RowOperationFinished)
            {
                btnOk_Click(null, null);
            }
            else
            {
                // While browsing, Backspace and Delete are swallowed so finished rows are not
                // changed by accident.
                if (e.Key == Key.Back || e.Key == Key.Delete)
                {
                    if (RowNavaigationActivated)
                    {
                        e.Handled = true;
                    }
                }
                else
                {
                    if (e.Key != Key.Back && e.Key != Key.Delete)
                    {
                        if (RowNavaigationActivated)
                        {
                            e.Handled = true;
                        }
                        else
                        {
                            // The type filter below applies only when the cell holds the txtItem
                            // edit box; the INT check inspects only the key, while the unsigned
                            // and decimal checks also receive the text box.
                            TextBox ctl = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
                            if (ctl != null)
                            {
                                string coltype = DataProperty.CurrentProperty(myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnType;
                                if (coltype.ToUpper().Equals("INT"))
                                {
                                    e.Handled = !CommonUtil.CheckIsInteger(e);
                                }
                                else if (coltype.ToUpper().Equals("UNSIGINT"))
                                {
                                    e.Handled = !CommonUtil.CheckIsInteger(ctl, e, true);
                                }
                                else if (coltype.ToUpper().Equals("DECIMAL"))
                                {
                                    e.Handled = !CommonUtil.CheckIsNumber(ctl, e);
                                }
                                else if (coltype.ToUpper().Equals("UNSIGDECIMAL"))
                                {
                                    e.Handled = !CommonUtil.CheckIsNumber(ctl, e, true);
                                }
                                else if (coltype.ToUpper().Equals("MONTHYEAR"))
                                {
                                    e.Handled = !CommonUtil.CheckIsDate(e);
                                }
                                else if (coltype.ToUpper().Equals("DATE"))
                                {
                                    e.Handled = !CommonUtil.CheckIsDate(e);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Marks the grid as loaded, finds the first editable cell of CurrentRowIndex through
        /// DataGridHelper, and enters it. The cell is read-only in view mode, or when editing an
        /// existing row while OperationMode is not 1. Any exception, such as no editable cell being
        /// found, is swallowed and focus stays where it was.
        /// </summary>
        public void SetIntialFocus()
        {
            try
            {
                GridLoaded = true;
                System.Windows.Controls.DataGridCell cell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 0, DataProperty);
                cell.IsSelected = true;
                bool editable = true;
                if (OperationMode != 1 && RowMode == 2)
                {
                    editable = false;
                }
                if (OperationMode == 4)
                {
                    editable = false;
                }
                SetFocusEdit(cell, editable);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Public entry point that re-enters edit mode on the last selected cell; it does nothing
        /// if no cell has been selected yet.
        /// </summary>
        public void SetFocusEdit()
        {
            if (CurrentSelectedCell != null)
            {
                SetFocusEdit(CurrentSelectedCell);
            }
        }
        private void SetFocusEdit(System.Windows.Controls.DataGridCell cell)
        {
            SetFocusEdit(cell, true);
        }
        /// <summary>
        /// Does nothing while browsing in RowMode 4. It reads the displayed text from the cell's
        /// TextBlock or TextBox before swapping in EditCellStyle, then forces the template so that
        /// the txtItem box exists, and copies the text into it. The text is selected only if the
        /// box was not already focused, then the box takes focus.
        /// </summary>
        private void SetFocusEdit(System.Windows.Controls.DataGridCell cell, bool Editable)
        {
            if (RowMode == 4)
                return;
            string txtvalue = "";
            string coltype = DataProperty.CurrentProperty(cell.Column.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnType;
            TextBlock txt = CommonUtil.FindChild<TextBlock>(cell, "");
            if (txt != null)
            {
                txtvalue = txt.Text;
            }
            else
            {
                TextBox ctl = CommonUtil.FindChild<TextBox>(cell, "");
                if (ctl != null)
                {
                    txtvalue = ctl.Text;
                }
            }
            // The style and IsEditing must be set before the template is applied, or FindChild
            // would not find the txtItem box from the edit template.
            cell.Style = (Style)this.FindResource("EditCellStyle");
            cell.IsEditing = true;
            cell.OnApplyTemplate();
            cell.InvalidateArrange();
            cell.ApplyTemplate();
            TextBox ci = CommonUtil.FindChild<TextBox>(cell, "txtItem");
            if (ci != null)
            {
                ci.Text = txtvalue;
                if (!ci.IsFocused)
                    ci.SelectAll();
                ci.Focus();
                if (!Editable)
                {
                    ci.IsReadOnly = true;
                }
                // In new-row modes, landing on a column whose type is exactly "lov" validates it
                // at once and advances on success, so the lookup dialog opens or the cell is
                // passed over without waiting for Enter.
                if (RowMode == 1 || RowMode == 0)
                {
                    if (DataProperty.CurrentProperty(cell.Column.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnType.Equals("lov"))
                    {
                        if (ValidateCell(cell.Column))
                            MoveNextColumn(cell.Column);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the current column's display index together with CurrentRowIndex.
        /// </summary>
        public void SetFocusToCell()
        {
            SetFocusToCell(myGrid.CurrentColumn.DisplayIndex);
        }
        /// <summary>
        /// Selects and focuses the cell at CurrentRowIndex and the given column without editing it,
        /// which is how browsing mode shows a row. A missing cell is ignored and exceptions are
        /// logged.
        /// </summary>
        public void SetFocusToCell(int ColIndex)
        {
            try
            {
                System.Windows.Controls.DataGridCell cell = DataGridUtil.GetCell(this.myGrid, CurrentRowIndex, ColIndex);
                if (cell != null)
                {
                    cell.IsEditing = false;
                    cell.IsSelected = true;
                    cell.IsEnabled = true;
                    cell.Focusable = true;
                    cell.Focus();
                }
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Same as the index overload but for a cell already resolved, such as one returned by
        /// GetPreviousCell or GetNextCell; null is ignored.
        /// </summary>
        public void SetFocusToCell(System.Windows.Controls.DataGridCell cell)
        {
            try
            {
                if (cell != null)
                {
                    cell.IsEditing = false;
                    cell.IsSelected = true;
                    cell.IsEnabled = true;
                    cell.Focusable = true;
                    cell.Focus();
                }
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Acts only when the current row is finished or being browsed. F5 switches to edit mode 2
        /// on the current row and refocuses it. F8 asks for confirmation, removes the row if
        /// SaveData reports success, then goes to entry if the next row is the last item, or
        /// browses otherwise. It returns false only when the user declines the deletion.
        /// </summary>
        private bool DoEditDelete(Key key)
        {
            bool ret = true;
            try
            {
                if (RowNavaigationActivated || RowOperationFinished)
                {

                    // The row is read before any change; an index outside Items throws and is
                    // caught and logged below.
                    LoyaltyModel selectedRow = myGrid.Items[CurrentRowIndex] as LoyaltyModel;
                    if (key == Key.F5)
                    {
                        if (ret)
                        {
                            RowOperationFinished = false;
                            RowNavaigationActivated = false;
                            RowMode = 2;
                            SetIntialFocus();
                        }
                    }
                    else
                    {
                        if (ret)
                        {
                            MessageWindow mw = new MessageWindow("Success", "Confirmation", "Are You sure to Delete this Row", true, "No");
                            // ShowDialog returns a nullable bool, and the cast assumes the dialog
                            // set a result.
                            ret = (bool)mw.ShowDialog();
                            if (ret)
                            {

                                RowOperationFinished = false;
                                RowNavaigationActivated = false;
                                RowMode = 3;

                                bool issaved = SaveData(selectedRow);
                                if (issaved)
                                {
                                    TranData.RemoveAt(CurrentRowIndex);
                                }
                                RowMode = 1;
                                RefreshRowNumber();
                                RowOperationFinished = true;
                                // After the removal, CurrentRowIndex points at the following row;
                                // for example, deleting index 1 of 3 items leaves 2 items, and
                                // index 1 is now the last, so entry resumes there.
                                if (CurrentRowIndex == myGrid.Items.Count - 1)
                                {
                                    RowNavaigationActivated = false;
                                    RowMode = 1;
                                    SetIntialFocus();
                                }
                                else
                                {
                                    RowNavaigationActivated = true;
                                    RowMode = 4;
                                    // Ids 202 and 203 put browsing focus on ProductName; every
                                    // other id uses the ConditionName column, so that column must
                                    // exist in the metadata.
                                    if (TransactionId == 202 || TransactionId == 203)
                                    {
                                        SetFocusToCell(DataProperty.CurrentProperty("ProductName").ColumnPosition);
                                    }
                                    else
                                    {
                                        SetFocusToCell(DataProperty.CurrentProperty("ConditionName").ColumnPosition);
                                    }
                                }
                            }
                        }
                    }
                    // Runs after both F5 and F8 so the panel matches the new row state.
                    EnableDisableEditRowButton();
                }

            }
            catch (Exception Err)
            {
                CommonUtil.WriteErrorLog(Err);
            }
            return ret;
        }
        /// <summary>
        /// Returns true straight away in view or browsing mode; otherwise it constructs SaveData
        /// with the current RowMode and returns true unless that throws, in which case the error is
        /// logged and false is returned.
        /// </summary>
        private bool SaveData(LoyaltyModel data)
        {
            bool Isvalid = false;
            try
            {
                if (OperationMode.Equals(4) || RowMode.Equals(4))
                {
                    Isvalid = true;
                }
                else
                {
                    Isvalid = true;
                    SaveData svd = new SaveData(RowMode);
                }
            }
            catch (Exception err)
            {
                CommonUtil.WriteErrorLog(err);

                Isvalid = false;
            }

            return Isvalid;
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Resets the rows to one blank entry row; the columns built by loadData are kept.
        /// </summary>
        public void ClearData()
        {
            InitTrans();
        }
        /// <summary>
        /// Lets the host put the caret back into the first editable cell of the current row.
        /// </summary>
        public void FocusActivate()
        {
            SetIntialFocus();
        }


        #endregion

        #region private functions

        /// <summary>
        /// Shows the edit and delete panel only when the row is finished or being browsed,
        /// navigation is allowed, the mode is not view, and the current row is not the last item;
        /// for example, with 4 items it is hidden at index 3.
        /// </summary>
        private void EnableDisableEditRowButton()
        {
            bool IsActive = false;
            if (RowOperationFinished || RowNavaigationActivated)
            {
                if (AllowRowNavigation && OperationMode != 4 && CurrentRowIndex < myGrid.Items.Count - 1 )
                {
                    IsActive = true;
                }
            }
            panEditBtn.Visibility = IsActive ? Visibility.Visible : Visibility.Hidden;
        }

        private void RefreshRowNumber()
        {
        }
        /// <summary>
        /// Starts a new collection holding one row with Slno and RowSerial set to 1, binds it to
        /// the grid, and sets the next serial to 2. Setting RowOperationFinished here enables OK
        /// and raises RowCompleted.
        /// </summary>
        private void InitTrans()
        {
            CurrentRowIndex = 0;
            RowSerialNo = 1;
            TranData = new ObservableCollection<LoyaltyModel>();
            TranData.Clear();
            HeaderDataList = new LoyaltyMaster();
            TranData.Add(new LoyaltyModel { Slno = RowSerialNo, RowSerial = RowSerialNo });
                myGrid.ItemsSource = TranData;
            RowSerialNo++;

            RowNavaigationActivated = false;
            RowOperationFinished = true;
            RowMode = 0;
            panEditBtn.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Forward-only shorthand used after a lov cell validates.
        /// </summary>
        private void MoveNextColumn(System.Windows.Controls.DataGridColumn col)
        {
            MoveNextColumn(col, false);
        }


        /// <summary>
        /// Asks DataProperty for the next or previous editable column, restores the normal style on
        /// the current cell, and selects the target cell, which the selection handler then puts
        /// into edit. A position of 0 means there is no further column, so display index 0 is never
        /// a target here. Moving backward from the first column stops with no change.
        /// </summary>
        private void MoveNextColumn(System.Windows.Controls.DataGridColumn col, bool MoveBack)
        {
            try
            {
                int nextColumnPosition = 0;

                if (MoveBack)
                {
                    nextColumnPosition = DataProperty.PreviousColumn(col.DisplayIndex, this.myGrid).ColumnPosition;
                }
                else
                {
                    nextColumnPosition = DataProperty.NextColumn(col.DisplayIndex, this.myGrid).ColumnPosition;
                }

                if (MoveBack && nextColumnPosition == 0)
                {
                    MoveBack = false;
                    return;
                }

                System.Windows.Controls.DataGridCell cell = DataGridUtil.GetCell(myGrid.CurrentCell);
                if (cell != null)
                {
                    cell.Style = (this.TryFindResource(GetStyleName(col)) as Style);
                    cell.OnApplyTemplate();
                }
                System.Windows.Controls.DataGridCell nextCell = null;

                if (nextColumnPosition > 0)
                {
                    // Setting IsSelected raises SelectedCellsChanged, and
                    // myGrid_SelectedCellsChanged then records the cell and enters edit mode on
                    // it.
                    nextCell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, nextColumnPosition, DataProperty, MoveBack);
                    if (nextCell != null)
                        nextCell.IsSelected = true;
                }

                // Moving forward with no column left completes the row: new-row modes append the
                // next entry row, while edit mode returns to entry or to browsing.
                if (nextColumnPosition == 0 || nextCell == null)
                {
                    if (!MoveBack)
                    {
                        
                        RowOperationFinished = true;
                        if (RowMode == 1 || RowMode == 0)
                        {
                            LoyaltyModel selectedRow = myGrid.Items[CurrentRowIndex] as LoyaltyModel;
                            LoyaltyModel tld = new LoyaltyModel();
                            tld.Slno = RowSerialNo;
                            // RowSerial is one above the highest in the collection; the collection
                            // is not empty here because the current row is in it.
                            tld.RowSerial = TransDetailData.Max(m => m.RowSerial) + 1;
                            string str = "";
                            if (TransactionId == 206)
                            {
                                if (CommonUtil.ConvertToDecimal(selectedRow.EndAmount) > 0)
                                {
                                    // The next row starts one unit after this row's end when that
                                    // end is positive; for example, an EndAmount of "500" gives a
                                    // StartAmount of "501", and "500.5" gives "501.5". Otherwise
                                    // the start stays blank.
                                    str = (CommonUtil.ConvertTodouble(selectedRow.EndAmount) + 1).ToString();
                                }
                                tld.StartAmount = str;
                                
                            }
                            else if (TransactionId == 207 || TransactionId == 208)
                            {
                                if (CommonUtil.ConvertToDecimal(selectedRow.EndPoint) > 0)
                                {
                                    str = (CommonUtil.ConvertTodouble(selectedRow.EndPoint) + 1).ToString();
                                }
                                tld.StartPoint = str;
                            }
                            TranData.Add(tld);

                            RowSerialNo++;

                            RowOperationFinished = true;
                            RowMode = 1;
                            CurrentRowIndex++;
                            SetIntialFocus();
                        }
                        else
                        {
                            // When the edited row is second to last, the next row is the entry
                            // row, so editing ends there; otherwise the next row is shown in
                            // browsing mode.
                            if (CurrentRowIndex == myGrid.Items.Count - 2)
                            {
                                RowNavaigationActivated = false;
                                RowOperationFinished = true;
                                CurrentRowIndex++;
                                RowMode = 1;
                                SetIntialFocus();
                            }
                            else
                            {
                                RowNavaigationActivated = true;
                                RowOperationFinished = false;
                                CurrentRowIndex++;
                                RowMode = 4;
                                if (TransactionId == 206)
                                {
                                    // Browsing focus goes to StartAmount for id 206 and to
                                    // StartPoint for ids 207 and 208; for other ids no cell is
                                    // focused.
                                    SetFocusToCell(DataProperty.CurrentProperty("StartAmount").ColumnPosition);
                                }
                                else if(TransactionId == 207 || TransactionId == 208)
                                {
                                    SetFocusToCell(DataProperty.CurrentProperty("StartPoint").ColumnPosition);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                AppMessages.DisplayMessage("Warning", "Warning", err.Message);
                CommonUtil.WriteErrorLog(err);
            }
        }
        /// <summary>
        /// Returns true at once while browsing and false for a null column. Otherwise it reads the
        /// txtItem text, resolves lookups for ProductName and OfferonName, writes other columns
        /// straight to the model, then runs ValidateCellValue when the cell is still valid.
        /// </summary>
        private bool ValidateCell(System.Windows.Controls.DataGridColumn col)
        {
            bool IsValid = true;
            if (RowMode == 4)
                return IsValid;

            if (col == null)
                return false;

            System.Windows.Controls.DataGridRow selectedRow = DataGridUtil.GetRow(myGrid, CurrentRowIndex);
            string ColName = col.GetValue(ExDataGridTextColumn.NameProperty).ToString();
            string value = "";
            Control txtCtl = CommonUtil.FindChild<Control>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
            if (CurrentSelectedCell != null && txtCtl != null)
            {
                value = ((TextBox)txtCtl).Text;
            }

            LoyaltyModel ma = myGrid.Items[CurrentRowIndex] as LoyaltyModel;

            switch (ColName)
            {
                case "ProductName":
                    // For id 209 with no product chosen, the text is read as a product code and
                    // looked up through getProductData with the company code. A parse failure, or
                    // an empty result (Rows[0] throws), falls back to the lookup dialog with the
                    // typed text. Id 210 always uses the dialog.
                    if (TransactionId == 209 && ma.ProductCode == 0)
                    {
                        try
                        {
                            long srchval = long.Parse(value);

                            List<KeyValuePair> parameter = new List<KeyValuePair>();
                            parameter.Add(new KeyValuePair("@ProductCode", srchval));
                            parameter.Add(new KeyValuePair("@companyCode", GlobalVariables.companyCode));

                            DataRow dr = new DatabaseUtil().ExecuteProcedure("getProductData", parameter).Rows[0];

                            if (dr != null)
                            {
                                // SetLovValue takes a DataRowView, so the row is reached through
                                // DefaultView at the same index; this relies on the view being
                                // unsorted and unfiltered.
                                IsValid = SetLovValue(dr.Table.DefaultView[dr.Table.Rows.IndexOf(dr)], ColName);
                            }
                            else
                            {
                                IsValid = CallLov(value);
                            }
                        }
                        catch (Exception)
                        {
                            IsValid = CallLov(value);
                        }
                    }
                    else if (TransactionId == 210 && ma.ProductCode == 0)
                    {
                        IsValid = CallLov(value);
                    }

                    break;
                case "OfferonName":
                    // The offer lookup opens with an empty search and the extra "<<Options>>"
                    // parameter whenever no offer code is set or the text is blank.
                    if (ma.OfferonCode == 0 || string.IsNullOrEmpty(value))
                    {
                        Dictionary<string, string> defValues1 = new Dictionary<string, string>();
                        defValues1.Add("<<Options>>", "OfferQty");
                        IsValid = CallLov("", defValues1);
                    }
                    break;
                default:
                    // For any other column, the typed text is written by reflection to the model
                    // property of the same name. If no property matches, prop is null and both try
                    // blocks swallow the error, while the cell still counts as valid.
                    PropertyInfo[] ls = ma.GetType().GetProperties();
                    PropertyInfo prop = ls.FirstOrDefault(x => x.Name.Equals(ColName));
                    object val = value;
                    try
                    {
                        switch (prop.PropertyType.Name)
                        {
                            case "Int32":
                                // For example, "12" becomes 12 and "" becomes 0; "abc" throws and
                                // is swallowed, leaving the string, whose SetValue on an int
                                // property then fails silently, so the model keeps its old value.
                                val = (value != null && value.ToString().Length > 0) ? Convert.ToInt32(value.ToString()) : 0;
                                break;
                            case "Decimal":
                                val = (value != null && value.ToString().Length > 0) ? Convert.ToDecimal(value.ToString()) : 0;
                                break;
                            case "date":
                                break;
                            default:
                                break;
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        prop.SetValue(ma, val, null);
                    }
                    catch
                    {
                    }
                    IsValid = true;
                    break;
            }
            if (IsValid)
            {
                IsValid = ValidateCellValue(txtCtl);
            }


            return IsValid;
        }
        /// <summary>
        /// Acts only when the row is finished or being browsed. Down, Left and Right do nothing on
        /// the last row, and Up does nothing on the first. Otherwise it enters browsing mode 4,
        /// restores the normal style on the current cell, and moves. Moving Down onto the last row
        /// resumes entry there.
        /// </summary>
        private void MoveCursorPosition(Key e)
        {
            if (RowOperationFinished || RowNavaigationActivated)
            {
                if (e == Key.Down || e == Key.Left || e == Key.Right)
                {
                    if (CurrentRowIndex == myGrid.Items.Count - 1)
                    {
                        return;
                    }
                }

                if (e == Key.Up)
                {
                    if (CurrentRowIndex == 0)
                    {
                        return;
                    }
                }

                RowOperationFinished = false;
                RowNavaigationActivated = true;
                RowMode = 4;
                System.Windows.Controls.DataGridCell cell = DataGridUtil.GetCell(myGrid.CurrentCell);
                if (cell != null)
                {
                    cell.Style = (this.TryFindResource(GetStyleName(cell.Column)) as Style);
                    cell.OnApplyTemplate();
                }
                if (e == Key.Up && CurrentRowIndex > 0)
                {
                    myGrid.Items.MoveCurrentToPrevious();
                    CurrentRowIndex--;
                    SetFocusToCell();
                }
                else if (e == Key.Down && CurrentRowIndex == myGrid.Items.Count - 2)
                {
                    RowNavaigationActivated = false;
                    RowOperationFinished = true;
                    CurrentRowIndex++;
                    if (OperationMode != 4)
                    {
                        RowMode = 1;
                    }
                    SetIntialFocus();
                }
                else if (e == Key.Down && CurrentRowIndex < myGrid.Items.Count - 1)
                {
                    myGrid.Items.MoveCurrentToNext();
                    CurrentRowIndex++;
                    SetFocusToCell();
                }
                else if (e == Key.Left)
                {
                    // Left and Right step from CurrentColumnIndex, which the selection handler
                    // keeps, rather than from the grid's current column.
                    if (myGrid.CurrentColumn.DisplayIndex > 0)
                    {
                        System.Windows.Controls.DataGridCell prevCell = DataGridUtil.GetPreviousCell(myGrid, CurrentRowIndex, CurrentColumnIndex - 1);
                        SetFocusToCell(prevCell);
                    }
                }
                else if (e == Key.Right && (myGrid.CurrentColumn.DisplayIndex < myGrid.Columns.Count - 1))
                {
                    System.Windows.Controls.DataGridCell nextCell = DataGridUtil.GetNextCell(myGrid, CurrentRowIndex, CurrentColumnIndex + 1);
                    SetFocusToCell(nextCell);
                }

                EnableDisableEditRowButton();
            }
        }

        private bool CallLov()
        {
            return CallLov("", null);
        }

        private bool CallLov(string defaultsearch)
        {
            return CallLov(defaultsearch, null);
        }

        /// <summary>
        /// Opens a 500 by 500 lookup owned by the containing window, using the current column's
        /// ColumnLovName, the starting search text and any extra parameters. The chosen row is
        /// applied through SetLovValue; a cancelled dialog returns null, which makes the cell
        /// invalid.
        /// </summary>
        private bool CallLov(string defaultsearch, Dictionary<string, string> param)
        {
            LovOpened = true;

            LOV lv = new LOV();
            System.Data.DataRowView dr = lv.ShowLOV(Window.GetWindow(this), 500, 500, DataProperty.CurrentProperty(myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnLovName, defaultsearch, param);
            bool ret = SetLovValue(dr, myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString());

            LovOpened = false;
            return ret;
        }

        /// <summary>
        /// A null row returns false. ProductName reads prod_code and prod_name for id 209, or
        /// pcat_code and pcat_name for id 210, and marks the row unfinished. OfferonName stores the
        /// option, zeroes all start and end values, and relabels three headers for quantity when
        /// the code is 1 or for amount otherwise. Exceptions are shown and logged but still return
        /// true.
        /// </summary>
        private bool SetLovValue(DataRowView dr, string ColumnName)
        {
            bool IsValid = true;
            try
            {
                if (dr != null)
                {
                    LoyaltyModel ma = myGrid.Items[CurrentRowIndex] as LoyaltyModel;
                    switch (ColumnName)
                    {
                        case "ProductName":
                            if (TransactionId == 209)
                            {
                                ma.ProductCode = int.Parse(dr["prod_code"].ToString());
                                ma.ProductName = dr["prod_name"].ToString();
                            }
                            else if (TransactionId == 210)
                            {
                                ma.ProductCode = int.Parse(dr["pcat_code"].ToString());
                                ma.ProductName = dr["pcat_name"].ToString();
                            }

                            RowOperationFinished = false;
                            break;
                        case "OfferonName":
                            ma.OfferonCode = int.Parse(dr["optid"].ToString());
                            ma.OfferonName = dr["optdesc"].ToString();
                            if(ma.OfferonCode == 1)
                            {
                                ma.StartPoint = "0";
                                ma.EndPoint = "0";
                                ma.StartAmount = "0";
                                ma.EndAmount = "0";
                                myGrid.Columns[DataProperty.CurrentProperty("ForEachAmt").ColumnPosition].Header  = "For Each Qty";
                                myGrid.Columns[DataProperty.CurrentProperty("StartAmount").ColumnPosition].Header = "Start Qty";
                                myGrid.Columns[DataProperty.CurrentProperty("EndAmount").ColumnPosition].Header = "End Qty";
                            }
                            else
                            {
                                myGrid.Columns[DataProperty.CurrentProperty("ForEachAmt").ColumnPosition].Header = "For Each Amt (Rs.)";
                                myGrid.Columns[DataProperty.CurrentProperty("StartAmount").ColumnPosition].Header = "Start Amount";
                                myGrid.Columns[DataProperty.CurrentProperty("EndAmount").ColumnPosition].Header = "End Amount";
                                ma.StartPoint = "0";
                                ma.EndPoint = "0";
                                ma.StartAmount = "0";
                                ma.EndAmount = "0";
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    IsValid = false;
                }
            }
            catch (Exception err)
            {
                AppMessages.DisplayMessage("Warning", "Warning", err.Message);
                CommonUtil.WriteErrorLog(err);
            }

            return IsValid;
        }
        /// <summary>
        /// Checks the typed value for range columns and shows an alert and refocuses the box on
        /// failure. StartAmount, StartPoint, ForEachAmt and EqualValue must be non-blank and
        /// non-zero. Any exception, such as a missing text box, returns false.
        /// </summary>
        private bool ValidateCellValue(Control ctl)
        {
            bool IsValid = true;
            try
            {
                LoyaltyModel ma = myGrid.Items[CurrentRowIndex] as LoyaltyModel;
                string value = ((TextBox)ctl).Text;
                string ColName = myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString();
                switch(ColName)
                {
                    case "StartAmount":
                    case "StartPoint":
                    case "ForEachAmt":
                    case "EqualValue":
                        if (string.IsNullOrWhiteSpace(value) || CommonUtil.ConvertToDecimal(value) == 0)
                        {
                            IsValid = false;
                            AppMessages.DisplayAlertMessage("Enter Valid value");
                            ctl.Focus();
                        }
                        break;
                    case "EndAmount":
                        if (string.IsNullOrWhiteSpace(value) || value.ToString().Length == 0 || CommonUtil.ConvertToDecimal(value) == 0)
                        {
                            IsValid = false;
                            AppMessages.DisplayAlertMessage("Enter Valid value");
                            ctl.Focus();
                        }
                        else if (CommonUtil.ConvertToDecimal(ma.StartAmount) >= CommonUtil.ConvertToDecimal(ma.EndAmount))
                        {
                            IsValid = false;
                            AppMessages.DisplayAlertMessage("End Amount Should be Greater than Start Amount");
                            ctl.Focus();
                        }
                        break;
                    case "EndPoint":
                        if (string.IsNullOrWhiteSpace(value) || value.ToString().Length == 0 || CommonUtil.ConvertToDecimal(value) == 0)
                        {
                            IsValid = false;
                            AppMessages.DisplayAlertMessage("Enter Valid value");
                            ctl.Focus();
                        }
                        else if (CommonUtil.ConvertToDecimal(ma.StartPoint) > CommonUtil.ConvertToDecimal(ma.EndPoint))
                        {
                            IsValid = false;
                            AppMessages.DisplayAlertMessage("End Point Should be Greater than Start Point");
                            ctl.Focus();
                        }
                        break;
                    default:
                        IsValid = true;
                        break;

                }
            }
            catch (Exception)
            {
                IsValid = false;
            }

            return IsValid;
        }
        #endregion
    }
}
