/*
 * Edits one product batch in a WPF dialog: its sale, purchase, MRP, PTR and PTS rates, sales
 * discount, godown, blocked quantity, allow-sales flag, and a two-tier batch offer with a date
 * range. On load it reads the stored offer through GetOffer and the batch through getBatchDtl, and
 * fills the controls; when the OfferBasedOn setting is "Master", a master offer combo replaces the
 * offer rows. Save runs ValidateValue first, then isChanged, which re-reads the stored values and
 * fills the audit list. It then saves the offer through SaveData, writes the audit rows, calls
 * SaveProdRate and closes. Closing the window in any way raises OfferFinished.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;
using GarreDor.Common;
using System.Data.SqlClient;

namespace DetailGridView
{
    public partial class OfferWindow : Window
    {
        #region External Event
        /// <summary>
        /// Carries no arguments, so a subscriber that needs the saved values must read them from
        /// the window, for example from the public data field.
        /// </summary>
        public delegate void OfferFinishedEventHandler();

        /// <summary>
        /// Raised from the Closing handler, so it fires after a save, after Cancel or Escape, and
        /// after the window is closed from its title bar.
        /// </summary>
        public event OfferFinishedEventHandler OfferFinished;

        public void RaiseOfferFinishedEvent()
        {
            // The null check covers the case where no handler is subscribed.
            if (OfferFinished != null)
            {
                OfferFinished();
            }
        }
        #endregion
        int ProductCode = 0;
        int CompanyCode = 0;
        string ProductName = "";
        int Batchid = 0;
        string Batch = "";
        /// <summary>
        /// Assigned only in btnSave_Click, after validation and the change check pass, so it stays
        /// null when the window closes without a save.
        /// </summary>
        public OfferData data;
        /// <summary>
        /// Refilled by isChanged on each save attempt. btnSave_Click writes each entry's Name as
        /// the variable, BasedOn as the old value and Value as the new value.
        /// </summary>
        private List<KeyValuePair> _AuditDetail;
        /// <summary>
        /// Stays true unless a batch row loads with Prod_MustMRP other than "1"; when false,
        /// ValidateValue accepts a zero MRP.
        /// </summary>
        bool MustMRP = true;

        /// <summary>
        /// The quantity the blocked quantity may not exceed: bat_qty minus Bat_Dueqty. For example,
        /// bat_qty 100 and due 30 give 70.
        /// </summary>
        decimal TotalQty = 0;

        /// <summary>
        /// Set by isChanged when a rate, the sales discount or the godown differs from the stored
        /// batch, and sent to SaveProdRate as "1" or "0".
        /// </summary>
        bool InsertopeningStock = false;
        /// <summary>
        /// Only stores the identifiers and wires the handlers; the database reads wait until
        /// Loaded, when the controls are ready.
        /// </summary>
        public OfferWindow(int CompanyCode,int ProductCode,string ProductName,int Batchid,string Batch)
        {
            InitializeComponent();
            this.CompanyCode = CompanyCode;
            this.ProductCode = ProductCode;
            this.Batchid = Batchid;
            this.Batch = Batch;
            this.ProductName = ProductName;
            this.Closing += OfferWindow_Closing;
            this.Loaded += OfferWindow_Loaded;
            this.KeyDown += OfferWindow_KeyDown;
            _AuditDetail = new List<KeyValuePair>();
        }
        private void OfferWindow_Loaded(object sender, RoutedEventArgs e)
        {
            lblBatch.Text = Batch.ToString();
            lblProduct.Text = ProductName.ToString();
            dtfrom.DateFormat = GlobalVariables.DateFormat;
            dtto.DateFormat = GlobalVariables.DateFormat;
            // Both dates default to today and are overwritten by Loaddetails only when a stored
            // offer exists.
            dtfrom.Text = DateTime.Today.ToString(GlobalVariables.DateFormat);
            dtto.Text = DateTime.Today.ToString(GlobalVariables.DateFormat);
            // Reset before loading so that a batch with no getBatchDtl row leaves zero, and any
            // nonzero blocked quantity is then rejected.
            TotalQty = 0;
            Loaddetails();
            dtfrom.Focus();

            // In Master mode the per-batch offer rows are collapsed to zero height and the offer
            // master combo is shown in their place.
            if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Master"))
            {
                RwOffer1.Height = new GridLength(0);
                RwOffer2.Height = new GridLength(0);
                RwOfferdate.Height = new GridLength(0);
                GrdOffer.Visibility = System.Windows.Visibility.Collapsed;
                laboffer.Visibility = System.Windows.Visibility.Visible;
                CboOffer.Visibility = System.Windows.Visibility.Visible;
            }

        }
        /// <summary>
        /// Fills the controls from the stored offer, the batch row and the godown and offer master
        /// lists. A zero Batchid returns at once, so every field keeps its default and TotalQty
        /// stays zero.
        /// </summary>
        private void Loaddetails()
        {
            if (Batchid == 0)
                return;
            List<KeyValuePair> spParams = new List<KeyValuePair>();
            
            spParams.Add(new KeyValuePair("@off_batchid",Batchid));
            spParams.Add(new KeyValuePair("@off_prodCode", ProductCode));
            // "B" must match the value isChanged uses in its GetOffer call and the Basedon value
            // saved in btnSave_Click, or the change check would read a different offer.
            spParams.Add(new KeyValuePair("@Off_Basedon","B"));
            DataSet ds = new DatabaseUtil().ExecuteDataSetProcedure("GetOffer", spParams);
            // Only the first returned row is used; with no stored offer the offer boxes stay
            // empty.
            if (ds.Tables[0].Rows.Count > 0)
            {
                txtoff1qty.Text = ds.Tables[0].Rows[0]["off_offer1qty"].ToString();
                txtoff1fqty.Text = ds.Tables[0].Rows[0]["off_offer1fqty"].ToString();
                txtoff2qty.Text = ds.Tables[0].Rows[0]["off_offer2qty"].ToString();
                txtoff2fqty.Text = ds.Tables[0].Rows[0]["off_offer2fqty"].ToString();
                txtoff1dis.Text = ds.Tables[0].Rows[0]["off_offer1Dis"].ToString();
                txtoff2disc.Text = ds.Tables[0].Rows[0]["off_offer2Dis"].ToString();
                txtoffAmt1.Text = ds.Tables[0].Rows[0]["off_offer1DisAmt"].ToString();
                txtoffAmt2.Text = ds.Tables[0].Rows[0]["off_offer2DisAmt"].ToString();
                // Stored dates go through CommonUtil.GetDate and are reformatted to
                // GlobalVariables.DateFormat, the same form isChanged compares the date boxes
                // against.
                DateTime frmdt = DateTime.Parse(CommonUtil.GetDate(ds.Tables[0].Rows[0]["off_Fromdt"].ToString()));
                DateTime todt = DateTime.Parse(CommonUtil.GetDate(ds.Tables[0].Rows[0]["off_todt"].ToString()));
                dtfrom.Text = frmdt.ToString(GlobalVariables.DateFormat);
                dtto.Text = todt.ToString(GlobalVariables.DateFormat);
            }
            List<KeyValuePair> spParams1 = new List<KeyValuePair>();
            spParams1.Add(new KeyValuePair("@batchid", Batchid));
            // isChanged reads this same procedure again as its baseline, so the field-to-column
            // pairs here and there must stay in step.
            DataSet ds1 = new DatabaseUtil().ExecuteDataSetProcedure("getBatchDtl", spParams1);
            if (ds1.Tables[0].Rows.Count > 0)
            {
                txtsalesrate.Text = ds1.Tables[0].Rows[0]["Bat_salerate"].ToString();
                txtpurchaserate.Text = ds1.Tables[0].Rows[0]["bat_purrate"].ToString();
                txtmrp.Text = ds1.Tables[0].Rows[0]["bat_MRp"].ToString();
                TotalQty=CommonUtil.ConvertToDecimal(ds1.Tables[0].Rows[0]["bat_qty"].ToString());
                // A nonzero due quantity is shown next to the total and subtracted from it:
                // bat_qty 100 and Bat_Dueqty 30 display both and give TotalQty 70.
                if(CommonUtil.ConvertToDecimal(ds1.Tables[0].Rows[0]["Bat_Dueqty"].ToString()) != 0)
                {
                    txtStockQty.Text = "Total Qty :" + ds1.Tables[0].Rows[0]["bat_qty"].ToString() + " Due Qty :" + ds1.Tables[0].Rows[0]["Bat_Dueqty"].ToString();
                    TotalQty = CommonUtil.ConvertToDecimal(ds1.Tables[0].Rows[0]["bat_qty"].ToString()) - CommonUtil.ConvertToDecimal(ds1.Tables[0].Rows[0]["Bat_Dueqty"].ToString() );
                }
                else
                {
                    txtStockQty.Text = "Total Qty :" + ds1.Tables[0].Rows[0]["bat_qty"].ToString();
                    TotalQty = CommonUtil.ConvertToDecimal(ds1.Tables[0].Rows[0]["bat_qty"].ToString());
                }
               
                txtBlockedQty.Text= ds1.Tables[0].Rows[0]["Bat_blockedQty"].ToString();
                txtBatchId .Text = "ID :" + ds1.Tables[0].Rows[0]["bat_batchid"].ToString();
                // The flag is compared as the text "True", which is how a boolean column value
                // prints.
                chkallowsales.IsChecked= (ds1.Tables[0].Rows[0]["bat_allowsales"].ToString() == "True" ? true : false);

                txtptr.Text = ds1.Tables[0].Rows[0]["Bat_PTR"].ToString();
                txtpts.Text = ds1.Tables[0].Rows[0]["Bat_PTS"].ToString();
                MustMRP = (ds1.Tables[0].Rows[0]["Prod_MustMRP"].ToString() == "1" ? true : false);
                txtsaldisc.Text= ds1.Tables[0].Rows[0]["Bat_Saldisc"].ToString();

                
                // The godown list is loaded only when the batch row exists, so without one the
                // combo stays empty and btnSave_Click falls back to godown "1".
                List<KeyValuePair> spGR = new List<KeyValuePair>();
                spGR.Add(new KeyValuePair("@GodownID", "0"));
                spGR.Add(new KeyValuePair("@companyid", GlobalVariables.companyCode));
              
                DataSet dsgodown = new DatabaseUtil().ExecuteDataSetProcedure("getGodownMast", spGR);
                if (dsgodown != null && dsgodown.Tables.Count >=0)
                {
                    DataTable dt = dsgodown.Tables[0];
                    cbogodown.ItemsSource = dt.DefaultView;
                    cbogodown.DisplayMemberPath = "Godown_Name";
                    cbogodown.SelectedValuePath = "Godown_Code";
                    // Selects the batch's own godown; if SelectedValue reads back null after this,
                    // the first godown in the list is chosen instead.
                    cbogodown.SelectedValue = ds1.Tables[0].Rows[0]["Bat_Godownid"].ToString();
                    if (cbogodown.SelectedValue == null)
                    {
                        cbogodown.SelectedIndex = 0;
                    }

                }
            }
            // With this setting the rate fields are read-only, but their loaded values are still
            // validated and sent back to SaveProdRate.
            if (GlobalVariables.GetConfiguration("DntRateProdMast").Equals("1"))
            {
                txtsalesrate.IsEnabled = false;
                txtpurchaserate.IsEnabled = false;
                txtmrp.IsEnabled = false;
                txtpts.IsEnabled = false;
                txtptr.IsEnabled = false;
                txtsaldisc.IsEnabled = false;
                
            }
            if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Master"))
            {
                // The 'None' row with id 0 gives a batch a way to have no master offer;
                // btnSave_Click sends "0" for the same case when nothing is selected.
                DataTable dt = new DatabaseUtil().ExecuteQuery("Select 'None' OffMasH_Name,0 OffMasH_OffID Union Select  OffMasH_Name,OffMasH_OffID from OfferMaster_Hdr", false);

                CboOffer.ItemsSource = dt.DefaultView;
                CboOffer.DisplayMemberPath = "OffMasH_Name";
                CboOffer.SelectedValuePath = "OffMasH_OffID";
                // Without a batch row there is no stored offer id, and the combo falls back to its
                // first row.
                CboOffer.SelectedValue = ds1.Tables[0].Rows.Count > 0 ? ds1.Tables[0].Rows[0]["Bat_OfferID"].ToString() : null;
                if (CboOffer.SelectedValue == null)
                {
                    CboOffer.SelectedIndex = 0;
                }

            }
            

        }
        void OfferWindow_Closing(object sender, CancelEventArgs e)
        {
            
            // Runs on every close path, including the Close call at the end of a successful save.
            RaiseOfferFinishedEvent();
        }
        void OfferWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape and F3 raise the buttons' Click events, so the keys go through exactly the
            // same handlers as the mouse.
            if (e.Key == Key.Escape)
                btnCancel.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            else if (e.Key == Key.F3)
                btnSave.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Order matters: validation may rewrite and normalize the text boxes, isChanged then
        /// compares that text with the database and fills _AuditDetail, and only then are the
        /// offer, the audit rows and the rates saved.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            bool valid;
            try
            {
                // FormatException and OverflowException come from the decimal.Parse calls inside
                // ValidateValue. Both get the same message and stop the save.
                valid = ValidateValue();
            }
            catch (FormatException)
            {
                AppMessages.DisplayErrorMessage(this, "Enter valid Offer Qty/Scheme Discount % /Discount Amount/Rate");
                return;
            }
            catch (OverflowException)
            {
                AppMessages.DisplayErrorMessage(this, "Enter valid Offer Qty/Scheme Discount % /Discount Amount/Rate");
                return;
            }
            if (valid == false)
                return;



            // Parsed again after ValidateValue has rewritten some boxes; blank or whitespace text
            // counts as 0.
            decimal off1qty = (string.IsNullOrEmpty(txtoff1qty.Text) == false && string.IsNullOrWhiteSpace(txtoff1qty.Text) == false ? decimal.Parse(txtoff1qty.Text) : 0);
            decimal off1fqty = (string.IsNullOrEmpty(txtoff1fqty.Text) == false && string.IsNullOrWhiteSpace(txtoff1fqty.Text) == false ? decimal.Parse(txtoff1fqty.Text) : 0);
            decimal off2qty = (string.IsNullOrEmpty(txtoff2qty.Text) == false && string.IsNullOrWhiteSpace(txtoff2qty.Text) == false ? decimal.Parse(txtoff2qty.Text) : 0);
            decimal off2fqty = (string.IsNullOrEmpty(txtoff2fqty.Text) == false && string.IsNullOrWhiteSpace(txtoff2fqty.Text) == false ? decimal.Parse(txtoff2fqty.Text) : 0);
            decimal off1disc = (string.IsNullOrEmpty(txtoff1dis.Text) == false && string.IsNullOrWhiteSpace(txtoff1dis.Text) == false ? decimal.Parse(txtoff1dis.Text) : 0);
            decimal off2disc = (string.IsNullOrEmpty(txtoff2disc.Text) == false && string.IsNullOrWhiteSpace(txtoff2disc.Text) == false ? decimal.Parse(txtoff2disc.Text) : 0);
            decimal offAmt1 = (string.IsNullOrEmpty(txtoffAmt1.Text) == false && string.IsNullOrWhiteSpace(txtoffAmt1.Text) == false ? decimal.Parse(txtoffAmt1.Text) : 0);
            decimal offAmt2 = (string.IsNullOrEmpty(txtoffAmt2.Text) == false && string.IsNullOrWhiteSpace(txtoffAmt2.Text) == false ? decimal.Parse(txtoffAmt2.Text) : 0);

            // Cleared here and set again inside isChanged, so a value from an earlier attempt is
            // not reused.
            InsertopeningStock = false;
            // Besides deciding whether to save, this call rebuilds _AuditDetail, which the audit
            // loop below depends on.
            if (isChanged() == false)
            {
                AppMessages.DisplayMessage("Warning", "Warning", "No Changes to Update  ");
                return;

            }
            
            // Numbers are passed as strings of the parsed decimals, and dates as the text shown in
            // the pickers in GlobalVariables.DateFormat.
            data = new OfferData();
            data.BatchCode = Batchid;
            data.ProductCode = ProductCode;
            data.off1Qty = off1qty.ToString();
            data.off1Free = off1fqty.ToString();
            data.off2Qty = off2qty.ToString();
            data.off2Free = off2fqty.ToString();
            data.frmDate = dtfrom.Text.ToString();
            data.todate = dtto.Text.ToString();
            data.CompanyCode = CompanyCode;
            data.Basedon = "B";
            data.BlnActive = chkallowsales.IsChecked  ?? false;
            data.off1disc = off1disc.ToString();
            data.off2disc = off2disc.ToString();
            data.offAmt1 = offAmt1.ToString();
            data.offAmt2 = offAmt2.ToString();

            SaveData SA = new SaveData(1);
            SA.SaveOffer(data);
            // Only godown, master offer, blocked quantity, allow-sales and offer changes add
            // entries; rate and sales discount changes are saved without an audit row.
            if (_AuditDetail.Count > 0)
            {
                DataTable dtabaudit = new DataTable();
                dtabaudit = DataClass.CreateMasterAuditTable();
                foreach (KeyValuePair dtr in _AuditDetail)
                {
                    DataRow dr = dtabaudit.NewRow();
                    dr["CompanyID"] = GlobalVariables.companyCode;
                    dr["MenuCode"] = "102";
                    dr["MasterCode"] = ProductCode;
                    dr["Variables"] = dtr.Name;
                    dr["OldValue"] = dtr.BasedOn;
                    dr["NewValue"] = dtr.Value;
                    dr["UserID"] = GlobalVariables.UserId;
                    dr["systemName"] = Environment.MachineName;
                    // The reference columns hold the batch id as the old value and the batch label
                    // text as the new value.
                    dr["RefOldValue"] = Batchid;
                    dr["RefNewValue"] = lblBatch.Text;
                    dr["Action"] = "Edit";
                    dr["EntryFrom"] = "102";
                    dtabaudit.Rows.Add(dr);
                }
                List<KeyValuePair> insertSpParams = new List<KeyValuePair>();

                // The whole audit table goes to the procedure as a single parameter, so all
                // entries from one save arrive together.
                insertSpParams.Add(new KeyValuePair("@TranDt", dtabaudit));
                insertSpParams.Add(new KeyValuePair("@companyid", GlobalVariables.companyCode));
                object insertobj = new DatabaseUtil().ExecuteNonQueryProcedure("dbo.UpdateMastersauditDtl", null, insertSpParams);
            }

            // SaveProdRate runs on every save that passes isChanged, even when only offer fields
            // changed. It uses CommonUtil.ConvertToDecimal rather than decimal.Parse for its
            // values.
            List<KeyValuePair> spParams = new List<KeyValuePair>();

            spParams.Add(new KeyValuePair("@batchid", Batchid));
            spParams.Add(new KeyValuePair("@mrp", CommonUtil.ConvertToDecimal(txtmrp.Text)));
            spParams.Add(new KeyValuePair("@Srate", CommonUtil.ConvertToDecimal(txtsalesrate.Text)));
            spParams.Add(new KeyValuePair("@Prate", CommonUtil.ConvertToDecimal(txtpurchaserate.Text)));
            spParams.Add(new KeyValuePair("@allowsales", chkallowsales.IsChecked));
            // Godown "1" when nothing is selected is the same fallback isChanged compares with, so
            // an empty combo and a stored godown 1 count as unchanged.
            spParams.Add(new KeyValuePair("@godownid", cbogodown.SelectedValue == null ? "1": cbogodown.SelectedValue.ToString()));
            
            spParams.Add(new KeyValuePair("@PTR", CommonUtil.ConvertToDecimal(txtptr.Text)));
            spParams.Add(new KeyValuePair("@PTS", CommonUtil.ConvertToDecimal(txtpts.Text)));
            spParams.Add(new KeyValuePair("@SalDisc", CommonUtil.ConvertToDecimal(txtsaldisc.Text)));
            spParams.Add(new KeyValuePair("@blockedQty", CommonUtil.ConvertToDecimal(txtBlockedQty.Text)));

            spParams.Add(new KeyValuePair("@tranyear", GlobalVariables.TranYear));
            spParams.Add(new KeyValuePair("@companycode", GlobalVariables.companyCode));
            spParams.Add(new KeyValuePair("@SystemName", Environment.MachineName));
            spParams.Add(new KeyValuePair("@Userid", GlobalVariables.UserId));
            spParams.Add(new KeyValuePair("@InsertOPening", InsertopeningStock ==true ? "1" : "0"));
            // "0" here matches the id of the 'None' row loaded in Master mode.
            spParams.Add(new KeyValuePair("@OfferID", CboOffer.SelectedValue == null ? "0" : CboOffer.SelectedValue.ToString()));
            object linesave = new DatabaseUtil().ExecuteNonQueryProcedure("dbo.SaveProdRate", spParams);
            // Closing raises OfferFinished, so subscribers are notified only after both procedures
            // have run.
            this.Close();
        }
        /// <summary>
        /// Re-reads the batch and offer from the database instead of keeping the values from load,
        /// and compares by exact text. For example, a stored sale rate "12.50" against a box that
        /// ValidateValue has normalized to "12.5" counts as a change.
        /// </summary>
        bool isChanged()
        {
            // Cleared first so repeated save attempts do not stack entries from earlier checks.
            _AuditDetail.Clear();
            bool iret = false;

            InsertopeningStock = false;
            List<KeyValuePair> spParams = new List<KeyValuePair>();

            spParams.Add(new KeyValuePair("@batchid", Batchid));
            DataSet ds1 = new DatabaseUtil().ExecuteDataSetProcedure("getBatchDtl", spParams);
            // With no batch row nothing is compared and false is returned, so the save stops with
            // "No Changes to Update".
            if (ds1.Tables[0].Rows.Count > 0)
            {
                // The six rate and discount checks mark a change and set InsertopeningStock, but
                // add no audit entry.
                if (txtsalesrate.Text != ds1.Tables[0].Rows[0]["Bat_salerate"].ToString())
                {
                    InsertopeningStock = true;
                    iret = true;
                }
                if (txtpurchaserate.Text != ds1.Tables[0].Rows[0]["bat_purrate"].ToString())
                {
                    InsertopeningStock = true;
                    iret = true;
                }
                if (txtmrp.Text != ds1.Tables[0].Rows[0]["bat_MRp"].ToString())
                {
                    InsertopeningStock = true;
                    iret = true;
                }
                if (txtptr.Text != ds1.Tables[0].Rows[0]["Bat_PTR"].ToString())
                {
                    InsertopeningStock = true;
                    iret = true;
                }
                if (txtpts.Text != ds1.Tables[0].Rows[0]["Bat_PTS"].ToString())
                {
                    InsertopeningStock = true;
                    iret = true;
                }
                if (txtsaldisc.Text != ds1.Tables[0].Rows[0]["Bat_Saldisc"].ToString())
                {
                    InsertopeningStock = true;
                    iret = true;
                }

                // Audited by display name: the new value is the combo text and the old value is
                // the stored Godown_Name, not the codes being compared.
                if ((cbogodown.SelectedValue == null ? "1" : cbogodown.SelectedValue.ToString()) != ds1.Tables[0].Rows[0]["Bat_Godownid"].ToString())
                {
                    _AuditDetail.Add(new KeyValuePair("BatchGodownID", cbogodown.Text.ToString(),  ds1.Tables[0].Rows[0]["Godown_Name"].ToString(), "",0));
                    InsertopeningStock = true;
                    iret = true;
                }
                // The master offer is compared only in Master mode; it is audited but does not set
                // InsertopeningStock.
                if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Master"))
                {
                    if (CboOffer.SelectedValue.ToString() != ds1.Tables[0].Rows[0]["Bat_OfferID"].ToString())
                    {
                        _AuditDetail.Add(new KeyValuePair("BatchOfferMaster", CboOffer.Text.ToString(), ds1.Tables[0].Rows[0]["OffMasH_Name"].ToString(), "", 0));
                        iret = true;
                    }
                }
                // Blocked quantity and allow-sales changes are audited but do not set
                // InsertopeningStock.
                if (txtBlockedQty.Text != ds1.Tables[0].Rows[0]["Bat_blockedQty"].ToString())
                {
                    _AuditDetail.Add(new KeyValuePair("BatchblockedQty", txtBlockedQty.Text.ToString(), ds1.Tables[0].Rows[0]["Bat_blockedQty"].ToString(), "", 0));
                    iret = true;
                }
                if (chkallowsales.IsChecked != (ds1.Tables[0].Rows[0]["bat_allowsales"].ToString() == "True" ? true : false))
                {
                    _AuditDetail.Add(new KeyValuePair("BatchAllowSales", chkallowsales.IsChecked, ds1.Tables[0].Rows[0]["bat_allowsales"].ToString(),"",0));
                   
                    iret = true;
                }

                // A separate flag collects any offer field difference, so that however many fields
                // differ, only one combined "BatchOffer" audit entry is written.
                bool ischanged = false;
                List<KeyValuePair> spParms = new List<KeyValuePair>();
                spParms.Add(new KeyValuePair("@off_batchid", Batchid));
                spParms.Add(new KeyValuePair("@off_prodCode", ProductCode));
                spParms.Add(new KeyValuePair("@Off_Basedon", "B"));
                DataSet ds = new DatabaseUtil().ExecuteDataSetProcedure("GetOffer", spParms);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (txtoff1qty.Text != ds.Tables[0].Rows[0]["off_offer1qty"].ToString())
                    {
                       
                        ischanged = true;
                    }
                    if (txtoff1fqty.Text != ds.Tables[0].Rows[0]["off_offer1fqty"].ToString())
                    {
                        
                        ischanged = true;
                    }
                    if (txtoff2qty.Text != ds.Tables[0].Rows[0]["off_offer2qty"].ToString())
                    {
                       
                        ischanged = true;
                    }
                    if (txtoff2fqty.Text != ds.Tables[0].Rows[0]["off_offer2fqty"].ToString())
                    {
                       
                        ischanged = true;
                    }
                    if (txtoff1dis.Text != ds.Tables[0].Rows[0]["off_offer1Dis"].ToString())
                    {
                        ischanged = true;
                    }
                    if (txtoff2disc.Text != ds.Tables[0].Rows[0]["off_offer2Dis"].ToString())
                    {
                        
                        ischanged = true;
                    }
                    if (txtoffAmt1.Text != ds.Tables[0].Rows[0]["off_offer1DisAmt"].ToString())
                    {
                       
                        ischanged = true;
                    }
                    if (txtoffAmt2.Text != ds.Tables[0].Rows[0]["off_offer2DisAmt"].ToString())
                    {
                       
                        ischanged = true;
                    }
                    // Reformatting the stored dates the same way as Loaddetails makes unchanged
                    // pickers compare equal.
                    DateTime frmdt = DateTime.Parse(CommonUtil.GetDate(ds.Tables[0].Rows[0]["off_Fromdt"].ToString()));
                    DateTime todt = DateTime.Parse(CommonUtil.GetDate(ds.Tables[0].Rows[0]["off_todt"].ToString()));
                    if (dtfrom.Text != frmdt.ToString(GlobalVariables.DateFormat))
                    {
                        
                        ischanged = true;
                    }
                    if (dtto.Text != todt.ToString(GlobalVariables.DateFormat))
                    {
                        
                        ischanged = true;
                    }

                    

                    if (ischanged)
                    {
                        iret = true;

                        // Builds a summary such as "Off1 :10+2 Off2 :0+0 From :… To :…"; a
                        // discount of 5 on tier one adds "[5]" after "10+0". Bracketed parts
                        // appear only when the value is above zero.
                        string Oldval = "Off1 :" + ds.Tables[0].Rows[0]["off_offer1qty"].ToString() + "+" + ds.Tables[0].Rows[0]["off_offer1fqty"].ToString();

                        if (CommonUtil.ConvertToDecimal(ds.Tables[0].Rows[0]["off_offer1Dis"].ToString()) > 0)
                            Oldval = Oldval + "[" + ds.Tables[0].Rows[0]["off_offer1Dis"].ToString() + "]";
                        if (CommonUtil.ConvertToDecimal(ds.Tables[0].Rows[0]["off_offer1DisAmt"].ToString()) > 0)
                            Oldval = Oldval + "[" + ds.Tables[0].Rows[0]["off_offer1DisAmt"].ToString() + "]";

                        Oldval = Oldval + " Off2 :" + ds.Tables[0].Rows[0]["off_offer2qty"].ToString() + "+"+ ds.Tables[0].Rows[0]["off_offer2fqty"].ToString();

                        if (CommonUtil.ConvertToDecimal(ds.Tables[0].Rows[0]["off_offer2Dis"].ToString()) > 0)
                            Oldval = Oldval + "[" + ds.Tables[0].Rows[0]["off_offer2Dis"].ToString() + "]";
                        if (CommonUtil.ConvertToDecimal(ds.Tables[0].Rows[0]["off_offer2DisAmt"].ToString()) > 0)
                            Oldval = Oldval + "[" + ds.Tables[0].Rows[0]["off_offer2DisAmt"].ToString() + "]";

                        Oldval = Oldval + " From :" + frmdt.ToString(GlobalVariables.DateFormat) + " To :" + todt.ToString(GlobalVariables.DateFormat);

                        // The new value uses the same layout from the current box text, so the old
                        // and new summaries in the audit can be compared side by side.
                        string NewVal = "Off1 :" + txtoff1qty.Text + "+" + txtoff1fqty.Text;

                        if (CommonUtil.ConvertToDecimal(txtoff1dis.Text) > 0)
                            NewVal = NewVal + "[" + txtoff1dis.Text + "]";
                        if (CommonUtil.ConvertToDecimal(txtoffAmt1.Text) > 0)
                            NewVal = NewVal + "[" + txtoffAmt1.Text + "]";


                        NewVal = NewVal + " Off2 :" + txtoff2qty.Text + "+" + txtoff2fqty.Text;

                        if (CommonUtil.ConvertToDecimal(txtoff2disc.Text) > 0)
                            NewVal = NewVal + "[" + txtoff2disc.Text + "]";
                        if (CommonUtil.ConvertToDecimal(txtoffAmt2.Text) > 0)
                            NewVal = NewVal + "[" + txtoffAmt2.Text + "]";


                        NewVal = NewVal + " From :" + dtfrom.Text + " To :" + dtto.Text;

                        _AuditDetail.Add(new KeyValuePair("BatchOffer", NewVal, Oldval, "",0));
                    }

                }
                else
                {
                    // With no stored offer, entering a positive Qty 1 or Qty 2 counts as a change,
                    // and the audit's old value is an empty string. Free or discount values
                    // without a quantity have already been rejected by ValidateValue.
                    if (CommonUtil.ConvertToDecimal(txtoff1qty.Text) > 0 ||
                        CommonUtil.ConvertToDecimal(txtoff2qty.Text) > 0)
                    {
                        iret = true;

                        string Oldval = "";
                        

                        string NewVal = "Off1 :" + txtoff1qty.Text + "+" + txtoff1fqty.Text;

                        if (CommonUtil.ConvertToDecimal(txtoff1dis.Text) > 0)
                            NewVal = NewVal + "[" + txtoff1dis.Text + "]";
                        if (CommonUtil.ConvertToDecimal(txtoffAmt1.Text) > 0)
                            NewVal = NewVal + "[" + txtoffAmt1.Text + "]";


                        NewVal = NewVal + " Off2 :" + txtoff2qty.Text + "+" + txtoff2fqty.Text;

                        if (CommonUtil.ConvertToDecimal(txtoff2disc.Text) > 0)
                            NewVal = NewVal + "[" + txtoff2disc.Text + "]";
                        if (CommonUtil.ConvertToDecimal(txtoffAmt2.Text) > 0)
                            NewVal = NewVal + "[" + txtoffAmt2.Text + "]";


                        NewVal = NewVal + " From :" + dtfrom.Text + " To :" + dtto.Text;

                        _AuditDetail.Add(new KeyValuePair("BatchOffer", NewVal, Oldval, "",0));
                    }
                }
            }
            // True when any batch field, the master offer or the offer differs from the database.
            return iret;
        }
        void txt_KeyDown(object sender, KeyEventArgs e)
        {

            // Enter moves focus through CommonUtil.MoveNextField, so forms can be filled from the
            // keyboard.
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                CommonUtil.MoveNextField();
            }

        }
        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, which shows a message and,
        /// for most checks, focuses the bad field. A parse failure throws instead, and
        /// btnSave_Click catches it.
        /// </summary>
        bool ValidateValue()
        {
            bool ret = true;
            decimal off1qty = (string.IsNullOrEmpty(txtoff1qty.Text) == false && string.IsNullOrWhiteSpace(txtoff1qty.Text) == false ? decimal.Parse(txtoff1qty.Text) : 0);
            decimal off1fqty = (string.IsNullOrEmpty(txtoff1fqty.Text) == false && string.IsNullOrWhiteSpace(txtoff1fqty.Text) == false ? decimal.Parse(txtoff1fqty.Text) : 0);
            decimal off2qty = (string.IsNullOrEmpty(txtoff2qty.Text) == false && string.IsNullOrWhiteSpace(txtoff2qty.Text) == false ? decimal.Parse(txtoff2qty.Text) : 0);
            decimal off2fqty = (string.IsNullOrEmpty(txtoff2fqty.Text) == false && string.IsNullOrWhiteSpace(txtoff2fqty.Text) == false ? decimal.Parse(txtoff2fqty.Text) : 0);
            decimal off1disc = (string.IsNullOrEmpty(txtoff1dis.Text) == false && string.IsNullOrWhiteSpace(txtoff1dis.Text) == false ? decimal.Parse(txtoff1dis.Text) : 0);
            decimal off2disc = (string.IsNullOrEmpty(txtoff2disc.Text) == false && string.IsNullOrWhiteSpace(txtoff2disc.Text) == false ? decimal.Parse(txtoff2disc.Text) : 0);
            decimal offAmt1 = (string.IsNullOrEmpty(txtoffAmt1.Text) == false && string.IsNullOrWhiteSpace(txtoffAmt1.Text) == false ? decimal.Parse(txtoffAmt1.Text) : 0);
            decimal offAmt2 = (string.IsNullOrEmpty(txtoffAmt2.Text) == false && string.IsNullOrWhiteSpace(txtoffAmt2.Text) == false ? decimal.Parse(txtoffAmt2.Text) : 0);
            // Blocked quantity goes through CommonUtil.ConvertToDecimal, not decimal.Parse, so it
            // is not one of the parse failures btnSave_Click catches.
            decimal BlockedQty = (string.IsNullOrEmpty(txtBlockedQty.Text) == false && string.IsNullOrWhiteSpace(txtBlockedQty.Text) == false ? CommonUtil.ConvertToDecimal(txtBlockedQty.Text) : 0);

            // Offer quantity one, free one, quantity two and the three rates are written back in
            // parsed form: "05" becomes "5" and a blank becomes "0". This happens even if a later
            // check fails. Free two, the discounts and the amounts keep their typed text.
            txtoff1qty.Text = off1qty.ToString();
            txtoff1fqty.Text = off1fqty.ToString();
            txtoff2qty.Text = off2qty.ToString();
            decimal Prate = (string.IsNullOrEmpty(txtpurchaserate.Text) == false && string.IsNullOrWhiteSpace(txtpurchaserate.Text) == false ? decimal.Parse(txtpurchaserate.Text) : 0);
            decimal Srate = (string.IsNullOrEmpty(txtsalesrate.Text) == false && string.IsNullOrWhiteSpace(txtsalesrate.Text) == false ? decimal.Parse(txtsalesrate.Text) : 0);
            decimal MRP = (string.IsNullOrEmpty(txtmrp.Text) == false && string.IsNullOrWhiteSpace(txtmrp.Text) == false ? decimal.Parse(txtmrp.Text) : 0);
            txtoff2qty.Text = off2qty.ToString();
            txtpurchaserate.Text = Prate.ToString();
            txtsalesrate.Text = Srate.ToString();
            txtmrp.Text = MRP.ToString();
            // A blocked quantity equal to TotalQty passes: with TotalQty 70, a blocked quantity of
            // 70 is accepted and 71 is rejected.
            if (BlockedQty != 0)
            {
                if (TotalQty < BlockedQty)
                {
                    ret = false;
                    AppMessages.DisplayErrorMessage(this, "Blocked Qty Should be less than Total Qty ( " + TotalQty + " )");
                    txtBlockedQty.Focus();
                    return ret;
                }
            }
            // Only empty text is rejected here; text that is present but unreadable is left to the
            // date parsing below.
            if (string.IsNullOrEmpty(dtfrom.Text) == true)
            {
                ret = false;
                AppMessages.DisplayErrorMessage(this, "Enter valid From Date");
                return ret;
            }
            else if (string.IsNullOrEmpty(dtto.Text) == true)
            {
                ret = false;
                AppMessages.DisplayErrorMessage(this, "Enter valid To Date");
                return ret;
            }
            DateTime FromDt = DateTime.Parse(CommonUtil.GetDate(dtfrom.Text.ToString()));
            DateTime Todt = DateTime.Parse(CommonUtil.GetDate(dtto.Text.ToString()));
            // A range that starts and ends on the same day is allowed.
            if (FromDt > Todt)
            {
                ret = false;
                AppMessages.DisplayErrorMessage(this, "Select valid Date");
                return ret;
            }
            // A tier with a quantity needs a free quantity, a discount percent or a discount
            // amount: qty 10 with all three at zero is rejected.
            if (off1qty > 0 && off1fqty == 0 && off1disc== 0 && offAmt1 == 0)
            {
                ret = false;
                AppMessages.DisplayErrorMessage(this, "Enter valid Offer Free/Scheme Discount %/Discount Amount");
                txtoff1fqty.SelectAll = true;
                txtoff1fqty.Focus();
                return ret;
            }
            if (off2qty > 0 && off2fqty == 0 && off2disc==0 && offAmt2==0)
            {
                ret = false;
                AppMessages.DisplayErrorMessage(this, "Enter valid Offer Free/Scheme Discount %/Discount Amount");
                txtoff2fqty.SelectAll = true;
                txtoff2fqty.Focus();
                return ret;
            }

            // The reverse rule: a free quantity, discount or amount without a quantity for that
            // tier is rejected.
            if (off1qty == 0 && (off1fqty != 0 || off1disc != 0 || offAmt1 != 0))
            {
                ret = false;
                AppMessages.DisplayErrorMessage(this, "Enter valid Qty 1  ");
                txtoff1qty.SelectAll = true;
                txtoff1qty.Focus();
                return ret;
            }
            if (off2qty == 0 && (off2fqty != 0 || off2disc != 0 || offAmt2 != 0))
            {
                ret = false;
                AppMessages.DisplayErrorMessage(this, "Enter valid Qty 2");
                txtoff2qty.SelectAll = true;
                txtoff2qty.Focus();
                return ret;
            }
            // Each tier may use only one of free quantity, discount percent or amount: qty 10 with
            // free 2 and discount 5 is rejected.
            bool blnvalidation = false;
            if (off1fqty != 0 && off1disc != 0 ) { blnvalidation = true; }
            if (offAmt1 != 0 && off1disc != 0) { blnvalidation = true; }
            if (offAmt1 != 0 && off1fqty != 0) { blnvalidation = true; }

            if(blnvalidation)
            {
                AppMessages.DisplayErrorMessage(this, "Please Enter any one Free/Dis % / Dis Amount");
                ret = false;
                return ret;
            }


            blnvalidation = false;
            if (off2fqty != 0 && off2disc != 0 ) { blnvalidation = true; }
            if (offAmt2 != 0 && off2disc != 0) { blnvalidation = true; }
            if (offAmt2 != 0 && off2fqty != 0) { blnvalidation = true; }

            if (blnvalidation )
            {
                AppMessages.DisplayErrorMessage(this, "Please Enter any one Free/Dis % / Dis Amount");
                ret = false;
                return ret;
            }



            // Purchase and sales rates must be nonzero; an MRP of zero is rejected only when
            // MustMRP is true.
            if (string.IsNullOrEmpty(txtpurchaserate.Text) == true || Prate == 0)
            {
                ret = false;
                AppMessages.DisplayErrorMessage(this, "Enter valid Purchase Rate");
                return ret;
            }
            if (string.IsNullOrEmpty(txtsalesrate.Text) == true || Srate == 0)
            {
                ret = false;
                AppMessages.DisplayErrorMessage(this, "Enter valid Sales Rate");
                return ret;
            }
            if ((string.IsNullOrEmpty(txtmrp.Text) == true || MRP == 0) && MustMRP)
            {
                ret = false;
                AppMessages.DisplayErrorMessage(this, "Enter valid MRP");
                return ret;
            }

            // A sales rate equal to the purchase rate passes.
            if (Srate < Prate)
            {
                ret = false;
                AppMessages.DisplayErrorMessage(this, "Sale Rate Should be Greater than Purchase Rate");
                return ret;
            }
            // The MRP > 0 guard lets a zero MRP through when it is not required: MRP 0 with a
            // sales rate of 50 passes when MustMRP is false.
            if (MRP < Srate && MRP > 0)
            {
                ret = false;
                AppMessages.DisplayErrorMessage(this, "MRP Should be Greater than Sales Rate");
                return ret;
            }

            // PTR may equal PTS but not be below it; this message is shown as an alert, unlike the
            // error messages above.
            if (CommonUtil.ConvertToDecimal(txtptr.Text) < CommonUtil.ConvertToDecimal(txtpts.Text))
            {
                ret = false;
                AppMessages.DisplayAlertMessage("PTR must greater or equal to PTS Rate is " + txtpts.Text.ToString());
                return ret;
            }

            return ret;
        }

        /// <summary>
        /// Has no body, so these key presses reach the control without change.
        /// </summary>
        private void txtoffer_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void txtoffer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}
