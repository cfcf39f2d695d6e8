/*
 * Runs an in-place modal panel that looks up a bill or pack slip and shows its distribution
 * progress. ShowHandlerDialog makes the panel visible, disables the parent given to SetParent,
 * loads the details and then pumps the dispatcher until HideHandlerDialog flags it to stop, so
 * SetParent must be called first. GetDetail reads the distribution config, calls the summary and
 * detail procedures, and toggles the print buttons. The print handlers reuse the sequence number,
 * company and customer that GetDetail stores in fields. A customer search instead fills a second
 * grid from a per-customer, per-date procedure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using GarreDor.Common;
using PrjPrinter;

namespace DistributionProcess
{
    /// <summary>
    /// Interaction logic for UrsDistribution.xaml
    /// </summary>
    public partial class UrsDistribution : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// _hideRequest is the stop flag for the wait loop in ShowHandlerDialog. _result is the
        /// value that method returns, and only CancelButton_Click sets it to true.
        /// </summary>
        private bool _hideRequest = false;
        private bool _result = false;
        private System.Windows.UIElement _parent;
        private BillPrinter Prnt;

        public void SetParent(UIElement parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// CompanyCode and Seqno are set by GetDetail from the loaded summary row and read by the
        /// print buttons. CustomerCode is set only when a lorry copy is allowed. All of them keep
        /// their previous values when a lookup finds nothing.
        /// </summary>
        string LastSumbitDt = "";
        string CustomerCode = "";
        string Seqno = "";
        string CurrentDept = "";
        string CompanyCode = "";
        /// <summary>
        /// Holds BDC_BasedOn from the config table. A value of "P" switches lookups to pack slip
        /// numbers, and any other value means bill numbers.
        /// </summary>
        private String GlobalProcessbaseOn = "";
        string Mode;

        public UrsDistribution()
        {
            InitializeComponent();
            this.Visibility = Visibility.Collapsed;
        }


      


        #region Property

        /// <summary>
        /// Backs DtRow, which holds the latest summary result loaded by GetDetail.
        /// </summary>
        public static readonly DependencyProperty DTrowProperty = DependencyProperty.Register("DtRow", typeof(DataTable), typeof(UrsDistribution), new UIPropertyMetadata(null));

        public System.Data.DataTable DtRow
        {
            get { return (System.Data.DataTable)this.GetValue(DTrowProperty); }
            set { this.SetValue(DTrowProperty, value); }

        }


        #endregion



        /// <summary>
        /// Shows the panel for the given number, upper-cased, loads it and disables _parent, so
        /// _parent must already be set. The method returns only after the panel is hidden again.
        /// </summary>
        public bool ShowHandlerDialog(string Billno = "")
        {
            this.Visibility = Visibility.Visible;
            txtbildate.SelectedDate = DateTime.Today;
            txtbillno.Text = Billno.ToUpper();
            GetDetail();
            txtbillno.SelectAll();
            txtbillno.Focus();
            _parent.IsEnabled = false;

            _hideRequest = false;

            // Blocks the caller without opening a separate modal window. Each pass runs an empty
            // Background-priority Invoke, which lets pending higher-priority work such as input
            // and rendering run, and then sleeps 20 ms. The loop exits when HideHandlerDialog sets
            // _hideRequest or when the dispatcher is shutting down.
            while (!_hideRequest)
            {
                if (this.Dispatcher.HasShutdownStarted || this.Dispatcher.HasShutdownFinished)
                {
                    break;
                }

                // Allow collected frames to be rendered
                this.Dispatcher.Invoke(DispatcherPriority.Background, new System.Threading.ThreadStart(delegate { }));
                System.Threading.Thread.Sleep(20);

            }

            return _result;


        }


        /// <summary>
        /// Ends the wait loop in ShowHandlerDialog and re-enables the parent. It leaves _result
        /// unchanged.
        /// </summary>
        private void HideHandlerDialog()
        {
            _hideRequest = true;
            this.Visibility = Visibility.Collapsed;
            _parent.IsEnabled = true;
        }

        private void GetDetail()
        {
            SummaryInfo.Visibility = Visibility.Visible;
            Customerwise.Visibility = Visibility.Collapsed;

            // Strips asterisks from both ends and then leading zeros, so "*00123*" becomes "123".
            // Only that trimmed value is sent to the procedures.
            string Billno = txtbillno.Text.TrimEnd(new char[] { '*' });
            string Billno1 = Billno.TrimStart(new char[] { '*' });
            string tmpbillno = Billno1.TrimStart(new char[] { '0' });

            DatabaseUtil DBUtil = new DatabaseUtil();
            // Only the first config row is used. If the table has no rows, the previous
            // GlobalProcessbaseOn value and labels stay as they were.
            DataTable dtSetting = DBUtil.ExecuteQuery("Select  *   from BillDistribution_Config\t", false);
            if (dtSetting != null && dtSetting.Rows.Count > 0)
            {
                GlobalProcessbaseOn = dtSetting.Rows[0]["BDC_BasedOn"].ToString();
                if (GlobalProcessbaseOn == "P")
                {
                    LabBillNo.Text = "Pack Slip No";
                    labCustName.Visibility = Visibility.Hidden;
                    txtCustomerName.Visibility = Visibility.Hidden;
                }
                else
                {
                    LabBillNo.Text = "Bill No";
                    labCustName.Visibility = Visibility.Visible;
                    txtCustomerName.Visibility = Visibility.Visible;
                }
                if (dtSetting.Rows[0]["BDC_Godownwise"].ToString() == "1")
                {
                    ClmGodown.Visibility = Visibility.Visible;
                }
                else
                {
                    ClmGodown.Visibility = Visibility.Hidden;
                }
            }

            List<GarreDor.Common.KeyValuePair> spParams = new List<GarreDor.Common.KeyValuePair>();
            spParams.Add(new GarreDor.Common.KeyValuePair("@CompanyCode", GlobalVariables.companyCode));
            spParams.Add(new GarreDor.Common.KeyValuePair("@TranYear", GlobalVariables.TranYear));
            // Exactly one of @packSlipNo and @BillNo carries the trimmed number, depending on the
            // config mode, and the other is passed empty.
            if (GlobalProcessbaseOn == "P")
            {
                spParams.Add(new GarreDor.Common.KeyValuePair("@packSlipNo", tmpbillno));
                spParams.Add(new GarreDor.Common.KeyValuePair("@BillNo", ""));
            }
            else
            {
                spParams.Add(new GarreDor.Common.KeyValuePair("@packSlipNo", ""));
                spParams.Add(new GarreDor.Common.KeyValuePair("@BillNo", tmpbillno));
            }
            spParams.Add(new GarreDor.Common.KeyValuePair("@BillDate", ""));

            DtRow = DBUtil.ExecuteProcedure("GetBillDistributSummary", spParams);
            if (DtRow != null && DtRow.Rows.Count > 0)
            {
                CompanyCode = DtRow.Rows[0]["sh_CompanyID"].ToString();
                Seqno = DtRow.Rows[0]["sh_seqno"].ToString();
                // Printing is offered at step 3 when BDD_Startby is still empty, or at any step
                // past 3. For example, step 3 with BDD_Startby filled hides both buttons, while
                // step 4 shows the label button.
                if ((CommonUtil.ConvertToInt(DtRow.Rows[0]["CurrentProcessID"].ToString()) == 3 && string.IsNullOrEmpty(DtRow.Rows[0]["BDD_Startby"].ToString())) || CommonUtil.ConvertToInt(DtRow.Rows[0]["CurrentProcessID"].ToString()) > 3)
                {
                    BtnLabelPrint.Visibility = Visibility.Visible;
                    //AllowtoLorryCopy
                    int LorryFound = CommonUtil.ConvertToInt((DBUtil.GetValue("Exec AllowtoLorryCopy '" + DtRow.Rows[0]["sh_CustCode"].ToString().Replace("'", "''") + "'", "1", false)).ToString());
                    if (LorryFound > 0)
                    {
                        CustomerCode = DtRow.Rows[0]["sh_CustCode"].ToString();
                        BtnLorryCopy.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        BtnLorryCopy.Visibility = Visibility.Hidden;
                    }

                }
                else
                {
                    BtnLabelPrint.Visibility = Visibility.Hidden;
                    BtnLorryCopy.Visibility = Visibility.Hidden;
                }
                DateTime bildate;
                bildate = CommonUtil.ParseDate(DtRow.Rows[0]["PackSlipDate"].ToString());
                txtbildate.SelectedDate = bildate;
                txtparty.Content = DtRow.Rows[0]["RepName"].ToString();
                txtamount.Content = DtRow.Rows[0]["NetAmount"].ToString();
                if (DtRow.Columns.Contains("CustomerName"))
                {
                    txtCustomerName.Text = DtRow.Rows[0]["CustomerName"].ToString() + "     Area :" + DtRow.Rows[0]["Areatype"].ToString();
                }
                
                // A process id of zero or less reads as not started. The id equal to
                // Commonvariable.MaxProcessId is shown as completed along with the DispatchON
                // value.
                if (CommonUtil.ConvertToInt(DtRow.Rows[0]["CurrentProcessID"].ToString()) > 0)
                {
                    if (CommonUtil.ConvertToInt(DtRow.Rows[0]["CurrentProcessID"].ToString()) == Commonvariable.MaxProcessId)
                    {
                        txtstatus.Content = "Completed  Dispatched : " + DtRow.Rows[0]["DispatchON"].ToString();
                    }
                    else
                    {
                        txtstatus.Content = DtRow.Rows[0]["CurrentStatus"].ToString();
                    }

                }
                else
                {
                    txtstatus.Content = "Not Yet Started";
                }
                // The detail call repeats the summary's mode choice for the number parameters but
                // sends no @BillDate.
                List<GarreDor.Common.KeyValuePair> spParamsDetail = new List<GarreDor.Common.KeyValuePair>();
                spParamsDetail.Add(new GarreDor.Common.KeyValuePair("@CompanyCode", GlobalVariables.companyCode));
                spParamsDetail.Add(new GarreDor.Common.KeyValuePair("@TranYear", GlobalVariables.TranYear));
                if (GlobalProcessbaseOn == "P")
                {
                    spParamsDetail.Add(new GarreDor.Common.KeyValuePair("@packSlipNo", tmpbillno));
                    spParamsDetail.Add(new GarreDor.Common.KeyValuePair("@BillNo", ""));
                }
                else
                {
                    spParamsDetail.Add(new GarreDor.Common.KeyValuePair("@packSlipNo", ""));
                    spParamsDetail.Add(new GarreDor.Common.KeyValuePair("@BillNo", tmpbillno));
                }

                DataTable DtRowdet = DBUtil.ExecuteProcedure("GetBillDistributDetail", spParamsDetail);

                // The panel switches back to the summary grid here, in case a customer search had
                // left the per-customer grid showing.
                SummaryInfo.ItemsSource = DtRowdet.DefaultView;
                SummaryInfo.Visibility = Visibility.Visible;
                Customerwise.Visibility = Visibility.Collapsed;
            }
            else
            {

                // When nothing is found, every displayed field is reset and both print buttons are
                // hidden before the alert, so details from an earlier lookup do not stay on
                // screen.
                txtbillno.Text = "";
                BtnLabelPrint.Visibility = Visibility.Hidden;
                BtnLorryCopy.Visibility = Visibility.Hidden;
                txtbildate.SelectedDate = DateTime.Today;
                txtparty.Content = "";
                txtamount.Content = "";
                txtCustomerName.Text = "";
                SummaryInfo.ItemsSource = null;
                txtstatus.Content = "";
                AppMessages.DisplayAlertMessage("Bill Number Not Found......");
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // This is the only path that makes ShowHandlerDialog return true; closing with Escape
            // does not set _result.
            _result = true;
            HideHandlerDialog();
        }

        private void root_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape anywhere in the panel closes it, and marking the event handled stops it from
            // reaching the focused child.
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                HideHandlerDialog();

            }

        }

        private void txtbillno_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter reloads the details for the typed number, and Escape closes the panel just as
            // it does at panel level.
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                e.Handled = true;
                GetDetail();

            }
            else if (e.Key == Key.Escape)
            {
                e.Handled = true;
                HideHandlerDialog();

            }




        }

        private void BtnLabelPrint_Click(object sender, RoutedEventArgs e)
        {
            // Prints the "SASum" layout for the loaded sequence number. When the printer reports a
            // positive NoOfCopy, that count is added to sh_Noofcase of the matching sales header,
            // so 3 copies on a header holding 2 leave 5.
            Prnt = new BillPrinter();
            Prnt.Print("SASum", 0, Seqno.ToString(), CompanyCode.ToString(), GlobalVariables.TranYear, "", "", false, "");
            if (Prnt.NoOfCopy > 0)
            {
                DatabaseUtil DBUtil = new DatabaseUtil();
                DBUtil.ExecuteStatement("Update  S Set  sh_Noofcase=sh_Noofcase+'" + Prnt.NoOfCopy + "' from Sales_header S where sh_seqno='" + Seqno.ToString().Replace("'", "''") + "'  and sh_CompanyID='" + CompanyCode.ToString().Replace("'", "''") + "' and sh_tranyear='" + GlobalVariables.TranYear + "'");
            }
            Prnt = null;
        }

        private void BtnLorryCopy_Click(object sender, RoutedEventArgs e)
        {
            DatabaseUtil DBUtil = new DatabaseUtil();
            Prnt = new BillPrinter();
            // A lorry profile id above zero replaces the printer's SelectedProfileID; otherwise
            // that property is left as BillPrinter set it.
            if (Commonvariable.LorryProfileID > 0)
            {
                Prnt.SelectedProfileID = Commonvariable.LorryProfileID;
            }
            Prnt.Print("S", 0, Seqno.ToString(), CompanyCode.ToString(), GlobalVariables.TranYear, "", "", false, "");
            List<GarreDor.Common.KeyValuePair> spBillParams = new List<GarreDor.Common.KeyValuePair>();
            spBillParams.Add(new GarreDor.Common.KeyValuePair("@CustCode", CustomerCode));

            // After printing, the customer's lorry copy allowance is updated and the button is
            // hidden. Printing another copy therefore needs a fresh lookup that reports it as
            // allowed.
            DBUtil.ExecuteNonQueryProcedure("dbo.UpdateAllowtoLorryCopy", spBillParams);
            Prnt = null;
            BtnLorryCopy.Visibility = Visibility.Hidden;
        }

        private void txtCustomerName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any key other than Escape, Delete or Backspace opens the customer list instead of
            // typing. If nothing is picked, the event stays unhandled and the key reaches the text
            // box.
            if (e.Key != Key.Escape && e.Key != Key.Delete && e.Key != Key.Back)
            {

                DataRowView drSet = LOV.ShowLOV(500, 500, "allcustomer");
                if (drSet != null)
                {
                    e.Handled = true;
                    SummaryInfo.ItemsSource = null;
                    Customerwise.ItemsSource = null;
                    this.txtCustomerName.Text = drSet["cus_name"].ToString();
                    // The customer code is kept in Tag and sent as @CustCode. Pressing Delete or
                    // Backspace resets it to "0".
                    txtCustomerName.Tag = drSet["cus_code"].ToString();
                    txtbillno.Text = "";
                    txtparty.Content = "";
                    txtamount.Content = "";
                    txtstatus.Content = "";
                    // Today's date is used if the date picker was cleared.
                    string trdate = (txtbildate.SelectedDate ?? DateTime.Today).ToString("dd/MM/yyyy");
                    List<GarreDor.Common.KeyValuePair> spParams1 = new List<GarreDor.Common.KeyValuePair>();
                    spParams1.Add(new GarreDor.Common.KeyValuePair("@TranYear", GlobalVariables.TranYear));
                    spParams1.Add(new GarreDor.Common.KeyValuePair("@CustCode", txtCustomerName.Tag.ToString()));
                    // The date is formatted as day/month/year text and passed through
                    // CommonUtil.GetDate before it is sent as @BillDate.
                    spParams1.Add(new GarreDor.Common.KeyValuePair("@BillDate", CommonUtil.GetDate(trdate)));

                    DatabaseUtil DBUtil = new DatabaseUtil();
                    DataTable dtvat = DBUtil.ExecuteProcedure("GetCusBillDistributSummary", spParams1);

                    // On success the summary grid is swapped for the per-customer grid. Otherwise
                    // both grids were already cleared above, and only the alert is shown.
                    if (dtvat != null && dtvat.Rows.Count > 0)
                    {
                        Customerwise.ItemsSource = dtvat.DefaultView;
                        SummaryInfo.Visibility = Visibility.Collapsed;
                        Customerwise.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        AppMessages.DisplayAlertMessage("Bill Detail Not Found......");

                    }
                }
            }
            else if (e.Key == Key.Back || e.Key == Key.Delete)
            {

                e.Handled = true;
                txtCustomerName.Text = "";
                txtCustomerName.Tag = "0";

            }
        }

          
      


    }
}
