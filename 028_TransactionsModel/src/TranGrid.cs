/*
 * Hosts a keyboard-driven WPF grid for entering and changing transaction detail rows, one row at a
 * time, and saves each row to the server as it is completed. Setting a positive TranId loads each
 * column's caption, width, order, type and LOV name through loadData, and configuration flags then
 * lock some columns. Pressing Enter in a cell's text box runs txtbox_KeyDown, which does a
 * column-specific lookup (a database query or an LOV popup), checks the value with
 * ValidateCellValue and hands off to MoveNextColumn. At the last column, a row with a non-zero Qty
 * or Free is saved through SaveData and a blank row is appended. All handlers share the RowMode,
 * CurrentRowIndex and _CurrentCell state, and LovOpened and BatchWindowOpened silence key handling
 * while a popup is open.
 */
namespace TransactionsModel
{
    using System.Windows.Controls;
    using DataGridHelper = Microsoft.Windows.Controls.DataGridHelper;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using GarreDor.Common;
    using Newtonsoft.Json;
    using DataGridRow = System.Windows.Controls.DataGridRow;
    using DataGridCell = System.Windows.Controls.DataGridCell;
    using DataGridCellInfo = System.Windows.Controls.DataGridCellInfo;
    using DataGridColumn = System.Windows.Controls.DataGridColumn;
    using DataGridBoundColumn = System.Windows.Controls.DataGridBoundColumn;
    using DataGridSelectionUnit = System.Windows.Controls.DataGridSelectionUnit;
    using DataGridSelectionMode = System.Windows.Controls.DataGridSelectionMode;
    using DataGridBeginningEditEventArgs = System.Windows.Controls.DataGridBeginningEditEventArgs;
    using SelectedCellsChangedEventArgs = System.Windows.Controls.SelectedCellsChangedEventArgs;
	public partial class TranGrid : UserControl, INotifyPropertyChanged
	{		
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged under the given name. The handler is copied to a local first, so
        /// an unsubscribe between the null check and the call cannot leave a null delegate to
        /// invoke.
        /// </summary>
        protected void NotifyPropertyChanged(String prop)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(prop));
        }
         
        /// <summary>
        /// Digits kept after rounding decimal cells on Enter, and the value passed to each new
        /// TransactionData; the default is 2.
        /// </summary>
        public static readonly DependencyProperty DecimalPlaceProperty = DependencyProperty.Register("DecimalPlace", typeof(int), typeof(TranGrid), new PropertyMetadata(2));

        /// <summary>
        /// A positive TranId triggers the column layout load. TranId 1 also turns on the stock
        /// check for Qty, the Batch read-only rule and the automatic batch LOV after a column move.
        /// </summary>
        public static readonly DependencyProperty TranIdProperty = DependencyProperty.Register("TranId", typeof(int), typeof(TranGrid), new PropertyMetadata(0));

        public static readonly DependencyProperty HeaderDataProperty = DependencyProperty.Register("HeaderData", typeof(TransactionHeaderData), typeof(TranGrid), new PropertyMetadata(new TransactionHeaderData()));

        public static readonly DependencyProperty TransDetailDataProperty = DependencyProperty.Register("TransDetailData", typeof(ObservableCollection<TransactionData>), typeof(TranGrid));

        /// <summary>
        /// Mode 4 blocks editing, tips and row buttons throughout. Mode 1 allows the initial focus,
        /// and Mode 2 appends a new row when set.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(int), typeof(TranGrid), new PropertyMetadata(1));

        public static readonly DependencyProperty ClearDataProperty = DependencyProperty.Register("ClearData", typeof(Boolean), typeof(TranGrid), new PropertyMetadata(false));

        public static readonly DependencyProperty FocusActivateProperty = DependencyProperty.Register("FocusActivate", typeof(Boolean), typeof(TranGrid), new PropertyMetadata(true));

        /// <summary>
        /// Exposes WPF's placeholder command, so XAML on this control can bind a command that does
        /// nothing.
        /// </summary>
        public ICommand NotACommand
        {
            get { return ApplicationCommands.NotACommand; }
        }

        /// <summary>
        /// The single collection the grid shows. Resets and TransDetailData refill this same
        /// instance, so the grid's ItemsSource never needs rebinding.
        /// </summary>
        ObservableCollection<TransactionData> TranData;
        TransactionHeaderData HeaderDataList;
        /// <summary>
        /// When IsEditingRow is false, this is the only row that myGrid_BeginningEdit lets enter
        /// edit mode.
        /// </summary>
        DataGridRow _currentEditingRow;
        /// <summary>
        /// Last cell focused through SetFocusEdit. It is used to restore focus after the batch
        /// window closes, an LOV is cancelled or FocusActivate is set.
        /// </summary>
        DataGridCell _CurrentCell;
        /// <summary>
        /// Row index that the navigation and focus helpers target. Each move brings it back in step
        /// with Items.CurrentPosition.
        /// </summary>
        int CurrentRowIndex = 0;
        /// <summary>
        /// Next serial number to hand out. It always stays one past the Sno of the most recently
        /// appended row.
        /// </summary>
        int RowSerialNo = 1;
        /// <summary>
        /// Set to 2 by the edit button, 3 during a removal save and 4 after saving a row that is
        /// not the last, and reset to 1 otherwise. Value 4 cancels BeginningEdit, makes Enter move
        /// down and makes SaveData skip the save.
        /// </summary>
        int RowMode = 1;

        public int CurrentItemIndex = 0;

        /// <summary>
        /// While either flag is set, the grid and text box key handlers return early, so keys meant
        /// for a popup do not also act on the grid.
        /// </summary>
        bool LovOpened = false;
        bool BatchWindowOpened = false;

        /// <summary>
        /// Result of getTranData. Its first table becomes DataProperty.ColumnProperties, which
        /// every per-column lookup reads.
        /// </summary>
        System.Data.DataSet colProp;
        /// <summary>
        /// Per-column metadata looked up by column name: caption, width, display order, type,
        /// position and LOV name.
        /// </summary>
        public DataClass DataProperty = new DataClass();
       
        public TranGrid()
        {
            this.InitializeComponent();          
            this.DataContext = this;
            // Full-row single selection and no reordering or sorting keep each displayed row index
            // equal to its position in TranData, which code such as myGrid.Items[row.GetIndex()]
            // relies on.
            myGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            myGrid.CanUserReorderColumns = false;
            myGrid.CanUserSortColumns = false;
            myGrid.SelectionMode = DataGridSelectionMode.Single;
            myGrid.BeginningEdit += new EventHandler<DataGridBeginningEditEventArgs>(myGrid_BeginningEdit);
            myGrid.KeyUp += new KeyEventHandler(myGrid_KeyUp);
            myGrid.SelectedCellsChanged += myGrid_SelectedCellsChanged;
            // The batch-entry control inside the BatchWindow popup. Its finish event closes the
            // popup and gives control back to the grid.
            NewBatch.BatchFinished += new NewBatchWindow.BatchFinishedEventHandler(NewBatch_BatchFinished);
            InitializeData();
        }

        /// <summary>
        /// Builds a new collection holding one blank row with Sno 1 and binds it to the grid,
        /// leaving RowSerialNo at 2. It also clears every cursor and popup flag, so nothing from an
        /// earlier state carries over.
        /// </summary>
        private void InitializeData()
        {
            TranData = new ObservableCollection<TransactionData>();
            // Runs from the constructor, so this is the registered default of 2 unless
            // DecimalPlace was already set.
            HeaderDataList = new TransactionHeaderData(DecimalPlace);
            RowSerialNo = 1;
            TranData.Add(new TransactionData(DecimalPlace) { Sno = RowSerialNo });
            RowSerialNo++;            
            myGrid.ItemsSource = TranData;
            _currentEditingRow = null;
            _CurrentCell = null;
            CurrentItemIndex = 0;
            LovOpened = false;
            BatchWindowOpened = false;
            CurrentRowIndex = 0;
            IsEditingRow = false;
        }
    
        public int DecimalPlace
        {
            get { return (int)GetValue(DecimalPlaceProperty); }
            set { SetValue(DecimalPlaceProperty, value); }
        }
        
        /// <summary>
        /// Storing 0 or a negative value only records it. A positive value reloads the column
        /// layout and configuration at once.
        /// </summary>
        public int TranId
        {
            get { return (int)GetValue(TranIdProperty); }
            set { 
                SetValue(TranIdProperty, value);
                if (value > 0)
                { loadData(value); }
            }
        }

        /// <summary>
        /// Reads and writes the HeaderDataList field rather than the registered dependency
        /// property. SaveData and CalculateTotal receive this field's object.
        /// </summary>
        public TransactionHeaderData HeaderData
        {
            get { return HeaderDataList; }
            set { 
                HeaderDataList = value;
                NotifyPropertyChanged("HeaderDataList");
            }
        }

        /// <summary>
        /// The setter copies the items into the existing TranData one by one instead of replacing
        /// the collection, so the grid stays bound to it. A null value throws in the foreach after
        /// the grid has already been emptied.
        /// </summary>
        public ObservableCollection<TransactionData> TransDetailData
        {
            get { return TranData; }
            set { 
                TranData.Clear(); 
                foreach(TransactionData tran in value) { TranData.Add(tran); } 
                NotifyPropertyChanged("TranData");
            }
        }

        public int  Mode
        {
            get { return (int)GetValue (ModeProperty); }
            // Stores the new Mode and then always runs ModeChangedEvent, even when the value is
            // unchanged, so setting Mode also resets the editing state.
            set { 
                SetValue (ModeProperty, value);
                ModeChangedEvent(value);
            }
        } 
        
        /// <summary>
        /// Write-only trigger: assigning either true or false resets the grid to one blank row with
        /// Sno 1 and leaves RowSerialNo at 2. Unlike InitializeData, it keeps the same TranData
        /// instance and the header object.
        /// </summary>
        public bool ClearData
        {
            set { 
                    CurrentRowIndex = 0;
                    RowSerialNo = 1;
                    TranData.Clear();
                    TranData.Add(new TransactionData(DecimalPlace) { Sno = RowSerialNo });
                    myGrid.Items.MoveCurrentToFirst();
                    myGrid.UpdateLayout();                    
                    RowSerialNo++; 
                }
        }

        public bool FocusActivate
        {
            // Write-only trigger: any assigned value puts keyboard focus back into the last edited
            // cell through SetFocusonActive.
            set { SetFocusonActive(); }
        }

        public static readonly DependencyProperty EditingRowProperty =
             DependencyProperty.Register("IsEditingRow", typeof(bool), typeof(TranGrid),
             new FrameworkPropertyMetadata(false));

        /// <summary>
        /// When true, any row may begin editing and is recorded as _currentEditingRow. When false,
        /// only that recorded row may begin editing.
        /// </summary>
        public bool IsEditingRow
        {
            get { return (bool)GetValue(EditingRowProperty); }
            set { SetValue(EditingRowProperty, value); }
        }

        public static readonly DependencyProperty EditingCellProperty =
             DependencyProperty.Register("IsEditingCell", typeof(bool), typeof(TranGrid),
             new FrameworkPropertyMetadata(false));

        public bool IsEditingCell
        {
            get { return (bool)GetValue(EditingCellProperty); }
            set { SetValue(EditingCellProperty, value); }
        }

       
       public static readonly DependencyProperty EditEnabledProperty =
            DependencyProperty.Register("EditEnabled", typeof(bool), typeof(TranGrid),
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Set to true once the grid has loaded and received its first focus.
        /// </summary>
        public bool EditEnabled
        {
            get { return (bool)GetValue(EditEnabledProperty); }
            set { SetValue(EditEnabledProperty, value); }
        }

        #region Events

        /// <summary>
        /// Closes the batch popup, clears the flag that was silencing key handlers and re-enables
        /// the grid, which ShowNewBatchInputWindow disabled. It then returns focus to the saved
        /// cell.
        /// </summary>
        private void NewBatch_BatchFinished()
        {
            if (BatchWindow.IsOpen) { BatchWindow.IsOpen = false; }
            BatchWindowOpened = false;
            myGrid.IsEnabled = true;
            SetFocusEdit(_CurrentCell);
        }
               
        void myGrid_Loaded(object sender, RoutedEventArgs e)
        {            
            // Puts the first row into edit mode at column 0 when Mode is 1, and then reports the
            // grid as ready for editing.
            SetIntialFocus();
            EditEnabled = true; 
        }

        void myGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // After a row is saved and the cursor lands on an earlier row, RowMode is 4 and no
            // cell may enter edit mode until the row changes state again.
            if (RowMode == 4) {
                e.Cancel = true; 
                return;
            }

            if (IsEditingRow == true)
            {
                IsEditingCell = true;
                _currentEditingRow = e.Row;
            }
            else if (e.Row != _currentEditingRow)
            {
                e.Cancel = true;
            }
            // Runs even when the edit was cancelled just above, so the Qty or Free tip can appear
            // for a row that did not enter edit mode.
            if (Mode != 4) { ShowTipsForField(); }         
        }       

        void myGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // Keys are ignored while the LOV or the new-batch popup owns input, so those popups do
            // not also move the grid.
            if (BatchWindowOpened || LovOpened) { return; }
            try
            {
                // Up or Down in the product column is handled here instead of by the grid, through
                // MoveCursorPosition. That method refuses to leave a row being edited once it has
                // a product.
                if(e.Key == Key.Up || e.Key == Key.Down) {
                    if(DataGridUtil.GetName(myGrid.CurrentColumn).Equals("ProductName")) {
                        MoveCursorPosition(e.Key);
                        e.Handled = true;
                        return;
                    }                
                }
                // In RowMode 4 the rows are only browsed, so Enter steps to the next row instead
                // of committing a cell.
                if (e.Key == Key.Enter || e.Key == Key.Return) {
                    if (RowMode == 4) {                    
                        // Moves only when a later row exists. For example, with 5 items Enter acts
                        // at positions 0 to 3, while at position 4 nothing moves but the handler
                        // still returns.
                        if(myGrid.Items.Count - 1 > myGrid.Items.CurrentPosition) {
                            DataGridCell cell = DataGridUtil.GetCell(myGrid,DataGridUtil.GetRowIndex(myGrid,myGrid.CurrentCell),1);
                            if (cell != null) { myGrid.CurrentCell = new DataGridCellInfo(cell); }
                                // Although indented differently, this runs inside the Count check,
                                // so Enter on the last row neither moves the cursor nor marks the
                                // key handled.
                                MoveCursorPosition(Key.Down);
                                e.Handled = true;
                            } 
                        return;
                    }     
                }
                // Escape in a Batch column of LOV type clears the current row's data and puts
                // focus back on its first editable cell.
                if (e.Key == Key.Escape && DataGridUtil.GetName(myGrid.CurrentColumn).Equals("Batch")) {
                    if(DataProperty.CurrentProperty("Batch").ColumnType.Equals("lov")) {
                        ResetCurrentRow(myGrid.Items.CurrentItem as TransactionData);
                    }
                }
                else if (e.Key == Key.F5 || e.Key == Key.F8)
                {                    
                    // F5 and F8 stand in for clicking the row's edit and remove buttons. They are
                    // ignored in Mode 4 and while a row is already being edited (RowMode 2).
                    if (Mode != 4 && RowMode != 2)
                    {
                        Button button = null;
                        // FindVisualChild returns the row's first Button, and FindName then
                        // resolves the named button in that template's namescope. When no button
                        // is found, nothing is raised but the key is still marked handled.
                        DataGridRow row = DataGridUtil.GetRow(myGrid, DataGridUtil.GetRowIndex(myGrid, myGrid.CurrentCell));
                        if (e.Key == Key.F5)
                        { button = DataGridUtil.FindVisualChild<Button>(row).FindName("btnEditRow") as Button; }
                        else if (e.Key == Key.F8)
                        { button = DataGridUtil.FindVisualChild<Button>(row).FindName("btnRemoveRow") as Button; }
                        if (button != null) { button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent)); }
                        e.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
            }
        }

        void myGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try{
                // Records the index of the row under the current cell. Any failure is logged and
                // leaves the previous index in place.
                CurrentItemIndex = myGrid.Items.IndexOf(myGrid.CurrentCell.Item);                   
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
            }            
        }

        private void txtbox_GotFocus(object sender, RoutedEventArgs e )
        {
            TextBoxWatermarked.TextBoxWatermarked tb = sender as TextBoxWatermarked.TextBoxWatermarked ;
            // Select-all is queued through the dispatcher, so it runs after the current focus
            // event has finished instead of during it.
            this.Dispatcher.BeginInvoke(new SelectAllDelegate(SelectAll), tb);
        }

        private delegate void SelectAllDelegate(TextBoxWatermarked.TextBoxWatermarked tb);
       
        private void SelectAll(TextBoxWatermarked.TextBoxWatermarked tb)
        {
            if (tb != null)
            {                         
                tb.SelectAll = true;                
            } 
        }      

        private void txtbox_PreviewKeyUp(object sender, KeyEventArgs e)
        {            
            string ColumnName;
            ColumnName = DataGridUtil.GetName(myGrid.CurrentColumn);
            TextBoxWatermarked.TextBoxWatermarked tb = sender as TextBoxWatermarked.TextBoxWatermarked;
            TransactionData selectedRow = myGrid.Items.CurrentItem as TransactionData ;
            // Space in an empty product cell on any row after the first copies the previous row's
            // product. Requiring an index above 0 guarantees that a previous row exists.
            if (e.Key == Key.Space && !LovOpened && ColumnName.Equals("ProductName") && myGrid.Items.IndexOf(myGrid.CurrentItem) > 0 )
            {
                // Trim lets the space just typed count as empty, so the copy happens when Space is
                // the only character in the box.
                if (string.IsNullOrEmpty(tb.Text.Trim()))
                {
                    var previousRow = myGrid.Items[myGrid.Items.IndexOf(myGrid.CurrentItem) - 1] as TransactionData;
                    SetProductValue(selectedRow, previousRow.ProductCode.ToString());
                    if(ValidateCellValue(tb))
                    {
                        e.Handled = true;
                        MoveNextColumn(myGrid.CurrentColumn);
                    }
                    else
                    {
                        e.Handled = true;
                        tb.Focus();
                    }
                }
            }
            else if (e.Key == Key.Back)
            {
                // Clearing a lookup cell with Backspace zeroes its code. This makes the next Enter
                // in ProductName look the product up again, and the next Enter in Batch reopen the
                // batch LOV.
                if (string.IsNullOrEmpty(tb.Text) || tb.Text.Trim().Length == 0)
                {
                    if (ColumnName.Equals("ProductName"))
                    { selectedRow.ProductCode = 0; }
                    else if(ColumnName.Equals("Batch"))
                    { selectedRow.BatchCode = 0; }
                    if(ColumnName.Equals("Packing")) 
                    { selectedRow.PackingCode = 0; }
                }
            }
        }             
   
        /// <summary>
        /// Main Enter handler. It rounds decimal entries, runs the column's lookup, validates the
        /// cell and moves on. While the LOV is open, only Escape is acted on, and it restores focus
        /// to the last cell.
        /// </summary>
        private void txtbox_KeyDown(object sender, KeyEventArgs e)
        {
            try {
                bool ret = true;
                if (LovOpened)
                {
                    if (e.Key == Key.Escape) { SetFocusonActive(); }
                    return;
                }

                string ColumnName;
                TextBoxWatermarked.TextBoxWatermarked tb = sender as TextBoxWatermarked.TextBoxWatermarked;
                ColumnName = DataGridUtil.GetName(myGrid.CurrentColumn);
                // Throws when nothing is selected. The outer catch then clears LovOpened and shows
                // the message as a warning.
                DataGridCell CurrentCell = DataGridUtil.GetCell(myGrid.SelectedCells[0]);
                TransactionData selectedRow = myGrid.Items[myGrid.Items.IndexOf(myGrid.CurrentItem)] as TransactionData;

                if (e.Key == Key.Escape && LovOpened == false)
                {
                    tb.Focus();                   
                }
                else if (e.Key == Key.Enter || e.Key == Key.Return)
                {                    
                    if (LovOpened == false)
                    {                        
                        if (DataProperty.CurrentProperty(DataGridUtil.GetName(myGrid.CurrentColumn)).ColumnType.Equals("decimal"))
                        {
                            if (tb.Text.Length > 0 && DataProperty.CurrentProperty(DataGridUtil.GetName(myGrid.CurrentColumn)).ColumnType.Equals("decimal"))
                            {
                                // Math.Round on a decimal rounds halves to even. With DecimalPlace
                                // 2, "12.345" becomes 12.34 and "12.355" becomes 12.36. Text that
                                // is not a number throws and ends in the warning from the catch.
                                decimal conversionValue = Math.Round(decimal.Parse(tb.Text), DecimalPlace);
                                tb.Text = conversionValue.ToString();
                            }
                        }                       
                        switch (ColumnName)
                        {
                            case "ProductName":
                                // A product lookup runs only while the row has no product. The
                                // text is tried as a product code first; an empty query result
                                // throws at Rows[0], and that, like a failed parse, falls through
                                // to an LOV search with the typed text.
                                if (selectedRow.ProductCode == 0)
                                {
                                    long pcode;
                                    try
                                    {
                                        pcode = long.Parse(tb.Text);
                                        List<KeyValuePair> param = new List<KeyValuePair>();
                                        param.Add(new KeyValuePair("@ProductCode", pcode));
                                        param.Add(new KeyValuePair("@companyCode", GlobalVariables.companyCode));
                                        DataRow dr = new DatabaseUtil().ExecuteProcedure("getProductData", param).Rows[0];   
                                        if (dr != null)
                                        {
                                            // Wraps the found row as the matching DataRowView of
                                            // its table's default view, so SetLovValue receives
                                            // the same kind of value that the LOV returns.
                                            int rowindex = dr.Table.Rows.IndexOf(dr);
                                            DataRowView drv = (dr.Table.DefaultView)[rowindex];
                                            ret = SetLovValue(drv, DataGridUtil.GetName(myGrid.CurrentColumn));
                                        }
                                        else
                                        { ret = CallLov(tb.Text); }
                                    }
                                    catch (Exception)
                                    { ret = CallLov(tb.Text); }
                                }
                                break;
                            case "Packing":
                                // The packing LOV opens only when AllowMultiplePacking is "1".
                                // Otherwise Enter just validates and moves on.
                                if (!GlobalVariables.GetConfiguration("AllowMultiplePacking").Equals("1")) { break; }
                                ret = CallLov();
                                break;
                            case "Batch":
                                // For a Batch column of LOV type, the batch LOV opens only when no
                                // batch is chosen yet and AllowAutoBatch is "0". It is filtered by
                                // passing the row's product code for the <<PRODUCTCODE>>
                                // placeholder.
                                if (DataProperty.CurrentProperty("Batch").ColumnType.Equals("lov"))
                                {
                                    if (selectedRow.BatchCode == 0 && GlobalVariables.GetConfiguration("AllowAutoBatch").Equals("0")) 
                                    { 
                                        Dictionary<string, string> param = new Dictionary<string,string>();
                                        param.Add("<<PRODUCTCODE>>", selectedRow.ProductCode.ToString());
                                        ret = CallLov(tb.Text , param); 
                                    }
                                }
                                else
                                {
                                    // For a plain-text Batch column, an empty box still opens the
                                    // batch LOV, while typed text is taken as the batch number as
                                    // it stands.
                                    if (string.IsNullOrEmpty(tb.Text))
                                    {
                                        Dictionary<string, string> param = new Dictionary<string, string>();
                                        param.Add("<<PRODUCTCODE>>", selectedRow.ProductCode.ToString());
                                        ret = CallLov(tb.Text, param);
                                    }
                                    else
                                    { selectedRow.Batch = tb.Text; }

                                }
                                break;
                            case "Tax":
                                // The tax LOV opens only for an empty cell when AllowTaxChange is
                                // "1". Otherwise the existing tax text is validated as it is.
                                if (string.IsNullOrEmpty(tb.Text) && GlobalVariables.GetConfiguration("AllowTaxChange").Equals("1"))
                                {
                                    ret = CallLov();
                                }
                                break;
                            case "STax":
                                if (string.IsNullOrEmpty(tb.Text) && GlobalVariables.GetConfiguration("AllowTaxChange").Equals("1"))
                                {
                                    ret = CallLov();
                                }
                                break;
                            case "Expiry":
                                ret = true;
                                break;
                            case "Qty":
                                ret = true;                                
                                break;
                            case "Free":
                                ret = true;
                                break;
                            default:
                                ret = true;
                                break;
                        }
                        
                        //Here it check wheter validation is true or not for current cell.
                        if (ret)
                        {
                            // Reached only when the lookup succeeded. A false result here, or from
                            // the lookup, keeps focus in the same box, so the cursor cannot leave
                            // an invalid cell with Enter.
                            if (ValidateCellValue(tb))
                            {
                                e.Handled = true;
                                MoveNextColumn(myGrid.CurrentColumn);

                                // After the move, CurrentColumn is the new column. For TranId 1,
                                // landing on an empty Batch opens the batch LOV at once and skips
                                // past Batch if the LOV filled it.
                                if (TranId == 1 && DataGridUtil.GetName(myGrid.CurrentColumn).Equals("Batch"))
                                {
                                    var curRowdata = myGrid.CurrentItem as TransactionData;
                                    if (IsEditingRow == true && curRowdata.Batch.ToString().Equals(""))
                                    {
                                        myGrid.BeginEdit();

                                        Dictionary<string, string> param = new Dictionary<string, string>();
                                        param.Add("<<PRODUCTCODE>>",  (myGrid.CurrentItem as TransactionData).ProductCode.ToString());
                                            
                                        CallLov("", param);
                                        if(!curRowdata.Batch.ToString().Equals(""))
                                        {
                                            MoveNextColumn(myGrid.CurrentColumn);
                                        }
                                        else
                                        {
                                            tb.Focus();
                                        }                                        
                                    }
                                }
                            }
                            else
                            {
                                e.Handled = true;
                                tb.Focus();
                            }
                        }
                        else
                        {
                            e.Handled = true;
                            tb.Focus();                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Clears the flag so that a failure during an LOV call does not leave every later
                // key press ignored.
                LovOpened = false;
                AppMessages.DisplayMessage("Warning", "Warning", ex.Message );
                CommonUtil.WriteErrorLog(ex);
            }
        }

        private void txtbox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try {
                string ColumnName;
                ColumnName = DataGridUtil.GetName(myGrid.CurrentColumn);
                switch (ColumnName)
                {
                    case "Batch":
                        // Text input carries no key code, so Ctrl+N is detected by reading the
                        // keyboard state while a character arrives in the Batch column.
                        if (Keyboard.IsKeyDown(Key.N) && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                        {   //Create New Batch Number
                            if (DataProperty.CurrentProperty("Batch").ColumnType.Equals("lov"))
                            {
                                // Set before the popup opens, so the grid and text box key
                                // handlers stay quiet until NewBatch_BatchFinished clears the
                                // flag.
                                BatchWindowOpened = true;
                                ShowNewBatchInputWindow(myGrid.CurrentCell, (myGrid.Items[myGrid.Items.IndexOf(myGrid.CurrentItem)] as TransactionData).ProductCode);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex) 
            {
                AppMessages.DisplayMessage("Warning", "Warning", "Specified Column Name is invalid . Please Check the Column Name : " + DataGridUtil.GetName(myGrid.CurrentColumn));
                CommonUtil.WriteErrorLog(ex);
            }
        }

        #region Button Event
  
        private void btnEditRow_Click(object sender, RoutedEventArgs e)
        {
            // With a null sender, the row comes from the grid's current cell; otherwise it is the
            // row that contains the clicked button.
            if (Mode == 4) { return; }
            myGrid.CancelEdit();
            myGrid.UpdateLayout();
            DataGridRow row;
            if (sender == null)
            { row = DataGridUtil.GetRow(myGrid, DataGridUtil.GetRowIndex(myGrid, myGrid.CurrentCell));}
            else
            { row = CommonUtil.FindVisualParent<DataGridRow>(sender as UIElement); }
            // The previous RowMode is kept so it can be restored if the server refuses the edit.
            // The lock is applied before that check is made.
            int previousRowMode = RowMode;
            // Locks every other row and shows the edit template on this one, so only the row being
            // changed can be clicked until the rows are unlocked again.
            ChangeActionTemplete(row, 2);            
            RowMode = 2;
            myGrid.Items.MoveCurrentToPosition(row.GetIndex());
            TransactionData selectedRow = myGrid.Items[row.GetIndex()] as TransactionData;
           
            // The server is asked whether the row may be changed; on refusal the rows are unlocked
            // and RowMode restored before returning.
            if (!ValidateEditCheck(selectedRow))
            {
                ChangeActionTemplete(null, 1);
                RowMode = previousRowMode;
                return;
            }
            
            // Once the edit is allowed, navigation targets this row, and focus moves to the edit
            // cell that DataGridHelper finds from column 1 of the row.
            CurrentRowIndex = row.GetIndex();
            DataGridCell CurrentCell = DataGridHelper.GetNextEditCell(myGrid, row, 1, DataProperty);
            SetFocusEdit(CurrentCell);
        }
        
        private void btnRemoveRow_Click(object sender, RoutedEventArgs e)
        {            
            // Removal needs the server's permission and the confirmation dialog first. The
            // pre-check accepts every index.
            if (Mode == 4) { return; }
            DataGridRow row = CommonUtil.FindVisualParent<DataGridRow>(sender as UIElement);
            TransactionData selectedRow = myGrid.Items[row.GetIndex()] as TransactionData;
            
            if (!ValidateDeleteCheck(selectedRow)) { return; }
            if (!ValidateDeletePreCheck(row.GetIndex())) { return; }
                      
            // RowMode 3 is passed into SaveData, so the row is saved in removal mode. It is taken
            // out of TranData only if that save reports success.
            RowMode = 3;
            bool ret = SaveData(selectedRow);
            if (ret) {
                TranData.RemoveAt(row.GetIndex());
            }

            // RowMode is reset and the totals are recalculated whether or not the row was removed.
            RowMode = 1;
            SaveData tra = new SaveData(RowMode);
            tra.CalculateTotal(TranId, HeaderData, TranData,false, false, false);
            myGrid.UpdateLayout();
            DataGridCell currentcell;
            // When only one row is left, focus goes straight to its edit cell. Otherwise the
            // cursor steps up one row through MoveCursorPosition.
            if (myGrid.Items.Count == 1)
            {               
                CurrentRowIndex = 0;
                currentcell = DataGridHelper.GetNextEditCell(myGrid, myGrid.Items.CurrentPosition, 1, DataProperty);
                SetFocusEdit(currentcell);                                                
                return;
            }
            else {
                int index = myGrid.Items.CurrentPosition;
                if (index >= 1){
                    index--;                
                }                           
            }
            MoveCursorPosition(Key.Up);
        }

        #endregion

        /// <summary>
        /// Validate Value For Current Cell.
        /// </summary>
        /// <param name="ctl"></param>
        /// <returns></returns>
        bool ValidateCellValue(Control ctl)
        {
            bool ret = true;
            try
            {
                var selectedRow = myGrid.Items.CurrentItem as TransactionData;
                string ctlText = (ctl as TextBoxWatermarked.TextBoxWatermarked).Text;
                switch (DataGridUtil.GetName(myGrid.CurrentColumn))
                {
                    case "ProductName":
                        if (string.IsNullOrWhiteSpace(ctlText))
                        {
                            ret = false;
                        }
                        break;
                    case "Batch":
                        if (string.IsNullOrWhiteSpace(ctlText))
                        {
                            ret = false;
                        }                       
                        break;
                    case "Rate":                        
                        // A rate must be present and non-zero. Text that is not a number throws in
                        // decimal.Parse and becomes false through the catch.
                        if (string.IsNullOrWhiteSpace(ctlText) || decimal.Parse(ctlText) == 0)
                        {
                            ret = false;
                            AppMessages.DisplayAlertMessage("Rate Should be greater than 0");
                        }                        
                        break;
                    case "PRate":
                        if (string.IsNullOrWhiteSpace(ctlText) || decimal.Parse(ctlText) == 0)
                        {
                            ret = false;
                            AppMessages.DisplayAlertMessage("Purchase Rate Should be greater than 0");
                        }                        
                        break;
                    // Sales rate must be non-zero and not below the row's purchase rate. For
                    // example, with PRate 100, an SRate of 90 fails and 100 passes. MRP is checked
                    // the same way against SRate.
                    case "SRate":
                        if (string.IsNullOrWhiteSpace(ctlText) || decimal.Parse(ctlText) == 0)
                        {
                            ret = false;
                            AppMessages.DisplayAlertMessage("Sales Rate Should be greater than 0");
                        }
                        else if (decimal.Parse(ctlText) < selectedRow.PRate)
                        {
                            ret = false;
                            AppMessages.DisplayAlertMessage("Sales Rate must greater or equal to Purchase Rate is " + selectedRow.PRate);
                        }
                        break;
                    case "MRPRate":
                        if (string.IsNullOrWhiteSpace(ctlText) || decimal.Parse(ctlText) == 0)
                        {
                            ret = false;
                            AppMessages.DisplayAlertMessage("MRP Should be greater than 0");
                        }
                        else if (decimal.Parse(ctlText) < selectedRow.SRate)
                        { 
                            ret = false;
                            AppMessages.DisplayAlertMessage("MRP must greater or equal to Sales Rate is " + selectedRow.SRate);
                        }
                        break;
                    case "Qty":
                        // For TranId 1 without automatic batches, Qty may not exceed the batch
                        // stock unless AllowNegativeStock is "1". For example, stock 5 and Qty 8
                        // fails unless that flag is set. Qty is parsed as an int here, so "1.5"
                        // throws and is invalid.
                        if (GlobalVariables.GetConfiguration("AllowAutoBatch").Equals("0") && TranId == 1)
                        {
                            if (int.Parse(ctlText) > selectedRow.CurrentStock)
                            {
                                ret = false;
                                ShowToolTipMessage("Available Stock Quantity is " + selectedRow.CurrentStock);
                            }
                            if (GlobalVariables.GetConfiguration("AllowNegativeStock").Equals("1"))
                            { ret = true; }
                        }

                        // Runs after the stock check and can override its result. An empty or zero
                        // Qty is accepted when the Free column is visible, is refused while
                        // editing an existing row, and otherwise clears the row.
                        if (string.IsNullOrEmpty(ctlText) || decimal.Parse(ctlText) == 0)
                        {
                            if (DataProperty.CurrentProperty("Free").ColumnWidth > 0)
                            {
                                ret = true;
                            }
                            else
                            {
                                if (DataProperty.CurrentProperty("Free").ColumnWidth == 0 && RowMode == 2)
                                {
                                    ret = false;
                                    ShowToolTipMessage("Please Entery Qty"); 
                                }
                                else
                                {
                                    ret = false;
                                    ResetCurrentRow(selectedRow);
                                }
                                
                            }                            
                        }
                        break;
                    case "Free":
                        // An empty or zero Free is accepted only when Qty is non-zero. Otherwise,
                        // while editing an existing row it is refused with a message, and on a new
                        // row the row is cleared.
                        if (string.IsNullOrEmpty(ctlText) || decimal.Parse(ctlText) == 0)
                        {
                            if (!string.IsNullOrEmpty(selectedRow.Qty) && decimal.Parse(selectedRow.Qty) != 0)
                            {
                                ret = true;
                            }
                            else if (string.IsNullOrEmpty(selectedRow.Qty) || decimal.Parse(selectedRow.Qty) == 0)
                            {
                                if (RowMode == 2)
                                {
                                    ret = false;
                                    AppMessages.DisplayAlertMessage("Please Entery Qty Or Free"); 
                                }
                                else
                                {
                                    ret = false;
                                    ResetCurrentRow(selectedRow);
                                }
                            }
                        }
                        break;
                    case "Expiry":
                        // The expiry must pass the format check and, once converted, fall after
                        // today plus the AllowExpiry Days setting. For example, with 30 days, any
                        // expiry up to and including the date 30 days from today is refused.
                        ret = new ValidateFuncions().CheckIsValidExpiryDate(ctlText);
                        if (!ret)
                        {
                            ret = false;
                            ShowToolTipMessage("Enter Valid Expiry Date ");
                        }
                        else
                        {
                            string expdate = new ValidateFuncions().ChangeDateFormat(ctlText);
                            int days = int.Parse(GlobalVariables.GetConfiguration("AllowExpiry Days").ToString());
                            DateTime newdate = Convert.ToDateTime(DateTime.Today);
                            long addingdays = Convert.ToInt64(days);
                            newdate = newdate.AddDays(addingdays);
                            if (DateTime.Parse(expdate) <= DateTime.Today || DateTime.Parse(expdate) <= newdate)
                            {
                                ret = false;
                                ShowToolTipMessage("Enter Valid Expiry Date");
                            }
                        }
                        break;
                    default:
                        ret = true;
                        break;
                }
            }
            catch (Exception)
            { ret = false; }
            return ret;
        }

        /// <summary>
        /// Clears the row's data, leaves row-edit mode and puts focus on the first edit cell of
        /// CurrentRowIndex. The pending edit is committed before the data is reset.
        /// </summary>
        private void ResetCurrentRow(TransactionData selectedRow)
        {
            this.HideToolTipMesssage();
            myGrid.CommitEdit();
            IsEditingRow = false;
            selectedRow.ResetCurrentData();
            myGrid.UpdateLayout();
            DataGridRow RowContainer = (DataGridRow)myGrid.ItemContainerGenerator.ContainerFromIndex(0);
            DataGridCell currentCell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 0,DataProperty);
            SetFocusEdit(currentCell);
        }
        
        /// <summary>
        /// Asks the server whether the row may be edited and reads the JSON reply's "result" value,
        /// where only "Success" allows the edit. A reply that deserializes to null leaves the
        /// result true, and any exception, including a missing key, refuses.
        /// </summary>
        bool ValidateEditCheck(TransactionData data)
        {
            bool ret = true;
            try
            {
                var tran = new SaveData(Mode);
                string responsedata = tran.ValidateEditRow(TranId, data);
                Dictionary<string, object> jsonObj = JsonConvert.DeserializeObject<Dictionary<string, object>>(responsedata.ToString());
                if (jsonObj != null)
                {
                    ret = jsonObj["result"].ToString().Equals("Success");
                }
            }
            catch (Exception)
            {
                ret = false;                
            }

            return ret;
        }

        /// <summary>
        /// Uses the same server check as editing, then asks for confirmation. Choosing No in the
        /// dialog returns false, and any exception also refuses.
        /// </summary>
        bool ValidateDeleteCheck(TransactionData data)
        {
            bool ret = true;
            try
            {
                var tran = new SaveData(Mode);
                string responsedata = tran.ValidateDeleteRow(TranId, data);
                Dictionary<string, object> jsonObj = JsonConvert.DeserializeObject<Dictionary<string, object>>(responsedata.ToString());
                if (jsonObj != null)
                {
                    ret = jsonObj["result"].ToString().Equals("Success"); 
                }

                if (ret)
                {
                    var Msg = new MessageWindow("Success", "Confirmation", "Are You sure to Delete this item", true, "No");
                    ret = Msg.ShowDialog().Value;
                }
            }
            catch (Exception)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Accepts every index, so removal depends only on the server check and the save.
        /// </summary>
        bool ValidateDeletePreCheck(int currentindex)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Saves one row using the current RowMode and, on success, recalculates the header totals
        /// over all of TranData. When Mode or RowMode is 4, nothing is saved and success is
        /// reported. Exceptions are logged and count as failure.
        /// </summary>
        bool SaveData(TransactionData data)
        {
            bool ret = false;
            try
            {
                if (!Mode.Equals(4) && !RowMode.Equals(4))
                {
                    SaveData tra = new SaveData(RowMode);
                    ret = tra.SaveCurrentRow(TranId, HeaderData, data, false, false);
                    if (ret)
                    {
                        tra.CalculateTotal(TranId, HeaderData, TranData, false, false, false);
                    }
                }
                else { ret = true; }
                
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
                ret = false;
            }
            return ret;
        }
        
        private void SetConfiguration(int tranid)
        {
            try
            {
                // Column locks are applied only for TranId 1, and any other id leaves the columns
                // as loadData set them. An exception, such as a missing column entry, is swallowed
                // and leaves the remaining columns unchanged.
                switch (tranid)
                {
                    case 1:
                        if (GlobalVariables.GetConfiguration("AllowMultiplePacking").Equals("0"))
                        { myGrid.Columns[DataProperty.CurrentProperty("Packing").ColumnPosition].IsReadOnly = true; }
                        else
                        { myGrid.Columns[DataProperty.CurrentProperty("Packing").ColumnPosition].IsReadOnly = false; }

                        // This flag works the other way round from the others: AllowAutoBatch "1"
                        // makes Batch read-only, because batches are not chosen by hand then.
                        if (GlobalVariables.GetConfiguration("AllowAutoBatch").Equals("1"))
                        { myGrid.Columns[DataProperty.CurrentProperty("Batch").ColumnPosition].IsReadOnly = true; }
                        else
                        { myGrid.Columns[DataProperty.CurrentProperty("Batch").ColumnPosition].IsReadOnly = false; }

                        if (GlobalVariables.GetConfiguration("AllowTaxChange").Equals("0"))
                        { myGrid.Columns[DataProperty.CurrentProperty("Tax").ColumnPosition].IsReadOnly = true; }
                        else
                        { myGrid.Columns[DataProperty.CurrentProperty("Tax").ColumnPosition].IsReadOnly = false; }

                        if (GlobalVariables.GetConfiguration("AllowProductDiscount").Equals("0"))
                        { myGrid.Columns[DataProperty.CurrentProperty("Discount").ColumnPosition].IsReadOnly = true; }
                        else
                        { myGrid.Columns[DataProperty.CurrentProperty("Discount").ColumnPosition].IsReadOnly = false; }

                        if (GlobalVariables.GetConfiguration("AllowRateChange").Equals("0"))
                        { myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = true; }
                        else
                        { myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = false; }
                        break;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Show New Batch number Input window to the user when Ctrl + N pressed.
        /// </summary>
        /// <param name="cell"></param> Details of Active Cell.
        /// <param name="productCode"></param> For fetching refece of batch number.
        private void ShowNewBatchInputWindow(DataGridCellInfo cell, int productCode)
        {
            // The grid is disabled, so no keystroke reaches it while the popup is open.
            // NewBatch_BatchFinished re-enables it.
            myGrid.IsEnabled = false;
            var curCell = DataGridUtil.GetCell(cell);
            BatchWindow.Placement = PlacementMode.Bottom;
            BatchWindow.PlacementTarget = curCell;
            BatchWindow.IsOpen = true;
            NewBatch.ShowNewBatchInputWindow(cell, productCode);                       
        }

        /// <summary>
        /// Load Grid with User Configuratio effect.
        /// </summary>
        /// <param name="tranid"></param>
        private void loadData(int tranid)
        {
            try
            {
                // Loads the column metadata for the transaction type and applies it to every grid
                // column before the configuration locks are set. Any failure is shown as a warning
                // and logged, and the columns keep whatever was already applied.
                List<KeyValuePair> param = new List<KeyValuePair>();
                param.Add(new KeyValuePair("@tranid", tranid));
                colProp = new DatabaseUtil().ExecuteDataSetProcedure("getTranData", param, false);
                DataProperty.ColumnProperties = colProp.Tables[0];

                foreach (DataGridColumn column in myGrid.Columns)
                {
                    column.Header = DataProperty.CurrentProperty(DataGridUtil.GetName(column)).ColumnCaption;
                    int width = DataProperty.CurrentProperty(DataGridUtil.GetName(column)).ColumnWidth;
                    column.DisplayIndex = DataProperty.CurrentProperty(DataGridUtil.GetName(column)).ColumnOrder;
                    // Width is in device-independent pixels, and a width of 0 also hides the
                    // column. Other code treats such a column as absent, for example the Free
                    // check in ValidateCellValue and the Action check in ChangeActionTemplete.
                    column.Width = (double)width;
                    if(width == 0) { column.Visibility = Visibility.Hidden; }                    
                    string columnType = DataProperty.CurrentProperty(DataGridUtil.GetName(column)).ColumnType;
                    // Columns of type "label" become read-only. Columns of type "int" and
                    // "decimal" get the style trigger from CommonUtil; any other type keeps its
                    // default look.
                    switch (columnType)
                    {
                        case "label":
                            column.IsReadOnly = true;
                            break;
                        case "int":
                        case "decimal":
                            CommonUtil.AddTriggerToToolKitColumnStyle(column);
                            break;
                        default:
                            break;
                    }
                }

                SetConfiguration(tranid);
            }
            catch (Exception ex)
            {
                AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
                CommonUtil.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Runs only in Mode 1. It opens the row at CurrentRowIndex for editing at column 0.
        /// </summary>
        public void SetIntialFocus()
        {
            //For loading grid inintially when loading frame at that time set to first position
            if (Mode == 1)
            {                    
                try
                {                    
                    DataGridRow RowContainer = (DataGridRow)myGrid.ItemContainerGenerator.ContainerFromIndex(0);
                    DataGridCell currentCell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 0,DataProperty);
                    IsEditingRow = true;
                    SetFocusEdit(currentCell);
                }
                catch (Exception ex)
                {
                    AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
                    CommonUtil.WriteErrorLog(ex);
                }
            }
        }

        private void SetFocusonActive()
        {
            // Does nothing in Mode 4 or before any cell has been focused. Otherwise it reopens the
            // last cell for editing and gives keyboard focus to its text box, because focusing the
            // cell alone does not reach the box.
            if (Mode != 4 && _CurrentCell != null)
            {
                IsEditingRow = true;
                SetFocusEdit(_CurrentCell);              
                TextBoxWatermarked.TextBoxWatermarked tbx = DataGridUtil.GetVisualChild<TextBoxWatermarked.TextBoxWatermarked>(_CurrentCell);
                Keyboard.Focus(tbx);
            }
        }

        private void ChangeActionTemplete(DataGridRow r, int mode)
        {
            // Runs only when the Action column is visible. The count skips the last row, so the
            // blank entry row keeps its template. For example, 5 rows touches indexes 0 to 3, and
            // a single row touches index 0.
            if (DataProperty.CurrentProperty("Action").ColumnWidth > 0)
            {
                int Rowcount = TranData.Count > 1 ? TranData.Count - 1 : 1;
                // Mode 1 restores the normal action template and re-enables every row. Mode 2
                // locks every row except r and gives r the edit template in its first cell.
                if (mode == 1)
                {
                    for (int i = 0; i < Rowcount; i++)
                    {
                        DataGridRow row = DataGridUtil.GetRow(myGrid, i);
                        DataGridCell cell = DataGridUtil.GetCell(myGrid, row, 0);                        
                        cell.Template = myGrid.FindResource("NormalTemplate") as ControlTemplate;
                        row.IsEnabled = true;
                    }
                }
                else if (mode == 2)
                {
                    for (int i = 0; i < Rowcount; i++)
                    {
                        DataGridRow row = DataGridUtil.GetRow(myGrid, i);
                        if (row != r)
                        {                        
                            DataGridCell cell = DataGridUtil.GetCell(myGrid, row, 0);                            
                            cell.Template = myGrid.FindResource("LockTemplate") as ControlTemplate;
                            row.IsEnabled = false;
                        }
                        else
                        {                                                        
                            DataGridCell cell = DataGridUtil.GetCell(myGrid, row, 0);                                      
                            cell.Template = myGrid.FindResource("EditTemplate") as ControlTemplate;
                            row.IsEnabled = true;
                        }
                    }
                }
            }
        }        

        private void ModeChangedEvent(int value)
        {
            // Clears cursor, popup and editing state before the per-mode steps, so a mode change
            // never inherits an open LOV or a stale current cell.
            _currentEditingRow = null;
            _CurrentCell = null;
            CurrentItemIndex = 0;
            LovOpened = false;
            BatchWindowOpened = false;
            IsEditingRow = false;      
            switch (value)
            {
                case 1:
                    CurrentItemIndex = 0;
                    IsEditingRow = true;                    
                    break;
                // Mode 2 unlocks all rows and appends a new row numbered one past the highest
                // existing Sno. For example, with serials 1, 2 and 5 the new row gets 6 and
                // RowSerialNo becomes 7. The cursor then moves to that row with its first cell in
                // edit mode.
                case 2:
                    ChangeActionTemplete(null, 1);
                    RowSerialNo = (TransDetailData.Count > 0 ? TransDetailData.Max(m => m.Sno) : 0) + 1;                    
                    TranData.Add(new TransactionData { Sno = RowSerialNo });
                    RowSerialNo++;                                        
                    // After the add, Count minus one is the appended row. For example, 3 existing
                    // rows put the new row at index 3.
                    CurrentItemIndex = TransDetailData.Count - 1;
                    CurrentRowIndex = CurrentItemIndex;                    
                    myGrid.Items.MoveCurrentToLast();
                    DataGridCell currentCell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 0, DataProperty);
                    IsEditingRow = true;
                    SetFocusEdit(currentCell);
                    break;
                default:
                    break;                                          
            }
        }
            
        private void ShowToolTipMessage(string message)
        {              
            // Blank or whitespace-only messages leave the popup as it is. Otherwise the text is
            // shown in a popup placed above the current cell.
            if (!string.IsNullOrWhiteSpace(message) && message.Trim().Length > 0)
            {
                // The popup stays open until HideToolTipMesssage runs, which happens when focus
                // moves to the next column or a row is reset.
                txtMessageTips.Text = message;
                var curCell = DataGridUtil.GetCell(myGrid.CurrentCell);
                toolTipMsg.Placement = PlacementMode.Top;
                toolTipMsg.PlacementTarget = curCell;
                toolTipMsg.IsOpen = true;
                EventHandler Completed = delegate(object sender, EventArgs e)
                {
                    toolTipMsg.IsOpen = false;                    
                    return;
                };
                DoubleAnimation doubleAnimation = new DoubleAnimation { From = 0, 
                                                                        To = 10000, 
                                                                        Duration = new Duration(TimeSpan.FromSeconds(1.5)), 
                                                                        AutoReverse = true};
                doubleAnimation.Completed += Completed;
            }
        }

        private void HideToolTipMesssage()
        {
            if (toolTipMsg.IsOpen) { toolTipMsg.IsOpen = false; }           
        }

        /// <summary>
        /// For setting the tool tip according to coulumn change.
        /// </summary>
        private void ShowTipsForField()
        {
            // On entering Qty or Free, shows the row's stock, with the box packing for Qty or the
            // offer for Free. For example, stock 12 and packing 10 gives "Stock :12" and "Box
            // Packing : 10" on two lines.
            string ColumnName;
            ColumnName = DataGridUtil.GetName(myGrid.CurrentColumn);
            switch (ColumnName)
            {
                case "Qty":                    
                    ShowToolTipMessage("Stock :" + (myGrid.Items.CurrentItem as TransactionData).CurrentStock + "\nBox Packing : " + (myGrid.Items.CurrentItem as TransactionData).BoxPacking);
                    break;
                case "Free":                    
                    ShowToolTipMessage("Stock :" + (myGrid.Items.CurrentItem as TransactionData).CurrentStock + "\nOffer :" + (myGrid.Items.CurrentItem as TransactionData).Offer );
                    break;
                default:
                    break;
            }
        }

        private static void AddTriggerToColumnStyle(DataGridColumn column)
        {
            // Only bound columns whose binding is a Binding get the trigger; other columns are
            // left untouched.
            DataGridBoundColumn boundColumn = column as DataGridBoundColumn;
            if (boundColumn == null || !(boundColumn.Binding is Binding)) return;
            string bindingPath = ((Binding)boundColumn.Binding).Path.Path;
            // The new style is based on the column's existing cell style and adds one trigger that
            // right-aligns the text when the converter reports the bound value as numeric.
            column.CellStyle = new Style(typeof(DataGridCell))
            {
                BasedOn = column.CellStyle,
                Triggers =
                {
                    new DataTrigger()
                    {
                        Binding = new Binding(bindingPath)
                        {
                            Converter = new IsNumericConverter()
                        },
                        Value =true,
                        Setters = {new Setter { Property = TextBlock.TextAlignmentProperty, Value = TextAlignment.Right }}
                    }
                }
            };
        }       
        #region LOV

        /// <summary>
        /// Overloading call lov
        /// </summary>
        /// <returns></returns>
        private bool CallLov()
        {
            // Opens the current column's LOV with no search text and no placeholders.
            return CallLov("" , null);
        }

        /// <summary>
        ///  Overloading call lov-
        /// For Manual Data Entry in LOV eg. Borcode . Stockkeyingin etc.,
        /// </summary>
        /// <param name="defaultsearch"></param>
        private bool CallLov(string defaultsearch)
        {
            // Opens the current column's LOV with the typed text as its starting search and no
            // placeholders.
            return CallLov(defaultsearch, null);
        }

        /// <summary>
        ///  Overloading call lov-
        /// For Manual Data Entry in LOV eg. Borcode . Stockkeyingin etc.,
        /// </summary>
        /// <param name="defaultsearch"></param>
        /// <param name="param"></param>
        private bool CallLov(string defaultsearch , Dictionary<string, string> param)
        {
            // The flag is raised while the modal LOV is showing, so key handlers ignore keys. If
            // ShowLOV throws, the flag stays set until the catch in txtbox_KeyDown clears it.
            LovOpened = true;
            LOV frm = new LOV();            
            // The LOV is a 500 by 500 dialog owned by this control's window. It is named by the
            // current column's ColumnLovName, and its selection goes straight into SetLovValue for
            // that same column.
            DataRowView drv = frm.ShowLOV(Window.GetWindow(this), 500, 500, DataProperty.CurrentProperty(DataGridUtil.GetName(myGrid.CurrentColumn)).ColumnLovName, defaultsearch, param);            
            bool ret = SetLovValue(drv, DataGridUtil.GetName(myGrid.CurrentColumn));
            LovOpened = false;
            return ret;
        }

        /// <summary>
        /// This functin is for setting datarow to 
        /// drv - dataRow View which we are passing from LOV window 
        /// Column Name - on which column we are going to set the value . Eg : ProductName Column .. etc.,
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="ColumnName"></param>
        bool SetLovValue(System.Data.DataRowView dr, string ColumnName )
        {
            // Copies an LOV or lookup row into the current item's fields for the given column and
            // returns true. A null row means the LOV was closed without a choice: it returns false
            // and puts keyboard focus back into the current cell's text box.
            bool ret = true;
            try
            {
                if (dr != null)
                {
                    var selectedRow = myGrid.Items.CurrentItem as TransactionData;                   

                    string exp;
                    switch (ColumnName)
                    {
                        case "ProductName":                            
                            SetProductValue(selectedRow, dr["prod_code"].ToString());
                            break;
                        case "Packing":
                            selectedRow.PackingCode = int.Parse(dr["packingcode"].ToString());
                            selectedRow.Packing = dr["packingname"].ToString();
                            break;
                        // Choosing a batch fills its batch, tax, stock, offer, expiry and all four
                        // rates. Rate and SRate both take the batch's sale rate.
                        case "Batch":
                            selectedRow.BatchCode = int.Parse(dr["bat_batchid"].ToString());
                            selectedRow.Batch = dr["bat_batchno"].ToString();
                            selectedRow.TaxCode = int.Parse(dr["tax_code"].ToString());
                            selectedRow.Tax = dr["tax_description"].ToString();
                            selectedRow.CurrentStock = decimal.Parse(dr["bat_qty"].ToString());
                            selectedRow.Offer = dr["bat_offerinfo"].ToString();
                            // A parseable expiry is shown as a two-digit month, a slash and a
                            // four-digit year. Text that cannot be parsed is kept as it came.
                            exp = dr["bat_expiry"].ToString();
                            if (!string.IsNullOrEmpty(exp)) {
                                try
                                {
                                    DateTime date = DateTime.Parse(exp);
                                    exp = date.ToString("MM/yyyy");
                                }
                                catch { }
                            }
                            selectedRow.Expiry = exp;
                            selectedRow.Rate = decimal.Parse(dr["bat_salerate"].ToString());
                            selectedRow.SRate = decimal.Parse(dr["bat_salerate"].ToString());
                            selectedRow.PRate = decimal.Parse(dr["bat_Purrate"].ToString());
                            selectedRow.MRPRate = decimal.Parse(dr["bat_mrp"].ToString());
                            SetRate(selectedRow);
                            break;
                        case "Tax":
                            selectedRow.TaxCode = int.Parse(dr["tax_code"].ToString());
                            selectedRow.Tax = dr["tax_description"].ToString();
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    ret = false;

                    var currentTextBox = DataGridUtil.GetVisualChild<TextBoxWatermarked.TextBoxWatermarked>(_CurrentCell);
                    _CurrentCell.UpdateLayout();
                    currentTextBox.UpdateLayout();
                    currentTextBox.InvalidateVisual();
                    currentTextBox.OnApplyTemplate();
                    currentTextBox.IsEnabled = true;
                    currentTextBox.Focusable = true;                    
                    //// Focus the cell on current
                    System.Windows.Input.Keyboard.Focus(currentTextBox); 
                }
            }
            catch (Exception ex)
            {
                AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
                CommonUtil.WriteErrorLog(ex);
            }
            return ret;
        }

        /// <summary>
        /// Method is for setting product details eg. Tax, Product Name,Packing,Aviablestock etc.,
        /// </summary>
        /// <param name="selectedRow"></param>
        private void SetProductValue(TransactionData selectedRow, string productcode)
        {
            // A different product clears the batch, Qty, Free and Rate, so values from the old
            // product's batch cannot be saved with the new one. Choosing the same product again
            // keeps them. A non-numeric code throws back to the caller.
            if (int.Parse(productcode) != selectedRow.ProductCode)
            {
                selectedRow.BatchCode = 0;
                selectedRow.Batch = "";
                selectedRow.Qty = "0";
                selectedRow.Free = "0";
                selectedRow.Rate = 0;
            }
            selectedRow.ProductCode = int.Parse(productcode);
            List<KeyValuePair> para = new List<KeyValuePair>();
            para.Add(new KeyValuePair ("@ProductCode",productcode));
            para.Add(new KeyValuePair("@companyCode", GlobalVariables.companyCode));
            // When the query returns no rows, only ProductCode changes and the name and packing
            // fields keep their old values.
            DataTable prodDetails = new DatabaseUtil().ExecuteDataSetProcedure("getProductData", para, false).Tables[0];
            if (prodDetails.Rows.Count > 0)
            {
                // The display name carries the rack number on a second line after the product
                // name.
                selectedRow.ProductName = prodDetails.Rows[0]["prod_name"].ToString()  + "\nRack :" + prodDetails.Rows[0]["prod_rackno"].ToString();
                selectedRow.Packing = prodDetails.Rows[0]["prod_pack"].ToString();
                // With multiple packings allowed, the packing code and name from the query replace
                // the single prod_pack value set just above.
                if(GlobalVariables.GetConfiguration("AllowMultiplePacking").Equals("1"))
                {
                    selectedRow.PackingCode = int.Parse(prodDetails.Rows[0]["packingcode"].ToString());
                    selectedRow.Packing = prodDetails.Rows[0]["packing"].ToString();
                }
                selectedRow.BoxPacking = prodDetails.Rows[0]["prod_boxpack"].ToString();
                selectedRow.BaseUnit = int.Parse(prodDetails.Rows[0]["prod_baseunit"].ToString());
                selectedRow.CurrentFreeStock = decimal.Parse(prodDetails.Rows[0]["Currentstock"].ToString());
                this.myGrid.UpdateLayout();
            }
        }
       
        private void SetRate(TransactionData selectedRow)
        {
        }
      
        #endregion
        
        #region Cell Navigation

        void SetFocusEdit(DataGridCell CurrentCell)
        {
            // Focuses the cell and also puts it into edit mode.
            SetFocusEdit(CurrentCell, true);
        }

        void SetFocusEdit(DataGridCell CurrentCell, bool Editable)
        {
            // A null cell is ignored. Otherwise the cell becomes the grid's current cell and the
            // saved _CurrentCell, and then receives focus.
            if (CurrentCell != null)
            {
                CurrentCell.IsEnabled = true;
                CurrentCell.Focusable = true;
                CurrentCell.IsSelected = true;
                IsEditingCell = true;
                myGrid.CurrentCell = new DataGridCellInfo(CurrentCell);
                _CurrentCell = CurrentCell;
                CurrentCell.Focus();                
                //for refresh i added here
                myGrid.SelectedCells.Clear();
                try
                {
                    // Selects the current item at the current column's display index. Any failure
                    // is ignored, and the focus already set stands.
                    myGrid.SelectedCells.Add(new DataGridCellInfo(myGrid.Items[myGrid.Items.CurrentPosition], myGrid.Columns[myGrid.CurrentColumn.DisplayIndex])); 
                    myGrid.UpdateLayout();
                }
                catch (Exception ){ }
                            
                // Editable false only selects and focuses the cell. This is used when the cursor
                // lands on an earlier row after a save.
                if (Editable)
                {
                    CurrentCell.IsEditing = true;
                    CurrentCell.OnApplyTemplate();                                        
                }
            }
        }

        private void MoveCursorPosition(Key e)
        {
            /*To avoid changing the Focus with out product val.*/
            if (IsEditingRow)
            {
                // Leaving a row that is being edited and already has a product is refused. The
                // cursor stays so the row can be finished first, and a row with no product can
                // still be left.
                int productCode = (myGrid.Items.CurrentItem as TransactionData).ProductCode;
                if (productCode != 0) { return; }
            }

            // Ends edit mode before moving, so the uncommitted edit of the cell being left is
            // discarded rather than carried over.
            IsEditingRow = false;
            IsEditingCell = false;
            myGrid.CancelEdit();

            // Moves stay within the list. Up at position 0 and Down at the last row leave
            // CurrentRowIndex where it is.
            if (e == Key.Up)
            {
                if (myGrid.Items.CurrentPosition > 0)
                {                    
                    myGrid.Items.MoveCurrentToPrevious();
                    CurrentRowIndex = myGrid.Items.CurrentPosition;                    
                }
            }
            else if (e == Key.Down)
            {
                if (myGrid.Items.CurrentPosition < myGrid.Items.Count - 1)
                {                    
                    myGrid.Items.MoveCurrentToNext();
                    CurrentRowIndex = myGrid.Items.CurrentPosition;                    
                }
            }

            DataGridCell currentCell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 1, DataProperty);
            // Only the last row, which is the blank entry row, opens in edit mode. For example,
            // with 4 rows, moving Down from position 2 to 3 reaches the last row and edits it,
            // while any other row is only selected.
            if (CurrentRowIndex == myGrid.Items.Count - 1)
            {
                IsEditingRow = true;
                SetFocusEdit(currentCell);                
            }
            else
            {
                IsEditingRow = false;
                currentCell.IsSelected = true;
                myGrid.CurrentCell = new DataGridCellInfo(currentCell);   
            }          
        }

        private void MoveNextColumn(DataGridColumn col)
        {
            try
            {
                HideToolTipMesssage();
                //for to avoid Edit Mode Switching Cell
                DataGridCell currentCell = null;
                // Takes the selected cell out of edit mode and clears the selection, so the grid
                // does not carry edit mode over into the next cell.
                if (myGrid.SelectedCells.Count > 0)
                {
                    currentCell = DataGridUtil.GetCell(myGrid.SelectedCells[0]);                    
                    currentCell.IsEditing = false;
                    currentCell.IsSelected = false;
                    myGrid.SelectedCells.Clear();                    
                }
                // NextColumn yields the position of the column after the current display index,
                // and 0 means there is no further column.
                int nextcol = DataProperty.NextColumn(col.DisplayIndex,myGrid).ColumnPosition;
                DataGridCell NextCell = null;
                if (nextcol > 0)
                {
                    NextCell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, nextcol, DataProperty);
                    //Setting IsEditing for old cell true Because: for setting Focus and IsEditing true.
                    if (NextCell != null)
                    {                        
                        currentCell.IsEditing = true;
                        SetFocusEdit(NextCell);
                    }
                }               

                // With no further column, the row is committed and, when it holds a quantity,
                // saved. A row whose Qty and Free are both empty or zero stays where it is.
                if (nextcol == 0 || NextCell == null )
                {
                    myGrid.CommitEdit();
                    myGrid.ScrollIntoView(myGrid.Items[myGrid.Items.CurrentPosition]);
                    myGrid.UpdateLayout();
                    var data = myGrid.Items.CurrentItem as TransactionData;
                    // Either field counts. For example, Qty "0" with Free "2" saves, but both "0"
                    // does not.
                    if ((!string.IsNullOrEmpty(data.Qty) && decimal.Parse(data.Qty) != 0) || (!string.IsNullOrEmpty(data.Free) && decimal.Parse(data.Free) != 0))
                    {
                        if (SaveData(data))
                        {
                            IsEditingRow = false;
                            IsEditingCell = false;
                            
                            // A blank row is appended only when the saved row was the last one, so
                            // saving an earlier, edited row does not add rows.
                            if (myGrid.Items.IndexOf(data) == TranData.Count - 1)
                            {
                                TranData.Add(new TransactionData(DecimalPlace) { Sno = RowSerialNo });
                                RowSerialNo++;
                            }

                            // Rows locked for editing are unlocked before the cursor moves to the
                            // next row and focus goes to its first edit cell.
                            ChangeActionTemplete(null, 1);
                            myGrid.Items.MoveCurrentToNext();
                            CurrentRowIndex = myGrid.Items.CurrentPosition;
                            myGrid.ScrollIntoView(myGrid.Items[myGrid.Items.CurrentPosition]);
                            myGrid.UpdateLayout();
                            DataGridRow RowContainer = (DataGridRow)myGrid.ItemContainerGenerator.ContainerFromIndex(CurrentRowIndex);
                            NextCell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 0,DataProperty);
                            // Landing on the last row starts a new entry in edit mode with RowMode
                            // 1. Landing on an earlier row only selects it and sets RowMode 4, so
                            // BeginningEdit is blocked and Enter steps down.
                            if (CurrentRowIndex == myGrid.Items.Count - 1)
                            {
                                SetFocusEdit(NextCell);
                                RowMode = 1;
                            }
                            else
                            {
                                SetFocusEdit(NextCell, false);
                                RowMode = 4;
                            }                                                                                                              
                        }
                        else
                        {
                           // When the save fails, focus goes back to the cell that was being
                           // edited, so the row can be corrected and saved again.
                           SetFocusEdit(currentCell);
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

        #endregion
    }
}
