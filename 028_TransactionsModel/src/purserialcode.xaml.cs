/*
 * Lets the user enter one serial number per unit of a purchase line, where the unit count is the
 * line's Qty plus Free, each converted to an integer. On load the window builds StkData with one
 * row per unit and fills Serial and TSID from the GetPurchaseSerial procedure. It binds itself as
 * DataContext, so the grid shows StkData. Enter and Delete in the grid commit the row, refresh the
 * count label through Qtyupdate and move on to the next row. Save checks that every unit has a
 * serial, that no serial is repeated and that Batch_Serial holds no clash. It then fills
 * DtSerialCode and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using GarreDor.Common;

namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for purserialcode.xaml
    /// </summary>
    public partial class PurserialCode : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The purchase line whose product, batch, quantities and serial numbers this window
        /// handles.
        /// </summary>
        TransactionData lcltrans;
        long intseqno;
        int inttranid;
        /// <summary>
        /// Null until Save gets past the count and duplicate checks. Save then creates it and adds
        /// one row per filled serial with the line's batch code and product code.
        /// </summary>
        public DataTable DtSerialCode;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged so bindings to the named property refresh, and does nothing when
        /// no handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        DataTable _StkData = new DataTable();
        /// <summary>
        /// Grid source with one row per unit: SNo is the 1-based position, Serial is the entered
        /// text, and TSID is the stored serial id or 0 for a new unit. Only replacing the table
        /// through the setter notifies bindings; changes to its rows do not pass through here.
        /// </summary>
        public DataTable StkData
        {
            get { return _StkData; }
            set
            {
                _StkData = value;
                NotifyPropertyChanged("StkData");
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public PurserialCode(TransactionData trans, long seqno, int tranid)
        {
            // Required to initialize variables
            InitializeComponent();
            lcltrans = trans;
            intseqno = seqno;
            inttranid = tranid;
            this.DataContext = this;
            // Line breaks in the product name become spaces so the label stays on one line.
            lblProduct.Text = lcltrans.ProductName.Replace("\n", " ");
            Closing += new CancelEventHandler(OfferWindow_Closing);
            Loaded += new RoutedEventHandler(OfferWindow_Loaded);
            KeyDown += new KeyEventHandler(OfferWindow_KeyDown);
        }
        /// <summary>
        /// Shows "required / filled". For example, Qty 5 and Free 1 with four non-empty serials
        /// gives "6 / 4". Rows whose Serial is still DBNull fail the filter just like empty ones.
        /// Any exception leaves the label unchanged.
        /// </summary>
        void Qtyupdate()
        {
            try
            {
                string strbatch = "";
                strbatch = (GarreDor.Common.CommonUtil.ConvertToInt(lcltrans.Qty) + GarreDor.Common.CommonUtil.ConvertToInt(lcltrans.Free)).ToString();

                strbatch = strbatch + " / " + StkData.Select("Serial<>''").Length.ToString();
                lblBatch.Text = strbatch;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Occurs when the window is loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OfferWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing both rows and columns lets the table be rebuilt from scratch each time the
            // window loads.
            StkData.Clear();
            StkData.Columns.Clear();
            StkData.Columns.Add("SNo", typeof(int));
            StkData.Columns.Add("Serial", typeof(string));
            StkData.Columns.Add("TSID", typeof(int));
            // Creates one placeholder row per unit, with no serial and TSID 0, so the grid offers
            // Qty + Free rows even when nothing is stored yet.
            for (int i = 0; i < GarreDor.Common.CommonUtil.ConvertToInt(lcltrans.Qty) + GarreDor.Common.CommonUtil.ConvertToInt(lcltrans.Free); i++)
            {
                DataRow dr = StkData.NewRow();
                dr["SNo"] = (i + 1);
                dr["TSID"] = 0;
                StkData.Rows.Add(dr);
            }
            List<KeyValuePair> Parameters = new List<KeyValuePair>();
            Parameters.Add(new KeyValuePair("@CompanyCode", GlobalVariables.companyCode));
            Parameters.Add(new KeyValuePair("@TranYear", GlobalVariables.TranYear));
            Parameters.Add(new KeyValuePair("@batchid", lcltrans.BatchCode));

            Parameters.Add(new KeyValuePair("@Seqno", intseqno));
            Parameters.Add(new KeyValuePair("@Sno", lcltrans.Sno));

            // Only these four ids add a @trantype parameter; any other id sends the call without
            // one.
            if (inttranid == 2)
                Parameters.Add(new KeyValuePair("@trantype", "PUR"));
            else if (inttranid == 23)
                Parameters.Add(new KeyValuePair("@trantype", "PURDC"));
            else if (inttranid == 3)
                Parameters.Add(new KeyValuePair("@trantype", "OPEN"));
            else if (inttranid == 12)
                Parameters.Add(new KeyValuePair("@trantype", "STIW"));

            DatabaseUtil ClsDBUtil = new DatabaseUtil();
            DataSet ds = ClsDBUtil.ExecuteDataSetProcedure("GetPurchaseSerial", Parameters, false);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                int j = 0;
                // Stored serials fill the placeholders in order. When more come back than there
                // are units, extra rows are appended with SNo continuing, so 3 units and 5 stored
                // serials give rows 1 to 5.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (j < StkData.Rows.Count)
                    {
                        StkData.Rows[j]["Serial"] = dr["Bts_serial"].ToString();
                        StkData.Rows[j]["TSID"] = dr["Bts_serialID"].ToString();
                    }
                    else
                    {
                        DataRow drow = StkData.NewRow();
                        drow["SNo"] = (j + 1);
                        drow["Serial"] = dr["Bts_serial"].ToString();
                        drow["TSID"] = dr["Bts_serialID"].ToString();
                        StkData.Rows.Add(drow);
                    }
                    j = j + 1;
                }
                // If any returned row has Bts_seqno 0, the serial column becomes read-only for the
                // whole grid.
                if (ds.Tables[0].Select("Bts_seqno=0").Length != 0)
                {
                    clmSerial.IsReadOnly = true;
                }
            }
            DGVDetails.Focus();
            DataGridColumn myColumn = DGVDetails.ColumnFromDisplayIndex(1);
            // Starts editing at the serial column, display index 1, of the first row.
            DGVDetails.CurrentCell = new DataGridCellInfo(DGVDetails.Items[0], myColumn);

            Qtyupdate();
        }

        /// <summary>
        /// Handles the Click event of the button that users click to "finish" this window.
        /// </summary>
        void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The number of non-empty serials must equal Qty + Free exactly, so both too few and
            // too many stop the save.
            if ((GarreDor.Common.CommonUtil.ConvertToInt(lcltrans.Qty) + GarreDor.Common.CommonUtil.ConvertToInt(lcltrans.Free)) != StkData.Select("Serial<>''").Length)
            {
                AppMessages.DisplayAlertMessage(this, "Please Update Serial Number...", 0);
                return;
            }
            var srow = StkData.Select("Serial<>''");
            // Groups the filled rows by column 1, Serial, and keeps the groups with more than one
            // row. Values are compared by object equality, so "A1" and "a1" count as different
            // serials.
            IEnumerable<IGrouping<Object, DataRow>> duplicates
                     = from r in srow.AsEnumerable()
                       group r by r[1]
                       into gr
                       where gr.Count() > 1
                       select gr;
            if (duplicates.Any())
            {
                AppMessages.DisplayAlertMessage(this, "Duplicate found for Serial Number", 0);
                return;
            }
            // Recreated on each Save that reaches this point, so rows from an earlier attempt are
            // dropped.
            DtSerialCode = new DataTable();
            DtSerialCode.Clear();
            DtSerialCode.Columns.Clear();
            DtSerialCode.Columns.Add("Bts_batchid", typeof(string));
            DtSerialCode.Columns.Add("Bts_Serial", typeof(string));
            DtSerialCode.Columns.Add("Bts_Pcode", typeof(string));

            foreach (DataRow dr in StkData.Select("Serial<>''"))
            {
                // Counts Batch_Serial rows for this product with the same serial but a different
                // serial id. A unit's own stored row, matched by its TSID, is therefore not
                // counted against it, while new rows carry TSID 0. Single quotes in the serial are
                // doubled before the text is built.
                int dublidate = CommonUtil.ConvertToInt((new DatabaseUtil().GetValue("Select Count(0) From Batch_Serial Where  Bts_ProdCode=" +
                    lcltrans.ProductCode.ToString() + " and Bts_Serial='" + dr["Serial"].ToString().Replace("'", "''") +
                    "' and Bts_serialID<>" + dr["TSID"].ToString(), "0", false)).ToString());
                // Stops at the first clash and names that serial; the window stays open.
                if (dublidate > 0)
                {
                    AppMessages.DisplayAlertMessage(this, "Some Serial Number already available..\n" + dr["Serial"].ToString(), 0);
                    return;
                }
                DataRow drow = DtSerialCode.NewRow();
                drow["Bts_batchid"] = lcltrans.BatchCode;
                drow["Bts_Serial"] = dr["Serial"].ToString();
                drow["Bts_Pcode"] = lcltrans.ProductCode;
                DtSerialCode.Rows.Add(drow);
            }

            // Closing here leaves DtSerialCode holding every serial for the caller to read.
            this.Close();
        }
        /// <summary>
        /// Handles the Click event of the button that users click to cancel this window.
        /// </summary>
        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if ((GarreDor.Common.CommonUtil.ConvertToInt(lcltrans.Qty) + GarreDor.Common.CommonUtil.ConvertToInt(lcltrans.Free)) != StkData.Select("Serial<>''").Length)
            {
                AppMessages.DisplayAlertMessage(this, "Please Update Serial Number...", 0);
                return;
            }
            Close();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
        }
        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves focus to the next field.
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                CommonUtil.MoveNextField();
            }
        }

        void OfferWindow_Closing(object sender, CancelEventArgs e)
        {
        }
        void OfferWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // F3 is a shortcut for Save: raising the button's Click event runs the same checks as
            // clicking it.
            switch (e.Key)
            {
                case Key.F3:
                    btnSave.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    break;
            }
        }
        /// <summary>
        /// Occurs when an offer is finished.
        /// </summary>
        public event OfferFinishedEventHandler OfferFinished;

        /// <summary>
        /// Handler for the <see cref="OfferFinished"/> event.
        /// </summary>
        /// <remarks>
        /// Declares the return type and input arguments for the 
        /// <see cref="OfferFinished"/> event.
        /// </remarks>
        public delegate void OfferFinishedEventHandler();

        /// <summary>
        /// Raises the <see cref="OfferFinished"/> event for this object.
        /// </summary>
        public void RaiseOfferFinishedEvent()
        {
            // Invokes subscribers only when at least one is attached.
            if (OfferFinished != null)
                this.OfferFinished();
        }

        /// <summary>
        /// Commits the whole row as soon as a bound value reaches its target, so edits land in
        /// StkData without leaving the row.
        /// </summary>
        private void IsIntermediatePointFixedByBracketDataGrid_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            DataGrid dg = (DataGrid)sender;
            dg.CommitEdit(DataGridEditingUnit.Row, true);
        }
        private void myGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                // Committing first lets Qtyupdate and the Serial test below see the value just
                // typed. Marking the key handled stops the grid's own Enter move, so this handler
                // picks the next cell.
                DGVDetails.CommitEdit(DataGridEditingUnit.Row, true);
                Qtyupdate();
                e.Handled = true;
                DataRowView selectedRow = DGVDetails.CurrentItem as DataRowView;
                string x = selectedRow.Row[0].ToString();
                int index = DGVDetails.Items.IndexOf(DGVDetails.CurrentItem);
                // With an empty serial the cursor stays on this row. An alert is shown while units
                // still lack serials; otherwise focus goes to Save.
                if (selectedRow.Row["Serial"].ToString() == "")
                {
                    DataGridColumn myColumn = DGVDetails.ColumnFromDisplayIndex(1);
                    DGVDetails.CurrentCell = new DataGridCellInfo(DGVDetails.Items[index], myColumn);
                    if ((GarreDor.Common.CommonUtil.ConvertToInt(lcltrans.Qty) + GarreDor.Common.CommonUtil.ConvertToInt(lcltrans.Free)) != StkData.Select("Serial<>''").Length)
                    {
                        AppMessages.DisplayAlertMessage(this, "Please Enter the Serial Number...", 0);
                        return;
                    }
                    btnSave.Focus();
                }
                else
                {
                    // With a filled serial, the cursor moves to the serial cell of the next row
                    // and scrolls it into view. After the last row, focus goes to Save instead.
                    if (DGVDetails.Items.Count - 1 != index)
                    {
                        DataGridColumn myColumn = DGVDetails.ColumnFromDisplayIndex(1);
                        DGVDetails.CurrentCell = new DataGridCellInfo(DGVDetails.Items[index + 1], myColumn);
                        DGVDetails.ScrollIntoView(DGVDetails.Items[index + 1], DGVDetails.Columns[1]);
                    }
                    else
                    {
                        btnSave.Focus();
                    }
                }
            }
            else if (e.Key == Key.Delete)
            {
                // Delete only clears the Serial of the current row and keeps the row and its TSID.
                // The row count therefore stays at the unit count, and the count label is
                // refreshed.
                DGVDetails.CommitEdit(DataGridEditingUnit.Row, true);
                e.Handled = true;
                DataRowView selectedRow = DGVDetails.CurrentItem as DataRowView;
                string x = selectedRow.Row[0].ToString();
                int index = DGVDetails.Items.IndexOf(DGVDetails.CurrentItem);
                selectedRow.Row["Serial"] = "";
                Qtyupdate();
                if (DGVDetails.Items.Count - 1 != index)
                {
                    DataGridColumn myColumn = DGVDetails.ColumnFromDisplayIndex(1);
                    DGVDetails.CurrentCell = new DataGridCellInfo(DGVDetails.Items[index + 1], myColumn);
                    DGVDetails.ScrollIntoView(DGVDetails.Items[index + 1], DGVDetails.Columns[1]);
                }
                else
                {
                    btnSave.Focus();
                }
            }
        }
    }
}
