/*
 * Provides a keyboard-driven WPF grid for entering and editing offer detail rows (Offerdtl).
 * Assigning a positive TransactionId runs the "getTranData" procedure and builds one column per
 * returned row; DataProperty keeps those column definitions, and later code looks up each column's
 * type, position, LOV name and alignment there. Enter validates the current cell, which may look
 * up a product or open an LOV picker, and then moves to the next editable column. Passing the last
 * column completes the row, and in add mode a new blank row is appended. The shared flags RowMode,
 * RowOperationFinished and RowNavaigationActivated decide whether keys edit the row or browse
 * between rows. After a row is completed or deleted, OnAdjustComple packs every row into a
 * DataTable and raises AdjustCompleted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DataGridHelper = Microsoft.Windows.Controls.DataGridHelper;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using GarreDor.Common;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.Reflection;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using DataGridTextColumn = System.Windows.Controls.DataGridTextColumn;
using DataGridRow = System.Windows.Controls.DataGridRow;
using DataGridLength = System.Windows.Controls.DataGridLength;
using DataGridSelectionMode = System.Windows.Controls.DataGridSelectionMode;
using DataGridSelectionUnit = System.Windows.Controls.DataGridSelectionUnit;
using SelectedCellsChangedEventArgs = System.Windows.Controls.SelectedCellsChangedEventArgs;

namespace TransactionsModel
{

    public partial class OfferApplydetails : UserControl, INotifyPropertyChanged
    {
        #region Custom Events
        /// <summary>
        /// Raised by OnRowComplete each time RowOperationFinished is assigned. The sender is the
        /// boxed value of that flag, not this control.
        /// </summary>
        public event EventHandler RowCompleted;
        /// <summary>
        /// Raised by OnGridPopulate, which also passes the RowOperationFinished flag as the sender.
        /// </summary>
        public event EventHandler GridPopulated;
        #endregion

        #region Events
        /// <summary>
        /// The CLR wrappers below add side effects such as loading data or changing the mode. These
        /// run only when the value is assigned through the wrapper. A direct SetValue call on the
        /// dependency property stores the value without them.
        /// </summary>
        public static readonly DependencyProperty TranIdProperty = DependencyProperty.Register("TransactionId", typeof(int), typeof(OfferApplydetails), new PropertyMetadata(0));
        /// <summary>
        /// The default of 1 is what OperationMode returns until it is assigned.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("OperationMode", typeof(int), typeof(OfferApplydetails), new PropertyMetadata(1)); //1 - Add; 2 - Edit; 3 - Delete; 4 - View
        /// <summary>
        /// The TransDetailData wrapper below neither reads nor writes this registered property. It
        /// works on the TranData field instead.
        /// </summary>
        public static readonly DependencyProperty TransDetailDataProperty = DependencyProperty.Register("TransDetailData", typeof(ObservableCollection<Offerdtl>), typeof(OfferApplydetails));
        #endregion

        #region Properties
        public int TransactionId
        {
            get { return (int)GetValue(TranIdProperty); }
            // Only positive ids load anything. The value is stored first, then loadData builds the
            // grid columns for that transaction. Assigning 0 or a negative id just stores the
            // value.
            set { SetValue(TranIdProperty, value); if (value > 0) { loadData(value); } }
        }
        public int OperationMode
        {
            get { return (int)GetValue(ModeProperty); }
            // ModeChangedEvent runs after the new mode is stored. In edit mode it appends a blank
            // entry row, so each assignment of the edit mode adds another row.
            set { SetValue(ModeProperty, value); ModeChangedEvent(value); }
        }
        public ObservableCollection<Offerdtl> TransDetailData
        {
            // Returns the same collection instance that InitTrans bound as myGrid.ItemsSource, so
            // additions and removals through it show up in the grid.
            get { return TranData; }
            set
            {
                // Copies into the existing collection instead of replacing it, so the grid stays
                // bound to it. The copy reads from value after the clear, so passing TranData
                // itself leaves the collection empty.
                TranData.Clear();
                foreach (Offerdtl dtl in value) { TranData.Add(dtl); }
                NotifyPropertyChanged("TranData");
            }
        }

        /// <summary>
        /// One-based position for display. For example, CurrentRowIndex 0 gives 1.
        /// </summary>
        public int CurrentRowPosition
        {
            get { return CurrentRowIndex + 1; }
        }


        #region Grid Private members
        /// <summary>
        /// Result of the getTranData procedure. Each row of its first table describes one grid
        /// column.
        /// </summary>
        private System.Data.DataSet colProp;
        /// <summary>
        /// Column metadata that the code looks up by column name through CurrentProperty (type,
        /// position, LOV name, alignment), and by display index through NextColumn and
        /// PreviousColumn. loadData fills it.
        /// </summary>
        public DataClass DataProperty = new DataClass();

        private bool _RowOperationFinished = true;
        /// <summary>
        /// Every assignment, including one that keeps the same value, raises RowCompleted through
        /// OnRowComplete.
        /// </summary>
        private bool RowOperationFinished
        {
            get { return _RowOperationFinished; }
            set { _RowOperationFinished = value; OnRowComplete(); }
        }
        public bool IsReverseEntry = false;
        /// <summary>
        /// Created, cleared and bound to the grid by InitTrans, which the constructor calls. Any
        /// later InitTrans call replaces the instance.
        /// </summary>
        ObservableCollection<Offerdtl> TranData;

        /// <summary>
        /// Slno to give the next appended row. InitTrans leaves it at 2 after creating row 1, and
        /// ModeChangedEvent recomputes it from the largest existing Slno.
        /// </summary>
        private int RowSerialNo = 1;
        /// <summary>
        /// Zero-based index into myGrid.Items of the row being edited or browsed. Most handlers
        /// read the row as myGrid.Items[CurrentRowIndex].
        /// </summary>
        public int CurrentRowIndex = 0;
        /// <summary>
        /// Holds a RowOperations value: None, AddNew, Edit, Delete or NoOperation. NoOperation
        /// means arrow-key browsing, and editors are not opened in that state.
        /// </summary>
        private int _RowMode;
        /// <summary>
        /// Last cell recorded by the selection handler. Mouse clicks and the grid's Loaded event
        /// use it to reopen that cell's editor.
        /// </summary>
        private DataGridCell CurrentSelectedCell;
        /// <summary>
        /// True only while CallLov is showing the picker dialog.
        /// </summary>
        private Boolean LovOpened = false;
        /// <summary>
        /// Set by SetIntialFocus. Until then myGrid_Loaded does not try to restore focus.
        /// </summary>
        private Boolean GridLoaded = false;
        /// <summary>
        /// True while the user moves between existing rows with the arrow keys instead of typing
        /// into them. While it is set, Back, Delete and character keys are swallowed.
        /// </summary>
        private bool RowNavaigationActivated = false;
        /// <summary>
        /// Display index of the most recently selected cell. Left and Right arrow navigation step
        /// from this value by one.
        /// </summary>
        private int CurrentColumnIndex = 0;
        #endregion

        #endregion
        #region constructor
        /// <summary>
        /// Builds the control, wires the grid's input events and starts with one blank row.
        /// </summary>
        public OfferApplydetails()
        {
            // Must run first, because myGrid, mainPanel and panEditBtn used below are created
            // here.
            InitializeComponent();
            // Makes XAML bindings inside the control, such as NotACommand, resolve against this
            // instance.
            this.DataContext = this;

            // Set SelectionMode and SelectionUnit
            myGrid.SelectionMode = DataGridSelectionMode.Single;
            // Cell-level single selection means each selection change adds exactly the cell the
            // user moved to.
            myGrid.SelectionUnit = DataGridSelectionUnit.Cell;

            // Preview events reach these handlers before the grid's own key handling, so Enter,
            // arrows and function keys can be marked Handled and the grid never acts on them.
            myGrid.PreviewKeyDown += myGrid_PreviewKeyDown;
            myGrid.PreviewTextInput += myGrid_PreviewTextInput;
            myGrid.Loaded += myGrid_Loaded;
            myGrid.SelectedCellsChanged += myGrid_SelectedCellsChanged;
            myGrid.MouseDown += myGrid_MouseDown;
            this.SizeChanged += VoucherGrid_SizeChanged;

            // Passing true only enables the panel without focusing a cell, since no columns exist
            // yet at this point.
            EnableGrid(true);
            // Creates TranData with one row and binds it. This has to happen before any caller
            // reads TransDetailData.
            InitTrans();
        }

        /// <summary>
        /// Keeps the grid filling the control. Heights of 100 or less are ignored. For example, a
        /// new height of 400 sets the panel to 400 and the grid to 350.
        /// </summary>
        private void VoucherGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Size size = e.NewSize;
            if (size.Height > 100)
            {
                mainPanel.Height = e.NewSize.Height;
                myGrid.Height = e.NewSize.Height - 50;
            }
        }

        #endregion

        /// <summary>
        /// Passes the current RowOperationFinished value as the sender, so handlers can tell
        /// whether a row operation has just ended.
        /// </summary>
        protected virtual void OnRowComplete()
        {
            if (RowCompleted != null) { RowCompleted(RowOperationFinished, EventArgs.Empty); }
        }

        protected virtual void OnGridPopulate()
        {
            if (GridPopulated != null) { GridPopulated(RowOperationFinished, EventArgs.Empty); }
        }

        protected void NotifyPropertyChanged(String prop)
        {
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(prop)); }
        }

        #region Button Click Events
        /// <summary>
        /// The two buttons share this handler and are told apart by Name. Edit maps to F5 and
        /// delete to F8, the same path the keyboard shortcuts take.
        /// </summary>
        private void btnEditDeleteRow_Click(object sender, RoutedEventArgs e)
        {
            Button c = sender as Button;
            if (c != null && c.Name.Equals("btnEditRow"))
            {
                DoEditDelete(Key.F5);
            }
            else if (c != null && c.Name.Equals("btnDeleteRow"))
            {
                DoEditDelete(Key.F8);
            }
        }
        #endregion

        #region All Dataleles Events

        /// <summary>
        /// Filters typed characters for the current column while a row is being entered or edited.
        /// During browsing (NoOperation) every character passes through here, and PreviewKeyDown
        /// blocks it instead.
        /// </summary>
        private void myGrid_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (RowMode != (int)RowOperations.NoOperation)
            {               
                // The column's ExDataGridTextColumn name is the key for DataProperty. The type is
                // upper-cased, so metadata may use any case.
                string CurrentColName = ((DataGridTextColumn)myGrid.CurrentColumn).GetValue(ExDataGridTextColumn.NameProperty).ToString();
                string StringType = DataProperty.CurrentProperty(CurrentColName).ColumnType.ToUpper();
                // The editor TextBox named txtItem exists only after SetFocusEdit has put the cell
                // into EditCellStyle.
                TextBox item = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
                switch (StringType)
                {
                    case "MONTHYEAR":
                        // For a month-year column the character is rejected unless the text with
                        // it added still forms a valid month-year.
                        e.Handled = !CommonUtil.IsValidMonthYear(item, e.Text, StringType);
                        return;
                    case "INTEGER":
                    case "NUMBER":                        
                    case "DECIMAL":
                        // Numeric columns reject a character when CheckIsExceedMaxValue reports
                        // that it would push the value over the limit. Column types not listed
                        // here accept any character.
                        e.Handled = CommonUtil.CheckIsExceedMaxValue(item, 0, e.Text);
                        break;                    
                }
            }
        }

        private void myGrid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (OperationMode != (int)ScreenMode.ViewOnly)
            {
                // Key Works based on OperationMode
                if (!RowOperationFinished)
                {
                    switch (e.Key)
                    {
                        case Key.Back:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// A click anywhere on the grid reopens the editor of the last recorded cell. Nothing
        /// happens when no cell has been selected yet.
        /// </summary>
        private void myGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SetFocusEdit();
        }

        /// <summary>
        /// Turns each newly selected cell into the current editing target. The selection can come
        /// from the user or from MoveNextColumn or SetIntialFocus setting IsSelected.
        /// </summary>
        private void myGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // Get cell selected
            DataGridCell cell = null;
            if (e.AddedCells.Count > 0)
            {
                // With single-cell selection the last added cell is the one just selected.
                cell = DataGridUtil.GetCell(e.AddedCells.Last());
            }

            // If cell selected is not null -> show as editable control/selection
            if (cell != null)
            {
                // Recording the column and row here is what MoveCursorPosition and ValidateCell
                // later rely on.
                this.CurrentColumnIndex = cell.Column.DisplayIndex;
                this.CurrentSelectedCell = cell;
                if (this.CurrentRowIndex != DataGridUtil.GetRowIndex(cell))
                {
                    this.CurrentRowIndex = DataGridUtil.GetRowIndex(cell);
                }
                // Opens the cell's editor. SetFocusEdit returns at once in NoOperation mode, so
                // browsing only selects cells.
                SetFocusEdit(cell);
            }
        }

        private void myGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Skipped until SetIntialFocus has run once, so an early Loaded event does not try to
            // edit a cell in an unbuilt grid.
            if (!GridLoaded) return;
            
            if (CurrentSelectedCell != null)
                // Resume where Focus
                SetFocusEdit(CurrentSelectedCell);
        }

        /// <summary>
        /// Method for reset current row data on edit/cancellation.
        /// </summary>
        /// <param name="selectedRow"></param>
        private void ResetCurrentRow(Offerdtl selectedRow)
        {
            // Restores the row's data through Offerdtl.ResetCurrentData, then leaves edit or add
            // state entirely (mode None, operation finished).
            selectedRow.ResetCurrentData();
            RowNavaigationActivated = false;
            RowOperationFinished = true;
            RowMode = (int)RowOperations.None;
            DataGridCell cell = DataGridUtil.GetCell(myGrid.CurrentCell);
            if (cell != null)
            {
                // Swaps the edit style back to the column's normal or numeric style so the cell
                // shows its display template again.
                cell.Style = TryFindResource(GetStyleName(cell.Column)) as Style;
                cell.OnApplyTemplate();
            }
            // Returns focus to the first editable cell of the same row.
            SetIntialFocus();
        }

        /// <summary>
        ///  Method for Edit and Delete row operations 
        /// </summary>
        /// <param name="key"></param>
        private bool DoEditDelete(Key key)
        {
            bool rValue = true;
            try
            {
                // Edit and delete are allowed only while browsing or when no row operation is
                // pending. In the middle of typing a row both keys do nothing.
                if (RowNavaigationActivated || RowOperationFinished)
                {
                    // Works on the row under CurrentRowIndex, which navigation or selection has
                    // already set.
                    Offerdtl selectedRow = myGrid.Items[CurrentRowIndex] as Offerdtl;
                    if (key == Key.F5)
                    {
                        if (rValue)
                        {
                            // F5 puts the row into Edit mode. RowOperationFinished is cleared,
                            // which raises RowCompleted with false.
                            RowOperationFinished = false;
                            RowNavaigationActivated = false;
                            RowMode = (int)RowOperations.Edit;
                            // Column editability follows the row's OfferForCode. ProductName opens
                            // for codes 1, 4, 5, 6 and 7. SpanName is then set again by the next
                            // test, so only codes 1 and 7 leave it editable. Code 7 also opens
                            // OfferValue1 and relabels the two value columns Rate and Qty.
                            // SetLovValue applies the same rules when OfferForName is picked.
                            if ((selectedRow.OfferForCode == 1) || (selectedRow.OfferForCode == 4) || (selectedRow.OfferForCode == 5) || (selectedRow.OfferForCode == 6) || (selectedRow.OfferForCode == 7))
                            {
                                myGrid.Columns[DataProperty.CurrentProperty("ProductName").ColumnPosition].IsReadOnly = false;
                                myGrid.Columns[DataProperty.CurrentProperty("SpanName").ColumnPosition].IsReadOnly = false;
                            }
                            else
                            {
                                myGrid.Columns[DataProperty.CurrentProperty("ProductName").ColumnPosition].IsReadOnly = true;
                                myGrid.Columns[DataProperty.CurrentProperty("SpanName").ColumnPosition].IsReadOnly = true;
                            }
                            if ((selectedRow.OfferForCode == 1) || (selectedRow.OfferForCode == 7))
                            {
                                myGrid.Columns[DataProperty.CurrentProperty("SpanName").ColumnPosition].IsReadOnly = false;
                            }
                            else
                            {
                                myGrid.Columns[DataProperty.CurrentProperty("SpanName").ColumnPosition].IsReadOnly = true;
                            }
                            if ((selectedRow.OfferForCode == 7))
                            {
                                myGrid.Columns[DataProperty.CurrentProperty("OfferValue1").ColumnPosition].IsReadOnly = false;
                                myGrid.Columns[DataProperty.CurrentProperty("OfferValue1").ColumnPosition].Header = "Rate";
                                myGrid.Columns[DataProperty.CurrentProperty("OfferValue").ColumnPosition].Header = "Qty";
                            }
                            else
                            {
                                myGrid.Columns[DataProperty.CurrentProperty("OfferValue1").ColumnPosition].IsReadOnly = true;
                                myGrid.Columns[DataProperty.CurrentProperty("OfferValue").ColumnPosition].Header = "Value";
                            }
                            // SetIntialFocus marks the first cell's editor read-only when the
                            // screen is not in add mode, because RowMode is now Edit.
                            SetIntialFocus();
                        }
                    }
                    else if (key == Key.F8 && CurrentRowIndex < myGrid.Items.Count - 1)
                    {
                        // The F8 branch only applies to rows above the last one, so the trailing
                        // entry row cannot be deleted.
                        if (rValue)
                        {
                            MessageWindow msgWindow = new MessageWindow("Success", "Confirmation", "Are You sure to Delete this Row", true, "No");                           
                            // The dialog result is cast from a nullable bool. Anything other than
                            // true leaves the row in place and makes the method return false.
                            rValue = (bool)msgWindow.ShowDialog();
                            if (rValue)
                            {
                                RowOperationFinished = false;
                                RowNavaigationActivated = false;
                                RowMode = (int)RowOperations.Delete;
                                // Removing the item from the observable collection removes its
                                // grid row. The mode passes through Delete and then AddNew, but
                                // nothing in between reads the Delete value.
                                TranData.RemoveAt(CurrentRowIndex);
                                RowMode = (int)RowOperations.AddNew;
                                // Publishes the remaining rows through AdjustCompleted right after
                                // the removal.
                                OnAdjustComple();
                                RowOperationFinished = true;
                                // CurrentRowIndex now points at the row that followed the deleted
                                // one. For example, with 4 items and index 2 deleted, 3 items
                                // remain and index 2 is the last, entry row, so the user goes to
                                // add mode. Otherwise browsing resumes at the OfferForName column
                                // of that next row.
                                if (CurrentRowIndex == myGrid.Items.Count - 1)
                                {
                                    RowNavaigationActivated = false;
                                    RowMode = (int)RowOperations.AddNew;
                                    SetIntialFocus();
                                }
                                else
                                {
                                    RowNavaigationActivated = true;
                                    RowMode = (int)RowOperations.NoOperation;
                                    SetFocusToCell(DataProperty.CurrentProperty("OfferForName").ColumnPosition);
                                }
                            }
                        }
                    }
                    // Refreshes the edit/delete button panel for whichever state the branches
                    // above left.
                    EnableDisableEditRowButton();
                }
            }
            catch (Exception ex)
            { CommonUtil.WriteErrorLog(ex); }
            // Returns false only when the delete confirmation is declined. Exceptions are logged
            // and still return true.
            return rValue;
        }

        /// <summary>
        /// Method to Show Hide Edit Delete Button
        /// </summary>
        private void EnableDisableEditRowButton()
        {
            // The panel shows only when the user is browsing or idle, the screen is not view-only,
            // and the current row is not the last one. For example, with 3 items, index 1 shows
            // the panel and index 2 hides it.
            bool rValue = false;
            if (RowOperationFinished || RowNavaigationActivated)
            {
                if (OperationMode != (int)ScreenMode.ViewOnly && CurrentRowIndex < myGrid.Items.Count - 1) { rValue = true; }
                else { rValue = false; }
            }
            else
            { rValue = false; }
            panEditBtn.Visibility = rValue ? Visibility.Visible : Visibility.Hidden;
        }
        /// <summary>
        /// Central keyboard router for the grid. Each branch marks keys Handled so the grid's
        /// default navigation and editing never run for them.
        /// </summary>
        private void myGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape offers to clear the row only while typing into an editor in add or
                // new-row state. The AccountName column, Edit mode and browsing are excluded.
                if (e.OriginalSource is TextBox && !((DataGridTextColumn)myGrid.CurrentColumn).GetValue(ExDataGridTextColumn.NameProperty).Equals("AccountName")
                    && RowMode != (int)RowOperations.Edit && RowMode != (int)RowOperations.NoOperation)
                {
                    e.Handled = true;
                    if (AppMessages.DisplayConfirmMessage("Clear Current Row", "Clear Current Row", "Are You sure to clear this Row"))
                    {
                        Offerdtl selectedRow = myGrid.Items[CurrentRowIndex] as Offerdtl;
                        ResetCurrentRow(selectedRow);
                    }
                }
            }
            else if (e.Key == Key.Enter || e.Key == Key.Return || (e.Key == Key.Left && RowMode != (int)RowOperations.NoOperation))
            {
                // Enter and Return confirm the cell, and so does Left while a row is being typed.
                // The cell must pass ValidateCell before the cursor moves forward, or backward for
                // Left. View-only screens do not move.
                e.Handled = true;
                if (ValidateCell(myGrid.CurrentColumn) && OperationMode != (int)ScreenMode.ViewOnly)
                    MoveNextColumn(myGrid.CurrentColumn, e.Key == Key.Left ? true : false);
            }
            else if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Right || (e.Key == Key.Left && RowMode == (int)RowOperations.NoOperation))
            {
                // Up, Down and Right always navigate, and Left does too while browsing.
                // MoveCursorPosition decides whether that means a cell, a row or entering add
                // mode.
                e.Handled = true;
                MoveCursorPosition(e.Key);
            }
            else if (e.Key == Key.F5 || e.Key == Key.F8)
            { DoEditDelete(e.Key); }
            else if (e.Key == Key.F3 && RowOperationFinished)
            { btnOk_Click(null, null); }
            else if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                // While browsing, Back and Delete are swallowed so existing rows cannot be changed
                // without F5.
                if (RowNavaigationActivated)
                {
                    e.Handled = true;
                }
            }
            else if (e.Key != Key.Back && e.Key != Key.Delete)
            {
                // Every remaining key reaches this branch. While browsing it is blocked outright.
                // Otherwise it is checked against the column's type.
                if (RowNavaigationActivated)
                {
                    e.Handled = true;
                }
                else
                {
                    TextBox item = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
                    if (item != null)
                    {
                        // These type names (INT, UNSIGINT, DECIMAL, UNSIGDECIMAL, MONTHYEAR, DATE)
                        // are compared after upper-casing. They form a separate list from the one
                        // PreviewTextInput checks, and any other type lets the key through.
                        string StringType = DataProperty.CurrentProperty(((DataGridTextColumn)myGrid.CurrentColumn).GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnType;
                        if (StringType.ToUpper().Equals("INT"))
                        {
                            e.Handled = !CommonUtil.CheckIsInteger(e);
                            return;
                        }
                        else if (StringType.ToUpper().Equals("UNSIGINT"))
                        {
                            e.Handled = !CommonUtil.CheckIsInteger(item, e, true);
                            return;
                        }
                        else if (StringType.ToUpper().Equals("DECIMAL"))
                        {
                            e.Handled = !CommonUtil.CheckIsNumber(item, e);
                            return;
                        }
                        else if (StringType.ToUpper().Equals("UNSIGDECIMAL"))
                        {
                            e.Handled = !CommonUtil.CheckIsNumber(item, e, true);
                            return;
                        }
                        else if (StringType.ToUpper().Equals("MONTHYEAR"))
                        {
                            e.Handled = !CommonUtil.CheckIsDate(e);
                            return;
                        }
                        else if (StringType.ToUpper().Equals("DATE"))
                        {
                            e.Handled = !CommonUtil.CheckIsDate(e);
                        }                        
                    }
                }
            }
        }

        #endregion

        #region LOV
        /// <summary>
        /// Overloaded Method for Calling LOV
        /// </summary>
        /// <returns></returns>
        private bool CallLov()
        {
            // Opens the current column's LOV with an empty search.
            return CallLov("");
        }

        /// <summary>
        /// Overloaded Method for Calling LOV
        /// </summary>
        /// <param name="defaultsearch"></param>
        /// <returns></returns>
        private bool CallLov(string defaultsearch)
        {
            // Opens the LOV with the given starting search and no extra parameters.
            return CallLov(defaultsearch, null);
        }

        /// <summary>
        /// Overloaded Method for Calling LOV
        /// </summary>
        /// <param name="defaultsearch"></param>
        /// <returns></returns>
        private bool CallLov(string defaultsearch, Dictionary<string, string> param)
        {
            // The current column's name selects its LOV through DataProperty. The dialog is 500 by
            // 500 and owned by the window hosting this control.
            LovOpened = true;
            LOV lov = new LOV();
            DataRowView dr = lov.ShowLOV(Window.GetWindow(this), 500, 500, DataProperty.CurrentProperty(((DataGridTextColumn)myGrid.CurrentColumn).GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnLovName, defaultsearch, param);
            // The returned row, which may be null if nothing was chosen, is applied to the current
            // row. The result tells the caller whether the cell may be left.
            bool rValue = SetLovValue(dr, ((DataGridTextColumn)myGrid.CurrentColumn).GetValue(ExDataGridTextColumn.NameProperty).ToString());
            LovOpened = false;
            return rValue;
        }

        /// <summary>
        /// Copies the chosen row's code and description into the current Offerdtl, using the LOV
        /// field names for each column: prod_code/prod_name for products, optid/optdesc for
        /// options.
        /// </summary>
        private bool SetLovValue(DataRowView dr, String ColumnName)
        {
            bool rValue = true;
            try
            {
                if (dr != null)
                {
                    Offerdtl selectedRow = myGrid.Items[CurrentRowIndex] as Offerdtl;
                    switch (ColumnName)
                    {
                        case "ProductName":
                            selectedRow.ProductCode = int.Parse(dr["prod_code"].ToString());
                            selectedRow.ProductName = dr["prod_name"].ToString();
                            break;
                        case "SpanName":
                            selectedRow.SpanCode = int.Parse(dr["optid"].ToString());
                            selectedRow.SpanName = dr["optdesc"].ToString();
                            break;
                        case "OfferForName":
                            // Picking an offer type also sets which columns can be edited for this
                            // row. These are the same OfferForCode rules that F5 applies in
                            // DoEditDelete.
                            selectedRow.OfferForCode = int.Parse(dr["optid"].ToString());
                            selectedRow.OfferForName = dr["optdesc"].ToString();

                            if ((selectedRow.OfferForCode == 1) || (selectedRow.OfferForCode == 4) || (selectedRow.OfferForCode == 5) || (selectedRow.OfferForCode == 6) || (selectedRow.OfferForCode == 7))
                            {
                                myGrid.Columns[DataProperty.CurrentProperty("ProductName").ColumnPosition].IsReadOnly = false;
                            }
                            else
                            {                                
                                myGrid.Columns[DataProperty.CurrentProperty("ProductName").ColumnPosition].IsReadOnly = true;                                
                            }

                            if ((selectedRow.OfferForCode == 1) || (selectedRow.OfferForCode == 7))
                            {
                                myGrid.Columns[DataProperty.CurrentProperty("SpanName").ColumnPosition].IsReadOnly = false;
                            }
                            else
                            {
                                myGrid.Columns[DataProperty.CurrentProperty("SpanName").ColumnPosition].IsReadOnly = true;
                            }
                            if ((selectedRow.OfferForCode == 7))
                            {
                                myGrid.Columns[DataProperty.CurrentProperty("OfferValue1").ColumnPosition].IsReadOnly = false;
                                myGrid.Columns[DataProperty.CurrentProperty("OfferValue1").ColumnPosition].Header = "Rate";
                                myGrid.Columns[DataProperty.CurrentProperty("OfferValue").ColumnPosition].Header = "Qty";
                            }
                            else
                            {
                                myGrid.Columns[DataProperty.CurrentProperty("OfferValue1").ColumnPosition].IsReadOnly = true;
                                myGrid.Columns[DataProperty.CurrentProperty("OfferValue").ColumnPosition].Header = "Value";
                            }

                            break;
                    }
                }
                else if (ColumnName == "ProductName")
                {
                    // With no product chosen, offer types 4, 5 and 6 accept an empty product and
                    // reset its code and name. Any other type returns false, so the cursor stays
                    // on the product cell.
                    Offerdtl selectedRow = myGrid.Items[CurrentRowIndex] as Offerdtl;
                    if ((selectedRow.OfferForCode == 4) || (selectedRow.OfferForCode == 5) || (selectedRow.OfferForCode == 6))
                    {
                        selectedRow.ProductCode = 0;
                        selectedRow.ProductName = "";
                        rValue = true;
                    }
                    else
                    {
                        rValue = false;
                    }
                }               
                else
                {
                    rValue = false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions, such as a non-numeric code in the picked row, are shown as a warning
                // and logged.
                AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
                CommonUtil.WriteErrorLog(ex);
            }
            return rValue;
        }

        #endregion

        #region Functional Methods

        #region Grid Intial Methods
        /// <summary>
        /// Resets the grid to a single blank row with Slno 1 in a new collection. Columns and
        /// DataProperty are kept.
        /// </summary>
        public void InitTrans()
        {
            CurrentRowIndex = 0;
            RowSerialNo = 1;
            // A new instance is created. Anyone still holding the previous collection from
            // TransDetailData keeps the old rows.
            TranData = new ObservableCollection<Offerdtl>();
            TranData.Clear();
            TranData.Add(new Offerdtl { Slno = RowSerialNo });

            // Rebinding here replaces whatever the grid showed before.
            myGrid.ItemsSource = TranData;
            RowSerialNo++;
            RowNavaigationActivated = false;
            // Assigning the flag raises RowCompleted with true.
            RowOperationFinished = true;
            RowMode = (int)RowOperations.None;
            panEditBtn.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Keeps CurrentRowIndex in step with the items view's current position when that changes.
        /// </summary>
        private void Items_CurrentChanged(object sender, EventArgs e)
        {
            this.CurrentRowIndex = myGrid.Items.CurrentPosition;
        }

        /// <summary>
        /// Plain wrapper over _RowMode with no side effects, unlike RowOperationFinished.
        /// </summary>
        private int RowMode
        {
            get { return _RowMode; }
            set { _RowMode = value; }
        }

        /// <summary>
        /// DataLoad method for the Load Grid Information and adding data column
        /// </summary>
        /// <param name="tranid">Transaction id whose column properties are loaded from the database.</param>
        private void loadData(int tranid)
        {
            try
            {
                // The procedure takes the transaction id as @tranid. The first result table lists
                // the columns in the order they are added.
                List<KeyValuePair> parameters = new List<KeyValuePair>();
                parameters.Add(new KeyValuePair("@tranid", tranid));
                colProp = new DatabaseUtil().ExecuteDataSetProcedure("getTranData", parameters, false);
                // DataProperty must receive this table before any column lookups, including
                // GetStyleName a few lines below.
                DataProperty.ColumnProperties = colProp.Tables[0];
                ExDataGridTextColumn column;
                foreach (System.Data.DataRow r in colProp.Tables[0].Rows)
                {
                    // Each column carries its metadata name through
                    // ExDataGridTextColumn.NameProperty. Every handler uses that name to find the
                    // column's DataProperty entry.
                    column = new ExDataGridTextColumn();
                    column.SetValue(ExDataGridTextColumn.NameProperty, r["td_column_name"].ToString());
                    column.Header = r["langstring"].ToString();
                    column.Binding = new System.Windows.Data.Binding(r["td_column_name"].ToString());
                    double width = double.Parse(r["td_column_width"].ToString());
                    column.Width = new DataGridLength(width);
                    // A width of 0 hides the column but keeps it in the grid and in DataProperty.
                    if (width == 0)
                    {
                        column.Visibility = Visibility.Collapsed;
                    }
                    // Right-aligned columns get the numeric cell style. See GetStyleName.
                    column.CellStyle = (Style)this.FindResource(GetStyleName(column));


                    // The binding is chosen by type and format. Month-year and date columns get a
                    // display converter. Numeric-format columns use a binding path produced by
                    // formatting the column name with GlobalVariables.DecimalFormat. All others
                    // bind directly to the property with that name.
                    if (r["td_column_type"].ToString().ToLower().Equals("monthyear"))
                    {
                        column.Binding = new System.Windows.Data.Binding(r["td_column_name"].ToString())
                        {
                            Converter = new MonthYearFormat()
                        };
                    }
                    else if (r["td_column_format"].ToString().ToLower().Equals("numeric"))
                    {
                        column.Binding = new System.Windows.Data.Binding(string.Format(GlobalVariables.DecimalFormat, r["td_column_name"]));
                    }
                    else if (r["td_column_type"].ToString().ToLower().Equals("date"))
                    {
                        column.Binding = new System.Windows.Data.Binding(r["td_column_name"].ToString())
                        {
                            Converter = new DateFormat()
                        };
                    }
                    else
                    {
                        column.Binding = new System.Windows.Data.Binding(r["td_column_name"].ToString());
                    }

                    // This comparison is case-sensitive, unlike the type checks above, so only the
                    // exact value "label" makes a column read-only.
                    if (r["td_column_type"].ToString().Equals("label"))
                    {
                        column.IsReadOnly = true;
                    }
                    // Columns are appended to those already present. Setting TransactionId again
                    // adds another full set.
                    this.myGrid.Columns.Add(column);
                }
                // Any exception above stops the loop silently, leaving the columns added so far.
                SetConfiguration(tranid);
            }
            catch (Exception)
            { }
        }

        #endregion

        /// <summary>
        /// Moves forward to the next editable column.
        /// </summary>
        private void MoveNextColumn(DataGridColumn col)
        {
            MoveNextColumn(col, false);
        }

        /// <summary>
        /// For next entry move to next column
        /// </summary>
        /// <param name="col"></param>
        private void MoveNextColumn(DataGridColumn col, bool MoveBack)
        {
            // Advances the cursor within the row. When no further column exists going forward, the
            // row is complete and the cursor moves to a new or following row.
            try
            {
                int column = 0;
                if (MoveBack)
                {
                    // DataProperty chooses the previous or next column position from the current
                    // display index, skipping columns that cannot be entered.
                    column = DataProperty.PreviousColumn(col.DisplayIndex, myGrid).ColumnPosition;
                }
                else
                {
                    column = DataProperty.NextColumn(col.DisplayIndex, myGrid).ColumnPosition;
                }
                // Moving back from the first column does nothing.
                if (MoveBack && column == 0)
                {
                    MoveBack = false;
                    return;
                }
                DataGridCell currentCell = DataGridUtil.GetCell(myGrid.CurrentCell);
                if (currentCell != null)
                {
                    // Restores the leaving cell's display style before another cell gets the edit
                    // style.
                    currentCell.Style = TryFindResource(GetStyleName(col)) as Style;
                    currentCell.OnApplyTemplate();
                }
                DataGridCell cell = null;
                if (column > 0)
                {
                    cell = Microsoft.Windows.Controls.DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, column, DataProperty, MoveBack);
                    if (cell != null)
                    {
                        // Selecting the cell raises SelectedCellsChanged. That handler records the
                        // cell and opens its editor.
                        cell.IsSelected = true;
                    }
                }
                // Position 0 going forward, or no editable cell found, means the last column has
                // been passed. The row is published and marked finished.
                if (column == 0 || cell == null)
                {                    
                    if (!MoveBack)
                    {
                        OnAdjustComple();
                        RowOperationFinished = true;
                        if (RowMode == (int)RowOperations.AddNew || RowMode == (int)RowOperations.None)
                        {
                            Offerdtl dd = new Offerdtl();
                            dd.Slno = RowSerialNo;
                            // The new row's RowSerial is one more than the largest present. For
                            // example, rows 1 and 2 give 3. TranData always holds the current row
                            // here, so Max never runs on an empty list.
                            dd.RowSerial = TransDetailData.Max(m => m.RowSerial) + 1;
                            TranData.Add(dd);                            
                            RowSerialNo++;
                            RowMode = (int)RowOperations.AddNew;
                            CurrentRowIndex++;
                            SetIntialFocus();
                        }
                        else
                        {
                            // After an edit, the next row is either the blank entry row, when the
                            // edited row was second-to-last, which restarts add mode, or another
                            // existing row, which is browsed from its OfferForName column.
                            if (CurrentRowIndex == myGrid.Items.Count - 2)
                            {
                                RowNavaigationActivated = false;
                                CurrentRowIndex++;
                                RowMode = (int)RowOperations.AddNew;
                                SetIntialFocus();
                            }
                            else
                            {
                                RowNavaigationActivated = true;
                                CurrentRowIndex++;
                                RowMode = (int)RowOperations.NoOperation;
                                SetFocusToCell(DataProperty.CurrentProperty("OfferForName").ColumnPosition);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
                CommonUtil.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Checks and applies the current editor's text before the cursor may leave the cell.
        /// Returns false to keep the cursor where it is.
        /// </summary>
        private bool ValidateCell(DataGridColumn col)
        {
            bool rValue = true;
            // During browsing nothing is edited, so every cell passes.
            if (RowMode == (int)RowOperations.NoOperation) { return rValue; }
            if (col == null) { return false; }
            DataGridRow SelectedRow = DataGridUtil.GetRow(myGrid, CurrentRowIndex);
            string ColName = ((DataGridTextColumn)col).GetValue(ExDataGridTextColumn.NameProperty).ToString();
            string content = "";
            TextBox cellContent = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
            // The editor text is read only when a cell has been recorded and the txtItem TextBox
            // exists. Otherwise content stays empty.
            if (CurrentSelectedCell != null && cellContent != null) { content = cellContent.Text; }
            Offerdtl CurrentRowData = myGrid.Items[CurrentRowIndex] as Offerdtl;

            switch (ColName)
            {
                case "ProductName":
                        // A lookup runs only when no product is set yet or the text is empty. An
                        // existing product code is kept even if the text changed. The text is
                        // first tried as a product code for the current company.
                        if (CurrentRowData.ProductCode == 0 || string.IsNullOrEmpty(content))
                        {
                            try
                            {
                                Int64 ProdCode = Int64.Parse(content);
                                List<KeyValuePair> parameters = new List<KeyValuePair>();
                                parameters.Add(new KeyValuePair("@ProductCode", ProdCode));
                                parameters.Add(new KeyValuePair("@companyCode", GlobalVariables.companyCode));
                                // An empty result makes Rows[0] throw. Non-numeric or empty text
                                // makes Int64.Parse throw. Both fall to the catch, which opens the
                                // product LOV searching for the typed text. For example, "123" is
                                // looked up directly, while "abc" opens the LOV with "abc".
                                System.Data.DataRow dr = new DatabaseUtil().ExecuteProcedure("getProductData", parameters).Rows[0];
                                if (dr != null)
                                {
                                    // The found row is passed through its table's DefaultView so
                                    // the same SetLovValue path as a picked LOV row fills the
                                    // product code and name.
                                    rValue = SetLovValue(dr.Table.DefaultView[dr.Table.Rows.IndexOf(dr)], ColName);
                                }
                                else
                                {
                                    rValue = CallLov(content);
                                }
                            }
                            catch (Exception)
                            {
                                rValue = CallLov(content);
                            }
                        }
                    break;
                case "OfferForName":
                    if (CurrentRowData.OfferForCode == 0 || string.IsNullOrEmpty(content))
                    {
                        Dictionary<string, string> d = new Dictionary<string, string>();
                        // The offer type LOV always opens with an empty search and the
                        // "<<Options>>" parameter set to "OfferFor".
                        d.Add("<<Options>>", "OfferFor");
                        rValue = CallLov("",d);
                    }
                    break;
                case "SpanName":
                    if (CurrentRowData.SpanCode == 0 || string.IsNullOrEmpty(content))
                    {
                        rValue = CallLov(content);
                    }
                    break;
                default:
                    if (col != null)
                    {
                            // Other columns write the text into the Offerdtl property with the
                            // same name, found by reflection.
                            PropertyInfo prop = CurrentRowData.GetType().GetProperties()
                              .FirstOrDefault(x => x.Name.Equals(ColName));
                            object val = content;
                            try
                            {
                                switch (prop.PropertyType.Name)
                                {
                                    case "Int32":
                                        // Int32 and Decimal properties get converted values, with
                                        // empty text stored as 0. For example, "12" becomes 12 and
                                        // "" becomes 0. Text that cannot be converted stays a
                                        // string, and the SetValue below then fails silently,
                                        // leaving the property unchanged.
                                        val = (!string.IsNullOrEmpty(content) && content.ToString().Length > 0) ? Convert.ToInt32(content.ToString()) : 0;
                                        break;
                                    case "Decimal":
                                        val = (!string.IsNullOrEmpty(content) && content.ToString().Length > 0) ? Convert.ToDecimal(content.ToString()) : 0;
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
                                prop.SetValue(CurrentRowData, val, null);
                            }
                            catch
                            {

                            }
                        

                        rValue = true;
                    }
                    break;
            }
            if (rValue)
            {
                // Column-specific rules run only after the lookup or assignment above has
                // succeeded.
                rValue = ValidateCellValue(cellContent);
            }
            return rValue;
        }

        /// <summary>
        /// Applies per-column content rules to the editor. Any exception, such as a missing editor,
        /// makes the cell invalid.
        /// </summary>
        private bool ValidateCellValue(Control ctl)
        {
            bool rValue = true;
            try
            {
                AccountsDetailData CurrentRowData = myGrid.Items[CurrentRowIndex] as AccountsDetailData;
                String CellContent = ((TextBox)ctl).Text;
                string ColName = ((DataGridTextColumn)myGrid.CurrentColumn).GetValue(ExDataGridTextColumn.NameProperty).ToString();
                switch (ColName)
                {
                    case "OfferToValue":
                        // OfferToValue must not be blank or whitespace. The user is alerted and
                        // the editor keeps focus.
                        if (string.IsNullOrWhiteSpace(CellContent))
                        {
                            rValue = false;
                            AppMessages.DisplayAlertMessage("Enter Valid Offer Value");
                            ctl.Focus();
                        }
                        break;

                    default: rValue = true;
                        break;
                }
            }
            catch (Exception)
            { rValue = false; }
            return rValue;
        }

        /// <summary>
        /// Set the value from cell to Row
        /// </summary>
        /// <param name="CellContent"></param>
        /// <param name="ColName"></param>
        /// <param name="CurrentRowData"></param>
        private void SetTextBoxValueToCell(string CellContent, string ColName, Offerdtl CurrentRowData)
        {
            PropertyInfo prop = CurrentRowData.GetType().GetProperties()
                              .FirstOrDefault(x => x.Name.Equals(ColName));
            object val = CellContent;
            try
            {
                switch (prop.PropertyType.Name)
                {
                    case "Int32":
                        // Empty text becomes 0. Text that fails to convert is left as a string,
                        // and the SetValue below then throws and is ignored.
                        val = (!string.IsNullOrEmpty(CellContent) && CellContent.ToString().Length > 0) ? Convert.ToInt32(CellContent.ToString()) : 0;
                        break;
                    case "Decimal":
                        val = (!string.IsNullOrEmpty(CellContent) && CellContent.ToString().Length > 0) ? Convert.ToDecimal(CellContent.ToString()) : 0;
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
                prop.SetValue(CurrentRowData, val, null);
            }
            catch
            {

            }

        }

        /// <summary>
        /// Move vertical Cursor using Arrow Key
        /// </summary>
        /// <param name="e"></param>
        private void MoveCursorPosition(Key e)
        {
            // Arrow-key navigation applies only while browsing or between row operations, never in
            // the middle of typing a row.
            if (RowOperationFinished || RowNavaigationActivated)
            {
                // Down, Left and Right on the last, entry row are ignored, as is Up on the first
                // row.
                if ((e == Key.Down || e == Key.Left || e == Key.Right) && CurrentRowIndex == myGrid.Items.Count - 1) { return; }
                if (e == Key.Up && CurrentRowIndex == 0) { return; }
                // Entering browse mode: RowCompleted fires with false, and editors stay closed
                // because RowMode is NoOperation.
                RowOperationFinished = false;
                RowNavaigationActivated = true;
                RowMode = (int)RowOperations.NoOperation;
                DataGridCell currentCell = DataGridUtil.GetCell(myGrid.CurrentCell);
                if (currentCell != null)
                {
                    // Restores the leaving cell's display style before the move.
                    currentCell.Style = TryFindResource(GetStyleName(currentCell.Column)) as Style;
                    currentCell.OnApplyTemplate();
                }
                if (e == Key.Up && CurrentRowIndex > 0)
                {
                    myGrid.Items.MoveCurrentToPrevious();
                    CurrentRowIndex -= 1;
                    SetFocusToCell();
                }
                else if (e == Key.Down && CurrentRowIndex == myGrid.Items.Count - 2)
                {
                    RowNavaigationActivated = false;
                    RowOperationFinished = true;
                    CurrentRowIndex += 1;
                    if (OperationMode != (int)ScreenMode.ViewOnly) { RowMode = (int)RowOperations.AddNew; }
                    SetIntialFocus();
                }
                else if (e == Key.Down && CurrentRowIndex < myGrid.Items.Count - 1)
                {
                    myGrid.Items.MoveCurrentToNext();
                    CurrentRowIndex += 1;
                    SetFocusToCell();
                }
                else if (e == Key.Left)
                {
                    // Left and Right step one column from the last recorded column index, within
                    // the current row. Nothing happens at the grid's first or last column.
                    if (myGrid.CurrentColumn.DisplayIndex > 0)
                    {

                        DataGridCell NewCell = DataGridUtil.GetPreviousCell(myGrid, CurrentRowIndex, CurrentColumnIndex - 1);
                        SetFocusToCell(NewCell);
                    }
                }
                else if (e == Key.Right)
                {
                    if (myGrid.CurrentColumn.DisplayIndex < myGrid.Columns.Count - 1)
                    {
                        DataGridCell NewCell = DataGridUtil.GetNextCell(myGrid, CurrentRowIndex, CurrentColumnIndex + 1);
                        SetFocusToCell(NewCell);
                    }
                }
                // The edit/delete buttons follow the new row position.
                EnableDisableEditRowButton();
            }
        }

        /// <summary>
        /// Manage intial focus.
        /// </summary>
        public void SetIntialFocus()
        {
            // Puts the cursor in the first editable cell of the current row. Failures, such as no
            // editable cell before columns are loaded, are ignored.
            try
            {
                // Setting this flag lets myGrid_Loaded restore focus from now on.
                GridLoaded = true;
                DataGridCell cell = Microsoft.Windows.Controls.DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 0, DataProperty);
                cell.IsSelected = true;
                bool Editable = true;
                // An Edit-mode row on a screen that is not in add mode, or any row on a view-only
                // screen, gets a read-only editor.
                if (OperationMode != (int)ScreenMode.OnAddMode && RowMode == (int)RowOperations.Edit) { Editable = false; }
                else if (OperationMode == (int)ScreenMode.ViewOnly) { Editable = false; }
                SetFocusEdit(cell, Editable);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Resume focus on last used cell.
        /// </summary>
        public void SetFocusEdit()
        {
            // Does nothing before any cell has been selected.
            if (CurrentSelectedCell != null)
                SetFocusEdit(CurrentSelectedCell);
        }

        /// <summary>
        /// Manage focus for given cell.
        /// </summary>
        /// <param name="cell"></param>
        private void SetFocusEdit(DataGridCell cell)
        {
            SetFocusEdit(cell, true);
        }

        /// <summary>
        /// Manage focus for given cell.
        /// </summary>
        /// <param name="cell"></param>
        private void SetFocusEdit(DataGridCell cell, bool Editable)
        {
            // Switches a cell into its text editor and focuses it. Browsing (NoOperation) never
            // opens editors.
            if (RowMode == (int)RowOperations.NoOperation) { return; }
            String content = "";
            string StringType = DataProperty.CurrentProperty(((DataGridTextColumn)cell.Column).GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnType;
            // Captures the displayed text before the template changes, so the new editor can start
            // with the same value.
            TextBlock textBlock = CommonUtil.FindChild<TextBlock>(cell, "");
            if (textBlock != null) 
                content = textBlock.Text;
            else
            {
                TextBox item = CommonUtil.FindChild<TextBox>(cell, "");
                if (item != null) 
                    content = item.Text;
            }
            
            // The edit style, IsEditing and the template calls together create the txtItem TextBox
            // inside the cell, which the following lines look up.
            cell.Style = this.FindResource("EditCellStyle") as Style;
            cell.IsEditing = true;
            cell.OnApplyTemplate();
            cell.InvalidateArrange();
            cell.ApplyTemplate();
            TextBox txtItem = CommonUtil.FindChild<TextBox>(cell, "txtItem");
            if (txtItem != null)
            {
                txtItem.Text = content;
                if (!txtItem.IsFocused)
                {
                    // Selecting all text when the editor gains focus means typing replaces the old
                    // value.
                    txtItem.SelectAll();
                }
                txtItem.Focus();
                if (Editable == false) { txtItem.IsReadOnly = true; }
                if (RowMode == (int)RowOperations.AddNew || RowMode == (int)RowOperations.None)
                {
                    // In add mode, entering an LOV-type column (exact value "lov") runs
                    // ValidateCell at once, which opens the picker. If that succeeds the cursor
                    // moves on, so consecutive LOV columns can open one after another.
                    if (DataProperty.CurrentProperty(((DataGridTextColumn)cell.Column).GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnType.Equals("lov")
                             && ValidateCell(cell.Column))
                    {
                        MoveNextColumn(cell.Column);
                    }
                }
            }
        }

        /// <summary>
        /// Set focus to current cell
        /// </summary>
        public void SetFocusToCell()
        {
            // Refocuses the current row at the grid's current column.
            SetFocusToCell(myGrid.CurrentColumn.DisplayIndex);
        }

        /// <summary>
        /// Set focus to given column
        /// </summary>
        /// <param name="ColIndex"></param>
        public void SetFocusToCell(int ColIndex)
        {
            // Focuses a cell without opening its editor, which is how browsing shows a row. Errors
            // are logged, not thrown.
            try
            {
                DataGridCell Curcell = DataGridUtil.GetCell(myGrid, CurrentRowIndex, ColIndex);
                if (Curcell != null)
                {
                    Curcell.IsEditing = false;
                    Curcell.IsSelected = true;
                    Curcell.IsEnabled = true;
                    Curcell.Focusable = true;
                    Curcell.Focus();
                }
            }
            catch (Exception ex) { CommonUtil.WriteErrorLog(ex); }

        }

        /// <summary>
        /// Set focus to given cell
        /// </summary>
        /// <param name="cell"></param>
        public void SetFocusToCell(DataGridCell cell)
        {
            try
            {
                // Same as the column-index overload but for a cell already found. A null cell is
                // ignored.
                if (cell != null)
                {
                    cell.IsEditing = false;
                    cell.IsSelected = true;
                    cell.IsEnabled = true;
                    cell.Focusable = true;
                    cell.Focus();
                }
            }
            catch (Exception ex) { CommonUtil.WriteErrorLog(ex); }

        }

        private bool SaveData(AccountsDetailData data)
        {
            bool rValue = false;
            try
            {
                if (!OperationMode.Equals((int)ScreenMode.ViewOnly))
                {
                    if (!RowMode.Equals((int)RowOperations.NoOperation))
                    {
                        rValue = true;
                    }
                    else
                        rValue = true;
                }
                else
                    rValue = true;
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
                rValue = false;
            }
            return rValue;
        }



        #endregion

        #region Cleanup
        /// <summary>
        /// Clear all the grid data 
        /// </summary>
        public void ClearData()
        {
            // Resets the rows only. Columns loaded from the database stay.
            InitTrans();
        }

        /// <summary>
        /// For View/Add Mode enable Grid.
        /// </summary>
        /// <param name="Blngridonly"></param>
        public void EnableGrid(bool Blngridonly = false)
        {
            // The default call (false) also focuses the first editable cell. The constructor
            // passes true because columns do not exist yet.
            if (!Blngridonly) { mainPanel.IsEnabled = true; SetIntialFocus(); }
            else { mainPanel.IsEnabled = true; }

        }
        #endregion

        #region Button Events
        public void btnOk_Click(object sender, RoutedEventArgs e)
        {
                       
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Raises AdjustCompleted with a null sender, whereas OnAdjustComple passes a DataTable
            // of rows.
            if (AdjustCompleted != null) { AdjustCompleted(null, EventArgs.Empty); }
        }
        #endregion

        #region public Method
        /// <summary>
        /// Public entry point to put the cursor in the current row's first editable cell.
        /// </summary>
        public void FocusActivate()
        {
            SetIntialFocus();
        }
        #endregion

        /// <summary>
        /// Reacts to OperationMode changes. Only edit mode does anything.
        /// </summary>
        private void ModeChangedEvent(int value)
        {
            switch (value)
            {
                case (int)ScreenMode.OnAddMode:

                    break;
                case (int)ScreenMode.OnEditMode:
                    // The new row continues the Slno sequence, for example Slno 1 to 3 gives a new
                    // row with Slno 4 and leaves RowSerialNo at 5. Rows must be loaded before this
                    // mode is set, because the TransDetailData setter clears the collection and
                    // would remove the added row.
                    RowSerialNo = (TransDetailData.Count > 0 ? TransDetailData.Max(m => m.Slno) : 0) + 1;
                    TranData.Add(new Offerdtl { Slno = RowSerialNo });
                    RowSerialNo++;
                    // The cursor starts on the new last row, at its first editable cell.
                    CurrentRowIndex = myGrid.Items.Count - 1;
                    DataGridCell cell = Microsoft.Windows.Controls.DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 0, DataProperty);
                    SetFocusEdit(cell);
                    break;
            }
        }

        #region Sales Generation
        private void SetConfiguration(int tranid)
        {
            
        }

        #region Row Number Method

        /// <summary>
        /// RowNumber For Adding/Deleting Rows
        /// </summary>
        private void RefreshRowNumber()
        {
            // Renumbers RowSerial from each row's container position, one-based. Rows without a
            // generated container, or whose index is -1, keep their value.
            foreach (object O in myGrid.Items)
            {
                DataGridRow RowContainer = (DataGridRow)myGrid.ItemContainerGenerator.ContainerFromItem(O);
                if (RowContainer != null && RowContainer.GetIndex()!=-1)
                    (O as AccountsDetailData).RowSerial = RowContainer.GetIndex() + 1;
            }
        }


        #endregion
        #endregion



        public event PropertyChangedEventHandler PropertyChanged;

        #region Style ColumnName
        /// <summary>
        /// Right-aligned columns use NormalNumberCellStyle. Any other alignment, or a failed
        /// lookup, uses NormalCellStyle.
        /// </summary>
        private string GetStyleName(DataGridColumn c)
        {
            string style = "NormalCellStyle";
            try
            {                
                if (DataProperty.CurrentProperty(((DataGridTextColumn)c).GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnAlign.Equals("right"))
                {
                    style = "NormalNumberCellStyle";
                }
            }
            catch { }
            return style;
        }
        #endregion
        #region Bill To Detail
        /// <summary>
        /// Replaces the grid rows with those in the table, reading the same column names
        /// OnAdjustComple writes. A null or empty table resets the grid to one blank row instead.
        /// </summary>
        public void SetBillInformation(DataTable dt)
        {
            if (dt != null && dt.Rows.Count > 0)
            {
                int Slno = 1;
                // Clears the bound TranData in place, so the grid keeps its binding. No blank
                // entry row is appended here.
                TransDetailData.Clear();
                Offerdtl dd; 
                foreach (System.Data.DataRow r in dt.Rows)
                {
                    dd = new Offerdtl();
                    dd.ProductCode = CommonUtil.ConvertToInt(r["Pcode"].ToString());
                    dd.ProductName = r["PName"].ToString();
                    dd.OfferForCode =CommonUtil.ConvertToInt(r["OfferFor"].ToString());
                    dd.OfferForName = r["OfferForName"].ToString();
                    dd.OfferValue = r["Ofd_Value"].ToString();
                    // An empty Ofd_Value1 is stored as "0".
                    dd.OfferValue1 = string.IsNullOrEmpty(r["Ofd_Value1"].ToString())?"0": r["Ofd_Value1"].ToString();
                    dd.SpanName = r["OfferSpan"].ToString();
                    dd.SpanCode = CommonUtil.ConvertToInt(r["OfferSpanCode"].ToString());
                    // RowSerial numbers the loaded rows 1, 2, 3 and so on in table order. Slno is
                    // not set here.
                    dd.RowSerial = Slno;                    
                    Slno++;
                    TransDetailData.Add(dd);
                }
            }
            else
            { InitTrans(); }
        }
        #endregion

        /// <summary>
        /// Sender is either the DataTable built by OnAdjustComple or null from the cancel button.
        /// </summary>
        public event EventHandler AdjustCompleted;

        /// <summary>
        /// Builds the DataTable only when AdjustCompleted has subscribers. One row is written for
        /// every item in TranData, including a blank entry row when present.
        /// </summary>
        protected virtual void OnAdjustComple()
        {
            if (AdjustCompleted != null)
            {
                DataTable dt = new DataTable();
                dt.Clear();
                dt.Columns.Clear();
                // These column names match those SetBillInformation reads, so the table can be fed
                // back to reload the grid.
                dt.Columns.Add("Slno", typeof(Int32));
                dt.Columns.Add("Pcode", typeof(Int32));
                dt.Columns.Add("PName", typeof(string));
                dt.Columns.Add("OfferFor", typeof(Int32));
                dt.Columns.Add("OfferForName", typeof(string));
                dt.Columns.Add("Ofd_Value", typeof(string));
                dt.Columns.Add("OfferSpanCode", typeof(Int32));
                dt.Columns.Add("OfferSpan", typeof(string));
                dt.Columns.Add("Ofd_Value1", typeof(string));
                foreach (Offerdtl dd in TranData)
                {
                    DataRow tdd = dt.NewRow();
                    // Every row is written with Slno 0 rather than its position.
                    tdd["Slno"] = "0";
                    tdd["Pcode"] = dd.ProductCode;
                    tdd["PName"] = dd.ProductName;
                    tdd["OfferFor"] = dd.OfferForCode;
                    tdd["OfferForName"] = dd.OfferForName;
                    tdd["Ofd_Value"] = dd.OfferValue;
                    tdd["OfferSpanCode"] = dd.SpanCode;
                    tdd["OfferSpan"] = dd.SpanName;
                    tdd["Ofd_Value1"] = dd.OfferValue1;
                    dt.Rows.Add(tdd);
                }
                // The table is passed as the sender, with empty event args.
                AdjustCompleted(dt, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Exposes ApplicationCommands.NotACommand for XAML bindings that need a command value but
        /// should do nothing. The control is its own DataContext.
        /// </summary>
        public ICommand NotACommand
        {
            get { return ApplicationCommands.NotACommand; }
        }

    }
}
