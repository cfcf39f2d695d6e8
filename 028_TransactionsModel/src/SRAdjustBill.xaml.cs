/*
 * Loads a customer's sales detail rows through the "getSRAdjSalesDetail" stored procedure,
 * filtered by invoice number, date range, company and transaction year. The user ticks rows and
 * edits grid columns, then the ticked rows are handed back in Rtndata. Show (button or F4)
 * replaces StkData, which raises change notification with the window as its own DataContext. Enter
 * steps the edit cell through display columns 10 to 13, then on to the next row. Convert (F3)
 * copies the rows whose Select is "1" into Rtndata and closes, Escape cancels, and every close
 * raises OfferFinished, so the caller reads Rtndata from that handler.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using TransactionsModel;
using GarreDor.Common;
using LOVFiltering;
using System.ComponentModel;
using System.Data;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

namespace TransactionsModel
{
    public partial class SRAdjustBill : Window, INotifyPropertyChanged
    {
        int Customerid;
        /// <summary>
        /// Result for the caller: stays an empty table when the window is cancelled, and holds only
        /// the ticked rows after Convert.
        /// </summary>
        public DataTable Rtndata;
        /// <summary>
        /// Starts as an empty table, so select-all and Convert loop over zero rows instead of
        /// failing when Show has not yet run.
        /// </summary>
        private DataTable _StkData = new DataTable();
        TransactionHeaderData Headerdata;
        public delegate void OfferFinishedEventHandler();
        /// <summary>
        /// Both date fields default to today, so a first Show with no changes covers only today's
        /// invoices.
        /// </summary>
        public SRAdjustBill(int CustomerId, TransactionHeaderData headdata)
        {
            InitializeComponent();
            this.Customerid = CustomerId;
            this.Headerdata = headdata;
            dtfrom.DateFormat = GlobalVariables.DateFormat;
            dtto.DateFormat = GlobalVariables.DateFormat;
            dtfrom.Text = DateTime.Today.ToString(GlobalVariables.DateFormat);
            dtto.Text = System.DateTime.Today.ToString(GlobalVariables.DateFormat);
            this.DataContext = this;
            Rtndata = new DataTable();
            txtinvno.SelectAll = true;
            this.txtinvno.Focus();
        }

        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                CommonUtil.MoveNextField();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        /// <summary>
        /// The setter notifies only when a new table is assigned; edits to cells inside the current
        /// table do not pass through here.
        /// </summary>
        public DataTable StkData
        {
            get
            {
                return _StkData;
            }
            set
            {
                _StkData = value;
                NotifyPropertyChanged("StkData");
            }
        }
        /// <summary>
        /// Unchecking select-all first runs the Unchecked handler on the old rows, so the new rows
        /// arrive with the checkbox cleared.
        /// </summary>
        private void btnShow_Click(object sender, RoutedEventArgs e)
        {
            chkselectall.IsChecked = false;
            List<KeyValuePair> kvp = new List<KeyValuePair>();
            kvp.Add(new KeyValuePair("@InvNo", txtinvno.Text));
            kvp.Add(new KeyValuePair("@companycode", GlobalVariables.companyCode));
            kvp.Add(new KeyValuePair("@tranyear", GlobalVariables.TranYear));
            kvp.Add(new KeyValuePair("@fromdate", CommonUtil.GetDate(dtfrom.Text)));
            kvp.Add(new KeyValuePair("@todate", CommonUtil.GetDate(dtto.Text)));
            kvp.Add(new KeyValuePair("@CustCode", Customerid));
            // The fallback keeps StkData non-null when the procedure returns null, which the row
            // loops elsewhere rely on.
            StkData = new DatabaseUtil().ExecuteProcedure("getSRAdjSalesDetail", kvp) ?? new DataTable();
            if (StkData != null && StkData.Rows.Count > 0)
            {
                // Column display index 10 is where editing starts: the first row's cell there is
                // made writable and opened for input.
                var curcol = DGVDetails.ColumnFromDisplayIndex(10);
                curcol.IsReadOnly = false;
                DGVDetails.CurrentCell = new DataGridCellInfo(DGVDetails.Items[0], curcol);
                DGVDetails.BeginEdit();
            }
        }

        /// <summary>
        /// Enter moves editing 10 → 11 → 12 → 13, then to column 10 of the next row. For example,
        /// with 5 rows, row 2 at column 13 moves to row 3 at column 10. Row 4 at column 13 stays
        /// put.
        /// </summary>
        private void DGVDetails_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Enter || e.Key == Key.Return))
            {
                // Marking the key handled stops the DataGrid's own Enter handling, which would
                // move the cell straight down.
                e.Handled = true;
                DataRowView dr = DGVDetails.CurrentItem as DataRowView;
                if (dr == null || DGVDetails.CurrentColumn == null)
                {
                    return;
                }
                string Itemcode = dr.Row[0].ToString();
                int rowindex = DGVDetails.Items.IndexOf(DGVDetails.CurrentItem);
                if (DGVDetails.CurrentColumn.DisplayIndex == 10)
                {
                    var curcol = DGVDetails.ColumnFromDisplayIndex(11);
                    // Each target column is made writable before BeginEdit, or the edit would not
                    // open.
                    curcol.IsReadOnly = false;
                    DGVDetails.CurrentCell = new DataGridCellInfo(DGVDetails.Items[rowindex], curcol);
                    DGVDetails.BeginEdit();
                }
                else if (DGVDetails.CurrentColumn.DisplayIndex == 11)
                {
                    var curcol = DGVDetails.ColumnFromDisplayIndex(12);
                    curcol.IsReadOnly = false;
                    DGVDetails.CurrentCell = new DataGridCellInfo(DGVDetails.Items[rowindex], curcol);
                    DGVDetails.BeginEdit();
                }
                else if (DGVDetails.CurrentColumn.DisplayIndex == 12)
                {
                    var curcol = DGVDetails.ColumnFromDisplayIndex(13);
                    curcol.IsReadOnly = false;
                    DGVDetails.CurrentCell = new DataGridCellInfo(DGVDetails.Items[rowindex], curcol);
                    DGVDetails.BeginEdit();
                }
                else if (DGVDetails.CurrentColumn.DisplayIndex == 13)
                {
                    if (DGVDetails.Items.Count - 1 != rowindex)
                    {
                        var curcol = DGVDetails.ColumnFromDisplayIndex(10);
                        curcol.IsReadOnly = false;
                        DGVDetails.CurrentCell = new DataGridCellInfo(DGVDetails.Items[rowindex + 1], curcol);
                        DGVDetails.BeginEdit();
                    }
                }

            }
        }

        private void BtnConvert_Click(object sender, RoutedEventArgs e)
        {
            ExtGrid extGrd = new ExtGrid();
            // Accepting changes first marks every row Unchanged, and ImportRow keeps that state in
            // the copied rows.
            StkData.AcceptChanges();
            // Clone copies only the columns, so Rtndata starts with no rows.
            Rtndata = StkData.Clone();
            for (int i = 0; i < StkData.Rows.Count; i++)
            {
                DataRow dr = StkData.Rows[i];
                // Compared as text, so a stored "1" or a numeric 1 both count as selected.
                if (dr["Select"].ToString() == "1")
                {
                    Rtndata.ImportRow(dr);
                }
            }
            this.Close();
        }

        /// <summary>
        /// Ticks every loaded row; the Unchecked handler below clears them the same way with "0".
        /// </summary>
        private void chkselectall_Checked(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < StkData.Rows.Count; i++)
            {
                StkData.Rows[i]["Select"] = "1";
            }
        }

        private void chkselectall_Unchecked(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < StkData.Rows.Count; i++)
            {
                StkData.Rows[i]["Select"] = "0";
            }
        }

        /// <summary>
        /// Shortcuts raise the buttons' Click events, so they run exactly the same handlers as
        /// mouse clicks.
        /// </summary>
        private void OfferWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                btnCancel.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            if (e.Key == Key.F3)
            {
                BtnConvert.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            if (e.Key == Key.F4)
            {
                btnShow.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close path (Convert, Cancel, Escape or the window frame), so listeners
            // cannot tell a cancel from a convert except by Rtndata's rows.
            RaiseOfferFinishedEvent();
        }
        public event OfferFinishedEventHandler OfferFinished;
        public void RaiseOfferFinishedEvent()
        {
            if (OfferFinished != null)
            {
                OfferFinished();
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Repeats the constructor's focus call, because focus set before the window is shown
            // may not take effect.
            txtinvno.SelectAll = true;
            this.txtinvno.Focus();
        }
    }

}
