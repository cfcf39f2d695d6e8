/*
 * A WPF user control for keyboard-driven data entry. It builds its grid columns from a
 * column-metadata result set and walks the user cell by cell through a collection of
 * Offereligibledtl rows, with a blank row always waiting at the end. Enter runs ValidateCell,
 * which may open a lookup window through CallLov and SetLovValue, and then MoveNextColumn, which
 * either focuses the next editable cell or completes the row and appends a new blank one. RowMode,
 * RowOperationFinished, RowNavaigationActivated and CurrentRowIndex together hold the editing
 * state that every key handler reads and changes. The child offDetails control shows the
 * adjustment table of the selected row.
 */
namespace TransactionsModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using DataGridHelper = Microsoft.Windows.Controls.DataGridHelper;
    using GarreDor.Common;
 using System.Runtime.CompilerServices;
 using System.CodeDom.Compiler;
 using System.Windows.Data;
 using System.Windows.Media.Animation;
 using System.Windows.Media.Effects;
 
 
    
    /// <summary>
    /// Interaction logic for OfferGrid.xaml
    /// </summary>
    public partial class OfferGrid : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Wires the grid's keyboard, selection, load and mouse handlers, then seeds the control,
        /// so handlers exist before the first row is bound.
        /// </summary>
        public OfferGrid()
        {
            this.InitializeComponent();
            // With single selection at cell level, each SelectedCellsChanged carries at most the
            // one newly selected cell, which myGrid_SelectedCellsChanged relies on.
            this.myGrid.SelectionMode = System.Windows.Controls.DataGridSelectionMode.Single;
            this.myGrid.SelectionUnit = System.Windows.Controls.DataGridSelectionUnit.Cell;
            this.myGrid.PreviewKeyDown += new KeyEventHandler(this.myGrid_PreviewKeyDown);
            this.myGrid.PreviewKeyUp += new KeyEventHandler(this.myGrid_PreviewKeyUp);
            this.myGrid.PreviewTextInput += new TextCompositionEventHandler(this.myGrid_PreviewTextInput);
            this.myGrid.Loaded += new RoutedEventHandler(this.myGrid_Loaded);
            this.myGrid.SelectedCellsChanged += new SelectedCellsChangedEventHandler(this.myGrid_SelectedCellsChanged);
            this.myGrid.MouseDown += new MouseButtonEventHandler(this.myGrid_MouseDown);
            // Each resize recomputes the grid height around the details pane; see
            // OfferGrid_SizeChanged.
            this.SizeChanged += new SizeChangedEventHandler(this.OfferGrid_SizeChanged);
            this.offDetails.AdjustCompleted += new EventHandler(this.AdjWindow_AdjustCompleted);
            // The details control gets its own fixed transaction id, independent of this grid's
            // TransactionId.
            this.offDetails.TransactionId = 205;
            // Runs last because it binds myGrid.ItemsSource and resets offDetails, leaving one
            // blank row with serial 1.
            this.InitTrans();
        }

        #region VARIABLES

        /// <summary>
        /// Default 0. Only the CLR setter below calls loadData, so a value stored through SetValue
        /// or a binding does not build any columns.
        /// </summary>
        public static readonly DependencyProperty TranIdProperty = DependencyProperty.Register("TransactionId", typeof(int), typeof(OfferGrid), new PropertyMetadata(0));
        /// <summary>
        /// Default 1. ModeChangedEvent runs only from the CLR wrapper, not from SetValue or
        /// bindings.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("OperationMode", typeof(int), typeof(OfferGrid), new PropertyMetadata(1));
        /// <summary>
        /// The CLR property of the same name works on the private TranData collection and never
        /// reads or writes this dependency property.
        /// </summary>
        public static readonly DependencyProperty TransDetailDataProperty = DependencyProperty.Register("TransDetailData", typeof(ObservableCollection<Offereligibledtl>), typeof(OfferGrid));
        public static readonly DependencyProperty RowNavigationProperty = DependencyProperty.Register("AllowRowNavigation", typeof(bool), typeof(OfferGrid), new PropertyMetadata(true));
        public static readonly DependencyProperty TransactionTypeProperty = DependencyProperty.Register("IsChequeTransaction", typeof(bool), typeof(OfferGrid), new PropertyMetadata(true));
        public static readonly DependencyProperty VoucherTypeIdProperty = DependencyProperty.Register("VoucherTypeID", typeof(int), typeof(OfferGrid), new PropertyMetadata(1));
        /// <summary>
        /// Default true. Only the false case has an effect, in the CLR setter.
        /// </summary>
        public static readonly DependencyProperty ShowAdjustBillWindowProperty = DependencyProperty.Register("ShowAdjustBillWindow", typeof(bool), typeof(OfferGrid), new PropertyMetadata(true));

        /// <summary>
        /// Holds the column-metadata table loaded by loadData. Every lookup by column name
        /// (CurrentProperty, NextColumn, PreviousColumn) goes through it, so those calls depend on
        /// loadData having run first.
        /// </summary>
        public DataClass DataProperty = new DataClass();
        /// <summary>
        /// The data set returned by getTranData. Only its first table, one row per grid column, is
        /// used.
        /// </summary>
        private DataSet colProp;
        /// <summary>
        /// Starts true, meaning no row edit is in progress.
        /// </summary>
        private bool _RowOperationFinished = true;
        private bool IsReverseEntry;
        private string _SubGroupFilter = null;
        /// <summary>
        /// The grid's ItemsSource. InitTrans replaces the instance, and everything else changes it
        /// in place.
        /// </summary>
        private ObservableCollection<Offereligibledtl> TranData;
        private OfferMain HeaderDataList;
        /// <summary>
        /// Serial number for the next appended row. It is incremented after each row is added.
        /// </summary>
        private int RowSerialNo;
        /// <summary>
        /// Zero-based index of the row being worked on. It is kept by hand beside the grid's own
        /// current item, and almost every handler indexes myGrid.Items with it.
        /// </summary>
        public int CurrentRowIndex = 0;
        private int _RowMode;
        /// <summary>
        /// Last cell reported by SelectedCellsChanged. myGrid_Loaded and the public SetFocusEdit
        /// put it back into edit.
        /// </summary>
        private DataGridCell CurrentSelectedCell;
        private bool LovOpened;
        /// <summary>
        /// Set by SetIntialFocus. Until then, myGrid_Loaded does nothing.
        /// </summary>
        private bool GridLoaded;
        /// <summary>
        /// True while the user is moving through existing rows in RowMode 4. In that state Back,
        /// Delete and typed keys are swallowed, and cells are selected without entering edit.
        /// </summary>
        private bool RowNavaigationActivated;
        /// <summary>
        /// DisplayIndex of the selected cell. The Left and Right arrows step from it.
        /// </summary>
        private int CurrentColumnIndex;

        #endregion

        /// <summary>
        /// Gets or sets the TransactionId.
        /// </summary>
        /// <value>
        /// The TransactionId.
        /// </value>
        public int TransactionId
        {
            get { return (int) this.GetValue(TranIdProperty); }
            set
            {
                this.SetValue(TranIdProperty, value);
                // Zero or a negative value is stored but loads nothing, so the columns already on
                // the grid stay.
                if (value > 0)
                {
                    loadData(value);
                }
            }
        }

        public string SubGroupFilter
        {
            get { return this._SubGroupFilter; }
            set { this._SubGroupFilter = value; }
        }

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>
        /// The mode.
        /// </value>
        public int OperationMode
        {
            get { return (int) this.GetValue(ModeProperty); }
            set
            {
                this.SetValue(ModeProperty, value);
                // Runs on every assignment, even of the same value. Setting mode 2 twice appends
                // two blank rows.
                this.ModeChangedEvent(value);
            }
        }

        public bool AllowRowNavigation
        {
            get { return (bool) this.GetValue(RowNavigationProperty); }
            set 
            { 
                this.SetValue(RowNavigationProperty, value);
                // Only hides the edit panel. Setting true again shows nothing by itself;
                // EnableDisableEditRowButton decides visibility later.
                if (!value)
                {
                    panEditBtn.Visibility = Visibility.Hidden;
                }
            }
        }

        public bool ShowAdjustBillWindow
        {
            get { return (bool) this.GetValue(ShowAdjustBillWindowProperty); }
            set
            {
                this.SetValue(ShowAdjustBillWindowProperty, value);
                if (!value)
                {
                    // OfferGrid_SizeChanged sets Height back to 350 on every resize, but because
                    // the pane is collapsed it sizes the grid by the hidden branch.
                    this.offDetails.Height = 0;
                    this.offDetails.Visibility = Visibility.Collapsed;
                }
            }
        }

        public OfferMain HeaderData 
        { 
            get { return HeaderDataList; }
            set
            {
                HeaderDataList = value;
                this.NotifyPropertyChanged("HeaderDataList");
            }
        }

        public ObservableCollection<Offereligibledtl> TransDetailData
        {
            get { return this.TranData; }
            set
            {
                // Copies the items into the existing collection instead of replacing it, so the
                // grid stays bound to the same instance. A null value throws after the collection
                // has already been cleared.
                this.TranData.Clear();
                foreach (var d in value)
                {
                    this.TranData.Add(d);
                }

                this.NotifyPropertyChanged("TranData");
            }
        }

        /// <summary>
        /// Gets or sets current row mode.
        /// 0 - Not started
        /// 1 - Add(or) Update
        /// 2 - Edit
        /// 3 - Delete
        /// 4 - Rowcompleted
        /// </summary>
        /// <value>
        /// The current row mode.
        /// </value>
        private int RowMode
        {
            get { return this._RowMode; }

            set
            {
                this._RowMode = value;
            }
        }

        /// <summary>
        /// Every assignment, even of an unchanged value, toggles btnOk and raises RowCompleted. A
        /// single MoveNextColumn pass can raise RowCompleted more than once.
        /// </summary>
        private bool RowOperationFinished
        {
            get { return this._RowOperationFinished; }
            set 
            {
                this._RowOperationFinished = value;
                // The OK button is enabled only while no row edit is in progress.
                this.btnOk.IsEnabled = value;
                this.OnRowComplete();
            
            }
        }

        #region "Events"

        /// <summary>
        /// Both events pass the boxed RowOperationFinished flag as sender instead of this control,
        /// so handlers must cast sender to bool.
        /// </summary>
        public event EventHandler RowCompleted;
        public event EventHandler GridPopulated;
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


        #region "Properties"

        /// <summary>
        /// One-based position, for example CurrentRowIndex 0 gives 1.
        /// </summary>
        public int CurrentRowPosition
        {
            get
            {
                return this.CurrentRowIndex + 1;
            }
        }
        #endregion

        #region "Functions"

        #region EVENTS

        protected virtual void OnRowComplete()
        {
            if (this.RowCompleted != null)
            {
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

        protected void NotifyPropertyChanged(String prop)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        #endregion

        #region "Button Click"
        /// <summary>
        /// Exposes WPF's ApplicationCommands.NotACommand, a placeholder command that does nothing,
        /// so markup can bind to it.
        /// </summary>
        public ICommand NotACommand { get { return ApplicationCommands.NotACommand; } }
        
        /// <summary>
        /// Also reached from F3, from ValidateCell and from MoveNextColumn with null arguments, so
        /// it must not use sender or e.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.offDetails.IsEnabled = true;
            this.offDetails.EnableGrid(false);
        }

        /// <summary>
        /// The button name chooses the action and reuses the F5 edit and F8 delete path. Unlike the
        /// keys, AllowRowNavigation is not checked here; the panel is hidden when that flag is
        /// false.
        /// </summary>
        private void btnEditDeleteRow_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as System.Windows.Controls.Button;
            if (btn != null && btn.Name.Equals("btnEditRow"))
            {
                this.DoEditDelete(Key.F5);
            }
            else if (btn != null && btn.Name.Equals("btnDeleteRow"))
            {
                this.DoEditDelete(Key.F8);
            }
        }
        #endregion

        /// <summary>
        /// Handles the CurrentChanged event of the Items control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventHandler"/> instance containing the event data.</param>
        private void Items_CurrentChanged(object sender, EventArgs e)
        {
            // Keeps the hand-tracked index in step with the collection view's current position.
            this.CurrentRowIndex = this.myGrid.Items.CurrentPosition;
        }

        /// <summary>
        /// The sender is the adjustment DataTable itself. Its rows are stamped with the serial of
        /// the grid row just above CurrentRowIndex; with CurrentRowIndex 3, the table is stored on
        /// item 2.
        /// </summary>
        private void AdjWindow_AdjustCompleted(object sender, EventArgs e)
        {
            var dtAdj = sender as System.Data.DataTable;
            var row = this.myGrid.Items[this.CurrentRowIndex - 1] as Offereligibledtl;

            foreach (DataRow R in dtAdj.Rows)
            {
                // Each adjustment line carries the owning row's Slno, so it stays tied to that
                // row.
                R["Slno"] = row.Slno;
            }

            row.Offerdtl = dtAdj;

            // Every row keeps its own adjustment table. Each property is set to null first
            // and then reassigned, so a change notification fires even when a row already held
            // its table.
            foreach (Offereligibledtl r in this.TranData)
            {
                var own = r.Offerdtl;
                r.Offerdtl = null;
                r.Offerdtl = own;
            }
        }


        /// <summary>
        /// Handles the SizeChanged event of the Control control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.SizeChangedEventArgs"/> instance containing the event data.</param>
        private void OfferGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The details pane is fixed at 350. At a control height of 600 the grid gets 250 when
            // the pane is visible and 550 when it is hidden; at 400 or less the grid gets 50
            // either way.
            this.offDetails.Height = 350;
            if (this.offDetails.Visibility == Visibility.Visible)
            {
                this.myGrid.Height = e.NewSize.Height > 400 ? e.NewSize.Height - this.offDetails.Height : 50;
            }
            else
            {
                this.myGrid.Height = e.NewSize.Height > 400 ? e.NewSize.Height - 50 : 50;
            }
            // The pane follows the grid's width so both line up.
            this.offDetails.Width = this.myGrid.Width;
        }


        /// <summary>
        /// Loads the data.
        /// </summary>
        private void loadData(int tranid)
        {
            try
            {
                // Columns are cleared first, so a reload replaces the layout instead of appending
                // to it.
                this.myGrid.Columns.Clear();
                List<KeyValuePair> parms = new List<KeyValuePair>();
                parms.Add(new KeyValuePair("@tranid", tranid));

                // The first result table gives one row per column, with name, header text, width,
                // visibility, type and format fields.
                this.colProp = new DatabaseUtil().ExecuteDataSetProcedure("getTranData", parms, false);

                // Stored before the columns are built, because GetStyleName reads the column
                // alignment through DataProperty.
                this.DataProperty.ColumnProperties = this.colProp.Tables[0];

                foreach (DataRow dr in this.colProp.Tables[0].Rows)
                {
                    ExDataGridTextColumn col = new ExDataGridTextColumn();
                    // The attached Name links each column to its metadata row and to the
                    // Offereligibledtl property of the same name; every lookup by column name
                    // depends on it.
                    col.SetValue(ExDataGridTextColumn.NameProperty, dr["td_column_name"].ToString());
                    col.Header = dr["langstring"].ToString();
                    col.Binding = new Binding(dr["td_column_name"].ToString());
                    var width = double.Parse(dr["td_column_width"].ToString());
                    col.Width = new DataGridLength(width);
                    // A width of 0 or a visible flag of "0" collapses the column, but it stays in
                    // Columns, so the positions used to index myGrid.Columns elsewhere still count
                    // it.
                    if (width == 0 || dr["td_column_visible"].ToString().Equals("0"))
                    {
                        col.Visibility = Visibility.Collapsed;
                    }

                    // FindResource throws when the style is missing; the catch below then stops
                    // the loop, and the columns already added remain.
                    col.CellStyle = (Style)this.FindResource(this.GetStyleName(col));

                    // The checks run in order: type monthyear, then format numeric, then type
                    // date. A date column with numeric format therefore gets the numeric binding.
                    if (dr["td_column_type"].ToString().ToLower().Equals("monthyear"))
                    {
                        col.Binding = new Binding(dr["td_column_name"].ToString()) { Converter = new MonthYearFormat() };
                    }
                    else if (dr["td_column_format"].ToString().ToLower().Equals("numeric"))
                    {
                        // The binding path is GlobalVariables.DecimalFormat with the column name
                        // substituted, so that shared string decides the whole path.
                        col.Binding = new Binding(string.Format(GlobalVariables.DecimalFormat, dr["td_column_name"]));
                    }
                    else if (dr["td_column_type"].ToString().ToLower().Equals("date"))
                    {
                        col.Binding = new Binding(dr["td_column_name"].ToString()) { Converter = new DateFormat() };
                    }
                    else
                    {
                        col.Binding = new Binding(dr["td_column_name"].ToString());
                    }

                    // This comparison is case-sensitive, unlike the lower-cased type checks above.
                    if (dr["td_column_type"].ToString().Equals("label"))
                    {
                        col.IsReadOnly = true;
                    }

                    this.myGrid.Columns.Add(col);
                }
            }
            catch (Exception e)
            {
                // Any failure is shown to the user and logged, and loading stops at the failing
                // column.
                AppMessages.DisplayMessage("Warning", "Warning", e.Message);
                CommonUtil.WriteErrorLog(e);
            }
        }

        /// <summary>
        /// Right-aligned columns get NormalNumberCellStyle. Any other alignment, an unknown column
        /// or a failed lookup falls back to NormalCellStyle, because exceptions are swallowed.
        /// </summary>
        private string GetStyleName(DataGridColumn col)
        {
            string StyleName = "NormalCellStyle";
            try
            {
                if (this.DataProperty.CurrentProperty(col.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnAlign.Equals("right"))
                {
                    StyleName = "NormalNumberCellStyle";
                }
            }
            catch
            {
            }

            return StyleName;
        }


        /// <summary>
        /// Modes the changed event.
        /// </summary>
        /// <param name="value">The value.</param>
        private void ModeChangedEvent(int value)
        {
            // Each mode change disables OK until RowOperationFinished is assigned again.
            this.btnOk.IsEnabled = false;
            switch (value)
            {
                case 2:
                    // The new row's serial is the largest Slno plus one; rows with Slno 1, 2 and 5
                    // give 6, and an empty list gives 1. RowSerialNo is then incremented, so the
                    // next row would get 7.
                    this.RowSerialNo = this.TransDetailData.Count > 0 ? this.TransDetailData.Max(m => m.Slno) + 1 : 1;
                    var r = new Offereligibledtl { Slno = this.RowSerialNo };

                    this.TranData.Add(r);

                    this.offDetails.OperationMode = 2;
                    this.RowSerialNo++;
                    // Points at the appended row and opens its first editable cell in RowMode 1.
                    this.CurrentRowIndex = this.myGrid.Items.Count - 1;
                    var cell = Microsoft.Windows.Controls.DataGridHelper.GetNextEditCell(this.myGrid, this.CurrentRowIndex, 0, this.DataProperty);
                    this.RowMode = 1;
                    this.RowNavaigationActivated = false;
                    this.SetFocusEdit(cell);
                    break;

                // Modes 1 and 3 leave the grid as it is.
                case 1:
                case 3:
                    break;

                case IntModes.ViewMode:

                    // In view mode the view moves to the first row and the hand-tracked index
                    // follows it.
                    this.myGrid.Items.MoveCurrentToFirst();
                    this.CurrentRowIndex = this.myGrid.Items.CurrentPosition;
                    var cell2 = Microsoft.Windows.Controls.DataGridHelper.GetNextEditCell(this.myGrid, this.CurrentRowIndex, 0, this.DataProperty);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Loaddetailses the specified rowno.
        /// </summary>
        /// <param name="rowno">The rowno.</param>
        public void loaddetails(int rowno = 0)
        {
            try
            {
                // A row number of 0 means the current row, so row 0 itself is shown only when it
                // is the current row.
                if (rowno == 0)
                {
                    rowno = CurrentRowIndex;
                }

                var row = this.myGrid.Items[rowno] as Offereligibledtl;

                this.offDetails.SetBillInformation(row.Offerdtl);
                this.offDetails.IsEnabled = false;
            }
            catch
            {
                // Any failure, such as a bad index or an item of another type, leaves the details
                // pane empty. The pane is read-only in both cases.
                this.offDetails.SetBillInformation(null);
                this.offDetails.IsEnabled = false;
            }
        }

        /// <summary>
        /// Handles the PreviewKeyUp event of the myGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void myGrid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Acts only outside view mode, outside navigation and while a row is in progress. The
            // key-up event sees the text after Back or Delete has removed characters.
            if (this.OperationMode != IntModes.ViewMode && this.RowMode != 4)
            {
                if (!this.RowOperationFinished)
                {
                    if (e.Key == Key.Back || e.Key == Key.Delete)
                    {
                        this.ClearTextBoxValue();
                    }
                }
            }
        }

        /// <summary>
        /// Clears Current Row TextBox Value
        /// </summary>
        private void ClearTextBoxValue()
        {
            // Nothing to clear once the row is finished.
            if (this.RowOperationFinished)
            {
                return;
            }

            var ctl = CommonUtil.FindChild<System.Windows.Controls.TextBox>(DataGridUtil.GetCell(this.myGrid.CurrentCell), "txtItem");
            if (ctl != null)
            {
                // Only text that is now blank resets the lookup.
                if (ctl.Text.Trim().Equals(""))
                {
                    var row = this.myGrid.Items[this.CurrentRowIndex] as Offereligibledtl;
                    switch (this.myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString())
                    {
                        case "ProductName":
                            // A ProductCode of 0 makes ValidateCell treat the product as
                            // unselected, so the next Enter searches again.
                            row.ProductCode = 0;
                            row.ProductName = "";
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        private void myGrid_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Filters typed characters by the column type, upper-cased. Setting Handled to true
            // rejects the character. Column types not listed accept any character.
            if (this.RowMode != 4)
            {
                string colType = this.DataProperty.CurrentProperty(this.myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnType.ToUpper();

                var txtBox = CommonUtil.FindChild<System.Windows.Controls.TextBox>(DataGridUtil.GetCell(this.myGrid.CurrentCell), "txtItem");

                switch (colType)
                {
                    case "MONTHYEAR":
                        e.Handled = !CommonUtil.IsValidMonthYear(txtBox, e.Text, "MONTHYEAR");
                        break;
                    case "DATE":
                        e.Handled = !CommonUtil.IsValidDate(txtBox, e.Text);
                        break;
                    case "INTEGER":
                    case "NUMBER":
                    case "DECIMAL":
                        // For numeric types the character is rejected when CheckIsExceedMaxValue
                        // reports the text would go over its limit.
                        e.Handled = CommonUtil.CheckIsExceedMaxValue(txtBox, 0, e.Text);
                        break;
                    default:
                        break;
                }
            }
        }

        private void myGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Outside view mode a mouse press on the grid is marked handled, so it does not bubble
            // further up the tree.
            if (this.OperationMode != IntModes.ViewMode)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles the SelectedCellsChanged event of the myGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectedCellsChangedEventArgs"/> instance containing the event data.</param>
        private void myGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            DataGridCell cell = null;
            // With cell-level single selection, the last added cell is the newly selected one.
            if (e.AddedCells.Count > 0)
            {
                cell = DataGridUtil.GetCell(e.AddedCells.Last());
            }

            if (cell != null)
            {
                this.CurrentColumnIndex = cell.Column.DisplayIndex;
                this.CurrentSelectedCell = cell;
                // The row index follows the selected cell, and each selection puts that cell into
                // edit with Editable true.
                if (this.CurrentRowIndex != DataGridUtil.GetRowIndex(cell))
                {
                    this.CurrentRowIndex = DataGridUtil.GetRowIndex(cell);
                }

                this.SetFocusEdit(cell);
            }
        }

        private void myGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Until SetIntialFocus has run once, a Loaded event does nothing. Later Loaded events
            // put the last selected cell back into edit.
            if (!this.GridLoaded)
            {
                return;
            }

            if (this.CurrentSelectedCell != null)
            {
                this.SetFocusEdit(this.CurrentSelectedCell);
            }
        }


        private void ResetCurrentRow(Offereligibledtl selectedRow)
        {
            // Clears the row's entered values, leaves any edit or navigation state, gives the
            // current cell back its normal style, and refocuses the first editable cell of the
            // same row.
            selectedRow.ResetCurrentData();
            this.RowNavaigationActivated = false;
            this.RowOperationFinished = true;
            this.RowMode = 0;
            var cell = DataGridUtil.GetCell(this.myGrid.CurrentCell);
            if (cell != null)
            {
                // TryFindResource returns null when the resource is missing instead of throwing,
                // so the cell then falls back to no explicit style.
                cell.Style = (Style)this.TryFindResource(this.GetStyleName(cell.Column));
                cell.OnApplyTemplate();
            }
            this.SetIntialFocus();
        }

        /// <summary>
        /// Method to handle myGrid PreviewKeyDown Event
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">Arguments</param>
        private void myGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape asks to clear the row only from inside a text box, outside the AccountName
            // column, and not in edit (2) or navigation (4) mode.
            if (e.Key == Key.Escape)
            {
                if (e.OriginalSource is System.Windows.Controls.TextBox && !this.myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("AccountName")
                    && RowMode != 2 && RowMode != 4)
                {
                    e.Handled = true;
                    if (AppMessages.DisplayConfirmMessage("Clear Current Row", "Clear Current Row", "Are You sure to clear this Row"))
                    {
                        var row = this.myGrid.Items[this.CurrentRowIndex] as Offereligibledtl;
                        ResetCurrentRow(row);
                    }
                }
            }
            else if (e.Key == Key.Enter || e.Key == Key.Return || (e.Key == Key.Left && RowMode != 4))
            {
                // Enter and Return validate the cell and move forward. Left, outside navigation,
                // validates and moves back a column. In view mode, validation still runs but focus
                // does not move.
                e.Handled = true;
                if (ValidateCell(this.myGrid.CurrentColumn) && this.OperationMode != IntModes.ViewMode)
                {
                    MoveNextColumn(this.myGrid.CurrentColumn, e.Key == Key.Left);
                }
            }
            else if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Right || (e.Key == Key.Left && RowMode == 4))
            {
                // Up, Down and Right always navigate between cells, and Left does too in
                // navigation mode, without validating.
                e.Handled = true;
                this.MoveCursorPosition(e.Key);
            }
            else if ((e.Key == Key.F5 || e.Key == Key.F8) && this.AllowRowNavigation)
            {
                // F5 edits and F8 deletes the current row, only when row navigation is allowed.
                this.DoEditDelete(e.Key);
            }
            else if (e.Key == Key.F3 && this.RowOperationFinished)
            {
                // F3 acts like the OK button, but only when no row is in progress.
                this.btnOk_Click(null, null);
            }
            else if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                // During navigation, Back and Delete are swallowed so existing rows cannot be
                // changed; otherwise they reach the text box.
                if (this.RowNavaigationActivated)
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (e.Key != Key.Back && e.Key != Key.Delete)
            {
                // Any other key is swallowed during navigation. Otherwise it is filtered by the
                // column's type name, compared in upper case.
                if (this.RowNavaigationActivated)
                {
                    e.Handled = true;
                    return;
                }

                var ctl = CommonUtil.FindChild<System.Windows.Controls.TextBox>(DataGridUtil.GetCell(this.myGrid.CurrentCell), "txtItem");
                if (ctl != null)
                {
                    string colType = this.DataProperty.CurrentProperty(this.myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnType;

                    // INT and UNSIGINT use the integer check, with the unsigned variant passing
                    // true. DECIMAL and UNSIGDECIMAL use the number check. MONTHYEAR and DATE both
                    // use the date check. Other types accept any key.
                    if(colType.ToUpper().Equals("INT"))
                    {
                        e.Handled = !CommonUtil.CheckIsInteger(e);
                    }
                    else if (colType.ToUpper().Equals("UNSIGINT"))
                    {
                        e.Handled = !CommonUtil.CheckIsInteger(ctl, e, true);
                    }
                    else if(colType.ToUpper().Equals("DECIMAL"))
                    {
                        e.Handled = !CommonUtil.CheckIsNumber(ctl, e);
                    }
                    else if (colType.ToUpper().Equals("UNSIGDECIMAL"))
                    {
                        e.Handled = !CommonUtil.CheckIsNumber(ctl, e, true);
                    }  
                    else if (colType.ToUpper().Equals("MONTHYEAR"))
                    {
                        e.Handled = !CommonUtil.CheckIsDate(e);
                    }
                    else if (colType.ToUpper().Equals("DATE"))
                    {
                        e.Handled = !CommonUtil.CheckIsDate(e);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Intial Focus
        /// </summary>
        public void SetIntialFocus()
        {
            try
            {
                // Marks the grid as loaded, so later Loaded events restore focus.
                this.GridLoaded = true;
                var cell = Microsoft.Windows.Controls.DataGridHelper.GetNextEditCell(this.myGrid, this.CurrentRowIndex, 0, this.DataProperty);
                cell.IsSelected = true;

                bool Editable = true;
                // Editing an existing row outside mode 1 opens it read-only; for example
                // OperationMode 2 with RowMode 2 gives a read-only text box. View mode is always
                // read-only. A failure, such as no editable cell, is swallowed.
                if (this.OperationMode != 1 && this.RowMode == 2)
                {
                    Editable = false;
                }
                if(this.OperationMode == IntModes.ViewMode)
                {
                    Editable = false;
                }

                this.SetFocusEdit(cell, Editable);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Public entry point that puts the last selected cell back into edit, if there is one.
        /// </summary>
        public void SetFocusEdit()
        {
            if (this.CurrentSelectedCell != null)
            {
                this.SetFocusEdit(this.CurrentSelectedCell);
            }
        }

        private void SetFocusEdit(DataGridCell cell)
        {
            SetFocusEdit(cell, true);
        }

        /// <summary>
        ///  Method to set Focus in the Current Cell
        /// </summary>
        /// <param name="cell">Cell in which the focus should be set</param>
        private void SetFocusEdit(DataGridCell cell, bool Editable)
        {
            // In navigation mode, cells are only selected, never put into edit.
            if (this.RowMode == 4)
            {
                return;
            }

            // The displayed text is read before the template switch, because the display TextBlock
            // is replaced by the edit TextBox, which then receives the text.
            var celltext = "";
            var currentType = this.DataProperty.CurrentProperty(cell.Column.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnType;
            var txt = CommonUtil.FindChild<System.Windows.Controls.TextBlock>(cell, "");
            if (txt != null)
            {
                celltext = txt.Text;
            }
            else
            {
                var txtbox = CommonUtil.FindChild<System.Windows.Controls.TextBox>(cell, "");
                if (txtbox != null)
                {
                    celltext = txtbox.Text;
                }
            }

            // FindResource throws if EditCellStyle is missing.
            cell.Style = (Style)this.FindResource("EditCellStyle");
            // Editing is switched on and the template applied before searching, so the txtItem
            // text box exists when FindChild looks for it.
            cell.IsEditing = true;
            cell.OnApplyTemplate();
            cell.InvalidateArrange();
            cell.ApplyTemplate();

            // Get the Text Box inside the current cell
            System.Windows.Controls.TextBox ctl = CommonUtil.FindChild<System.Windows.Controls.TextBox>(cell, "txtItem");

            // if no Text Box found then return 
            if (ctl != null)
            {
                ctl.Text = celltext;


                // if Textbox is currently not focused then Select All
                if (!ctl.IsFocused)
                {
                    // Selecting all before focusing means the first keystroke replaces the old
                    // value.
                    ctl.SelectAll();
                }

                // focus the Text Box
                ctl.Focus();

                if (Editable == false)
                {
                    // Editable false only ever sets read-only; this method never clears the flag.
                    ctl.IsReadOnly = true;
                }

                // In new-row modes, entering a lookup-type column validates it at once, which may
                // open the lookup window and advance. Selecting the next cell raises
                // SelectedCellsChanged, which calls back into this method, so consecutive lookup
                // columns are handled in turn.
                if ((this.RowMode == 1 || this.RowMode == 0))
                {
                    if (this.DataProperty.CurrentProperty(cell.Column.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnType.Equals("lov"))
                    {
                        if (this.ValidateCell(cell.Column))
                        {
                            this.MoveNextColumn(cell.Column);
                        }
                    }
                }
            }
        }

        public void SetFocusToCell()
        {
            // Uses the current column's DisplayIndex with the hand-tracked row.
            SetFocusToCell(this.myGrid.CurrentColumn.DisplayIndex);
        }

        /// <summary>
        /// Method to set focus to the cell
        /// </summary>
        /// <param name="ColIndex">Index of the column which is to be focused</param>
        public void SetFocusToCell(int ColIndex)
        {
            try
            {
                // Selects and focuses the cell without editing it, as used in navigation mode. A
                // failed lookup is logged.
                var ctl = DataGridUtil.GetCell(this.myGrid, this.CurrentRowIndex, ColIndex);

                if (ctl != null)
                {
                    ctl.IsEditing = false;
                    ctl.IsSelected = true;
                    ctl.IsEnabled = true;
                    ctl.Focusable = true;
                    ctl.Focus();
                }
            }
            catch (Exception e)
            {
                CommonUtil.WriteErrorLog(e);
            }
        }

        public void SetFocusToCell(DataGridCell cell)
        {
            try
            {
                // A null cell is ignored.
                if (cell != null)
                {
                    cell.IsEditing = false;
                    cell.IsSelected = true;
                    cell.IsEnabled = true;
                    cell.Focusable = true;
                    cell.Focus();
                }
            }
            catch (Exception e)
            {
                CommonUtil.WriteErrorLog(e);
            }
        }

        private bool DoEditDelete(Key key)
        {
            // Returns false only when the delete confirmation is declined.
            bool canExecute = true;

            try
            {
                // Edit or delete is allowed only when no row is in progress or when navigating.
                if (this.RowNavaigationActivated || this.RowOperationFinished)
                {
                    var row = this.myGrid.Items[this.CurrentRowIndex] as Offereligibledtl;

                    if (key == Key.F5)
                    {
                        if (canExecute == true)
                        {
                            this.RowOperationFinished = false;
                            this.RowNavaigationActivated = false;
                            this.RowMode = 2;

                            // When ConditionCode is 3, EgbleTo becomes editable and EgbleFrom is
                            // headed "From value"; otherwise EgbleTo is read-only and headed
                            // "Value". SetLovValue applies the same rule.
                            if (row.ConditionCode == 3)
                            {
                                this.myGrid.Columns[this.DataProperty.CurrentProperty("EgbleTo").ColumnPosition].IsReadOnly = false;
                                this.myGrid.Columns[this.DataProperty.CurrentProperty("EgbleFrom").ColumnPosition].Header = "From value";
                            }
                            else
                            {
                                this.myGrid.Columns[this.DataProperty.CurrentProperty("EgbleTo").ColumnPosition].IsReadOnly = true;
                                this.myGrid.Columns[this.DataProperty.CurrentProperty("EgbleFrom").ColumnPosition].Header = "Value";
                            }

                            this.SetIntialFocus();
                        }
                    }
                    else
                    {
                        if (canExecute == true)
                        {
                            // The dialog result is cast to bool, so a null result throws; the
                            // catch then logs it and the method still returns true.
                            var msg = new GarreDor.Common.MessageWindow("Success", "Confirmation", "Are You sure to Delete this Row", true, "No");
                            canExecute = (bool)msg.ShowDialog();
                        }

                        if (canExecute)
                        {
                            this.RowOperationFinished = false;
                            this.RowNavaigationActivated = false;
                            this.RowMode = 3;
                            // The row is removed only when SaveData returns true.
                            bool v = this.SaveData(row);
                            if (v)
                            {
                                this.TranData.RemoveAt(this.CurrentRowIndex);
                            }

                            this.RowMode = 1;
                            this.RefreshRowNumber();

                            this.RowOperationFinished = true;

                            // After removal, landing on the blank last row resumes entry there;
                            // otherwise the row now at this index is selected in navigation mode.
                            // With 4 items, deleting index 2 leaves 3, so index 2 is the entry
                            // row; deleting index 1 navigates to the former index 2.
                            if (this.CurrentRowIndex == this.myGrid.Items.Count - 1)
                            {
                                this.RowNavaigationActivated = false;
                                this.RowMode = 1;
                                this.SetIntialFocus();
                            }
                            else
                            {
                                this.RowNavaigationActivated = true;
                                this.RowMode = 4;
                                if (this.TransactionId == 202 || this.TransactionId == 203)
                                {
                                    this.SetFocusToCell(this.DataProperty.CurrentProperty("ProductName").ColumnPosition);
                                }
                                else
                                {
                                    this.SetFocusToCell(this.DataProperty.CurrentProperty("ConditionName").ColumnPosition);
                                }
                            }
                        }
                    }

                    // The edit panel is refreshed after every edit or delete attempt.
                    this.EnableDisableEditRowButton();
                }
            }
            catch (Exception e)
            {
                CommonUtil.WriteErrorLog(e);
            }

            return canExecute;
        }


        /// <summary>
        /// Saves the data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        private bool SaveData(Offereligibledtl data)
        {
            // Returns true unless constructing SaveData throws.
            bool result = false;
            try
            {
                // Outside view mode and outside navigation, a SaveData object is built with the
                // current RowMode.
                if (!this.OperationMode.Equals(IntModes.ViewMode))
                {
                    if (!this.RowMode.Equals(4))
                    {
                        result = true;
                        SaveData Ds = new SaveData(this.RowMode);
                    }
                    else
                    {
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                CommonUtil.WriteErrorLog(e);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Clears the data.
        /// </summary>
        public void ClearData()
        {
            // Rebuilds the state from scratch, binding a new collection with one blank row.
            this.InitTrans();
        }

        /// <summary>
        /// focuses the activate.
        /// </summary>
        public void FocusActivate()
        {
            this.SetIntialFocus();
        }

        private void EnableDisableEditRowButton()
        {
            // The edit panel shows only when the grid is idle or navigating, navigation is
            // allowed, the mode is not view, and the current row is not the blank last row. With 3
            // items it shows at index 0 or 1 and hides at 2.
            bool v = false;
            if (this.RowOperationFinished || this.RowNavaigationActivated)
            {
                if (this.AllowRowNavigation && this.OperationMode != IntModes.ViewMode)
                {
                    if (this.CurrentRowIndex < this.myGrid.Items.Count - 1)
                    {
                        v = true;
                    }
                }
            }

            this.panEditBtn.Visibility = v ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Refreshes the Row Number
        /// </summary>
        private void RefreshRowNumber()
        {
        }

        /// <summary>
        /// Method to set values
        /// </summary>
        private void InitTrans()
        {
            this.CurrentRowIndex = 0;
            this.RowSerialNo = 1;
            // A new collection is created, so any reference to the previous instance no longer
            // feeds the grid.
            this.TranData = new ObservableCollection<Offereligibledtl>();
            this.TranData.Clear();
            this.HeaderDataList = new OfferMain();
            // The first row gets Slno and RowSerial 1, and RowSerialNo then becomes 2.
            this.TranData.Add(new Offereligibledtl() { Slno = this.RowSerialNo,RowSerial=this.RowSerialNo });
            this.offDetails.InitTrans();
            this.myGrid.ItemsSource = this.TranData;
            this.RowSerialNo++;
            this.RowNavaigationActivated = false;
            // Assigning true here enables OK and raises RowCompleted.
            this.RowOperationFinished = true;
            this.RowMode = 0;
            this.panEditBtn.Visibility = Visibility.Hidden;
        }



        /// <summary>
        /// Method to navigate to next cell of the grid
        /// </summary>
        /// <param name="col">Column from which the cell location should be moved</param>
        private void MoveNextColumn(DataGridColumn col)
        {
            this.MoveNextColumn(col, false);
        }

        private void MoveNextColumn(DataGridColumn col, bool MoveBack)
        {
            try
            {
                // The target position comes from the column metadata, not from the grid's
                // DisplayIndex order.
                int nextColumn = 0;
                if (MoveBack)
                {
                    nextColumn = this.DataProperty.PreviousColumn(col.DisplayIndex, this.myGrid).ColumnPosition;
                }
                else
                {
                    nextColumn = this.DataProperty.NextColumn(col.DisplayIndex, this.myGrid).ColumnPosition;
                }

                // Moving back from the first column leaves focus where it is.
                if (MoveBack && nextColumn == 0)
                {
                    MoveBack = false;
                    return;
                }
                // The cell being left gets its normal style again.
                var previousCell = DataGridUtil.GetCell(this.myGrid.CurrentCell);
                if (previousCell != null)
                {
                    previousCell.Style = (Style)this.TryFindResource(GetStyleName(col));
                    previousCell.OnApplyTemplate();
                }

                DataGridCell nextcell = null;
                if (nextColumn > 0)
                {
                    // Selecting the found cell raises SelectedCellsChanged, which puts it into
                    // edit through SetFocusEdit.
                    nextcell = DataGridHelper.GetNextEditCell(this.myGrid, this.CurrentRowIndex, nextColumn, this.DataProperty,MoveBack);

                    if (nextcell != null)
                    {
                        nextcell.IsSelected = true;
                    }
                }

                // no next cell present: complete the row
                if ((nextColumn == 0 || nextcell == null))
                {
                    if (!MoveBack)
                    {
                        this.RowOperationFinished = true;
                        // In new-row modes, completing a row appends a blank row whose RowSerial
                        // is the largest plus one; serials 1 and 2 give 3. Focus moves to that
                        // row, and for transaction id 204 the OK action runs immediately.
                        if ((this.RowMode == 1 || this.RowMode == 0))
                        {
                            Offereligibledtl row = new Offereligibledtl();
                            row.Slno = this.RowSerialNo;
                            // Max throws on an empty collection; the catch below shows and logs
                            // it.
                            row.RowSerial =TransDetailData.Max(m => m.RowSerial) + 1;
                            this.TranData.Add(row);
                            this.RowSerialNo++;
                            this.RowOperationFinished = true;
                            this.RowMode = 1;
                            this.CurrentRowIndex++;
                            this.SetIntialFocus();
                            if (this.TransactionId == 204)
                            {
                                this.btnOk_Click(null, null);
                            }
                        }
                        else
                        {
                            // In edit mode, finishing the row just above the blank entry row moves
                            // into entry; otherwise the next row is selected in navigation mode.
                            // With 5 items, finishing index 3 enters index 4, and finishing index
                            // 1 navigates to index 2.
                            if (this.CurrentRowIndex == this.myGrid.Items.Count - 2)
                            {
                                this.RowNavaigationActivated = false;
                                this.RowOperationFinished = true;
                                this.CurrentRowIndex++;
                                this.RowMode = 1;
                                this.SetIntialFocus();
                            }
                            else
                            {
                                this.RowNavaigationActivated = true;
                                this.RowOperationFinished = false;
                                this.CurrentRowIndex++;
                                this.RowMode = 4;
                                if (this.TransactionId == 202 || this.TransactionId == 203)
                                {
                                    this.SetFocusToCell(this.DataProperty.CurrentProperty("ProductName").ColumnPosition);
                                }
                                else
                                {
                                    this.SetFocusToCell(this.DataProperty.CurrentProperty("ConditionName").ColumnPosition);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                AppMessages.DisplayMessage("Warning", "Warning", e.Message);
                CommonUtil.WriteErrorLog(e);
            }
        }

        private bool ValidateCell(DataGridColumn col)
        {
            bool executeFocus = true;
            // In navigation mode every cell counts as valid.
            if (this.RowMode == 4)
            {
                return executeFocus;
            }

            if (col == null)
            {
               return false;
            }

            var row2 = DataGridUtil.GetRow(this.myGrid, this.CurrentRowIndex);

            string ColName = col.GetValue(ExDataGridTextColumn.NameProperty).ToString();
            string colValue = "";

            // For transaction id 204, only the first row can be entered. On any later row with
            // more than one item, Enter runs the OK action and reports the cell as invalid.
            if (this.TransactionId == 204 && this.CurrentRowIndex != 0 && this.myGrid.Items.Count > 1)
            {
                btnOk_Click(null, null);
                return false;
            }

            // The typed text is read only when a cell has been selected and it contains txtItem.
            var lovcontrol = CommonUtil.FindChild<System.Windows.Controls.Control>(DataGridUtil.GetCell(this.myGrid.CurrentCell), "txtItem");
            if (this.CurrentSelectedCell != null && lovcontrol != null)
            {
                colValue = ((System.Windows.Controls.TextBox)lovcontrol).Text;
            }

            var row = this.myGrid.Items[this.CurrentRowIndex] as Offereligibledtl;

            switch (ColName)
            {
                case "ProductName":

                    // With transaction id 202, typed digits are looked up directly as a product
                    // code; with 203 the lookup window always opens.
                    if (row.ProductCode == 0 && this.TransactionId == 202)
                    {
                        try
                        {
                            // Text that is not a number, or an empty result where Rows[0] throws,
                            // falls to the catch and opens the lookup window with the typed text
                            // as search.
                            var c = long.Parse(colValue);
                            List<GarreDor.Common.KeyValuePair> parms = new List<GarreDor.Common.KeyValuePair>();
                            parms.Add(new GarreDor.Common.KeyValuePair("@ProductCode", c));
                            parms.Add(new GarreDor.Common.KeyValuePair("@companyCode", GarreDor.Common.GlobalVariables.companyCode));

                            DatabaseUtil dbutil = new DatabaseUtil();
                            var res = dbutil.ExecuteProcedure("getProductData", parms);
                            var dr = res.Rows[0];

                            if (dr != null)
                            {
                                // Passes the DataRowView at the same position of DefaultView, so
                                // SetLovValue reads prod_code and prod_name just as it would from
                                // the lookup window.
                                executeFocus = SetLovValue(dr.Table.DefaultView[dr.Table.Rows.IndexOf(dr)], ColName);
                            }
                            else
                            {
                                executeFocus = this.CallLov(colValue);
                            }
                        }
                        catch (Exception)
                        {
                            executeFocus = this.CallLov(colValue);
                        }
                    }
                    else if (row.ProductCode == 0 && this.TransactionId == 203)
                    {
                        executeFocus = this.CallLov(colValue);
                    }

                    break;

                case "OfferonName":

                    // The lookup opens when no code has been chosen yet or the text was cleared,
                    // with an option value that the lookup window receives.
                    if (row.OfferonCode == 0 || string.IsNullOrEmpty(colValue))
                    {
                        var parms = new Dictionary<string, string>();
                        parms.Add("<<Options>>", "OfferQty");
                        executeFocus = this.CallLov("", parms);
                    }
                    break;
                case "ConditionName":
                    if (row.ConditionCode == 0 || string.IsNullOrEmpty(colValue))
                    {
                        var parms = new Dictionary<string, string>();
                        parms.Add("<<Options>>", "OfferRange");
                        executeFocus = this.CallLov("", parms);
                    }
                    break;
                case "ItemConditionName":
                    if (row.ItemConditionCode == 0 || string.IsNullOrEmpty(colValue))
                    {
                        var parms = new Dictionary<string, string>();
                        parms.Add("<<Options>>", "OfferCondition");
                        executeFocus = this.CallLov("", parms);
                    }
                    break;
                default:

                    // Any other column writes the typed text straight to the row property of the
                    // same name. Property type names are compared as Type.Name ("Decimal",
                    // "Int32"), so only "Int32" and "Decimal" match here and every other type gets the raw
                    // string. A failed conversion or assignment is swallowed, and the cell still
                    // counts as valid.
                    System.Reflection.PropertyInfo info = row.GetType()
            .GetProperties()
            .FirstOrDefault(x => x.Name.Equals(ColName));

                    // varVal starts as the raw string and is dynamic, so SetValue receives an int,
                    // a decimal or a string depending on the property.
                    dynamic varVal = colValue;
                    try
                    {
                        switch (info.PropertyType.Name)
                        {
                            case "Int32":
                                // Empty text becomes 0, for example "" gives 0 and "12" gives 12.
                                varVal = colValue != null && colValue.ToString().Length > 0 ? Convert.ToInt32(colValue.ToString()) : 0;
                                break;
                            case "Decimal":
                                varVal = colValue != null && colValue.ToString().Length > 0 ? Convert.ToDecimal(colValue.ToString()) : 0;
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
                        info.SetValue(row, varVal, null);
                    }
                    catch
                    {
                    }

                    executeFocus = true;
                    break;
            }

            // The value checks in ValidateCellValue run only when the column logic left the cell
            // valid.
            if (executeFocus)
            {
                executeFocus = this.ValidateCellValue(lovcontrol);
            }

            return executeFocus;
        }

        /// <summary>
        /// Method to handle the event Key Down of grid
        /// </summary>
        /// <param name="e">Key</param>
        private void MoveCursorPosition(Key e)
        {
            // Arrow moves are allowed only when the grid is idle or already navigating.
            if (this.RowOperationFinished || this.RowNavaigationActivated)
            {
                // Down, Left and Right do nothing on the blank last row, and Up does nothing on
                // the first row.
                if (e == Key.Down || e == Key.Left || e == Key.Right)
                {
                    if (this.CurrentRowIndex == this.myGrid.Items.Count - 1)
                    {
                        return;
                    }
                }

                if (e == Key.Up && this.CurrentRowIndex == 0)
                {
                    return;
                }

                // Any allowed move enters navigation mode and gives the cell being left its normal
                // style back.
                this.RowOperationFinished = false;
                this.RowNavaigationActivated = true;
                this.RowMode = 4;
                var previousCell = DataGridUtil.GetCell(this.myGrid.CurrentCell);
                if (previousCell != null)
                {
                    previousCell.Style = (Style)this.TryFindResource(this.GetStyleName(previousCell.Column));
                    previousCell.OnApplyTemplate();
                }

                // Up selects the row above without editing.
                if (e == Key.Up && this.CurrentRowIndex > 0)
                {
                    this.myGrid.Items.MoveCurrentToPrevious();
                    this.CurrentRowIndex--;
                    this.SetFocusToCell();
                }
                else if (e == Key.Down && this.CurrentRowIndex == this.myGrid.Items.Count - 2)
                {
                    // Down onto the blank last row leaves navigation and resumes entry, in RowMode
                    // 1 unless viewing. With 4 items, Down from index 2 enters index 3, and Down
                    // from index 0 selects index 1.
                    this.RowNavaigationActivated = false;
                    this.RowOperationFinished = true;

                    this.CurrentRowIndex++;
                    if (this.OperationMode != IntModes.ViewMode)
                    {
                        this.RowMode = 1;
                    }

                    this.SetIntialFocus();
                }
                else if (e == Key.Down && this.CurrentRowIndex < this.myGrid.Items.Count - 1)
                {
                    this.myGrid.Items.MoveCurrentToNext();
                    this.CurrentRowIndex++;
                    this.SetFocusToCell();
                }
                else if (e == Key.Left)
                {
                    // Left and Right step from the stored CurrentColumnIndex, bounded by the first
                    // and last columns.
                    if (this.myGrid.CurrentColumn.DisplayIndex > 0)
                    {
                        var ctlleft = DataGridUtil.GetPreviousCell(this.myGrid, this.CurrentRowIndex, this.CurrentColumnIndex - 1);
                        this.SetFocusToCell(ctlleft);
                    }
                }
                else if (e == Key.Right && this.myGrid.CurrentColumn.DisplayIndex < this.myGrid.Columns.Count - 1)
                {
                    var ctlright = DataGridUtil.GetNextCell(this.myGrid, this.CurrentRowIndex, this.CurrentColumnIndex + 1);

                    this.SetFocusToCell(ctlright);
                }

                // Every move refreshes the edit panel for the new row.
                this.EnableDisableEditRowButton();
            }
        }

        private bool CallLov()
        {
            // Both shorter forms open the lookup with no extra parameters.
            return this.CallLov("", null);
        }

        private bool CallLov(string defaultsearch)
        {
            return this.CallLov(defaultsearch, null);
        }


        /// <summary>
        /// Method to call LOV Window
        /// </summary>
        /// <returns></returns>
        private bool CallLov(string defaultsearch, Dictionary<string, string> param)
        {
            // LovOpened stays true while the modal lookup window is open.
            this.LovOpened = true;
            LOV Lov = new LOV();
            // The lookup name comes from the current column's metadata, and the window is 500 by
            // 500.
            DataRowView dr = Lov.ShowLOV(Window.GetWindow(this), 500, 500, DataProperty.CurrentProperty(this.myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnLovName, defaultsearch, param);

            // The result is false when the window returns no row, which keeps focus in the cell.
            bool executeFocus = SetLovValue(dr, this.myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString());

            this.LovOpened = false;

            return executeFocus;
        }

        /// <summary>
        /// Method to assign LOV value to the currently selected cell
        /// </summary>
        /// <param name="dr">Selected Data Row</param>
        /// <param name="ColumnName">Selected column</param>
        /// <returns></returns>
        private bool SetLovValue(DataRowView dr, string ColumnName)
        {
            var result = true;
            try
            {
                // A null row means nothing was picked, and the cell is reported invalid.
                if (dr != null)
                {
                    var ctrow = this.myGrid.Items[this.CurrentRowIndex] as Offereligibledtl;
                    switch (ColumnName)
                    {
                        case "ProductName":
                            // Transaction id 202 reads product fields and 203 reads category
                            // fields. Any other id changes nothing, but the row is still marked in
                            // progress.
                            if (this.TransactionId == 202)
                            {
                                ctrow.ProductCode = int.Parse(dr["prod_code"].ToString());
                                ctrow.ProductName = dr["prod_name"].ToString();
                            }
                            else if (this.TransactionId == 203)
                            {
                                ctrow.ProductCode = int.Parse(dr["pcat_code"].ToString());
                                ctrow.ProductName = dr["pcat_name"].ToString();
                            }
                            this.RowOperationFinished = false;
                            break;
                        case "OfferonName":
                            ctrow.OfferonCode = int.Parse(dr["optid"].ToString());
                            ctrow.OfferonName = dr["optdesc"].ToString();
                            break;
                        case "ConditionName":
                            // The other lookups all read an optid code and an optdesc text.
                            ctrow.ConditionCode = int.Parse(dr["optid"].ToString());
                            ctrow.ConditionName = dr["optdesc"].ToString();
                            // Same rule as in DoEditDelete: ConditionCode 3 opens EgbleTo and
                            // renames the EgbleFrom header.
                            if (ctrow.ConditionCode == 3)
                            {
                                this.myGrid.Columns[this.DataProperty.CurrentProperty("EgbleTo").ColumnPosition].IsReadOnly = false;
                                this.myGrid.Columns[this.DataProperty.CurrentProperty("EgbleFrom").ColumnPosition].Header = "From value";
                            }
                            else
                            {
                                this.myGrid.Columns[this.DataProperty.CurrentProperty("EgbleTo").ColumnPosition].IsReadOnly = true;
                                this.myGrid.Columns[this.DataProperty.CurrentProperty("EgbleFrom").ColumnPosition].Header = "Value";
                            }
                            break;
                        case "ItemConditionName":
                            ctrow.ItemConditionCode = int.Parse(dr["optid"].ToString());
                            ctrow.ItemConditionName = dr["optdesc"].ToString();
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception e)
            {
                // A parse or field error is shown and logged, but the result stays true, so focus
                // still moves on.
                AppMessages.DisplayMessage("Warning", "Warning", e.Message);
                CommonUtil.WriteErrorLog(e);
            }

            return result;
        }

        private bool ValidateCellValue(System.Windows.Controls.Control ctl)
        {
            // Only EgbleFrom and EgbleTo are checked; they must not be blank or whitespace. For
            // example, "  " shows an alert and keeps focus in the box.
            bool valid = true;
            try
            {
                var r = this.myGrid.Items[this.CurrentRowIndex];
                // A null control makes .Text throw, so a cell without txtItem fails validation
                // through the catch.
                var ctlvalue = ((System.Windows.Controls.TextBox)ctl).Text;

                var name = this.myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString();
                switch (name)
                {
                    case "EgbleFrom":
                        if (String.IsNullOrWhiteSpace(ctlvalue))
                        {
                            valid = false;
                            AppMessages.DisplayAlertMessage("Enter Valid value");
                            ctl.Focus();
                        }
                        break;

                    case "EgbleTo":
                        if (String.IsNullOrWhiteSpace(ctlvalue) || ctlvalue.ToString().Length == 0)
                        {
                            valid = false;
                            AppMessages.DisplayAlertMessage("Enter Valid value");
                            ctl.Focus();
                        }
                        break;

                    default:
                        valid = true;
                        break;
                }
            }
            catch (Exception)
            {
                // Any exception, such as a missing text box, makes the cell invalid.
                valid = false;
            }

           return valid;
        }

        #endregion

        
    }
}
