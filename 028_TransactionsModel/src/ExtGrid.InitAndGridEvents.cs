/*
 * Handles the grid's edit-time behaviour for a transaction screen. Typed text first goes through
 * shortcut checks (Ctrl+N, Ctrl+M, Alt+B, Ctrl+W) that open batch, stock-adjustment or offer
 * windows, or set ShowZeroStockBatch, and then through per-column input validation driven by the
 * column's DataModel type. The two init methods reset the shared row state (CurrentRowIndex,
 * RowSerialNo, RowMode, TranData) to a single blank row. Selection, mouse and load handlers keep
 * CurrentRowIndex, CurrentSelectedCell and focus in step. LoadingRow colours each row from its
 * reference, stock and discount values and can trigger summary popups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using GarreDor.Common;
using System.Data;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using Newtonsoft.Json;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridRow = System.Windows.Controls.DataGridRow;
using DataGridRowEventArgs = System.Windows.Controls.DataGridRowEventArgs;
using SelectedCellsChangedEventArgs = System.Windows.Controls.SelectedCellsChangedEventArgs;

namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for ExtGrid.xaml
    /// </summary>
    public partial class ExtGrid : UserControl,INotifyPropertyChanged
    {
        private void myGrid_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Shortcut windows are only offered while RowMode is 0, 1 or 2; any other mode goes
            // straight on to the later checks.
            if (RowMode == 1 || RowMode == 0 || RowMode==2)
            {
                //check if current colums is "Batch" or if the product excluded from batch wise stock
                if ((((myGrid.CurrentColumn as ExDataGridTextColumn).GetValue(ExDataGridTextColumn.NameProperty)).Equals("Batch"))
                    || (((myGrid.CurrentColumn as ExDataGridTextColumn).GetValue(ExDataGridTextColumn.NameProperty)).Equals("ProductName"))
                    || ((DataProperty.CurrentProperty("Batch") == null || DataProperty.CurrentProperty("Batch").ColumnWidth == 0 || GlobalVariables.GetConfiguration("AllowAutoBatch").Equals("1")) && (((myGrid.CurrentColumn as ExDataGridTextColumn).GetValue(ExDataGridTextColumn.NameProperty)).Equals("Qty"))))
                {
                    if (LabCtrlN.Visibility == System.Windows.Visibility.Visible && Keyboard.IsKeyDown(Key.N) && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                    {
                        // A new batch can be entered only when the Batch column is missing or is
                        // of type "lov" and the Ctrl+N label is enabled; otherwise the user gets
                        // "Permission Denied".
                        if ((DataProperty.CurrentProperty("Batch") == null || DataProperty.CurrentProperty("Batch").ColumnType.Equals("lov")) && LabCtrlN.IsEnabled)
                        {
                            // The row is read by CurrentRowIndex, so that index must already match
                            // the row being edited, as set by the selection and current-item
                            // handlers below.
                            TransactionData trwpro = myGrid.Items[CurrentRowIndex] as TransactionData;
                            if (trwpro.Producttype == 3) //for service product stockentry should not be done
                            {
                                AppMessages.DisplayAlertMessage("Service Product Not allowed.");
                                return;
                            }
                            // The return that follows leaves e.Handled unchanged and skips the
                            // length and value checks at the end of this method for this
                            // keystroke.
                            ShowNewBatchInputWindow(trwpro.ProductCode, trwpro.Packing, trwpro.PackingCode,0,"");                           
                            // When batches are not shown as a column, the field tips are refreshed
                            // before returning; both branches end the handler.
                            if (DataProperty.CurrentProperty("Batch") == null || DataProperty.CurrentProperty("Batch").ColumnWidth == 0 )
                            {
                                ShowTipsForField();                                
                                return;
                            }
                            return;
                        }
                        else
                        {
                            AppMessages.DisplayAlertMessage("Permission Denied");
                            return;
                        }
                    }
                }
            }
            // Ctrl+M opens stock adjustment for the current row's product and batch, but only from
            // the Qty or Batch column. If the Ctrl+M label is not visible, the keystroke falls
            // through to normal validation.
            if (Keyboard.IsKeyDown(Key.M) && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (RowMode == 1 || RowMode == 0 || RowMode == 2)
                {
                    if ((((myGrid.CurrentColumn as ExDataGridTextColumn).GetValue(ExDataGridTextColumn.NameProperty)).Equals("Qty"))
                    || (((myGrid.CurrentColumn as ExDataGridTextColumn).GetValue(ExDataGridTextColumn.NameProperty)).Equals("Batch")))
                    {
                        if (LabCtrlM.Visibility == System.Windows.Visibility.Visible)
                        {
                            if (LabCtrlM.IsEnabled)
                            {
                                TransactionData trwpro = myGrid.Items[CurrentRowIndex] as TransactionData;
                                if (trwpro.Producttype == 3) //for service product stockentry should not be done
                                {
                                    AppMessages.DisplayAlertMessage("Service Product Not allowed.");
                                    return;
                                }
                                ShowStockAdjustmentWindow(trwpro.ProductCode, trwpro.Batch);
                                return;
                            }
                            else
                            {
                                AppMessages.DisplayAlertMessage("Permission Denied");
                                return;
                            }
                        }
                    }
                }             
            }
            // Alt+B works only in RowMode 0 or 1 and only when TransactionId is 1. In that case it
            // sets ShowZeroStockBatch and returns; for any other transaction it falls through.
            if (Keyboard.IsKeyDown(Key.B) && (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
            {
                if (RowMode == 1 || RowMode == 0)
                {
                    if ((((myGrid.CurrentColumn as ExDataGridTextColumn).GetValue(ExDataGridTextColumn.NameProperty)).Equals("Qty"))
                    || (((myGrid.CurrentColumn as ExDataGridTextColumn).GetValue(ExDataGridTextColumn.NameProperty)).Equals("Batch")))
                    {
                        if (TransactionId == 1)
                        {
                            ShowZeroStockBatch = true;
                            return;
                        }                      
                    }
                }
            }
            // The offer window needs the Showofferwindow setting at "1", the Free column, and
            // TransactionId 2, 12 or 23.
            if (GlobalVariables.GetConfiguration("Showofferwindow").Equals("1"))
            {
                if (Keyboard.IsKeyDown(Key.W) && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    if ((((myGrid.CurrentColumn as ExDataGridTextColumn).GetValue(ExDataGridTextColumn.NameProperty)).Equals("Free")))
                    {
                        if (TransactionId == 2 || TransactionId==12 ||TransactionId==23)
                        {
                            TransactionData trwpro = myGrid.Items[CurrentRowIndex] as TransactionData;
                            // The whole row object is passed along with its key fields, so the
                            // offer window can work on the row itself.
                            ShowOfferWindow(trwpro.CompanyCode, trwpro.ProductCode, trwpro.ProductName, trwpro.BatchCode, trwpro.Batch, trwpro,false);
                            return;
                        }
                    }
                }
            }
            //Stop typeing if number exceeds the max value
            if (RowMode != 4) //if Not View Mode
            {
                var ll = myGrid.Items[CurrentRowIndex];
                //Identify textbox
                String CName = (myGrid.CurrentColumn as ExDataGridTextColumn).GetValue(ExDataGridTextColumn.NameProperty).ToString();
                DataModel ds = DataProperty.CurrentProperty(CName);
                // The type is upper-cased, so a column typed "decimal" or "Decimal" takes the same
                // branch.
                string ss = (ds.ColumnType).ToUpper();
                // The editing TextBox is the child named "txtItem" inside the current cell; the
                // validators read its existing text along with the new text.
                var cont = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
                // Setting e.Handled to true drops the typed characters. Types not listed here,
                // such as "LOV", leave e.Handled as it is, so their input is not checked.
                switch (ss)
                {
                    case "MONTHYEAR":
                        // Month-year and date columns block any character that CommonUtil reports
                        // as invalid.
                        e.Handled = !CommonUtil.IsValidMonthYear(cont, e.Text, "MONTHYEAR");
                        break;
                    case "DATE":
                        e.Handled = !CommonUtil.IsValidDate(cont, e.Text);
                        break;
                    case "INT":
                    case "INTEGER":
                    case "NUMBER":
                    case "DECIMAL":
                    case "UNSIGDECIMAL":
                    case "UNSIGINT":
                        // For numeric types, a true result from CheckIsExceedMaxValue blocks the
                        // character. The check uses ds.MaxValue and ds.DecimalPlace.
                        e.Handled = CommonUtil.CheckIsExceedMaxValue(cont, ds.MaxValue, e.Text,ds.DecimalPlace);
                        break;
                    case "TEXT":
                    case "LOVWITHTEXT":
                        // For text columns the result is negated: the input is blocked when
                        // CheckIsExceedMaxLenght returns false. ds.MaxValue is passed as the
                        // limit.
                        e.Handled = !CommonUtil.CheckIsExceedMaxLenght(cont, ds.MaxValue, e.Text);
                        break;
                }
            }
        }
       
        /// <summary>
        /// Runs when batch entry completes. It closes the batch popup if it is still open,
        /// re-enables the grid and puts the editor back on the last selected cell.
        /// </summary>
        private void NewBatch_BatchFinished()
        {
            if (BatchWindow.IsOpen)
            {
                BatchWindow.IsOpen = false;
            }
            myGrid.IsEnabled = true;
            SetFocusEdit(CurrentSelectedCell);            
        }
        #region "Data Initialisation"
        /// <summary>
        /// Resets row state for auto mode. Unlike InitTrans, it does not rebind myGrid.ItemsSource,
        /// clear messages or touch the edit and delete buttons.
        /// </summary>
        private void AutoInitTrans()
        {
            CurrentRowIndex = 0;
            RowSerialNo = 1;            
            OldBillAmount = 0;
            AutoScreen = true;
            TranData = new ObservableCollection<TransactionData>();
            _BillInformation = new List<KeyValuePair>();
            TranData.Clear();
            CurrentKey = Key.A;
            HeaderDataList = new TransactionHeaderData(2);            
            // The grid always starts with one blank row numbered 1. RowSerialNo then becomes 2,
            // ready for the next row added.
            TranData.Add(new TransactionData(2) { Sno = RowSerialNo, RowSerial = RowSerialNo });
            RowSerialNo++;
            RowNavaigationActivated = false;
            RowOperationFinished = true;
            // Setting RowMode goes through its setter, which also calls EnableDisableControls.
            RowMode = 0; //Row Inserting mode... 1 - > Editing Mode.
        }
        private void InitTrans()
        {
            CurrentRowIndex = 0;
            RowSerialNo = 1;
            // AutoScreen is read before it is set to false below, so LabRateFrom is cleared only
            // when the previous init was not an auto one.
            if (!AutoScreen) LabRateFrom.Text = "";
            OldBillAmount = 0;
            AutoScreen = false;
            TranData = new ObservableCollection<TransactionData>();
            _BillInformation = new List<KeyValuePair>();
            TranData.Clear();
            CurrentKey = Key.A;
            HeaderDataList = new TransactionHeaderData(2);            
            TranData.Add(new TransactionData(2) { Sno = RowSerialNo, RowSerial = RowSerialNo });
            HideMessage();
            HideToolTipMesssage();
            myGrid.ItemsSource = TranData;
            RowSerialNo++;
            RowNavaigationActivated = false;
            RowOperationFinished = true;
            RowMode = 0; //Row Inserting mode... 1 - > Editing Mode.

            // TransactionId 19 also resets its repack value when the screen is cleared.
            if (TransactionId == 19)
            {
                SetrepackValue(null);
            }
            btnEditRow.Visibility = System.Windows.Visibility.Hidden;
            btnDeleteRow.Visibility = System.Windows.Visibility.Hidden;
        }
        #endregion

        #region "Property"

        public TransactionHeaderData HeaderData
        {
            get
            {
                return this.HeaderDataList;
            }
            set
            {

                this.HeaderDataList = value;
                NotifyPropertyChanged("HeaderDataList");
            }
        }
        /// <summary>
        /// A new collection is built on every read, so changes to it do not reach BillInformation.
        /// Values that are not TransactionHeaderData are added as null entries.
        /// </summary>
        public ObservableCollection<TransactionHeaderData> BillInfo
        {
            get
            {
                ObservableCollection<TransactionHeaderData> olist = new ObservableCollection<TransactionHeaderData>();
                foreach (KeyValuePair KP in this.BillInformation)
                {
                    olist.Add(KP.Value as TransactionHeaderData);
                }                
                return olist;
            }            
        }

        public List<KeyValuePair> BillInformation
        {
            get
            {
                return this._BillInformation;
            }
            // The list being replaced is emptied first, so any other code holding that list sees
            // it cleared.
            set
            {
                this._BillInformation.Clear();
                this._BillInformation = value;
                NotifyPropertyChanged("BillInformation");
            }
        }
        public ObservableCollection<TransactionData> TransDetailData
        {
            get
            {
                return TranData;
            }
            // The incoming rows are copied into the existing TranData instance. The collection the
            // grid is bound to stays the same and receives add notifications, with no rebinding
            // needed.
            set
            {
                this.TranData.Clear();
                foreach (TransactionData trw in value)
                {
                    this.TranData.Add(trw);
                }
                NotifyPropertyChanged("TranData");

            }
        }

        #endregion


        #region "Loaded Events"

        /// <summary>
        /// Outside OperationMode 4, once a row operation has finished or row navigation is on, a
        /// click puts focus back into the current cell. The column comes from the current column,
        /// else from the selected cell, else column 0.
        /// </summary>
        private void myGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (OperationMode != 4) //View Mode
            {
                if (RowOperationFinished || RowNavaigationActivated)
                {
                    if (myGrid.CurrentColumn != null || CurrentSelectedCell != null)
                    {
                        DataGridCell cell = DataGridUtil.GetCell(myGrid, CurrentRowIndex, myGrid.CurrentColumn != null ? myGrid.CurrentColumn.DisplayIndex : CurrentSelectedCell != null ? CurrentSelectedCell.Column.DisplayIndex : 0);
                        if (cell != null)
                        {
                            // The editing TextBox is preferred; a read-only cell falls back to its
                            // first TextBlock.
                            TextBox cont = CommonUtil.FindChild<TextBox>(cell, "txtItem");
                            if (cont != null)
                            {
                                cont.Focus();
                            }
                            else
                            {
                                TextBlock txtblock = CommonUtil.FindChild<TextBlock>(cell, "");
                                if (txtblock != null)
                                {                                    
                                    txtblock.Focus();
                                }
                            }
                        }
                    }
                }
            }
            // The event is marked handled in every case, so the click does not carry on routing.
            e.Handled = true;
        }

        private void Items_CurrentChanged(object sender, EventArgs e)
        {
            
            // Keeps CurrentRowIndex in line with the items view's current position, which the key
            // and click handlers use to find the row.
            CurrentRowIndex = myGrid.Items.CurrentPosition;
        }
        int RowMode
        {
            get
            {
                return _RowMode;
            }
            // Every assignment, even of the same value, calls EnableDisableControls to re-apply
            // control states for the mode.
            set
            {
                _RowMode = value;
                EnableDisableControls(value);
            }
        }
        private void myGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {            
            DataGridCell cell=null;
            // With several cells added, only the last one drives the current column, row and
            // focus.
            if (e.AddedCells.Count > 0)
            {
                cell = DataGridUtil.GetCell(e.AddedCells.Last());                
            }            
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
            // Field tips are refreshed outside OperationMode 4, even when no cell could be
            // resolved.
            if (OperationMode != 4) //View Mode
            {
                ShowTipsForField();
            }
        }

        private void myGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            string sref_No = "";
            DataGridRow row = e.Row;
            TransactionData tr = row.Item as TransactionData;

            // With ShowTooltip set to "Y", rows that hold a product show their product code and
            // batch id on hover.
            if (ShowTooltip == "Y")
            {
                if (tr.ProductCode > 0)
                {
                    e.Row.ToolTip = "Code: " + tr.ProductCode + " Batch ID: " + tr.BatchCode.ToString();
                }
            }

            if (!string.IsNullOrEmpty(tr.RefNo))
            {
                // The suffix is the last two characters, but only when RefNo is longer than two;
                // for example "SO12DC" gives "DC", while "DC" alone gives "".
                sref_No = tr.RefNo.Length > 2 ? tr.RefNo.Substring(tr.RefNo.Length - 2) : "";
            }

            if (tr != null)
            {
                // This colour can be overwritten by the chain below, which is checked whatever
                // happened here. A DC item whose RefNo ends in "DC" keeps RowBackGround unless a
                // later branch matches.
                if (tr.IsDcItem == 1 && sref_No == "DC" || tr.Removable == 0)
                {
                    e.Row.Background = this.FindResource("RowBackGround") as Brush;
                }
            }
            // Precedence runs from the top: items whose RefNo ends in "RP", or a RefNo of exactly
            // "RPFS", then indicator level 1, and only then the transaction-specific rules.
            if (tr.IsDcItem == 1 && sref_No == "RP")
            {
                e.Row.Background = this.FindResource("RowBG") as Brush;
            }
            else if (tr.RefNo == "RPFS")
            {
                e.Row.Background = this.FindResource("RowBG") as Brush;
            }
            else if (tr.ShowColorIndicatorLevel == 1)
            {
                e.Row.Background = this.FindResource("Indicator1") as Brush;
            }
            
            else
            {               
                if (TransactionId == 2 || TransactionId == 23||TransactionId ==26||TransactionId==12)
                {
                    // Stock highlighting needs both stock strings present, a header that is not
                    // offline, and a product that is not type 3.
                    if (!string.IsNullOrEmpty(tr.StkQty) && !string.IsNullOrEmpty(tr.StkFreeQty) && HeaderData.Offline != "Y" && tr.Producttype != 3)
                    {

                        // The row is flagged when available stock is below the typed quantity or
                        // free quantity. For example, StkQty "5" with Qty "8" is flagged.
                        // Qty and Free are read with ConvertToDecimal, so an empty value does not throw.
                        if (decimal.Parse(tr.StkQty) < CommonUtil.ConvertToDecimal(tr.Qty) ||
                            decimal.Parse(tr.StkFreeQty) < CommonUtil.ConvertToDecimal(tr.Free))
                        {
                            e.Row.Background = this.FindResource("Stkdiff") as Brush;
                        }
                    }

                }
                else if (TransactionId == 3)
                {
                    // Same stock check as above, but without the offline condition.
                    if (!string.IsNullOrEmpty(tr.StkQty) && !string.IsNullOrEmpty(tr.StkFreeQty) && tr.Producttype != 3)
                    {
                        if (decimal.Parse(tr.StkQty) < CommonUtil.ConvertToDecimal(tr.Qty) || decimal.Parse(tr.StkFreeQty) < CommonUtil.ConvertToDecimal(tr.Free))
                        {
                            e.Row.Background = this.FindResource("Stkdiff") as Brush;
                        }
                    }
                }
                else if (TransactionId == 24)
                {
                    // Here the highlight marks rows with no reason code, shown only in
                    // OperationMode 4.
                    if (tr.ReasonCode == 0 && OperationMode == 4)
                    {
                        e.Row.Background = this.FindResource("Stkdiff") as Brush;
                    }
                }
                else if (TransactionId == 7 || TransactionId == 18 || TransactionId == 9||TransactionId==29||TransactionId==30)
                {
                    // Checks run in order, so a scheme discount (LavenderBlush) overrides the pink
                    // DPCO cash-discount colour. For TransactionIds 9, 29 and 30 a stock shortfall
                    // below can override both.
                    if ((tr.allowDpcoDisc == 1 && CommonUtil.ConvertToDecimal(HeaderData.DPCODiscountPerc) > 0) && tr.CashDiscAmt > 0)
                    {
                        e.Row.Background = Brushes.LightPink;
                    }
                    if (tr.SchDiscount > 0)
                    {
                        e.Row.Background = Brushes.LavenderBlush;
                    }
                    if (TransactionId == 9 || TransactionId==29 || TransactionId==30)
                    {
                        if (!string.IsNullOrEmpty(tr.StkQty) && !string.IsNullOrEmpty(tr.StkFreeQty) && HeaderData.Offline != "Y" && tr.Producttype != 3)
                        {
                            // The reason code is looked up in the options table for every row
                            // loaded, with "Y" passed to GetValue alongside the query. Only
                            // reasons whose IsStockAffect is "Y", on non-bulk items, are checked
                            // for a stock shortfall.
                            String SS = (new DatabaseUtil().GetValue("Select IsStockAffect from options where optid=" + tr.ReasonCode + " and optname='SalRtnType'", "Y", false)).ToString();
                            if(SS.Equals("Y") && tr.BulkItemCode==0)
                            {
                            if (decimal.Parse(tr.StkQty) < CommonUtil.ConvertToDecimal(tr.Qty) ||
                                decimal.Parse(tr.StkFreeQty) < CommonUtil.ConvertToDecimal(tr.Free))
                            {
                                e.Row.Background = this.FindResource("Stkdiff") as Brush;
                            }
                           }
                        }
                    }
                }
            }    
            //highlight if stock quantity is less than the qnty typed


            try
            {
                // The popups are tied to the first row (RowSerial 1) so they open once per load
                // rather than once per row. The empty catch lets row loading go on even if a popup
                // or summary call throws.
                if (OperationMode == 4 && tr.RowSerial == 1 && GlobalVariables.GetConfiguration("ShowTransPopupViewmode").Equals("1"))
                {
                     showtranspopup();
                }
                if (OperationMode == 4 || OperationMode == 6 || OperationMode == 7)
                {
                    if (tr.RowSerial == 1 && tr.ProductCode > 0)
                    {
                        Showmargin();
                    }
                }
                if (TransactionId == 19)
                {
                    // For TransactionId 19 the repack summary is refreshed as each row loads.
                    Showrepackvalue();
                }
            }
            catch { }
        }

        private void myGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is restored only after GridLoaded is set, and only in OperationMode 1 or 2
            // when a cell had already been selected.
            if (!GridLoaded) return;
                if (OperationMode == 1 || OperationMode == 2)
                {
                    if (CurrentSelectedCell != null)
                    {                       
                        SetFocusEdit(CurrentSelectedCell);
                    }
                }
        }
        /// <summary>
        /// Ignores its arguments and always returns true.
        /// </summary>
        bool GridKeyDown(object sender, KeyEventArgs e)
        {
            return true;
        }
        #endregion

        private void ParentwindowIsEnable(Boolean IsEnable,Window ChildWindow)
        {
            // Nothing happens when no parent window is set. Enabling just focuses the parent,
            // while disabling makes the child window owned by it, so WPF keeps the child above its
            // owner.
            if (Parentwindow != null)
            {
                if (IsEnable)
                {
                    Parentwindow.Focus();
                }
                else
                {
                    ChildWindow.Owner = Parentwindow;
                }
            }
        }
    }
}
