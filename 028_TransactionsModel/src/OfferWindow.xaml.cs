/*
 * Shows a window where the user edits two quantity-based offers (buy a quantity, then get free
 * units, a percentage discount or a flat amount) for one product or batch, and returns them as an
 * OfferData. On load it fills the offer boxes from a stored batch offer or product offer, shows
 * suggested discount and free-quantity figures worked out from the calling transaction line, and
 * fills a batch summary grid whose columns come from database settings. Grid rows are recoloured
 * by active flag and expiry date once their cells exist. Save validates the boxes, builds data and
 * closes the window. Every close, including cancel, raises OfferFinished, so subscribers find data
 * set only after a successful save.
 */
using System;
using System.Data;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Data;

using GarreDor.Common;
using System.Collections.Generic;



namespace TransactionsModel
{
    public partial class OfferWindow : Window
    {
        #region Variables

        /// <summary>
        /// Transaction line supplied by the caller; its scheme discount, quantity, rate and sale
        /// rate drive the suggested-offer labels, and Loaddetails may write SchDiscountAmount back
        /// into it.
        /// </summary>
        TransactionData TData;
        int ProductCode;
        int CompanyCode;
        string ProductName;
        int Batchid;
        string Batch;
        public delegate void OfferFinishedEventHandler();
        public event OfferFinishedEventHandler OfferFinished;
        /// <summary>
        /// When true and Batchid is 0, Loaddetails reads the product-level offer and skips the
        /// batch offer.
        /// </summary>
        bool prodonly = false;

        /// <summary>
        /// Result of the dialog; stays null until btnSave_Click succeeds, so OfferFinished handlers
        /// should check it before use.
        /// </summary>
        public OfferData data;
        /// <summary>
        /// Screen mode from the caller; in modes 0 and 1 Loaddetails resets the date range to the
        /// defaults after loading an offer.
        /// </summary>
        int OperationMode;
        /// <summary>
        /// Display index of the expiry column in SummaryInfo, set by FooterColumnSetting and read
        /// by AlterRow to find the cell to colour.
        /// </summary>
        int ExpiryDateColumns = 0;
        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the arguments and hooks the window events; database work waits for Loaded.
        /// The allow-sales box starts checked, so it stays checked unless Loaddetails reads a batch
        /// flag.
        /// </summary>
        public OfferWindow(int CompanyCode,int ProductCode, string ProductName, int Batchid, string Batch, TransactionData Dt, int screenMode,bool Prodonly = false)
        {
            InitializeComponent();
            this.CompanyCode =CompanyCode;
            this.ProductCode = ProductCode;
            TData = Dt;
            this.Batchid = Batchid;
            this.Batch = Batch;
            prodonly = Prodonly;
            this.ProductName = ProductName;
            this.Closing += OfferWindow_Closing;
            this.Loaded += OfferWindow_Loaded;
            this.KeyDown += OfferWindow_KeyDown;
            OperationMode = screenMode;
            lblsuggestedfree.Text = "";
            chkallowsales.IsChecked = true;
        }

        #endregion

        #region EventHandlers
        /// <summary>
        /// The date defaults are set before Loaddetails, so a stored offer's dates replace them.
        /// Focus goes to the from-date here, but ContentRendered fires after Loaded and moves it to
        /// the first quantity box.
        /// </summary>
        private void OfferWindow_Loaded(object sender, RoutedEventArgs e)
        {
            lblBatch.Text = Batch.ToString();
            lblProduct.Text = ProductName.ToString();
            dtfrom.DateFormat = GlobalVariables.DateFormat;
            dtto.DateFormat = GlobalVariables.DateFormat;
            dtfrom.Text = DateTime.Today.ToString(GlobalVariables.DateFormat);
            DateTime checkdate;
            // DaysofferValidate sets how long a new offer runs: with a value of 30 the to-date
            // becomes today plus 30 days, and with 0 it is today.
            if (CommonUtil.ConvertToInt(GlobalVariables.GetConfiguration("DaysofferValidate")) != 0)
            {
                checkdate = DateTime.Today.AddDays(CommonUtil.ConvertToInt(GlobalVariables.GetConfiguration("DaysofferValidate")));
                dtto.Text = checkdate.ToString(GlobalVariables.DateFormat);
            }
            else
            {
                dtto.Text = DateTime.Today.ToString(GlobalVariables.DateFormat);
            }
            Loaddetails();
            LoadbatchDetail(ProductCode.ToString());
            dtfrom.Focus();
           
        }
        /// <summary>
        /// Repeats the default date range from the Loaded handler; Loaddetails calls it in modes 0
        /// and 1 to replace any dates read from a stored offer.
        /// </summary>
        private void DateLoad()
        {
            dtfrom.Text = DateTime.Today.ToString(GlobalVariables.DateFormat);
            DateTime checkdate;
            if (CommonUtil.ConvertToInt(GlobalVariables.GetConfiguration("DaysofferValidate")) != 0)
            {
                checkdate = DateTime.Today.AddDays(CommonUtil.ConvertToInt(GlobalVariables.GetConfiguration("DaysofferValidate")));
                dtto.Text = checkdate.ToString(GlobalVariables.DateFormat);
            }
            else
            {
                dtto.Text = DateTime.Today.ToString(GlobalVariables.DateFormat);
            }
        }

        /// <summary>
        /// Fills the offer boxes from a stored offer, then computes the suggestion labels from
        /// TData. Both labels are cleared first, so a failed calculation leaves them empty.
        /// </summary>
        private void Loaddetails()
        {
            lblsuggested.Text = "";
            // Product-only mode with no batch goes straight to the product-level offer; every
            // other case tries the batch offer first.
            if (prodonly == true && Batchid == 0)
            {
                List<KeyValuePair> _keyValue = new List<KeyValuePair>();
                _keyValue.Add(new KeyValuePair("@off_prodCode", ProductCode));
                _keyValue.Add(new KeyValuePair("@Companyid", GlobalVariables.companyCode));

                DataSet dt = new DatabaseUtil().ExecuteDataSetProcedure("GetProductOffer", _keyValue);
                if (dt != null && dt.Tables.Count > 0 && dt.Tables[0] != null && dt.Tables[0].Rows.Count > 0)
                {
                    txtoff1qty.Text = dt.Tables[0].Rows[0]["off_offer1qty"].ToString();
                    txtoff1fqty.Text = dt.Tables[0].Rows[0]["off_offer1fqty"].ToString();
                    txtoff2qty.Text = dt.Tables[0].Rows[0]["off_offer2qty"].ToString();
                    txtoff2fqty.Text = dt.Tables[0].Rows[0]["off_offer2fqty"].ToString();
                    txtoff1dis.Text = dt.Tables[0].Rows[0]["off_offer1Dis"].ToString();
                    txtoff2disc.Text = dt.Tables[0].Rows[0]["off_offer2Dis"].ToString();
                    txtoffAmt1.Text = dt.Tables[0].Rows[0]["off_offer1DisAmt"].ToString();
                    txtoffAmt2.Text = dt.Tables[0].Rows[0]["off_offer2DisAmt"].ToString();
                    chkallowsales.IsChecked = true;

                    // Stored dates pass through CommonUtil.GetDate and DateTime.Parse, then are
                    // rewritten in the configured display format so they match what the date boxes
                    // expect.
                    DateTime dtfrm = DateTime.Parse(CommonUtil.GetDate(dt.Tables[0].Rows[0]["off_Fromdt"].ToString()));
                    DateTime dt2 = DateTime.Parse(CommonUtil.GetDate(dt.Tables[0].Rows[0]["off_todt"].ToString()));

                    dtfrom.Text = dtfrm.ToString(GlobalVariables.DateFormat);
                    dtto.Text = dt2.ToString(GlobalVariables.DateFormat);
                }
            }
            else
            {
                // Batch lookup by batch id and product code, with based-on "B" telling GetOffer to
                // look for a batch-based offer.
                List<KeyValuePair> _keyValue = new List<KeyValuePair>();
                _keyValue.Add(new KeyValuePair("@off_batchid", Batchid));
                _keyValue.Add(new KeyValuePair("@off_prodCode", ProductCode));
                _keyValue.Add(new KeyValuePair("@Off_Basedon", "B"));
                DataSet dt = new DatabaseUtil().ExecuteDataSetProcedure("GetOffer", _keyValue);

                // The product offer below is used only when GetOffer returns no DataSet or no
                // tables; a table with zero rows leaves the boxes empty and gives no fallback.
                if (dt != null && dt.Tables.Count > 0)
                {
                    if (dt.Tables[0].Rows.Count > 0)
                    {
                        txtoff1qty.Text = dt.Tables[0].Rows[0]["off_offer1qty"].ToString();
                        txtoff1fqty.Text = dt.Tables[0].Rows[0]["off_offer1fqty"].ToString();
                        txtoff2qty.Text = dt.Tables[0].Rows[0]["off_offer2qty"].ToString();
                        txtoff2fqty.Text = dt.Tables[0].Rows[0]["off_offer2fqty"].ToString();
                        txtoff1dis.Text = dt.Tables[0].Rows[0]["off_offer1Dis"].ToString();
                        txtoff2disc.Text = dt.Tables[0].Rows[0]["off_offer2Dis"].ToString();
                        txtoffAmt1.Text = dt.Tables[0].Rows[0]["off_offer1DisAmt"].ToString();
                        txtoffAmt2.Text = dt.Tables[0].Rows[0]["off_offer2DisAmt"].ToString();

                        try
                        {
                            // Reads the batch's allow-sales flag and checks the box only when the
                            // text is exactly "True". Any exception is swallowed, and the box
                            // keeps the checked state set in the constructor.
                            String Allowsales = new DatabaseUtil().GetValue("Select   bat_allowsales from FN_BatchMaster(0)  where Bat_BatchId='" + Batchid + "'", "True").ToString();
                            chkallowsales.IsChecked = Allowsales == "True" ? true : false;
                        }
                        catch
                        {
                        }

                        DateTime dtfrm = DateTime.Parse(CommonUtil.GetDate(dt.Tables[0].Rows[0]["off_Fromdt"].ToString()));
                        DateTime dt2 = DateTime.Parse(CommonUtil.GetDate(dt.Tables[0].Rows[0]["off_todt"].ToString()));

                        dtfrom.Text = dtfrm.ToString(GlobalVariables.DateFormat);
                        dtto.Text = dt2.ToString(GlobalVariables.DateFormat);
                    }
                }
                else
                {
                    // Fallback to the product-level offer for the logged-in company. As in the
                    // product-only branch, allow-sales is forced to checked.
                    List<KeyValuePair> _keyValue1 = new List<KeyValuePair>();
                    _keyValue1.Add(new KeyValuePair("@off_prodCode", ProductCode));
                    _keyValue1.Add(new KeyValuePair("@Companyid", GlobalVariables.companyCode));

                    DataSet dt1 = new DatabaseUtil().ExecuteDataSetProcedure("GetProductOffer", _keyValue1);
                    if (dt1 != null && dt1.Tables.Count > 0 && dt1.Tables[0].Rows.Count > 0)
                    {
                        txtoff1qty.Text = dt1.Tables[0].Rows[0]["off_offer1qty"].ToString();
                        txtoff1fqty.Text = dt1.Tables[0].Rows[0]["off_offer1fqty"].ToString();
                        txtoff2qty.Text = dt1.Tables[0].Rows[0]["off_offer2qty"].ToString();
                        txtoff2fqty.Text = dt1.Tables[0].Rows[0]["off_offer2fqty"].ToString();
                        txtoff1dis.Text = dt1.Tables[0].Rows[0]["off_offer1Dis"].ToString();
                        txtoff2disc.Text = dt1.Tables[0].Rows[0]["off_offer2Dis"].ToString();
                        txtoffAmt1.Text = dt1.Tables[0].Rows[0]["off_offer1DisAmt"].ToString();
                        txtoffAmt2.Text = dt1.Tables[0].Rows[0]["off_offer2DisAmt"].ToString();
                        chkallowsales.IsChecked = true;
                        DateTime dtfrm = DateTime.Parse(CommonUtil.GetDate(dt1.Tables[0].Rows[0]["off_Fromdt"].ToString()));
                        DateTime dt2 = DateTime.Parse(CommonUtil.GetDate(dt1.Tables[0].Rows[0]["off_todt"].ToString()));

                        dtfrom.Text = dtfrm.ToString(GlobalVariables.DateFormat);
                        dtto.Text = dt2.ToString(GlobalVariables.DateFormat);
                    }
                }
            }
            // In modes 0 and 1 the dates shown are always today and today plus DaysofferValidate,
            // even when a stored offer had its own range.
            if (OperationMode == 1 || OperationMode == 0)
            {
                DateLoad();
            }
            try
            {
                try
                {
                    // Recomputes the scheme amount only when discount, quantity and rate are all
                    // non-zero; otherwise the existing SchDiscountAmount stays. The line discount
                    // comes off first: a 10% discount with rate 50, quantity 4 and DiscountAmount
                    // 20 gives 0.10 × (200 − 20) = 18.
                    if (Convert.ToDecimal(TData.SchDiscount) != 0 && Convert.ToDecimal(TData.Qty) != 0 && Convert.ToDecimal(TData.Rate) != 0 )
                    {
                        TData.SchDiscountAmount = (Convert.ToDecimal(TData.SchDiscount) / 100)*(Convert.ToDecimal(TData.Rate) * Convert.ToDecimal(TData.Qty) - TData.DiscountAmount);
                    }
                }
                catch
                {

                }

                lblsuggestedfree.Text = "";
                // The percentage must be strictly between 0 and 100, because the free-quantity
                // formula divides by both SchDiscount and 100 − SchDiscount.
                if (TData.SchDiscountAmount > 0 && TData.SchDiscount < 100 && TData.SchDiscount > 0)
                {
                    // Scheme amount per unit as a percentage of the sale rate. Continuing the
                    // example, 18 / 4 = 4.5 per unit, and with SRate 50 this suggests 9.00%. A
                    // zero SRate throws and the outer catch leaves the label empty.
                    decimal unitschAmt = TData.SchDiscountAmount / CommonUtil.ConvertToDecimal(TData.Qty);
                    Decimal sugschper = unitschAmt / TData.SRate * 100;
                    if (sugschper > 0)
                    {

                        lblsuggested.Text = "Suggested Discount Percentage : " + sugschper.ToString("n2") + " %";

                    }
                    // Converts a percentage discount into a "buy N get 1 free" figure: at 10%, 10
                    // × 100 / 90 = 11.11 and 100 / 11.11 gives 9.00, so the label reads "9.00 +
                    // 1".
                    Decimal sugschfree = Math.Round(100 / (TData.SchDiscount * 100 / (100 - TData.SchDiscount)), 2);
                    if (sugschfree > 0)
                    {
                        lblsuggestedfree.Text = "Suggested Free Qty Offer : " + sugschfree.ToString("n2") + " + 1";
                    }
                }
            }
            catch
            {

            }
        }

        

        /// <summary>
        /// Raises OfferFinished on every close, whether from Save, Cancel, Escape or the title bar,
        /// so subscribers must tell a cancel apart by data being null.
        /// </summary>
        private void OfferWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RaiseOfferFinishedEvent();
        }

        /// <summary>
        /// Shortcut keys raise the buttons' Click events, so Escape and F3 run the same handlers as
        /// clicking Cancel and Save.
        /// </summary>
        private void OfferWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                btnCancel.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            else if (e.Key == Key.F3)
            {
                btnSave.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Values are parsed again after validation. ValidateValue has already rewritten the
        /// quantity boxes as normalised decimals. Blank or whitespace fields count as zero. Text
        /// that is not numeric makes decimal.Parse throw inside ValidateValue, and that exception
        /// is caught here and shown as an error message.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Only format and overflow errors from parsing are caught here; other exceptions from
            // ValidateValue, such as a failed date parse, are not handled in this method.
            bool valid;
            try
            {
                valid = ValidateValue();
            }
            catch (FormatException)
            {
                AppMessages.DisplayErrorMessage(this, "Enter valid Offer Qty/Scheme Discount % /Discount Amount");
                return;
            }
            catch (OverflowException)
            {
                AppMessages.DisplayErrorMessage(this, "Enter valid Offer Qty/Scheme Discount % /Discount Amount");
                return;
            }
            if (valid == false)
                return;
            // This second parse cannot fail on the quantity boxes, because ValidateValue has
            // rewritten them; the discount boxes are still the user's text, which passed the same
            // parse during validation.
            decimal off1qty = String.IsNullOrEmpty(txtoff1qty.Text) || String.IsNullOrWhiteSpace(txtoff1qty.Text) ? 0 : decimal.Parse(txtoff1qty.Text);
            decimal off1fqty = String.IsNullOrEmpty(txtoff1fqty.Text) || String.IsNullOrWhiteSpace(txtoff1fqty.Text) ? 0 : decimal.Parse(txtoff1fqty.Text);

            decimal off2qty = String.IsNullOrEmpty(txtoff2qty.Text) || String.IsNullOrWhiteSpace(txtoff2qty.Text) ? 0 : decimal.Parse(txtoff2qty.Text);
            decimal off2fqty = String.IsNullOrEmpty(txtoff2fqty.Text) || String.IsNullOrWhiteSpace(txtoff2fqty.Text) ? 0 : decimal.Parse(txtoff2fqty.Text);
            decimal off1schdis = String.IsNullOrEmpty(txtoff1dis.Text) || String.IsNullOrWhiteSpace(txtoff1dis.Text) ? 0 : decimal.Parse(txtoff1dis.Text);
            decimal off2schdis = String.IsNullOrEmpty(txtoff2disc.Text) || String.IsNullOrWhiteSpace(txtoff2disc.Text) ? 0 : decimal.Parse(txtoff2disc.Text);
            decimal off1schAmt = String.IsNullOrEmpty(txtoffAmt1.Text) || String.IsNullOrWhiteSpace(txtoffAmt1.Text) ? 0 : decimal.Parse(txtoffAmt1.Text);
            decimal off2schAmt = String.IsNullOrEmpty(txtoffAmt2.Text) || String.IsNullOrWhiteSpace(txtoffAmt2.Text) ? 0 : decimal.Parse(txtoffAmt2.Text);
            // Numbers are stored as normalised decimal strings, for example "5.50" stays "5.50"
            // and blank becomes "0". Dates are stored as the displayed text in
            // GlobalVariables.DateFormat.
            data = new OfferData();
            data.BatchCode = Batchid;
            data.ProductCode = ProductCode;
            data.off1Qty = off1qty.ToString();
            data.off1Free = off1fqty.ToString();
            data.off2Qty = off2qty.ToString();
            data.off2Free = off2fqty.ToString();
            data.frmDate = dtfrom.Text.ToString();
            data.todate = dtto.Text.ToString();
            // Uses the company code passed to the constructor, while the offer lookups in
            // Loaddetails use GlobalVariables.companyCode.
            data.CompanyCode = CompanyCode;
            data.BlnActive = chkallowsales.IsChecked == true;
            data.off1disc = off1schdis.ToString();
            data.off2disc = off2schdis.ToString();
            data.offAmt1 = off1schAmt.ToString();
            data.offAmt2 = off2schAmt.ToString();
            data.Basedon = "B";
            // data is assigned before Close, so OfferFinished, raised from Closing, already sees
            // the filled object.
            this.Close();
        }
        #endregion

        #region Functions

        /// <summary>
        /// Enter moves focus to the next field, so the form can be filled from the keyboard.
        /// </summary>
        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                CommonUtil.MoveNextField();
                
            }
        }
        /// <summary>
        /// Returns false after showing the first failed rule and focusing the box that caused it.
        /// Parsing happens before the date checks, so non-numeric text throws to the caller before
        /// any date message. The rules per offer slot: a positive quantity needs at least one of
        /// free quantity, discount % or discount amount; a zero quantity needs all three to be
        /// zero; and at most one of the three may be non-zero.
        /// </summary>
        private bool ValidateValue()
        {
            bool flg = true;

            decimal off1qty = String.IsNullOrEmpty(txtoff1qty.Text) || String.IsNullOrWhiteSpace(txtoff1qty.Text) ? 0 : decimal.Parse(txtoff1qty.Text);
            decimal off1fqty = String.IsNullOrEmpty(txtoff1fqty.Text) || String.IsNullOrWhiteSpace(txtoff1fqty.Text) ? 0 : decimal.Parse(txtoff1fqty.Text);

            decimal off2qty = String.IsNullOrEmpty(txtoff2qty.Text) || String.IsNullOrWhiteSpace(txtoff2qty.Text) ? 0 : decimal.Parse(txtoff2qty.Text);
            decimal off2fqty = String.IsNullOrEmpty(txtoff2fqty.Text) || String.IsNullOrWhiteSpace(txtoff2fqty.Text) ? 0 : decimal.Parse(txtoff2fqty.Text);
            decimal off1schdis = String.IsNullOrEmpty(txtoff1dis.Text) || String.IsNullOrWhiteSpace(txtoff1dis.Text) ? 0 : decimal.Parse(txtoff1dis.Text);
            decimal off2schdis = String.IsNullOrEmpty(txtoff2disc.Text) || String.IsNullOrWhiteSpace(txtoff2disc.Text) ? 0 : decimal.Parse(txtoff2disc.Text);
            decimal off1schAmt = String.IsNullOrEmpty(txtoffAmt1.Text) || String.IsNullOrWhiteSpace(txtoffAmt1.Text) ? 0 : decimal.Parse(txtoffAmt1.Text);
            decimal off2schAmt = String.IsNullOrEmpty(txtoffAmt2.Text) || String.IsNullOrWhiteSpace(txtoffAmt2.Text) ? 0 : decimal.Parse(txtoffAmt2.Text);

            // Only the four quantity boxes are written back in normalised form; the discount and
            // amount boxes keep their text.
            txtoff1qty.Text = off1qty.ToString();
            txtoff1fqty.Text = off1fqty.ToString();
            txtoff2qty.Text = off2qty.ToString();
            txtoff2fqty.Text = off2fqty.ToString();

            if (String.IsNullOrEmpty(dtfrom.Text))
            {
                flg = false;
                AppMessages.DisplayErrorMessage(this, "Enter valid From Date");
                return flg;
            }
            if (String.IsNullOrEmpty(dtto.Text))
            {
                flg = false;
                
                AppMessages.DisplayErrorMessage(this, "Enter valid To Date");
                return flg;
            }

            // Both dates pass through CommonUtil.GetDate before parsing, as with stored offers. An
            // equal from-date and to-date is accepted.
            DateTime _tdateFrom = DateTime.Parse(CommonUtil.GetDate(dtfrom.Text.ToString()));
            DateTime _tdateto = DateTime.Parse(CommonUtil.GetDate(dtto.Text.ToString()));

            if (_tdateFrom > _tdateto)
            {
                flg = false;
                AppMessages.DisplayErrorMessage(this, "Select valid Date");
                return flg;
            }
            // Example: quantity 10 with free, discount % and amount all 0 fails here, and focus
            // moves to the free-quantity box.
            if (off1qty > 0)
            {

                if (off1fqty == 0 && off1schdis == 0 && off1schAmt == 0)
                {
                    flg = false;
                    AppMessages.DisplayErrorMessage(this, "Enter valid Offer Qty/Scheme Discount % /Discount Amount");
                    txtoff1fqty.SelectAll = true;
                    txtoff1fqty.Focus();
                    return flg;
                }

            }
            if (off2qty > 0)
            {

                if (off2fqty == 0 && off2schdis == 0 && off2schAmt == 0)
                {
                    flg = false;
                    AppMessages.DisplayErrorMessage(this, "Enter valid Offer Qty/Scheme Discount % /Discount Amount");
                    txtoff2fqty.SelectAll = true;
                    txtoff2fqty.Focus();
                    return flg;
                }

            }
            // The reverse rule: free 1 with quantity 0 fails with "Enter valid Qty 1" and focuses
            // the quantity box.
            if (off1qty == 0)
            {
                if (off1fqty != 0 || off1schdis != 0 || off1schAmt != 0)
                {
                    flg = false;
                    AppMessages.DisplayErrorMessage(this, "Enter valid Qty 1  ");
                    txtoff1qty.SelectAll = true;
                    txtoff1qty.Focus();
                    return flg;
                }

            }

            if (off2qty == 0)
            {
                if (off2fqty != 0 || off2schdis != 0 || off2schAmt != 0)
                {
                    flg = false;
                    AppMessages.DisplayErrorMessage(this, "Enter valid Qty 2");
                    txtoff2qty.SelectAll = true;
                    txtoff2qty.Focus();
                    return flg;
                }

            }

            // flg1 is set when any two of the three benefit fields are non-zero; for example, free
            // 1 together with discount 5% is rejected. The same check then runs for offer 2.
            bool flg1 = false;

            if (off1fqty != 0 && off1schdis != 0)
            {
                flg1 = true;
            }

            if (off1schAmt != 0 && off1schdis != 0)
            {
                flg1 = true;
            }

            if (off1schAmt != 0 && off1fqty != 0)
            {
                flg1 = true;
            }

            if (flg1 == true)
            {
                AppMessages.DisplayErrorMessage(this, "Please Enter any one Free/Dis % / Dis Amount");
                flg = false;
                return flg;
            }

            flg1 = false;
            if (off2fqty != 0 && off2schdis != 0)
            {
                flg1 = true;
            }

            if (off2schAmt != 0 && off2schdis != 0)
            {
                flg1 = true;
            }

            if (off2schAmt != 0 && off2fqty != 0)
            {
                flg1 = true;
            }

            if (flg1 == true)
            {
                AppMessages.DisplayErrorMessage(this, "Please Enter any one Free/Dis % / Dis Amount");
                flg = false;
                return flg;
            }
            return flg;
        }


        #endregion

        

       
        /// <summary>
        /// Builds the grid columns before setting ItemsSource, so rows are generated against the
        /// configured columns and ExpiryDateColumns is known when LoadingRow fires. The row query
        /// is stored text whose placeholders are replaced here with the product code and the
        /// logged-in company code.
        /// </summary>
        private void LoadbatchDetail(string ProdCode)
        {
            string PbatchDetailQuery = new DatabaseUtil().GetValue("Select PopupQuery from TransactionsPopup   where  PopupId=120067", "").ToString();
            DataTable dt = new DatabaseUtil().ExecuteQuery("select 0 rd_report_id,rd_column_caption langstring,rd_column_caption,rd_column_type,rd_column_format,rd_column_image, rd_column_align, rd_column_paramnames,rd_column_paramcolumn,rd_column_width,rd_column_order,rd_column_name,rd_isvisible ColumnVisible  From report_dtl where rd_report_id=120068  order by rd_column_order", false);

            FooterColumnSetting(dt);

            PbatchDetailQuery = PbatchDetailQuery.Replace("<<ProductCode>>", ProdCode);
            PbatchDetailQuery = PbatchDetailQuery.Replace("<<Companycode>>", GlobalVariables.companyCode.ToString());

            DataTable dtSummast = new DatabaseUtil().ExecuteQuery(PbatchDetailQuery);
            SummaryInfo.ItemsSource = dtSummast.DefaultView;

        }

        /// <summary>
        /// Each row of the settings table defines one column: its header, bound field, type, width
        /// in pixels and alignment. Rows whose ColumnVisible is "0" are skipped, so display indexes
        /// count only visible columns.
        /// </summary>
        private void FooterColumnSetting(DataTable DtFooterColumnSetting)
        {
            SummaryInfo.Columns.Clear();
            SummaryInfo.AutoGenerateColumns = false;

            ExpiryDateColumns = 0;

            foreach (DataRow dr in DtFooterColumnSetting.Rows)
            {
                if (!dr["ColumnVisible"].ToString().Equals("0"))
                {
                    DataGridTextColumn cell = new DataGridTextColumn();

                    cell.Header = dr["langstring"].ToString();
                    cell.Binding = GetBindingWithFormat(dr["rd_column_name"], dr["rd_column_type"].ToString(), "0");
                    // rd_column_width must parse as a double; an empty or non-numeric width throws
                    // here.
                    cell.Width = new DataGridLength(double.Parse(dr["rd_column_width"].ToString()));

                    if (dr["rd_column_align"].ToString().ToUpper().Equals("RIGHT"))
                    {
                        // TryFindResource returns null when the style is not found, which leaves
                        // the default cell style.
                        cell.CellStyle = (Style)TryFindResource("RightAlignStyle1");
                    }

                    if (dr["rd_column_name"].ToString().ToUpper().Equals("EXPIRY"))
                    {
                        // Counting the columns before the Add gives this column's index; with two
                        // visible columns before it, Expiry gets index 2.
                        ExpiryDateColumns = SummaryInfo.Columns.Count;
                    }

                    SummaryInfo.Columns.Add(cell);
                }
            }
        }

        /// <summary>
        /// The formatter picks the converter: "monthyear" and "date" use the date converters,
        /// "numeric" applies the global decimal format, and any other value keeps a plain binding.
        /// Each of those cases builds a new Binding, so the TwoWay mode set for editable "1" is
        /// kept only for other formatter values.
        /// </summary>
        private Binding GetBindingWithFormat(object columnName, string formatter, string editable)
        {
            Binding bn = new Binding(columnName.ToString());
            if (editable.Equals("1"))
            {
                bn.Mode = BindingMode.TwoWay;
            }
            switch (formatter)
            {
                case "monthyear":
                    bn = new Binding(columnName.ToString());
                    bn.Converter = new MonthYearFormat();
                    break;
                case "date":
                    bn = new Binding(columnName.ToString());
                    bn.Converter = new DateFormat();
                    break;
                case "numeric":
                    bn = new Binding(columnName.ToString());
                    bn.StringFormat = GlobalVariables.DecimalFormat;                   
                    break;
            }
            return bn;
        }
        #region "Function"

        /// <summary>
        /// LoadingRow fires before the row's cells are built, so the colouring is queued at Render
        /// priority; by then GetCell can find the cells presenter.
        /// </summary>
        private void SummaryInfo_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() =>
             {
                 AlterRow(e);
             }));
        }
        /// <summary>
        /// Colours the first cell red for inactive rows and the expiry cell red or orange by how
        /// close the date is. Any exception is swallowed so a bad row never stops the grid loading.
        /// </summary>
        private void AlterRow(DataGridRowEventArgs e)
        {
            try
            {
                DataGridCell cell0 = GetCell(SummaryInfo, e.Row, 0);
                if (cell0 == null)
                {
                    return;
                }
                bool reCell = false;
                DataRow dr = (e.Row.Item as DataRowView).Row;
                if (dr == null)
                {
                    return;
                }

                if (dr.Table.Columns.Contains("Active") && dr["Active"].ToString().Equals("No"))
                {
                    cell0.Background = Brushes.Red;
                }

                if (dr.Table.Columns.Contains("Expiry"))
                {
                    // Locates the cell through the stored display index, while the date text is
                    // read from the row's ExpiryDate field.
                    DataGridCell expCell = GetCell(SummaryInfo, e.Row, ExpiryDateColumns);

                    if (expCell == null)
                    {
                        return;
                    }

                    string ExpDate = new ValidateFuncions().ChangeDateFormat(dr["ExpiryDate"].ToString());
                    // A missing or blank AllowExpiryDaysSA counts as 0, which makes the red
                    // threshold today.
                    string AllowExpiryDaysSA = (GlobalVariables.GetConfiguration("AllowExpiryDaysSA")).ToString();
                    if (string.IsNullOrEmpty(AllowExpiryDaysSA) || AllowExpiryDaysSA.Trim().Length == 0)
                        AllowExpiryDaysSA = "0";

                    int nAllowExpiryDaysSA = int.Parse(AllowExpiryDaysSA);
                    DateTime dtAllowExpiryDaysSA = Convert.ToDateTime(DateTime.Today);
                    Int64 testint = Convert.ToInt64(nAllowExpiryDaysSA);
                    dtAllowExpiryDaysSA = dtAllowExpiryDaysSA.AddDays(testint);

                    if (ExpDate != "")
                    {
                        // Red when the batch has expired or expires within AllowExpiryDaysSA days;
                        // with 30 configured, a date 20 days ahead is red.
                        if (DateTime.Parse(ExpDate) <= DateTime.Now || DateTime.Parse(ExpDate) <= dtAllowExpiryDaysSA)
                        {
                            expCell.Background = Brushes.Red;
                            reCell = true;
                        }

                    }

                    if (!reCell)
                    {
                        // Orange applies only to cells not already red, using the
                        // AlertExpiryDaysSA window; with allow 30 and alert 60, a date 45 days
                        // ahead turns orange.
                        string AlertExpiryDaysSA = (GlobalVariables.GetConfiguration("AlertExpiryDaysSA")).ToString();
                        if (string.IsNullOrEmpty(AlertExpiryDaysSA) || AlertExpiryDaysSA.Trim().Length == 0)
                            AlertExpiryDaysSA = "0";

                        int nAlertExpiryDaysSA = int.Parse(AlertExpiryDaysSA);
                        DateTime dtAlertExpiryDaysSA = Convert.ToDateTime(DateTime.Today);
                        Int64 testintAET = Convert.ToInt64(nAlertExpiryDaysSA);
                        dtAlertExpiryDaysSA = dtAlertExpiryDaysSA.AddDays(testintAET);


                        {
                            if (DateTime.Parse(ExpDate) <= DateTime.Now || DateTime.Parse(ExpDate) <= dtAlertExpiryDaysSA)
                            {
                                expCell.Background = Brushes.Orange;
                            }
                        }

                    }

                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the row container at an index, scrolling it into view when virtualization has
        /// not created it yet; the result can still be null.
        /// </summary>
        public static DataGridRow GetRow(DataGrid grid, int index)
        {
            DataGridRow row = grid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
            if (row == null)
            {
                // May be virtualized, bring into view and try again.
                grid.ScrollIntoView(grid.Items[index]);
                row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            }

            return row;
        }

        /// <summary>
        /// Depth-first search of the visual tree that returns the first descendant of type T, or
        /// the default value when none exists.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;

                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }

                if (child != null)
                {
                    break;
                }
            }

            return child;
        }

        /// <summary>
        /// Finds a cell by column index through the row's cells presenter. It returns null when the
        /// row or presenter is missing, and it scrolls to the column when the cell is virtualized.
        /// </summary>
        public static DataGridCell GetCell(DataGrid host, DataGridRow row, int columnIndex)
        {
            if (row == null)
            {
                return null;
            }

            DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);
            if (presenter == null)
            {
                return null;
            }

            DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex) as DataGridCell;
            if (cell == null)
            {
                // may be virtualized, bring into view and try again.
                host.ScrollIntoView(row, host.Columns[columnIndex]);
                cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            }
            return cell;
        }

        /// <summary>
        /// Public so a caller can also raise the event; it does nothing when no handler is
        /// attached.
        /// </summary>
        public void RaiseOfferFinishedEvent()
        {
            if (OfferFinished != null)
                OfferFinished();
        }

       

        #endregion

        /// <summary>
        /// Runs after Loaded, so it overrides the from-date focus and leaves the cursor in the
        /// first offer quantity with its text selected.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
                txtoff1qty.SelectAll = true;
                txtoff1qty.Focus();
        }
    }
}
