/*
 * A WPF user control that lists bills in a data grid and lets the user spread a received or paid
 * amount across them. When the adjustment is accepted, it hands the result to its host through the
 * AdjustCompleted event. Setting TransactionId builds the grid columns from stored column
 * metadata. SetBillInformation fills the rows and seeds Total, Adjusted and Outstanding, and the
 * Adjusted and Dexcess setters recompute Balance from Total. Key handlers drive cell-by-cell
 * editing: each move validates the current cell, writes its text back into the BillInformation row
 * and focuses the next editable cell, with CurrentRowIndex, CurrentSelectedCell and
 * CurrentColumnIndex shared as the cursor state. On OK, ValidateAdjustment checks the rows and
 * totals, then OnAdjustComple gathers the adjusted rows, applies payment-day rules and raises
 * AdjustCompleted; a search popup finds rows by a chosen column and steps through the matches.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DataGridHelper = Microsoft.Windows.Controls.DataGridHelper;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using GarreDor.Common;
using DataGrid = System.Windows.Controls.DataGrid;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using DataGridEditingUnit = System.Windows.Controls.DataGridEditingUnit;
using DataGridLength = System.Windows.Controls.DataGridLength;
using DataGridRow = System.Windows.Controls.DataGridRow;
using DataGridRowEventArgs = System.Windows.Controls.DataGridRowEventArgs;
using DataGridSelectionMode = System.Windows.Controls.DataGridSelectionMode;
using DataGridSelectionUnit = System.Windows.Controls.DataGridSelectionUnit;
using SelectedCellsChangedEventArgs = System.Windows.Controls.SelectedCellsChangedEventArgs;
using SelectedCellsChangedEventHandler = System.Windows.Controls.SelectedCellsChangedEventHandler;

namespace TransactionsModel  
{
    public partial class AdjustBillWindow : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region Variables

        /// <summary>
        /// Set to true by ValidateAdjustment when the user accepts a changed received amount, or
        /// when EntryMenuID is 421. It is sent to the host as "ChangeAmount" and reset to false
        /// once OnAdjustComple has built its result list.
        /// </summary>
        private bool ChangeReceivedAmt = false;
        /// <summary>
        /// Holds the result of the getTranData procedure; its first table lists the grid columns
        /// and also becomes DataProperty.ColumnProperties.
        /// </summary>
        private DataSet colProp = new DataSet();
        /// <summary>
        /// When true, amounts are compared and summed by absolute value in the Adjusted and Dexcess
        /// setters, the Enter auto-fill, SetAutoAdjustAmount and the partial-balance check.
        /// </summary>
        public bool IsReverseEntry = false;
        /// <summary>
        /// Backing field of HeaderData; each adjusted row passes it to CreateDataTable in
        /// OnAdjustComple.
        /// </summary>
        private AccountsHeaderData HeaderDataList = null;
        /// <summary>
        /// Backing fields for the totals; each setter rounds the value through the
        /// GlobalVariables.GetDecimal format before storing it.
        /// </summary>
        private decimal _Total = 0;
        private decimal _Adjusted = 0;
        private decimal _Dexcess = 0;
        private decimal _Balance = 0;
        private decimal _Outstanding = 0;
        /// <summary>
        /// The collection bound as the grid's ItemsSource. InitTrans replaces it, while the
        /// TransDetailData setter only refills it, so the grid keeps the bound instance.
        /// </summary>
        private ObservableCollection<BillInformation> TranData;
        /// <summary>
        /// Next serial number to give a new row; InitTrans and ModeChangedEvent advance it after
        /// adding a row.
        /// </summary>
        private int RowSerialNo = 1;
        /// <summary>
        /// Zero-based index of the row being edited. Key handlers, validation and focus methods
        /// read myGrid.Items at this index, so it must stay within the item range.
        /// </summary>
        public int CurrentRowIndex = 0;
        private int _RowMode = 0;
        /// <summary>
        /// Last cell put into edit mode; SetFocusEdit() and RowSelect fall back to it when the grid
        /// has no usable current cell.
        /// </summary>
        private DataGridCell CurrentSelectedCell = null;
        private bool LovOpened = false;
        /// <summary>
        /// Stays false until SetIntialFocus runs, so myGrid_Loaded does not restore focus before
        /// the first row has been focused.
        /// </summary>
        private bool GridLoaded = false;
        /// <summary>
        /// When true, PreviewKeyDown swallows ordinary typing, and MoveCursorPosition may move
        /// between rows.
        /// </summary>
        private bool RowNavaigationActivated = false;
        /// <summary>
        /// Display index of the last selected cell; MoveCursorPosition steps it back on Left.
        /// </summary>
        private int CurrentColumnIndex = 0;
        /// <summary>
        /// Payment-day limit for the bills being adjusted; 0 turns off the payment-day checks and
        /// the debit-note table in OnAdjustComple.
        /// </summary>
        public int paymentsdays = 0;
        #endregion

        #region Constructor

        /// <summary>
        /// Binds the control to itself, limits the grid to one selected cell, wires the grid events
        /// and starts with one blank row. The grid-only branch of EnableGrid enables mainPanel and
        /// disables btnPanel without trying to focus a cell.
        /// </summary>
        public AdjustBillWindow()
        {
            InitializeComponent();
            // With the control as its own DataContext, bindings resolve against properties such as
            // Total, Balance and Outstanding, which raise PropertyChanged.
            this.DataContext = this;
            myGrid.SelectionMode = DataGridSelectionMode.Single;
            myGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            this.myGrid.PreviewKeyDown += new KeyEventHandler(myGrid_PreviewKeyDown);
            this.myGrid.PreviewTextInput += new TextCompositionEventHandler(myGrid_PreviewTextInput);
            this.myGrid.Loaded += new RoutedEventHandler(myGrid_Loaded);
            this.myGrid.SelectedCellsChanged += new SelectedCellsChangedEventHandler(myGrid_SelectedCellsChanged);
            this.myGrid.MouseDown += new MouseButtonEventHandler(myGrid_MouseDown);
            this.SizeChanged += new SizeChangedEventHandler(VoucherGrid_SizeChanged);
            this.myGrid.LoadingRow += new EventHandler<DataGridRowEventArgs>(myGrid_LoadingRow);
            EnableGrid(true);
            InitTrans();
        }

        /// <summary>
        /// Keeps mainPanel as tall as the control and the grid 50 units shorter; for example, a
        /// height of 400 gives a panel of 400 and a grid of 350. Heights of 100 or less are
        /// ignored.
        /// </summary>
        private void VoucherGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Size newSize = e.NewSize;
            if (newSize.Height > 100)
            {
                mainPanel.Height = e.NewSize.Height;
                myGrid.Height = e.NewSize.Height - 50;
            }
        }

        /// <summary>
        /// F2 runs the OK path with null arguments. Separately, when Control is held and
        /// CommonUtil.Iskeydown reports "S", the search column list is rebuilt and the search popup
        /// opens with its text selected.
        /// </summary>
        private void root_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            string Isdvar = CommonUtil.Iskeydown();

            if (e.Key == Key.F2)
            {
                btnOk_Click(null, null);
                e.Handled = true;
            }

            if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                if (Isdvar.ToString() == "S")
                {
                    e.Handled = true;
                    LoadData();
                    Popupsearch.IsOpen = true;
                    txtsearchvalue.SelectAll = true;
                    txtsearchvalue.Focus();
                }
            }
        }
        /// <summary>
        /// Commits the whole row of the grid that raised the event once a binding target has been
        /// updated; the local myGrid shadows the field.
        /// </summary>
        private void IsIntermediatePointFixedByBracketDataGrid_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            DataGrid myGrid = (DataGrid)sender;
            myGrid.CommitEdit(DataGridEditingUnit.Row, true);
        }

        /// <summary>
        /// Colours each row as it is created. A negative BillAmount gives red text. A "CQRT" bill
        /// gets a green-yellow background and skips the other rules. Otherwise, a BillType that
        /// appears among the values of GlobalVariables.DORREZOVouchertype turns the text violet,
        /// replacing the red set above. For voucher types 1 and 3, rows with DntAllowCash equal to
        /// 1 get a misty rose background.
        /// </summary>
        private void myGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            DataGridRow row = e.Row;
            BillInformation myItem = row.Item as BillInformation;
            if (myItem.BillAmount < 0)
            {
                e.Row.Foreground = this.FindResource("RedBackgroundBrush") as Brush;
            }
            if (myItem.BillType == "CQRT")
            {
                e.Row.Background = Brushes.GreenYellow;
                return;
            }
            else
            {
                int Count = GlobalVariables.DORREZOVouchertype.Where(x => x.Value == myItem.BillType).Count();
                if (Count > 0)
                {
                    e.Row.Foreground = Brushes.MediumVioletRed;
                }
                if (VoucherType == 1 || VoucherType == 3)
                {
                    if (myItem.DntAllowCash == 1)
                    {
                        e.Row.Background = Brushes.MistyRose;
                    }
                }
            }
        }

        /// <summary>
        /// Filters typed characters unless RowMode is 4. The column type comes from the
        /// DataProperty metadata for the current column. Month-year text must pass
        /// IsValidMonthYear, and numeric types are blocked when CheckIsExceedMaxValue reports that
        /// the new text would exceed the limit; other column types pass unchanged.
        /// </summary>
        private void myGrid_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (RowMode != 4)
            {
                string ColType = DataProperty.CurrentProperty(myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnType.ToUpper();
                // txtItem is the editor TextBox inside the current cell's edit template; the
                // checks below read its text.
                TextBox txtsearch = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
                switch (ColType)
                {
                    case "MONTHYEAR":
                        e.Handled = !CommonUtil.IsValidMonthYear(txtsearch, e.Text, "MONTHYEAR");
                        break;
                    case "INTEGER":
                    case "NUMBER":
                    case "DECIMAL":
                        {
                            e.Handled = CommonUtil.CheckIsExceedMaxValue(txtsearch, 0, e.Text);
                            break;
                        }
                }
            }
        }

        private void myGrid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// A click in the InvoiceNo column is consumed and raises GridPopulated for the current
        /// row. Clicks elsewhere put the last selected cell back into edit mode.
        /// </summary>
        private void myGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (myGrid.CurrentColumn != null && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString().Equals("InvoiceNo"))
            {
                e.Handled = true;
                var CurItem = myGrid.CurrentItem;
                OnGridPopulate();
            }
            else
            {
                SetFocusEdit();
            }
        }

        /// <summary>
        /// Outside the InvoiceNo column, the last newly selected cell becomes the tracked cell: its
        /// display index, the cell itself and its row index are stored, then it is put into edit
        /// mode.
        /// </summary>
        private void myGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (myGrid.CurrentColumn != null && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString().Equals("InvoiceNo"))
            {
            }
            else
            {
                DataGridCell cell = null;
                if (e.AddedCells.Count > 0)
                {
                    cell = DataGridUtil.GetCell(e.AddedCells.Last());
                }
                if (cell != null)
                {
                    // Kept so that MoveCursorPosition can step left from this position.
                    CurrentColumnIndex = cell.Column.DisplayIndex;

                    CurrentSelectedCell = cell;
                    if (CurrentRowIndex != DataGridUtil.GetRowIndex(cell))
                    {
                        CurrentRowIndex = DataGridUtil.GetRowIndex(cell);
                    }
                    SetFocusEdit(cell);
                }
            }
        }

        /// <summary>
        /// WPF can raise Loaded more than once, for example when the control re-enters the visual
        /// tree. Once initial focus has been set, this puts the last edited cell back into edit
        /// mode.
        /// </summary>
        private void myGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (!GridLoaded)
            {
                return;
            }
            if (CurrentSelectedCell != null)
            {
                SetFocusEdit(CurrentSelectedCell);
            }
        }

        /// <summary>
        /// Central keyboard handler for the grid. Enter and the horizontal arrows validate and move
        /// to another column, F4 in AdjustAmount raises GridPopulated, and Up and Down move between
        /// rows. PageUp raises FocusChange, Backspace and Delete pass through, and any other key is
        /// filtered by column type.
        /// </summary>
        private void myGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Left and Right are caught by this branch, so the arrow branch further down only ever
            // sees Up and Down.
            if (e.Key == Key.Return || e.Key == Key.Enter || e.Key == Key.Right || e.Key == Key.Left)
            {
                try
                {
                    if (e.Key == Key.Return || e.Key == Key.Enter)
                    {
                        // Enter in the InvoiceNo column raises GridPopulated for the row and stops
                        // there. Any exception in this check is swallowed and handling falls
                        // through to the column move.
                        if (myGrid.CurrentColumn != null && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString().Equals("InvoiceNo"))
                        {
                            OnGridPopulate();
                            e.Handled = true;
                            return;
                        }
                    }
                }
                catch { }
                e.Handled = true;

                // The row model and the editor TextBox of the current cell; txtAmount is null when
                // the cell has no txtItem editor.
                BillInformation myItem = myGrid.Items[CurrentRowIndex] as BillInformation;
                TextBox txtAmount = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");

                if (e.Key == Key.Return || e.Key == Key.Enter)
                {
                    // Enter on an empty or zero AdjustAmount fills in a suggested amount. Without
                    // reverse entry, where Balance is the amount still undistributed: with Balance
                    // 500 and a row balance of 300 it fills 300.00; with Balance 200 it fills
                    // 200.00. When Total and Balance are both zero it fills the row balance. When
                    // Total is non-zero and Balance is not above zero, nothing is filled.
                    if (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString().Equals("AdjustAmount") &&
                        CommonUtil.ConvertToDecimal(myItem.AdjustAmount) == 0 && CurrentSelectedCell != null && txtAmount != null && CommonUtil.ConvertToDecimal(txtAmount.Text) == 0)
                    {
                        // Reverse entry compares magnitudes. If the remaining amount covers the
                        // row, or nothing is being distributed, the row balance is filled with its
                        // own sign; otherwise the remaining Balance is filled.
                        if (IsReverseEntry)
                        {
                            if (Math.Abs(Balance) >= Math.Abs(myItem.Balance))
                            {
                                txtAmount.Text = myItem.Balance.ToString("0.00");
                            }
                            else if (Total == 0 && Balance <= 0)
                            {
                                txtAmount.Text = myItem.Balance.ToString("0.00");
                            }
                            else
                            {
                                txtAmount.Text = Balance.ToString("0.00");
                            }
                        }
                        else
                        {
                            if (Balance >= myItem.Balance)
                            {
                                txtAmount.Text = myItem.Balance.ToString("0.00");
                            }
                            else if (Total == 0 && Balance <= 0)
                            {
                                txtAmount.Text = myItem.Balance.ToString("0.00");
                            }
                            else if (Balance > 0)
                            {
                                txtAmount.Text = Balance.ToString("0.00");
                            }
                        }
                    }
                }

                // A positive amount that differs from the row balance less its discount asks for
                // confirmation of a partial adjustment. The shortfall is worked out by magnitude
                // for reverse entries and negative balances. For example, a balance of 1000, a
                // discount of 50 and an amount of 600 leave 350.
                if (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString().Equals("AdjustAmount") && CommonUtil.ConvertToDecimal(txtAmount.Text) > 0
                    && CommonUtil.ConvertToDecimal(txtAmount.Text) != (myItem.Balance - CommonUtil.ConvertToDecimal(myItem.Discount)))
                {
                    decimal PartialBalance = 0;
                    if (IsReverseEntry)
                    {
                        PartialBalance = Math.Abs(myItem.Balance) - CommonUtil.ConvertToDecimal(myItem.Discount) - CommonUtil.ConvertToDecimal(txtAmount.Text);
                    }
                    else if (myItem.Balance < 0)
                    {
                        PartialBalance = Math.Abs(myItem.Balance) - CommonUtil.ConvertToDecimal(myItem.Discount) - CommonUtil.ConvertToDecimal(txtAmount.Text);
                    }
                    else
                    {
                        PartialBalance = myItem.Balance - CommonUtil.ConvertToDecimal(myItem.Discount) - CommonUtil.ConvertToDecimal(txtAmount.Text);
                    }

                    // A zero shortfall needs no prompt. If the user declines, the key stays
                    // handled and the method returns before validation, so focus remains in the
                    // cell.
                    if (PartialBalance != 0)
                    {
                        bool Cancelling = AppMessages.DisplayConfirmMessage("Confirmation", "Partial Adjustment...", "Do you want to continue the Partial adjustment...! \n Balance "
                            + PartialBalance.ToString("0.00"), "Yes");
                        if (!Cancelling)
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }

                // ValidateCell writes the editor text into the row and returns false only on a
                // limit breach or a missing column; in that case focus stays where it is.
                if (ValidateCell(myGrid.CurrentColumn))
                {
                    MoveNextColumn(myGrid.CurrentColumn, e.Key);
                    return;
                }
            }
            else if (e.Key == Key.F4 && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString().Equals("AdjustAmount"))
            {
                e.Handled = true;
                try
                {
                    var CurItem = myGrid.Items[CurrentRowIndex];
                    OnGridPopulate();
                }
                catch { }
            }
            else if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Right || e.Key == Key.Left)
            {
                try
                {
                    // Up or Down in the InvoiceNo column returns without marking the key handled,
                    // so the grid's own navigation runs.
                    if (e.Key == Key.Up || e.Key == Key.Down)
                    {
                        if (myGrid.CurrentColumn != null && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString().Equals("InvoiceNo"))
                        {
                            return;
                        }
                    }
                }
                catch { }
                e.Handled = true;
                // Rows change only after the current cell has been validated and written back.
                if (ValidateCell(myGrid.CurrentColumn))
                {
                    MoveCursorPosition(e.Key);
                }
            }
            else if (e.Key == Key.Prior)
            {
                e.Handled = true;
                OnFocusChange();
                return;
            }
            else if (e.Key == Key.Back || e.Key == Key.Delete)
            {
            }
            else
            {
                // While row navigation is active, other keys are swallowed. Otherwise, the key is
                // allowed or blocked according to the column type in the metadata, compared
                // without regard to case; types not listed let every key through.
                if (RowNavaigationActivated == true)
                {
                    e.Handled = true;
                    return;
                }
                TextBox txtsearch = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
                if (txtsearch != null)
                {
                    string ColType = DataProperty.CurrentProperty(myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnType;
                    if (ColType.ToUpper().Equals("INT"))
                    {
                        e.Handled = !CommonUtil.CheckIsInteger(e);
                    }
                    else if (ColType.ToUpper().Equals("UNSIGINT"))
                    {
                        e.Handled = !CommonUtil.CheckIsInteger(txtsearch, e, true);
                    }
                    else if (ColType.ToUpper().Equals("DECIMAL"))
                    {
                        e.Handled = !CommonUtil.CheckIsNumber(txtsearch, e);
                    }
                    else if (ColType.ToUpper().Equals("UNSIGDECIMAL"))
                    {
                        e.Handled = !CommonUtil.CheckIsNumber(txtsearch, e, true);
                    }
                    else if (ColType.ToUpper().Equals("MONTHYEAR"))
                    {
                        e.Handled = !CommonUtil.CheckIsDate(e);
                    }
                    else if (ColType.ToUpper().Equals("DATE"))
                    {
                        e.Handled = !CommonUtil.CheckIsDate(e);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the control to a single blank row numbered 1 and puts the cursor state and totals
        /// back to zero. Setting RowOperationFinished raises RowCompleted through OnRowComplete.
        /// </summary>
        public void InitTrans()
        {
            CurrentRowIndex = 0;
            RowSerialNo = 1;
            // A new collection is created and bound; from now on TransDetailData returns this
            // instance.
            TranData = new ObservableCollection<BillInformation>();
            TranData.Clear();
            TranData.Add(new BillInformation() { Sno = RowSerialNo, RowSerial = RowSerialNo });
            PostUnclearAmount = false;
            myGrid.ItemsSource = TranData;
            RowSerialNo++;
            RowNavaigationActivated = false;
            RowOperationFinished = true;
            RowMode = 0;
            // Total is cleared before Adjusted because the Adjusted setter recomputes Balance from
            // Total.
            Total = 0;
            Adjusted = 0;
            Balance = 0;
            Outstanding = 0;
        }

        /// <summary>
        /// Keeps CurrentRowIndex in step with the position of the grid's items view.
        /// </summary>
        private void Items_CurrentChanged(object sender, EventArgs e)
        {
            CurrentRowIndex = myGrid.Items.CurrentPosition;
        }

        /// <summary>
        /// A RowMode of 4 skips text filtering, cell validation and edit focusing. A RowMode of 2
        /// makes the editor read-only in SetIntialFocus when OperationMode is not 1. InitTrans sets
        /// it to 0.
        /// </summary>
        private int RowMode
        {
            get { return _RowMode; }
            set
            {
                _RowMode = value;
            }
        }
        #endregion

        #region PrivateFunctions

        /// <summary>
        /// Runs getTranData for the transaction and adds one grid column per metadata row, using
        /// td_column_name, langstring, td_column_width, td_column_visible, td_column_type and
        /// td_column_format. Any exception is swallowed, which leaves the columns added so far;
        /// each call adds to the columns already present.
        /// </summary>
        private void loadData(int tranid)
        {
            try
            {
                List<KeyValuePair> procParameter = new List<KeyValuePair>();
                procParameter.Add(new KeyValuePair("@tranid", tranid));
                colProp = new DatabaseUtil().ExecuteDataSetProcedure("getTranData", procParameter);
                DataProperty.ColumnProperties = colProp.Tables[0];

                ExDataGridTextColumn col;
                foreach (DataRow dr in colProp.Tables[0].Rows)
                {
                    col = new ExDataGridTextColumn();
                    // The column name stored in NameProperty is the key used everywhere else to
                    // look up metadata and to recognise the InvoiceNo and AdjustAmount columns.
                    col.SetValue(ExDataGridTextColumn.NameProperty, dr["td_column_name"].ToString());
                    col.Header = dr["langstring"].ToString();
                    col.Binding = new Binding(dr["td_column_name"].ToString());

                    // A width of 0, or a visibility flag of "0", collapses the column. A width
                    // that cannot be parsed throws and ends the loop through the catch.
                    double dblwidth = double.Parse(dr["td_column_width"].ToString());

                    col.Width = new DataGridLength(dblwidth);

                    if (dblwidth == 0 || dr["td_column_visible"].ToString().Equals("0"))
                    {
                        col.Visibility = Visibility.Collapsed;
                    }

                    // FindResource throws when the style named by GetStyleName is missing, which
                    // also ends the loop.
                    col.CellStyle = (Style)this.FindResource((GetStyleName(col)));

                    // Replaces the plain binding with a formatted one. The month-year and date
                    // types get converters, matched without regard to case. The numeric format
                    // builds the binding path by placing the column name into the
                    // GlobalVariables.DecimalFormat format string.
                    if (dr["td_column_type"].ToString().ToLower().Equals("monthyear"))
                    {
                        col.Binding = new Binding(dr["td_column_name"].ToString()) { Converter = new MonthYearFormat() };
                    }
                    else if (dr["td_column_format"].ToString().ToLower().Equals("numeric"))
                    {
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

                    // Columns of type "label", matched with case, cannot be edited.
                    if (dr["td_column_type"].ToString().Equals("label"))
                    {
                        col.IsReadOnly = true;
                    }
                    myGrid.Columns.Add(col);
                }

                // Runs after the columns exist because SetConfiguration indexes myGrid.Columns by
                // metadata position. EntryMenuID must already be set for its rule to apply.
                SetConfiguration(tranid);
                
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Moves focus after a cell has been validated. The current cell gets its normal style back
        /// and a target column is chosen: next for Right, previous for Left, and next for Enter,
        /// except that Enter in AdjustAmount gives 0, meaning the end of the row. When no editable
        /// cell is found, the totals are recomputed and focus moves to another row or to the OK
        /// button.
        /// </summary>
        private void MoveNextColumn(DataGridColumn col,Key ActionKey)
        {
            try
            {
                DataGridCell cell = DataGridUtil.GetCell(myGrid.CurrentCell);
                if (cell != null)
                {
                    cell.Style = (Style)this.TryFindResource(GetStyleName(col));
                    cell.OnApplyTemplate();
                }
                int ColumnPosition = 0;
                if (ActionKey == Key.Right)
                {
                    ColumnPosition = DataProperty.NextColumn(col.DisplayIndex, myGrid).ColumnPosition;
                }
                else if (ActionKey == Key.Left)
                {
                    ColumnPosition = DataProperty.PreviousColumn(col.DisplayIndex, myGrid).ColumnPosition;
                }
                else
                {
                    if (col.SortMemberPath.EndsWith("AdjustAmount"))
                    {
                        ColumnPosition = 0;
                    }
                    else
                        ColumnPosition = DataProperty.NextColumn(col.DisplayIndex, myGrid).ColumnPosition;
                }
                DataGridCell nextedittingcell = null;
                if (ColumnPosition > 0)
                {
                    // GetNextEditCell looks for an editable cell from the target position,
                    // searching backwards when the key is Left.
                    nextedittingcell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, ColumnPosition, DataProperty, ActionKey == Key.Left ? true : false);
                    if (nextedittingcell != null)
                    {
                        nextedittingcell.IsSelected = true;
                    }
                }
                if (ColumnPosition == 0 || nextedittingcell == null)
                {
                    // Rows with a negative BillAmount count against the totals. For example,
                    // adjustments of 300 on a normal bill and 100 on a bill of -100 give Adjusted
                    // 200. Setting Dexcess afterwards recomputes Balance again, and that result is
                    // the one kept.
                    Adjusted = TransDetailData.Sum(x => x.BillAmount < 0 ? Math.Abs(CommonUtil.ConvertToDecimal(x.AdjustAmount)) * -1 : CommonUtil.ConvertToDecimal(x.AdjustAmount));
                    Dexcess = TransDetailData.Sum(x => x.BillAmount < 0 ? Math.Abs(CommonUtil.ConvertToDecimal(x.Excess)) * -1 : CommonUtil.ConvertToDecimal(x.Excess));

                    // Left at the start of a row goes to the previous row's first edit cell; on
                    // the first row it returns to the last selected cell.
                    if (ActionKey == Key.Left)
                    {
                        if (CurrentRowIndex == 0)
                        {
                            if (CurrentSelectedCell != null)
                            {
                                SetFocusEdit(CurrentSelectedCell);
                            }
                        }
                        else if (CurrentRowIndex > 0)
                        {
                            CurrentRowIndex = CurrentRowIndex - 1;
                            SetIntialFocus();
                        }
                        return;
                    }
                    else if(Balance == 0 && Total!=0 && ActionKey!=Key.Right)
                    {
                        btnOk.Focus();
                        return;
                    }
                    else if (CurrentRowIndex < myGrid.Items.Count - 1)
                    {
                        CurrentRowIndex = CurrentRowIndex + 1;
                        SetIntialFocus();
                    }
                    else
                    {
                        btnOk.Focus();
                    }
                }
            }
            catch (Exception excp)
            {
                // Errors are shown as a warning and logged, and focus stays where it was.
                AppMessages.DisplayMessage("Warning", "Warning", excp.Message);
                CommonUtil.WriteErrorLog(excp);
            }
        }

        /// <summary>
        /// Checks the current cell and writes its text into the row property with the same name. It
        /// returns false only for a null column or a shortage or excess over its configured limit.
        /// In RowMode 4, and in the InvoiceNo column, it returns true without writing anything.
        /// </summary>
        private bool ValidateCell(DataGridColumn col)
        {
            bool ValidationCom = true;
            if (RowMode == 4)
            {
                return ValidationCom;
            }
            if (col == null)
            {
                return false;
            }

            DataGridRow CurrentRow = DataGridUtil.GetRow(myGrid, CurrentRowIndex);

            var ColName = col.GetValue(ExDataGridTextColumn.NameProperty).ToString();
            string CellContent = "";

            if (myGrid.CurrentColumn != null && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString().Equals("InvoiceNo"))
            {
                return true;
            }

            TextBox txtsearch = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
            // CellContent stays empty when no cell has been selected or the cell has no editor;
            // numeric properties then receive 0.
            if (CurrentSelectedCell != null && txtsearch != null)
            {
                CellContent = txtsearch.Text;
            }
            BillInformation myItem = myGrid.Items[CurrentRowIndex] as BillInformation;
            if (ColName.Equals("Shortage"))
            {
                // An empty or non-positive MaxShortageLimit means no limit. With a limit of 100,
                // entering 150 shows the alert, writes nothing and keeps focus in the cell.
                string MaxShortageLimit = GlobalVariables.GetConfiguration("MaxShortageLimit");
                if (!string.IsNullOrEmpty(MaxShortageLimit) && decimal.Parse(MaxShortageLimit) > 0)
                {
                    if (CommonUtil.ConvertToDecimal(txtsearch.Text) > decimal.Parse(MaxShortageLimit))
                    {
                        AppMessages.DisplayAlertMessage(null, "Maximum Shortage Limit is " + MaxShortageLimit, 1);
                        return false;
                    }
                }
                SetTextBoxValueToCell(CellContent, ColName, myItem);
            }
            else if (ColName.Equals("Excess"))
            {
                // Excess uses the same rule as Shortage, with MaxExcessLimit.
                string MaxExcessLimit = GlobalVariables.GetConfiguration("MaxExcessLimit");
                if (!string.IsNullOrEmpty(MaxExcessLimit) && decimal.Parse(MaxExcessLimit) > 0)
                {
                    if (CommonUtil.ConvertToDecimal(txtsearch.Text) > decimal.Parse(MaxExcessLimit))
                    {
                        AppMessages.DisplayAlertMessage(null, "Maximum Excess Limit is " + MaxExcessLimit, 1);
                        return false;
                    }
                }
                SetTextBoxValueToCell(CellContent, ColName, myItem);
            }
            else if (ColName.Equals("DiscountPercent") || ColName.Equals("Discount"))
            {
                // When the row does not allow discount and AllowAddDiscount is "0", any existing
                // or entered discount is reset to "0" with an alert. The cell still counts as
                // valid.
                if (!myItem.DiscountAllowed  && GlobalVariables.GetConfiguration("AllowAddDiscount").Equals("0"))
                {
                    if (CommonUtil.ConvertToDecimal(myItem.Discount) > 0 || CommonUtil.ConvertToDecimal(myItem.DiscountPercent) > 0 || CommonUtil.ConvertToDecimal(txtsearch.Text) > 0)
                    {
                        AppMessages.DisplayAlertMessage(null, "Discount Not Allowed for this Invoice.", 1);
                        myItem.DiscountPercent = "0";
                        myItem.Discount = "0";
                    }
                }
                else
                {
                    // A positive percentage sets DiscType to "Perc" and derives the amount from
                    // GoodsValue, rounded to whole units. For example, 5% of 1234 is 61.7, which
                    // becomes 62. Math.Round on a decimal rounds halves to even, so 62.5 becomes
                    // 62.
                    if (ColName.Equals("DiscountPercent"))
                    {
                        if (CommonUtil.ConvertToDecimal(txtsearch.Text) > 0)
                        {
                            myItem.DiscType = "Perc";
                            myItem.DiscountPercent = txtsearch.Text;
                            decimal DiscAmt = myItem.GoodsValue * CommonUtil.ConvertToDecimal(txtsearch.Text) / 100;
                            DiscAmt = Math.Round(DiscAmt, 0);
                            myItem.Discount = DiscAmt.ToString();
                        }
                        else if (CommonUtil.ConvertToDecimal(txtsearch.Text) == 0 && myItem.DiscType.Equals("Perc"))
                        {
                            myItem.DiscType = "None";
                            myItem.DiscountPercent = txtsearch.Text;
                            myItem.Discount = "0";
                        }
                    }
                    else if (ColName.Equals("Discount"))
                    {
                        // Editing the amount of a percentage discount switches it to a fixed "Amt"
                        // discount and clears the percentage. A positive discount sets
                        // AdjustAmount to the balance less the discount; for example, 1000 less 62
                        // gives 938.
                        if (myItem.DiscType.Equals("Perc"))
                        {
                            if (!myItem.Discount.Equals(txtsearch.Text))
                            {
                                myItem.Discount = txtsearch.Text;
                                myItem.DiscountPercent = "0";
                                myItem.DiscType = "Amt";
                            }
                        }
                        else
                        {
                            myItem.Discount = txtsearch.Text;
                        }
                        if (CommonUtil.ConvertToDecimal(myItem.Discount) > 0)
                        {
                            myItem.AdjustAmount = (myItem.Balance - CommonUtil.ConvertToDecimal(myItem.Discount)).ToString();
                        }
                    }
                }
            }
            else
            {
                SetTextBoxValueToCell(CellContent, ColName, myItem);
            }
            ValidationCom = true;

            return ValidationCom;
        }

        /// <summary>
        /// Finds the row property whose name equals the column name through reflection. Int32 and
        /// Decimal properties get converted numbers, with empty text giving 0; other types receive
        /// the raw text. A failed conversion leaves the raw string, whose SetValue then fails
        /// silently, so the property keeps its old value; the same happens when no property has
        /// that name.
        /// </summary>
        private void SetTextBoxValueToCell(string CellContent, string ColName, BillInformation CurrentRowData)
        {
            var stuProp = CurrentRowData.GetType().GetProperties().FirstOrDefault(x => x.Name.Equals(ColName));

            object value = CellContent;
            try
            {
                switch (stuProp.PropertyType.Name)
                {
                    case "Int32":
                        value = (CellContent != null && CellContent.ToString().Length > 0 ? Convert.ToInt32(CellContent.ToString()) : 0);
                        break;
                    case "Decimal":
                        value = (CellContent != null && CellContent.ToString().Length > 0 ? Convert.ToDecimal(CellContent.ToString()) : 0);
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
                stuProp.SetValue(CurrentRowData, value, null);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves between rows for Up and Down after Adjusted has been recomputed. It acts only when
        /// RowOperationFinished or RowNavaigationActivated is true, and it does nothing in the
        /// InvoiceNo column, for Up on the first row, or for Down, Left or Right on the last row.
        /// </summary>
        private void MoveCursorPosition(Key e)
        {
            try
            {
                if (TransDetailData.Count > 0)
                {
                    Adjusted = TransDetailData.Sum(x => x.BillAmount < 0 ? Math.Abs(CommonUtil.ConvertToDecimal(x.AdjustAmount)) * -1 : CommonUtil.ConvertToDecimal(x.AdjustAmount));
                }

                if (myGrid.CurrentColumn != null && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString().Equals("InvoiceNo"))
                {
                    return;
                }

                if ((RowOperationFinished || RowNavaigationActivated))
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

                    DataGridCell cell = DataGridUtil.GetCell(myGrid.CurrentCell);
                    if (cell != null)
                    {
                        // The cell being left gets its display style back before focus moves.
                        cell.Style = (Style)this.TryFindResource(GetStyleName(cell.Column));
                        cell.OnApplyTemplate();
                    }
                    if (e == Key.Up)
                    {
                        if (CurrentRowIndex > 0)
                        {
                            // The items view moves its current position back. Scrolling to the
                            // item two rows above keeps context in view; near the top that index
                            // is out of range and the exception is ignored.
                            myGrid.Items.MoveCurrentToPrevious();
                            try
                            {
                                myGrid.ScrollIntoView(myGrid.Items[CurrentRowIndex - 2], myGrid.Columns[cell.Column.DisplayIndex]);
                            }
                            catch { }
                            CurrentRowIndex = CurrentRowIndex - 1;
                            // If the same column in the previous row is not realised, GetCell
                            // returns null and focus returns to the original row.
                            DataGridCell prevCell = DataGridUtil.GetCell(myGrid, CurrentRowIndex, cell.Column.DisplayIndex);
                            if (prevCell != null)
                            {
                                SetFocusEdit(prevCell);
                            }
                            else
                            {
                                CurrentRowIndex = CurrentRowIndex + 1;
                                DataGridCell PrevOne = DataGridUtil.GetCell(myGrid, CurrentRowIndex, cell.Column.DisplayIndex);
                                SetFocusEdit(PrevOne);
                            }
                        }
                    }
                    else if (e == Key.Down && CurrentRowIndex == myGrid.Items.Count-2)
                    {
                        CurrentRowIndex = CurrentRowIndex + 1;
                        SetIntialFocus();
                    }
                    else if (e == Key.Down && CurrentRowIndex < myGrid.Items.Count - 1)
                    {
                        myGrid.Items.MoveCurrentToNext();
                        CurrentRowIndex = CurrentRowIndex + 1;
                        DataGridCell curcell = DataGridUtil.GetCell(myGrid, CurrentRowIndex, cell.Column.DisplayIndex);
                        SetFocusEdit(curcell);
                    }
                    else if (e == Key.Left && myGrid.CurrentColumn.DisplayIndex > 0)
                    {
                        CurrentColumnIndex = CurrentColumnIndex - 1;
                        DataGridCell curcell = DataGridUtil.GetPreviousCell(myGrid, CurrentRowIndex, CurrentColumnIndex - 1);
                        SetFocusEdit(curcell);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Marks the grid as loaded and focuses the first editable cell in the current row,
        /// searching from column position 13. The editor is read-only when OperationMode is not 1
        /// and RowMode is 2. A missing cell throws, and the exception is swallowed.
        /// </summary>
        public void SetIntialFocus()
        {
            try
            {
                GridLoaded = true;
                DataGridCell firstCell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 13, DataProperty);
                firstCell.IsSelected = true;
                bool Editable = true;
                if (OperationMode != 1)
                {
                    if (RowMode == 2)
                    {
                        Editable = false;
                    }
                }
                SetFocusEdit(firstCell, Editable);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Puts the last selected cell back into edit mode, if there is one.
        /// </summary>
        public void SetFocusEdit()
        {
            if (CurrentSelectedCell != null)
            {
                SetFocusEdit(CurrentSelectedCell);
            }
        }


        /// <summary>
        /// Wraps the editable overload and swallows its exceptions, for example when cell is null.
        /// </summary>
        private void SetFocusEdit(DataGridCell cell)
        {
            try
            {
                SetFocusEdit(cell, true);
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Puts a cell into edit mode. The current text is read first, from the display TextBlock
        /// or else any TextBox, while those elements still exist. After EditCellStyle is applied,
        /// the text is copied into the edit template's txtItem box, which is selected and focused.
        /// Does nothing in RowMode 4.
        /// </summary>
        private void SetFocusEdit(DataGridCell cell, bool Editable)
        {
            if (RowMode == 4)
                return;
            string strCurrentValue = "";
            TextBlock myField = CommonUtil.FindChild<TextBlock>(cell, "");
            if (myField != null)
            {
                strCurrentValue = myField.Text;
            }
            else
            {
                TextBox txtsearch = CommonUtil.FindChild<TextBox>(cell, "");
                if (txtsearch != null)
                {
                    strCurrentValue = txtsearch.Text;
                }
            }
            cell.Style = (Style)this.FindResource("EditCellStyle");
            cell.IsEditing = true;
            cell.OnApplyTemplate();
            cell.InvalidateArrange();
            cell.ApplyTemplate();
            // CurrentSelectedCell is filled here only when it was still null; the row index always
            // follows the edited cell.
            if (CurrentSelectedCell == null)
            {
                CurrentSelectedCell = cell;
            }
            if (CurrentRowIndex != DataGridUtil.GetRowIndex(cell))
            {
                CurrentRowIndex = DataGridUtil.GetRowIndex(cell);
            }
            TextBox txtBox = CommonUtil.FindChild<TextBox>(cell, "txtItem");
            if (txtBox != null)
            {
                txtBox.Text = strCurrentValue;
                if (!txtBox.IsFocused)
                {
                    txtBox.SelectAll();
                }
                txtBox.Focus();

                if (!Editable)
                {
                    txtBox.IsReadOnly = true;
                }
            }
        }

        /// <summary>
        /// The SetFocusToCell overloads select and focus a cell in the current or given row without
        /// entering edit mode.
        /// </summary>
        public void SetFocusToCell()
        {
            SetFocusToCell(myGrid.CurrentColumn.DisplayIndex);
        }

        public void SetFocusToCell(int ColIndex)
        {
            DataGridCell curcell = DataGridUtil.GetCell(myGrid, CurrentRowIndex, ColIndex);
            SetFocusToCell(curcell);
        }

        /// <summary>
        /// Cells in column index 1 get the Invoicenumber style. Errors, such as a row that is not
        /// realised, are ignored.
        /// </summary>
        public void SetFocusToCell(int ColIndex,int Rowindex)
        {
            try
            {
                if (myGrid.Items.Count > 0)
                {
                    DataGridCell curcell = DataGridUtil.GetCell(myGrid, Rowindex, ColIndex);
                    SetFocusToCell(curcell);
                    if (ColIndex == 1)
                    {
                        curcell.Style = (Style)this.FindResource("Invoicenumber");
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Ends editing on the cell, then makes it selected, enabled, focusable and focused; errors
        /// are logged.
        /// </summary>
        public  void SetFocusToCell(DataGridCell cell)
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
            catch(Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
            }
        }

        private bool SaveData(AccountsDetailData data)
        {
            bool Saved = false;
            try
            {
                if (!OperationMode.Equals(4) && !RowMode.Equals(4))
                {
                    Saved = true;
                }
                else
                {
                    Saved = true;
                }
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
                Saved = false;
            }
            return Saved;
        }

        /// <summary>
        /// For EntryMenuID 421, hides the Shortage and Excess columns when the options table
        /// returns "N". Any exception, such as a missing column, is ignored.
        /// </summary>
        private void SetConfiguration(int tranid)
        {
            try
            {
                if (EntryMenuID == 421)
                {
                    string ExcessShort = new DatabaseUtil().GetValue("Select IsStockAffect from options where optid=421 and optname='ExcessShort'", "N").ToString();
                    if (ExcessShort.Equals("N"))
                    {
                        myGrid.Columns[DataProperty.CurrentProperty("Shortage").ColumnPosition].Visibility = Visibility.Collapsed;
                        myGrid.Columns[DataProperty.CurrentProperty("Excess").ColumnPosition].Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void RefreshRowNumber()
        {
            foreach (object item in myGrid.Items)
            {
                DataGridRow row = (DataGridRow)myGrid.ItemContainerGenerator.ContainerFromItem(item);
                if (row != null && row.GetIndex() != -1)
                {
                    (item as AccountsDetailData).RowSerial = row.GetIndex() + 1;
                }
            }
        }

        /// <summary>
        /// Turns null into an empty string and doubles single quotes so the text can sit inside a
        /// quoted SQL literal.
        /// </summary>
        private static string SqlValue(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }
        #endregion

        #region properties

        public static readonly DependencyProperty PostUnclearWindowProperty = DependencyProperty.Register("PostUnclearAmount", typeof(bool), typeof(VoucherGrid), new PropertyMetadata(false));
        /// <summary>
        /// Passed to each row's CreateDataTable in OnAdjustComple; InitTrans resets it to false.
        /// </summary>
        public bool PostUnclearAmount
        {
            get { return (bool)GetValue(PostUnclearWindowProperty); }
            set { SetValue(PostUnclearWindowProperty, value); }
        }
        public static readonly DependencyProperty TranIdProperty = DependencyProperty.Register("TransactionId", typeof(int), typeof(AdjustBillWindow), new PropertyMetadata(0));
        /// <summary>
        /// Only assignments through this CLR setter load columns. A positive value calls loadData,
        /// which adds columns to any already present. WPF bindings and styles write the dependency
        /// property directly and do not trigger loading.
        /// </summary>
        public int TransactionId
        {
            get { return (int) GetValue(TranIdProperty); }
            set
            {
                SetValue(TranIdProperty, value);
                if (value > 0)
                {
                    loadData(value);
                }
            }
        }

        public static readonly DependencyProperty EntryMenuIDProperty = DependencyProperty.Register("EntryMenuID", typeof(int), typeof(AdjustBillWindow), new PropertyMetadata(0));
        /// <summary>
        /// The value 421 hides the shortage and excess columns, skips the amount checks in
        /// ValidateAdjustment and keeps the panel enabled after OK. The value 202 refuses keeping
        /// an amount on account.
        /// </summary>
        public int EntryMenuID
        {
            get { return (int)GetValue(EntryMenuIDProperty); }
            set { SetValue(EntryMenuIDProperty, value); }
        }

        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("OperationMode", typeof(int), typeof(AdjustBillWindow), new PropertyMetadata(1));
        /// <summary>
        /// Defaults to 1. Assigning 2 through this setter appends a new blank row through
        /// ModeChangedEvent, and values other than 1 allow read-only editing in RowMode 2.
        /// </summary>
        public int OperationMode
        {
            get { return (int) GetValue(ModeProperty); }
            set
            {
                SetValue(ModeProperty, value);
                ModeChangedEvent(value);
            }
        }

        public static readonly DependencyProperty VoucherTypeProperty = DependencyProperty.Register("VoucherType", typeof(int), typeof(AdjustBillWindow), new PropertyMetadata(0));
        /// <summary>
        /// Types 1 and 3 tint and reject rows with DntAllowCash set to 1. Any non-zero type enables
        /// the OP ledger-year check in OnAdjustComple.
        /// </summary>
        public int VoucherType
        {
            get { return (int)GetValue(VoucherTypeProperty); }
            set { SetValue(VoucherTypeProperty, value); }
        }

        /// <summary>
        /// The header passed to CreateDataTable for each adjusted row; the change notice is raised
        /// under the name "HeaderDataList".
        /// </summary>
        public AccountsHeaderData HeaderData
        {
            get { return HeaderDataList; }
            set
            {
                HeaderDataList = value;
                NotifyPropertyChanged("HeaderDataList");
            }
        }

        /// <summary>
        /// The amount being distributed. Storing it rounds through the GetDecimal format; with a
        /// two-place format, 12.345 becomes 12.35. Balance is not recomputed here, so callers set
        /// Adjusted after Total.
        /// </summary>
        public decimal Total
        {
            get {
                
                return _Total; }
            set
            {
                _Total = CommonUtil.ConvertToDecimal(value.ToString(GlobalVariables.GetDecimal));
                NotifyPropertyChanged("Total");
            }
        }

        /// <summary>
        /// Setting Adjusted recomputes Balance as Total less the adjusted amount, by magnitude for
        /// reverse entries. For example, Total 1000 and Adjusted 750, or -750 when reversed, give
        /// Balance 250.
        /// </summary>
        public decimal Adjusted
        {
            get { return _Adjusted; }
            set
            {
                _Adjusted = CommonUtil.ConvertToDecimal(value.ToString(GlobalVariables.GetDecimal));
                Balance = Total - (IsReverseEntry ? System.Math.Abs(value) : value);
                NotifyPropertyChanged("Adjusted");
            }
        }

        /// <summary>
        /// Setting Dexcess also subtracts the excess from the balance. For example, Total 1000,
        /// Adjusted 750 and Dexcess 50 give Balance 200; reverse entries use magnitudes for both.
        /// </summary>
        public decimal Dexcess
        {
            get { return _Dexcess; }
            set
            {
                _Dexcess =CommonUtil.ConvertToDecimal( value.ToString(GlobalVariables.GetDecimal));
                if (IsReverseEntry)
                {
                    Balance = Total - Math.Abs(Adjusted) - Math.Abs(value);
                }
                else
                {
                    Balance = Total - Adjusted - (IsReverseEntry ? System.Math.Abs(value) : value);
                }
                NotifyPropertyChanged("Dexcess");
            }
        }

        /// <summary>
        /// The sum of the row balances, set by SetBillInformation and only displayed here.
        /// </summary>
        public decimal Outstanding
        {
            get { return _Outstanding; }
            set
            {
                _Outstanding =CommonUtil.ConvertToDecimal( value.ToString(GlobalVariables.GetDecimal));
                NotifyPropertyChanged("Outstanding");
            }
        }

        /// <summary>
        /// The amount still undistributed. It drives the Enter auto-fill, the jump to OK and the
        /// on-account prompt.
        /// </summary>
        public decimal Balance
        {
            get { return _Balance; }
            set
            {
                _Balance =CommonUtil.ConvertToDecimal( value.ToString(GlobalVariables.GetDecimal));
                NotifyPropertyChanged("Balance");
            }
        }

        public static readonly DependencyProperty TransDetailDataProperty = DependencyProperty.Register("TransDetailData", typeof(ObservableCollection<BillInformation>), typeof(AdjustBillWindow));
        /// <summary>
        /// Reads and writes the TranData field, not the registered dependency property. The setter
        /// clears TranData and copies the given items into it, so the grid keeps the same bound
        /// collection.
        /// </summary>
        public ObservableCollection<BillInformation> TransDetailData 
        {
            get { return TranData; }
            set
            {
                TranData.Clear();
                foreach (BillInformation col in value)
                {
                    TranData.Add(col);
                }
                NotifyPropertyChanged("TranData");
            }
        }

        private bool _RowOperationFinished = true;
        /// <summary>
        /// Every assignment, even of the same value, raises RowCompleted through OnRowComplete.
        /// </summary>
        private bool RowOperationFinished 
        {
            get { return _RowOperationFinished; }
            set
            {
                _RowOperationFinished = value;
                OnRowComplete();
            }
        }

        /// <summary>
        /// One-based position of the current row for display.
        /// </summary>
        public int CurrentRowPosition
        {
            get
            {
                return (CurrentRowIndex + 1);
            }
        }

        /// <summary>
        /// Column metadata loaded by loadData; lookups by column name give positions, types,
        /// captions and alignment, and it also drives next and previous column navigation.
        /// </summary>
        public DataClass DataProperty = new DataClass();
        #endregion

        #region public functions
        
        public void ClearData()
        {
            InitTrans();
        }

        /// <summary>
        /// With the default argument, both panels are enabled and the first editable cell is
        /// focused. With true, only the grid panel is enabled and the buttons stay disabled.
        /// </summary>
        public void EnableGrid(bool Blngridonly=false)
        {
            if (!Blngridonly)
            {
                mainPanel.IsEnabled = true;
                btnPanel.IsEnabled = true;
                SetIntialFocus();
            }
            else
            {
                mainPanel.IsEnabled = true;
                btnPanel.IsEnabled = false;
            }
        }

        public void SetBillInformation(decimal Total, DataTable data)
        {
            // Total is set before the rows and Adjusted, so that the Adjusted setter computes
            // Balance against the new total.
            this.Total = Total;
            GarreDor.Common.DataClass.SetDataToObject(data, TransDetailData);
            // Rows arriving with an AdjustAmount already set are counted at once, with negative
            // bills counted against the total; Outstanding sums the row balances.
            Adjusted = TransDetailData.Sum(x => (x.BillAmount < 0 ? Math.Abs(CommonUtil.ConvertToDecimal(x.AdjustAmount)) * -1 : CommonUtil.ConvertToDecimal(x.AdjustAmount)));
            Outstanding = TransDetailData.Sum(x => (x.Balance));
            try
            {
                // If any row has a non-empty PurNo, the PurNo column is shown with the header
                // "InvoiceNo" and the InvoiceNo column is renamed "TranNo". Otherwise PurNo is
                // hidden and both headers go back to their names; errors leave the columns as they
                // are.
                if (data != null && data.Rows.Count > 0 && data.Columns.Contains("PurNo"))
                {
                    int cnt = data.Select("PurNo <> ''").Length;
                    if (cnt > 0)
                    {
                        myGrid.Columns[DataProperty.CurrentProperty("PurNo").ColumnPosition].Visibility = Visibility.Visible;
                        myGrid.Columns[DataProperty.CurrentProperty("PurNo").ColumnPosition].Header = "InvoiceNo";
                        myGrid.Columns[DataProperty.CurrentProperty("InvoiceNo").ColumnPosition].Header = "TranNo";
                    }
                    else
                    {
                        myGrid.Columns[DataProperty.CurrentProperty("PurNo").ColumnPosition].Visibility = Visibility.Collapsed;
                        myGrid.Columns[DataProperty.CurrentProperty("PurNo").ColumnPosition].Header = "PurNo";
                        myGrid.Columns[DataProperty.CurrentProperty("InvoiceNo").ColumnPosition].Header = "InvoiceNo";
                    }
                }
            }
            catch
            {

            }
            NotifyPropertyChanged("BillData");
            NotifyPropertyChanged("BillDataList");
        }

        /// <summary>
        /// Distributes Total down the rows in order, adding to the current Adjusted without
        /// resetting it and stopping once the remaining amount reaches 0. For example, Total 1000
        /// with balances 400, -100 and 900 assigns 400, then 100 (counted as -100, so 700 remains),
        /// then 700. Adjusted ends at 1000 and CurrentRowIndex ends at 1.
        /// </summary>
        public void SetAutoAdjustAmount()
        {
            decimal Amt = Total;
            int RowIndex = -1;
            foreach (BillInformation cur in TransDetailData)
            {
                if (IsReverseEntry)
                {
                    // A reverse entry takes the whole balance, with its sign, when its magnitude
                    // fits the remaining amount; otherwise it takes the remaining amount. The
                    // remaining amount falls by the magnitude.
                    if (Math.Abs(cur.Balance) <= Amt)
                    {
                        cur.AdjustAmount = cur.Balance.ToString();
                    }
                    else
                    {
                        cur.AdjustAmount = Amt.ToString();
                    }
                    Adjusted += Math.Abs(CommonUtil.ConvertToDecimal(cur.AdjustAmount));
                    Amt -= Math.Abs(CommonUtil.ConvertToDecimal(cur.AdjustAmount));
                }
                else
                {
                    // A zero or credit balance is adjusted by its magnitude and counted negative,
                    // so it raises the remaining amount instead of using it up.
                    if (cur.Balance <= 0)
                    {
                        cur.AdjustAmount = (Math.Abs(cur.Balance)).ToString();
                    }
                    else if (cur.Balance <= Amt)
                    {
                        cur.AdjustAmount = cur.Balance.ToString();
                    }
                    else
                    {
                        cur.AdjustAmount = Amt.ToString();
                    }
                    Adjusted = Adjusted + (cur.Balance <= 0 ? (-1 * Math.Abs(CommonUtil.ConvertToDecimal(cur.AdjustAmount))) : CommonUtil.ConvertToDecimal(cur.AdjustAmount));
                    Amt -= (cur.Balance <= 0 ? (-1 * Math.Abs(CommonUtil.ConvertToDecimal(cur.AdjustAmount))) : CommonUtil.ConvertToDecimal(cur.AdjustAmount));
                }
                if (Amt == 0)
                {
                    break;
                }
                RowIndex = RowIndex + 1;
            }
            // RowIndex grows only for rows finished before the amount runs out, so it ends one
            // before that row, at -1 if the first row used everything, or at the last row if the
            // amount never ran out.
            CurrentRowIndex = RowIndex;
        }

        /// <summary>
        /// Sets each row's NoofDays to the days from its invoice date to the given cheque date. A
        /// row whose dates or day count fail to parse keeps its old value.
        /// </summary>
        public void ReSetDueDays(string chequedate)
        {
            foreach (BillInformation cur in TransDetailData)
            {
                try
                {
                    DateTime curDate = CommonUtil.ParseDate(chequedate);
                    DateTime prevDate = CommonUtil.ParseDate(cur.InvoiceDate);
                    var DueDays = ((TimeSpan)(curDate - prevDate)).TotalDays;
                    cur.NoofDays = int.Parse(DueDays.ToString());
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Committing the grid edit first puts a pending cell value into the row before validation.
        /// F2 calls this with null arguments.
        /// </summary>
        public void btnOk_Click(object sender, RoutedEventArgs e)
        {
            myGrid.CommitEdit();
            if (ValidateAdjustment())
            {
                OnAdjustComple();
            }
        }

        /// <summary>
        /// Disables the panel and raises RowIncomplted with false as the sender.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            mainPanel.IsEnabled = false;
            RowIncomplted(false, new EventArgs());
        }

        /// <summary>
        /// Returns true for an empty list. Each row must have an adjusted amount no larger than its
        /// balance in magnitude, and a balance at least the adjusted amount less the excess plus
        /// the shortage and discount. For example, a balance of 1000 with 938 adjusted and a
        /// discount of 62 passes, while an added shortage of 10 fails. The first failing row is
        /// reported by RowSerial.
        /// </summary>
        private bool ValidateAdjustment()
        {
            bool Valid = true;
            decimal AdjustedTotal = 0;
            decimal ExcessTotal = 0;
            if (TransDetailData != null && TransDetailData.Count == 0)
            {
                return Valid;
            }
            foreach (BillInformation cur in TransDetailData)
            {
                // This total uses the sign of Balance, not BillAmount, to decide which rows count
                // negative.
                AdjustedTotal += (cur.Balance <= 0 ? (-1 * Math.Abs(CommonUtil.ConvertToDecimal(cur.AdjustAmount))) : CommonUtil.ConvertToDecimal(cur.AdjustAmount));
                ExcessTotal += CommonUtil.ConvertToDecimal(cur.Excess);
                if (Math.Abs(cur.Balance) < Math.Abs(CommonUtil.ConvertToDecimal(cur.AdjustAmount)))
                {
                    Valid = false;
                    AppMessages.DisplayAlertMessage(null, "Adjusted Amount should be less than or equal to Balance Amt (Check Row No " + cur.RowSerial + ")", 1);
                    return Valid;
                }
                if (Math.Abs(cur.Balance) < Math.Abs(CommonUtil.ConvertToDecimal(cur.AdjustAmount)) - Math.Abs(CommonUtil.ConvertToDecimal(cur.Excess))
                    + Math.Abs(CommonUtil.ConvertToDecimal(cur.Shortage)) + Math.Abs(CommonUtil.ConvertToDecimal(cur.Discount)))
                {
                    Valid = false;
                    AppMessages.DisplayAlertMessage(null, "Adjusted Amount should be less than or equal to Balance Amt (Check Row No " + cur.RowSerial + ")", 1);
                    return Valid;
                }
            }
            // For voucher types 1 and 3, any row with DntAllowCash set to 1 and a non-zero amount
            // blocks the adjustment.
            if (VoucherType == 1 || VoucherType == 3)
            {
                int NoCashCount = TransDetailData.Where(x => x.DntAllowCash == 1 && CommonUtil.ConvertToDecimal(x.AdjustAmount) != 0).Count();
                if (NoCashCount > 0)
                {
                    Valid = false;
                    AppMessages.DisplayAlertMessage(null, "NRX(Narcotic drugs) Bill, Not Allow to Cash Transaction", 1);
                    return Valid;
                }
            }
            // Menu 421 accepts the adjustment here and flags the received amount as changeable,
            // skipping the amount and on-account checks.
            if (EntryMenuID == 421)
            {
                Valid = true;
                ChangeReceivedAmt = true;
                return Valid;
            }
            // For example, Total 1000 with 950 adjusted and 100 excess gives 1050, so the user is
            // asked whether to change the received amount; answering yes keeps the adjustment
            // valid and sets ChangeReceivedAmt.
            if (Total < Math.Abs(AdjustedTotal) + ExcessTotal)
            {
                if (AppMessages.DisplayConfirmMessage("Amount Mismatch", "Amount Mismatch", "Mismatch between Adjusted Amount and Received Amount.\nDo You want to Change the Received Amount?", "yes"))
                {
                    Valid = true;
                    ChangeReceivedAmt = true;
                }
                else
                {
                    Valid = false;
                    AppMessages.DisplayAlertMessage(null, "Adjusted Amount should be less than or equal to Received Amount ", 1);
                }
            }
            // The on-account prompt appears when the adjustment is still valid with Balance left
            // over, or when nothing at all was adjusted. The answer becomes the result, and menu
            // 202 refuses on-account.
            if ((Valid && Balance > 0) || Math.Abs(AdjustedTotal) + ExcessTotal <= 0)
            {
                Valid = AppMessages.DisplayConfirmMessage("UnAdjusted Amount", "UnAdjusted Amount", "Amount " + Balance + " Not Adjusted. Do You want to maintain this amount in OnAccount? ", "No");
                if (Valid && EntryMenuID == 202)
                {
                    Valid = false;
                    AppMessages.DisplayAlertMessage(null, "OnAccount Not Allowed for this  Entry..", 1);
                }
            }
            return Valid;
        }

        public void FocusActivate()
        {
            SetIntialFocus();
        }

        private void ModeChangedEvent(int value)
        {
            if (value == 2)
            {
                // Mode 2 appends a blank row numbered after the highest existing Sno and
                // RowSerial (1 in an empty grid), and focuses it.
                RowSerialNo = (TransDetailData.Count > 0 ? TransDetailData.Max(m => m.Sno) : 0) + 1;
                TranData.Add(new BillInformation() { Sno = RowSerialNo, RowSerial = (TransDetailData.Count > 0 ? TransDetailData.Max(m => m.RowSerial) : 0) + 1 });
                RowSerialNo++;
                // The cursor moves to the new last row, where GetNextEditCell finds the first
                // editable cell from position 0; the wrapper swallows the error if the row is not
                // realised yet.
                CurrentRowIndex = myGrid.Items.Count - 1;
                DataGridCell firstCell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 0, DataProperty);
                SetFocusEdit(firstCell);
            }
        }

        #endregion

        #region events
        /// <summary>
        /// These events carry data in the sender. RowCompleted receives the finished flag,
        /// RowIncomplted and RowBalanceTransfer receive false, GridPopulated receives the current
        /// BillInformation, and AdjustCompleted receives the result list.
        /// </summary>
        public event EventHandler RowCompleted;
        public event EventHandler RowIncomplted;
        public event EventHandler GridPopulated;
        public event EventHandler FocusChange;
        public event EventHandler RowBalanceTransfer;

        public event EventHandler AdjustCompleted;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised whenever RowOperationFinished is assigned.
        /// </summary>
        protected virtual void OnRowComplete()
        {
            if (RowCompleted != null)
            {
                RowCompleted(RowOperationFinished, new EventArgs());
            }
        }

        protected virtual void onRowIncomplted()
        {
            if (RowIncomplted != null)
            {
                RowIncomplted(false, new EventArgs());
            }
        }

        protected virtual void onRowBalanceTransfer()
        {
            if (RowBalanceTransfer != null)
            {
                RowBalanceTransfer(false, new EventArgs());
            }
        }

        /// <summary>
        /// Raised only when the grid has a current item; the sender is null when that item is not a
        /// BillInformation.
        /// </summary>
        protected virtual void OnGridPopulate()
        {
            if (myGrid.CurrentItem != null)
            {
                BillInformation voucherinfo = myGrid.CurrentItem as BillInformation;
                if (GridPopulated != null)
                {
                    GridPopulated(voucherinfo, null);
                }
            }
        }

        protected virtual void OnFocusChange()
        {
            if (FocusChange != null)
            {
                FocusChange(null, null);
            }
        }
        
        protected void NotifyPropertyChanged(String prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
            }
        }
        #endregion

        #region Adjust Completed event
        /// <summary>
        /// Builds the result of the adjustment and raises AdjustCompleted; nothing happens without
        /// a subscriber. Rows with an amount, shortage or excess are turned into one DataTable. An
        /// OP-ledger year check and payment-day rules may stop the process first, raising
        /// RowIncomplted or RowBalanceTransfer instead.
        /// </summary>
        protected virtual void OnAdjustComple()
        {
            if (AdjustCompleted != null)
            {
                mainPanel.IsEnabled = false;
                if (EntryMenuID == 421)
                {
                    mainPanel.IsEnabled = true;
                }
                bool okSelected = false;
                DataTable adjustedDT = new DataTable();
                int i = 0;
                int cntday = 0;
                decimal adjustedAmt = 0;
                decimal DiscAmount = 0;
                decimal TotAmt = 0;
                string Remarks = "";
                int SumAvgDays = 0;
                DataTable DebitNote = new DataTable();
                // The per-bill debit-note table exists only when a payment-day limit is set and
                // BillWiseDebitNote is "1"; otherwise the empty table is still sent to the host.
                if (paymentsdays != 0 && GlobalVariables.GetConfiguration("BillWiseDebitNote").Equals("1"))
                {
                    DebitNote.Clear();
                    DebitNote.Columns.Clear();
                    DebitNote.Columns.Add("BillNo", typeof(string));
                    DebitNote.Columns.Add("CashDiscount", typeof(decimal));
                    DebitNote.Columns.Add("AvgDays", typeof(int));
                    DebitNote.Columns.Add("DebitNote", typeof(int));
                    DebitNote.Columns.Add("Remarks", typeof(string));

                }
                foreach (BillInformation cur in TransDetailData)
                {
                    // A row is included when it has an adjusted amount, a positive shortage or a
                    // positive excess.
                    if (Math.Abs(CommonUtil.ConvertToDecimal(cur.AdjustAmount)) > 0 || CommonUtil.ConvertToDecimal(cur.Shortage) > 0 || CommonUtil.ConvertToDecimal(cur.Excess) > 0)
                    {
                        // Adjustments on negative bills are made negative before the row is
                        // converted, so the table and adjustedAmt carry the sign.
                        if (cur.BillAmount < 0 && Math.Abs(CommonUtil.ConvertToDecimal(cur.AdjustAmount)) > 0)
                        {
                            cur.AdjustAmount = ((Math.Abs(CommonUtil.ConvertToDecimal(cur.AdjustAmount))) * -1).ToString();
                        }
                        DataTable dr = cur.CreateDataTable(HeaderData,PostUnclearAmount);
                        // For example, an adjustment of 900 with an excess of 20 adds 920, and a
                        // bill of -100 adjusted by 100 subtracts 100.
                        adjustedAmt += (CommonUtil.ConvertToDecimal(cur.AdjustAmount) + CommonUtil.ConvertToDecimal(cur.Excess));
                        // Only fully unpaid positive bills, where the balance equals the bill
                        // amount, contribute their CashDiscount. With PayDaysAutoDnPerc set to 2,
                        // a bill of 5000 gets a debit-note discount of 100.
                        if (cur.BillAmount > 0 && cur.BillAmount == cur.Balance)
                        {
                            DiscAmount = DiscAmount + cur.CashDiscount;
                            if (paymentsdays != 0 && GlobalVariables.GetConfiguration("BillWiseDebitNote").Equals("1"))
                            {
                                DataRow dr1 = DebitNote.NewRow();
                                dr1["BillNo"] = cur.InvoiceNo;
                                if (CommonUtil.ConvertToDecimal(GlobalVariables.GetConfiguration("PayDaysAutoDnPerc").ToString()) > 0)
                                {
                                    dr1["CashDiscount"] = (cur.BillAmount * (CommonUtil.ConvertToDecimal(GlobalVariables.GetConfiguration("PayDaysAutoDnPerc").ToString()) / 100));
                                    dr1["Remarks"] = "  " + GlobalVariables.GetConfiguration("PayDaysAutoDnPerc").ToString() + " % of Bill Amount " + cur.BillAmount.ToString() + "";
                                }
                                else
                                {
                                    dr1["CashDiscount"] = cur.CashDiscount;
                                    dr1["Remarks"] = "";
                                }
                                dr1["AvgDays"] = cur.NoofDays;
                                dr1["DebitNote"] = "0";
                                DebitNote.Rows.Add(dr1);
                            }
                        }
                        // Remarks collects each included bill's PurNo, or its InvoiceNo when PurNo
                        // is empty, followed by a comma.
                        if (!string.IsNullOrEmpty(cur.PurNo))
                        {
                            Remarks = Remarks + (cur.PurNo) + ",";
                        }
                        else
                        {
                            Remarks = Remarks + (cur.InvoiceNo) + ",";
                        }

                        // The average payment days counts only included rows with a positive
                        // balance.
                        if (cur.Balance > 0)
                        {
                            SumAvgDays += cur.NoofDays;
                            cntday++;
                        }
                        // The first row's table is copied to carry the column schema; later rows
                        // import their single row into it.
                        if (i == 0)
                        {
                            adjustedDT = dr.Copy();
                        }
                        else
                        {
                            adjustedDT.ImportRow(dr.Rows[0]);
                        }
                        i++;
                    }
                    // Set on every pass of the loop, whether or not the row was included.
                    okSelected = true;

                }

                if (adjustedDT != null && adjustedDT.Rows.Count > 0)
                {
                    // When any OP row is adjusted with a non-zero VoucherType and the first row's
                    // ledger appears in EditedLedgerList for another year, the user is told and
                    // the process stops. RowBalanceTransfer is raised if the role has menu 4206
                    // and the ledger's year is LastTranYear; otherwise RowIncomplted is raised.
                    int OPcnt = adjustedDT.Select("BillType = 'OP'").Length;
                    if (OPcnt > 0 && VoucherType != 0)
                    {
                        if (CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("SELECT count(l.ledgercode) FROM EditedLedgerList l  Where l.companycode='" + SqlValue(GlobalVariables.companyCode) + "' AND  tranyear!='" + SqlValue(GlobalVariables.TranYear) + "' AND ledgercode='" + SqlValue(TransDetailData[0].LedgerCode) + "'", "0").ToString()) > 0)
                        {
                            string LedTranyear = new DatabaseUtil().GetValue("SELECT tranyear FROM EditedLedgerList l  Where   l.companycode='" + SqlValue(GlobalVariables.companyCode) + "'   AND ledgercode='" + SqlValue(TransDetailData[0].LedgerCode) + "'").ToString();
                            int Balancetransfer = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select count(0) from Role_menu_map where rmm_menu_id=4206 and rmm_companycode='" + SqlValue(GlobalVariables.companyCode) + "'  and rmm_role_id='" + SqlValue(GlobalVariables.roleId) + "'").ToString());
                            if (Balancetransfer == 1)
                            {
                                if (LedTranyear != GlobalVariables.LastTranYear)
                                {
                                    AppMessages.DisplayAlertMessage("You Did Some changes for this party in " + LedTranyear + " year data");
                                    if (RowIncomplted != null)
                                    {
                                        RowIncomplted(false, new EventArgs());
                                    }
                                }
                                else
                                {
                                    AppMessages.DisplayAlertMessage("You Did Some changes for this party in " + LedTranyear + " year data");
                                    if (RowBalanceTransfer != null)
                                    {
                                        RowBalanceTransfer(false, new EventArgs());
                                    }
                                }

                            }
                            else
                            {
                                AppMessages.DisplayAlertMessage("You Did Some changes for this party in " + LedTranyear + " year data, So please do \n Master -> Balance Transfer From Previous Year");
                                if (RowIncomplted != null)
                                {
                                    RowIncomplted(false, new EventArgs());
                                }
                            }
                            return;
                        }
                    }
                }
                // With a total limit (BillWiseDebitNote "0"), the average uses integer division;
                // for example, 35, 40 and 46 days average to 40. Above the limit, the cash
                // discount is kept in TotAmt when the configuration allows it; otherwise
                // RowIncomplted ends the process.
                if (paymentsdays != 0)
                {
                    if (GlobalVariables.GetConfiguration("BillWiseDebitNote").Equals("0"))
                    {
                        int paydays = cntday == 0 ? 0 : SumAvgDays / cntday;
                        if (paydays > paymentsdays)
                        {
                            AppMessages.DisplayAlertMessage("Payment days Exceeded(Limit : " + paymentsdays + ").Sorry \n Average payment days :" + paydays + " ....");
                            if (GlobalVariables.GetConfiguration("SkipPaymentdays").Equals("0"))
                            {
                                if (GlobalVariables.GetConfiguration("SkipPaymentdaysCDis").Equals("1") && DiscAmount > 0)
                                {
                                    TotAmt = DiscAmount;
                                }
                                else
                                {
                                    RowIncomplted(false, new EventArgs());
                                    return;
                                }
                            }
                            else
                            {
                                TotAmt = DiscAmount;
                            }
                        }
                    }
                    else
                    {
                        // With bill-wise checking, each bill over the limit that has a cash
                        // discount is marked for a debit note. When SkipPaymentdays is "0", a bill
                        // over the limit is only marked if SkipPaymentdaysCDis is "1", and any
                        // other bill over the limit stops the process at once.
                        if (DebitNote != null && DebitNote.Rows.Count > 0)
                        {
                            int Exceededcnt = 0;
                            foreach (DataRow chkDN in DebitNote.Rows)
                            {
                                if (CommonUtil.ConvertToInt(chkDN["AvgDays"].ToString()) > paymentsdays)
                                {
                                    Exceededcnt++;
                                    if (GlobalVariables.GetConfiguration("SkipPaymentdays").Equals("0"))
                                    {
                                        if (GlobalVariables.GetConfiguration("SkipPaymentdaysCDis").Equals("1") && CommonUtil.ConvertToDecimal(chkDN["CashDiscount"].ToString()) > 0)
                                        {
                                            chkDN["DebitNote"] = "1";
                                        }
                                        else
                                        {
                                            AppMessages.DisplayAlertMessage("Payment days Exceeded(Limit : " + paymentsdays + ").Sorry \n " + chkDN["BillNo"].ToString() + " Bill Exceeded.Avg Days " + chkDN["AvgDays"].ToString() + " ....");
                                            RowIncomplted(false, new EventArgs());
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        if (CommonUtil.ConvertToDecimal(chkDN["CashDiscount"].ToString()) > 0)
                                        {
                                            chkDN["DebitNote"] = "1";
                                        }
                                    }
                                }
                            }
                            if (Exceededcnt > 0)
                            {
                                int ExcessDaysExceeded = 0;
                                // Counts the bills marked for a debit note so that the user sees
                                // how many exceeded the limit.
                                ExcessDaysExceeded = CommonUtil.ConvertToInt(DebitNote.Compute("Count(CashDiscount)", "DebitNote=1").ToString());
                                if (ExcessDaysExceeded > 0)
                                {
                                    AppMessages.DisplayAlertMessage("Payment days Exceeded(Limit : " + paymentsdays + ").Sorry \n " + ExcessDaysExceeded + " Bills  Exceeded ....");
                                }
                            }
                        }
                    }
                }
                if (TransDetailData.Count == 0)  //payments and receipts based on their balance amount
                {
                    okSelected = true;
                }
                if (!string.IsNullOrEmpty(Remarks))
                {
                    // Strips the trailing comma, so the bills A1 and A2 give "BILL N0 ; A1,A2".
                    Remarks = "BILL N0 ; " + Remarks.TrimEnd(new char[] { ',' });
                }
                // The host receives the bills table, the change flag, the net adjusted amount, the
                // remarks, the average days, the cash discount and the debit-note table.
                List<KeyValuePair> bills = new List<KeyValuePair>();
                bills.Add(new KeyValuePair("Bills", adjustedDT));
                bills.Add(new KeyValuePair("ChangeAmount", ChangeReceivedAmt));
                bills.Add(new KeyValuePair("AdjAmt", adjustedAmt));
                bills.Add(new KeyValuePair("Remark", Remarks));
                bills.Add(new KeyValuePair("AvgDays", cntday == 0 ? 0 : (SumAvgDays / cntday)));
                bills.Add(new KeyValuePair("CashDiscount", TotAmt));
                bills.Add(new KeyValuePair("DebitNote", DebitNote));
                if (okSelected)
                {
                    AdjustCompleted(bills, new EventArgs());
                }
                // Cleared after the list is built, so the next adjustment starts without the flag.
                ChangeReceivedAmt = false;
            }
        }
        #endregion
        /// <summary>
        /// Exposes ApplicationCommands.NotACommand as a bindable property.
        /// </summary>
        public ICommand NotACommand { get { return ApplicationCommands.NotACommand; } }

        private void myGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Up or Down on the OK button returns to the grid at the current row's first edit cell;
        /// Left and Right are swallowed.
        /// </summary>
        private void btnOk_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                SetFocusToCell(13, CurrentRowIndex);
                SetIntialFocus();
                e.Handled = true;
            }
            else if (e.Key == Key.Left || e.Key == Key.Right)
            {
                e.Handled = true;
            }
        }

        #region GrdSearch
        /// <summary>
        /// Opens the search popup after rebuilding the searchable column list.
        /// </summary>
        private void Btnsearch_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LoadData();
            Popupsearch.IsOpen = true;
            txtsearchvalue.SelectAll = true;
            txtsearchvalue.Focus();
        }
        DataTable ColumnsName;
        /// <summary>
        /// Lists the visible columns in display order for the search combo box. Text-like metadata
        /// types are marked "String" and all others "int", compared with case. The Balance column
        /// is selected by default.
        /// </summary>
        private void LoadData()
        {
            ColumnsName = new DataTable();
            ColumnsName.Columns.Clear();
            ColumnsName.Columns.Add("ColumnCaption", typeof(string));
            ColumnsName.Columns.Add("ColumnName", typeof(string));
            ColumnsName.Columns.Add("ColumnType", typeof(string));
            ColumnsName.Columns.Add("Columnindex", typeof(int));
            foreach (var col in myGrid.Columns.OrderBy(x=>x.DisplayIndex))
            {
                var ColName = col.GetValue(ExDataGridTextColumn.NameProperty).ToString();
                string coltype = DataProperty.CurrentProperty(ColName).ColumnType;
                string ColumnCaption = DataProperty.CurrentProperty(ColName).ColumnCaption;
                if ((byte)col.Visibility == (byte)Visibility.Visible)
                {
                    DataRow drCol = ColumnsName.NewRow();
                    drCol["ColumnCaption"] = ColumnCaption;
                    drCol["ColumnName"] = ColName;
                  
                    if (coltype == "text" || coltype == "lov" || coltype == "monthyear" || coltype == "label" || coltype == "LOVIWITHEXT" || coltype == "lovwithtext")
                        drCol["ColumnType"] = "String";
                    else
                        drCol["ColumnType"] = "int";
                    drCol["Columnindex"] = col.DisplayIndex;
                    ColumnsName.Rows.Add(drCol);
                }
            }
            CboColumns.ItemsSource = ColumnsName.DefaultView;
            CboColumns.DisplayMemberPath = "ColumnCaption";
            CboColumns.SelectedValuePath = "ColumnName";
            CboColumns.SelectedValue = "Balance";
        }

        private void txtsearchvalue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }

        /// <summary>
        /// Enter moves focus to the Find button instead of searching directly.
        /// </summary>
        private void txtsearchvalue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Btnfind.Focus();
            }
        }

        private void ChkMatch_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void ChkMatch_Unchecked(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// FindRowNumber indexes the result list and findRno drives the "n/total" label; both step
        /// together. Stepping back below 0 does nothing.
        /// </summary>
        private void btnprevis_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FindRowNumber = FindRowNumber - 1;
            findRno = findRno - 1;
            if (FindRowNumber >= 0)
            {
                int index = TranData.IndexOf(result[FindRowNumber]);
                RowSelect(index, result[FindRowNumber]);
            }
        }
        /// <summary>
        /// Stepping forward selects the next match while the index is below the match count.
        /// </summary>
        private void btnNext_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FindRowNumber = FindRowNumber + 1;
            findRno = findRno + 1;
            if (FindRowNumber < FindTotalRowCount)
            {
                int index = TranData.IndexOf(result[FindRowNumber]);
                RowSelect(index, result[FindRowNumber]);
            }
        }
        public static IEnumerable<BillInformation> WhereQueryEquals(IEnumerable<BillInformation> source, string columnName, string propertyValue)
        {
            // Values are matched against their ToString text, ignoring case, as the search text is
            // upper-cased. A null property value throws, and Btnfind_Click catches it.
            return source.Where(m => m.GetType().GetProperty(columnName).GetValue(m, null).ToString().Equals(propertyValue, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Prefix match on the property's text, ignoring case; for example, "ab" matches "ABC1". A
        /// null property value throws, and Btnfind_Click catches it.
        /// </summary>
        public static IEnumerable<BillInformation> WhereQuery(IEnumerable<BillInformation> source, string columnName, string propertyValue)
        {
            return source.Where(m => m.GetType().GetProperty(columnName).GetValue(m, null).ToString().StartsWith(propertyValue, StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// Search state shared by the find, previous, next and RowSelect handlers; result holds the
        /// matching rows in list order.
        /// </summary>
        int FindRowNumber = 0;
        int FindTotalRowCount = 0;
        int findRno = 0;
        List<BillInformation> result = new List<BillInformation>();
        /// <summary>
        /// Starts a new search from the first match. ChkMatch chooses between an exact and a prefix
        /// match on the selected column. Errors, such as no selected column, are ignored.
        /// </summary>
        private void Btnfind_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtsearchvalue.Text))
            {
                return;
            }
            try
            {
                int Index = 0;
                FindRowNumber = 0;
                findRno = 0;
                LabError.Content = "";
                if (ChkMatch.IsChecked == false)
                {
                    result = WhereQuery(TranData, CboColumns.SelectedValue.ToString(), txtsearchvalue.Text.ToUpper()).ToList();
                }
                else
                {
                    result = WhereQueryEquals(TranData, CboColumns.SelectedValue.ToString(), txtsearchvalue.Text.ToUpper()).ToList();
                }
                if (result.Count == 0)
                {
                    LabError.Content = "Not Data Found..!";
                    LabError.Foreground = Brushes.Red;
                }
                else
                {
                    LabError.Content = "Search Result 1/" + result.Count.ToString();
                    LabError.Foreground = Brushes.Green;
                    FindTotalRowCount = result.Count;
                    // The previous and next buttons appear only when there is more than one match.
                    if (result.Count > 1)
                    {
                        btnprevis.Visibility = Visibility.Visible;
                        btnNext.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        btnprevis.Visibility = Visibility.Collapsed;
                        btnNext.Visibility = Visibility.Collapsed;
                    }
                    Index = TranData.IndexOf(result[0]);
                    RowSelect(Index, result[0]);
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Moves the editing cursor to a found row. The cell being left gets its style back, the
        /// row becomes current, its first edit cell is focused, and the AdjustAmount column is
        /// scrolled into view. The next and previous buttons are then shown or hidden by position;
        /// for example, the second of three matches shows both.
        /// </summary>
        private void RowSelect(int index, BillInformation Cur)
        {
            try
            {
                if (TranData.Count > 0)
                {
                    LabError.Content = "Search Result " + (findRno + 1) + "/" + result.Count.ToString();
                    DataGridCell cell = DataGridUtil.GetCell(myGrid.CurrentCell);
                    if (cell == null && CurrentSelectedCell != null)
                    {
                        cell = CurrentSelectedCell;
                    }
                    if (cell != null)
                    {
                        cell.Style = (Style)this.TryFindResource(GetStyleName(cell.Column));
                        cell.OnApplyTemplate();
                    }
                    myGrid.Focus();
                    myGrid.Items.MoveCurrentTo(Cur);
                    CurrentRowIndex = index;
                    // The cell at position 13 is selected first, then SetIntialFocus puts the
                    // first editable cell of the row into edit mode.
                    SetFocusToCell(13, CurrentRowIndex);
                    SetIntialFocus();
                    try
                    {
                        myGrid.ScrollIntoView(myGrid.Items[CurrentRowIndex], myGrid.Columns[DataProperty.CurrentProperty("AdjustAmount").ColumnPosition]);
                    }
                    catch { }
                    if ((findRno + 1) == FindTotalRowCount)
                    {
                        btnNext.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        btnNext.Visibility = Visibility.Visible;
                    }
                    if (findRno == 0)
                    {
                        btnprevis.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        btnprevis.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    LabError.Content = "Data Not Found...!";
                    LabError.Foreground = Brushes.Red;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Choosing another column clears the search text, the message and the stepping buttons,
        /// and leaves ChkMatch enabled and unchecked whatever the column type.
        /// </summary>
        private void CboColumns_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                DataRowView row = (DataRowView)CboColumns.SelectedItem;
                ChkMatch.IsEnabled = true;
                ChkMatch.IsChecked = false;
                btnprevis.Visibility = Visibility.Collapsed;
                btnNext.Visibility = Visibility.Collapsed;
                LabError.Content = "";
                txtsearchvalue.Text = "";
                if (row["ColumnType"].ToString() == "String")
                {
                    ChkMatch.IsEnabled = true;
                    ChkMatch.IsChecked = false;
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Right-aligned columns use NormalNumberCellStyle, the InvoiceNo column uses
        /// Invoicenumber, and anything else, including a failed lookup, uses NormalCellStyle.
        /// </summary>
        private string GetStyleName(DataGridColumn c)
        {
            string StyleName = "NormalCellStyle";

            try
            {
                if (DataProperty.CurrentProperty(c.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnAlign.Equals("right"))
                {
                    StyleName = "NormalNumberCellStyle";
                }
                else if (DataProperty.CurrentProperty(c.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnName.Equals("InvoiceNo"))
                {
                    StyleName = "Invoicenumber";
                }
            }
            catch
            {

            }
            return StyleName;
        }


        #endregion
    }
}
