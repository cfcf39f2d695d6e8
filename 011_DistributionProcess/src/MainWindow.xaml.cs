/*
 * Runs a WPF dashboard that follows bills or pack slips through a chain of distribution stages
 * kept in BillDistribution_Master. The first load starts on ContentRendered and goes through
 * ResetScreen. ReadConfigini reads the ini file, colours, distribution config and stage ids, then
 * GetCompanyInfo checks the version and company, and after that come the godown list, the grid
 * columns, RefreshData and a periodic data timer. In single-stage mode one pending grid and one
 * completed grid show the configured department, and Start, Completed and print buttons or a
 * scanned bill number lead to SaveData. In all-in-one mode a movable UrsDataGrid per stage shows
 * each stage's queue. Settings live in shared fields and in static Commonvariable and
 * GlobalVariables values, so ReadConfigini has to run before any code that reads them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using PrjPrinter;
using GarreDor.Common;
using GarreDor.Utilities;
using System.ComponentModel;

namespace DistributionProcess
{
    public partial class MainWindow: Window, INotifyPropertyChanged
    {
        private string GlobalGodownId = "0";
        /// <summary>
        /// Stage id (BDM_ID) this PC works as, read from the ini Department key. It drives the
        /// column queries, the save call and the previous-stage lookup.
        /// </summary>
        int GlobalDepartmentID = 0;
        /// <summary>
        /// Refresh period in minutes; ReadConfigini turns 0 into 5 and DataTimerStart converts it
        /// to milliseconds.
        /// </summary>
        int GlobalInterval = 0;
        /// <summary>
        /// Comma list of stage ids to show in all-in-one mode; empty or "0" falls back to each
        /// stage's BDM_ShowGrid flag.
        /// </summary>
        string StrDisplayProcessid = "";
        string GlobalCompanyCode = "1";
        int GlobalLoadProcessId = 0;
        /// <summary>
        /// ClmStated and ClmCompleted are the column positions of the Start and Completed buttons.
        /// SetReportColumns records them and AlterRow reads them to disable cells.
        /// </summary>
        int GlobalShowCompleted = 0, ClmStated = 0, ClmCompleted = 0;
        /// <summary>
        /// 1 turns on the godown selector and filter; read from BDC_Godownwise.
        /// </summary>
        int GlobalGodownWise = 0;
        int SkipCompanywise = 0;
        /// <summary>
        /// Holds BDM_UserCount for the department (1 when null) and is handed to the start,
        /// complete and print dialogs.
        /// </summary>
        int LoginUserid = 0;
        /// <summary>
        /// BDC_AllowMultiBill flag forwarded to the same dialogs.
        /// </summary>
        int AllowMultisales=0;
        /// <summary>
        /// One entry per stage grid in all-in-one mode, rebuilt by ScreenLoad. RefreshData fills
        /// each entry's table on a worker thread and then binds it to that entry's grid.
        /// </summary>
        private ObservableCollection<KeyValuesObj> ProcessList = new ObservableCollection<KeyValuesObj>();
        /// <summary>
        /// Created for one bulk print in btnBillPrint_Click and set back to null right after.
        /// </summary>
        PrjPrinter.BillPrinter Prnt;
        /// <summary>
        /// Datatimer reloads the grids every GlobalInterval minutes. The timer below only updates
        /// the clock text, and it is stopped while a start, complete or print dialog is open.
        /// </summary>
        System.Windows.Forms.Timer Datatimer = new System.Windows.Forms.Timer();
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Drag state: m_start is the pointer position in ControlGrid at mouse-down, and
        /// m_startOffset is the control's translation at that moment.
        /// </summary>
        private Point m_start;
        private Vector m_startOffset;
        /// <summary>
        /// True while layout edit mode is on; every drag and resize handler returns at once when it
        /// is false.
        /// </summary>
        bool BlnMove;
        /// <summary>
        /// Either a hex colour or a DashBoard_Color id; only a value that CommonUtil.ConvertToInt
        /// reads as positive triggers the colour lookup.
        /// </summary>
        string ScreenColor = "#0771C2";

        /// <summary>
        /// Items source of CboGodownMaster, refilled by LoadGodownMaster.
        /// </summary>
        public ObservableCollection<KeyValues> GodownList { get; private set; }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged so bindings on StkData update when the table is replaced.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        DataTable _StkData = new DataTable();

        /// <summary>
        /// Pending-grid table in single-stage mode. In all-in-one mode it is reassigned for each
        /// stage's query, so after a refresh it holds the last stage's rows. Every set raises a
        /// StkData change notice.
        /// </summary>
        public DataTable StkData
        {
            get
            {
                return this._StkData;
            }
            set
            {
                this._StkData = value;
                this.NotifyPropertyChanged("StkData");
            }
        }

        private readonly TranslateTransform _transform = new TranslateTransform();

        /// <summary>
        /// Reads the global ini and company code first, then attaches each dialog overlay to
        /// mainGrid. The clock timer ticks every 60000 ms, and the time text shows only hours and
        /// minutes. Data loading waits for ContentRendered.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            GlobalVariables.ReadINI();
            GlobalCompanyCode = GlobalVariables.companyCode.ToString();
            DirectModalDialog.SetParent(this.mainGrid);
            GodownList = new ObservableCollection<KeyValues>();
            ModalDialog.SetParent(this.mainGrid);
            DirectUserStatus.SetParent(this.mainGrid);
            PassDirectModalDialog.SetParent(this.mainGrid);
            this.HeightWidthDialog.SetParent(this.mainGrid);
            timer.Interval = 60000;
            timer.Tick += new EventHandler(timer_Tick);
            this.txtDate.Text = "Date :" + System.DateTime.Now.ToString("dddd, dd MMM yyyy").ToString();
            this.txttime.Text = "Time :" + System.DateTime.Now.ToString("hh:mm tt");
            this.txtversion.Text = "Version : " + aboutCalleria.ReleaseVersion;
            timer.Start();
        }

        /// <summary>
        /// Updates only the clock text; no data is read here.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            this.txttime.Text = "Time :" + System.DateTime.Now.ToString("hh:mm tt");
        }
        /// <summary>
        /// Fired by Datatimer every GlobalInterval minutes.
        /// </summary>
        private void timerData_Tick(object sender, EventArgs e)
        {
            RefreshData();
        }
        /// <summary>
        /// Reads the ini file from the folder given by reg.Read("InstallPath") as Key:Value lines,
        /// then loads colours, the company list, the distribution config, stage ids and the grid
        /// row layout. If the file is missing it asks for the settings password, shows the settings
        /// form and calls itself again, or closes the window when the password dialog returns
        /// false. GetCompanyInfo and RefreshData read the fields set here.
        /// </summary>
        private void ReadConfigini()
        {
            FileStream fs;
            RegistryClass reg = new RegistryClass();
            string strPath1 = reg.Read("InstallPath");
            strPath1 = Path.Combine(strPath1, "DORREZODistribution.ini");

            if (File.Exists(strPath1))
            {
                fs = new FileStream(strPath1, FileMode.Open, FileAccess.Read);
                using (StreamReader sr = new StreamReader(fs))
                {
                    String line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Splits on ':' and uses only the first two parts; for "Interval:5" the
                        // key is "Interval" and the value is "5". Unknown keys fall to the default
                        // branch and are ignored.
                        String[] fieldsplit = line.Split(':');
                        switch (fieldsplit[0])
                        {
                            // A comma list keeps its full text in GlobalCompanyCode, but only its
                            // first code becomes GlobalVariables.companyCode. For "1,3",
                            // companyCode is 1 and @CompanyCode is "1,3".
                            case "CompanyCode":
                                GlobalCompanyCode = fieldsplit[1].ToString();
                                if (GlobalCompanyCode.Contains(","))
                                {
                                    var value = GlobalCompanyCode.Split(',');
                                    GlobalVariables.companyCode = CommonUtil.ConvertToInt(value[0].ToString());
                                }
                                else
                                {
                                    GlobalVariables.companyCode = CommonUtil.ConvertToInt(GlobalCompanyCode);
                                }
                                break;
                            case "Department":
                                GlobalDepartmentID = CommonUtil.ConvertToInt(fieldsplit[1].ToString());
                                break;
                            case "Interval":
                                GlobalInterval = CommonUtil.ConvertToInt(fieldsplit[1].ToString());
                                break;
                            case "Godown":
                                GlobalGodownId = fieldsplit[1].ToString();
                                break;
                            case "TimeDelay":
                                Commonvariable.MinTimeDelay = CommonUtil.ConvertToInt(fieldsplit[1].ToString()); ;
                                break;
                            case "ShowCompleted":
                                GlobalShowCompleted = CommonUtil.ConvertToInt(fieldsplit[1].ToString());
                                break;
                            case "scrColorCode":
                                ScreenColor = fieldsplit[1].ToString();
                                break;
                            case "DisplayProcessID":
                                StrDisplayProcessid = fieldsplit[1].ToString();
                                break;
                            case "RowHeight":
                                // RowHeight and FontSize apply only to the single-stage pending
                                // grid, not to the per-stage grids.
                                this.DGVPending.RowHeight = CommonUtil.ConvertTodouble(fieldsplit[1].ToString());
                                break;
                            case "FontSize":
                                this.DGVPending.FontSize = CommonUtil.ConvertTodouble(fieldsplit[1].ToString());
                                break;
                            default:
                                break;
                        }
                    }
                }

                // A missing or zero Interval falls back to 5 minutes, which gives a 300000 ms data
                // timer.
                if (GlobalInterval == 0)
                {
                    GlobalInterval = 5;
                }

                DirectModalDialog.ScreenResetoption();
                // Header colours come from the DashBoard_Color row whose id equals ScreenColor.
                // DBL_Color1 paints the border and header, and DBL_Color2 becomes the FGColor
                // resource. When no row matches, nothing changes.
                if (CommonUtil.ConvertToInt(ScreenColor) > 0)
                {
                    DatabaseUtil Dbconnection = new DatabaseUtil();
                    DataTable DtColor = Dbconnection.ExecuteQuery("Select * from DashBoard_Color where dbl_id='" + SqlText(ScreenColor) + "'\t", false);
                    if (DtColor != null && DtColor.Rows.Count > 0)
                    {
                        BrushConverter converter = new BrushConverter();
                        Brush myBrush = converter.ConvertFromString(DtColor.Rows[0]["DBL_Color1"].ToString()) as Brush;
                        Mainboard.BorderBrush = myBrush;
                        GrdHeader.Background = myBrush;
                        myBrush = converter.ConvertFromString(DtColor.Rows[0]["DBL_Color2"].ToString()) as Brush;
                        System.Windows.Media.Color Myclr = ((SolidColorBrush)myBrush).Color;
                        this.Resources["FGColor"] = new System.Windows.Media.SolidColorBrush(Myclr);
                    }
                }

                // Builds "0," followed by each active multi-company id, then trims the last comma.
                // Ids 2 and 5 give "0,2,5"; no ids give "0".
                GlobalVariables.MulticompanyCodes = "0,";
             
                    DatabaseUtil Dbconnection2 = new DatabaseUtil();
                    DataTable Dt = Dbconnection2.ExecuteQuery("select * from company_master where cmp_activemode=1 and Cmp_Multicmpy=1 order by cmp_id", false);
                    foreach (DataRow Dr in Dt.Rows)
                    {
                        GlobalVariables.MulticompanyCodes += Dr["cmp_id"].ToString() + ",";
                    }
                    GlobalVariables.MulticompanyCodes=GlobalVariables.MulticompanyCodes.TrimEnd(',');
                    DatabaseUtil Dbconnection3 = new DatabaseUtil();
                    // Only the first config row is used; without a row the flags keep their
                    // earlier values.
                    DataTable Dtchk = Dbconnection3.ExecuteQuery("Select  *   from BillDistribution_Config\t", false);
                    if (Dtchk != null && Dtchk.Rows.Count > 0)
                    {
                        Commonvariable.GlobalProcessbaseOn = Dtchk.Rows[0]["BDC_BasedOn"].ToString();
                        GlobalGodownWise = CommonUtil.ConvertToInt(Dtchk.Rows[0]["BDC_Godownwise"].ToString());
                        AllowMultisales = CommonUtil.ConvertToInt(Dtchk.Rows[0]["BDC_AllowMultiBill"].ToString());
                        // A value of 1 switches to all-in-one mode, where every selected stage
                        // shows in its own grid on this PC.
                        Commonvariable.BlnAllinOnePC = CommonUtil.ConvertToInt(Dtchk.Rows[0]["BDC_AllinSys"].ToString()) == 1 ? true : false;
                        Commonvariable.LorryProfileID = CommonUtil.ConvertToInt(Dtchk.Rows[0]["BDC_LorryProfile"].ToString());
                        Commonvariable.SkipLocalPacking = CommonUtil.ConvertToInt(Dtchk.Rows[0]["BDC_SkipLocalPacking"].ToString()) == 1 ? true : false;
                        Commonvariable.AutoPrint = CommonUtil.ConvertToInt(Dtchk.Rows[0]["BDC_AutoPrint"].ToString()) == 1 ? true : false;
                    }
                    // ScreenLoad depends on BlnAllinOnePC and GlobalProcessbaseOn just read, so it
                    // must come after the config query.
                    ScreenLoad();
                    // Previous active stage for the same base. With active stages 1, 2 and 4 and
                    // Department 4 this gives 2; isnull makes it 0 when no stage is lower.
                    GlobalLoadProcessId = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select isnull(max(BDM_ID),0) Load from BillDistribution_Master where BDM_ID<'" + GlobalDepartmentID + "' and BDM_Active=1  and BDM_BasedOn='" + SqlText(Commonvariable.GlobalProcessbaseOn) + "' ", "0", false).ToString());
                    LoginUserid = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select isnull(BDM_UserCount,1) Load from BillDistribution_Master where BDM_ID='" + GlobalDepartmentID + "' and BDM_Active=1  and BDM_BasedOn='" + SqlText(Commonvariable.GlobalProcessbaseOn) + "' ", "0", false).ToString());
                    // Highest and lowest active stage ids for the base, stored in Commonvariable
                    // for code that reads them there.
                    Commonvariable.MaxProcessId = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select  max(BDM_ID)  from BillDistribution_Master  where BDM_BasedOn='" + SqlText(Commonvariable.GlobalProcessbaseOn) + "'  and BDM_Active=1", "0", false).ToString());
                    Commonvariable.MinProcessId = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select  min(BDM_ID)  from BillDistribution_Master  where BDM_BasedOn='" + SqlText(Commonvariable.GlobalProcessbaseOn) + "'  and BDM_Active=1", "0", false).ToString());
                    // Largest active stage id below 3 for the base.
                    Commonvariable.BeforePackingProcess = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select  max(BDM_ID)  from BillDistribution_Master  where  BDM_ID<3 and  BDM_BasedOn='" + SqlText(Commonvariable.GlobalProcessbaseOn) + "'  and BDM_Active=1", "0", false).ToString());
                    // "P" means the flow tracks pack slips, any other value bills; the caption
                    // beside the bill box follows this choice.
                    if (Commonvariable.GlobalProcessbaseOn == "P")
                    {
                        labBillNo.Content = "PackSlip No: ";
                    }
                    else
                    {
                        labBillNo.Content = "Bill No: ";
                    }
                    // The completed grid is hidden when ShowCompleted is 0 or in all-in-one mode,
                    // and the detail row then takes the rest of mainGrid. Example: with mainGrid
                    // 768 tall, footer 55 and header 50, the detail row gets 663, or 413 when the
                    // completed row keeps 250.
                    if (GlobalShowCompleted == 0 || Commonvariable.BlnAllinOnePC)
                    {
                        GrwCompleted.Height = new GridLength(0);
                        Grwdetail.Height = new GridLength(this.mainGrid.Height - (Grwfooter.Height.Value + GrwHeader.Height.Value));
                    }
                    else
                    {
                        GrwCompleted.Height = new GridLength(250);
                        Grwdetail.Height = new GridLength(this.mainGrid.Height - (Grwfooter.Height.Value + GrwHeader.Height.Value + 250));
                    }
                    // The success path ends here; the code below runs only when the ini file does
                    // not exist.
                    return;
            }
            AppMessages.DisplayAlertMessage("Please Config system Setting.....!");
            // The settings form opens only after the password dialog returns true, and the file is
            // then read again through recursion.
            bool blnPassModify = PassDirectModalDialog.ShowHandlerDialog();
            if (blnPassModify == true)
            {
                FrmSetting FrmSt = new FrmSetting(1);
                FrmSt.ShowDialog();
                ReadConfigini();
            }
            else
            {
                Close();
            }
        }
        /// <summary>
        /// Closes the window when the registration_master version differs from the running build.
        /// Otherwise it loads the company name, short name and type, the default financial year,
        /// the department caption and the godown visibility. In single-stage mode, a department id
        /// with no active stage row leads to the same password and settings path as a missing ini,
        /// followed by a reread.
        /// </summary>
        private void GetCompanyInfo()
        {
            string ExeAppVersion = aboutCalleria.ReleaseVersion;
            string DbAppVersion = new DatabaseUtil().GetValue("Select  rm_version from  registration_master", null, false).ToString();
            if (DbAppVersion != ExeAppVersion)
            {
                string strMessage = "Database Version : " + DbAppVersion + Environment.NewLine + "EXE Version : " + ExeAppVersion + Environment.NewLine + " Database and EXE Version Mismatch. Please apply the service pack then try again or Contact Software Vendor";
                MessageBox.Show(strMessage);
                Close();
            }
            else
            {
                DatabaseUtil Dbobject = new DatabaseUtil();
                DataTable dtTable = Dbobject.ExecuteQuery("select * from company_master left  join state_master  m on m.sm_id=cmp_StateCode where cmp_activemode=1 and cmp_id='" + GlobalVariables.companyCode + "' order by cmp_id", false);
                if (dtTable != null && dtTable.Rows.Count > 0)
                {
                    GlobalVariables.CompanyName = dtTable.Rows[0]["cmp_name"].ToString();
                    GlobalVariables.CompanyShtName = dtTable.Rows[0]["cmp_shortname"].ToString();
                    GlobalVariables.CompanyType = dtTable.Rows[0]["cmp_Type"].ToString();
                }
                // TranYear comes from the company's default financial year; ResetScreen stops
                // loading when it ends up empty.
                GlobalVariables.TranYear = new DatabaseUtil().GetValue("Select  fyd_tranyear from FinancialYear_details where fyd_CompanyID='" + GlobalVariables.companyCode + "' and fyd_IsDefault=1", "P", false).ToString();
                // All-in-one mode skips the department check; ScreenLoad has already set the
                // caption to "All Process".
                if (!Commonvariable.BlnAllinOnePC)
                {
                    dtTable = Dbobject.ExecuteQuery("Select BDM_Desc  from BillDistribution_Master where  BDM_Active=1  and BDM_ID='" + GlobalDepartmentID + "'", false);
                    if (dtTable != null && dtTable.Rows.Count > 0)
                    {
                        this.txtDepartment.Text = "Department : " + dtTable.Rows[0]["BDM_Desc"].ToString();
                    }
                    else
                    {
                        AppMessages.DisplayAlertMessage("Your Department currently not available \n Please Config Department Setting.....!");
                        bool blnPassModify = PassDirectModalDialog.ShowHandlerDialog();
                        if (blnPassModify == true)
                        {
                            FrmSetting FrmSt = new FrmSetting(1);
                            FrmSt.ShowDialog();
                            ReadConfigini();
                        }
                        else
                        {
                            Close();
                            return;
                        }
                    }
                }
                // Without godown-wise mode the godown filter is cleared to an empty string and the
                // selector is hidden.
                if (GlobalGodownWise == 0)
                {
                    CboGodownMaster.Visibility = System.Windows.Visibility.Collapsed;
                    txtgodown.Visibility = System.Windows.Visibility.Collapsed;
                    GlobalGodownId = "";
                }
                else
                {
                    CboGodownMaster.Visibility = System.Windows.Visibility.Visible;
                    txtgodown.Visibility = System.Windows.Visibility.Visible;
                }
                this.txtCompany.Text = GlobalVariables.CompanyName;
            }
        }
        /// <summary>
        /// In all-in-one mode, swaps the pending and completed grids for ControlGrid and fills it
        /// with one UrsDataGrid per selected active stage, rebuilding ProcessList from scratch.
        /// Otherwise it shows the two single-stage grids and hides the move image.
        /// </summary>
        private void ScreenLoad()
        {
            if (Commonvariable.BlnAllinOnePC)
            {
                txtDepartment.Text = "All Process";
                Immoving.Visibility = System.Windows.Visibility.Visible;
                Immoving.Visibility = System.Windows.Visibility.Visible;
                GrwCompleted.Height = new GridLength(0);
                Grwdetail.Height = new GridLength(this.mainGrid.Height - (Grwfooter.Height.Value + GrwHeader.Height.Value));
                ControlGrid.Height = CommonUtil.ConvertTodouble(Grwdetail.Height.ToString());
                PendingGrid.Visibility = System.Windows.Visibility.Collapsed;
                CompletedGrid.Visibility = System.Windows.Visibility.Collapsed;
                ControlGrid.Visibility = System.Windows.Visibility.Visible;
                ProcessList = new ObservableCollection<KeyValuesObj>();
                DataTable Dt = new DatabaseUtil().ExecuteQuery("Select *  from BillDistribution_Master Left  Join DashBoard_Color on dbl_id=BDM_ColorCode where  BDM_Active=1  and BDM_BasedOn='" + SqlText(Commonvariable.GlobalProcessbaseOn) + "'", false);
                // Removes earlier stage controls, so a rerun after the settings form does not add
                // the same stages twice.
                ControlGrid.Children.Clear();
                foreach (DataRow Dr in Dt.Rows)
                {
                    if (string.IsNullOrEmpty(StrDisplayProcessid) || StrDisplayProcessid == "0")
                    {
                        if (CommonUtil.ConvertToInt(Dr["BDM_ShowGrid"].ToString()) == 1)
                        {
                            LoadUserControlDataGrid(Dr);
                        }
                    }
                    else
                    {
                        // Wraps both the list and the id in commas so only whole ids match. The
                        // list "1,12" becomes ",1,12,", which contains ",12," but not ",2,".
                        var chkvalue = "," + StrDisplayProcessid + ",";
                        if (chkvalue.Contains("," + Dr["BDM_ID"].ToString() + ","))
                        {
                            LoadUserControlDataGrid(Dr);
                        }
                    }
                }
            }
            else
            {
                Immoving.Visibility = System.Windows.Visibility.Collapsed;
                PendingGrid.Visibility = System.Windows.Visibility.Visible;
                CompletedGrid.Visibility = System.Windows.Visibility.Visible;
                ControlGrid.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Enters layout edit mode, where dragging and double-click resizing work. The settings,
        /// refresh and ImSave images are hidden, and Imsave and the cancel image are shown.
        /// </summary>
        private void Immoving_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            BlnMove = true;
            Immoving.Visibility = System.Windows.Visibility.Collapsed;
            Imsetting.Visibility = System.Windows.Visibility.Collapsed;
            Imsave.Visibility = System.Windows.Visibility.Visible;
            ImSave.Visibility = System.Windows.Visibility.Collapsed;
            Imrefresh.Visibility = System.Windows.Visibility.Collapsed;
            Imcancel.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Leaves edit mode and restores the normal image set; moved controls stay where they were
        /// put.
        /// </summary>
        private void Imcancel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            BlnMove = false;
            Immoving.Visibility = System.Windows.Visibility.Visible;
            Imsetting.Visibility = System.Windows.Visibility.Visible;
            Imsave.Visibility = System.Windows.Visibility.Collapsed;
            Imrefresh.Visibility = System.Windows.Visibility.Visible;
            Imcancel.Visibility = System.Windows.Visibility.Collapsed;
            ImSave.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Builds one stage grid. Tag holds the stage id, and position and size come from the saved
        /// per-stage setting when it has four parts, else from BDM_Xpos, BDM_Ypos, BDM_Height and
        /// BDM_Width. It then adds the columns, registers the stage in ProcessList with its
        /// preceding stage id, colours the header and, as the last step, adds the grid to
        /// ControlGrid. Any exception is logged, and the stage is then not shown.
        /// </summary>
        private void LoadUserControlDataGrid(DataRow DwHeader)
        {
            try
            {
                bool blnSetColor = false;
                UrsDataGrid root = new UrsDataGrid();
                root.Tag = DwHeader["BDM_ID"].ToString();
                root.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                root.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                root.TxtTitle.Text = DwHeader["BDM_Desc"].ToString();
                root.MouseDoubleClick += new MouseButtonEventHandler(root_MouseDoubleClick);
                root.MouseLeftButtonDown += new MouseButtonEventHandler(root_MouseLeftButtonDown);
                root.MouseMove += new MouseEventHandler(root_MouseMove);
                root.MouseLeftButtonUp += new MouseButtonEventHandler(root_MouseLeftButtonUp);
                root.txtCount.Text = ""; 
                var transform = new TranslateTransform();
                bool blnPosLoad = false;
                // A saved layout is stored per stage under 'DORREZO' plus the stage id, in the
                // form X~Y~Height~Width. Example: '120~40~300~420'.
                string strTransform = ClsCommon.GetSetting("Calleria", "DistributionProcess", "DORREZO" + root.Tag.ToString(), "");

                if (!string.IsNullOrEmpty(strTransform))
                {
                    string[] strSplit = strTransform.Split('~');
                    // A saved value without exactly four parts is ignored, and the database
                    // position is used instead.
                    if (strSplit.Length == 4)
                    {
                        transform.X = CommonUtil.ConvertTodouble(strSplit[0].ToString());
                        transform.Y = CommonUtil.ConvertTodouble(strSplit[1].ToString());
                        root.Height = CommonUtil.ConvertTodouble(strSplit[2].ToString());
                        root.Width = CommonUtil.ConvertTodouble(strSplit[3].ToString());
                        blnPosLoad = true;
                    }
                }
                if (!blnPosLoad)
                {
                    transform.X = CommonUtil.ConvertTodouble(DwHeader["BDM_Xpos"].ToString());
                    transform.Y = CommonUtil.ConvertTodouble(DwHeader["BDM_Ypos"].ToString());
                    root.Height = CommonUtil.ConvertTodouble(DwHeader["BDM_Height"].ToString());
                    root.Width = CommonUtil.ConvertTodouble(DwHeader["BDM_Width"].ToString());
                }
                // Each control gets its own TranslateTransform; the drag handlers move the control
                // by changing its X and Y.
                root.RenderTransform = transform;
                // An empty stage description removes the title row entirely.
                if (root.TxtTitle.Text == "")
                {
                    root.TxtTitle.Visibility = System.Windows.Visibility.Collapsed;
                    root.RtnHeader.Visibility = System.Windows.Visibility.Collapsed;
                    root.RwTitle.Height = new GridLength(0);
                }
                SetReportColumns(CommonUtil.ConvertToInt(DwHeader["BDM_ID"].ToString()), root);

                // Same previous-stage lookup as GlobalLoadProcessId, done for this stage.
                int LocalLoad = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select isnull(max(BDM_ID),0) Load from BillDistribution_Master where BDM_ID<'" + SqlText(DwHeader["BDM_ID"]) + "' and BDM_Active=1  and BDM_BasedOn='" + SqlText(Commonvariable.GlobalProcessbaseOn) + "' ", "0", false).ToString());
                KeyValuesObj newProcessobj = new KeyValuesObj(DwHeader["BDM_ID"].ToString(), LocalLoad.ToString(), root, null, "");
                ProcessList.Add(newProcessobj);


                // DBL_Color1 comes from the DashBoard_Color left join; an empty or unparsable
                // value falls back to the fixed header colour below.
                if (!string.IsNullOrEmpty(DwHeader["DBL_Color1"].ToString()))
                {
                    try
                    {
                        Color CLR = (Color)ColorConverter.ConvertFromString(DwHeader["DBL_Color1"].ToString());
                        Brush bg = new SolidColorBrush(CLR);
                        root.RtnHeader.Fill = bg;
                        blnSetColor = true;
                    }
                    catch
                    {
                        blnSetColor = false;
                    }
                }
                if (!blnSetColor)
                {
                    Color CLR = (Color)ColorConverter.ConvertFromString("#25A4EF");
                    Brush bg = new SolidColorBrush(CLR);
                    root.RtnHeader.Fill = bg;
                }
                ControlGrid.Children.Add(root);
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Fills a stage grid with read-only text columns from the stage's non-footer
        /// BillDis_column rows, in BDC_Order. Only rows with BDC_Show "1" are used. Width 0 hides
        /// the column, BDC_align picks the right, centre or wrapping style, and the first column is
        /// frozen. A non-numeric BDC_width makes double.Parse throw into the caller's catch.
        /// </summary>
        private void SetReportColumns(int ReportId, UrsDataGrid DGVDt)
        {
            DataGrid DataGridcolctrl = DGVDt.DGVData;

            DataGridcolctrl.Columns.Clear();
            DataTable DtColumn = new DatabaseUtil().ExecuteQuery("Select * from BillDis_column Where  BDC_IsFooter=0 and   BDC_ProcessId=" + ReportId.ToString() + " Order by BDC_Order ", false);
            foreach (DataRow dr in DtColumn.Rows)
            {
                if (!string.IsNullOrEmpty(dr["BDC_Show"].ToString()) && dr["BDC_Show"].ToString().Equals("1"))
                {
                    DataGridTextColumn txtStyle = new DataGridTextColumn();
                    txtStyle.IsReadOnly = true;
                    txtStyle.Header = dr["BDC_ColumnCaption"].ToString();
                    txtStyle.Binding = GetBindingWithFormat(dr["BDC_ColumnName"], dr["BDC_column_format"].ToString());
                    txtStyle.Width = new DataGridLength(double.Parse(dr["BDC_width"].ToString()));
                    if (txtStyle.Width.Value == 0)
                    {
                        txtStyle.MinWidth = 0;
                        txtStyle.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    if (dr["BDC_align"].ToString().ToUpper().Equals("RIGHT"))
                    {
                        txtStyle.CellStyle = (Style)this.TryFindResource("RightAlignStyle1");
                    }
                    else if (dr["BDC_align"].ToString().ToUpper().Equals("CENTER"))
                    {
                        txtStyle.CellStyle = (Style)this.TryFindResource("CenterAlignStyle1");
                    }
                    else
                    {
                        txtStyle.ElementStyle = (Style)this.TryFindResource("txtWrapStyle");
                    }
                    DataGridcolctrl.Columns.Add(txtStyle);
                }
            }
            DataGridcolctrl.FrozenColumnCount = 1;
        }

        /// <summary>
        /// In edit mode, asks for a new height and width for the double-clicked stage grid. The
        /// dialog returns "Height~Width", for example "300~420". The size is applied and saved as
        /// X~Y~Height~Width together with the current translation. A reply without exactly two
        /// parts leaves the size unchanged, and outside edit mode the click is not marked handled.
        /// </summary>
        void root_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!BlnMove)
            {
                return;
            }
            FrameworkElement fe = new FrameworkElement();
            if (sender.GetType() == typeof(UrsDataGrid))
            {
                fe = sender as UrsDataGrid;
                string strReturn = HeightWidthDialog.ShowHandlerDialog(fe.Height.ToString(), fe.Width.ToString());
                if (!string.IsNullOrEmpty(strReturn))
                {
                    string[] strSplit = strReturn.Split('~');
                    if (strSplit.Length == 2)
                    {
                        fe.Height = CommonUtil.ConvertTodouble(strSplit[0].ToString());
                        fe.Width = CommonUtil.ConvertTodouble(strSplit[1].ToString());
                        try
                        {
                            TranslateTransform transform = fe.RenderTransform as TranslateTransform;
                            string strTransform = transform.X.ToString() + "~" + transform.Y.ToString() + "~" + fe.Height.ToString() + "~" + fe.Width.ToString();
                            ClsCommon.SaveSetting("Calleria", "DistributionProcess", "DORREZO" + fe.Tag.ToString(), strTransform);
                        }
                        catch
                        {

                        }
                    }
                }
            }

            else
            {
                return;
            }
            e.Handled = true;
        }
        /// <summary>
        /// Records the start point and the current offset, then captures the mouse so MouseMove
        /// keeps arriving even after the pointer leaves the control.
        /// </summary>
        void root_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!BlnMove)
            {
                return;
            }
            FrameworkElement fe = new FrameworkElement();
            if (sender.GetType() == typeof(UrsDataGrid))
            {
                fe = sender as UrsDataGrid;
            }
            else
            {
                return;
            }
            var transform = fe.RenderTransform as TranslateTransform;
            m_start = e.GetPosition(ControlGrid);
            m_startOffset = new Vector(transform.X, transform.Y);
            fe.CaptureMouse();
        }
        /// <summary>
        /// While the mouse is captured, places the control at the start offset plus the pointer's
        /// travel since mouse-down. Example: start offset (100,50), press at (200,200) and pointer
        /// at (260,230) give (160,80), applied only if ControlGrid is at least 370 wide and 200
        /// tall. A position outside the bounds is not applied, so the control stays at its last
        /// accepted spot.
        /// </summary>
        void root_MouseMove(object sender, MouseEventArgs e)
        {
            if (!BlnMove)
            {
                return;
            }
            FrameworkElement fe = new FrameworkElement();
            if (sender.GetType() == typeof(UrsDataGrid))
            {
                fe = sender as UrsDataGrid;
            }
            else
            {
                return;
            }
            var transform = fe.RenderTransform as TranslateTransform;
            if (fe.IsMouseCaptured)
            {
                Vector offset = Point.Subtract(e.GetPosition(ControlGrid), m_start);
                // Bounds: Y from -9 to ActualHeight-120, and X from 0 to ActualWidth-210.
                if (m_startOffset.Y + offset.Y >= -9 && m_startOffset.X + offset.X >= 0 && m_startOffset.Y + offset.Y <= ControlGrid.ActualHeight - 120 && m_startOffset.X + offset.X <= ControlGrid.ActualWidth - 210)
                {
                    transform.X = m_startOffset.X + offset.X;
                    transform.Y = m_startOffset.Y + offset.Y;
                }
            }
        }
        /// <summary>
        /// Ends the drag by releasing capture; this handler writes nothing to the saved setting.
        /// </summary>
        void root_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!BlnMove)
            {
                return;
            }
            FrameworkElement fe = new FrameworkElement();
            if (sender.GetType() == typeof(UrsDataGrid))
            {
                fe = sender as UrsDataGrid;
            }
            else
            {
                return;
            }
            fe.ReleaseMouseCapture();
            fe.ReleaseStylusCapture();
        }
        /// <summary>
        /// Fills the godown selector from Godown_Master and flags each godown whose code is in the
        /// GlobalGodownId list. The last flagged item is selected, or the first item when none
        /// matches. Example: list "2,5" with codes 1, 2 and 5 flags items 1 and 2 and selects index
        /// 2. Does nothing when godown-wise mode is off.
        /// </summary>
        private void LoadGodownMaster()
        {
            if (GlobalGodownWise == 0)
                return;
            DataTable dtGodown = new DatabaseUtil().ExecuteQuery("SELECT [Godown_Code] Code,[Godown_Name] Name FROM Godown_Master", false);
            if (dtGodown != null && dtGodown.Rows.Count >= 0)
            {
                int i = 0, rtnIndex = 0;
                GodownList.Clear();
                dtGodown = new DatabaseUtil().ExecuteQuery("SELECT [Godown_Code] Code,[Godown_Name] Name FROM Godown_Master", false);
                var chkGodown = "," + GlobalGodownId + ",";
                foreach (DataRow drDoc in dtGodown.Rows)
                {
                    bool blnset = false;
                    if (chkGodown.Contains( "," + drDoc["Code"].ToString() + ","))
                    {
                        blnset = true;
                        rtnIndex = i;
                    }
                    GodownList.Add(new KeyValues(drDoc["Name"].ToString(), drDoc["Code"].ToString(), "", blnset));
                    i = i + 1;
                }
                this.CboGodownMaster.ItemsSource = GodownList;
                this.CboGodownMaster.SelectedIndex = rtnIndex;
            }
        }

        #region window ui
        /// <summary>
        /// mainGrid follows the window size, with its width capped at the primary screen width.
        /// Header and footer rows are reset to 50 and 55, the values ReadConfigini subtracts when
        /// it sizes the detail row.
        /// </summary>
        private void Window_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            this.mainGrid.Height = e.NewSize.Height;
            this.mainGrid.Width = e.NewSize.Width > System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width ? System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width : e.NewSize.Width;
            this.Grwfooter.Height = new GridLength(55);
            this.GrwHeader.Height = new GridLength(50);
        }
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }
        #endregion

        /// <summary>
        /// Replaces the whole resource dictionary with the theme. Loaded runs before
        /// ContentRendered, so the FGColor brush that ReadConfigini adds later goes into this new
        /// dictionary.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ResourceDictionary itemRes = new ResourceDictionary();
            itemRes.Source = new Uri("Theme\\DashBoardWhite.xaml", UriKind.Relative);
            this.Resources = itemRes;
        }
        /// <summary>
        /// F5 reloads the grids, F2 focuses the bill scan box and F6 the document status box.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5)
            {
                RefreshData();
            }
            else if (e.Key == Key.F2)
            {
                txtBillNo.Focus();
            }
            else if (e.Key == Key.F6)
            {
                txtDocNo.Focus();
            }
        }

        /// <summary>
        /// After the password check, stops the data timer, shows the settings form and reloads
        /// everything through ResetScreen, which starts a new data timer.
        /// </summary>
        private void Imsetting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            bool blnPassModify = PassDirectModalDialog.ShowHandlerDialog();
            if (blnPassModify == true)
            {
                Datatimer.Stop();
                FrmSetting FrmSt = new FrmSetting(0);
                FrmSt.ShowDialog();
                ResetScreen();
            }
        }

        /// <summary>
        /// Runs the first full load once the window content has rendered, so dialogs raised by
        /// ReadConfigini or GetCompanyInfo appear over a visible window.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            ResetScreen();
        }
        /// <summary>
        /// Order matters: ReadConfigini sets the company, department, godown and mode fields that
        /// GetCompanyInfo and the later steps read. An empty TranYear stops loading before any grid
        /// query. After that come the godowns, today's date, both column sets, one refresh and the
        /// periodic timer, and the bill box gets focus for scanning.
        /// </summary>
        private void ResetScreen()
        {
            ReadConfigini();
            GetCompanyInfo();
            if (string.IsNullOrEmpty(GlobalVariables.TranYear))
                return;
            LoadGodownMaster();
            dtdate.SelectedDate = DateTime.Today;
            // Flag 0 loads the non-footer columns into the pending grid; flag 1 loads the footer
            // columns into the completed grid.
            SetReportColumns(DGVPending, 0);
            SetReportColumns(DGVCompleted, 1);
            RefreshData();
            DataTimerStart();
            this.txtBillNo.Text = "";
            this.txtBillNo.SelectAll();
            this.txtBillNo.Focus();
        }
        /// <summary>
        /// Creates a new timer object on each call; with GlobalInterval 5 the interval is 300000
        /// ms.
        /// </summary>
        private void DataTimerStart()
        {
            Datatimer = new System.Windows.Forms.Timer();
            Datatimer.Interval = GlobalInterval * 60 * 1000;
            Datatimer.Tick += new EventHandler(timerData_Tick);
            Datatimer.Start();
        }
        /// <summary>
        /// Runs the queries on a BackgroundWorker and binds the results when it completes.
        /// Single-stage mode runs GetBillDistributionData and GetBillDistributCompleted for
        /// GlobalDepartmentID. All-in-one mode runs GetBillDistributionData once per ProcessList
        /// entry, using that entry's Id and Value, and stores each result on the entry. Nothing
        /// happens when no date is selected.
        /// </summary>
        private void RefreshData()
        {
            BackgroundWorker worker = new BackgroundWorker();
            string strQuery = "";
            DataTable dtCompleted = new DataTable();
            if (!dtdate.SelectedDate.HasValue)
                return;
            // The date is formatted as dd/MM/yyyy and passed through CommonUtil.GetDate as
            // @BillDate.
            string strDate = dtdate.SelectedDate.Value.ToString("dd/MM/yyyy");
            try
            {
                worker.DoWork += (sender, e) =>
                {
                    if (!Commonvariable.BlnAllinOnePC)
                    {
                        List<KeyValuePair> objLstKeyValue = new List<KeyValuePair>();
                        objLstKeyValue.Add(new KeyValuePair("@CompanyCode", GlobalCompanyCode));
                        objLstKeyValue.Add(new KeyValuePair("@TranYear", GlobalVariables.TranYear));
                        objLstKeyValue.Add(new KeyValuePair("@ProcessID", GlobalLoadProcessId));
                        objLstKeyValue.Add(new KeyValuePair("@GodownId", GlobalGodownId));
                        objLstKeyValue.Add(new KeyValuePair("@BaseOn", Commonvariable.GlobalProcessbaseOn));
                        objLstKeyValue.Add(new KeyValuePair("@CurrentProcessID", GlobalDepartmentID));
                        objLstKeyValue.Add(new KeyValuePair("@BillDate", CommonUtil.GetDate(strDate)));
                        StkData = new DatabaseUtil().ExecuteProcedure("GetBillDistributionData", objLstKeyValue);
                        dtCompleted = new DatabaseUtil().ExecuteProcedure("GetBillDistributCompleted", objLstKeyValue);
                    }
                    else
                    {
                        foreach (KeyValuesObj kobj in ProcessList)
                        {
                            List<KeyValuePair> objLstKeyValue = new List<KeyValuePair>();
                            objLstKeyValue.Add(new KeyValuePair("@CompanyCode", GlobalCompanyCode));
                            objLstKeyValue.Add(new KeyValuePair("@TranYear", GlobalVariables.TranYear));
                            objLstKeyValue.Add(new KeyValuePair("@ProcessID", kobj.Id));
                            objLstKeyValue.Add(new KeyValuePair("@GodownId", GlobalGodownId));
                            objLstKeyValue.Add(new KeyValuePair("@BaseOn", Commonvariable.GlobalProcessbaseOn));
                            objLstKeyValue.Add(new KeyValuePair("@CurrentProcessID", kobj.Value));
                            objLstKeyValue.Add(new KeyValuePair("@BillDate", CommonUtil.GetDate(strDate)));
                            StkData = new DatabaseUtil().ExecuteProcedure("GetBillDistributionData", objLstKeyValue);
                            kobj.DtTable = StkData;
                        }
                    }
                    
                };
                // Runs back on the UI thread that started the worker, where ItemsSource and the
                // count text can be set.
                worker.RunWorkerCompleted += (sender, e) =>
                {
                    if (!Commonvariable.BlnAllinOnePC)
                    {
                        DGVPending.ItemsSource = StkData.DefaultView;
                        DGVCompleted.ItemsSource = dtCompleted.DefaultView;
                    }
                    else
                    {
                        foreach (KeyValuesObj kobj in ProcessList)
                        {
                            UrsDataGrid DwHeader = kobj.ObjValue;
                            DwHeader.DGVData.ItemsSource = kobj.DtTable.DefaultView;
                            DwHeader.txtCount.Text ="Count : "+ kobj.DtTable.Rows.Count.ToString();
                            DwHeader.UpdateLayout();
                        }
                    }
                };
                worker.RunWorkerAsync();
                // Written when the refresh starts, before the worker's results arrive.
                txtlastsys.Text = "Last Sys on " + System.DateTime.Now.ToString("hh:mm tt").ToString();
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex.ToString() + "Query :" + strQuery);
            }
        }
        /// <summary>
        /// Builds the single-stage grid columns for GlobalDepartmentID. Flag 1 reads footer rows
        /// and 0 reads non-footer rows, both limited to BDC_Show=1 and sorted by BDC_Order. A row
        /// with "Button" format becomes an Actions template column whose button is wired to Start,
        /// Completed or BillPrint by BDC_FieldName. Other rows become read-only text columns styled
        /// as in the stage-grid overload.
        /// </summary>
        private void SetReportColumns(DataGrid DGVDt, int Ispending)
        {
            DGVDt.Columns.Clear();
            DataTable DtColumn = new DataTable();
            if (Ispending == 1)
            {
                DtColumn = new DatabaseUtil().ExecuteQuery("Select * from BillDis_column Where  BDC_IsFooter=1 and  BDC_Show=1 and BDC_ProcessId=" + GlobalDepartmentID + " Order by BDC_Order ", false);
            }
            else
            {
                DtColumn = new DatabaseUtil().ExecuteQuery("Select * from BillDis_column Where BDC_IsFooter=0 and  BDC_Show=1 and BDC_ProcessId=" + GlobalDepartmentID + " Order by BDC_Order ", false);
            }
            foreach (DataRow dr in DtColumn.Rows)
            {
                if (!string.IsNullOrEmpty(dr["BDC_Show"].ToString()) && dr["BDC_Show"].ToString().Equals("1"))
                {
                    if (dr["BDC_column_format"].ToString() == "Button")
                    {
                        DataGridTemplateColumn templateColumn = new DataGridTemplateColumn();
                        templateColumn.Header = "Actions";
                        DataTemplate DT = new DataTemplate();
                        FrameworkElementFactory BtnFactory = new FrameworkElementFactory(typeof(Button));
                        BtnFactory.SetValue(Button.ContentProperty, dr["BDC_ColumnCaption"].ToString());

                        if (dr["BDC_FieldName"].ToString() == "Start")
                        {
                            BtnFactory.AddHandler(Button.ClickEvent, new RoutedEventHandler(btnStart_Click));
                            BtnFactory.SetValue(Button.BackgroundProperty, new SolidColorBrush(Colors.LightGreen));
                            BtnFactory.SetValue(Button.CursorProperty, Cursors.Hand);
                            // Columns.Count before the add is the index this column will take; a
                            // Start button as the third shown column gives ClmStated 2.
                            ClmStated = DGVDt.Columns.Count;
                        }
                        else if (dr["BDC_FieldName"].ToString() == "Completed")
                        {
                            BtnFactory.AddHandler(Button.ClickEvent, new RoutedEventHandler(btnCompleted_Click));
                            BtnFactory.SetValue(Button.BackgroundProperty, new SolidColorBrush(Colors.LightPink));
                            BtnFactory.SetValue(Button.CursorProperty, Cursors.Hand);
                            ClmCompleted = DGVDt.Columns.Count;
                        }
                        else if (dr["BDC_FieldName"].ToString() == "BillPrint")
                        {
                            BtnFactory.AddHandler(Button.ClickEvent, new RoutedEventHandler(btnBillPrint_Click));
                            BtnFactory.SetValue(Button.BackgroundProperty, new SolidColorBrush(Colors.OrangeRed));
                            BtnFactory.SetValue(Button.CursorProperty, Cursors.Hand);
                        }
                        BtnFactory.SetValue(Button.MarginProperty, new Thickness(10, 0, 10, 0));
                        DT.VisualTree = BtnFactory;
                        templateColumn.CellTemplate = DT;
                        templateColumn.Width = new DataGridLength(double.Parse(dr["BDC_width"].ToString()));
                        DGVDt.Columns.Add(templateColumn);
                    }
                    else
                    {
                        DataGridTextColumn txtStyle = new DataGridTextColumn();
                        txtStyle.IsReadOnly = true;
                        txtStyle.Header = dr["BDC_ColumnCaption"].ToString();
                        txtStyle.Binding = GetBindingWithFormat(dr["BDC_ColumnName"], dr["BDC_column_format"].ToString());
                        txtStyle.Width = new DataGridLength(double.Parse(dr["BDC_width"].ToString()));
                        if (txtStyle.Width.Value == 0)
                        {
                            txtStyle.MinWidth = 0;
                            txtStyle.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        if (dr["BDC_align"].ToString().ToUpper().Equals("RIGHT"))
                        {
                            txtStyle.CellStyle = (Style)this.TryFindResource("RightAlignStyle1");
                        }
                        else if (dr["BDC_align"].ToString().ToUpper().Equals("CENTER"))
                        {
                            txtStyle.CellStyle = (Style)this.TryFindResource("CenterAlignStyle1");
                        }
                        else
                        {
                            txtStyle.ElementStyle = (Style)this.TryFindResource("txtWrapStyle");
                        }
                        DGVDt.Columns.Add(txtStyle);

                    }
                }
            }
            DGVDt.FrozenColumnCount = 1;
        }
        /// <summary>
        /// The button's DataContext is the row's DataRowView, because the cell template belongs to
        /// that row.
        /// </summary>
        private void btnStart_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DataRowView dr = (DataRowView)((Button)e.Source).DataContext;
            StartProcess(dr);
        }
        /// <summary>
        /// Stops the clock timer and takes the document number, caption and company from the row
        /// according to the base. "P" uses the pack slip columns, "B" the bill columns, and any
        /// other base leaves them empty. It then asks DirectModalDialog in mode "S", and only a
        /// confirmed dialog saves; SaveData restarts the clock after a successful save.
        /// </summary>
        private void StartProcess(DataRowView DRV)
        {
            timer.Stop();
            string StrDocno = "";
            string StrDisplay = "";
            string Companyid = "";
            if (Commonvariable.GlobalProcessbaseOn == "P")
            {
                StrDocno = DRV["PackSlipNo"].ToString();
                StrDisplay = "Pack Slip No :" + StrDocno;
                Companyid = DRV["psh_companyid"].ToString();
            }
            else if (Commonvariable.GlobalProcessbaseOn == "B")
            {
                StrDocno = DRV["sh_seqno"].ToString();
                StrDisplay = "Bill No : " + DRV["BillNo"].ToString();
                Companyid = DRV["sh_CompanyID"].ToString();
            }
            bool blnModity = DirectModalDialog.ShowHandlerDialog(StrDisplay, LoginUserid, "S", this.AllowMultisales);
            // The user id is read whether or not the dialog was confirmed, but it is used only
            // after a confirmation.
            string UserName = DirectModalDialog.UseriD.ToString();
            if (blnModity)
            {
                SaveData("S", StrDocno, UserName, Companyid);
            }

        }
        private void btnCompleted_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DataRowView dr = (DataRowView)((Button)e.Source).DataContext;
            CompleteProcess(dr);
        }
        /// <summary>
        /// Works like StartProcess but in mode "C". A row whose StartBy is empty returns at once,
        /// so only started documents can be completed here.
        /// </summary>
        private void CompleteProcess(DataRowView DRV)
        {
            timer.Stop();
            string StrDocno = "";
            string StrDisplay = "";
            string Companyid="";
            if (string.IsNullOrEmpty(DRV["StartBy"].ToString()))
            {
                return;
            }
            if (Commonvariable.GlobalProcessbaseOn == "P")
            {
                StrDocno = DRV["PackSlipNo"].ToString();
                StrDisplay = "Pack Slip No :" + StrDocno;
                Companyid = DRV["psh_companyid"].ToString();
            }
            else if (Commonvariable.GlobalProcessbaseOn == "B")
            {
                StrDocno = DRV["sh_seqno"].ToString();
                StrDisplay = "Bill No : " + DRV["BillNo"].ToString();
                Companyid = DRV["sh_CompanyID"].ToString();
            }
            bool blnModity = DirectModalDialog.ShowHandlerDialog(StrDisplay, LoginUserid, "C", this.AllowMultisales);
            string UserName = DirectModalDialog.UseriD.ToString();
            if (blnModity)
            {
                SaveData("C", StrDocno, UserName, Companyid);
            }
        }
        /// <summary>
        /// Print flow: confirm in mode "B", fetch the related unprinted bills for the document
        /// through GetCustbillno, offer a bulk print of them, then record both start and
        /// completion.
        /// </summary>
        private void btnBillPrint_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            timer.Stop();
            DataRowView dr = (DataRowView)((Button)e.Source).DataContext;
            string StrDocno = "";
            string Companyid = "";
            string StrDisplay = "";
            if (Commonvariable.GlobalProcessbaseOn == "P")
            {
                StrDocno = dr["PackSlipNo"].ToString();
                Companyid = dr["psh_companyid"].ToString();
                StrDisplay = "Pack Slip Number :" + StrDocno;
            }
            else if (Commonvariable.GlobalProcessbaseOn == "B")
            {
                StrDocno = dr["sh_seqno"].ToString();
                Companyid = dr["sh_CompanyID"].ToString();
                StrDisplay = "Bill No : " + dr["BillNo"].ToString();
            }
            bool blnModity = DirectModalDialog.ShowHandlerDialog(StrDisplay, LoginUserid, "B", this.AllowMultisales);
            string UserName = DirectModalDialog.UseriD.ToString();
            if (blnModity)
            {
                List<KeyValuePair> List = new List<KeyValuePair>();
                List.Add(new KeyValuePair("@Custnumber", 0));
                List.Add(new KeyValuePair("@repCode", 0));
                List.Add(new KeyValuePair("@areaCode", 0));
                List.Add(new KeyValuePair("@packslipNo", StrDocno));
                List.Add(new KeyValuePair("@unprint", 1));
                List.Add(new KeyValuePair("@dateflit", 0));
                List.Add(new KeyValuePair("@billser", ""));
                List.Add(new KeyValuePair("@Frminv", ""));
                List.Add(new KeyValuePair("@Toinv", ""));
                List.Add(new KeyValuePair("@FrmDate", ""));
                List.Add(new KeyValuePair("@ToDate", ""));
                List.Add(new KeyValuePair("@CompanyCode", Companyid));
                List.Add(new KeyValuePair("@TranYear", GlobalVariables.TranYear));
                DataSet ds = new DatabaseUtil().ExecuteDataSetProcedure("GetCustbillno", List, false);
                DataTable billno = ds.Tables[0];
                string strDocnos = "";
                string strCompanyids = "";
                string strTranYears = "";
                // Builds three parallel comma lists with one entry per bill. Every entry uses
                // the clicked row's company and the current TranYear. Example: bills 101 and 102
                // with company 1 give '101,102', '1,1' and the year twice.
                foreach (DataRow drbill in billno.Rows)
                {
                    strDocnos = strDocnos + drbill["sh_Seqno"].ToString() + ",";
                    strCompanyids = strCompanyids + Companyid + ",";
                    strTranYears = strTranYears + GlobalVariables.TranYear + ",";
                }
                if (billno.Rows.Count > 0)
                {
                    System.Windows.MessageBoxResult res = MessageBox.Show("Do you want Bulk Print..?" + Environment.NewLine + "Bill Count  :" + billno.Rows.Count, "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.Yes);
                    if (res == System.Windows.MessageBoxResult.Yes)
                    {
                        strDocnos = strDocnos.TrimEnd(',');
                        strCompanyids = strCompanyids.TrimEnd(',');
                        strTranYears = strTranYears.TrimEnd(',');
                        // Prints all bills in one call with the trimmed comma lists, for example
                        // "101,102".
                        Prnt = new BillPrinter();
                        Prnt.Print("S", 0, strDocnos, strCompanyids, strTranYears, "", "", false, "");
                        Prnt = null;
                    }
                }
                // Runs whether or not the print was accepted. Start is saved before completion,
                // and each successful save triggers its own refresh.
                SaveData("S", StrDocno, UserName, Companyid);
                SaveData("C", StrDocno, UserName, Companyid);
            }
        }
        /// <summary>
        /// Saves through Commonvariable.SaveData with the godown filter, the department id and "0".
        /// On true it refreshes and restarts the clock; on false the clock stays stopped. An
        /// exception shows a warning and is logged.
        /// </summary>
        private void SaveData(string Mode, string DocNo, string userName, string Companyid)
        {
            bool BlnSaved = false;
            try
            {
                BlnSaved = Commonvariable.SaveData(Mode, DocNo, userName, Companyid, GlobalGodownId, GlobalDepartmentID.ToString(),"0");
                if (BlnSaved)
                {
                    RefreshData();
                    timer.Start();
                }
            }
            catch (Exception ex)
            {
                AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
                CommonUtil.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Binds the column to its data column. "monthyear" and "date" add converters, "numeric"
        /// uses GlobalVariables.DecimalFormat, and any other format, including an empty one, keeps
        /// the plain binding.
        /// </summary>
        private System.Windows.Data.Binding GetBindingWithFormat(object columnName, string formatter)
        {
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding(columnName.ToString());
            switch (formatter)
            {
                case "monthyear":
                    binding = new System.Windows.Data.Binding(columnName.ToString()) { Converter = new MonthYearFormat() };
                    break;
                case "date":
                    binding = new System.Windows.Data.Binding(columnName.ToString()) { Converter = new DateFormat() };
                    break;
                case "numeric":
                    binding = new System.Windows.Data.Binding(columnName.ToString());
                    binding.StringFormat = GlobalVariables.DecimalFormat;
                    break;
            }
            return binding;
        }
        /// <summary>
        /// Doubles every single quote so the text can sit inside a quoted SQL literal. "a'b"
        /// becomes "a''b", and null becomes "".
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }
        private void Imrefresh_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RefreshData();
        }

        #region Ui Events
        /// <summary>
        /// Returns the row container for an item index, scrolling it into view once if
        /// virtualization has not created it yet. The index must be within grid.Items.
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
        /// Searches the visual tree depth first: each child is tested, then its own subtree, before
        /// the next sibling. Returns the first match, or null when there is none.
        /// </summary>
        public static T GetVisualChild<T>(System.Windows.Media.Visual parent) where T : System.Windows.Media.Visual
        {
            T child = default(T);
            int numVisuals = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                System.Windows.Media.Visual v = (System.Windows.Media.Visual)System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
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
        /// Finds the cells presenter inside the row and returns the cell at columnIndex, scrolling
        /// to it once if needed. Returns null when the row or the presenter does not exist yet.
        /// </summary>
        public static DataGridCell GetCell(DataGrid host, DataGridRow row, int columnIndex)
        {
            if (row == null)
                return null;
            DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);
            if (presenter == null)
                return null;
            // try to get the cell but it may possibly be virtualized
            DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            if (cell == null)
            {
                // now try to bring into view and retreive the cell
                host.ScrollIntoView(row, host.Columns[columnIndex]);
                cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            }
            return cell;
        }
        #endregion

        /// <summary>
        /// Defers AlterRow to Render priority so the row's cells exist by the time GetCell looks
        /// for them.
        /// </summary>
        private void DGVPending_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
            {
                AlterRow(e);
            }));
        }
        /// <summary>
        /// Styles a pending row. IsStarted 0 or 2 disables the Completed button cell, and 1 or 2
        /// disables the Start cell, so 2 disables both. Rows not yet started are coloured by
        /// WaitingBill (above 20, above 15, above 5, below 5), and any row with StartBy set gets
        /// the started colour. Any exception is swallowed.
        /// </summary>
        private void AlterRow(DataGridRowEventArgs e)
        {
            try
            {
                DataRow dr = (e.Row.Item as DataRowView).Row;
                if (dr == null)
                {
                    return;
                }
                if (dr.Table.Columns.Contains("IsStarted"))
                {
                    if (dr["IsStarted"].ToString().Equals("0") || dr["IsStarted"].ToString().Equals("2"))
                    {
                        DataGridCell cel = GetCell(DGVPending, e.Row, ClmCompleted);
                        // A missing cell returns here, which also skips the colouring below for
                        // this row.
                        if (cel == null)
                            return;
                        cel.IsEnabled = false;
                    }
                }
                if (dr.Table.Columns.Contains("IsStarted"))
                {
                    if (dr["IsStarted"].ToString().Equals("1") || dr["IsStarted"].ToString().Equals("2"))
                    {
                        DataGridCell cel = GetCell(DGVPending, e.Row, ClmStated);
                        if (cel == null)
                            return;
                        cel.IsEnabled = false;
                    }
                }
                // Example: WaitingBill 18 fails the "above 20" test and takes the "above 15"
                // branch.
                if (StkData.Columns.Contains("WaitingBill") && string.IsNullOrEmpty(dr["StartBy"].ToString()))
                {
                    if (CommonUtil.ConvertToInt(dr["WaitingBill"].ToString()) > 20)
                    {
                        Color myRedColor = (Color)ColorConverter.ConvertFromString("#f4767c");
                        Brush bg2 = new SolidColorBrush(myRedColor);
                        e.Row.Background = bg2;
                    }
                    else if (CommonUtil.ConvertToInt(dr["WaitingBill"].ToString()) > 15)
                    {
                        Color myRedColor = (Color)ColorConverter.ConvertFromString("#fde8e9");
                        Brush bg2 = new SolidColorBrush(myRedColor);
                        e.Row.Background = bg2;
                    }
                    else if (CommonUtil.ConvertToInt(dr["WaitingBill"].ToString()) > 5)
                    {
                        Color myRedColor = (Color)ColorConverter.ConvertFromString("#ffffcc");
                        Brush bg2 = new SolidColorBrush(myRedColor);
                        e.Row.Background = bg2;
                    }
                    else if (CommonUtil.ConvertToInt(dr["WaitingBill"].ToString()) < 5)
                    {
                        Color myRedColor = (Color)ColorConverter.ConvertFromString("#ffffff");
                        Brush bg2 = new SolidColorBrush(myRedColor);
                        e.Row.Background = bg2;
                    }
                }
                // Runs last, so a started row's colour replaces any waiting colour.
                if (!string.IsNullOrEmpty(dr["StartBy"].ToString()))
                {
                    Color myRedColor = (Color)ColorConverter.ConvertFromString("#d2f8d2");
                    Brush bg2 = new SolidColorBrush(myRedColor);
                    e.Row.Background = bg2;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Writes each column's display position (DisplayIndex + 1) and current width back to
        /// BillDis_column, matched by the column's SortMemberPath. All-in-one mode updates each
        /// stage grid's non-footer rows. Single-stage mode updates the pending grid as non-footer
        /// rows and the completed grid as footer rows for GlobalDepartmentID. Example: a column
        /// dragged to the front is stored with BDC_Order 1. Any failure skips the "Saved..."
        /// message without notice.
        /// </summary>
        private void ImSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                int j = 0;
                if (Commonvariable.BlnAllinOnePC)
                {
                    foreach (KeyValuesObj kobj in ProcessList)
                    {
                        UrsDataGrid DwHeader = kobj.ObjValue;
                        foreach (DataGridColumn col in DwHeader.DGVData.Columns)
                        {
                            j = col.DisplayIndex + 1;
                            new DatabaseUtil().ExecuteStatement("Update BillDis_column Set BDC_Order='" + j + "',BDC_width='" + CommonUtil.ConvertToInt(col.Width.DisplayValue.ToString()) + "' where BDC_ColumnName='" + SqlText(col.SortMemberPath) + "' and BDC_ProcessId='" + SqlText(kobj.Value) + "' and BDC_IsFooter=0");
                        }
                    }
                }
                else
                {
                    foreach (DataGridColumn col in DGVPending.Columns)
                    {
                        j = col.DisplayIndex + 1;
                        new DatabaseUtil().ExecuteStatement("Update BillDis_column Set BDC_Order='" + j + "',BDC_width='" + CommonUtil.ConvertToInt(col.Width.DisplayValue.ToString()) + "' where BDC_ColumnName='" + SqlText(col.SortMemberPath) + "' and BDC_ProcessId='" + GlobalDepartmentID + "' and BDC_IsFooter=0");
                    }
                    foreach (DataGridColumn col in DGVCompleted.Columns)
                    {
                        j = col.DisplayIndex + 1;
                        new DatabaseUtil().ExecuteStatement("Update BillDis_column Set BDC_Order='" + j + "',BDC_width='" + CommonUtil.ConvertToInt(col.Width.DisplayValue.ToString()) + "' where BDC_ColumnName='" + SqlText(col.SortMemberPath) + "' and BDC_ProcessId='" + GlobalDepartmentID + "' and BDC_IsFooter=1");
                    }
                }
                AppMessages.DisplayAlertMessage("Saved...");
            }
            catch
            {

            }
        }

        private void txtDocNo_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// On Enter, strips asterisks at both ends and leading zeros, then opens the status dialog
        /// for that number; "*00123*" becomes "123". The box is then cleared for the next scan.
        /// </summary>
        private void txtBillstatus_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                e.Handled = true;
                ModalDialog.ShowHandlerDialog(txtDocNo.Text.TrimEnd('*').TrimStart('*').TrimStart('0'));
                e.Handled = true;
                txtDocNo.Text = "";
                txtDocNo.Focus();
            }
        }

        private void txtBillNo_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Handles a scanned or typed number on Enter. In all-in-one mode with the bill base, the
        /// number goes straight to DirectModalDialog with the company code and date, and the grids
        /// refresh on confirmation. Otherwise it is looked up in StkData by Billno, and the
        /// matching row starts or completes depending on StartBy. Delete clears the box.
        /// </summary>
        private void txtBillNo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bool blnfind = false;
            try
            {
                if (e.Key == Key.Enter || e.Key == Key.Return)
                {
                    if (string.IsNullOrEmpty(txtBillNo.Text))
                        return;
                    if (Commonvariable.BlnAllinOnePC && Commonvariable.GlobalProcessbaseOn == "B")
                    {
                        e.Handled = true;
                        timer.Stop();
                        DirectModalDialog.ScreenResetoption();
                        bool blnModity = DirectModalDialog.ShowHandlerDialog(txtBillNo.Text.TrimEnd('*').TrimStart('*').TrimStart('0'), GlobalCompanyCode, dtdate.Text);
                        if (blnModity)
                        {
                            RefreshData();
                            this.txtBillNo.Text = "";
                        }
                        this.txtBillNo.Text = "";
                        this.txtBillNo.SelectAll();
                        this.txtBillNo.Focus();
                        // Here the clock restarts whatever the dialog result was.
                        timer.Start();
                        return;
                    }
                    int Syno = 0;
                    // The number is trimmed the same way as in the status box ("*00123*" becomes
                    // "123") and its quotes are doubled for the filter. With several matches, the
                    // last one's index is kept.
                    foreach (DataRow Dr in StkData.Select("Billno='" + txtBillNo.Text.TrimEnd('*').TrimStart('*').TrimStart('0').Replace("'", "''") + "'"))
                    {
                        Syno = StkData.Rows.IndexOf(Dr);
                        blnfind = true;
                    }
                    try
                    {
                        if ((StkData.Rows.Count > 0) && blnfind != false)
                        {
                            DGVPending.Focus();
                            DataGridColumn dgc = DGVPending.ColumnFromDisplayIndex(0);
                            // Syno is a StkData row index used as a grid item index; the two line
                            // up while the pending view keeps table order.
                            DGVPending.CurrentCell = new DataGridCellInfo(DGVPending.Items[Syno], dgc);
                            DataGridRow row = (DataGridRow)DGVPending.ItemContainerGenerator.ContainerFromIndex(Syno); ;
                            object o = DGVPending.Items[Syno];
                            DataRowView drv = (DataRowView)DGVPending.Items[Syno];
                            if (!string.IsNullOrEmpty(drv["StartBy"].ToString()))
                            {
                                // A row that already has StartBy is completed; any other row is
                                // started.
                                CompleteProcess(drv);
                            }
                            else
                            {
                                StartProcess(drv);
                            }
                            // After the dialog, selects and scrolls to the handled row so it stays
                            // in view.
                            DGVPending.SelectionUnit = DataGridSelectionUnit.FullRow;
                            DGVPending.SelectedItem = o;
                            DGVPending.ScrollIntoView(o);
                            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                        else
                        {
                            // Shown when no row matched or the table is empty.
                            AppMessages.DisplayAlertMessage("Bill Number Not Found......");
                        }
                    }
                    catch { }
                    blnfind = false;
                    this.txtBillNo.Text = "";
                    this.txtBillNo.SelectAll();
                    this.txtBillNo.Focus();
                }
                else if (e.Key == Key.Delete)
                {
                    this.txtBillNo.Text = "";
                    this.txtBillNo.SelectAll();
                    this.txtBillNo.Focus();
                }
            }
            catch { }
        }

        private void Window_KeyDown_1(object sender, KeyEventArgs e)
        {

        }

        private void txtuserid_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Same trimming as the other scan boxes, then opens the user status dialog and clears the
        /// box.
        /// </summary>
        private void txtuserid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                e.Handled = true;
                DirectUserStatus.ShowHandlerDialog(txtuserid.Text.TrimEnd('*').TrimStart('*').TrimStart('0'));
                e.Handled = true;
                txtuserid.Text = "";
                txtuserid.Focus();
            }
        }

        private void ImSave_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }
    }
}
