/*
 * An overlay that looks up a user by id and shows which bill and process that user is working on.
 * ShowHandlerDialog puts the id in the box, runs GetDetail at once, disables the parent given to
 * SetParent, and pumps the dispatcher until a handler calls HideHandlerDialog. GetDetail resolves
 * the user's name from user_master, then calls the GetUserStatus procedure and shows its first
 * row. The txtbillno key handler repeats the lookup on Enter.
 */
using System.Windows;
using GarreDor.Common;
namespace DistributionProcess {
    /// <summary>
    /// Interaction logic for UrsUserStatus.xaml
    /// </summary>
    public partial class UrsUserStatus : System.Windows.Controls.UserControl {
        #region internal declerations
        private bool _hideRequest = false;
        private bool _result = false;
        private System.Windows.UIElement _parent;
        private string LastSumbitDt = "";
        private string CustomerCode = "";
        private string Seqno = "";
        private string CurrentDept = "";
        private string CompanyCode = "";
        private string GlobalProcessbaseOn = "";
        private string Mode;
        private PrjPrinter.BillPrinter Prnt;
        #endregion

        #region Constructor
        public UrsUserStatus() {
            this.InitializeComponent();
            // Insert code required on object creation below this point.
            Visibility = System.Windows.Visibility.Hidden;
        }
        #endregion

        /// <summary>
        /// Holds the table last returned by GetUserStatus; GetDetail replaces it on every lookup
        /// that finds the user.
        /// </summary>
        public System.Data.DataTable DtRow {
            get {
                return (System.Data.DataTable)GetValue(DTrowProperty);
            }
            set {
                SetValue(DTrowProperty, value);
            }
        }

        public static readonly System.Windows.DependencyProperty DTrowProperty = System.Windows.DependencyProperty.Register("DtRow", typeof(System.Data.DataTable), typeof(UrsUserStatus), new System.Windows.UIPropertyMetadata(null));
        public void SetParent(System.Windows.UIElement parent) {
            _parent = parent;
        }
        /// <summary>
        /// The id is uppercased before it is displayed and looked up. Like the height and width
        /// overlay, this waits in a 20 ms dispatcher-pumping loop. It returns _result as last set:
        /// Cancel and btnrtnsave set it to true, while Escape hides the overlay without changing
        /// it.
        /// </summary>
        public bool ShowHandlerDialog(string Userid = "") {
            Visibility = System.Windows.Visibility.Visible;
            txt1userid.Text = Userid.ToUpper();
            GetDetail();
            txt1userid.SelectAll();
            txt1userid.Focus();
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
        /// Setting _hideRequest stops the loop in ShowHandlerDialog on its next pass, and the
        /// parent is re-enabled here.
        /// </summary>
        private void HideHandlerDialog() {
            _hideRequest = true;
            Visibility = System.Windows.Visibility.Hidden;
            _parent.IsEnabled = true;
        }
        /// <summary>
        /// Clears all four labels first, so nothing from the previous user stays on screen if the
        /// lookup stops early.
        /// </summary>
        private void GetDetail() {
            Lab1UserName.Content = "";
            txtstatus.Content = "";
            txtstatus1.Content = "";
            txtstatus2.Content = "";
            // Asterisks are stripped from both ends, then leading zeros: "*0042*" becomes "*0042",
            // then "0042", then "42".
            string strvalue = txt1userid.Text.TrimEnd(new char[] { '*' });
            string val = strvalue.TrimStart(new char[] { '*' });
            string SQuser = val.TrimStart(new char[] { '0' });

            DatabaseUtil objuHC = new DatabaseUtil();
            // An empty name means no matching user. The method then shows a red message and
            // returns before the status query, leaving DtRow as it was.
            string suser = objuHC.GetValue("Select um_name from user_master where um_id='" + CommonUtil.ConvertToInt(SQuser) + "'", "").ToString();
            if (!string.IsNullOrEmpty(suser))
            {
                Lab1UserName.Content = suser;
                Lab1UserName.Foreground = System.Windows.Media.Brushes.Green;
            }
            else
            {
                Lab1UserName.Content = "User Not Found";
                Lab1UserName.Foreground = System.Windows.Media.Brushes.Red;
                return;
            }


            System.Collections.Generic.List<KeyValuePair> normal = new System.Collections.Generic.List<KeyValuePair>();
            // The stripped id string, not the integer used for the name lookup, is passed as
            // @UserID.
            normal.Add(new KeyValuePair("@UserID", SQuser));
            
            // Only the first row is read. An empty ProcessName, no rows or a null table all show
            // the not-assigned message and blank the other two labels.
            DtRow = new DatabaseUtil().ExecuteProcedure("GetUserStatus", normal);
            if (DtRow != null && DtRow.Rows.Count > 0) 
            {
                if (!string.IsNullOrEmpty(DtRow.Rows[0]["ProcessName"].ToString()))
                {
                    txtstatus.Content = "Bill :  " + DtRow.Rows[0]["BillNo"].ToString() + "   Bill Date : " + DtRow.Rows[0]["BillDate"].ToString();
                    txtstatus1.Content = "Start By : " + DtRow.Rows[0]["StartedBy"].ToString() + " On : " + DtRow.Rows[0]["StartedOn"].ToString();
                    txtstatus2.Content = "Process : " + DtRow.Rows[0]["ProcessName"].ToString();
                }
                else 
                {
                    txtstatus.Content = "Process  Not Assigned";
                    txtstatus1.Content = "";
                    txtstatus2.Content = "";
                }
            }
            else 
            {
                txtstatus.Content = "Process  Not Assigned";
                txtstatus1.Content = "";
                txtstatus2.Content = "";
            }
        }
        private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e) {
            _result = true;
            HideHandlerDialog();
        }
        /// <summary>
        /// Escape anywhere in the overlay hides it without touching _result.
        /// </summary>
        private void root_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                e.Handled = true;
                HideHandlerDialog();
            }
        }

        private void txtbillno_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Return)
            {
                e.Handled = true;
                GetDetail();
            }
            else if (e.Key == System.Windows.Input.Key.Escape)
            {
                e.Handled = true;
                HideHandlerDialog();
            }
        }


        private void btnrtnsave_Click(object sender, System.Windows.RoutedEventArgs e) {
            _result = true;
            HideHandlerDialog();
        }

    }
}
