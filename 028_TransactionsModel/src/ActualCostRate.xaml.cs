/*
 * A dialog for editing the freight and expenses of one TransactionData, showing a cost rate equal
 * to freight plus expenses plus the transaction's Rate. The constructor keeps the passed
 * transaction and wires the Loaded, KeyDown and Closing handlers. Loaded fills the boxes from the
 * transaction and computes the first total. Save writes freight and expenses back into that same
 * object before closing, while Cancel closes without writing. Any close raises OfferFinished, so
 * the caller must read the transaction to tell a save from a cancel.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GarreDor.Common;
namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for ActualCostRate.xaml
    /// </summary>
    public partial class ActualCostRate : Window
    {
        /// <summary>
        /// Held by reference: Save changes Freight and Expenses on the caller's object in place,
        /// while Rate is only read.
        /// </summary>
        TransactionData lcltrans;
        public ActualCostRate(TransactionData trans)
        {
            InitializeComponent();
            lcltrans = trans;
            lblProduct.Text = lcltrans.ProductName;
            // Rate is shown here once and never read back from txtprate, so every total uses
            // lcltrans.Rate.
            txtprate.Text = lcltrans.Rate.ToString();
            Closing += new System.ComponentModel.CancelEventHandler(OfferWindow_Closing);
            Loaded += new RoutedEventHandler(OfferWindow_Loaded);
            KeyDown += new KeyEventHandler(OfferWindow_KeyDown);

        }

        void OfferWindow_Loaded(object sender, RoutedEventArgs e)
        {
          

            txtFreight.Text = lcltrans.Freight.ToString();
            txExpenses.Text = lcltrans.Expenses.ToString();
            // For example, freight 20, expenses 5 and Rate 100 give 125.
            txtcostarte.Text = (CommonUtil.ConvertToDecimal(txtFreight.Text.ToString()) + CommonUtil.ConvertToDecimal(txExpenses.Text.ToString()) + lcltrans.Rate).ToString();
        }


        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The total is recomputed from the box text rather than from the preview values, so
            // the figure shown matches what is stored.
            txtcostarte.Text = (CommonUtil.ConvertToDecimal(txtFreight.Text) + CommonUtil.ConvertToDecimal(txExpenses.Text) + lcltrans.Rate).ToString();
            lcltrans.Freight = CommonUtil.ConvertToDecimal(txtFreight.Text);
            lcltrans.Expenses = CommonUtil.ConvertToDecimal(txExpenses.Text);
            // Closing raises OfferFinished after the new values are already on the transaction.
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
   
            this.Close();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            txtFreight.SelectAll = true;
            txtFreight.Focus();
        }


        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                CommonUtil.MoveNextField();
            }
            // This uses the text as it stands when the key event runs, so it may not include the
            // pending character; the preview handler below supplies the total with that character.
            txtcostarte.Text = (CommonUtil.ConvertToDecimal(txtFreight.Text) + CommonUtil.ConvertToDecimal(txExpenses.Text) + lcltrans.Rate).ToString();
        }
        private void OfferWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RaiseOfferFinishedEvent();
        }

        void OfferWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape and F3 raise Click on the buttons, so the keyboard runs the same handlers as
            // a mouse click.
            if (e.Key == Key.Escape)
            {
                btnCancel.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                return;
            }

            if (e.Key == Key.F3)
            {
                btnSave.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                return;
            }
        }

        public delegate void OfferFinishedEventHandler();
        public event OfferFinishedEventHandler OfferFinished;
        public void RaiseOfferFinishedEvent()
        {
            // With no subscriber, closing does nothing more.
            if (OfferFinished != null)
            {
                OfferFinished();
            }
        }

        private void txtFreight_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            System.Windows.Controls.Control tx = (System.Windows.Controls.Control)sender;
            // Both values start from the current text, so only the box being typed in gets the
            // pending character and the other keeps its value.
            decimal lfreight = CommonUtil.ConvertToDecimal(txtFreight.Text.ToString());
            decimal lexp = CommonUtil.ConvertToDecimal(txExpenses.Text.ToString());
            switch (tx.Name)
            {
                case "txtFreight":
                    // A lone "-" means a negative number has been started, so the typed text is
                    // taken alone and negated: "-" then "7" gives -7.
                    if (txtFreight.Text != "-")
                    {
                        // PreviewTextInput runs before the typed character reaches Text, so the
                        // new character replaces the selection at the caret to get the value as it will be.
                        // For example, "12" plus "5" at the end gives 125; with Rate 100 and expenses 10, the
                        // cost rate shows 235.
                        lfreight = CommonUtil.ConvertToDecimal(txtFreight.Text.Remove(txtFreight.SelectionStart, txtFreight.SelectionLength).Insert(txtFreight.SelectionStart, e.Text));
                    }
                    else
                    {
                        lfreight = CommonUtil.ConvertToDecimal(e.Text) * -1;
                    }
                    break;
                case "txExpenses":
                    if (txExpenses.Text != "-")
                    {
                        lexp = CommonUtil.ConvertToDecimal(txExpenses.Text.Remove(txExpenses.SelectionStart, txExpenses.SelectionLength).Insert(txExpenses.SelectionStart, e.Text));
                    }
                    else
                    {
                        lexp = CommonUtil.ConvertToDecimal(e.Text) * -1;
                    }
                    break;
                default:
                    break;
            }
            // Only the displayed total changes; e is not marked handled, so the character still
            // reaches the box.
            txtcostarte.Text = (CommonUtil.ConvertToDecimal(lfreight.ToString()) + CommonUtil.ConvertToDecimal(lexp.ToString()) + lcltrans.Rate).ToString();
        }
    }
}
