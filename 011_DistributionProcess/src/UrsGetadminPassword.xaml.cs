/*
 * Shows a password prompt as an overlay inside a parent element, and blocks the caller until the
 * prompt closes. ShowHandlerDialog shows the overlay and disables the parent. It then loops,
 * pumping the dispatcher, until the save button, Enter, Cancel or Escape calls HideHandlerDialog.
 * Confirming reads the stored password for the um_id 1 row of user_master, decrypts it and
 * compares it with the typed text; only a match makes the result true. SetParent must run before
 * showing, because both showing and hiding toggle the parent's IsEnabled.
 */
namespace DistributionProcess
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Data;
    using GarreDor.Common;
    using System.Threading;
    using System.Windows.Threading;

    public partial class UrsGetadminPassword
    {
        /// <summary>
        /// Null until SetParent runs; showing or hiding before then throws a
        /// NullReferenceException.
        /// </summary>
        private UIElement _parent;
        /// <summary>
        /// Set by HideHandlerDialog to end the wait loop in ShowHandlerDialog.
        /// </summary>
        bool _hideRequest;
        /// <summary>
        /// Returned by ShowHandlerDialog: true after a matching password, false after Cancel or
        /// Escape.
        /// </summary>
        bool _result;
        public void SetParent(UIElement parent)
        {
            this._parent = parent;
        }

        public UrsGetadminPassword()
        {
            InitializeComponent();
            // Starts hidden; ShowHandlerDialog makes it visible.
            this.Visibility = Visibility.Collapsed;
        }

        public TransactionHeaderData DtRow
        {
            get { return (TransactionHeaderData)GetValue(DTrowProperty); }
            set { SetValue(DTrowProperty, value); }
        }
        public static readonly DependencyProperty DTrowProperty = DependencyProperty.Register("DtRow", typeof(TransactionHeaderData), typeof(UrsGetadminPassword), new UIPropertyMetadata(null));

        public bool ShowHandlerDialog()
        {
            this.Visibility = Visibility.Visible;
            _parent.IsEnabled = false;
            // Clears any text left from a previous prompt.
            txtPassword.Password = "";
            txtPassword.Focus();
            _hideRequest = false;
            // Blocks the calling thread, but the handlers can still run because each pass pumps
            // the dispatcher.
            while (!_hideRequest)
            {
                // HACK: Stop the thread if the application is about to close
                if (this.Dispatcher.HasShutdownStarted || this.Dispatcher.HasShutdownFinished)
                {
                    break;
                }

                // HACK: Simulate "DoEvents"

                this.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(() =>
                {
                    //DO NOTHING
                }
                ));
                // The short sleep keeps the loop from spinning the CPU between pumps.
                System.Threading.Thread.Sleep(20);
            }

            return _result;
        }

        private void HideHandlerDialog()
        {
            // The loop sees this flag on its next pass and returns _result.
            _hideRequest = true;
            this.Visibility = System.Windows.Visibility.Collapsed;
            _parent.IsEnabled = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            _result = false; ;
            HideHandlerDialog();
        }

        private string Mode = null;
        private int IntTransid;
        private bool LovOpened = false;

        private void btnrtnsave_Click(object sender, RoutedEventArgs e)
        {
            DatabaseUtil du;
            du = new DatabaseUtil();
            // Errors from the lookup or the decryption are caught and ignored, so the prompt stays
            // open.
            try
            {
                string password="";
                // The stored value is encrypted, so it is decrypted before an ordinal,
                // case-sensitive comparison.
                password = du.GetValue("Select um_password from user_master where um_id=1", "").ToString();
                password = GarreDor.Utilities.CryptoGraphy.DecryptText(password);
                if (password != null && password.Equals(txtPassword.Password))
                {
                    _result = true; ;
                    HideHandlerDialog();
                }
                else
                {
                    // On a mismatch the prompt stays open, cleared and focused for another try.
                    AppMessages.DisplayAlertMessage("Please Enter Valid admin Password");
                    txtPassword.Password = "";
                    txtPassword.Focus();
                    return;
                }
            }
            catch
            {

            }
        }

        public void validate_KeyDown(object sender, KeyEventArgs e)
        {
            string str = ((Control)sender).Name;
            // Enter repeats the check done by btnrtnsave_Click; other keys are ignored.
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                DatabaseUtil du;
                du = new DatabaseUtil();
                string password = du.GetValue("Select um_password from user_master where um_id=1", "").ToString();
                password = GarreDor.Utilities.CryptoGraphy.DecryptText(password);
                if (password != null && password.Equals(txtPassword.Password))
                {
                    _result = true; ;
                    HideHandlerDialog();
                }
                else
                {
                    AppMessages.DisplayAlertMessage("Please Enter Valid admin Password");
                    txtPassword.Password = "";
                    txtPassword.Focus();
                    return;
                }
            }
        }

        private void root_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Marks Escape as handled so it goes no further, then closes with a false result.
                e.Handled = true;
                _result = false;
                HideHandlerDialog();
            }
        } 

    }
}
