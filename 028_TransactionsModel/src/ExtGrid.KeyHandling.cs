/*
 * Handles keyboard input and transaction-type setup for the ExtGrid entry grid. Setting
 * TransactionId or MultiCompTransactionId through its property stores the value and, when it is
 * positive, calls loadData, preferring the multi-company id when that is positive. TransactionId
 * then shows or enables hint labels based on configuration flags and AutoScreen.
 * myGrid_PreviewKeyDown sees keys before the grid and its cell editors do. It reads the current
 * column's NameProperty, RowMode, OperationMode and TransactionId to open dialogs, read the
 * weighing scale, route navigation, or filter typed characters by the column type held in
 * DataProperty. Enter, Return and Left go through ValidateAndMoveNext, which validates the current
 * cell and then moves to the next column or row, repeating past columns that can be skipped.
 */
using LOVFiltering;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using TextBoxWatermarked;
using GarreDor.Common;


namespace TransactionsModel {
    /// <summary>
    /// ExtGrid
    /// </summary>
    public partial class ExtGrid : System.Windows.Controls.UserControl {
        
        /// <summary>
        /// The load happens only when the value is written through this setter, and only for values
        /// above zero. Zero or a negative id is stored without loading anything, and a SetValue
        /// call made elsewhere does not reach loadData.
        /// </summary>
        public int MultiCompTransactionId {
            get {
                return (int)GetValue(MultiCompanyTranIdProperty);
            }
            set {
                SetValue(MultiCompanyTranIdProperty, value);
                if (value > 0) {
                    loadData(value);
                }
            }
        }
        
        /// <summary>
        /// The value is stored before any check runs, so the TransactionId reads further down
        /// already return the new value. Data is loaded with MultiCompTransactionId when that is
        /// positive, so a multi-company id set earlier takes precedence over this one.
        /// </summary>
        public int TransactionId {
            get {
                return (int)GetValue(TranIdProperty);
            }
            set {
                SetValue(TranIdProperty, value);
                if (value > 0) {
                    if (MultiCompTransactionId > 0) {
                        loadData(MultiCompTransactionId);
                    } else {
                        loadData(value);
                    }
                }
                // Values 1 and 7 configure the stock labels only when AutoScreen is false. With
                // AutoScreen true, control falls through the later checks, which match neither
                // value, so no label changes.
                if (value == 1 || value == 7) {
                    if (!AutoScreen) {
                        LabCtrlN.Visibility = Visibility.Visible;
                        LabCtrlM.Visibility = Visibility.Visible;
                        // The two labels are shown for both values, but each is enabled only when
                        // its configuration flag is exactly "1".
                        LabCtrlN.IsEnabled = GlobalVariables.GetConfiguration("AddTempStock").Equals("1");
                        LabCtrlM.IsEnabled = GlobalVariables.GetConfiguration("StockUpdation").Equals("1");
                        // For value 7, visibility follows the flags set at the lines above. For
                        // example, with AddTempStock "1" and StockUpdation "0", LabCtrlN stays
                        // visible and LabCtrlM is collapsed and disabled, while value 1 would
                        // leave LabCtrlM visible but disabled.
                        if (value == 7) {
                            LabCtrlN.Visibility = GlobalVariables.GetConfiguration("AddTempStock").Equals("1") ? Visibility.Visible : Visibility.Collapsed;
                            LabCtrlM.Visibility = GlobalVariables.GetConfiguration("StockUpdation").Equals("1") ? Visibility.Visible : Visibility.Collapsed;
                        }
                        // The weighing-scale hint is only ever turned on here, never hidden, so it
                        // keeps whatever visibility it already had when the flag is off.
                        if (GlobalVariables.GetConfiguration("AllowWeighingscales").Equals("1")) {
                            if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18) {
                                lblWeighingscales.Visibility = Visibility.Visible;
                            }
                        }
                        if (TransactionId == 7) {
                            LabCustomerWanter.Visibility = Visibility.Visible;
                        }
                        LblF4.Visibility = Visibility.Visible;
                        LblF4.Text = "F4 = Wanted Qty";
                        // The early return ends the setter after the value 1 or 7 label setup, so
                        // the branches for 18 and 2 are not evaluated.
                        return;
                    }
                }
                // Value 18 shows the customer hint and the F4 text but does not touch the stock
                // labels.
                if (value == 18 && !AutoScreen) {
                    LabCustomerWanter.Visibility = Visibility.Visible;
                    LblF4.Visibility = Visibility.Visible;
                    LblF4.Text = "F4 = Wanted Qty";
                    return;
                }
                // Value 2 only makes LblF4 visible and leaves its text as it was; the "Wanted Qty"
                // text is set only for 1, 7 and 18.
                if (value == 2) {
                    LblF4.Visibility = Visibility.Visible;
                }
            }
        }
        
        /// <summary>
        /// As a tunnelling Preview handler, this runs before the focused cell editor receives the
        /// key. Setting e.Handled to true stops the key from reaching the editor or the grid, and
        /// leaving it false lets normal processing go on. Most branches return as soon as they act,
        /// so the order of the checks decides which action wins for a key.
        /// </summary>
        private void myGrid_PreviewKeyDown(object sender, KeyEventArgs e) {
            // Ctrl+Q needs Control with no other modifier, because of the equality test, and a
            // visible search box. It clears the box and focuses it with its text selected.
            if (Keyboard.IsKeyDown(Key.Q) && Keyboard.Modifiers == ModifierKeys.Control && txtSearch.Visibility == Visibility.Visible) {
                txtSearch.Text = "";
                txtSearch.SelectAll = true;
                txtSearch.Focus();
                e.Handled = true;
                return;
            }
            // Ctrl+G works the same way for the go-to box, with the same exact-modifier rule.
            if (Keyboard.IsKeyDown(Key.G) && Keyboard.Modifiers == ModifierKeys.Control && txtgoto.Visibility == Visibility.Visible) {
                txtgoto.Text = "";
                txtgoto.SelectAll = true;
                txtgoto.Focus();
                e.Handled = true;
                return;
            }
            // F2 is swallowed in RowMode 4 or 6, so none of the F2 actions further down run in
            // those modes.
            if (e.Key == Key.F2) {
                if (RowMode == 4 || RowMode == 6) {
                    e.Handled = true;
                    return;
                }
            }
            
            // Escape is acted on only when it comes from a TextBox or a DataGridCell. From any
            // other source it passes through unhandled, because the else-if chain skips every
            // other branch for this key.
            if (e.Key == Key.Escape) {
                if (e.OriginalSource is TextBox || e.OriginalSource is System.Windows.Controls.DataGridCell) {
                    // In a column other than ProductName or AccountName, outside RowMode 2 and 4,
                    // Escape resets the whole current row and empties the cell editor. If no
                    // txtItem editor is found, e.Handled is already true and execution continues
                    // to the fallback below, which can overwrite it.
                    if (!myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("ProductName") && !myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("AccountName") && RowMode != 2 && RowMode != 4) {
                        e.Handled = true;
                        TransactionData row = myGrid.Items[CurrentRowIndex] as TransactionData;
                        ResetCurrentRow(row);
                        TextBox txtItem = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
                        if (txtItem != null) {
                            txtItem.Text = "";
                            txtItem.SelectAll();
                            txtItem.Focus();
                            return;
                        }
                    }
                    // In the name columns, the first Escape only clears the typed text. A second
                    // Escape on an empty box is passed on unhandled in OperationMode 4, 6 or 7. In
                    // other modes it is swallowed, except when the grid holds a single row with
                    // ProductCode 0, where it is passed on. For example, with only a blank row
                    // showing, Escape goes on to the parent.
                    if (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("ProductName") || myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("AccountName")) {
                        if (RowMode != 2 && RowMode != 4) {
                            TextBox txtItem = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
                            if (txtItem == null) {
                                return;
                            }
                            if (txtItem.Text != "") {
                                txtItem.Text = "";
                                txtItem.SelectAll();
                                txtItem.Focus();
                                e.Handled = true;
                                return;
                            }
                            if (OperationMode == 4 || OperationMode == 6 || OperationMode == 7) {
                                return;
                            }
                            if (RowMode != 2) {
                                e.Handled = !(TranData.Count == 1 && TranData[0].ProductCode == 0);
                                return;
                            }
                            e.Handled = true;
                            return;
                        }
                    }
                    // This fallback covers RowMode 2 and 4 and non-name columns whose editor was
                    // missing, using the same single-empty-row rule to decide whether Escape
                    // passes on.
                    if (OperationMode != 4 && OperationMode != 6 && OperationMode != 7) {
                        if (RowMode != 2) {
                            e.Handled = !(TranData.Count == 1 && TranData[0].ProductCode == 0);
                            return;
                        }
                        e.Handled = true;
                    }
                }
            } else if (e.Key == Key.F4) {
                // F4 on Qty for transaction 2 edits the due quantity. In OperationMode 4, a row
                // whose DueQty converts to zero is left alone.
                if (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Qty") && TransactionId == 2) {
                    TransactionData row = myGrid.Items[CurrentRowIndex] as TransactionData;
                    if (OperationMode == 4 && CommonUtil.ConvertToDecimal(row.DueQty) == 0) {
                        return;
                    }
                    // The uncommitted editor text is copied into row.Qty first, so the dialog's
                    // suggested value is current. For example, typed Qty "10" with Free "2"
                    // suggests "12".
                    TextBox txtItem = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
                    if (txtItem != null) {
                        row.Qty = txtItem.Text;
                    }
                    InputBox inputBox = new InputBox("Due quantity", row.DueQty, (CommonUtil.ConvertToDecimal(row.Qty) + CommonUtil.ConvertToDecimal(row.Free)).ToString());
                    bool accepted = inputBox.ShowDialog().Value;
                    if (accepted) {
                        row.DueQty = inputBox.StrRtn;
                    }
                    // In OperationMode 4, an accepted due quantity is written at once through
                    // SaveDueQty. In other modes it stays on the row for a later save.
                    if (OperationMode == 4) {
                        if (accepted) {
                            SaveData saveData = new SaveData(OperationMode);
                            saveData.SaveDueQty(row, HeaderData);
                        }
                    }
                    return;
                }
                // F4 in ProductName, Qty or Batch for transactions 1, 7 and 18 opens the
                // wanted-quantity dialog, in its mode 1, while the parent window is disabled.
                // e.Handled is not set here, so the key continues to the cell afterwards.
                if (OperationMode != 4 && (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("ProductName") || myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Qty") || myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Batch")) && (TransactionId == 1 || TransactionId == 7 || TransactionId == 18)) {
                    TransactionData row = myGrid.Items[CurrentRowIndex] as TransactionData;
                    WantedQty wantedQty = new WantedQty("Wanted Qty ", row, HeaderData, 1, "", TransactionId);
                    ParentwindowIsEnable(false, wantedQty);
                    wantedQty.ShowDialog();
                    wantedQty = null;
                    ParentwindowIsEnable(true, wantedQty);
                }
            } else {
                // F3 opens the same dialog in mode 2 as a customer required quantity, only for
                // transactions 7 and 18. In OperationMode 4 the key falls through to the other F3
                // check further down.
                if (e.Key == Key.F3 && OperationMode != 4) {
                    if (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("ProductName") || myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Qty") || myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Batch")) {
                        if (TransactionId == 7 || TransactionId == 18) {
                            TransactionData row = myGrid.Items[CurrentRowIndex] as TransactionData;
                            WantedQty requiredQty = new WantedQty("Customer Required Qty ", row, HeaderData, 2, "", TransactionId);
                            ParentwindowIsEnable(false, requiredQty);
                            requiredQty.ShowDialog();
                            requiredQty = null;
                            ParentwindowIsEnable(true, requiredQty);
                            return;
                        }
                    }
                }
                
                // F7 in Qty or Free for transaction 7, in RowMode 0, 1 or 2, applies the
                // SRateFormula setting. "0" shows a permission alert. "100" opens the formula
                // dialog and copies both the rate and its type. Any other value is converted to an
                // integer formula number and evaluated without a dialog, which updates only the
                // rate. A returned rate of zero or less leaves the row unchanged.
                if (e.Key == Key.F7) {
                    if (RowMode == 1 || RowMode == 0 || RowMode == 2) {
                        if (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Qty") || myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Free")) {
                            if (TransactionId == 7) {
                                if (!GlobalVariables.GetConfiguration("SRateFormula").Equals("0")) {
                                    TransactionData row = myGrid.Items[CurrentRowIndex] as TransactionData;
                                    FrmSRateformula rateFormula = new FrmSRateformula(row);
                                    if (GlobalVariables.GetConfiguration("SRateFormula").Equals("100")) {
                                        rateFormula.ShowDialog();
                                        if (rateFormula.RtnRate > 0) {
                                            row.Rate = rateFormula.RtnRate;
                                            row.RateType = rateFormula.StrRateType;
                                        }
                                        return;
                                    }
                                    rateFormula.GetFormulaRate(CommonUtil.ConvertToInt(GlobalVariables.GetConfiguration("SRateFormula")));
                                    if (rateFormula.RtnRate > 0) {
                                        row.Rate = rateFormula.RtnRate;
                                    }
                                    return;
                                }
                                AppMessages.DisplayAlertMessage("Permission Denied");
                                return;
                            }
                        }
                    }
                }
                
                // F6 reads the weighing scale only for rows flagged Weighingscales. A reading that
                // converts to zero is ignored.
                if (e.Key == Key.F6 && GlobalVariables.GetConfiguration("AllowWeighingscales").Equals("1")) {
                    if (RowMode == 1 || RowMode == 0 || RowMode == 2) {
                        if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18) {
                            TransactionData row = myGrid.Items[CurrentRowIndex] as TransactionData;
                            if (!row.Weighingscales) {
                                return;
                            }
                            string weight = Weighingscales(true);
                            if (CommonUtil.ConvertToDecimal(weight) == 0) {
                                return;
                            }
                            // The row's Qty is always replaced. The visible editor is refreshed
                            // only when the cursor sits on Qty, because only then does it hold the
                            // stale typed text.
                            row.Qty = weight;
                            if (!myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Qty")) {
                                return;
                            }
                            TextBox txtItem = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
                            if (txtItem == null) {
                                return;
                            }
                            txtItem.Text = row.Qty;
                            txtItem.SelectAll();
                            return;
                        }
                    }
                }
                
                // F2 on Qty for transactions 1, 7 and 18 opens the batch list, but only when
                // AllowChageBatchinAuto is "1"; otherwise it shows a permission alert. The current
                // column is switched to Batch for the CallLov call and restored afterwards, so the
                // selection lands in the Batch cell while the cursor ends back on Qty.
                if (e.Key == Key.F2) {
                    if (RowMode == 1 || RowMode == 0 || RowMode == 2) {
                        if (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Qty")) {
                            if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18) {
                                if (GlobalVariables.GetConfiguration("AllowChageBatchinAuto").Equals("1")) {
                                    System.Windows.Controls.DataGridColumn previousColumn = myGrid.CurrentColumn;
                                    myGrid.CurrentColumn = myGrid.Columns[DataProperty.CurrentProperty("Batch").ColumnPosition];
                                    // The list type starts as "stockonlybatch" when zero-stock
                                    // batches are hidden by configuration and ShowZeroStockBatch
                                    // is false; otherwise it is null. Transaction 18 uses
                                    // "Allstockonlybatch" under the same conditions.
                                    string lovType = (TransactionId == 1 || TransactionId == 7 || TransactionId == 8 || TransactionId == 11) && (GlobalVariables.GetConfiguration("DontShowZeroStockBatch").Equals("1") && !ShowZeroStockBatch) ? "stockonlybatch" : null;
                                    if (TransactionId == 18 && GlobalVariables.GetConfiguration("DontShowZeroStockBatch").Equals("1") && !ShowZeroStockBatch) {
                                        lovType = "Allstockonlybatch";
                                    }
                                    if (TransactionId == 36 && GlobalVariables.GetConfiguration("SampIssShowStocKBatch").Equals("1")) {
                                        lovType = "stockonlybatch";
                                    }
                                    TransactionData row = myGrid.Items[CurrentRowIndex] as TransactionData;
                                    Dictionary<string, string> lovParameters = new Dictionary<string, string>();
                                    lovParameters.Add("<<PRODUCTCODE>>", row.ProductCode.ToString());
                                    // For transactions 7 and 8 with SalesbasedOn 2 and godown
                                    // billing by batch, the list is limited to the godowns in
                                    // MFRCode. The regex admits only comma-separated integer lists
                                    // such as "3, 5" into the filter text; anything else leaves
                                    // the godown filter out. Here the list type depends only on
                                    // DontShowZeroStockBatch, ignoring ShowZeroStockBatch.
                                    if (TransactionId == 7 || TransactionId == 8) {
                                        if (HeaderData.SalesbasedOn != 0 && HeaderData.MFRCode != "" && HeaderData.MFRCode != "0" && HeaderData.SalesbasedOn == 2 && GlobalVariables.GetConfiguration("GodownBasedOnBilling").Equals("Batch")
                                            && System.Text.RegularExpressions.Regex.IsMatch(HeaderData.MFRCode.ToString(), @"^\s*\d+(\s*,\s*\d+)*\s*$")) {
                                            lovParameters.Add("<<GODOWNID>>", " and  Bat_GodownId in  (" + HeaderData.MFRCode.ToString() + ")");
                                            if (GlobalVariables.GetConfiguration("DontShowZeroStockBatch").Equals("1")) {
                                                lovType = "GODOWNSTOCKONLYBATCH";
                                            } else {
                                                lovType = "GODOWNBATCH";
                                            }
                                        }
                                    }
                                    // BlnAutoBatch becomes true after the first successful
                                    // selection and is never set back to false here.
                                    bool batchSelected = CallLov("", lovParameters, lovType, "Batch");
                                    if (!BlnAutoBatch) {
                                        BlnAutoBatch = batchSelected;
                                    }
                                    myGrid.CurrentColumn = previousColumn;
                                    ShowTipsForField();
                                    TextBox txtItem = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
                                    if (txtItem == null) {
                                        return;
                                    }
                                    txtItem.SelectAll();
                                    txtItem.Focus();
                                    e.Handled = true;
                                    return;
                                }
                                AppMessages.DisplayAlertMessage("Permission Denied");
                                return;
                            }
                        }
                    }
                }
                
                // This F2 branch is reached only by transactions 2, 23 and 12, which the batch
                // branch above does not cover. It opens the offer window for the row's product and
                // batch.
                if (e.Key == Key.F2) {
                    if (RowMode == 1 || RowMode == 0 || RowMode == 2) {
                        if (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Qty")) {
                            if (TransactionId == 2 || TransactionId == 23 || TransactionId == 12) {
                                TransactionData row = myGrid.Items[CurrentRowIndex] as TransactionData;
                                ShowOfferWindow(row.CompanyCode, row.ProductCode, row.ProductName, row.BatchCode, row.Batch, row, false);
                                return;
                            }
                        }
                    }
                }
                
                // F3 on ProductName for transactions 9 and 29 opens bill adjustment. It is refused
                // silently when the transaction year is marked complete or when Transactionsfreeze
                // returns false. The key is always swallowed.
                if (e.Key == Key.F3) {
                    if (TransactionId == 9 || TransactionId == 29) {
                        if (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("ProductName")) {
                            bool canAdjust = true;
                            if (CommonUtil.IsYearEndComplated(GlobalVariables.TranYear, false, false)) {
                                canAdjust = false;
                            }
                            if (!CommonUtil.Transactionsfreeze(1, 0, false)) {
                                canAdjust = false;
                            }
                            if (canAdjust) {
                                SRAdjustBill adjustBill = new SRAdjustBill(HeaderData.Code, HeaderData);
                                adjustBill.ShowDialog();
                                // Only a non-empty result table is converted into grid rows
                                // through SalesToSR.
                                if (adjustBill.Rtndata != null && adjustBill.Rtndata.Rows.Count > 0) {
                                    SalesToSR(adjustBill.Rtndata);
                                }
                            }
                            e.Handled = true;
                            return;
                        }
                    }
                }
                
                // Enter, Return and Left drive validation and movement except in RowMode 4, 6 and
                // 7. Left in ProductName is swallowed, so the cursor cannot leave the first entry
                // column leftwards.
                if (e.Key == Key.Enter || e.Key == Key.Return || e.Key == Key.Left) {
                    if (RowMode != 4 && RowMode != 6 && RowMode != 7) {
                        if (e.Key == Key.Left && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("ProductName")) {
                            e.Handled = true;
                            return;
                        }
                        e.Handled = true;
                        ValidateAndMoveNext(myGrid.CurrentColumn, e.Key);
                        // The column test runs after the move, so this fires when Left has just
                        // landed on Qty in transaction 1. The row is recalculated from the editor
                        // text and the totals are refreshed. Any exception thrown here is
                        // discarded, and the key stays handled.
                        try {
                            if (e.Key == Key.Left && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Qty") && TransactionId == 1) {
                                TextBox txtItem = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
                                if (txtItem != null) {
                                    SaveData saveData = new SaveData(OperationMode);
                                    saveData = new SaveData(RowMode);
                                    TransactionData row = myGrid.Items[CurrentRowIndex] as TransactionData;
                                    row.Qty = txtItem.Text.ToString();
                                    new Calculations(row, TransactionId, false);
                                    saveData.CalculateTotal(TransactionId, HeaderData, TranData, false, false, false);
                                }
                            }
                        } catch {
                        }
                        return;
                    }
                }
                
                // Right in Batch for transactions 2 and 23, while the row is still being entered,
                // only moves the caret to the end of the text instead of changing column. The key
                // is left unhandled so the text box still receives it.
                if (e.Key == Key.Right && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Batch")) {
                    if (TransactionId == 2 || TransactionId == 23) {
                        if (!RowOperationFinished && !RowNavaigationActivated) {
                            TextBox txtItem = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
                            if (txtItem == null) {
                                return;
                            }
                            txtItem.Select(txtItem.Text.Length, 0);
                            txtItem.Focus();
                            return;
                        }
                    }
                }
                
                // Left reaches this branch only in RowMode 4, because the Enter/Left branch above
                // excludes that mode. All these keys are swallowed and passed to
                // MoveCursorPosition.
                if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.End || e.Key == Key.Right || (e.Key == Key.Left && RowMode == 4)) {
                    e.Handled = true;
                    MoveCursorPosition(e.Key);
                    return;
                }
                
                // F5 counts only while BlnValidatef5 is false; F8 always counts. Both go to
                // DoEditDelete only when row navigation is allowed; otherwise they fall through to
                // the checks below.
                if ((e.Key == Key.F5 && !BlnValidatef5) || e.Key == Key.F8) {
                    if (AllowRowNavigation) {
                        DoEditDelete(e.Key, false);
                        return;
                    }
                }
                
                // These Control and Alt shortcuts return unhandled so the parent can act on them,
                // and they are not treated as cell input below. The bitwise test still matches
                // when other modifiers are held too.
                if ((Keyboard.IsKeyDown(Key.N) || Keyboard.IsKeyDown(Key.M) || Keyboard.IsKeyDown(Key.W) || Keyboard.IsKeyDown(Key.O)) && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                    return;
                }
                if (Keyboard.IsKeyDown(Key.B) && (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt) {
                    return;
                }
                
                // Back and Delete are swallowed on read-only rows in non-editable columns, in
                // OperationMode 4, 6 and 7, and during row navigation unless BlnValidatef5 is set.
                // CurrentColumnKeypress is set only after the read-only check passes.
                if (e.Key == Key.Back || e.Key == Key.Delete) {
                    TransactionData row = myGrid.Items[CurrentRowIndex] as TransactionData;
                    if (row.IsReadOnly && NonEditableColumn.Contains(myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString())) {
                        e.Handled = true;
                        return;
                    }
                    CurrentColumnKeypress = true;
                    if (OperationMode == 4 || OperationMode == 6 || OperationMode == 7) {
                        e.Handled = true;
                        return;
                    }
                    if (RowNavaigationActivated && !BlnValidatef5) {
                        e.Handled = true;
                    }
                } else if (e.Key == Key.F1) {
                    TransactionData row = myGrid.Items[CurrentRowIndex] as TransactionData;
                    if (row.ProductCode > 0 && ProductSearch != null) {
                        e.Handled = true;
                        OnProductSearch(row.ProductCode.ToString());
                    }
                } else {
                    // With Alt held, WPF reports Key.System and puts the real key in SystemKey, so
                    // the function-key range test uses whichever is set. In OperationMode 4, 6 and
                    // 7 during row navigation, F1 to F12 pass through unhandled. Any other key
                    // during navigation is swallowed.
                    if (OperationMode == 4 || OperationMode == 6 || OperationMode == 7) {
                        if (RowNavaigationActivated) {
                            Key pressedKey = e.SystemKey == Key.None ? e.Key : e.SystemKey;
                            if (pressedKey >= Key.F1 && pressedKey <= Key.F12) {
                                return;
                            }
                        }
                    }
                    if (RowNavaigationActivated) {
                        e.Handled = true;
                        return;
                    }
                    TextBox txtItem = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
                    if (txtItem != null) {
                        TransactionData row = myGrid.Items[CurrentRowIndex] as TransactionData;
                        if (row.IsReadOnly && NonEditableColumn.Contains(myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString())) {
                            e.Handled = true;
                            return;
                        }
                        CurrentColumnKeypress = true;
                        // The column type from DataProperty, compared in upper case, selects the
                        // character check; setting Handled to true rejects the key. Columns of any
                        // other type accept every key.
                        string columnType = DataProperty.CurrentProperty(myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnType;
                        if (columnType.ToUpper().Equals("INT")) {
                            e.Handled = !CommonUtil.CheckIsInteger(e);
                        } else if (columnType.ToUpper().Equals("UNSIGINT")) {
                            e.Handled = !CommonUtil.CheckIsInteger(txtItem, e, true);
                        } else if (columnType.ToUpper().Equals("DECIMAL")) {
                            e.Handled = !CommonUtil.CheckIsNumber(txtItem, e);
                        } else if (columnType.ToUpper().Equals("UNSIGDECIMAL")) {
                            e.Handled = !CommonUtil.CheckIsNumber(txtItem, e, true);
                        } else if (columnType.ToUpper().Equals("MONTHYEAR")) {
                            e.Handled = !CommonUtil.CheckIsDate(e);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Stores the key in CurrentKey and validates the cell. After a successful validation it
        /// moves either to another row, for Up, Down or End with BlnValidatef5 set, or to the
        /// neighbouring column.
        /// </summary>
        private void ValidateAndMoveNext(System.Windows.Controls.DataGridColumn col, Key e) {
            CurrentKey = e;
            bool moveToNextRow = false;
            // A row move is planned only for Up, Down or End while BlnValidatef5 is set. In
            // RowMode 0 or 1 a row that has a product returns before any validation, and so does a
            // pending product change.
            if ((e == Key.Up || e == Key.Down || e == Key.End) && BlnValidatef5) {
                TransactionData row = myGrid.Items[CurrentRowIndex] as TransactionData;
                moveToNextRow = true;
                if (RowMode == 1 || RowMode == 0) {
                    if (row.ProductCode > 0) {
                        return;
                    }
                }
                if (BlnproductChanged) {
                    return;
                }
                // In RowMode 2, an empty row is validated without moving rows, except for
                // transactions 39 and 41, which always move.
                if (RowMode == 2) {
                    if (row.ProductCode == 0) {
                        moveToNextRow = false;
                    }
                    if (TransactionId == 39 || TransactionId == 41) {
                        moveToNextRow = true;
                    }
                }
            }
            // After validation succeeds, a planned row move also checks Free. This applies when
            // the cursor is on Qty, on Batch, or on ProductName with a product chosen, for
            // transactions other than 2, 4 and 23 that define all three columns. The row moves
            // only if Free is valid, upwards for Up.
            if (ValidateCell(col, moveToNextRow)) {
                if ((e == Key.Up || e == Key.Down || e == Key.End) && BlnValidatef5 && moveToNextRow) {
                    bool freeIsValid = true;
                    if (TransactionId != 2 && TransactionId != 4 && TransactionId != 23 && DataProperty.CurrentProperty("Qty") != null && DataProperty.CurrentProperty("ProductName") != null && DataProperty.CurrentProperty("Batch") != null) {
                        TransactionData row = myGrid.Items[CurrentRowIndex] as TransactionData;
                        if (CurrentColumnIndex == DataProperty.CurrentProperty("Qty").ColumnPosition || CurrentColumnIndex == DataProperty.CurrentProperty("Batch").ColumnPosition || (CurrentColumnIndex == DataProperty.CurrentProperty("ProductName").ColumnPosition && row.ProductCode > 0)) {
                            freeIsValid = ValidateCellValue(null, row.Free, "Free");
                        }
                    }
                    if (freeIsValid) {
                        MoveToNextRow(col, e == Key.Up, e);
                    }
                    return;
                }
                // Left moves back one column. For other keys, landing on a column that
                // DataProperty marks as skippable re-runs this method with Return, so one key
                // press passes every consecutive skippable column until a non-skippable column is
                // reached or a validation fails.
                MoveNextColumn(col, e == Key.Left);
                if (e != Key.Left && DataProperty.CanSkipColumn(myGrid.CurrentColumn.DisplayIndex, myGrid)) {
                    ValidateAndMoveNext(myGrid.CurrentColumn, Key.Return);
                }
            }
        }
    }
}
