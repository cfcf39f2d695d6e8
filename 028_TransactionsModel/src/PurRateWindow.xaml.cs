/*
 * Lets the user view and edit an item's rates per unit instead of per pack, then writes them back
 * as pack rates. On load it reads rounding places and PTR/PTS column visibility from the tran_dtl
 * table, shows the product, batch and unit count, and divides each rate in the passed
 * TransactionData by that count. Each edit to a rate or to the unit count recomputes the matching
 * total as per-unit rate times units. Convert multiplies the rates back into the TransactionData
 * and sets RtnValue true, while cancel or Escape sets it false. Every close raises BatchFinished,
 * and transaction ID 7 narrows all of this to the sale rate alone.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarreDor.Common;

namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for PurRateWindow.xaml
    /// </summary>
    public partial class PurRateWindow : Window
    {
        /// <summary>
        /// Keeps the caller's TransactionData and transaction ID. Database reads and field filling
        /// wait until Loaded, when the named controls exist.
        /// </summary>
        public PurRateWindow(TransactionData data, int transactionid)
        {
            InitializeComponent();
            TranData = data;
            TransactionID = transactionid;
            Closing += new System.ComponentModel.CancelEventHandler(BatchWindow_Closing);
            Loaded += new RoutedEventHandler(BatchWindow_Loaded);
        }

        void BatchWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Hidecontrols must run first because it sets the decimal places that Loaddetails
            // rounds with. If the order were reversed, every rate would be rounded to 0 places.
            Hidecontrols();
            Loaddetails(TranData);
            // Focus starts on the first editable rate, so the user can type over the selected
            // value at once.
            if (TransactionID == 7)
            {
                txtSrate.SelectAll();
                txtSrate.Focus();
            }
            else
            {
                txtPrate.SelectAll();
                txtPrate.Focus();
            }
        }

        /// <summary>
        /// Transaction 7 collapses the PTR, PTS, purchase rate and MRP rows and shrinks the window,
        /// leaving the sale rate as the only rate shown. It reads only the sale-rate places, so the
        /// other place fields stay 0. The settings are always read from transaction 2's column
        /// setup, with "0" as the fallback value.
        /// </summary>
        private void Hidecontrols()
        {
            if (TransactionID == 7)
            {
                SRateDecimalPlace = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue(@"Select td_column_decimal from tran_dtl where  td_tran_id=2 and td_column_name='SRate'", "0", false).ToString());
                RwPTR.Height = new GridLength(0);
                RwPTS.Height = new GridLength(0);

                RwPRate.Height = new GridLength(0);
                RwMRP.Height = new GridLength(0);
                this.Height = 200;
            }
            else
            {
                // A count of zero means the column is not marked visible for transaction 2, and
                // the matching text box and label are then collapsed. BtnConvert_Click checks that
                // visibility and leaves a hidden PTR or PTS unchanged.
                int ptrcount = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue(@"Select Count(0) from tran_dtl where  td_tran_id=2 and td_column_name='PTR' and td_column_visible=1", "0", false).ToString());
                int ptscount = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue(@"Select Count(0) from tran_dtl where  td_tran_id=2 and td_column_name='PTS' and td_column_visible=1", "0", false).ToString());
                if (ptrcount == 0)
                {
                    txtPTR.Visibility = Visibility.Collapsed;
                    labPtr.Visibility = Visibility.Collapsed;
                }
                if (ptscount == 0)
                {
                    txtPTS.Visibility = Visibility.Collapsed;
                    labPts.Visibility = Visibility.Collapsed;
                }
                PRateDecimalPlace = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue(@"Select td_column_decimal from tran_dtl where  td_tran_id=2 and td_column_name='Rate' ", "0", false).ToString());
                SRateDecimalPlace = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue(@"Select td_column_decimal from tran_dtl where  td_tran_id=2 and td_column_name='SRate'", "0", false).ToString());
                MRPDecimalPlace = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue(@"Select td_column_decimal from tran_dtl where  td_tran_id=2 and td_column_name='MRPRate'", "0", false).ToString());
                PTRDecimalPlace = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue(@"Select td_column_decimal from tran_dtl where  td_tran_id=2 and td_column_name='PTR' ", "0", false).ToString());
                PTSDecimalPlace = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue(@"Select td_column_decimal from tran_dtl where  td_tran_id=2 and td_column_name='PTS' ", "0", false).ToString());
            }
        }

        private void Loaddetails(TransactionData data)
        {
            txtproduct.Text = data.ProductName;
            try
            {
                // Cuts a trailing rack note from the name, so "Item\nRack :A1" shows as "Item". If
                // ProductName is null, the exception is swallowed and the text assigned above
                // stays.
                int length = data.ProductName.LastIndexOf("\nRack :");
                if (length >= 0)
                {
                    txtproduct.Text = data.ProductName.Substring(0, length);
                }
            }
            catch { }
            txtbatch.Text = data.Batch;
            this.txtUnits.Text = data.ProdWeight;

            // Stops here before the divisions below, which would throw on a decimal divide by
            // zero.
            if (CommonUtil.ConvertToDecimal(data.ProdWeight) == 0)
                return;

            if (TransactionID == 7)
            {
                // Per-unit rate is the pack rate divided by the unit count, e.g. a pack rate of
                // 120 over 12 units with 2 places gives 10.00. A unit count of zero leaves the
                // rates blank.
                txtSrate.Text = Math.Round((data.Rate / CommonUtil.ConvertToDecimal(data.ProdWeight)), SRateDecimalPlace).ToString();
                TSRate.Text = Math.Round(CommonUtil.ConvertToDecimal(txtSrate.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), SRateDecimalPlace).ToString();
            }
            else
            {
                txtPrate.Text = Math.Round((data.Rate / CommonUtil.ConvertToDecimal(data.ProdWeight)), PRateDecimalPlace).ToString();
                txtSrate.Text = Math.Round((data.SRate / CommonUtil.ConvertToDecimal(data.ProdWeight)), SRateDecimalPlace).ToString();
                txtMrp.Text = Math.Round((data.MRPRate / CommonUtil.ConvertToDecimal(data.ProdWeight)), MRPDecimalPlace).ToString();
                txtPTR.Text = Math.Round((data.PTR / CommonUtil.ConvertToDecimal(data.ProdWeight)), PTRDecimalPlace).ToString();
                txtPTS.Text = Math.Round((data.PTS / CommonUtil.ConvertToDecimal(data.ProdWeight)), PTSDecimalPlace).ToString();

                // Totals are rebuilt from the rounded per-unit text, so they can drift from the
                // original pack rate. For example, 100 over 3 units at 2 places gives 33.33, and
                // the total comes back as 99.99.
                TPRate.Text = Math.Round(CommonUtil.ConvertToDecimal(txtPrate.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), PRateDecimalPlace).ToString();
                TSRate.Text = Math.Round(CommonUtil.ConvertToDecimal(txtSrate.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), SRateDecimalPlace).ToString();
                TMRP.Text = Math.Round(CommonUtil.ConvertToDecimal(txtMrp.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), MRPDecimalPlace).ToString();
                TPTR.Text = Math.Round(CommonUtil.ConvertToDecimal(txtPTR.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), PTRDecimalPlace).ToString();
                TPTS.Text = Math.Round(CommonUtil.ConvertToDecimal(txtPTS.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), PTSDecimalPlace).ToString();
            }
        }

        /// <summary>
        /// Raises BatchFinished on every close, whether it came from Convert, cancel or Escape.
        /// Subscribers can read RtnValue to tell these apart.
        /// </summary>
        void BatchWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RaiseBatchFinishedEvent();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            RtnValue = false;
            Close();
        }

        public delegate void BatchFinishedEventHandler();
        public event BatchFinishedEventHandler BatchFinished;

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        public void RaiseBatchFinishedEvent()
        {
            // Raise the event by using the () operator.
            if (BatchFinished != null)
            {
                this.BatchFinished();
            }
        }

        private bool ValidateValue()
        {
            Boolean RetValue = true;
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                RetValue = false;
            }
            return RetValue;
        }

        private void BtnConvert_Click(object sender, RoutedEventArgs e)
        {
            // A blank or zero unit count would make every pack rate zero, so Convert refuses it
            // and keeps the window open.
            if (CommonUtil.ConvertToDecimal(txtUnits.Text) == 0)
            {
                AppMessages.DisplayAlertMessage("Please Enter the Units......");
                return;
            }
            // Reverses the load-time division by multiplying each per-unit rate by the units now
            // entered. For example, 10 per unit over 12 units writes a pack rate of 120.
            // Transaction 7 writes back only Rate, and it takes that value from the sale-rate box.
            if (TransactionID == 7)
            {
                TranData.Rate = Math.Round((CommonUtil.ConvertToDecimal(txtSrate.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text)), SRateDecimalPlace);
            }
            else
            {
                TranData.Rate = Math.Round((CommonUtil.ConvertToDecimal(txtPrate.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text)), PRateDecimalPlace);
                TranData.SRate = Math.Round((CommonUtil.ConvertToDecimal(txtSrate.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text)), SRateDecimalPlace);
                TranData.MRPRate = Math.Round((CommonUtil.ConvertToDecimal(txtMrp.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text)), MRPDecimalPlace);
                if (txtPTR.Visibility == Visibility.Visible)
                {
                    TranData.PTR = Math.Round((CommonUtil.ConvertToDecimal(txtPTR.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text)), PTRDecimalPlace);
                }
                if (txtPTS.Visibility == Visibility.Visible)
                {
                    TranData.PTS = Math.Round((CommonUtil.ConvertToDecimal(txtPTS.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text)), PTSDecimalPlace);
                }
            }

            RtnValue = true;
            Close();
        }

        /// <summary>
        /// PreviewKeyDown handles the key at window level before the focused box sees it. Escape
        /// cancels, and F3 acts as the Convert button.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                RtnValue = false;
                Close();
            }
            else if (e.Key == Key.F3)
            {
                e.Handled = true;
                // Null arguments are enough here because BtnConvert_Click does not read its sender
                // or event args.
                BtnConvert_Click(null, null);
            }
        }

        private void txt_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                e.Handled = true;
                // The cast assumes this handler is attached only to TextBoxes, and it branches on
                // their XAML names.
                TextBox Txtbx = (TextBox)sender;

                if (TransactionID == 7)
                {
                    if (Txtbx.Name == "txtSrate")
                        BtnConvert_Click(null, null);
                }
                else
                {
                    // Enter moves focus through purchase rate, sale rate, MRP, PTR and PTS, then
                    // to the Convert button. In transaction 7, Enter in the sale-rate box converts
                    // straight away.
                    if (Txtbx.Name == "txtPrate")
                    {
                        txtSrate.SelectAll();
                        txtSrate.Focus();
                    }
                    if (Txtbx.Name == "txtSrate")
                    {
                        txtMrp.SelectAll();
                        txtMrp.Focus();
                    }
                    if (Txtbx.Name == "txtMrp")
                    {
                        txtPTR.SelectAll();
                        txtPTR.Focus();
                    }
                    if (Txtbx.Name == "txtPTR")
                    {
                        txtPTS.SelectAll();
                        txtPTS.Focus();
                    }
                    if (Txtbx.Name == "txtPTS")
                    {
                        BtnConvert.Focus();
                    }
                }
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Recomputes only the total that belongs to the edited box. For example, typing 10.5
            // with 12 units sets that total to 126, rounded to the column's places.
            TextBox Txtbx = (TextBox)sender;

            if (TransactionID == 7)
            {
                if (Txtbx.Name == "txtSrate")
                {
                    TSRate.Text = Math.Round(CommonUtil.ConvertToDecimal(Txtbx.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), SRateDecimalPlace).ToString();
                }
            }
            else
            {
                if (Txtbx.Name == "txtPrate")
                {
                    TPRate.Text = Math.Round(CommonUtil.ConvertToDecimal(Txtbx.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), PRateDecimalPlace).ToString();
                }
                if (Txtbx.Name == "txtSrate")
                {
                    TSRate.Text = Math.Round(CommonUtil.ConvertToDecimal(Txtbx.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), SRateDecimalPlace).ToString();
                }
                if (Txtbx.Name == "txtMrp")
                {
                    TMRP.Text = Math.Round(CommonUtil.ConvertToDecimal(Txtbx.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), MRPDecimalPlace).ToString();
                }
                if (Txtbx.Name == "txtPTR")
                {
                    TPTR.Text = Math.Round(CommonUtil.ConvertToDecimal(Txtbx.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), PTRDecimalPlace).ToString();
                }
                if (Txtbx.Name == "txtPTS")
                {
                    TPTS.Text = Math.Round(CommonUtil.ConvertToDecimal(Txtbx.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), PTSDecimalPlace).ToString();
                }
            }
        }

        private void txtPTR_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Tests the text as it would read with the typed characters inserted at the caret.
            // Digits with at most one dot pass, so "12.5" or ".5" is accepted and "1.2.3" is
            // rejected.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[.][0-9]+$|^[0-9]*[.]{0,1}[0-9]*$");
            e.Handled = !regex.IsMatch((sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text));
        }

        private void txtUnits_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[0-9]+$");
            // The unit count takes digits only. "12" is accepted, while a dot or a minus sign is
            // rejected.
            e.Handled = !regex.IsMatch((sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text));
        }

        private void txtUnits_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Units feed every total, so all visible totals are recalculated. Any exception is
            // swallowed and leaves the totals as they were.
            try
            {
                if (TransactionID == 7)
                {
                    TSRate.Text = Math.Round(CommonUtil.ConvertToDecimal(txtSrate.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), SRateDecimalPlace).ToString();
                }
                else
                {
                    TPRate.Text = Math.Round(CommonUtil.ConvertToDecimal(txtPrate.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), PRateDecimalPlace).ToString();
                    TSRate.Text = Math.Round(CommonUtil.ConvertToDecimal(txtSrate.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), SRateDecimalPlace).ToString();
                    TMRP.Text = Math.Round(CommonUtil.ConvertToDecimal(txtMrp.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), MRPDecimalPlace).ToString();
                    TPTR.Text = Math.Round(CommonUtil.ConvertToDecimal(txtPTR.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), PTRDecimalPlace).ToString();
                    TPTS.Text = Math.Round(CommonUtil.ConvertToDecimal(txtPTS.Text) * CommonUtil.ConvertToDecimal(txtUnits.Text), PTSDecimalPlace).ToString();
                }
            }
            catch
            {
            }
        }
        #region"Variables"

        /// <summary>
        /// Set to true by Convert and to false by cancel or Escape. A close by any other means
        /// leaves the default, false.
        /// </summary>
        public Boolean RtnValue;
        /// <summary>
        /// Rounding places for each rate column, read in Hidecontrols. Any field left unread stays
        /// 0, which rounds to whole numbers.
        /// </summary>
        private int PRateDecimalPlace;
        private int SRateDecimalPlace;
        private int MRPDecimalPlace;
        private int PTRDecimalPlace;
        private int PTSDecimalPlace;
        /// <summary>
        /// Replaced in the constructor by the caller's object, and Convert writes the new pack
        /// rates into it.
        /// </summary>
        TransactionData TranData = new TransactionData();
        /// <summary>
        /// The value 7 switches every handler to the sale-rate-only path. Any other value uses all
        /// five rates.
        /// </summary>
        private int TransactionID;

        #endregion
    }
}
