/*
 * An overlay control that asks for a height and a width and returns them to the caller as one
 * string. ShowHandlerDialog fills both boxes, disables the parent given to SetParent, and keeps
 * pumping the dispatcher until a button or key handler calls HideHandlerDialog. Save returns
 * "height~width" after checking that both values are non-zero; Cancel, Escape and btnrtnsave
 * return an empty string. Enter moves focus from height to width, then to the save button.
 */
namespace DistributionProcess {
    
    
    /// <summary>
    /// Interaction logic for UrsHeightWidth.xaml
    /// </summary>
    public partial class UrsHeightWidth : System.Windows.Controls.UserControl {
        #region internal declerations
        private bool _hideRequest = false;
        private string _result = "";
        private System.Windows.UIElement _parent;
        private string GlobalProcessbaseOn = "";
        #endregion

        #region Constructor
        public UrsHeightWidth() {
            this.InitializeComponent();
            // Insert code required on object creation below this point.
            Visibility = System.Windows.Visibility.Hidden;
        }
        #endregion

        public System.Data.DataTable DtRow {
            get {
                return (System.Data.DataTable)GetValue(DTrowProperty);
            }
            set {
                SetValue(DTrowProperty, value);
            }
        }

        public static readonly System.Windows.DependencyProperty DTrowProperty = System.Windows.DependencyProperty.Register("DtRow", typeof(System.Data.DataTable), typeof(UrsHeightWidth), new System.Windows.UIPropertyMetadata(null));
        public void SetParent(System.Windows.UIElement parent) {
            _parent = parent;
        }
        /// <summary>
        /// Blocks the calling UI thread while still processing input. Each pass runs queued
        /// dispatcher work at Background priority and sleeps 20 ms, until _hideRequest is set or
        /// the dispatcher shuts down. SetParent must be called first, because _parent is
        /// dereferenced here. The method returns _result as a handler last set it.
        /// </summary>
        public string ShowHandlerDialog(string Height,string width) {
            Visibility = System.Windows.Visibility.Visible;
            txtheight.Text = Height.ToString();
            txtwidth.Text = width.ToString();
            txtheight.SelectAll();
            txtheight.Focus();

            _parent.IsEnabled = false;
            _hideRequest = false;

            while (!(_hideRequest)) {
                if (Dispatcher.HasShutdownStarted
                    || Dispatcher.HasShutdownFinished) {
                    break;
                }
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background
                , new System.Threading.ThreadStart(delegate { }));
                System.Threading.Thread.Sleep(20);
            }
            return _result;
        }
        /// <summary>
        /// Setting _hideRequest ends the wait loop in ShowHandlerDialog on its next pass;
        /// re-enabling _parent hands input back to the screen behind.
        /// </summary>
        private void HideHandlerDialog() {
            _hideRequest = true;
            Visibility = System.Windows.Visibility.Hidden;
            _parent.IsEnabled = true;
        }
        /// <summary>
        /// Rejects any typed text that contains a non-digit. A digit such as "7" goes through,
        /// while "." or "a" is marked handled and never reaches the box.
        /// </summary>
        private void NumberValidationTextBox(object sender, System.Windows.Input.TextCompositionEventArgs e) {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);

        }
        private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e) {
            _result = "";
            HideHandlerDialog();
        }
        private void root_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                e.Handled = true;
                // Escape here clears _result, so an empty string is returned.
                _result = "";
                HideHandlerDialog();
            }
        }

        private void btnrtnsave_Click(object sender, System.Windows.RoutedEventArgs e) {
            _result = "";
            HideHandlerDialog();
        }

        /// <summary>
        /// Enter is marked handled and moves focus to the width box, selecting its text so that
        /// typing replaces it; Escape cancels the same way the Cancel button does.
        /// </summary>
        private void txtheight_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Return)
            {
                e.Handled = true;
                txtwidth.SelectAll();
                txtwidth.Focus();
            }
            else if (e.Key == System.Windows.Input.Key.Escape)
            {
                _result = "";
                HideHandlerDialog();
            }
        }

        /// <summary>
        /// Enter here only moves focus to the save button and is not marked handled; Escape cancels
        /// with an empty result.
        /// </summary>
        private void txtwidth_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Return)
            {
                btnsave.Focus();
            }
            else if (e.Key == System.Windows.Input.Key.Escape)
            {
                _result = "";
                HideHandlerDialog();
            }
        }

        /// <summary>
        /// Both values must convert to a non-zero number; otherwise an alert is shown and the
        /// overlay stays open. On success, height 120 and width 80 give the result "120~80".
        /// </summary>
        private void btnsave_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (GarreDor.Common.CommonUtil.ConvertTodouble(txtheight.Text) == 0)
            {
                GarreDor.Common.AppMessages.DisplayAlertMessage("Please Enter Vaild Height...");
                return;
            }
            if (GarreDor.Common.CommonUtil.ConvertTodouble(txtwidth.Text) == 0)
            {
                GarreDor.Common.AppMessages.DisplayAlertMessage("Please Enter Vaild Width...");
                return;
            }
            _result =txtheight.Text + "~" + txtwidth.Text;
            HideHandlerDialog();
        }
    }
}
