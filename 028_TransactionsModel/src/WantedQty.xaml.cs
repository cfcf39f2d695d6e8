/*
 * Provides a modal dialog that records a wanted quantity for one product on the bill date of a
 * transaction. The constructor takes the header and optional line data. If the line already has a
 * product, the product is fixed and its current quantity is fetched from a scalar database
 * function into the caption. Otherwise the user picks a product from a lookup that opens on a
 * keystroke in the product box. Trantype 2 uses the customer-specific function and saves with the
 * customer code and sequence; any other value uses the general form. Yes validates the input,
 * saves through SaveData.UpdateWantedQty and sets DialogResult to true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LOVFiltering;
using GarreDor.Common;
using System.Data;
using System.Linq;

namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for WantedQty.xaml
    /// </summary>
    public partial class WantedQty : Window
    {
        /// <summary>
        /// The caller reads this after the dialog closes. It holds the entered text after a
        /// successful Yes and an empty string after No.
        /// </summary>
        public string StrRtn;
        TransactionHeaderData Header;
        /// <summary>
        /// Only the value 2 selects the customer path, for both the caption query and the save;
        /// every other value takes the general path.
        /// </summary>
        int Trantype = 1;
        int TransactionID;
        int CompanyCode;
        int Custcode;
        long lonSeqno;
        public WantedQty(string Strcaption, TransactionData data, TransactionHeaderData header, int trantype, string Stroptionvalue = "",int Tranid = 0)
        {
            InitializeComponent();
            this.Caption.Text = Strcaption;
            InputTextBox.Text = Stroptionvalue;
            Trantype = trantype;
            TransactionID = Tranid;
            Header = header;
            // Customer code and sequence come from the header by default. A customer code of 0
            // blocks saving in customer mode.
            this.Custcode = header.Code;
            this.lonSeqno = header.Seqno;
            CompanyCode = GlobalVariables.companyCode;

            // For transaction ID 18 the sequence comes from the line data instead of the header.
            if (Tranid == 18)
            {
                this.lonSeqno = data.Seqno;
            }

            if (data != null)
            {
                if (data.ProductCode > 0)
                {
                    // The line's own company is preferred, falling back to the global company when
                    // it is 0.
                    CompanyCode = data.CompanyCode;
                    if (CompanyCode == 0)
                        CompanyCode = GlobalVariables.companyCode;
                    txtProductName.Text = data.ProductName.ToString();
                    txtProductName.Tag = data.ProductCode.ToString();
                    string strqty = "";
                    // The quantity returned is shown inside the caption. For example, a result of
                    // 5 in customer mode gives "Customer Required Qty ( 5 )".
                    if (Trantype == 2)
                    {
                        strqty = new DatabaseUtil().GetValue("select dbo.GetCusWantedQty(" + CompanyCode.ToString() + "," + txtProductName.Tag.ToString() + "," + Custcode.ToString() + ",'" + lonSeqno.ToString() + "','" + CommonUtil.GetDate(Header.BillDate)
                            + "')").ToString();
                        Caption.Text = "Customer Required Qty ( " + strqty + " )";
                    }
                    else
                    {
                        strqty = new DatabaseUtil().GetValue("select dbo.GetWantedQty(" + CompanyCode.ToString() + "," + txtProductName.Tag.ToString() + ",'" + CommonUtil.GetDate(Header.BillDate)
                            + "')").ToString();
                        Caption.Text = "Wanted Qty ( " + strqty + " )";
                    }
                    // With the product fixed, only the quantity can be edited, so focus goes
                    // straight to it.
                    this.txtProductName.IsEnabled = false;
                    InputTextBox.SelectAll();
                    InputTextBox.Focus();
                }
                else
                {
                    this.txtProductName.IsEnabled = true;
                    txtProductName.SelectAll();
                    txtProductName.Focus();
                }
            }
            else
            {
                this.txtProductName.IsEnabled = true;
                txtProductName.SelectAll();
                txtProductName.Focus();
            }
        }

        private void txtNewProd_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // Backspace or Delete clears both the text and the Tag. The next key then reopens the
            // lookup and the product code is no longer valid for Yes.
            if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                txtProductName.Text = "";
                txtProductName.Tag = "";
                return;
            }
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                NoButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                return;
            }
            // The lookup opens only while the box is empty, so keys on a filled box pass through
            // normally. Transaction ID 18 uses the "allproduct" list instead of "Product".
            if (String.IsNullOrEmpty(txtProductName.Text))
            {
                string Lovtype = "Product";
                if (TransactionID == 18)
                {
                    Lovtype = "allproduct";
                }
                // The key is swallowed so it is not added to the product name filled in from the
                // lookup.
                e.Handled = true;
                LOV lov = new LOV();
                DataRowView dr = lov.ShowLOV(500, 500, Lovtype);
                if (dr != null)
                {
                    // The displayed text is prod_name and prod_pack joined by a space. The code
                    // kept in Tag is what is saved.
                    txtProductName.Text = dr["prod_name"].ToString() + " " + dr["prod_pack"].ToString();
                    txtProductName.Tag = dr["prod_code"].ToString();
                    string strqty = "";
                    if (Trantype == 2)
                    {
                        strqty = new DatabaseUtil().GetValue("select dbo.GetCusWantedQty(" + CompanyCode.ToString() + "," + txtProductName.Tag.ToString() + "," + Custcode.ToString() + ",'" + lonSeqno.ToString() + "','" + CommonUtil.GetDate(Header.BillDate)
                            + "')").ToString();
                        Caption.Text = "Customer Required Qty ( " + strqty + " )";
                    }
                    else
                    {
                        strqty = new DatabaseUtil().GetValue("select dbo.GetWantedQty(" + CompanyCode.ToString() + "," + txtProductName.Tag.ToString()  + ",'" + CommonUtil.GetDate(Header.BillDate)
                            + "')").ToString();
                        Caption.Text = "Wanted Qty ( " + strqty + " )";
                    }
                    InputTextBox.SelectAll();

                    InputTextBox.Focus();
                }
            }
        }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            // The customer check runs first, so in customer mode a missing customer is reported
            // before the product or quantity.
            if (this.Custcode == 0 && Trantype == 2)
            {
                AppMessages.DisplayAlertMessage("Customer Detail Not Found..Please Check it..");
                return;
            }
            StrRtn = InputTextBox.Text;

            // Tag must convert to a positive integer, which rejects both an empty Tag and a
            // cleared one.
            if (CommonUtil.ConvertToInt(Convert.ToString(txtProductName.Tag)) <= 0)
            {
                AppMessages.DisplayAlertMessage("Please Select the Product");
                this.txtProductName.SelectAll();
                this.txtProductName.Focus();
                return;
            }
            // The quantity must convert to a positive decimal, so "0" and an empty box are both
            // rejected.
            if (CommonUtil.ConvertToDecimal(StrRtn)<= 0)
            {
                AppMessages.DisplayAlertMessage("Please Enter the Wanted Qty");
                InputTextBox.SelectAll();
                InputTextBox.Focus();
                return;
            }
            var CommonQuery = new SaveData(1);
            // The two calls differ only in the trailing arguments. Customer mode passes 3 and 2
            // with the customer code and sequence; the general mode passes 1 and 1 with zeros.
            if (Trantype == 2)
                CommonQuery.UpdateWantedQty(CompanyCode, CommonUtil.ConvertToInt(txtProductName.Tag.ToString()), CommonUtil.ConvertToDecimal(StrRtn), Header.BillDate, 3,2, Custcode, lonSeqno);
            else
                CommonQuery.UpdateWantedQty(CompanyCode, CommonUtil.ConvertToInt(txtProductName.Tag.ToString()), CommonUtil.ConvertToDecimal(StrRtn), Header.BillDate, 1,1,0,0);
            DialogResult = true;
            Close();
        }

        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            StrRtn = string.Empty;
            DialogResult = false;
            Close();
        }

        private void InputTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter on an empty box does nothing and the dialog stays open. A filled box runs
                // the same validation as the Yes button.
                if (InputTextBox.Text != "")
                {
                    YesButton_Click(null, null);
                }
                return;
            }

            if (e.Key == Key.Escape)
            {
                NoButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                return;
            }
        }

        private void InputTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Each character must satisfy Char.IsNumber, so letters, '.' and '-' are dropped as
            // they are typed. "12" is accepted, and typing "1.5" leaves "15".
            if (!String.IsNullOrEmpty(e.Text))
            {
                if (e.Text.All(Char.IsNumber))
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }

            base.OnPreviewTextInput(e);
        }
    }
}
