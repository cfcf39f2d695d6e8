/*
 * Declares the grid control's public events with their raise methods, and handles the searches
 * that move the grid's current row to a matching transaction line. Rows can be found three ways: a
 * quick product-name box, a go-to box for row serial numbers, and a search popup. The popup's
 * column list is built from the visible columns, and its results are stepped through with previous
 * and next buttons. Each route sets RowOperationFinished, RowNavaigationActivated, RowMode and
 * CurrentRowIndex, restyles the cell that had focus, then focuses and scrolls to the found row.
 * MatrixDataload expands one product into several saved detail rows from a matrix table, and
 * column widths can be written back to the tran_dtl table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Resources;
using GarreDor.Common;
using Microsoft.Win32;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridColumn = System.Windows.Controls.DataGridColumn;

namespace TransactionsModel
{
    public partial class ExtGrid : UserControl, INotifyPropertyChanged
    {
        #region Events

        #region RowCompleted
        /// <summary>
        /// Handlers get the RowOperationFinished flag as a boxed bool in the sender argument, not
        /// this control, so they must cast sender to bool to read it.
        /// </summary>
        public event EventHandler RowCompleted;
        protected virtual void OnRowComplete()
        {
            if (RowCompleted != null)
            {
                RowCompleted(this.RowOperationFinished, EventArgs.Empty);
            }
        }
        #endregion

        #region GridPopulated
        /// <summary>
        /// Raised like RowCompleted, with the boxed RowOperationFinished flag as sender.
        /// </summary>
        public event EventHandler GridPopulated;
        protected virtual void OnGridPopulate()
        {
            if (GridPopulated != null)
            {
                GridPopulated(this.RowOperationFinished, EventArgs.Empty);
            }
        }
        #endregion

        #region ResetScreen
        /// <summary>
        /// Sender is the boxed RowOperationFinished flag, as for the other grid events.
        /// </summary>
        public event EventHandler ResetScreen;
        protected virtual void OnResetScreen()
        {
            if (ResetScreen != null)
            {
                ResetScreen(this.RowOperationFinished, EventArgs.Empty);
            }
        }
        #endregion

        #region ProductSearch
        /// <summary>
        /// Subscribers receive the product code string as the sender argument and empty event args.
        /// </summary>
        public event EventHandler ProductSearch;
        protected virtual void OnProductSearch(String ProdCode)
        {
            if (ProductSearch != null)
            {
                ProductSearch(ProdCode, EventArgs.Empty);
            }
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region SaveTransACtionEvent
        /// <summary>
        /// RaiseFunctionInvokeEvent has a routed-event handler signature, so it can be wired
        /// straight to a control event and forwards the original sender and args unchanged.
        /// </summary>
        public event InvokeParentMethodEventHandler InvokeParentMethodEvent;
        public void RaiseFunctionInvokeEvent(object sender, RoutedEventArgs e)
        {
            if (InvokeParentMethodEvent != null)
            {
                InvokeParentMethodEvent(sender, e);
            }
        }
        #endregion

        /// <summary>
        /// Property-change notifications always name this control as sender; a null prop string
        /// follows the usual INotifyPropertyChanged meaning of all properties.
        /// </summary>
        protected void NotifyPropertyChanged(String prop)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
        /// <summary>
        /// Exposes WPF's built-in command that is never executed, for bindings that need a command
        /// which does nothing.
        /// </summary>
        public ICommand NotACommand { get { return ApplicationCommands.NotACommand; } }

        #endregion
        /// <summary>
        /// Reads txtSearch, not a document number: on Enter it finds the first row whose
        /// ProductName contains the typed text, compared by upper-casing both sides, and makes that
        /// row current.
        /// </summary>
        private void txtDocNo_KeyDown(object sender, KeyEventArgs e)
        {
            
            bool Match = false;
            TransactionData TranItem=null;
            try
            {
                if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Enter)
                {
                    
                    // Marked handled so the Enter key does not also reach the grid or other
                    // handlers.
                    e.Handled = true;
                    int i = 0;
                    // A row with a null ProductName throws here; the outer catch turns that into
                    // the "Data Not Found" alert.
                    var linqser = from x in TranData where x.ProductName.ToUpper().Contains(this.txtSearch.Text.ToUpper()) select x;
                    // Only the first match in TranData order is used; the box is cleared only when
                    // something matched.
                    foreach (TransactionData Tempitem in linqser)
                    {
                        txtSearch.Text = "";
                        i=TranData.IndexOf(Tempitem);
                        TranItem = Tempitem;
                        Match = true;
                        break;
                    }
                    
                    try
                    {
                        if (TranData.Count > 0 && Match != false)
                        {
                            // Operation modes 4, 6 and 7 leave RowOperationFinished true; every
                            // other mode marks the row operation as unfinished.
                            if (this.OperationMode != 4 && this.OperationMode != 6 && this.OperationMode != 7)
                            {
                                RowOperationFinished = false;
                                
                            }
                            else
                            {
                                RowOperationFinished = true;
                                
                            }

                            RowNavaigationActivated = true;
                            RowMode = 4;
                            HideToolTipMesssage();
                            // GetCell can return null when the current cell is not realised, so
                            // the last selected cell is used instead; that cell gets its column's
                            // normal style back before focus moves away.
                            DataGridCell dtg = DataGridUtil.GetCell(myGrid.CurrentCell);
                            if (dtg == null && CurrentSelectedCell != null)
                            {
                                dtg = CurrentSelectedCell;
                            }
                            if (dtg != null)
                            {
                                dtg.Style = (Style)this.TryFindResource(GetStyleName(dtg.Column));
                                dtg.OnApplyTemplate();
                            }
                            myGrid.Focus();
                            
                            myGrid.Items.MoveCurrentTo(TranItem);
                            // The TranData index doubles as the grid item index in the scroll call
                            // below, so grid item order must match TranData.
                            CurrentRowIndex = i;
                            SetFocusToCell();
                            // Transaction 19 also calls detailtoHeader after the row changes.
                            if (TransactionId == 19)
                            {
                                detailtoHeader();
                            }
                            try
                            {
                                // Scrolls to the found row in the ProductName column; a missing
                                // column or bad index is ignored.
                                myGrid.ScrollIntoView(myGrid.Items[CurrentRowIndex], myGrid.Columns.ElementAt(DataProperty.CurrentProperty("ProductName").ColumnPosition));
                            }
                            catch
                            { }
                            EnableDisableEditRowButton();

                            // With BlnValidatef5 set, outside modes 4, 6 and 7, the found row goes
                            // straight into editing through MovetoNextRowEdit.
                            if (BlnValidatef5 && this.OperationMode != 4 && this.OperationMode != 6 && this.OperationMode != 7)
                            {
                                
                                MovetoNextRowEdit();
                            }

                        }
                        else
                        {
                            // No match, or an empty TranData, shows an alert and clears the search
                            // box.
                            AppMessages.DisplayAlertMessage("Bill Not Found......");
                            txtSearch.Text = "";
                        }
                    }
                    catch
                    { }

                    Match = false;
                }
            }
            catch
            {
                AppMessages.DisplayAlertMessage("Data Not Found......");
                txtSearch.Text = "";
            }
        }

        /// <summary>
        /// Saves each visible column's current width into tran_dtl against its SortMemberPath and
        /// the transaction id, using MultiCompTransactionId instead when it is positive.
        /// </summary>
        private void btnExportExcel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                int tband = this.TransactionId;
                if (this.MultiCompTransactionId > 0)
                {
                    tband = this.MultiCompTransactionId;
                }
                // The foreach casts every column to ExDataGridTextColumn; a column of another type
                // throws. The empty catch then ends the loop silently, and updates already run are
                // kept.
                foreach (ExDataGridTextColumn Col in myGrid.Columns)
                {
                    if (Col.Visibility == System.Windows.Visibility.Visible)
                    {
                        // Width.DisplayValue is the rendered width, converted to a whole number;
                        // single quotes in the column name are doubled before being placed in the
                        // SQL text.
                        new GarreDor.Common.DatabaseUtil().ExecuteStatement("Update tran_dtl Set td_column_width='" + CommonUtil.ConvertToInt(Col.Width.DisplayValue.ToString()).ToString() + "' where td_column_name='" + (Col.SortMemberPath ?? "").Replace("'", "''") + "' and td_tran_id='" + tband + "'");
                    }
                }
                AppMessages.DisplayAlertMessage("Saved...Transaction Id" + tband);
            }
            catch
            {

            }
        }

        private void Btnresizesave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the column list before opening the popup, so columns hidden or reordered since
        /// the last search are reflected.
        /// </summary>
        private void Btnsearch_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LoadData();
            Popupsearch.IsOpen = true;
            txtsearchvalue.SelectAll = true;
            txtsearchvalue.Focus();

        }

        /// <summary>
        /// Each Dt row with Qty plus Free above zero becomes a detail row. The first fills the grid
        /// row at CurrentRowIndex, and later ones are new rows appended to TranData, each named as
        /// product name, a line break, then the matrix caption. Example: rows with (Qty, Free) of
        /// (2,0), (0,0) and (1,1) give two rows, the current one and one new one. Returns true when
        /// at least one row qualified.
        /// </summary>
        public bool MatrixDataload(DataTable Dt, TransactionData tranData)
        {
            int MatrixColCnt = 0;
            bool First = true;
            bool IsMatrixRowCopied = false;

            for (int i = 0; i < Dt.Rows.Count; i++)
            {
                DataRow r = Dt.Rows[i];
                if (CommonUtil.ConvertToDecimal(r["Qty"].ToString()) + CommonUtil.ConvertToDecimal(r["Free"].ToString()) > 0)
                {
                    MatrixColCnt = MatrixColCnt + 1;
                    TransactionData tmpdata;
                    if (MatrixColCnt == 1)
                    {
                        tmpdata = myGrid.Items[CurrentRowIndex] as TransactionData;
                    }
                    else
                    {
                        tmpdata = new TransactionData(9);
                        TranData.Add(tmpdata);
                    }
                    First = true;
                    tmpdata.ProductCode = tranData.ProductCode;
                    tmpdata.ProductName = tranData.ProductName + "\n" + r["MatrixCaption"].ToString();
                    if (SetProductValue(tmpdata, tmpdata.ProductCode.ToString()))
                    {
                        tmpdata.ProductName = tmpdata.ProductName;
                        tmpdata.Batch = r["MatrixCaption"].ToString();
                        tmpdata.Qty = r["Qty"].ToString();
                        tmpdata.Free = r["Free"].ToString();
                        tmpdata.SRate =  CommonUtil.ConvertToDecimal(r["SRate"].ToString());
                        tmpdata.Rate = CommonUtil.ConvertToDecimal(r["PRate"].ToString());
                        tmpdata.MRPRate = CommonUtil.ConvertToDecimal(r["MRPRate"].ToString());
                        // int.Parse throws on an empty or non-numeric Batchid, and nothing in this
                        // method catches it.
                        tmpdata.BatchCode = int.Parse(r["Batchid"].ToString());
                        tmpdata.Matrixcode = r["MatrixCode"].ToString();
                        tmpdata.Discount = CommonUtil.ConvertToDecimal(r["DisPer"].ToString());

                        // CST Tax For Purchase Based On HSN CODE ,
                        // Because In Some Company CST Tax Is Not Entered In Item Master But It Is Applied As Per HSN CODe In Tax Master.

                        if (GlobalVariables.GetConfiguration("TaxTakenBasedOnHSNCode").Equals("1"))
                        {
                            // When SetTaxHSNCode fails, the rest of this row is skipped, including
                            // its save and the CurrentRowIndex step, but MatrixColCnt has already
                            // counted it.
                            if (!SetTaxHSNCode(tmpdata))
                                continue;

                            // IF IT IS CST CUSTOMER THEN THIS PROCESS EXECUTE..
                            if (HeaderData.IsCstCustomer)
                                SetCstTax(tmpdata);
                        }

                        if (First)
                        {
                            // Rows after the first take Sno and RowSerial one above the current
                            // maxima; the first row keeps its own numbers.
                            if (MatrixColCnt != 1)
                            {
                                tmpdata.Sno = TransDetailData.Max(m => m.Sno) + 1;
                                tmpdata.RowSerial = TransDetailData.Max(m => m.RowSerial) + 1;
                            }
                            SaveData SD = new SaveData(1);
                            // A row that fails to save is removed from TransDetailData. Totals are
                            // then recalculated over TranData after every row, and CurrentRowIndex
                            // advances either way.
                            bool IsSave = SD.SaveCurrentRow(TransactionId, HeaderData, tmpdata, false, false);
                            if (!IsSave)
                            {
                                TransDetailData.Remove(tmpdata);
                            }
                            SD.CalculateTotal(TransactionId, HeaderData, TranData, false, false, false);
                            CurrentRowIndex = CurrentRowIndex + 1;
                        }
                    }
                }
            }
            // After any expansion a blank row is appended with the next Sno and RowSerial; Max
            // throws on an empty TransDetailData.
            if (MatrixColCnt != 0)
            {
                IsMatrixRowCopied = true;

                TransactionData tmpdata = new TransactionData(9);
                tmpdata.Sno = TransDetailData.Max(m => m.Sno) + 1;
                tmpdata.RowSerial = TransDetailData.Max(m => m.RowSerial) + 1;
                TranData.Add(tmpdata);
                RowSerialNo = TransDetailData.Max(m => m.RowSerial) + 1;
                RowMode = 1;
                // Clears selection and style on the previous cell, leaves navigation mode (RowMode
                // 1) and puts focus back to the entry position through SetIntialFocus.
                DataGridCell dtg = DataGridUtil.GetCell(myGrid.CurrentCell);
                if (dtg == null && CurrentSelectedCell != null)
                {
                    dtg = CurrentSelectedCell;
                }
                if (dtg != null)
                {
                    dtg.IsSelected = false;
                    dtg.Style = (Style)this.TryFindResource(GetStyleName(dtg.Column));
                    dtg.OnApplyTemplate();
                }
                RowNavaigationActivated = false;
                RowOperationFinished = true;
                RowMode = 1;
                SetIntialFocus();
            }
            else
            {
                IsMatrixRowCopied = false;
            }
            return IsMatrixRowCopied;
        }

        /// <summary>
        /// Fills ColumnsName with one row per visible grid column, ordered by DisplayIndex. Each
        /// row holds the caption, the column name, a coarse type of String or int, and the display
        /// index, and becomes the popup's column picker.
        /// </summary>
        private void LoadData()
        {
            ColumnsName = new DataTable();
            ColumnsName.Columns.Clear();
            ShowAddtionDetail = false;
            ColumnsName.Columns.Add("ColumnCaption", typeof(System.String));
            ColumnsName.Columns.Add("ColumnName", typeof(System.String));
            ColumnsName.Columns.Add("ColumnType", typeof(System.String));
            ColumnsName.Columns.Add("Columnindex", typeof(int));


            foreach (DataGridColumn Col in myGrid.Columns.OrderBy(x=>x.DisplayIndex))
            {
                // Column metadata is looked up even for hidden columns; a column with no Name
                // value throws on ToString.
                string StrColName = Col.GetValue(ExDataGridTextColumn.NameProperty).ToString();
                string StrColDataType = DataProperty.CurrentProperty(StrColName).ColumnType;
                string StrCaption = DataProperty.CurrentProperty(StrColName).ColumnCaption;
                if (Col.Visibility == System.Windows.Visibility.Visible)
                {

                    DataRow drowtempRow = ColumnsName.NewRow();
                    drowtempRow["ColumnCaption"] = StrCaption;
                    drowtempRow["ColumnName"] = StrColName;
                    // These six type names are treated as text. Any other type, including unknown
                    // ones, is recorded as int, which later disables the prefix-match option.
                    if (StrColDataType == "text" || StrColDataType == "lov" || StrColDataType == "monthyear" || StrColDataType == "label"
                            || StrColDataType == "LOVIWITHEXT" || StrColDataType == "lovwithtext") 
                        drowtempRow["ColumnType"] = "String";
                    else
                        drowtempRow["ColumnType"] = "int";

                    drowtempRow["Columnindex"] = Col.DisplayIndex;
                    ColumnsName.Rows.Add(drowtempRow);
                }
            }
            // SelectedValue yields the column name, which the find uses both for reflection on
            // TransactionData and for the DataProperty column position.
            CboColumns.ItemsSource = ColumnsName.DefaultView;
            CboColumns.DisplayMemberPath = "ColumnCaption";
            CboColumns.SelectedValuePath = "ColumnName";
            CboColumns.SelectedIndex = 0;
        }

        private void txtsearchvalue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

        }

        /// <summary>
        /// Enter only moves focus to the find button; the search itself runs in Btnfind_Click.
        /// </summary>
        private void txtsearchvalue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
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
        /// FindRowNumber indexes result while findRno drives the label, so both step together.
        /// Below zero nothing moves, though the counters stay decremented; RowSelect hides this
        /// button on the first result.
        /// </summary>
        private void btnprevis_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FindRowNumber--;
            findRno = findRno - 1;
            if (FindRowNumber >= 0)
            {
                int index = TranData.IndexOf(result[FindRowNumber]);
                RowSelect(index, result[FindRowNumber]);
            }
        }

        /// <summary>
        /// Steps to the next cached result, bounded by FindTotalRowCount; RowSelect hides this
        /// button on the last result.
        /// </summary>
        private void btnNext_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FindRowNumber++;
            findRno = findRno + 1;
            if (FindRowNumber < FindTotalRowCount)
            {
                int index = TranData.IndexOf(result[FindRowNumber]);
                RowSelect(index, result[FindRowNumber]);
            }
        }

        /// <summary>
        /// Example: searching a Qty column for 5 matches a stored "5" but not "5.00", as the whole
        /// strings are compared.
        /// </summary>
        public static IEnumerable<TransactionData> WhereQueryEquals(IEnumerable<TransactionData> source, string columnName, string propertyValue)
        {
            // Compares the property's ToString against the whole value, ignoring case, as the caller
            // upper-cases the search text. A null property value or an unknown column name throws.
            return source.Where(m => m.GetType().GetProperty(columnName).GetValue(m, null).ToString().Equals(propertyValue, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Example: "PARA" matches a ProductName of "Paracetamol 500", but "500" does not, because
        /// only the start is compared.
        /// </summary>
        public static IEnumerable<TransactionData> WhereQuery(IEnumerable<TransactionData> source, string columnName, string propertyValue)
        {
            // Prefix match on the property's ToString, ignoring case, so upper-cased search text
            // still matches stored values in lower case.
            return source.Where(m => m.GetType().GetProperty(columnName).GetValue(m, null).ToString().StartsWith(propertyValue, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Empty search text does nothing. Otherwise the counters reset, the checkbox picks exact
        /// or prefix matching, and the matches are kept in result as a list, so grid edits made
        /// later are not seen until the next find.
        /// </summary>
        private void Btnfind_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtsearchvalue.Text)) return;
            try
            {
                int index = 0;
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
                // With no matches the label turns red and returns; the previous and next buttons
                // keep their earlier state.
                if (result.Count == 0)
                {
                    LabError.Content = "Not Data Found..!";
                    LabError.Foreground = Brushes.Red;
                    return;
                }
                LabError.Content = "Search Result" + " 1/" + result.Count;
                LabError.Foreground = Brushes.Green;
                FindTotalRowCount = result.Count;
                // Both buttons show when there are several results, but RowSelect hides the
                // previous button again while on the first one.
                if (result.Count > 1)
                {
                    btnprevis.Visibility = Visibility.Visible;
                    btnNext.Visibility = Visibility.Visible;
                }
                else
                {
                    btnprevis.Visibility = Visibility.Hidden;
                    btnNext.Visibility = Visibility.Hidden;
                }
                // The result's position in TranData is passed on as the grid row index.
                index = TranData.IndexOf(result[0]);
                RowSelect(index, result[0]);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shared by find, previous and next. It sets the same navigation state as the keyboard
        /// searches, updates the result label, then focuses and edits the cell of the searched
        /// column in the chosen row.
        /// </summary>
        private void RowSelect(int index, TransactionData Cur)
        {
            try
            {
                if (TranData.Count > 0)
                {
                    if (!(this.OperationMode == 4 || this.OperationMode == 6 || this.OperationMode == 7))
                        RowOperationFinished = false;
                    else
                        RowOperationFinished = true;

                    // findRno is zero-based, so the third of five results shows "Search Result
                    // 3/5".
                    LabError.Content = "Search Result " + (findRno + 1) + "/" + result.Count.ToString();
                    RowNavaigationActivated = true;
                    RowMode = 4;
                    HideToolTipMesssage();
                    DataGridCell dtg = DataGridUtil.GetCell(myGrid.CurrentCell);
                    // Unlike the keyboard searches, there is no fallback to CurrentSelectedCell
                    // here, so an unrealised current cell keeps its style.
                    if (dtg != null)
                    {
                        dtg.Style = (Style)this.TryFindResource(GetStyleName(dtg.Column));
                        dtg.OnApplyTemplate();
                    }
                    myGrid.Focus();
                    myGrid.Items.MoveCurrentTo(Cur);
                    CurrentRowIndex = index;
                    if (TransactionId == 19)
                    {
                        detailtoHeader();
                    }
                    try
                    {
                        // The cell can be null when its row is not realised yet; then only
                        // SetFocusToCell and the scroll run. If the cell reports a different row,
                        // the grid's row index replaces CurrentRowIndex.
                        DataGridCell c1 = DataGridUtil.GetCell(myGrid, CurrentRowIndex, DataProperty.CurrentProperty(CboColumns.SelectedValue.ToString()).ColumnPosition);
                        if (c1 != null)
                        {
                            CurrentColumnIndex = c1.Column.DisplayIndex;
                            CurrentSelectedCell = c1;
                            if (CurrentRowIndex != DataGridUtil.GetRowIndex(c1))
                            {
                                CurrentRowIndex = DataGridUtil.GetRowIndex(c1);
                            }
                            SetFocusEdit(c1);
                        }
                        SetFocusToCell();
                        myGrid.ScrollIntoView(myGrid.Items[CurrentRowIndex], myGrid.Columns.ElementAt(DataProperty.CurrentProperty(CboColumns.SelectedValue.ToString()).ColumnPosition));
                    }
                    catch
                    { }
                    EnableDisableEditRowButton();
                    // Example: with three results and findRno at 2, next is hidden and previous
                    // stays visible.
                    if ((findRno + 1) == FindTotalRowCount)
                        btnNext.Visibility = Visibility.Hidden;
                    else
                        btnNext.Visibility = Visibility.Visible;
                    if (findRno == 0)
                        btnprevis.Visibility = Visibility.Hidden;
                    else
                        btnprevis.Visibility = Visibility.Visible;
                }
                else
                {
                    // Reached only when TranData is empty.
                    LabError.Content = "Data Not Found...!";
                    LabError.Foreground = Brushes.Red;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Returns exactly what GradeRateSetting.AutoSaveData reports for this row, sequence number
        /// and transaction.
        /// </summary>
        public bool AutoGradeSetting(TransactionData Tempdt, long Seqno, int transid)
        {
            GradeRateSetting gsetting = new GradeRateSetting(Tempdt, Seqno, transid, true);
            if (gsetting.AutoSaveData())
                return true;
            else
                return false;
        }

        /// <summary>
        /// Every column change clears the search text, label and navigation buttons. The match box
        /// is first forced to checked and disabled, so int columns always use exact matching, and
        /// String columns then reenable it unchecked for prefix matching. A null selection throws
        /// on the indexer after the reset and is swallowed, leaving exact matching.
        /// </summary>
        private void CboColumns_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                DataRowView tempview = (DataRowView)CboColumns.SelectedItem;
                this.ChkMatch.IsEnabled = false;
                this.ChkMatch.IsChecked = true;
                this.btnprevis.Visibility = Visibility.Hidden;
                this.btnNext.Visibility = Visibility.Hidden;
                this.LabError.Content = "";
                this.txtsearchvalue.Text = "";

                if (tempview["ColumnType"].ToString() == "String")
                {
                    ChkMatch.IsEnabled = true;
                    ChkMatch.IsChecked = false;
                }

               
            }
            catch
            { 
            }
        }

        /// <summary>
        /// On right-click, if the current row is read-only and the current column is listed in
        /// NonEditableColumn, the clipboard is emptied, so a paste afterwards has nothing to
        /// insert. Errors such as an out-of-range CurrentRowIndex or no current column are ignored.
        /// </summary>
        private void myGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TransactionData drtemp = myGrid.Items[CurrentRowIndex] as TransactionData;
                if (drtemp.IsReadOnly && NonEditableColumn.Contains(myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString()))
                    Clipboard.Clear();
            }
            catch
            { }
        }

        /// <summary>
        /// Go-to by row serial: on Enter, the first row whose RowSerial equals the typed number
        /// becomes current, with the same navigation, focus, scroll and edit steps as the
        /// product-name search.
        /// </summary>
        private void txtgoto_KeyDown(object sender, KeyEventArgs e)
        {
            bool Match = false;
            TransactionData TranItem = null;
            try
            {
                if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Enter)
                {
                    e.Handled = true;
                    int i = 0;
                    // A value that converts to 0 ends here without any message, leaving the box as
                    // typed.
                    if (CommonUtil.ConvertToInt(txtgoto.Text) == 0) return;
                    var linqser = from x in TranData where x.RowSerial.Equals(CommonUtil.ConvertToInt(txtgoto.Text)) select x;
                    foreach (TransactionData Tempitem in linqser)
                    {
                        txtgoto.Text = "";
                        i = TranData.IndexOf(Tempitem);
                        TranItem = Tempitem;
                        Match = true;
                        break;
                    }

                    try
                    {
                        if (TranData.Count > 0 && Match != false)
                        {
                            // Modes 4, 6 and 7 mark the row operation finished; others leave it
                            // open.
                            if (this.OperationMode != 4 && this.OperationMode != 6 && this.OperationMode != 7)
                            {
                                RowOperationFinished = false;

                            }
                            else
                            {
                                RowOperationFinished = true;

                            }

                            RowNavaigationActivated = true;
                            RowMode = 4;
                            HideToolTipMesssage();
                            // Falls back to the last selected cell when the grid's current cell is
                            // not realised, then restores its column style.
                            DataGridCell dtg = DataGridUtil.GetCell(myGrid.CurrentCell);
                            if (dtg == null && CurrentSelectedCell != null)
                            {
                                dtg = CurrentSelectedCell;
                            }
                            if (dtg != null)
                            {
                                dtg.Style = (Style)this.TryFindResource(GetStyleName(dtg.Column));
                                dtg.OnApplyTemplate();
                            }
                            myGrid.Focus();

                            myGrid.Items.MoveCurrentTo(TranItem);
                            CurrentRowIndex = i;
                            SetFocusToCell();
                            if (TransactionId == 19)
                            {
                                detailtoHeader();
                            }
                            try
                            {
                                // Scrolls to the ProductName column of the found row; failures are
                                // ignored.
                                myGrid.ScrollIntoView(myGrid.Items[CurrentRowIndex], myGrid.Columns.ElementAt(DataProperty.CurrentProperty("ProductName").ColumnPosition));
                            }
                            catch
                            { }
                            EnableDisableEditRowButton();

                            // Same automatic move into editing as the product search, under the
                            // same flag and mode conditions.
                            if (BlnValidatef5 && this.OperationMode != 4 && this.OperationMode != 6 && this.OperationMode != 7)
                            {

                                MovetoNextRowEdit();
                            }

                        }
                        else
                        {
                            // Shown when no row has that serial, and also by the outer catch for
                            // errors while matching.
                            AppMessages.DisplayAlertMessage("Row Number Not Found......");
                            txtgoto.Text = "";
                        }
                    }
                    catch
                    { }

                    Match = false;
                }
            }
            catch
            {
                AppMessages.DisplayAlertMessage("Row Number Not Found......");
                txtgoto.Text = "";
            }
        }
        
    }
}
