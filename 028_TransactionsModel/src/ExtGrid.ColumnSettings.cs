/*
 * Applies per-transaction column rules to the item grid and supports its row handling.
 * SetConfiguration picks the rules by transaction id and configuration flags. It sets IsReadOnly
 * and Visibility on myGrid columns, which it finds through each DataProperty entry's
 * ColumnPosition, and changes some DataProperty entries themselves. RefreshRowNumber copies each
 * realized row's position into its TransactionData.RowSerial. The edit and delete buttons are
 * shown or hidden from the current row's Editable and Removable flags, and a click selects an edit
 * cell and hands off to DoEditDelete. GetStyleName chooses a cell style name from the column and
 * the row at CurrentRowIndex.
 */
namespace TransactionsModel
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows;
    using System.Windows.Controls;
    using DataGridHelper = Microsoft.Windows.Controls.DataGridHelper;
    using System.Windows.Input;

    using GarreDor.Common;
    using System.Data.SqlClient;
    using System.Windows.Controls;


    using DataGridCell = System.Windows.Controls.DataGridCell;
    using DataGridColumn = System.Windows.Controls.DataGridColumn;
    using DataGridRow = System.Windows.Controls.DataGridRow;


    public partial class ExtGrid : UserControl, INotifyPropertyChanged
    {

        /// <summary>
        /// Every setting is read as a string and compared by exact text, so a flag only counts as
        /// on or off when it is exactly "1" or "0". An exception anywhere, such as a property name
        /// with no entry, ends the method and leaves the columns set before it as they are.
        /// </summary>
        private void SetConfiguration(int tranid)
        {
            try
            {
                // Transaction ids that match no case change no column here, but they still reach
                // LastColumn and the ShowAddtionDetail reset after the switch.
                switch (tranid)
                {
                    case 1:
                    case 7:
                    case 8:
                    case 18:
                        // Packing is editable unless AllowMultiplePacking is exactly "0"; any
                        // other value, including an empty one, leaves it editable.
                        if (GlobalVariables.GetConfiguration("AllowMultiplePacking").Equals("0") )
                        {
                            myGrid.Columns[DataProperty.CurrentProperty("Packing").ColumnPosition].IsReadOnly = true;
                        }
                        else
                            myGrid.Columns[DataProperty.CurrentProperty("Packing").ColumnPosition].IsReadOnly = false;
                        // The first Batch block below runs for every case in this group; the
                        // second writes IsReadOnly only for tranid 8. For tranid 8 the column ends up
                        // following AllowAutoBatchDC.
                        if (GlobalVariables.GetConfiguration("AllowAutoBatch").Equals("1") && tranid != 8)
                            myGrid.Columns[DataProperty.CurrentProperty("Batch").ColumnPosition].IsReadOnly = true;
                        else
                            myGrid.Columns[DataProperty.CurrentProperty("Batch").ColumnPosition].IsReadOnly = false;
                        if (GlobalVariables.GetConfiguration("AllowAutoBatchDC").Equals("1") && tranid == 8)
                            myGrid.Columns[DataProperty.CurrentProperty("Batch").ColumnPosition].IsReadOnly = true;
                        else if (tranid == 8)
                            myGrid.Columns[DataProperty.CurrentProperty("Batch").ColumnPosition].IsReadOnly = false;
                        if (GlobalVariables.GetConfiguration("AllowTaxChange").Equals("0"))
                            myGrid.Columns[DataProperty.CurrentProperty("Tax").ColumnPosition].IsReadOnly = true;
                        else
                            myGrid.Columns[DataProperty.CurrentProperty("Tax").ColumnPosition].IsReadOnly = false;
                        // This changes the DataProperty entry rather than a grid column, so Free
                        // stays visible and editable and only its SkipColumn marker moves between
                        // 1 and 0.
                        if (GlobalVariables.GetConfiguration("SkipFreeChange").Equals("1"))
                        {
                            DataProperty.CurrentProperty("Free").SkipColumn = 1;
                        }
                        else
                        {
                            DataProperty.CurrentProperty("Free").SkipColumn = 0;
                        }
                        // This only ever sets read-only; when the flag is not "1" the column keeps
                        // whatever IsReadOnly it already had.
                        if (GlobalVariables.GetConfiguration("DntallowChagneIncRate").Equals("1"))
                            myGrid.Columns[DataProperty.CurrentProperty("IncreaseRatePerc").ColumnPosition].IsReadOnly = true;
                        // Discount is set for every id in this group, but DiscountAmount is
                        // touched only for tranid 1, so ids 7, 8 and 18 keep their existing
                        // DiscountAmount state.
                        if (GlobalVariables.GetConfiguration("AllowProductDiscount").Equals("0"))
                        {
                            myGrid.Columns[DataProperty.CurrentProperty("Discount").ColumnPosition].IsReadOnly = true;
                            if (tranid == 1)
                                myGrid.Columns[DataProperty.CurrentProperty("DiscountAmount").ColumnPosition].IsReadOnly = true;
                        }
                        else
                        {
                            myGrid.Columns[DataProperty.CurrentProperty("Discount").ColumnPosition].IsReadOnly = false;
                            if (tranid == 1)
                                myGrid.Columns[DataProperty.CurrentProperty("DiscountAmount").ColumnPosition].IsReadOnly = false;
                        }
                        // Rate becomes read-only only when both AllowRateChange and
                        // AllowRatechangeinnewline are "0"; if either is anything else, Rate is
                        // editable.
                        if (GlobalVariables.GetConfiguration("AllowRateChange").Equals("0"))
                        {
                            if (GlobalVariables.GetConfiguration("AllowRatechangeinnewline").Equals("0"))
                            {
                                myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = true;
                            }
                            else
                            {
                                myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = false;
                            }
                        }
                        else
                        {
                            myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = false;
                        }


                        // Within this case group the test passes for 1, 7 and 8, so BatchSerial
                        // visibility follows BatchwiseSerial for those ids, while tranid 18 keeps
                        // its current visibility.
                        if (tranid == 1 || tranid == 7 || tranid == 8 || tranid == 9)
                        {
                            if (GlobalVariables.GetConfiguration("BatchwiseSerial").Equals("1"))
                                myGrid.Columns[DataProperty.CurrentProperty("BatchSerial").ColumnPosition].Visibility = Visibility.Visible;
                            else
                                myGrid.Columns[DataProperty.CurrentProperty("BatchSerial").ColumnPosition].Visibility = Visibility.Collapsed;
                        }

                        // SchDiscountAmount is checked for null before use because a transaction
                        // may lack that property, while SchDiscount is indexed without a check and
                        // would throw into the catch if absent.
                        if (GlobalVariables.GetConfiguration("AllowSchemeDiscount").Equals("0"))  
                        {
                            myGrid.Columns[DataProperty.CurrentProperty("SchDiscount").ColumnPosition].IsReadOnly = true;
                            if (tranid == 1 || tranid == 7 || tranid == 18)
                            {
                                if (DataProperty.CurrentProperty("SchDiscountAmount") != null)
                                    myGrid.Columns[DataProperty.CurrentProperty("SchDiscountAmount").ColumnPosition].IsReadOnly = true;
                            }
                        }
                        else
                        {
                            myGrid.Columns[DataProperty.CurrentProperty("SchDiscount").ColumnPosition].IsReadOnly = false;
                            if (tranid == 1 || tranid == 7 || tranid == 18)
                            {
                                if (DataProperty.CurrentProperty("SchDiscountAmount") != null)
                                    myGrid.Columns[DataProperty.CurrentProperty("SchDiscountAmount").ColumnPosition].IsReadOnly = false;
                            }
                        }
                        // Profit columns are only collapsed here, never made visible, so with
                        // ShowProfitinBilling not "0" they keep their existing visibility.
                        if (tranid == 1 || tranid == 7)
                        {
                            if (GlobalVariables.GetConfiguration("ShowProfitinBilling").ToString().Equals("0"))
                            {
                                myGrid.Columns[DataProperty.CurrentProperty("ProfitPercent").ColumnPosition].Visibility = Visibility.Collapsed;
                                myGrid.Columns[DataProperty.CurrentProperty("ProfitValue").ColumnPosition].Visibility = Visibility.Collapsed;
                            }

                        }
                        break;
                    case 11:
                        // For tranid 11 only the Batch column changes; it is read-only when
                        // AllowAutoBatchStockout is "1" and editable otherwise.
                        if (GlobalVariables.GetConfiguration("AllowAutoBatchStockout").Equals("1") && tranid == 11)
                            myGrid.Columns[DataProperty.CurrentProperty("Batch").ColumnPosition].IsReadOnly = true;
                        else
                            myGrid.Columns[DataProperty.CurrentProperty("Batch").ColumnPosition].IsReadOnly = false;
                        break;
                    case 9:
                        // This test reads the TransactionId property rather than the tranid
                        // argument, so the OrderNo and MFRDate lock depends on that property being
                        // 9, 29 or 30.
                        if (TransactionId == 9 || TransactionId == 29 || TransactionId == 30)
                        {
                            // OrderNo and MFRDate become read-only only when BatchFrmSales is "1"
                            // and SRDifferentInvoiceBatch is "0"; in every other case they are
                            // left as they were.
                            if (GlobalVariables.GetConfiguration("BatchFrmSales").Equals("1") && GlobalVariables.GetConfiguration("SRDifferentInvoiceBatch").Equals("0"))
                            {

                                myGrid.Columns[DataProperty.CurrentProperty("OrderNo").ColumnPosition].IsReadOnly = true;
                                myGrid.Columns[DataProperty.CurrentProperty("MFRDate").ColumnPosition].IsReadOnly = true;


                            }
                        }

                        if (GlobalVariables.GetConfiguration("BatchwiseSerial").Equals("1") && tranid == 9)
                            myGrid.Columns[DataProperty.CurrentProperty("BatchSerial").ColumnPosition].Visibility = Visibility.Visible;
                        else
                            myGrid.Columns[DataProperty.CurrentProperty("BatchSerial").ColumnPosition].Visibility = Visibility.Collapsed;

                        // When SRRateEdit is "1", Rate is made read-only; any other value makes it
                        // editable.
                        if (GlobalVariables.GetConfiguration("SRRateEdit").Equals("1") && tranid == 9)
                            myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = true;
                        else
                            myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = false;
                        if (GlobalVariables.GetConfiguration("SREditDedutPerc").Equals("1") && tranid == 9)
                            myGrid.Columns[DataProperty.CurrentProperty("DedutPerc").ColumnPosition].IsReadOnly = true;
                        else
                            myGrid.Columns[DataProperty.CurrentProperty("DedutPerc").ColumnPosition].IsReadOnly = false;
                        break;
                    case 2:
                    case 12:
                    case 23:
                        // The MFR property's ColumnType is switched to "lov" when PURMANUALMFR is
                        // "0" and is not switched back otherwise.
                        if (GlobalVariables.GetConfiguration("PURMANUALMFR").Equals("0"))
                        {
                            DataProperty.CurrentProperty("MFR").ColumnType = "lov";
                        }
                        if (tranid == 2 || tranid == 12)
                        {
                            // OfferName is visible only when OfferBasedOn is the exact text
                            // "Master"; tranid 23 skips this and keeps its current visibility.
                            if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Master"))
                                myGrid.Columns[DataProperty.CurrentProperty("OfferName").ColumnPosition].Visibility = Visibility.Visible;
                            else
                                myGrid.Columns[DataProperty.CurrentProperty("OfferName").ColumnPosition].Visibility = Visibility.Collapsed;
                        }

                        // Godown is locked only for a user with a positive UserGodownID under
                        // UserwiseGodown "1"; otherwise its IsReadOnly is not changed here.
                        if (GlobalVariables.GetConfiguration("UserwiseGodown").Equals("1") && GlobalVariables.UserGodownID > 0)
                            myGrid.Columns[DataProperty.CurrentProperty("Godown").ColumnPosition].IsReadOnly = true;
                        break;
                    case 37:
                        // With SalesbasedOn 2 the MFR column is relabelled "Godown Name" and its
                        // ColumnLovName points at Godown, and four columns are collapsed; other
                        // values leave all of these untouched.
                        if (HeaderData.SalesbasedOn == 2)
                        {
                            myGrid.Columns[DataProperty.CurrentProperty("MFR").ColumnPosition].Header = "Godown Name";
                            DataProperty.CurrentProperty("MFR").ColumnLovName = "Godown";
                            myGrid.Columns[DataProperty.CurrentProperty("UnitName").ColumnPosition].Visibility = Visibility.Collapsed;
                            myGrid.Columns[DataProperty.CurrentProperty("Discount").ColumnPosition].Visibility = Visibility.Collapsed;
                            myGrid.Columns[DataProperty.CurrentProperty("Remarks").ColumnPosition].Visibility = Visibility.Collapsed;
                            myGrid.Columns[DataProperty.CurrentProperty("Marketby").ColumnPosition].Visibility = Visibility.Collapsed;
                        }
                        if (GlobalVariables.GetConfiguration("UserwiseGodown").Equals("1") && GlobalVariables.UserGodownID > 0)
                            myGrid.Columns[DataProperty.CurrentProperty("Godown").ColumnPosition].IsReadOnly = true;
                        break;
                    case 3:
                        if (GlobalVariables.GetConfiguration("UserwiseGodown").Equals("1") && GlobalVariables.UserGodownID > 0)
                            myGrid.Columns[DataProperty.CurrentProperty("Godown").ColumnPosition].IsReadOnly = true;
                        break;
                }
                // This runs after the switch, so it sees the column changes made by whichever case
                // ran.
                DataProperty.LastColumn(myGrid);
                // ShowAddtionDetail is cleared on each call and set again only for tranid 7 or 2,
                // so any other id always leaves it false.
                ShowAddtionDetail = false;
                if (tranid == 7)
                {
                    // For tranid 7 any one of the three offer columns being visible is enough to
                    // turn ShowAddtionDetail on.
                    if (myGrid.Columns[DataProperty.CurrentProperty("PurOfferName").ColumnPosition].Visibility == Visibility.Visible ||
                        myGrid.Columns[DataProperty.CurrentProperty("OfferName").ColumnPosition].Visibility == Visibility.Visible ||
                        myGrid.Columns[DataProperty.CurrentProperty("OfferNetRate").ColumnPosition].Visibility == Visibility.Visible)
                        ShowAddtionDetail = true;

                }
                if (tranid == 2)
                {
                    if (myGrid.Columns[DataProperty.CurrentProperty("OfferNetRate").ColumnPosition].Visibility == Visibility.Visible ||
                         myGrid.Columns[DataProperty.CurrentProperty("PurOfferName").ColumnPosition].Visibility == Visibility.Visible)
                        ShowAddtionDetail = true;
                }

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Rows that have no generated container, for example rows scrolled out under
        /// virtualization, return null and keep their previous RowSerial. Each realized row gets
        /// its index plus one, so the row at index 0 gets serial 1 and the row at index 4 gets
        /// serial 5.
        /// </summary>
        private void RefreshRowNumber()
        {
            foreach (object item in myGrid.Items)
            {
                DataGridRow row = (DataGridRow)myGrid.ItemContainerGenerator.ContainerFromItem(item);
                if (row != null && row.GetIndex() != -1)
                    (item as TransactionData).RowSerial = row.GetIndex() + 1;
            }
        }

        /// <summary>
        /// The handler tells the two buttons apart by their Name. Both first move
        /// CurrentSelectedCell to the edit cell found from column 0 of the current row, so
        /// DoEditDelete acts on that row as if F5 (edit) or F8 (delete) had been pressed.
        /// </summary>
        private void btnEditDeleteRow_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null && btn.Name.Equals("btnEditRow"))
            {
                DataGridCell NextEditCell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 0, DataProperty);
                CurrentSelectedCell = NextEditCell;
                DoEditDelete(Key.F5, false);
            }
            else if (btn != null && btn.Name.Equals("btnDeleteRow"))
            {
                DataGridCell NextEditCell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 0, DataProperty);
                CurrentSelectedCell = NextEditCell;
                DoEditDelete(Key.F8, false);
            }
        }

        /// <summary>
        /// Both buttons are hidden first, so they end up hidden whenever any condition below fails.
        /// The search and goto controls are only made visible here and are never hidden by this
        /// method.
        /// </summary>
        private void EnableDisableEditRowButton()
        {
            
            btnEditRow.Visibility = Visibility.Hidden;
            btnDeleteRow.Visibility = Visibility.Hidden;


            if(RowOperationFinished | RowNavaigationActivated) 
            {
                
                // The current row must be before the last item. With 5 items, indexes 0 to 3
                // qualify and index 4 does not, and operation modes 4, 6 and 7 never show the
                // buttons.
                if (AllowRowNavigation && OperationMode!=4 && OperationMode!=6&&OperationMode!=7 && CurrentRowIndex < myGrid.Items.Count - 1)
                {
                  
                    txtSearch.Visibility = Visibility.Visible;
                    Btnsearch.Visibility = Visibility.Visible;
                    txtgoto.Visibility = Visibility.Visible;

                    // Edit needs BlnValidatef5 to be false as well as Editable 1, while Delete
                    // depends only on Removable 1.
                    if (!BlnValidatef5)
                        btnEditRow.Visibility = (myGrid.Items[CurrentRowIndex] as TransactionData).Editable == 1 ? Visibility.Visible : Visibility.Hidden;
                    btnDeleteRow.Visibility = (myGrid.Items[CurrentRowIndex] as TransactionData).Removable == 1 ? Visibility.Visible : Visibility.Hidden;
                }
            }
            
        }

        

        /// <summary>
        /// The column is identified by the value of its ExDataGridTextColumn.NameProperty. The
        /// ProductName column gets "SplCellStyle" when the row at CurrentRowIndex has
        /// DontAllowDiscount set. A column whose DataProperty entry has ColumnAlign "right" gets
        /// "NormalNumberCellStyle".
        /// </summary>
        private string GetStyleName(DataGridColumn c)
        {
            string style = "NormalCellStyle";
            try
            {
                if (c.GetValue(ExDataGridTextColumn.NameProperty).ToString().Equals("ProductName"))
                {
                    var data = myGrid.Items[CurrentRowIndex] as TransactionData;
                        if (data.DontAllowDiscount == true)
                            style = "SplCellStyle";
                }
                else if (DataProperty.CurrentProperty(c.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnAlign.Equals("right"))
                    style = "NormalNumberCellStyle";
            }
            catch
            {

            }
            // Any exception, such as a missing name, an unknown property or an out-of-range
            // CurrentRowIndex, falls through to here and returns "NormalCellStyle".
            return style;

        }

        

        /// <summary>
        /// This overload passes the result of CheckIsAutoBatch and false for the three remaining
        /// flags, so callers holding only a TransactionData get that default combination.
        /// </summary>
        private bool BatchAutoSelect(TransactionData data)
        {
            return BatchAutoSelect(data, CheckIsAutoBatch(), false, false, false);
        }
    }
}
