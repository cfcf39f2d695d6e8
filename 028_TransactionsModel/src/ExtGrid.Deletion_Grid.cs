/*
 * Switches data-grid cells between an editable text box and a read-only display, and deletes a
 * transaction row. SetFocusEdit copies the cell's shown text into the edit template's "txtItem"
 * box and focuses it. For lov columns in RowMode 0 or 1 it validates and advances. The
 * SetFocusToCell overloads take a cell out of editing and focus it. DeleteItem saves the deletion
 * under RowMode 3, recalculates totals and row numbers under RowMode 1, then restores focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Data;
using System.Windows.Controls;
using GarreDor.Common;

namespace TransactionsModel
{
    public partial class ExtGrid
    {
        private void SetFocusEdit(System.Windows.Controls.DataGridCell cell, bool Editable)
        {
            // RowMode 4 is set by DeleteItem while navigating rows; editing is not started in that
            // mode.
            if (RowMode == 4)
                return;

            CurrentColumnKeypress = false;
            string sText = "";

            string sName = cell.Column.GetValue(ExDataGridTextColumn.NameProperty).ToString();

            string  sType = DataProperty.CurrentProperty(sName).ColumnType;
            // The text is read before the style swap, from the display TextBlock or an existing
            // TextBox; if neither is found it stays empty.
            TextBlock lblSource = CommonUtil.FindChild<TextBlock>(cell, "");
            if (lblSource != null)
            {
                sText = lblSource.Text;
            }
            else
            {
                TextBox txtCurrent = CommonUtil.FindChild<TextBox>(cell, "");
                if (txtCurrent != null)
                    sText = txtCurrent.Text;
            }

            cell.Style = (Style)FindResource("EditCellStyle");
            cell.IsEditing = true;//force editable is true

            // Re-applying the template makes the edit style's "txtItem" box exist before the
            // lookup below; otherwise nothing would receive the text or focus.
            cell.OnApplyTemplate();
            cell.InvalidateArrange();
            cell.ApplyTemplate();

            TextBox txtExCell = CommonUtil.FindChild<TextBox>(cell, "txtItem");
            if (txtExCell != null)
            {
                txtExCell.Text = sText;
                if (!txtExCell.IsFocused)
                {
                    try
                    {
                        // ProductName puts the caret after the text so typing appends; other
                        // columns select everything so typing replaces it, which is also the
                        // fallback if this check throws.
                        if (cell != null && cell.Column.SortMemberPath.Equals("ProductName"))
                            txtExCell.CaretIndex = txtExCell.Text.Length;
                        else
                            txtExCell.SelectAll();
                    }
                    catch
                    {
                        txtExCell.SelectAll();
                    }

                }

                txtExCell.Focus();
                // A non-editable cell keeps the read-only box and is returned to its display style
                // through the current column's SetFocusToCell.
                if (!Editable)
                {
                    txtExCell.IsReadOnly = true;
                    SetFocusToCell();
                }

                if (RowMode == 1 || RowMode == 0)
                {
                    // A lov column that passes ValidateCell moves straight on to the next column
                    // without further typing.
                    if (DataProperty.CurrentProperty(cell.Column.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnType.Equals("lov"))
                    {
                        if (ValidateCell(cell.Column, false))
                        {
                            MoveNextColumn(cell.Column);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The grid's CurrentColumn is preferred, then CurrentSelectedCell; if both are null
        /// nothing is focused.
        /// </summary>
        public void SetFocusToCell()
        {
            if (myGrid.CurrentColumn != null)
            {
                SetFocusToCell(myGrid.CurrentColumn.DisplayIndex);
            }
            else
            {
                if (CurrentSelectedCell != null)
                {
                    SetFocusToCell(CurrentSelectedCell.Column.DisplayIndex);
                }
            }
        }

        public void SetFocusToCell(int ColIndex)
        {
            try
            {
                // The row is always CurrentRowIndex; any exception is logged and not rethrown.
                System.Windows.Controls.DataGridCell cell = DataGridUtil.GetCell(myGrid, CurrentRowIndex, ColIndex);

                if (cell != null)
                {
                    cell.IsEditing = false;
                    cell.IsSelected = true;
                    cell.IsEnabled = true;
                    cell.Focusable = true;

                    cell.Focus();

                    // The column's display style replaces the edit style; TryFindResource yields
                    // null when the name is not found, leaving the default style.
                    cell.Style = (Style)TryFindResource(GetStyleName(cell.Column));

                    cell.OnApplyTemplate();

                    TextBlock lblSource = CommonUtil.FindChild<TextBlock>(cell, "");
                    if (lblSource != null)
                    {
                        Keyboard.Focus(lblSource);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Unlike the index overload, this one leaves the cell's style and template unchanged.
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

        public void DeleteItem(TransactionData DeleteItem, int rowindex)
        {
            GarreDor.Common.SaveData save = new GarreDor.Common.SaveData(OperationMode);
            RowOperationFinished = false;
            RowNavaigationActivated = false;
            // RowMode 3 is in effect during SaveData, which performs the deletion.
            RowMode = 3;
            bool delete = SaveData(DeleteItem, true);

            if (delete)
            {
                // The row leaves TranData only when SaveData reports success; totals and numbering
                // are recalculated either way.
                TranData.RemoveAt(rowindex);
            }
            RowMode = 1;
            save = new GarreDor.Common.SaveData(RowMode);
            save.CalculateTotal(TransactionId, HeaderData, TranData, false, false, false);
            RefreshRowNumber();
            RowOperationFinished = true;
            // The current row becomes the grid's last item, for example index 4 when five rows
            // remain.
            CurrentRowIndex = myGrid.Items.Count - 1;

            if (CurrentRowIndex == myGrid.Items.Count - 1)
            {
                RowNavaigationActivated = false;
                RowMode = 1;
                SetIntialFocus();
                return;
            }

            RowNavaigationActivated = true;
            // RowMode 4 makes SetFocusEdit ignore edit requests while focus moves.
            RowMode = 4;

            // Transaction ids 25, 27, 16 and 15 focus AccountName, 37 and 40 focus MFR, and every
            // other id focuses ProductName.
            if (TransactionId == 25 || TransactionId == 27 || TransactionId == 16 || TransactionId == 15)
            {
                SetFocusToCell(DataProperty.CurrentProperty("AccountName").ColumnPosition);
                return;
            }

            if (TransactionId == 37 || TransactionId == 40)
            {
                SetFocusToCell(DataProperty.CurrentProperty("MFR").ColumnPosition);
                return;
            }

            SetFocusToCell(DataProperty.CurrentProperty("ProductName").ColumnPosition);
        }

    }
}
