/*
 * A WPF overlay that collects one to five operator IDs, and sometimes a dispatch method, to start
 * or complete one step of a bill's distribution workflow. ShowHandlerDialog either reads the
 * bill's current step from the database through LoadBillDetails, or takes the step, user count and
 * mode from the caller. It then lays out the input rows through ScreenSetting and blocks in a
 * dispatcher-pumping loop until HideHandlerDialog sets _hideRequest. Enter-key handling walks the
 * visible ID boxes and checks each against user_master. FinalValidation then checks the whole set
 * for duplicates, saves when BlnAllinOnePC is set, and may print. The caller reads the boolean
 * return value and the comma-joined IDs left in UseriD.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarreDor.Common;
using System.Windows.Media;
using PrjPrinter;

namespace DistributionProcess
{
    /// <summary>
    /// Interaction logic for UrsGetuserID.xaml
    /// </summary>
    public partial class UrsGetuserID
    {
        #region VARIABLE DECLARATION with INITIALIZATION
        /// <summary>
        /// Ends the wait loop in ShowHandlerDialog once true; only HideHandlerDialog sets it.
        /// </summary>
        private bool _hideRequest;
        /// <summary>
        /// Value that ShowHandlerDialog returns after the loop ends; every cancel or failure path
        /// sets it to false before hiding.
        /// </summary>
        private bool _result;
        /// <summary>
        /// Element disabled while the overlay is shown and re-enabled on hide; it is dereferenced
        /// on both paths, so SetParent must run before either ShowHandlerDialog overload.
        /// </summary>
        private System.Windows.UIElement _parent;
        public void SetParent(System.Windows.UIElement parent) { _parent = parent; }
        /// <summary>
        /// Row number whose Enter key triggers full validation in validate_KeyDown. Only the second
        /// ShowHandlerDialog overload sets it, so the bill-number overload keeps the previous
        /// value, initially 1.
        /// </summary>
        private int alloweduserid = 1;
        /// <summary>
        /// Step action passed to SaveData: "S" to start the current step or "C" to complete it, as
        /// chosen in LoadBillDetails.
        /// </summary>
        private string Mode;
        private string BillNo="";
        private string BillDate = "";
        private int IntTransid = 0;
        private string Seqno = "";
        /// <summary>
        /// When 0, ValidateUserName rejects a user who already has an unclosed step on some bill;
        /// when 1 that check is skipped.
        /// </summary>
        private int Allowmultibill = 0;
        /// <summary>
        /// Workflow step id as text; the values "3" and "4" switch on the printing and dispatch
        /// behaviour below.
        /// </summary>
        private string CurrentDept="";
        /// <summary>
        /// Output for the caller: the validated IDs joined by commas, for example "12,15", or empty
        /// after a cancel or failure.
        /// </summary>
        public string UseriD;
        /// <summary>
        /// Set on the first full validation attempt, so that later Enter presses in any row re-run
        /// FinalValidation instead of moving on.
        /// </summary>
        private bool finalvalidate = false;
        /// <summary>
        /// Area type of the bill's customer; FinalValidation compares it with "1" for the
        /// skip-local-packing rule.
        /// </summary>
        private string CustArea = "";
        /// <summary>
        /// Printer instance that each print routine creates and then releases.
        /// </summary>
        private PrjPrinter.BillPrinter Prnt;
        private string CompanyCode = "";
        /// <summary>
        /// IDs that started the running step, wrapped in commas such as ",12,15,", so that a ",id,"
        /// substring test matches whole IDs only; empty when no step is running.
        /// </summary>
        private string StartedUserID = "";
        /// <summary>
        /// Filled only when lorry copy is allowed for the customer; passed to
        /// UpdateAllowtoLorryCopy after a lorry copy is printed.
        /// </summary>
        private string CustomerCode = "";
        private bool LovOpened = false;
        #endregion
        
        /// <summary>
        /// The overlay starts hidden; it becomes visible only inside ShowHandlerDialog.
        /// </summary>
        public UrsGetuserID()
        {
            InitializeComponent();
            this.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Registered under the name "DtRow" with a default of null.
        /// </summary>
        public static readonly DependencyProperty DTrowProperty =
       DependencyProperty.Register("DtRow", typeof(TransactionHeaderData), typeof(UrsGetuserID),
       new UIPropertyMetadata(null));

        public TransactionHeaderData DtRow
        {
            get { return (TransactionHeaderData)GetValue(DTrowProperty); }
            set { this.SetValue(DTrowProperty, value); }
        }

        /// <summary>
        /// Returns "" for null; otherwise doubles each single quote so the text can sit inside a
        /// quoted SQL literal, e.g. O'Neil becomes O''Neil.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Returns the layout to a single ID row at height 180 by clearing all boxes and labels and
        /// collapsing rows 2 to 5, which ScreenSetting only ever reveals.
        /// </summary>
        public void ScreenResetoption()
        {
            txt2userid.Text = ""; txt3userid.Text = ""; txt4userid.Text = ""; txt5userid.Text = ""; txt1userid.Text = "";
            Lab1UserName.Content = ""; Lab2UserName.Content = ""; Lab3UserName.Content = ""; Lab4UserName.Content = ""; Lab5UserName.Content = "";
            this.Height=180;
            Rw2.Height = new GridLength(0);
            StksecondUser.Visibility = Visibility.Collapsed;
            Rw3.Height = new GridLength(0);
            StkthirdUser.Visibility =Visibility.Collapsed;
            Rw4.Height = new GridLength(0);
            StkfouthUser.Visibility = Visibility.Collapsed;
            Rw5.Height = new GridLength(0);
            StkfivthUser.Visibility =Visibility.Collapsed;
          }

        /// <summary>
        /// Reads the bill's distribution state and decides the mode and the number of users needed.
        /// It returns false, after hiding the overlay itself, when the bill is missing, fully
        /// processed, or was started too recently; otherwise it returns true with Mode,
        /// CurrentDept, Seqno and the layout set.
        /// </summary>
        private bool LoadBillDetails()
        {
            btnrtnsave.IsEnabled = true;
            txt1userid.IsEnabled = true;
            int nexseqmax = 1;           
            labPackdetail.Text = ""; BtnLabelPrint.Visibility = Visibility.Collapsed; BtnLorryCopy.Visibility = Visibility.Collapsed;
            LabInformation.Content = "Please Enter your User ID";
            Lab4UserName.Foreground = Brushes.Black;          

            // The pack slip number is passed as empty, so the lookup goes by bill number and date.
            List<GarreDor.Common.KeyValuePair> SpParam = new List<GarreDor.Common.KeyValuePair>();
            SpParam.Add(new GarreDor.Common.KeyValuePair("@CompanyCode", GlobalVariables.companyCode));
            SpParam.Add(new GarreDor.Common.KeyValuePair("@TranYear", GlobalVariables.TranYear));
            SpParam.Add(new GarreDor.Common.KeyValuePair("@packSlipNo", ""));
            SpParam.Add(new GarreDor.Common.KeyValuePair("@BillNo", BillNo));
            SpParam.Add(new GarreDor.Common.KeyValuePair("@BillDate", CommonUtil.GetDate(BillDate)));
            DataTable dt = new DatabaseUtil().ExecuteProcedure("GetBillDistributSummary", SpParam);

            if (dt != null && dt.Rows.Count > 0)
            {
                CompanyCode = dt.Rows[0]["sh_CompanyID"].ToString();
                Seqno= dt.Rows[0]["sh_seqno"].ToString();
                labPackdetail.Text = "Bill No : " + dt.Rows[0]["BillNo"].ToString();
                // A positive CurrentProcessID means some step has been recorded. A non-empty
                // StartbyName means that step is still running and needs completing; an empty one
                // means it was closed and the next step must be started.
                if (CommonUtil.ConvertToInt(dt.Rows[0]["CurrentProcessID"].ToString())>0)
                {
                    // Closed and equal to the configured last step means there is nothing left to
                    // do.
                    if (CommonUtil.ConvertToInt(dt.Rows[0]["CurrentProcessID"].ToString()) == Commonvariable.MaxProcessId && string.IsNullOrEmpty(dt.Rows[0]["StartbyName"].ToString()))
                    {
                        AppMessages.DisplayAlertMessage("All Process are Completed..Please Check Status......");
                        UseriD = "";_result = false;HideHandlerDialog();return false;
                    }                       
                    else if(!string.IsNullOrEmpty(dt.Rows[0]["StartbyName"].ToString()))
                    {
                        // Blocks completion until MinTimeDelay seconds have passed since the
                        // start, as counted in WaitingBill. Example: MinTimeDelay 30 and
                        // WaitingBill 12 give a wait of 18 seconds; a delay of 0 turns the check
                        // off.
                        if (Commonvariable.MinTimeDelay > 0 && Commonvariable.MinTimeDelay > CommonUtil.ConvertToInt(dt.Rows[0]["WaitingBill"].ToString()))
                        {
                            int WaitTime = Commonvariable.MinTimeDelay - CommonUtil.ConvertToInt(dt.Rows[0]["WaitingBill"].ToString());
                            AppMessages.DisplayAlertMessage("Just Only Process Started \n Please Wait " + WaitTime.ToString() + " Second..");
                            UseriD = ""; _result = false; HideHandlerDialog(); return false;
                        }
                        txtstatus.Content = dt.Rows[0]["RunningProcess"].ToString() +" Started By " + dt.Rows[0]["StartbyName"].ToString()+ " at " + dt.Rows[0]["BDD_StartOn"].ToString();
                        // User count of the running step's own master row, so the same number of
                        // rows is shown for completion as for the start; "0" is the fallback value
                        // passed to GetValue.
                        nexseqmax = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select top 1 BDM_UserCount,min(bdm_id) from BillDistribution_Master where BDM_BasedOn='" + SqlText(Commonvariable.GlobalProcessbaseOn) + "' and BDM_Active=1   and bdm_id='" + SqlText(dt.Rows[0]["CurrentProcessID"]) + "'  group by bdm_id,BDM_UserCount Order by bdm_id  ", "0", false).ToString());
                        StartedUserID = "," + dt.Rows[0]["BDD_Startby"].ToString()+",";
                        CurrentDept = dt.Rows[0]["CurrentProcessID"].ToString();
                        CustArea = dt.Rows[0]["Area_type"].ToString();
                        // Step 3 shows the label print button and asks AllowtoLorryCopy whether
                        // this customer may get a lorry copy; only a positive answer keeps
                        // CustomerCode and shows that button.
                        if (CurrentDept == "3")
                        {
                            BtnLabelPrint.Visibility = Visibility.Visible;                              
                            int VideoEdgrid = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Exec AllowtoLorryCopy '" + SqlText(dt.Rows[0]["sh_CustCode"]) + "'", "1", false).ToString());
                            if (VideoEdgrid > 0)
                            {
                                CustomerCode= dt.Rows[0]["sh_CustCode"].ToString();
                                BtnLorryCopy.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                BtnLorryCopy.Visibility = Visibility.Collapsed;
                            }
                        }
                        // Completion mode: Allowmultibill 1 lets users who are busy on other bills
                        // complete, and StartedUserID limits entry to the users who started the
                        // step.
                        ScreenSetting(nexseqmax, "C");
                        Mode = "C";
                        Allowmultibill = 1;
                    }
                    else
                    {
                        StartedUserID = "";
                        txtstatus.Content = dt.Rows[0]["CurrentStatus"].ToString() + " Completed By " + dt.Rows[0]["BDD_Closeby"].ToString() + " at " + dt.Rows[0]["BDD_CloseOn"].ToString();                            
                        // The next step is the lowest active master id above the closed one for
                        // the same GlobalProcessbaseOn; its user count and id are read by two
                        // separate queries with the same filter.
                        nexseqmax = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select top 1  BDM_UserCount from BillDistribution_Master where BDM_BasedOn='" + SqlText(Commonvariable.GlobalProcessbaseOn) + "' and BDM_Active=1   and bdm_id>'" + SqlText(dt.Rows[0]["CurrentProcessID"]) + "'  group by bdm_id,BDM_UserCount Order by bdm_id  ", "0", false).ToString());
                        CurrentDept = new DatabaseUtil().GetValue("Select top 1  min(bdm_id) from BillDistribution_Master where BDM_BasedOn='" + SqlText(Commonvariable.GlobalProcessbaseOn) + "' and BDM_Active=1   and bdm_id>'" + SqlText(dt.Rows[0]["CurrentProcessID"]) + "'  group by bdm_id,BDM_UserCount Order by bdm_id  ", "0", false).ToString();
                        
                        // Before starting step 3, counts bills already packed for this customer on
                        // the pack slip date and shows a red warning when that count is above
                        // zero.
                        if (CurrentDept == "3")
                        {
                            List<GarreDor.Common.KeyValuePair> SpParam1 = new List<GarreDor.Common.KeyValuePair>();
                            SpParam1.Add(new GarreDor.Common.KeyValuePair("@TranYear", GlobalVariables.TranYear));
                            SpParam1.Add(new GarreDor.Common.KeyValuePair("@BillDate", CommonUtil.GetDate(dt.Rows[0]["PackSlipDate"].ToString())));
                            SpParam1.Add(new GarreDor.Common.KeyValuePair("@BillNo", dt.Rows[0]["sh_CustCode"].ToString()));
                            DataTable dt1 = new DatabaseUtil().ExecuteProcedure("GetCustomerPackedBill", SpParam1);

                            if (dt1 != null)
                            {
                                if (dt1.Rows.Count > 0)
                                {
                                    if (CommonUtil.ConvertToInt(dt1.Rows[0]["Cnt"].ToString()) > 0)
                                    {
                                        LabInformation.Content = "Today Already packed Bill :" + dt1.Rows[0]["Cnt"].ToString();
                                        LabInformation.Foreground = Brushes.Red;
                                    }
                                }
                            }
                        }

                        // Step 4 shows the dispatch row in place of the second user row.
                        // ScreenSetting runs after this and clears txtDispatch again, sets the
                        // caption for mode "S", and collapses the dispatch row when more than one
                        // user is required.
                        if(CurrentDept=="4")
                        {
                            txtDispatch.Text = ""; Labdispatch.Content = ""; Rw2.Height = new GridLength(25); StksecondUser.Visibility = Visibility.Collapsed; StkDispatch.Visibility = Visibility.Visible; this.Height = 205;btnrtnsave.Content="Update";
                        }                            

                        ScreenSetting(nexseqmax, "S");
                        Mode = "S";
                        Allowmultibill =0;                          
                    }
                }
                else
                {
                    // No step recorded yet, so the first active master step above the stored
                    // process id is started.
                    StartedUserID = "";
                    txtstatus.Content = "Not Yet Started";
                    nexseqmax = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select top 1   BDM_UserCount,min(bdm_id) from BillDistribution_Master where BDM_BasedOn='" + SqlText(Commonvariable.GlobalProcessbaseOn) + "' and BDM_Active=1   and bdm_id>'" + SqlText(dt.Rows[0]["CurrentProcessID"]) + "'  group by bdm_id,BDM_UserCount Order by bdm_id  ", "0", false).ToString());
                    CurrentDept = new DatabaseUtil().GetValue("Select top 1  min(bdm_id) from BillDistribution_Master where BDM_BasedOn='" + SqlText(Commonvariable.GlobalProcessbaseOn) + "' and BDM_Active=1   and bdm_id>'" + SqlText(dt.Rows[0]["CurrentProcessID"]) + "'  group by bdm_id,BDM_UserCount Order by bdm_id  ", "0", false).ToString();
                    Mode = "S";

                    ScreenSetting(nexseqmax, "S");
                    Allowmultibill = 0;                      
                }
            }
            else
            {
                // All three failure paths hide the overlay before returning false, so
                // ShowHandlerDialog can return without entering its wait loop.
                AppMessages.DisplayAlertMessage("Bill Number Not Found......");UseriD = ""; _result = false; HideHandlerDialog(); return false;
            }

            return true;
        }

        /// <summary>
        /// Bill-driven entry point. It stores the bill keys, loads the state, focuses the first ID
        /// box and then blocks until the dialog is hidden, returning _result.
        /// </summary>
        public bool ShowHandlerDialog(string billno,string companyID,string billdate)
        {
            BillNo = billno; CompanyCode = companyID; BillDate = billdate; this.Visibility = Visibility.Visible; _parent.IsEnabled = false;
            labPackdetail.Text = ""; 
            // On false the overlay is already hidden and _result is false, so returning at once is
            // enough.
            bool Load = LoadBillDetails(); if (!Load) { return false; }
            UseriD = ""; finalvalidate = false;           
            _hideRequest = false;
            txt1userid.Text = "";
            txt1userid.SelectAll(); txt1userid.Focus();
            txt1userid.Text = ""; txt1userid.SelectAll(); txt1userid.Focus();
            // Nested wait: each pass runs an empty delegate at Background priority, which lets
            // queued input and rendering work run first, then sleeps 20 ms. Clicks and keys are
            // processed inside this loop until HideHandlerDialog sets _hideRequest or the
            // dispatcher begins shutting down.
            while (_hideRequest == false)
            {
                if (Dispatcher.HasShutdownStarted || Dispatcher.HasShutdownFinished) { break; }
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new System.Threading.ThreadStart(delegate { })); System.Threading.Thread.Sleep(20);
            }
            return _result;
        }

        /// <summary>
        /// Caller-driven entry point. The caller supplies the display text, the number of users,
        /// the mode ("S", "C" or "B") and the multi-bill flag; nothing is read from the database
        /// before waiting.
        /// </summary>
        public bool ShowHandlerDialog(string DisString, int AllowedUserid,string Processtype,int Allowmulti)
        {
            Allowmultibill = 0;
            // Complete mode always allows multiple bills, whatever Allowmulti says.
            Allowmultibill = Allowmulti; if (Processtype == "C") { Allowmultibill = 1; }
            ScreenSetting(AllowedUserid, Processtype);
            this.Visibility = Visibility.Visible;_parent.IsEnabled = false;alloweduserid = AllowedUserid;
            labPackdetail.Text = ""; 
            labPackdetail.Text = DisString;           
            UseriD = "";finalvalidate = false;            
            _hideRequest = false;
            txt1userid.Text = "";
            txt1userid.SelectAll();txt1userid.Focus();
            while (_hideRequest == false)
            {
                if (Dispatcher.HasShutdownStarted || Dispatcher.HasShutdownFinished) { break; }
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new System.Threading.ThreadStart(delegate { })); System.Threading.Thread.Sleep(20);
            }
            return _result;
        }

        /// <summary>
        /// Colours the frame and sets the button caption by mode. A code other than "S", "C" or "B"
        /// leaves both unchanged.
        /// </summary>
        private void ScreenSetting(int AllowedUserid, string Processtype)
        {
            if (Processtype == "S")
            {
                BrushConverter bc = new BrushConverter();
                Brush colborder = bc.ConvertFromString("#6C6200") as Brush;
                MainBorder.BorderBrush = colborder; MainTitle.Background = colborder;
                Brush colMain = bc.ConvertFromString("#FFF9BF") as Brush;
                MainGrid.Background = colMain;
                btnrtnsave.Content = "Start";
            }
            else if (Processtype == "C")
            {
                BrushConverter bc = new BrushConverter();
                Brush colborder = bc.ConvertFromString("#255600") as Brush;
                MainBorder.BorderBrush = colborder; MainTitle.Background = colborder;
                Brush colMain = bc.ConvertFromString("#CFEEB7") as Brush;
                MainGrid.Background = colMain;
                btnrtnsave.Content = "Complete";
            }
            else if (Processtype == "B")
            {
                BrushConverter bc = new BrushConverter();
                Brush colborder = bc.ConvertFromString("#0771C2") as Brush;
                MainBorder.BorderBrush = colborder; MainTitle.Background = colborder;
                Brush colMain = bc.ConvertFromString("#C7E3F9") as Brush;
                MainGrid.Background = colMain;
                btnrtnsave.Content = "Process";
            }

            // All boxes and name labels are cleared on every call, so re-showing the overlay never
            // keeps earlier entries.
            txt2userid.Text = ""; txt3userid.Text = ""; txt4userid.Text = ""; txt5userid.Text = ""; txt1userid.Text = "";
            Lab1UserName.Content = ""; Lab2UserName.Content = ""; Lab3UserName.Content = ""; Lab4UserName.Content = ""; Lab5UserName.Content = "";
            txtDispatch.Text = ""; Labdispatch.Content = "";
            // Rows are revealed cumulatively and the last matching branch sets the height.
            // Example: 3 users show rows 2 and 3 at height 230. A count of 1 or less changes
            // neither the rows nor the height.
            if (AllowedUserid > 1)
            {
                Rw2.Height = new GridLength(25); StksecondUser.Visibility = Visibility.Visible; StkDispatch.Visibility = Visibility.Collapsed; this.Height = 205;               
            }
            if (AllowedUserid > 2)
            {
                Rw3.Height = new GridLength(25); StkthirdUser.Visibility = Visibility.Visible; this.Height = 230;
            }
            if (AllowedUserid > 3)
            {
                Rw4.Height = new GridLength(25); StkfouthUser.Visibility = Visibility.Visible; this.Height = 255;
            }
            if (AllowedUserid > 4)
            {
                Rw5.Height = new GridLength(25); StkfivthUser.Visibility = Visibility.Visible; this.Height = 285;
            }           
        }

        /// <summary>
        /// Ends the ShowHandlerDialog loop, hides the overlay, collapses the dispatch row and
        /// re-enables the parent. Callers set _result and UseriD before calling it.
        /// </summary>
        private void HideHandlerDialog()
        {
            _hideRequest = true;
            this.Visibility = System.Windows.Visibility.Hidden;
            StkDispatch.Visibility = Visibility.Collapsed;
            _parent.IsEnabled = true;
        }

        /// <summary>
        /// Cancel returns false with no IDs.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            UseriD = ""; _result = false; HideHandlerDialog();
        }       

        /// <summary>
        /// FinalValidation reports its own errors; anything else thrown here is discarded, and the
        /// overlay stays open.
        /// </summary>
        private void btnrtnsave_Click(object sender, RoutedEventArgs e)
        {
            try
            {               
                FinalValidation();               
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enter handler shared by the ID boxes and the dispatch box. Each box's Tag holds its row
        /// number, which decides whether Enter moves to the next field or triggers the full check.
        /// </summary>
        public void validate_KeyDown(object sender, KeyEventArgs e)
        {
            string txtName = ((Control)sender).Name;
            TextBox txtBox = sender as TextBox;
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                // Full validation begins at the last required row, or from any row once a full
                // attempt has been made.
                if (CommonUtil.ConvertToInt(txtBox.Tag.ToString()) == alloweduserid || finalvalidate)
                {
                    // When the dispatch row is showing, the last user row only validates itself
                    // and hands focus to the dispatch box; Enter there then runs the full check.
                    if (txtBox.Name != "txtDispatch" && StkDispatch.Visibility == Visibility.Visible)
                    {
                        bool Valid = ValidateUserName(txtBox);
                        if (Valid) { txtDispatch.SelectAll(); txtDispatch.Focus(); }
                        return;
                    }
                    finalvalidate = true;
                    FinalValidation();
                }
                else
                {
                    // Before the last row, Enter in the dispatch box still runs the full check; an
                    // ID box moves to the next field only when its user is valid.
                    bool Valid = true; if (txtBox.Name == "txtDispatch") { FinalValidation(); return; }                    
                    Valid = ValidateUserName(txtBox); if (Valid) { CommonUtil.MoveNextField(); }
                }
            }
        }

        /// <summary>
        /// Re-validates every visible row in order, rejects repeated IDs, validates the dispatch
        /// way when shown, and then saves or hands the IDs back.
        /// </summary>
        private void FinalValidation()
        {
            try
            {               
                bool AllValid = true; string AllUserID = ",";
                // The first row replaces the seed with ",id,". Each later ID is checked against
                // the list built so far and then appended. Example: ",12," plus 15 gives
                // ",12,15,", and entering 12 again in a later row is rejected as a duplicate.
                if (StkFirstUser.Visibility == System.Windows.Visibility.Visible) { AllValid = ValidateUserName(txt1userid); AllUserID = "," + txt1userid.Text + ","; }
                if (!AllValid) { return; }
                if (StksecondUser.Visibility == System.Windows.Visibility.Visible) { AllValid = ValidateUserName(txt2userid); if (AllUserID.Contains("," + txt2userid.Text + ",")) { AppMessages.DisplayAlertMessage("Same User ID already entered..."); AllValid = false; txt2userid.SelectAll(); txt2userid.Focus(); } AllUserID = AllUserID + txt2userid.Text + ","; }
                if (!AllValid) { return; }
                if (StkthirdUser.Visibility == System.Windows.Visibility.Visible) { AllValid = ValidateUserName(txt3userid); if (AllUserID.Contains("," + txt3userid.Text + ",")) { AppMessages.DisplayAlertMessage("Same User ID already entered..."); AllValid = false; txt3userid.SelectAll(); txt3userid.Focus(); } AllUserID = AllUserID + txt3userid.Text + ","; }
                if (!AllValid) { return; }
                if (StkfouthUser.Visibility == System.Windows.Visibility.Visible) { AllValid = ValidateUserName(txt4userid); if (AllUserID.Contains("," + txt4userid.Text + ",")) { AppMessages.DisplayAlertMessage("Same User ID already entered..."); AllValid = false; txt4userid.SelectAll(); txt4userid.Focus(); } AllUserID = AllUserID + txt4userid.Text + ","; }
                if (!AllValid) { return; }
                if (StkfivthUser.Visibility == System.Windows.Visibility.Visible) { AllValid = ValidateUserName(txt5userid); if (AllUserID.Contains("," + txt5userid.Text + ",")) { AppMessages.DisplayAlertMessage("Same User ID already entered..."); AllValid = false; txt5userid.SelectAll(); txt5userid.Focus(); } AllUserID = AllUserID + txt5userid.Text + ","; }

                if(StkDispatch.Visibility==System.Windows.Visibility.Visible)
                { AllValid = ValidateDispatch(txtDispatch); }
                if (!AllValid) { return; }
                // Strips the outer commas, so ",12,15," becomes "12,15", which is the form stored
                // in UseriD.
                AllUserID = AllUserID.TrimEnd(','); AllUserID = AllUserID.TrimStart(',');
                if (string.IsNullOrEmpty(AllUserID))
                {
                    txt1userid.Text = ""; txt1userid.SelectAll(); txt1userid.Focus(); 
                }
                if (AllValid)
                {
                    // When set, this overlay writes the step itself through
                    // Commonvariable.SaveData; otherwise it returns true with the IDs and the
                    // caller does the saving.
                    if (Commonvariable.BlnAllinOnePC)
                    {
                        _result = Commonvariable.SaveData(Mode, Seqno, AllUserID,CompanyCode, "0", CurrentDept.ToString(), txtDispatch.Text);

                        // Completing the configured pre-packing step for a customer with area type
                        // "1" while SkipLocalPacking is on also starts and completes step 3 for
                        // the same users straight away.
                        if (Mode == "C" && Commonvariable.SkipLocalPacking && Commonvariable.BeforePackingProcess.ToString() == CurrentDept && CustArea == "1")
                        {
                            _result = Commonvariable.SaveData("S", Seqno, AllUserID, CompanyCode, "0", "3", "0");
                            _result = Commonvariable.SaveData("C", Seqno, AllUserID, CompanyCode, "0", "3", "0");
                        }
                        // For step 4, the start saved above is followed immediately by a
                        // completion with the same dispatch value, so one action both starts and
                        // finishes dispatch.
                        if (CurrentDept == "4")
                        {
                            _result = Commonvariable.SaveData("C", Seqno, AllUserID, CompanyCode, "0", CurrentDept.ToString(), txtDispatch.Text);
                        }
                        
                        // Each SaveData call overwrites _result, so the value returned is that of
                        // the last save; printing follows only when step 3 is completed.
                        if (Commonvariable.AutoPrint && Mode == "C" && CurrentDept == "3")
                        {
                            AutoPrint();
                        }                      
                        UseriD = AllUserID;
                        if (StkDispatch.Visibility == System.Windows.Visibility.Visible) { StkDispatch.Visibility = Visibility.Collapsed; }
                        HideHandlerDialog();
                    }
                    else
                    {
                        _result = true; UseriD = AllUserID; HideHandlerDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
            }
        }

        /// <summary>
        /// Normalises the entry as ValidateUserName does, then looks it up in the GoodsDispatch
        /// options. On a match it writes the normalised number back and shows the option
        /// description.
        /// </summary>
        private bool ValidateDispatch(TextBox txtBox)
        {
            bool Valid = false;
            // Example: "*007*" loses its asterisks to give "007", then its leading zeros to give
            // "7", and the integer conversion keeps it as "7".
            string Username = ""; string val = txtBox.Text.TrimEnd('*'); string val1 = val.TrimStart('*'); string val2 = val1.TrimStart('0'); val2 = CommonUtil.ConvertToInt(val2).ToString();
            Username = new DatabaseUtil().GetValue("Select isnull(optdesc,'')  from options where optname='GoodsDispatch' and   optid='" + CommonUtil.ConvertToInt(val2) + "'", "", false).ToString();
            if (Username != null && Username != "")
            {
                txtBox.Text = val2; Labdispatch.Content = Username; Lab1UserName.Foreground = Brushes.Green; Valid = true;
            }
            else { ErrorMsgshow(txtBox, "Enter Valid Dispatch way.."); }
            return Valid;
        }

        /// <summary>
        /// Checks one ID box. The entry is normalised, for example "*0042*" becomes "42", then it
        /// must be an active user. Depending on the mode, the user must also be free of other open
        /// steps, or must be one of the users who started the current step.
        /// </summary>
        private bool ValidateUserName(TextBox txtBox)
        {
            bool Valid = false;
            string Username = "";string val = txtBox.Text.TrimEnd('*');string val1 = val.TrimStart('*'); string val2 = val1.TrimStart('0');val2=CommonUtil.ConvertToInt(val2).ToString();
            Username = new DatabaseUtil().GetValue("Select um_name from user_master where um_status=1 and  um_id='" + CommonUtil.ConvertToInt(val2) + "'", "", false).ToString();

            if (Username!=null&&Username != "")
            {
                // Counts unclosed detail rows whose comma-wrapped BDD_Startby list contains this
                // ID; any match means the user is still busy on another step.
                if (Allowmultibill == 0)
                {
                    int bsCount = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select count(0) from  BillDistribution_Dtl where  (',' +cast(BDD_Startby as varchar)+ ',') like  '%," + CommonUtil.ConvertToInt(val2) + ",%'  and isnull(BDD_CloseOn,'')=''", "0", false).ToString());
                    if (bsCount > 0) { ErrorMsgshow(txtBox, "Another bill processing"); return Valid; }                      
                }

                // In completion mode, only a user who started the step may complete it.
                if (!string.IsNullOrEmpty(StartedUserID))
                {
                    if (!StartedUserID.Contains("," + val2 + ",")){ ErrorMsgshow(txtBox, "Your Not Stated this Process.."); return Valid; }
                }
                
                // The normalised ID replaces the typed text, so later duplicate checks compare
                // plain numbers.
                txtBox.Text = val2;
                // Tag selects the name label for the row; an unknown tag falls back to the first
                // row's label.
                switch (txtBox.Tag.ToString())
                {
                    case "1": Lab1UserName.Content = Username; Lab1UserName.Foreground = Brushes.Green; break;
                    case "2": Lab2UserName.Content = Username; Lab2UserName.Foreground = Brushes.Green; break;
                    case "3": Lab3UserName.Content = Username; Lab3UserName.Foreground = Brushes.Green; break;
                    case "4": Lab4UserName.Content = Username; Lab4UserName.Foreground = Brushes.Green; break;
                    case "5": Lab5UserName.Content = Username; Lab5UserName.Foreground = Brushes.Green; break;
                    default: Lab1UserName.Content = Username; Lab1UserName.Foreground = Brushes.Green; break;
                }
                Valid = true;
            }
            else
            {
                ErrorMsgshow(txtBox, "Enter Valid User");
            }
                return Valid;
        }

        /// <summary>
        /// Shows the message in red on the label for the box's Tag, then clears the box and
        /// refocuses it so the user can type again.
        /// </summary>
        private void ErrorMsgshow(TextBox txtBox, string ErrorMsg)
        {
            switch (txtBox.Tag.ToString())
            {
                case "1": Lab1UserName.Content = ErrorMsg; Lab1UserName.Foreground = Brushes.Red; break;
                case "2": Lab2UserName.Content = ErrorMsg; Lab2UserName.Foreground = Brushes.Red; break;
                case "3": Lab3UserName.Content = ErrorMsg; Lab3UserName.Foreground = Brushes.Red; break;
                case "4": Lab4UserName.Content = ErrorMsg; Lab4UserName.Foreground = Brushes.Red; break;
                case "5": Lab5UserName.Content = ErrorMsg; Lab5UserName.Foreground = Brushes.Red; break;
                case "Dis": Labdispatch.Content = ErrorMsg; Labdispatch.Foreground = Brushes.Red; break;
                default: Lab1UserName.Content = ErrorMsg; Lab1UserName.Foreground = Brushes.Red; break;
            }
            txtBox.Text = ""; txtBox.SelectAll(); txtBox.Focus();
        }

        /// <summary>
        /// Escape cancels like the Cancel button. F5 and F6 call the print handlers directly,
        /// without checking whether their buttons are visible.
        /// </summary>
        private void root_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) { e.Handled = true; _result = false; UseriD = ""; HideHandlerDialog(); }
            if (e.Key == Key.F5) { e.Handled = true; BtnLorryCopy_Click(null, null);}
            if (e.Key == Key.F6) { e.Handled = true; BtnLabelPrint_Click(null, null); }
        }

        /// <summary>
        /// Runs only when lorry copy was allowed for this customer. It prints the summary and
        /// counts one case on the sales header, then prints the lorry copy and records that the
        /// copy was used.
        /// </summary>
        private void AutoPrint()
        {
            if (Commonvariable.AutoPrint && BtnLorryCopy.Visibility==System.Windows.Visibility.Visible)
            {
                Prnt = new PrjPrinter.BillPrinter();
                Prnt.Print("SASum", 0, Seqno.ToString(), CompanyCode.ToString(), GlobalVariables.TranYear,"","",true,"");               
                // Adds exactly one to sh_Noofcase for the bill identified by seqno, company and
                // year.
                new DatabaseUtil().ExecuteStatement("Update  S Set  sh_Noofcase=sh_Noofcase+1 from Sales_header S where sh_seqno='" + SqlText(Seqno) + "'  and sh_CompanyID='" + SqlText(CompanyCode) + "' and sh_tranyear='" + SqlText(GlobalVariables.TranYear) + "'");
                Prnt = null;Prnt = new PrjPrinter.BillPrinter();
                // A positive LorryProfileID selects that printer profile; otherwise the printer's
                // own default is kept.
                if (Commonvariable.LorryProfileID > 0) { Prnt.SelectedProfileID = Commonvariable.LorryProfileID; }
                Prnt.Print("S", 0, Seqno.ToString(), CompanyCode.ToString(), GlobalVariables.TranYear,"","",true,"");
                Prnt = null;
                List<GarreDor.Common.KeyValuePair> SpParam = new List<GarreDor.Common.KeyValuePair>();
                SpParam.Add(new GarreDor.Common.KeyValuePair("@CustCode", CustomerCode));
                new DatabaseUtil().ExecuteNonQueryProcedure("dbo.UpdateAllowtoLorryCopy", SpParam);
            }
        }

        /// <summary>
        /// Manual summary print. The case count on the sales header grows by the number of copies
        /// the printer reports, and does not change when that number is 0.
        /// </summary>
        private void BtnLabelPrint_Click(object sender, RoutedEventArgs e)
        {
            Prnt = new PrjPrinter.BillPrinter();
            Prnt.Print("SASum", 0, Seqno.ToString(), CompanyCode.ToString(), GlobalVariables.TranYear,"","",false,"");
            if(Prnt.NoOfCopy>0)
            {
                new DatabaseUtil().ExecuteStatement("Update  S Set  sh_Noofcase=sh_Noofcase+'" + Prnt.NoOfCopy + "' from Sales_header S where sh_seqno='" + SqlText(Seqno) + "'  and sh_CompanyID='" + SqlText(CompanyCode) + "' and sh_tranyear='" + SqlText(GlobalVariables.TranYear) + "'");
            }
            Prnt = null;
            txt1userid.SelectAll();
            txt1userid.Focus();
        }

        /// <summary>
        /// Manual lorry copy. It prints with the lorry profile when one is configured, marks the
        /// customer's copy as used, and collapses the button.
        /// </summary>
        private void BtnLorryCopy_Click(object sender, RoutedEventArgs e)
        {
            Prnt = new PrjPrinter.BillPrinter();
            if (Commonvariable.LorryProfileID > 0) { Prnt.SelectedProfileID = Commonvariable.LorryProfileID; }
            Prnt.Print("S", 0, Seqno.ToString(), CompanyCode.ToString(), GlobalVariables.TranYear,"","",false,"");

            List<GarreDor.Common.KeyValuePair> SpParam = new List<GarreDor.Common.KeyValuePair>();
            SpParam.Add(new GarreDor.Common.KeyValuePair("@CustCode", CustomerCode));
            new DatabaseUtil().ExecuteNonQueryProcedure("dbo.UpdateAllowtoLorryCopy", SpParam);

            Prnt = null;
            txt1userid.SelectAll();
            txt1userid.Focus();
            BtnLorryCopy.Visibility = Visibility.Collapsed;
        }
    }
}
