/*
 * Collects serial numbers for one purchase batch of a product in an editable grid and saves them
 * through stored procedures. On load it builds StkData with Qty blank rows, fills them from
 * GetPurchaseSerial and may lock the serial column. Key handlers then commit edits, step the
 * cursor down the rows and keep lblBatch showing the filled count against Qty. Save requires at
 * least Qty filled serials, no repeated Serial value and no clash with other stored serials of the
 * same product. It then sends the filled rows as a table parameter to UpdatebatchSerial and closes
 * the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GarreDor.Common;

namespace DetailGridView
{
    public partial class PurserialCode : Window
    {
        private long intbatchid;
        private int intQty;
        private int intpcode;
        /// <summary>
        /// Grid rows with SNo, Serial and TSID columns; Loaded rebuilds this same table in place
        /// rather than replacing it.
        /// </summary>
        DataTable _StkData = new DataTable();
        /// <summary>
        /// Built by a Save that passes the count and duplicate checks; a database clash found in
        /// its loop leaves it holding only the serials checked before.
        /// </summary>
        public DataTable DtSerialCode;
        /// <summary>
        /// Qty sets how many blank rows are pre-created and the fewest filled serials Save demands.
        /// Pname is shown on one line with its newlines turned into spaces.
        /// </summary>
        public PurserialCode(int batchid, int Qty, int PCode,string Pname)
        {
            InitializeComponent();
            intbatchid = batchid;
            intQty = Qty;
            intpcode = PCode;
            this.DataContext = this;
            lblProduct.Text = Pname.Replace("\n", " ");
            this.Closing += new System.ComponentModel.CancelEventHandler(OfferWindow_Closing);
            this.Loaded += new System.Windows.RoutedEventHandler(OfferWindow_Loaded);
            this.KeyDown += new System.Windows.Input.KeyEventHandler(OfferWindow_KeyDown);
        }
        /// <summary>
        /// Shows "Qty / filled": Qty 5 with three non-empty serials gives "5 / 3". Rows whose
        /// Serial is still DBNull or "" are not counted. Any error leaves the label unchanged.
        /// </summary>
        private void Qtyupdate()
        {
            try
            {
                string myline = "";
                myline = intQty.ToString();
                myline = myline + " / " + StkData.Select("Serial<>''").Length.ToString();
                lblBatch.Text = myline;
            }
            catch { }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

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
        private void OfferWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing rows and columns first lets the table be rebuilt from scratch each time
            // Loaded fires.
            StkData.Clear();
            StkData.Columns.Clear();
            StkData.Columns.Add("SNo", typeof(Int32));
            StkData.Columns.Add("Serial", typeof(String));
            StkData.Columns.Add("TSID", typeof(Int32));
            for (int i = 0; i < intQty; i++)
            {
                DataRow drNew = StkData.NewRow();
                drNew["SNo"] = i + 1;
                // New rows start with TSID 0 and a DBNull Serial; only rows filled from the
                // database get a real serial ID.
                drNew["TSID"] = 00;
                StkData.Rows.Add(drNew);
            }

            List<GarreDor.Common.KeyValuePair> ParmsD = new List<GarreDor.Common.KeyValuePair>();
            ParmsD.Add(new GarreDor.Common.KeyValuePair("@CompanyCode", GlobalVariables.companyCode));
            ParmsD.Add(new GarreDor.Common.KeyValuePair("@TranYear", GlobalVariables.TranYear));
            ParmsD.Add(new GarreDor.Common.KeyValuePair("@batchid", intbatchid));
            // Only company, year and batch narrow this lookup; the last three parameters go as
            // empty strings.
            ParmsD.Add(new GarreDor.Common.KeyValuePair("@Seqno", ""));
            ParmsD.Add(new GarreDor.Common.KeyValuePair("@Sno", ""));
            ParmsD.Add(new GarreDor.Common.KeyValuePair("@trantype", ""));


            System.Data.DataSet tbl5 = new GarreDor.Common.DatabaseUtil().ExecuteDataSetProcedure("GetPurchaseSerial", ParmsD, false);
            // A null DataSet, no tables or no rows all leave the Qty blank rows as they are.
            if (tbl5!=null)
            {
            if (tbl5.Tables.Count > 0)
            {
                if (tbl5.Tables[0].Rows.Count > 0)
                {
                    int SNo = 0;
                    foreach (DataRow dr in tbl5.Tables[0].Rows)
                    {
                        // The result can hold more rows than intQty. Those extra rows are
                        // appended; Save asks only that at least intQty serials are filled.
                        if (SNo < StkData.Rows.Count)
                        {
                            StkData.Rows[SNo]["Serial"] = dr["Bts_serial"].ToString();
                            StkData.Rows[SNo]["TSID"] = dr["Bts_serialID"].ToString();
                        }
                        else
                        {
                            DataRow dr1 = StkData.NewRow();
                            dr1["SNo"] = SNo + 1;
                            dr1["Serial"] = dr["Bts_serial"].ToString();
                            dr1["TSID"] = dr["Bts_serialID"].ToString();
                            StkData.Rows.Add(dr1);
                        }
                        SNo++;
                    }
                    // If any returned row has Bts_seqno 0, the Serial column becomes read-only for
                    // grid editing. The Delete key handler still writes the row directly.
                    if (tbl5.Tables[0].Select("Bts_seqno=0").Length != 0)
                    {

                        clmSerial.IsReadOnly = true;

                    }
                }
            }
            }
            // Puts the cursor on display column 1 of the first row. This needs at least one row,
            // which exists whenever Qty or the stored result count is above zero.
            DGVDetails.Focus();
            DataGridColumn firstColumn = DGVDetails.ColumnFromDisplayIndex(1);
            DGVDetails.CurrentCell = new DataGridCellInfo(DGVDetails.Items[0], firstColumn);
            Qtyupdate();

        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Save is allowed only when at least intQty serials are non-empty.
            if (intQty > StkData.Select("Serial<>''").Length)
            {
                AppMessages.DisplayAlertMessage(this, "Please Update Serial Number...");
                return;
            }

            // Groups every row by its Serial value, blank ones included. Two rows left as DBNull,
            // or two cleared to "" by Delete, are reported as duplicates just like two equal
            // serials.
            System.Collections.Generic.IEnumerable<System.Linq.IGrouping<object, DataRow>> query = from r in StkData.AsEnumerable() group r by r[1] into groupToFindDuplicate where groupToFindDuplicate.Count() > 1 select groupToFindDuplicate;

            if (query.Any())
            {
                AppMessages.DisplayAlertMessage(this, "Duplicate found for Serial Number");
            }
            else
            {
                DataRow drRcdDetail;
                int intOrdCount;
                DataRow drNew;
                DtSerialCode = new DataTable();
                DtSerialCode.Clear();
                DtSerialCode.Columns.Clear();
                DtSerialCode.Columns.Add("Bts_batchid", typeof(System.String));
                DtSerialCode.Columns.Add("Bts_Serial", typeof(System.String));
                DtSerialCode.Columns.Add("Bts_Pcode", typeof(System.String));
                // Only non-empty serials are checked and sent, so blank rows beyond the Qty filled
                // ones are dropped.
                DataRow[] dr = StkData.Select("Serial<>''");
                for (int i = 0; i < dr.Length; i++)
                {
                    drRcdDetail = dr[i];

                    // Counts stored rows of the same product with this serial but a different
                    // serial ID, so a row loaded from the database skips its own record. The first
                    // hit aborts the whole Save before anything is written.
                    intOrdCount = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select Count(0) From Batch_Serial Where  Bts_ProdCode=" + intpcode.ToString() + " and Bts_Serial='" + drRcdDetail["Serial"].ToString().Replace("'", "''") + "' and Bts_serialID<>" + drRcdDetail["TSID"].ToString(), "0", false).ToString());
                    if (intOrdCount > 0)
                    {
                        AppMessages.DisplayAlertMessage(this, "Some Serial Number already available..\n" + drRcdDetail["Serial"].ToString());
                        return;
                    }
                    drNew = DtSerialCode.NewRow();
                    drNew["Bts_batchid"] = this.intbatchid;
                    drNew["Bts_Serial"] = drRcdDetail["Serial"].ToString();
                    drNew["Bts_Pcode"] = drRcdDetail["TSID"].ToString();
                    
                    DtSerialCode.Rows.Add(drNew);
                    }

                // Company, year and product code go as scalar parameters, and the collected rows
                // go as the @Serialinfo table parameter.
                List<GarreDor.Common.KeyValuePair> Parms = new List<GarreDor.Common.KeyValuePair>();
                Parms.Add(new GarreDor.Common.KeyValuePair("@companycode", GlobalVariables.companyCode));
                Parms.Add(new GarreDor.Common.KeyValuePair("@tranyear", GlobalVariables.TranYear));
                Parms.Add(new GarreDor.Common.KeyValuePair("@PCode", intpcode));

                List<GarreDor.Common.KeyValuePair> tableParams = new List<GarreDor.Common.KeyValuePair>();
                tableParams.Add(new GarreDor.Common.KeyValuePair("@Serialinfo", DtSerialCode));

                Object objRes = new DatabaseUtil().ExecuteNonQueryProcedure("dbo.UpdatebatchSerial", Parms, tableParams, "@returnresult");

                AppMessages.DisplayAlertMessage("Saved...");
                Close();
            }
        }

        /// <summary>
        /// Cancel uses the same count rule as Save, so it cannot close the window until Qty serials
        /// are filled; nothing is saved.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (intQty > StkData.Select("Serial<>''").Length)
            {
                AppMessages.DisplayAlertMessage(this, "Please Update Serial Number...");
                return;
            }
            this.Close();
        }
        private void Window_ContentRendered(object sender, EventArgs e)
        {
        }

        private void txt_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Return)
            {
                CommonUtil.MoveNextField();
            }
        }

        private void OfferWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void OfferWindow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // F3 anywhere in the window raises btnSave's Click, running the full Save validation.
            if (e.Key == System.Windows.Input.Key.F3)
                btnSave.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        public delegate void OfferFinishedEventHandler();
        public event OfferFinishedEventHandler OfferFinished;

        /// <summary>
        /// Invokes the OfferFinished handlers when any are attached.
        /// </summary>
        public void RaiseOfferFinishedEvent()
        {
            if (OfferFinished != null)
                OfferFinished();
        }
        private void IsIntermediatePointFixedByBracketDataGrid_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            // Commits the pending row edit of the sending grid whenever one of its binding targets
            // updates.
            DataGrid myGrid = (DataGrid)sender;
            myGrid.CommitEdit(DataGridEditingUnit.Row, true);
        }

        private void myGrid_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Return)
            {
                // Enter commits the edit and refreshes the counter. It is marked handled so the
                // grid's own Enter navigation does not also run.
                DGVDetails.CommitEdit(System.Windows.Controls.DataGridEditingUnit.Row, true);
                Qtyupdate();
                e.Handled = true;
                DataRowView dRowView = this.DGVDetails.CurrentItem as DataRowView;
                string strDelvCode = dRowView.Row[0].ToString();
                // This index is the row's position in the grid's current view, used for moving
                // the cursor; the serial itself is read from the row behind the current item.
                int intRowidx = DGVDetails.Items.IndexOf(DGVDetails.CurrentItem);
                // An empty serial keeps the cursor on this row. While fewer than Qty serials are
                // filled it alerts; otherwise focus moves to Save.
                if (dRowView.Row["Serial"].ToString() == "")
                {
                    DataGridColumn firstColumn = DGVDetails.ColumnFromDisplayIndex(1);
                    DGVDetails.CurrentCell = new DataGridCellInfo(DGVDetails.Items[intRowidx], firstColumn);
                    if (intQty > StkData.Select("Serial<>''").Length)
                    {
                        AppMessages.DisplayAlertMessage(this, "Please Enter the Serial Number...");
                        return;
                    }
                    else
                    {
                        btnSave.Focus();
                        return;
                    }
                }
                // A filled serial moves the cursor to display column 1 of the next row and scrolls
                // it into view; on the last row, focus goes to Save instead.
                if (DGVDetails.Items.Count - 1 != intRowidx)
                {
                    DataGridColumn firstColumn = DGVDetails.ColumnFromDisplayIndex(1);
                    DGVDetails.CurrentCell = new DataGridCellInfo(DGVDetails.Items[intRowidx + 1], firstColumn);
                    DGVDetails.ScrollIntoView(DGVDetails.Items[intRowidx + 1], DGVDetails.Columns[1]);
                }
                else
                {
                    btnSave.Focus();
                    return;
                }

            }
            else if (e.Key == System.Windows.Input.Key.Delete)
            {
                // Delete clears only the current row's serial, writing "" rather than DBNull. It
                // then refreshes the counter and advances the same way Enter does.
                DGVDetails.CommitEdit(System.Windows.Controls.DataGridEditingUnit.Row, true);
                e.Handled = true;
                DataRowView dRowView = this.DGVDetails.CurrentItem as DataRowView;
                string strDelvCode = dRowView.Row[0].ToString();
                int intRowidx = DGVDetails.Items.IndexOf(DGVDetails.CurrentItem);
                dRowView.Row["Serial"] = "";
                Qtyupdate();
                if (DGVDetails.Items.Count - 1 != intRowidx)
                {
                    DataGridColumn firstColumn = DGVDetails.ColumnFromDisplayIndex(1);
                    DGVDetails.CurrentCell = new DataGridCellInfo(DGVDetails.Items[intRowidx + 1], firstColumn);
                    DGVDetails.ScrollIntoView(DGVDetails.Items[intRowidx + 1], DGVDetails.Columns[1]);
                }
                else
                {
                    btnSave.Focus();
                    return;
                }

            }
        }

    }
}
