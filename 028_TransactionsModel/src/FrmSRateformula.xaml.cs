/*
 * Shows the selling rate formulas computed for one transaction and returns the rate and short name
 * of the one the user marks. Loadformula reads the formula list from the GetSRateformula
 * procedure, evaluates each formula against the TransactionData's public properties, and builds a
 * table that feeds the grid. The Space key and CheckBox_Click keep at most one row marked.
 * btnSave_Click then copies that row's FRate and ShtName into RtnRate and StrRateType. Callers
 * that want a rate without showing the window can call GetFormulaRate instead; closing the window
 * in any way raises BatchFinished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using GarreDor.Common;
using System.Data;
using System.Globalization;

namespace TransactionsModel
{
    /// <summary>
    /// Window that lists the selling rate formulas and lets the user pick one.
    /// </summary>
    ///
    public partial class FrmSRateformula : Window
    {
        private int ProductCode;
        private decimal _RtnRate = 0;

        /// <summary>
        /// Table shared by the grid, the key and checkbox handlers and btnSave_Click; it is
        /// replaced whenever Loadformula runs.
        /// </summary>
        DataTable StkData;
        public decimal RtnRate { get { return _RtnRate; } set { _RtnRate = value; } }

        private string _StrRateType = "";
        public string StrRateType { get { return _StrRateType; } set { _StrRateType = value; } }
        /// <summary>
        /// Replaced by the constructor's argument; every formula reads its parameter values from
        /// this object.
        /// </summary>
        TransactionData TmpStockData = new TransactionData();
        /// <summary>
        /// Constructor expects the transaction data whose formula rates are to be evaluated.
        /// </summary>
        /// <param name="Trandata"></param>
        public FrmSRateformula(TransactionData Trandata)
        {
            InitializeComponent();
            TmpStockData = Trandata;

            StkData = new DataTable();
            this.Closing += new System.ComponentModel.CancelEventHandler(this.BatchWindow_Closing);
            this.Loaded += new RoutedEventHandler(this.BatchWindow_Loaded);
            this.KeyDown += new KeyEventHandler(StockAdjWindow_KeyDown);
            this.ContentRendered += new EventHandler(StockAdjWindow_ContentRendered);
            DGVRtn.PreviewKeyDown += new KeyEventHandler(DGVRtn_PreviewKeyDown);
        }

        /// <summary>
        /// Space toggles Mark on the current row; marking a row clears Mark on every row with a
        /// different FID, so only one formula can be chosen.
        /// </summary>
        private void DGVRtn_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                System.Data.DataRowView dr = DGVRtn.Items[DGVRtn.Items.IndexOf(DGVRtn.CurrentItem)] as System.Data.DataRowView;
                if (dr != null)
                {
                    // Mark is a bool column, so a set value prints as "True".
                    if (dr["Mark"].ToString() == "True")
                    {
                        dr["Mark"] = 0;
                    }
                    else
                    {
                        dr["Mark"] = 1;
                        foreach (DataRow row in StkData.Rows)
                        {
                            if (row["FID"].ToString() != dr["FID"].ToString())
                            {
                                row["Mark"] = 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Evaluates the formulas without showing the window and takes the first row's FRate as
        /// RtnRate; an empty or failed load leaves RtnRate unchanged.
        /// </summary>
        public void GetFormulaRate(int Formulaid=0)
        {
                     
            StkData = new DataTable();
            StkData = Loadformula(TmpStockData, Formulaid);
            if (StkData != null && StkData.Rows.Count > 0)
            {
                _RtnRate = CommonUtil.ConvertToDecimal(StkData.Rows[0]["FRate"].ToString());
            }
            
        }

        private DataTable Loadformula(TransactionData Trandata, int Formulaid = 0)
        {
            DataTable StkData;
            try
            {

            StkData = new DataTable();
            StkData.Clear();
            StkData.Columns.Clear();
            StkData.Columns.Add("Mark", typeof(bool));
            StkData.Columns.Add("FormulaName", typeof(string));
            StkData.Columns.Add("CRate", typeof(decimal));
            StkData.Columns.Add("FRate", typeof(decimal));
            StkData.Columns.Add("DRate", typeof(decimal));
            StkData.Columns.Add("FID", typeof(int));
            StkData.Columns.Add("ShtName", typeof(string));

            List<KeyValuePair> Params = new List<KeyValuePair>();
            Params.Add(new KeyValuePair("@Id", Formulaid));

            DataTable RspMaster = new DatabaseUtil().ExecuteProcedure("GetSRateformula",Params);
            foreach (DataRow Res in RspMaster.Rows)
            {
                DataRow l_dr = StkData.NewRow();
                l_dr["FID"] = Res["SRF_ID"].ToString();
                l_dr["Mark"] = 0;
                l_dr["FormulaName"] = Res["SRF_Name"].ToString();
                l_dr["CRate"] = Trandata.SRate;
                l_dr["ShtName"] = Res["SRF_ShtName"].ToString();
                
                // For "FN" rows, each comma-separated name in SRF_Paramater that matches a
                // TransactionData property is replaced in the text by that property's value as a
                // literal, and the result is evaluated with a SELECT of SRF_FunctionName. For
                // example, "SRate" with SRate 12.5 becomes "Select <function>(12.5)".
                if (Res["SRF_FNtype"].ToString() == "FN")
                {
                    string formulastr = Res["SRF_Paramater"].ToString();
                    string[] formula = Res["SRF_Paramater"].ToString().Split(',');
                    foreach (string word in formula)
                    {
                        Type type = Trandata.GetType();
                        System.Reflection.MemberInfo[] MyObject = type.GetProperties();
                        System.Reflection.MemberInfo Match = Array.FindAll(MyObject, c => c.Name.ToString() == word).FirstOrDefault();
                        if (Match != null)
                        {
                            System.Reflection.PropertyInfo propertyInfo = type.GetProperty(Match.Name.ToString());
                            formulastr = formulastr.Replace(propertyInfo.Name, ToSqlLiteral(propertyInfo.GetValue(Trandata, null)));
                        }
                    }
                    string strQry1 = "Select " + Res["SRF_FunctionName"].ToString() + "(" + formulastr + ")";
                    DataTable Dtfrate = new DatabaseUtil().ExecuteQuery(strQry1, false);
                    if (Dtfrate != null && Dtfrate.Rows.Count > 0)
                    {
                        // The first cell of the first result row is rounded to two decimals; with
                        // no result, FRate is left unset.
                        l_dr["FRate"] = Math.Round(CommonUtil.ConvertToDecimal(Dtfrate.Rows[0][0].ToString()),2);
                    }
                }
                else if (Res["SRF_FNtype"].ToString() == "PR")
                {
                    List<KeyValuePair> Formula = new List<KeyValuePair>();
                    string[] formula = Res["SRF_Paramater"].ToString().Split(',');
                    foreach (string word in formula)
                    {
                        Type type = Trandata.GetType();
                        System.Reflection.MemberInfo[] MyObject = type.GetProperties();
                        System.Reflection.MemberInfo Match = Array.FindAll(MyObject, c => c.Name.ToString() == word).FirstOrDefault();
                        if (Match != null)
                        {
                            System.Reflection.PropertyInfo propertyInfo = type.GetProperty(Match.Name.ToString());
                            Formula.Add(new KeyValuePair("@" + propertyInfo.Name.ToString(), propertyInfo.GetValue(Trandata, null).ToString()));
                        }
                    }
                    DataTable Dtfrate = new DatabaseUtil().ExecuteProcedure(Res["SRF_FunctionName"].ToString(), Formula);
                    if (Dtfrate != null && Dtfrate.Rows.Count > 0)
                    {
                         l_dr["FRate"] = Math.Round(CommonUtil.ConvertToDecimal(Dtfrate.Rows[0][0].ToString()),2);
                    }
                }
                // Example: CRate 120.00 and a formula result of 100.456 give FRate 100.46 and
                // DRate 19.54.
                l_dr["DRate"] = CommonUtil.ConvertToDecimal(l_dr["CRate"].ToString()) - CommonUtil.ConvertToDecimal(l_dr["FRate"].ToString());
                StkData.Rows.Add(l_dr);
            }
            return StkData;
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
                return null;
            }

        }

        /// <summary>
        /// Renders a property value as text to splice into the FN query. Null becomes NULL. Numbers
        /// use the invariant culture, so 12.5 stays "12.5" in any locale. DateTime becomes a quoted
        /// ISO-style timestamp. Anything else becomes an N'' string with single quotes doubled,
        /// e.g. a'b becomes N'a''b'.
        /// </summary>
        private static string ToSqlLiteral(object value)
        {
            if (value == null) return "NULL";
            if (value is decimal || value is double || value is float || value is int || value is long || value is short || value is byte)
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            if (value is DateTime)
                return "'" + ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'";
            return "N'" + value.ToString().Replace("'", "''") + "'";
        }

        private void StockAdjWindow_ContentRendered(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Escape and F3 raise the Cancel and Save button clicks, so keyboard and mouse follow the
        /// same path.
        /// </summary>
        private void StockAdjWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                btnCancel.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                return;
            }

            if (e.Key == Key.F3)
            {
                btnSave.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                return;
            }
        }

        /// <summary>
        /// Loads the formulas for the transaction and displays them to the user.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BatchWindow_Loaded(object sender, RoutedEventArgs e)
        {
            StkData = Loadformula(TmpStockData, 0);
            DGVRtn.ItemsSource = StkData != null ? StkData.DefaultView : null;
            if (StkData != null && StkData.Rows.Count > 0)
            {
                DGVRtn.Focus();
                DGVRtn.Items.IndexOf(DGVRtn.CurrentItem);
                DataGridColumn setFavQtyColumn = DGVRtn.ColumnFromDisplayIndex(1);
                DGVRtn.CurrentCell = new DataGridCellInfo(DGVRtn.Items[0], setFavQtyColumn);
                DGVRtn.BeginEdit();
            }
        }

        /// <summary>
        /// Runs on every close, whether from Save, Cancel, Escape or the title bar, so
        /// BatchFinished listeners are always told.
        /// </summary>
        private void BatchWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // notify that the batch window has been closed
            RaiseBatchFinishedEvent();
        }

        /// <summary>
        /// Takes the rate and short name of the marked formula and closes the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            int _Mark = 0;
            foreach (DataRow row in StkData.Rows)
            {
                if (row["Mark"].ToString() == "True")
                {
                    _Mark = _Mark + 1;
                    _RtnRate = CommonUtil.ConvertToDecimal(row["FRate"].ToString());
                    _StrRateType = row["ShtName"].ToString();
                    this.Close();
                }
            }
            if (_Mark == 0)
            {
                AppMessages.DisplayMessage("Warning", "Warning", "Select any one..");
            }
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // A rate of 0 tells the caller that nothing was chosen.
            _RtnRate = 0;
            this.Close();
        }

        public delegate void BatchFinishedEventHandler();
        public event BatchFinishedEventHandler BatchFinished;
                
        /// <summary>
        /// Raises an event that notifies all listeners when the user completes or cancels the batch window.
        /// </summary>
        public void RaiseBatchFinishedEvent()
        {
            if (BatchFinished != null)
            {
                BatchFinished();
            }
        }

        private bool ValidateValue()
        {
            return false;
        }

        private void txtExpiry_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }

        /// <summary>
        /// When a row checkbox becomes checked, clears Mark on every row whose FID differs from the
        /// current row, giving the same single selection as the Space key; any exception is
        /// swallowed.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                CheckBox ckb = (CheckBox)sender;
                if (ckb.IsChecked == true && ckb.IsChecked != null)
                {
                    System.Data.DataRowView dr = DGVRtn.Items[DGVRtn.Items.IndexOf(DGVRtn.CurrentItem)] as System.Data.DataRowView;
                    if (dr != null)
                    {
                        foreach (DataRow row in StkData.Rows)
                        {
                            if (row["FID"].ToString() != dr["FID"].ToString())
                            {
                                row["Mark"] = 0;
                            }
                        }
                    }
                }
            }
            catch
            {
            }


        }
    }
}
