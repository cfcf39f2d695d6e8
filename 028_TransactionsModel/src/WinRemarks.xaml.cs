/*
 * Provides a dialog that edits the remarks of one transaction line, writing straight into the
 * TransactionData object it is given. On load the box is filled from the object. Save copies the
 * text back and closes, while Cancel closes without changes. Escape and F3 act as Cancel and Save.
 * Every close raises OfferFinished.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarreDor.Common;

namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for WinRemarks.xaml
    /// </summary>
    public partial class WinRemarks : Window
    {
        public delegate void OfferFinishedEventHandler();
        TransactionData lcltrans;

        /// <summary>
        /// trans is dereferenced immediately for ProductName, so it must not be null.
        /// </summary>
        public WinRemarks(TransactionData trans)
        {
            InitializeComponent();
            this.lcltrans = trans;
            lblProduct.Text = lcltrans.ProductName;
            this.Closing += new System.ComponentModel.CancelEventHandler(OfferWindow_Closing);
            this.Loaded += new RoutedEventHandler(OfferWindow_Loaded);
            this.KeyDown += new KeyEventHandler(OfferWindow_KeyDown);
        }
        void OfferWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (String.IsNullOrEmpty(lcltrans.Remarks))
                txtremarks.Text = "";
            else
                txtremarks.Text = lcltrans.Remarks.ToString();
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Writes into the caller's own object, so the new remarks are visible to the caller
            // without any return value.
            lcltrans.Remarks = txtremarks.Text.ToString();
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            txtremarks.SelectAll();
            txtremarks.Focus();
        }
        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves focus to the next field instead of saving; F3 saves.
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                CommonUtil.MoveNextField();
            }
        }

        /// <summary>
        /// Raised on save, cancel and a plain window close alike, so a handler cannot tell from the
        /// event alone whether the remarks changed.
        /// </summary>
        void OfferWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RaiseOfferFinishedEvent();
        }
        void OfferWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.btnCancel.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            else if (e.Key == Key.F3)
            {
                this.btnSave.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }
        public event OfferFinishedEventHandler OfferFinished;

        public void RaiseOfferFinishedEvent()
        {
            if (OfferFinished != null)
            {
                OfferFinished();
            }
        }

        private void txtFreight_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }

       
    }
}
