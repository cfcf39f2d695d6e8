/*
 * A WPF dialog for entering or editing one product batch: stock, pack units, purchase and sale
 * rates, MRP and expiry. On load it fills the form through Loaddetails, which reads product data
 * when Batchid is 0 and batch data otherwise. Hidecontrols then hides the batch, unit and expiry
 * inputs when the Batch column width for transaction 2 is zero. Save runs ValidateValue and builds
 * a header and one TransactionData row. It calls Loaddetails again in save mode to fill tax and
 * manufacturer codes, then passes the row to SaveData.SaveCurrentRow and closes on success. Every
 * close raises BatchFinished.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using GarreDor.Common;
using TextBoxWatermarked;

namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for BatchWindow.xaml
    /// </summary>
    public partial class BatchWindow : Window
    {
        /// <summary>
        /// ProductCode 0 means no product was passed in; the product box is then enabled, and
        /// picking a product there sets this field.
        /// </summary>
        int ProductCode;
        string Packing;
        int PackingCode;
        /// <summary>
        /// Batchid 0 marks a new batch; a non-zero id loads an existing batch and changes the stock
        /// check, the quantity and the reason code used on save.
        /// </summary>
        int Batchid;
        string Batch;
        /// <summary>
        /// MustMRP is set by Loaddetails from the product, for a new or an existing batch; it
        /// starts as true.
        /// </summary>
        bool MustMRP = true;
        public delegate void BatchFinishedEventHandler();
        /// <summary>
        /// Single backing delegate for the BatchFinished event; RaiseBatchFinishedEvent invokes it.
        /// </summary>
        private BatchFinishedEventHandler bf;

        /// <summary>
        /// The handlers are attached here so that Loaded fills the form after InitializeComponent
        /// has built the controls. When the ExpiryDateFormat setting is "2", the expiry box takes
        /// full dates; any other value leaves IsValidMonthYear checking month/year entry.
        /// </summary>
        public BatchWindow(int ProductCode, string packing, int PackingCode, int Batchid, string Batch)
        {
            InitializeComponent();
            this.ProductCode = ProductCode;
            this.Packing = packing;
            this.PackingCode = PackingCode;
            this.Batchid = Batchid;
            this.Batch = Batch;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.BatchWindow_Closing);
            this.Loaded += new System.Windows.RoutedEventHandler(this.BatchWindow_Loaded);

            if(GlobalVariables.GetConfiguration("ExpiryDateFormat").Equals("2"))
            {
                txtExpiry.InputType = "DATE";
            }
        }

        /// <summary>
        /// Picks the first field to focus: the batch box for a new batch, the expiry box for an
        /// existing one, or the product box when no product was given. Hidecontrols runs after this
        /// and may move focus to the stock box when the batch fields are hidden.
        /// </summary>
        private void BatchWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (ProductCode != 0)
            {
                TransactionData tdata = new TransactionData();        
                // The TransactionData passed here is discarded; this call matters only for the
                // text boxes it fills.
                this.Loaddetails("New", ref tdata);
                if (Batchid == 0)
                {
                    this.txtBatch.SelectAll = true;
                    this.txtBatch.Focus();
                }
                else
                {
                    this.txtExpiry.SelectAll = true;
                    this.txtExpiry.Focus();
                }
            }
            this.Hidecontrols();
            if (ProductCode == 0)
            {
                this.txtProduct.SelectAll = true;
                this.txtProduct.Focus();
            }
        }

        /// <summary>
        /// Enables product selection when no product was given, then reads the configured width of
        /// the Batch column for transaction 2. A width of 0 collapses the batch, units and expiry
        /// inputs, relabels stock as Qty, and moves the stock, rate and MRP labels into grid row 3
        /// and their boxes into row 4, columns 0 to 3.
        /// </summary>
        private void Hidecontrols()
        {
            if (ProductCode == 0)
            {
                this.txtProduct.IsEnabled = true;
            }
            DatabaseUtil dbutil = new DatabaseUtil();
            int value = CommonUtil.ConvertToInt(dbutil.GetValue("Select td_column_width from tran_dtl where td_tran_id=2 and td_column_name='Batch'", "0", false).ToString());
            if (value == 0)
            {
                this.txtBatch.Visibility = Visibility.Collapsed;
                this.txtUnits.Visibility = Visibility.Collapsed;
                this.lblbatch.Visibility = Visibility.Collapsed;
                this.txtExpiry.Visibility = Visibility.Collapsed;
                this.lblexpiry.Visibility = Visibility.Collapsed;
                // Zero-height rows keep the collapsed controls from leaving a gap in the layout.
                this.RWlable.Height = new System.Windows.GridLength(0);
                this.RWtxtbox.Height = new System.Windows.GridLength(0);
                this.labStock.Text = "Qty";
                this.txtStock.SelectAll = true;
                this.txtStock.Focus();
                Grid.SetColumn(labStock, 0);
                Grid.SetRow(labStock, 3);
                Grid.SetColumn(labprate, 1);
                Grid.SetRow(labprate, 3);
                Grid.SetColumn(labSrate, 2);
                Grid.SetRow(labSrate, 3);
                Grid.SetColumn(labmap, 3);
                Grid.SetRow(labmap, 3);

                Grid.SetColumn(txtStock, 0);
                Grid.SetRow(txtStock, 4);
                Grid.SetColumn(txtPrate, 1);
                Grid.SetRow(txtPrate, 4);
                Grid.SetColumn(txtSrate, 2);
                Grid.SetRow(txtSrate, 4);
                Grid.SetColumn(txtMrp, 3);
                Grid.SetRow(txtMrp, 4);
            }
        }

        /// <summary>
        /// Reads product data for a new batch or batch data for an existing one through a stored
        /// procedure, using only the first row. Mode "New" also writes rates, units and the product
        /// name into the form, and for an existing batch the expiry and batch number as well. Any
        /// other mode, such as the "save" passed by btnSave_Click, fills only data's tax, market
        /// and manufacturer codes and MustMRP, leaving the user's edits in place. When no row comes
        /// back, nothing changes.
        /// </summary>
        private void Loaddetails(string Mode, ref GarreDor.Common.TransactionData data)
        {
            if (Batchid == 0) /*New Batch*/
            {
                // Set before the lookup, so a product that returns no row still requires an MRP.
                MustMRP = true;
                List<GarreDor.Common.KeyValuePair> parameterlist = new List<GarreDor.Common.KeyValuePair>();
                parameterlist.Add(new GarreDor.Common.KeyValuePair("@productcode", ProductCode));
                parameterlist.Add(new GarreDor.Common.KeyValuePair("@companyCode", GlobalVariables.companyCode));
                DatabaseUtil dbutil = new DatabaseUtil();
                DataSet Dset = dbutil.ExecuteDataSetProcedure("getProductData", parameterlist, false);
                if (Dset.Tables[0].Rows.Count > 0)
                {
                    if (Mode == "New")
                    {
                        this.txtSrate.Text = Dset.Tables[0].Rows[0]["PROD_Recent_salrate"].ToString();
                        this.txtPrate.Text = Dset.Tables[0].Rows[0]["PROD_Recent_purrate"].ToString();
                        this.txtMrp.Text = Dset.Tables[0].Rows[0]["prod_recent_MRP"].ToString();
                        this.txtUnits.Text = Dset.Tables[0].Rows[0]["prod_baseunit"].ToString();
                        this.txtProduct.Text = Dset.Tables[0].Rows[0]["Prod_Name"].ToString();
                        // Tag holds the product code as an int, the same way txt_KeyDown stores it
                        // after a pick.
                        this.txtProduct.Tag = int.Parse(Dset.Tables[0].Rows[0]["Prod_code"].ToString());
                    }

                    // Int32.Parse throws a FormatException if one of these code columns holds no
                    // digits, for example when it is null and converts to an empty string.
                    data.TaxCode = Int32.Parse(Dset.Tables[0].Rows[0]["Prod_recent_PurTax"].ToString());
                    data.STaxCode = Int32.Parse(Dset.Tables[0].Rows[0]["Prod_recent_SalTax"].ToString());
                    data.MarketCode = Int32.Parse(Dset.Tables[0].Rows[0]["prod_mfrcode"].ToString());
                    data.MfrCode = Int32.Parse(Dset.Tables[0].Rows[0]["prod_mfrcode"].ToString());

                    // Only a stored value of "1" makes MRP mandatory.
                    MustMRP = Dset.Tables[0].Rows[0]["Prod_MustMRP"].ToString() == "1" ? true : false;
                }
            }
            else /*Existing Batch*/
            {
                List<GarreDor.Common.KeyValuePair> parameterlist = new List<GarreDor.Common.KeyValuePair>();
                parameterlist.Add(new GarreDor.Common.KeyValuePair("@batchid", Batchid));
                DatabaseUtil dbutil = new DatabaseUtil();
                DataSet Dset = dbutil.ExecuteDataSetProcedure("getBatchDetails", parameterlist, false);
                if (Dset.Tables[0].Rows.Count > 0)
                {
                    if (Mode == "New")
                    {
                        this.txtSrate.Text = Dset.Tables[0].Rows[0]["Bat_salerate"].ToString();
                        this.txtPrate.Text = Dset.Tables[0].Rows[0]["bat_purrate"].ToString();
                        this.txtMrp.Text = Dset.Tables[0].Rows[0]["bat_MRp"].ToString();
                        this.txtUnits.Text = Dset.Tables[0].Rows[0]["bat_baseunit"].ToString();

                        // Only the month and year of the stored expiry are shown; the day is
                        // dropped.
                        DateTime ExpiryDate = DateTime.Parse(Dset.Tables[0].Rows[0]["bat_expiry"].ToString());
                        this.txtExpiry.Text = ExpiryDate.ToString("MM/yyyy");

                        this.txtBatch.Text = Batch;
                        // The batch number of an existing batch stays fixed, and no supplier is
                        // asked for.
                        this.txtBatch.IsEnabled = false;
                        this.txtSupplier.Visibility = Visibility.Collapsed;
                        this.labSupName.Visibility = Visibility.Collapsed;
                        this.txtProduct.Text = Dset.Tables[0].Rows[0]["Prod_Name"].ToString();
                        this.txtProduct.Tag = int.Parse(Dset.Tables[0].Rows[0]["Prod_code"].ToString());
                    }

                    data.TaxCode = Int32.Parse(Dset.Tables[0].Rows[0]["bat_purtax"].ToString());
                    data.STaxCode = Int32.Parse(Dset.Tables[0].Rows[0]["bat_saltax"].ToString());
                    data.MarketCode = Int32.Parse(Dset.Tables[0].Rows[0]["Bat_MarketCode"].ToString());
                    data.MfrCode = Int32.Parse(Dset.Tables[0].Rows[0]["bat_mfrcode"].ToString());

                    // For an existing batch, MustMRP still comes from the product, looked up by
                    // the product code stored on the batch.
                    List<GarreDor.Common.KeyValuePair> prodparams = new List<GarreDor.Common.KeyValuePair>();
                    prodparams.Add(new GarreDor.Common.KeyValuePair("@productcode", int.Parse(Dset.Tables[0].Rows[0]["Prod_code"].ToString())));
                    prodparams.Add(new GarreDor.Common.KeyValuePair("@companyCode", GlobalVariables.companyCode));
                    DataSet PSet = dbutil.ExecuteDataSetProcedure("getProductData", prodparams, false);
                    if (PSet.Tables[0].Rows.Count > 0)
                        MustMRP = PSet.Tables[0].Rows[0]["Prod_MustMRP"].ToString() == "1";
                }                
            }
        }

        /// <summary>
        /// Raised on every close, whether after a successful save, Cancel or the window's own close
        /// button, so listeners cannot tell these cases apart.
        /// </summary>
        private void BatchWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RaiseBatchFinishedEvent();
        }

        public event BatchFinishedEventHandler BatchFinished
        {
            add { bf += value; }
            remove { bf -= value; }
        }

        /// <summary>
        /// The null check skips the call when no handler is subscribed.
        /// </summary>
        public void RaiseBatchFinishedEvent()
        {
            if (bf != null)
                bf();
        }

        /// <summary>
        /// Parses the five numeric boxes, treating blank as 0, and writes the parsed values back.
        /// It then checks in a fixed order and stops at the first failure with one message: product
        /// chosen, batch if visible, stock for a new batch only, units, purchase rate, sale rate,
        /// MRP only when MustMRP is set, expiry if visible, and finally purchase rate ≤ sale rate ≤
        /// MRP when MRP is above 0. Non-numeric text makes decimal.Parse or int.Parse throw before
        /// any message is shown.
        /// </summary>
        private  bool ValidateValue()
        {
            bool ValidFields = true;

            decimal Prate = string.IsNullOrEmpty(this.txtPrate.Text) || string.IsNullOrWhiteSpace(this.txtPrate.Text) ? 0 : decimal.Parse(this.txtPrate.Text);
            decimal Srate = string.IsNullOrEmpty(this.txtSrate.Text) || string.IsNullOrWhiteSpace(this.txtSrate.Text) ? 0 : decimal.Parse(this.txtSrate.Text);
            decimal Mrp = string.IsNullOrEmpty(this.txtMrp.Text) || string.IsNullOrWhiteSpace(this.txtMrp.Text) ? 0 : decimal.Parse(this.txtMrp.Text);
            decimal Stock = string.IsNullOrEmpty(this.txtStock.Text) || string.IsNullOrWhiteSpace(this.txtStock.Text) ? 0 : decimal.Parse(this.txtStock.Text);
            int Unit = string.IsNullOrEmpty(this.txtUnits.Text) || string.IsNullOrWhiteSpace(this.txtUnits.Text) ? 0 : int.Parse(this.txtUnits.Text);

            // Writing the values back means the later checks and btnSave_Click parse normalised
            // text; for example, a blank stock box then reads "0".
            this.txtPrate.Text = Prate.ToString();
            this.txtSrate.Text = Srate.ToString();
            this.txtMrp.Text = Mrp.ToString();
            this.txtStock.Text = Stock.ToString();
            this.txtUnits.Text = Unit.ToString();

            if (ProductCode == 0)
            {
                ValidFields = false;
                AppMessages.DisplayErrorMessage(this, "Select a Product");
                return ValidFields;
            }
            // A hidden batch box skips this check, because Hidecontrols collapses it when batches
            // are not in use.
            if (string.IsNullOrEmpty(this.txtBatch.Text) && this.txtBatch.Visibility == Visibility.Visible)
            {
                ValidFields = false;
                AppMessages.DisplayErrorMessage(this, "Enter valid Batch");
                return ValidFields;
            }
            if (string.IsNullOrEmpty(this.txtStock.Text) || Stock == 0 )
            {
                // An existing batch may be saved with zero stock; a new batch may not.
                if(Batchid == 0)
                {
                    ValidFields = false;
                    AppMessages.DisplayErrorMessage(this, "Enter valid Stock");
                    this.txtStock.Focus();
                    return ValidFields;
                }
            }
            if (string.IsNullOrEmpty(this.txtUnits.Text) || Unit == 0 )
            {
                ValidFields = false;
                AppMessages.DisplayErrorMessage(this, "Enter valid I/U");
                this.txtUnits.Focus();
                return ValidFields;
            }
            if (string.IsNullOrEmpty(this.txtPrate.Text) || Prate == 0)
            {
                ValidFields = false;
                AppMessages.DisplayErrorMessage(this, "Enter valid Purchase Rate");
                return ValidFields;
            }
            if (string.IsNullOrEmpty(this.txtSrate.Text) || Srate == 0)
            {
                ValidFields = false;
                AppMessages.DisplayErrorMessage(this, "Enter valid Sales Rate");
                return ValidFields;
            }
            if (string.IsNullOrEmpty(this.txtMrp.Text) || Mrp == 0)
            {
                // With MustMRP false, an MRP of 0 passes here and also skips the
                // MRP-versus-sale-rate check below, which needs Mrp > 0.
                if (MustMRP)
                {
                    ValidFields = false;
                    AppMessages.DisplayErrorMessage(this, "Enter valid MRP");
                    return ValidFields;
                }
            }
            if (this.txtExpiry.Visibility == Visibility.Visible)
            {
                // ValidateFuncions decides which expiry texts count as valid and how they are
                // converted into a parseable date.
                ValidFields = new ValidateFuncions().CheckIsValidExpiryDate(txtExpiry.Text);
                if (!ValidFields)
                {
                    AppMessages.DisplayErrorMessage(this, "Enter Valid Expiry Date");
                    return ValidFields;
                }
                string Expirydate = new ValidateFuncions().ChangeDateFormat(this.txtExpiry.Text);
                if (!string.IsNullOrEmpty(Expirydate))
                {
                    // The number of days from today that the expiry must exceed; blank counts as
                    // 0.
                    string AllowedExpiryDays = GlobalVariables.GetConfiguration("AllowExpiryDays").ToString();

                    if (string.IsNullOrEmpty(AllowedExpiryDays) || AllowedExpiryDays.Trim().Length == 0)
                        AllowedExpiryDays = "0";
                    int ALLOW_EXP_DAYS = int.Parse(AllowedExpiryDays);
                    DateTime today = Convert.ToDateTime(DateTime.Today);
                    Int64 iexpdays = Convert.ToInt64(ALLOW_EXP_DAYS);
                    today = today.AddDays(iexpdays);
                    // With AllowExpiryDays set to 30, the cutoff is today plus 30 days. An expiry
                    // 30 days out is rejected and one 31 days out passes. With 0, the cutoff is
                    // today itself.
                    if (DateTime.Parse(Expirydate) <= DateTime.Today || DateTime.Parse(Expirydate) <= today)
                    {
                        ValidFields = false;
                        AppMessages.DisplayErrorMessage(this, "Minimum Expiry Day Should be " + ALLOW_EXP_DAYS + " Days");
                        return ValidFields;
                    }
                }
            }
            #region Validate Rate Percentage

            // Equal rates pass; only a sale rate below the purchase rate fails.
            if (Srate < Prate)
            {
                ValidFields = false;
                AppMessages.DisplayErrorMessage(this, "Sale Rate Should be Greater than Purchase Rate");
                return ValidFields;
            }
            // An MRP equal to the sale rate passes.
            if (Mrp < Srate && Mrp > 0)
            {
                ValidFields = false;
                AppMessages.DisplayErrorMessage(this, "MRP Should be Greater than Sales Rate");
                return ValidFields;
            }
            

            #endregion

            return ValidFields;
        }

        /// <summary>
        /// Builds a header dated today for the current company and transaction year with sequence
        /// 0, plus one row from the form, and saves it. If SaveCurrentRow reports failure, the
        /// window stays open for correction.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (!ValidateValue())
            {
                return;
            }

            SaveData savedata = new SaveData(1);

            TransactionHeaderData TranHeader = new TransactionHeaderData();
            TranHeader.Seqno = 0;
            TranHeader.BillDate = DateTime.Today.ToString(GlobalVariables.DateFormat);
            TranHeader.CompanyCode = GlobalVariables.companyCode;
            TranHeader.TranYear = GlobalVariables.TranYear;

            TransactionData tdata = new TransactionData();
            tdata.ProductCode = this.ProductCode;
            tdata.Packing = this.Packing;
            tdata.PackingCode = this.PackingCode;
            tdata.Batch = this.txtBatch.Text;
            tdata.BatchCode = Batchid;

            // Expiry text with a slash is converted to yyyy-MM-dd. Three parts are read as
            // day/month/year, two parts as month/year on day 1, and a two-digit year gets "20" in
            // front. For example, 03/27 becomes year 2027, month 3, day 1.
            string expdate = null;
            if (this.txtExpiry.Visibility == Visibility.Visible)
            {
                // The slash must sit at index 2 or later, so text like "3/27" (slash at index 1)
                // skips the conversion and is stored as typed.
                if (!string.IsNullOrEmpty(this.txtExpiry.Text) && this.txtExpiry.Text.Length > 1 && this.txtExpiry.Text.IndexOf("/") > 1)
                {
                    string[] dMy = this.txtExpiry.Text.Split('/');
                    if (dMy.Length == 3)
                    {
                        string vYear = dMy[2].ToString();
                        if (!string.IsNullOrEmpty(vYear) && vYear.Length == 2)
                        {
                            vYear = "20" + vYear;
                        }
                        // The DateTime constructor throws if the parts do not form a real day,
                        // month and year.
                        DateTime dt = new DateTime(int.Parse(vYear), int.Parse(dMy[1].ToString()), int.Parse(dMy[0].ToString()));

                        expdate = dt.Date.ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        string vYear = dMy[1].ToString();
                        if (!string.IsNullOrEmpty(vYear) && vYear.Length == 2)
                        {
                            vYear = "20" + vYear;
                        }
                        DateTime dt = new DateTime(int.Parse(vYear), int.Parse(dMy[0].ToString()), 1);

                        expdate = dt.Date.ToString("yyyy-MM-dd");
                    }
                    
                }
                else
                {
                    expdate = txtExpiry.Text;
                }
                // An empty expiry defaults to three years from today.
                if (string.IsNullOrEmpty(expdate))
                {
                    DateTime dt = new DateTime();
                    dt = DateTime.Today.AddYears(3);
                    expdate = dt.Date.ToString("yyyy-MM-dd");
                }
                tdata.Expiry = expdate;
            }
            else
            {
                // When the batch fields are hidden, the row gets a fixed month/year expiry and is
                // tied to this product's batch with the largest bat_qty.
                tdata.Expiry = "01/9999";
                tdata.BatchCode = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select top 1 bat_batchid From batch_master Where bat_prodcode=" + tdata.ProductCode + " Order by bat_qty  desc", "0", false).ToString());
                tdata.Batch = new DatabaseUtil().GetValue("Select top 1 bat_batchNo From batch_master Where bat_prodcode=" + tdata.ProductCode + " Order by bat_qty  desc", "0", false).ToString();
            }
            
            // For an existing batch, the stock box is passed as the quantity unchanged. For a new
            // batch it is multiplied by the units, so stock 5 with 10 units gives a quantity of
            // 50.
            if (Batchid != 0)
                tdata.Qty = this.txtStock.Text;
            else tdata.Qty = (CommonUtil.ConvertToDecimal(this.txtStock.Text) * int.Parse(this.txtUnits.Text)).ToString();
            tdata.BaseUnit = int.Parse(this.txtUnits.Text);
            tdata.Rate = decimal.Parse(this.txtPrate.Text);
            tdata.SRate = decimal.Parse(this.txtSrate.Text);
            tdata.PRate = decimal.Parse(this.txtPrate.Text);
            tdata.MRPRate = decimal.Parse(this.txtMrp.Text);
            // CurrentStock keeps the raw box value, not the multiplied quantity.
            tdata.CurrentStock = decimal.Parse(this.txtStock.Text);
            
            // Re-reads product or batch data without touching the form, to fill tdata's tax,
            // market and manufacturer codes. It also refreshes MustMRP, which validation has
            // already used.
            this.Loaddetails("save",ref tdata);

            if (Batchid == 0)
            {
                tdata.Reason = "NBFS";
            }
            else
            {
                tdata.Reason = "SAFS";
            }
            tdata.Free = "0";
            tdata.EANCODE = "";

            bool Issuccess = savedata.SaveCurrentRow(100, TranHeader, tdata, false, false);

            if (Issuccess)
            {
                this.Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Shared Enter handler, chosen by control name. The supplier box opens the SupplierMaster
        /// pick list and then moves focus to Save. The product box opens the Product pick list,
        /// switches ProductCode to the chosen product and reloads the form. Any other box moves to
        /// the next field and selects its text if that field is a TextBoxWatermarked.
        /// </summary>
        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                switch (((Control)sender).Name)
                {
                    case "txtSupplier":
                        System.Data.DataRowView DefaultView = GarreDor.Common.LOV.ShowLOV(System.Windows.Window.GetWindow(this), 500, 500, "SupplierMaster", "");
                        // Closing the pick list without a choice keeps the previous supplier.
                        if (DefaultView != null)
                        {
                            this.txtSupplier.Text = DefaultView["Sup_Name"].ToString();
                            this.txtSupplier.Tag = int.Parse(DefaultView["Sup_code"].ToString());
                        }
                        this.btnSave.Focus();
                        break;
                    case "txtProduct":
                        System.Data.DataRowView DefaultView1 = GarreDor.Common.LOV.ShowLOV(System.Windows.Window.GetWindow(this), 500, 500, "Product", "");
                        if (DefaultView1 != null)
                        {
                            this.txtProduct.Text = DefaultView1["Prod_Name"].ToString();
                            this.txtProduct.Tag = int.Parse(DefaultView1["Prod_code"].ToString());
                            // Updating ProductCode here lets ValidateValue pass its product check
                            // when the window opened without a product; Batchid is left unchanged.
                            ProductCode = CommonUtil.ConvertToInt(this.txtProduct.Tag.ToString());
                            TransactionData tdata = new TransactionData();
                            this.Loaddetails("New",ref tdata);
                        }
                        CommonUtil.MoveNextField();
                        break;
                    default:
                        CommonUtil.MoveNextField();
                        Control control1 = Keyboard.FocusedElement as Control;
                        if (control1 != null)
                        {
                            TextBoxWatermarked.TextBoxWatermarked tbox = control1 as TextBoxWatermarked.TextBoxWatermarked;
                            if (tbox != null)
                            {
                                tbox.SelectAll = true;
                                tbox.Focus();
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Blocks the typed character whenever IsValidMonthYear returns false; any InputType other
        /// than DATE is checked as month/year.
        /// </summary>
        private void txtExpiry_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsValidMonthYear(txtExpiry, e.Text, "DATE".Equals(txtExpiry.InputType) ? "DATE" : "MONTHYEAR");
        }

        /// <summary>
        /// Checks typed expiry text while it is being entered. After the first digit, if the two
        /// digits make a month from 1 to 12 (a day up to 31 for date entry), the code inserts "/"
        /// itself and returns false, so the
        /// typed character is not added a second time. After the slash, the text may be at most 7
        /// characters for month/year ("MM/yyyy"), or 10 otherwise.
        /// </summary>
        bool IsValidMonthYear(TextBoxWatermarked.TextBoxWatermarked txtbox, string txt, string inputType)
        {
            bool bretvl = false;
            string vNewTxt = txtbox.Text + txt;
            int caretpos = txtbox.CaretIndex;
            // The first character is accepted without any digit check.
            if (caretpos == 0)
            {
                bretvl = true;
            }
            else if (caretpos == 1)
            {
                // If the text held a "/" or was not a number here, the input is rejected.
                int vFirstPart;
                if (vNewTxt.Length > 0 && (!int.TryParse(vNewTxt, out vFirstPart) || vFirstPart > (inputType.ToUpper().Equals("MONTHYEAR") ? 12 : 31)))
                {
                    bretvl = false;
                }
                else
                {
                    // For example, typing 1 then 2 gives "12/" with the caret after the slash.
                    // Typing 1 then 3 in month/year mode is refused, because 13 is above 12.
                    txtbox.Text = vNewTxt + "/";
                    txtbox.CaretIndex = txtbox.Text.Length;
                }
            }
            else if (caretpos > 2)
            {
                if (inputType.ToUpper().Equals("MONTHYEAR"))
                {
                    // For example, "03/2027" has 7 characters, so an eighth is refused.
                    bretvl = (vNewTxt.Length > 7 ? false : true);
                }
                else
                {
                    bretvl = (vNewTxt.Length > 10 ? false : true);
                }
            }
            return bretvl;
        }
    }
}
