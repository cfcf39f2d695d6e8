using System;
using System.Windows.Controls;
using GarreDor.Common;

namespace TransactionsModel
{
    /// <summary>
    /// The cell checks of the entry grid that no other piece holds: the rules of the older grid
    /// (TranGrid.ValidateCellValue / ShowTipsForField) applied to the ExtGrid columns, which are
    /// named by ExDataGridTextColumn.Name and edited in the cell's "txtItem" box.
    /// </summary>
    public partial class ExtGrid
    {
        /// <summary>
        /// Checks the current cell of <paramref name="col"/> before the caret leaves it. An empty row
        /// (no product) may always be left when moving to another row.
        /// </summary>
        private bool ValidateCell(DataGridColumn col, bool moveToNextRow)
        {
            TransactionData row = myGrid.Items[CurrentRowIndex] as TransactionData;
            if (row == null || (moveToNextRow && row.ProductCode == 0))
                return true;
            string columnName = col.GetValue(ExDataGridTextColumn.NameProperty).ToString();
            TextBox txtItem = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
            if (txtItem != null)
                return ValidateCellValue(txtItem, txtItem.Text, columnName);
            object value = typeof(TransactionData).GetProperty(columnName) == null ? null : typeof(TransactionData).GetProperty(columnName).GetValue(row, null);
            return ValidateCellValue(null, Convert.ToString(value), columnName);
        }

        /// <summary>Checks the text of the cell box being edited in the current column.</summary>
        private bool ValidateCellValue(Control ctl)
        {
            TextBox box = ctl as TextBox;
            return ValidateCellValue(ctl, box == null ? "" : box.Text, myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString());
        }

        /// <summary>
        /// Checks a value typed for column <paramref name="columnName"/> of the current row: product
        /// and batch must be given, rates above zero (selling rate not under purchase rate, MRP not
        /// under selling rate), quantity within stock for sales unless negative stock is allowed,
        /// quantity or free present (an empty new row is cleared), expiry a valid month/year beyond
        /// today plus the allowed days.
        /// </summary>
        private bool ValidateCellValue(Control ctl, string ctlText, string columnName)
        {
            bool ret = true;
            try
            {
                TransactionData selectedRow = myGrid.Items[CurrentRowIndex] as TransactionData;
                switch (columnName)
                {
                    case "ProductName":
                    case "Batch":
                        ret = !string.IsNullOrWhiteSpace(ctlText);
                        break;
                    case "Rate":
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
                        if (GlobalVariables.GetConfiguration("AllowAutoBatch").Equals("0") && TransactionId == (int)Transactions.Sales
                            && CommonUtil.ConvertToDecimal(ctlText) > selectedRow.CurrentStock && !GlobalVariables.GetConfiguration("AllowNegativeStock").Equals("1"))
                        {
                            ret = false;
                            ShowToolTipMessage("Available Stock Quantity is " + selectedRow.CurrentStock);
                        }
                        if (CommonUtil.ConvertToDecimal(ctlText) == 0)
                        {
                            if (DataProperty.CurrentProperty("Free") != null && DataProperty.CurrentProperty("Free").ColumnWidth > 0)
                            {
                                ret = true;
                            }
                            else if (RowMode == 2)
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
                        break;
                    case "Free":
                        if (CommonUtil.ConvertToDecimal(ctlText) == 0 && CommonUtil.ConvertToDecimal(selectedRow.Qty) == 0)
                        {
                            ret = false;
                            if (RowMode == 2)
                                AppMessages.DisplayAlertMessage("Please Entery Qty Or Free");
                            else
                                ResetCurrentRow(selectedRow);
                        }
                        break;
                    case "Expiry":
                        ret = new ValidateFuncions().CheckIsValidExpiryDate(ctlText);
                        if (ret)
                        {
                            DateTime expiry = DateTime.Parse(new ValidateFuncions().ChangeDateFormat(ctlText));
                            ret = expiry > DateTime.Today.AddDays(CommonUtil.ConvertToInt(GlobalVariables.GetConfiguration("AllowExpiryDays")));
                        }
                        if (!ret)
                            ShowToolTipMessage("Enter Valid Expiry Date");
                        break;
                }
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>Shows the hint of the current column: stock and box packing on Qty, stock and offer on Free.</summary>
        private void ShowTipsForField()
        {
            TransactionData row = myGrid.CurrentItem as TransactionData;
            if (row == null || myGrid.CurrentColumn == null)
                return;
            switch (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString())
            {
                case "Qty":
                    ShowToolTipMessage("Stock :" + row.CurrentStock + "\nBox Packing : " + row.BoxPacking);
                    break;
                case "Free":
                    ShowToolTipMessage("Stock :" + row.CurrentStock + "\nOffer :" + row.Offer);
                    break;
            }
        }
    }
}
