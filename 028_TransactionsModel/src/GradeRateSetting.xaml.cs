/*
 * Shows the grade-wise rates for the product of one transaction line, lets the user adjust them,
 * and writes them back through a stored procedure. The constructor keeps the transaction and wires
 * the window events. Loaded calls LoadData, which rebuilds the shared StkData table from
 * "GetGradeRateForPur" and derives each grade's rate from a base rate of the transaction plus a
 * percentage. Grid key handling recalculates, clears or moves between rates. Save, F3 or
 * AutoSaveData then runs SaveData, which checks the rates against the purchase rate and MRP before
 * writing each row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreDor.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Data;
using System.ComponentModel;

namespace TransactionsModel
{
    public partial class GradeRateSetting : Window
    {
        /// <summary>
        /// The single table the grid shows. LoadData empties and rebuilds this same instance
        /// instead of assigning a new one, so the setter and its notification are not involved in a
        /// reload.
        /// </summary>
        private DataTable _StkData = new DataTable();
        /// <summary>
        /// Source of the product code, the MRP, PTR, PTS, sales and purchase rates, BaseUnit and
        /// MustMRP used in loading, calculation and validation.
        /// </summary>
        TransactionData lcltrans;
        long intseqno;
        int inttranid;
        /// <summary>
        /// When true, the window works without the user: no focus changes or messages, rows that
        /// fail a check are marked rather than stopping the save, and the window is not closed.
        /// </summary>
        bool AutoSave = false;
        public DataTable DtSerialCode;
      
        public GradeRateSetting(TransactionData trans, long seqno, int tranid, bool autosave = false)
        {
            InitializeComponent();
            lcltrans = trans;
            intseqno = seqno;
            inttranid = tranid;
            AutoSave = autosave;
            // The window is its own DataContext so that XAML bindings can reach StkData.
            this.DataContext = this;
            // Newlines in the product name are replaced so the label stays on one line.
            lblProduct.Text = lcltrans.ProductName.Replace("\n", " ");
            lblProductRate.Text = "MRP :" + lcltrans.MRPRate.ToString() + "   Pur.Rate :" + lcltrans.Rate.ToString() + "   Sal.Rate :" + lcltrans.SRate.ToString();
            this.Closing += new System.ComponentModel.CancelEventHandler(OfferWindow_Closing);
            Loaded += new RoutedEventHandler(OfferWindow_Loaded);
            this.KeyDown += new System.Windows.Input.KeyEventHandler(OfferWindow_KeyDown);
        }

        /// <summary>
        /// Runs the load and the save itself, because the Loaded event that normally triggers
        /// LoadData is only raised when the window is shown. It returns true whatever SaveData
        /// marked or skipped.
        /// </summary>
        public bool AutoSaveData()
        {
            LoadData();
            SaveData();
            return true;
        }
        #region NotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public DataTable StkData
        {
            get { return _StkData; }
            set
            {
                _StkData = value;
                NotifyPropertyChanged("StkData");
            }
        }
        #endregion

        /// <summary>
        /// Rows are cleared before the columns so the schema is rebuilt on an empty table.
        /// Rebuilding the columns lets Reset call this again without adding duplicate columns.
        /// </summary>
        private void LoadData()
        {
            StkData.Clear();
            StkData.Columns.Clear();
            // Rate is the editable value that gets saved. CurrentRate is the base rate it was
            // derived from. TS carries the source ProdID, which is later sent as @ID. Validation
            // "1" means the row may be written.
            StkData.Columns.Add("SNo", typeof(int));
            StkData.Columns.Add("GradeName", typeof(string));            
            StkData.Columns.Add("Rate", typeof(decimal));
            StkData.Columns.Add("PreRate", typeof(decimal));
            StkData.Columns.Add("GradeCode", typeof(int));
            StkData.Columns.Add("increasepre", typeof(decimal));
            StkData.Columns.Add("increaseOn", typeof(string)); 
            StkData.Columns.Add("Pcode", typeof(int));
            StkData.Columns.Add("Remarks", typeof(string));
            StkData.Columns.Add("TS", typeof(int));
            StkData.Columns.Add("Validation", typeof(int));
            StkData.Columns.Add("CurrentRate", typeof(decimal));
       
            List<GarreDor.Common.KeyValuePair> sqlParams = new List<GarreDor.Common.KeyValuePair>();           
            sqlParams.Add(new GarreDor.Common.KeyValuePair("@productcode", lcltrans.ProductCode));
            sqlParams.Add(new GarreDor.Common.KeyValuePair("@CompanyCode", GlobalVariables.companyCode));           
            DatabaseUtil objdatabaseutil = new DatabaseUtil();
            DataSet ds = objdatabaseutil.ExecuteDataSetProcedure("GetGradeRateForPur", sqlParams,false);
            // With no table or no rows returned, the grid keeps only the empty schema.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                int slno = 0;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    DataRow drow = StkData.NewRow();
                    // SNo is 1-based. The second row gets 2.
                    drow["SNo"] = slno + 1;
                    drow["GradeName"] = dr["GName"].ToString();                   
                    // Values are set as strings and converted to the typed column types by the
                    // DataTable.
                    drow["PreRate"] = dr["PreRate"].ToString();
                    drow["GradeCode"] = dr["GCode"].ToString();
                    drow["increasepre"] = dr["CGrd_increasepre"].ToString();
                    drow["increaseOn"] = dr["CGrd_increaseOn"].ToString();
                    drow["Pcode"] = dr["Pcode"].ToString();
                    drow["TS"] = dr["ProdID"].ToString();
                    drow["Validation"] = "1";
                    // increaseOn picks the base rate by exact, case-sensitive match on "MRP",
                    // "PTR", "PTS", "Sales Rate" or "Purchase Rate". Any other value leaves Rate,
                    // Remarks and CurrentRate empty. Example: "MRP" with increasepre 10, MRPRate
                    // 110 and BaseUnit 1 gives Rate 121.00 and Remarks "MRP 10 % Cur :110".
                    if (dr["CGrd_increaseOn"].ToString().Equals("MRP"))
                    {
                        drow["Rate"] = GetRatevalue(lcltrans.MRPRate, CommonUtil.ConvertToDecimal(dr["CGrd_increasepre"].ToString()));
                        drow["Remarks"] = dr["CGrd_increaseOn"].ToString() + " " + dr["CGrd_increasepre"].ToString() + " % Cur :" + lcltrans.MRPRate.ToString();
                        drow["CurrentRate"] = lcltrans.MRPRate;
                    }
                    else if (dr["CGrd_increaseOn"].ToString().Equals("PTR"))
                    {
                        drow["Rate"] = GetRatevalue(lcltrans.PTR, CommonUtil.ConvertToDecimal(dr["CGrd_increasepre"].ToString()));
                        drow["Remarks"] = dr["CGrd_increaseOn"].ToString() + " " + dr["CGrd_increasepre"].ToString() + " % Cur :" + lcltrans.PTR.ToString();
                        drow["CurrentRate"] = lcltrans.PTR;
                    }
                    else if (dr["CGrd_increaseOn"].ToString().Equals("PTS"))
                    {
                        drow["Rate"] = GetRatevalue(lcltrans.PTS, CommonUtil.ConvertToDecimal(dr["CGrd_increasepre"].ToString()));
                        drow["Remarks"] = dr["CGrd_increaseOn"].ToString() + " " + dr["CGrd_increasepre"].ToString() + " % Cur :" + lcltrans.PTS.ToString();
                        drow["CurrentRate"] = lcltrans.PTS;
                    }
                    else if (dr["CGrd_increaseOn"].ToString().Equals("Sales Rate"))
                    {
                        drow["Rate"] = GetRatevalue(lcltrans.SRate, CommonUtil.ConvertToDecimal(dr["CGrd_increasepre"].ToString()));
                        drow["Remarks"] = dr["CGrd_increaseOn"].ToString() + " " + dr["CGrd_increasepre"].ToString() + " % Cur :" + lcltrans.SRate.ToString();
                        drow["CurrentRate"] = lcltrans.SRate;
                    }
                    else if (dr["CGrd_increaseOn"].ToString().Equals("Purchase Rate"))
                    {
                        drow["Rate"] = GetRatevalue(lcltrans.Rate, CommonUtil.ConvertToDecimal(dr["CGrd_increasepre"].ToString()));
                        drow["Remarks"] = dr["CGrd_increaseOn"].ToString() + " " + dr["CGrd_increasepre"].ToString() + " % Cur :" + lcltrans.Rate.ToString();
                        drow["CurrentRate"] = lcltrans.Rate;
                    }
                    StkData.Rows.Add(drow);
                    slno = slno + 1;
                }
            }
            
            // In interactive use the first row's cell at display index 2 becomes current, so
            // typing starts on the first rate.
            if (!AutoSave)
            {
                DGVDetails.Focus();
                if (DGVDetails.Items.Count > 0)
                {
                    System.Windows.Controls.DataGridColumn dgc = DGVDetails.ColumnFromDisplayIndex(2);
                    DGVDetails.CurrentCell = new System.Windows.Controls.DataGridCellInfo(DGVDetails.Items[0], dgc);
                }
            }
        }

        void OfferWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadData();            
        }

        /// <summary>
        /// Converts the rate to one base unit, then adds the percentage. Example: ActRate 120,
        /// BaseUnit 10, IncreasePre 5 gives 12 + 0.6 = 12.60. A zero or negative rate, or a zero
        /// percentage, returns 0. A BaseUnit of 0 makes the division throw DivideByZeroException.
        /// </summary>
        private decimal GetRatevalue(decimal ActRate, decimal IncreasePre)
        {
            decimal Retvalue = 0;
            if (ActRate > 0 && IncreasePre != 0)
            {
                decimal ratesingleunit = ActRate / lcltrans.BaseUnit;
                decimal ratepercentage = ratesingleunit * IncreasePre / 100;
                Retvalue = ratesingleunit + ratepercentage;
            }
            // decimal.Round with two places uses banker's rounding, so 12.345 becomes 12.34.
            return decimal.Round(Retvalue, 2);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            SaveData();
        }

        /// <summary>
        /// All checks run before any database write. An interactive abort at any check therefore
        /// leaves every row unsaved.
        /// </summary>
        private void SaveData()
        {
            // Each Rate is rewritten through CommonUtil.ConvertToDecimal before the filter
            // expressions below compare it numerically.
            foreach (DataRow dr in StkData.Rows)
            {
                dr["Rate"] = CommonUtil.ConvertToDecimal(dr["Rate"].ToString());
            }            
            // Interactive saves refuse any negative rate. Auto-save sets negatives to 0 instead,
            // which keeps them out of the "Rate<>0" save loop.
            if (StkData.Select("Rate<0").Length > 0)
            {
                if (!AutoSave)
                {
                    AppMessages.DisplayErrorMessage(this, "Negative value not Allowed...");
                    return;
                }
                else
                {
                    foreach (DataRow dr in StkData.Select("Rate<0"))
                    {
                        dr["Rate"] = 0;
                    }
                }
            }
            // Only nonzero rates are checked. A rate below the transaction's purchase rate fails
            // when AllowBelowpurrate is "0". Example: Rate 95 against purchase rate 100 shows an
            // error, or in auto-save sets Validation to "0".
            foreach (DataRow dr in StkData.Select("Rate<>0"))
            {
                decimal amt = CommonUtil.ConvertToDecimal(dr["Rate"].ToString());
                if (amt < lcltrans.Rate && GlobalVariables.GetConfiguration("AllowBelowpurrate").Equals("0"))
                {
                    if (!AutoSave)
                    {
                        AppMessages.DisplayErrorMessage(this, "Sale Rate Should be Greater than Purchase Rate");
                        return;
                    }
                    else
                        dr["Validation"] = "0";
                }
                // The MRP ceiling applies only when the product is MustMRP and
                // Allowratemorethanmrp is "0". The rate fails when it exceeds MRPRate.
                if (lcltrans.MustMRP && GlobalVariables.GetConfiguration("Allowratemorethanmrp").Equals("0"))
                {
                    if (lcltrans.MRPRate < amt)
                    {
                        if (!AutoSave)
                        {
                            AppMessages.DisplayErrorMessage(this, "MRP Should be Greater than Sales Rate");
                            return;
                        }
                        else
                            dr["Validation"] = "0";
                    }
                }               
            }
            // Zero rates are never written. This prompt only lets the user confirm that, and
            // auto-save skips it.
            if (StkData.Select("Rate=0").Length > 0)
            {
                if (!AutoSave)
                {
                    bool yes = AppMessages.DisplayConfirmMessage("Save", "Save ", "Some Grade Rate Are Zero.. \n Do you Sure to Update", "No");
                    if (!yes)
                        return;
                }
            }
            // Rows are written one SaveProdGradeRate call each, and only when they are nonzero and
            // still hold Validation "1".
            foreach (DataRow dr in StkData.Select("Rate<>0"))
            {
                if (dr["Validation"].ToString() == "1")
                {
                    List<GarreDor.Common.KeyValuePair> sqlParams = new List<GarreDor.Common.KeyValuePair>();
                    sqlParams.Add(new GarreDor.Common.KeyValuePair("@ID", dr["TS"].ToString()));
                    sqlParams.Add(new GarreDor.Common.KeyValuePair("@GradeCode", dr["GradeCode"].ToString()));
                    sqlParams.Add(new GarreDor.Common.KeyValuePair("@PCode", dr["Pcode"].ToString()));
                    // A head-office company ("HO") sends company code "0". Others send their own
                    // companyCode.
                    if (GlobalVariables.CompanyType.Equals("HO"))
                        sqlParams.Add(new GarreDor.Common.KeyValuePair("@Companycode", "0"));
                    else
                        sqlParams.Add(new GarreDor.Common.KeyValuePair("@Companycode", GlobalVariables.companyCode));
                    sqlParams.Add(new GarreDor.Common.KeyValuePair("@Srate", dr["Rate"].ToString()));
                    sqlParams.Add(new GarreDor.Common.KeyValuePair("@IncPer", dr["increasepre"].ToString()));
                    DatabaseUtil objdatabaseutil = new DatabaseUtil();
                    objdatabaseutil.ExecuteNonQueryProcedure("SaveProdGradeRate", sqlParams);
                }
            }
            // The success message and Close happen only in interactive mode. Auto-save leaves the
            // window to its caller.
            if (!AutoSave)
            {
                AppMessages.DisplayAlertMessage(this, "Grade Rate Updated successfully ", 1);
                Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Enter or Return moves focus to the next field through CommonUtil.MoveNextField.
        /// </summary>
        private void txt_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                GarreDor.Common.CommonUtil.MoveNextField();
            }
        }

        private void OfferWindow_Closing(object sender, CancelEventArgs e)
        {
            
        }

        /// <summary>
        /// F3 and Escape raise the buttons' Click events, so the same handlers as mouse clicks run.
        /// </summary>
        private void OfferWindow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.F3)
            {
                btnSave.RaiseEvent(new System.Windows.RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
            else if (e.Key == Key.Escape)
            {
                btnCancel.RaiseEvent(new System.Windows.RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }

        public event OfferFinishedEventHandler OfferFinished;
        public delegate void OfferFinishedEventHandler();
        /// <summary>
        /// Invokes OfferFinished only when it has subscribers.
        /// </summary>
        public void RaiseOfferFinishedEvent()
        {
            if (OfferFinished != null)
            {
                OfferFinished();
            }
        }

        /// <summary>
        /// Commits the whole row when a bound target updates, so an edited cell value reaches the
        /// underlying DataRow.
        /// </summary>
        private void IsIntermediatePointFixedByBracketDataGrid_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            DataGrid dg = (DataGrid)sender;
            dg.CommitEdit(DataGridEditingUnit.Row, true);
        }

        /// <summary>
        /// Enter is marked handled after committing the row, which stops the DataGrid's own Enter
        /// navigation so this handler controls where focus goes.
        /// </summary>
        private void myGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                DGVDetails.CommitEdit(DataGridEditingUnit.Row, true);
                e.Handled = true;
                DataRowView rowSelected = DGVDetails.CurrentItem as DataRowView; //returns selected row
                if (rowSelected == null)
                    return;
                string pCode = rowSelected.Row[0].ToString();
                int index = DGVDetails.Items.IndexOf(DGVDetails.CurrentItem);
                // Enter on display index 2 replaces Rate with a value recomputed from CurrentRate
                // and increasepre. With increasepre not above 0, CurrentRate is copied as it
                // stands, without the BaseUnit division that GetRatevalue applies.
                if (DGVDetails.CurrentColumn.DisplayIndex == 2)
                {
                    if (CommonUtil.ConvertToDecimal(rowSelected["increasepre"].ToString())>0)
                        rowSelected["Rate"] = GetRatevalue(CommonUtil.ConvertToDecimal(rowSelected["CurrentRate"].ToString()), CommonUtil.ConvertToDecimal(rowSelected["increasepre"].ToString()));
                    else
                        rowSelected["Rate"] = rowSelected["CurrentRate"].ToString();

                    // Moves to the same column on the next row. On the last row, focus goes to the
                    // Save button.
                    if (DGVDetails.Items.Count - 1 != index)
                    {
                        System.Windows.Controls.DataGridColumn dgc = DGVDetails.ColumnFromDisplayIndex(2);
                        DGVDetails.CurrentCell = new System.Windows.Controls.DataGridCellInfo(DGVDetails.Items[index + 1], dgc);
                        DGVDetails.ScrollIntoView(DGVDetails.Items[index + 1], DGVDetails.Columns[1]);
                    }
                    else
                        btnSave.Focus();
                }
                else if(DGVDetails.CurrentColumn.DisplayIndex==3)
                {
                    // Display index 3 only moves down the same column, with no recalculation.
                    if (DGVDetails.Items.Count - 1 != index)
                    {
                        System.Windows.Controls.DataGridColumn dgc = DGVDetails.ColumnFromDisplayIndex(3);
                        DGVDetails.CurrentCell = new System.Windows.Controls.DataGridCellInfo(DGVDetails.Items[index + 1], dgc);
                        DGVDetails.ScrollIntoView(DGVDetails.Items[index + 1], DGVDetails.Columns[1]);
                    }
                    else
                        btnSave.Focus();
                }
            }
            else if (e.Key == Key.Delete)
            {
                // Delete commits the edit, sets the current row's Rate to 0 so SaveData skips it,
                // and then moves to display index 1 on the next row, or to Save on the last row.
                DGVDetails.CommitEdit(DataGridEditingUnit.Row, true);
                e.Handled = true;
                DataRowView rowSelected = DGVDetails.CurrentItem as DataRowView; //returns selected row
                if (rowSelected == null)
                    return;
                string pCode = rowSelected.Row[0].ToString();
                int index = DGVDetails.Items.IndexOf(DGVDetails.CurrentItem);
                // index is a position in the grid. The rate is cleared on the selected row itself,
                // so the grid's sort order does not matter.
                rowSelected["Rate"] = "0";                
                if (DGVDetails.Items.Count - 1 != index)
                {
                    System.Windows.Controls.DataGridColumn dgc = DGVDetails.ColumnFromDisplayIndex(1);
                    DGVDetails.CurrentCell = new System.Windows.Controls.DataGridCellInfo(DGVDetails.Items[index + 1], dgc);
                    DGVDetails.ScrollIntoView(DGVDetails.Items[index + 1], DGVDetails.Columns[1]);
                }
                else
                    btnSave.Focus();
            }
        }

        /// <summary>
        /// Reloads from the database, discarding every edit made in the grid.
        /// </summary>
        private void BnReset_Click(object sender, RoutedEventArgs e)
        {
            LoadData();
        }
               

    }
}
