/*
 * Drives a settings window for a bill-distribution process, with five tabs (system, process,
 * configuration, footer columns, main columns) that read from and write back to database tables
 * and a "Key:value" ini file in the install folder. The constructor loads every tab up front:
 * process grid, both column grids, the ini values, the system lists and the configuration row.
 * Each tab change sets _SettingType, and the shared Save button uses it to pick which tab's data
 * SaveProcess writes. In first-time mode (Opensetting 1 with no optional bill processes), the tabs
 * are unlocked in order: configuration, then process, then system, and saving the system tab
 * closes the window.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using GarreDor.Common;
using GarreDor.Utilities;


namespace DistributionProcess
{
    /// <summary>
    /// Interaction logic for FrmSetting.xaml
    /// </summary>
    public partial class FrmSetting : Window, INotifyPropertyChanged
    {
        #region... "Property"...
        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged(String info) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info)); }
        /// <summary>
        /// Company choices bound through DataContext = this; each KeyValues' IsTrue tick is read
        /// back in btnrtnsave_Click to build the comma-joined CompanyCode.
        /// </summary>
        public ObservableCollection<KeyValues> CompanyList { get; private set; }
        /// <summary>
        /// Processes for the "DisplayProcessID" ini entry; when none is ticked, "0" is written.
        /// </summary>
        public ObservableCollection<KeyValues> ProcessList { get; private set; }
        /// <summary>
        /// Godown choices, filled only when BDC_Godownwise is 1; a tick is required on save only
        /// while cbogodown is visible.
        /// </summary>
        public ObservableCollection<KeyValues> GodownList { get; private set; }
        #endregion
        #region ...Declaration..
        /// <summary>
        /// Names the tab whose data Save writes: "SystemSetting", "ProcessSetting",
        /// "Configuration", "FooterColumn" or "MainColumn". loadColumns also uses it to pick
        /// between the footer and main combo and grid.
        /// </summary>
        string _SettingType;
        /// <summary>
        /// Constructor argument; 1 turns on the tab-locking logic in Window_ContentRendered.
        /// </summary>
        int defaultsetting;
        /// <summary>
        /// True only during the first-time flow, where each save enables the next tab and moves to
        /// it.
        /// </summary>
        bool FirstTimeSetting;
        /// <summary>
        /// Department id read from the ini "Department" entry, used to preselect cbosysdepartment.
        /// </summary>
        int selectedprocess;
        /// <summary>
        /// Colour id read from the ini "scrColorCode" entry, used to preselect cbocolor.
        /// </summary>
        int selectedcolor;
        /// <summary>
        /// Set by btnrtnsave_Click only after the ini file and config update succeed; SaveProcess
        /// closes the window only when it is true.
        /// </summary>
        bool SystemSaved;
        #endregion
        /// <summary>
        /// The call order matters. ReadConfigini must run before SystemDetailloading, because it
        /// fills the saved company, godown, process, department and colour ids that
        /// SystemDetailloading uses to tick and preselect items. Footer columns load before main
        /// columns, so _SettingType is left at "MainColumn" unless Loadconfiguration finds a config
        /// row and sets it to "Configuration".
        /// </summary>
        public FrmSetting(int Opensetting = 0)
        {

            InitializeComponent();
            // The window is its own binding source, so the three lists and the Processbasedon,
            // Godownwise, AllinOne and AllowMultiBill properties can be bound from XAML.
            this.DataContext = this;
            CompanyList = new ObservableCollection<KeyValues>();
            ProcessList = new ObservableCollection<KeyValues>();
            GodownList = new ObservableCollection<KeyValues>();
            DirectModalDialog.SetParent(mainGrid);
            defaultsetting = Opensetting;
            ProcessSettingloading();
            ColumnSettingloading("FooterColumn");
            ColumnSettingloading("MainColumn");
            ReadConfigini();
            SystemDetailloading();
            Loadconfiguration();
        }
        string ScreenColor = "#0771C2";
        /// <summary>
        /// Stored with a leading and trailing comma (for example ",1,3,") so a Contains check on
        /// ",3," matches whole ids only and ",13," does not match.
        /// </summary>
        private string SaveCompanyid = "";
        /// <summary>
        /// Kept as read from the ini without wrapping commas; SystemDetailloading adds them when it
        /// matches.
        /// </summary>
        private string DisplayProcessId = "";
        private string TimeDelay = "";
        String _Processbasedon;
        /// <summary>
        /// Wrapped in commas like SaveCompanyid, for the same whole-id matching.
        /// </summary>
        string SaveGodownid = "";
        #region ...Property...
        /// <summary>
        /// "P" means packing-based; the setter treats any other value, including null, as
        /// bill-based and checks optBill. This keeps the radio buttons in step with the value
        /// loaded from BDC_BasedOn.
        /// </summary>
        public string Processbasedon
        {
            get { return _Processbasedon; }
            set
            {
                _Processbasedon = value;
                if (value == "P")
                {
                    optPacking.IsChecked = true;
                }
                else
                {
                    optBill.IsChecked = true;
                }
                NotifyPropertyChanged("Processbasedon");
            }
        }
        int _Godownwise;
        public int Godownwise
        {
            get { return _Godownwise; }
            set
            {
                _Godownwise = value;
                NotifyPropertyChanged("Godownwise");
            }
        }
        int _AllinOne;
        public int AllinOne
        {
            get { return _AllinOne; }
            set
            {
                _AllinOne = value;
                NotifyPropertyChanged("AllinOne");
            }
        }
        int _AllowMultiBill;
        public int AllowMultiBill
        {
            get { return _AllowMultiBill; }
            set
            {
                _AllowMultiBill = value;
                NotifyPropertyChanged("AllowMultiBill");
            }
        }
        #endregion
        #region ...Event...
        /// <summary>
        /// Reloads the process grid for the newly chosen base. The IsLoaded check skips the reload
        /// while the constructor or Loadconfiguration sets the radio before the window is shown.
        /// </summary>
        private void optBill_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                ProcessSettingloading();
            }

        }

        /// <summary>
        /// One handler serves both buttons and branches on the button's Name. Save does nothing
        /// while no tab type has been set.
        /// </summary>
        private void btnSetting_Click(object sender, RoutedEventArgs e)
        {
            Button btnSettings = sender as Button;
            switch (btnSettings.Name)
            {
                case "btnSaveSetting":
                    if (string.IsNullOrEmpty(_SettingType))
                    {
                        return;
                    }
                    SaveProcess();
                    break;
                case "btnCancelSetting":
                    this.Close();
                    break;
            }
        }
        /// <summary>
        /// Runs only for the process grid. The work is queued at Render priority so the row's cells
        /// have been generated before AlterRow looks for them.
        /// </summary>
        private void DGVProcess_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if (_SettingType == "ProcessSetting")
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() => AlterRow(e)));

            }

        }

        /// <summary>
        /// Locks the "Show" cell (column index 1) on rows whose IsEnabled value is "1". IsEnabled
        /// is the BDM_Ismandatory column, so a mandatory process cannot be hidden. A missing cell
        /// or row just leaves the row editable, and any exception is swallowed.
        /// </summary>
        private void AlterRow(DataGridRowEventArgs e)
        {
            try
            {

                var cell = DataGridGetCell.GetCell(DGVProcess, e.Row, 1);
                if (cell == null)
                {
                    return;
                }
                DataRow row = (e.Row.Item as DataRowView).Row;
                if (row == null)
                {
                    return;
                }
                if (row["IsEnabled"].ToString() == "1")
                {
                    cell.IsEnabled = false;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// In mode 1, it counts active, optional, bill-based processes. With a count of 0, only the
        /// Configuration tab is left enabled and the first-time flow starts. Otherwise the user
        /// goes straight to the System tab, and every other tab except Configuration is disabled.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            if (defaultsetting == 1)
            {
                int bill = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select count(0) from BillDistribution_Master where BDM_Active=1  and  BDM_BasedOn='B'  and BDM_Ismandatory=0", "0", false).ToString());

                if (bill == 0)
                {
                    BtnConfiguration.IsEnabled = true;
                    BtnProcess.IsEnabled = false;
                    BtnColumn.IsEnabled = false;
                    BtnFooter.IsEnabled = false;
                    BtnSysTem.IsEnabled = false;

                    TabSetting.SelectedItem = BtnConfiguration;
                    FirstTimeSetting = true;
                }
                else
                {
                    TabSetting.SelectedItem = BtnSysTem;
                    BtnProcess.IsEnabled = false;
                    BtnConfiguration.IsEnabled = false;
                    BtnColumn.IsEnabled = false;
                    BtnFooter.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Reloads the main column grid when the department changes, except while
        /// TabSetting_SelectionChanged has cleared cbochagned.
        /// </summary>
        private void cbodepartment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (cbochagned)
                {
                    loadColumns();
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Last tab handled. SelectionChanged is a routed event, so selection changes from combo
        /// boxes and grids inside the tabs also arrive here; comparing against TabName stops those
        /// from reloading the tab.
        /// </summary>
        TabItem TabName;
        /// <summary>
        /// Cleared while a tab switch is handled so department combo changes during the switch do
        /// not trigger loadColumns.
        /// </summary>
        bool cbochagned = true;
        /// <summary>
        /// Sets _SettingType for the new tab. The System, Process and Configuration tabs reload
        /// their data from the ini file or database. The footer and main column tabs keep what was
        /// loaded earlier.
        /// </summary>
        private void TabSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (TabSetting.SelectedItem != TabName)
                {
                    cbochagned = false;
                    if (TabSetting.SelectedItem == BtnSysTem)
                    {
                        _SettingType = "SystemSetting";
                        ReadConfigini();
                        TabName = BtnSysTem;
                    }
                    else if (TabSetting.SelectedItem == BtnProcess)
                    {
                        _SettingType = "ProcessSetting";
                        ProcessSettingloading();
                        TabName = BtnProcess;
                    }
                    else if (TabSetting.SelectedItem == BtnConfiguration)
                    {
                        _SettingType = "Configuration";
                        Loadconfiguration();
                        TabName = BtnConfiguration;
                    }
                    else if (TabSetting.SelectedItem == BtnFooter)
                    {
                        _SettingType = "FooterColumn";
                        TabName = BtnFooter;
                    }
                    else if (TabSetting.SelectedItem == BtnColumn)
                    {
                        _SettingType = "MainColumn";
                        TabName = BtnColumn;
                    }

                    // Marks the event handled so it does not bubble further.
                    e.Handled = true;
                    cbochagned = true;
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Returns early while a tab switch is in progress; otherwise it takes no action.
        /// </summary>
        private void cbosysdepartment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!cbochagned)
                {
                    return;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// For txtTransportName, any key other than Back, Delete, Enter or Return moves focus to
        /// the Save button. Those four keys are left to the text box.
        /// </summary>
        private void txt_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            string name = ((Control)sender).Name;
            if (e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Enter || e.Key == Key.Return)
            {
            }
            else
            {
                switch (name)
                {
                    case "txtTransportName":
                        btnSaveSetting.Focus();
                        break;

                }
            }
        }
        /// <summary>
        /// Enter or Return is consumed and moves focus to the Save button instead of adding a
        /// newline or being handled by the control.
        /// </summary>
        public void validate_KeyDown(object sender, KeyEventArgs e)
        {

            string name = ((Control)sender).Name;
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                e.Handled = true;
                btnSaveSetting.Focus();
            }
        }
        #endregion
        #region ...Method..
        /// <summary>
        /// Only the first row of BillDistribution_Config is read. With no rows, the properties and
        /// check boxes keep their current values and _SettingType is not changed.
        /// </summary>
        private void Loadconfiguration()
        {
            DataTable dt = new DatabaseUtil().ExecuteQuery("Select   * from BillDistribution_Config", false);
            if (dt != null && dt.Rows.Count > 0)
            {
                _SettingType = "Configuration";
                Processbasedon = dt.Rows[0]["BDC_BasedOn"].ToString();
                Godownwise = CommonUtil.ConvertToInt(dt.Rows[0]["BDC_Godownwise"].ToString());
                AllinOne = CommonUtil.ConvertToInt(dt.Rows[0]["BDC_AllinSys"].ToString());
                AllowMultiBill = CommonUtil.ConvertToInt(dt.Rows[0]["BDC_AllowMultiBill"].ToString());
                if (CommonUtil.ConvertToInt(dt.Rows[0]["BDC_SkipLocalPacking"].ToString()) == 1)
                {
                    ChkLocalarea.IsChecked = true;
                }
                else
                {
                    ChkLocalarea.IsChecked = false;
                }
                if (CommonUtil.ConvertToInt(dt.Rows[0]["BDC_AutoPrint"].ToString()) == 1)
                {
                    ChkAutoPrint.IsChecked = true;
                }
                else
                {
                    ChkAutoPrint.IsChecked = false;
                }
                // Only ever sets the shared all-in-one flag to true, never back to false.
                // ProcessSettingloading reads this flag to decide whether to add the
                // pending-detail, height and width columns.
                if (AllinOne == 1)
                {
                    Commonvariable.BlnAllinOnePC = true;
                }
                if (Processbasedon == "P")
                {
                    optPacking.IsChecked = true;
                }
                else
                {
                    optBill.IsChecked = true;
                }
            }

        }
        /// <summary>
        /// Fills the footer or main department combo with active bill-based processes in process
        /// order. It selects the first one, then loads that process's columns. _SettingType is set
        /// to the argument first because loadColumns uses it to pick the combo and grid.
        /// </summary>
        private void ColumnSettingloading(string ColumnSetting)
        {
            _SettingType = ColumnSetting;
            if (_SettingType == "FooterColumn")
            {
                DataTable dt1 = new DatabaseUtil().ExecuteQuery("Select   * from BillDistribution_Master where BDM_Active=1  and  BDM_BasedOn='B'   Order by BDM_ProcessOrder", false);

                cboFoodepartment.ItemsSource = dt1.DefaultView;
                cboFoodepartment.DisplayMemberPath = "BDM_Desc";
                cboFoodepartment.SelectedValuePath = "BDM_ID";
                cboFoodepartment.SelectedIndex = 0;

            }
            else
            {
                DataTable dt = new DatabaseUtil().ExecuteQuery("Select   * from BillDistribution_Master where BDM_Active=1  and  BDM_BasedOn='B'  Order by BDM_ProcessOrder", false);

                cbodepartment.ItemsSource = dt.DefaultView;
                cbodepartment.DisplayMemberPath = "BDM_Desc";
                cbodepartment.SelectedValuePath = "BDM_ID";
                cbodepartment.SelectedIndex = 0;
            }
            loadColumns();

        }
        /// <summary>
        /// Loads the column captions and their Show flags for the selected process into the footer
        /// grid (BDC_IsFooter=1) or the main grid (BDC_IsFooter=0). It returns without changes when
        /// no department is selected.
        /// </summary>
        private void loadColumns()
        {
            DataTable dt = new DataTable();
            if ((_SettingType == "FooterColumn" ? cboFoodepartment : cbodepartment).SelectedValue == null)
            {
                return;
            }
            DataGrid dgv;
            if (_SettingType == "FooterColumn")
            {
                dt = new DatabaseUtil().ExecuteQuery("Select  BDC_ColumnName,BDC_Show BlnShow from BillDis_column Where BDC_ProcessId='" + cboFoodepartment.SelectedValue.ToString() + "'   and  BDC_IsFooter=1 Order by BDC_Order", false);
                dgv = DGVFooColumns;
            }
            else
            {
                dt = new DatabaseUtil().ExecuteQuery("Select  BDC_ColumnName,BDC_Show BlnShow from BillDis_column Where BDC_ProcessId='" + cbodepartment.SelectedValue.ToString() + "'   and  BDC_IsFooter=0  Order by BDC_Order", false);
                dgv = DGVColumns;
            }
            if (dt != null && dt.Rows.Count >= 0)
            {
                // Columns are rebuilt on every load: a read-only caption column and an editable
                // "Show" check box. SaveProcess reads the edited BlnShow values back from the
                // bound view.
                dgv.AutoGenerateColumns = false;
                dgv.Columns.Clear();
                var txtstyleColumn = new DataGridTextColumn();
                txtstyleColumn.IsReadOnly = true;
                txtstyleColumn.Header = "Caption";
                txtstyleColumn.Binding = new System.Windows.Data.Binding("BDC_ColumnName");
                txtstyleColumn.Width = 200;
                dgv.Columns.Add(txtstyleColumn);

                var intColumn = new DataGridCheckBoxColumn();
                intColumn.Header = "Show";
                intColumn.Binding = new System.Windows.Data.Binding("BlnShow");
                intColumn.Width = 50;
                dgv.Columns.Add(intColumn);

                dgv.ItemsSource = dt.DefaultView;
            }
        }
        /// <summary>
        /// If neither radio button is checked, the base defaults to "P". All processes for that
        /// base are loaded, active or not, so any of them can be switched on with the Show box.
        /// </summary>
        private void ProcessSettingloading()
        {
            string processbase = "P";
            if (optBill.IsChecked == true)
            {
                processbase = "B";

            }
            else if (optPacking.IsChecked == true)
            {
                processbase = "P";
            }
            ProcessSetting.Visibility = Visibility.Visible;
            DataTable dt = new DatabaseUtil().ExecuteQuery("Select BDM_ID Code,BDM_Desc Value ,BDM_Active BlnShow,BDM_Ismandatory IsEnabled,BDM_BasedOn,BDM_Autopickup Autopickup,BDM_Processtype Processtype,BDM_EveryBilllogin EveryBilllogin,BDM_UserCount UserCount,BDM_ShowGrid,BDM_Height,BDM_Width from  BillDistribution_Master  where BDM_BasedOn='" + processbase + "' ", false);
            if (dt != null && dt.Rows.Count >= 0)
            {
                DGVProcess.AutoGenerateColumns = false;
                DGVProcess.Columns.Clear();
                var txtstyleColumn = new DataGridTextColumn();
                txtstyleColumn.IsReadOnly = true;
                txtstyleColumn.Header = "Caption";
                txtstyleColumn.Binding = new System.Windows.Data.Binding("Value");
                txtstyleColumn.Width = 120;
                DGVProcess.Columns.Add(txtstyleColumn);

                var intColumn = new DataGridCheckBoxColumn();
                intColumn.Header = "Show";
                intColumn.Binding = new System.Windows.Data.Binding("BlnShow");
                intColumn.Width = 50;
                DGVProcess.Columns.Add(intColumn);

                // These three check-box columns are hidden. Their values still come from the query
                // into the DataTable, and SaveProcess writes them back unchanged unless edited
                // elsewhere.
                intColumn = new DataGridCheckBoxColumn();
                intColumn.Header = "Auto Assign";
                intColumn.Binding = new System.Windows.Data.Binding("Autopickup");
                intColumn.Width = 50;
                intColumn.Visibility = Visibility.Hidden;
                DGVProcess.Columns.Add(intColumn);

                intColumn = new DataGridCheckBoxColumn();
                intColumn.Header = "Different Sys For Start and End";
                intColumn.Binding = new System.Windows.Data.Binding("Processtype");
                intColumn.Width = 150;
                intColumn.Visibility = Visibility.Hidden;
                DGVProcess.Columns.Add(intColumn);

                intColumn = new DataGridCheckBoxColumn();
                intColumn.Header = "Every Bill get userid";
                intColumn.Binding = new System.Windows.Data.Binding("EveryBilllogin");
                intColumn.Width = 150;
                intColumn.Visibility = Visibility.Hidden;
                DGVProcess.Columns.Add(intColumn);


                DataGridNumericColumn numColumn = new DataGridNumericColumn(); ;
                numColumn.IsReadOnly = false;
                numColumn.Header = "How May user Login";
                numColumn.Binding = new System.Windows.Data.Binding("UserCount");
                numColumn.Width = 150;
                DGVProcess.Columns.Add(numColumn);
                // When the all-in-one flag is set, three extra columns are added: pending-detail,
                // height and width.
                if (Commonvariable.BlnAllinOnePC)
                {
                    intColumn = new DataGridCheckBoxColumn();
                    intColumn.Header = "Show Pending Detail";
                    intColumn.Binding = new System.Windows.Data.Binding("BDM_ShowGrid");
                    intColumn.Width = 150;
                    DGVProcess.Columns.Add(intColumn);

                    numColumn = new DataGridNumericColumn(); ;
                    numColumn.IsReadOnly = false;
                    numColumn.Header = "Height";
                    numColumn.Binding = new System.Windows.Data.Binding("BDM_Height");
                    numColumn.Width = 80;
                    DGVProcess.Columns.Add(numColumn);

                    numColumn = new DataGridNumericColumn(); ;
                    numColumn.IsReadOnly = false;
                    numColumn.Header = "Width";
                    numColumn.Binding = new System.Windows.Data.Binding("BDM_Width");
                    numColumn.Width = 80;
                    DGVProcess.Columns.Add(numColumn);
                }

                DGVProcess.ItemsSource = dt.DefaultView;
                // The caption column stays in view while the wider columns scroll sideways.
                DGVProcess.FrozenColumnCount = 1;

            }
        }
        /// <summary>
        /// Writes the data for the current tab. Any exception is written to the error log and not
        /// shown to the user.
        /// </summary>
        private void SaveProcess()
        {
            try
            {
                if (_SettingType == "ProcessSetting")
                {
                    string processbase = "P";
                    if (optBill.IsChecked == true)
                    {
                        processbase = "B";
                    }

                    DataTable dt = ((DataView)DGVProcess.ItemsSource).ToTable();
                    // First deactivates every process of the other base, so only processes of the
                    // chosen base can stay active.
                    new DatabaseUtil().ExecuteStatement($"Update BillDistribution_Master set BDM_Active='0' Where BDM_BasedOn<>'{processbase}'");

                    // Checks every row before any per-row update. For example, a UserCount of 6 on
                    // any row shows the alert and returns, leaving every process row's settings
                    // unchanged.
                    foreach (DataRow dr in dt.Rows)
                    {
                        int count = CommonUtil.ConvertToInt(dr["UserCount"].ToString());
                        if (count > 5)
                        {
                            AppMessages.DisplayAlertMessage("Max User Count is  5");
                            return;
                        }

                    }
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Updates one master row per grid row, matched by its Code (BDM_ID), with
                        // the edited flags, sizes and user count converted to numbers.
                        new DatabaseUtil().ExecuteStatement($"Update BillDistribution_Master set " +
                           $" BDM_Height='{CommonUtil.ConvertToDecimal(dr["BDM_Height"].ToString())}',BDM_Width='{CommonUtil.ConvertToDecimal(dr["BDM_Width"].ToString())}'," +
                           $" BDM_ShowGrid='{CommonUtil.ConvertToInt(dr["BDM_ShowGrid"].ToString())}'," +
                            $" BDM_Active='{CommonUtil.ConvertToInt(dr["BlnShow"].ToString())}', BDM_EveryBilllogin='{CommonUtil.ConvertToInt(dr["EveryBilllogin"].ToString())}'," +
                            $"BDM_Processtype='{CommonUtil.ConvertToInt(dr["Processtype"].ToString())}' ,BDM_Autopickup='{CommonUtil.ConvertToInt(dr["Autopickup"].ToString())}' ," +
                            $"BDM_UserCount='{CommonUtil.ConvertToInt(dr["UserCount"].ToString())}'" +
                            $" Where BDM_ID={dr["Code"]}");
                    }
                    // In the first-time flow, a process save leads on to the System tab.
                    if (FirstTimeSetting)
                    {
                        BtnColumn.IsEnabled = false;
                        BtnFooter.IsEnabled = false;
                        BtnSysTem.IsEnabled = true;
                        TabSetting.SelectedItem = BtnSysTem;
                    }
                    AppMessages.DisplayAlertMessage("Saved...");

                    // Re-reads the ini file and rebuilds the System tab lists, because the set of
                    // active processes may have changed.
                    ReadConfigini();
                    SystemDetailloading();

                }
                else if (_SettingType == "FooterColumn")
                {
                    DataTable dt = ((DataView)DGVFooColumns.ItemsSource).ToTable();

                    foreach (DataRow dr in dt.Rows)
                    {
                        int Blncheck = CommonUtil.ConvertToInt(dr["BlnShow"].ToString());
                        // Matches each column by process id, caption and footer flag. Single
                        // quotes in the caption are doubled so the string literal stays intact.
                        new DatabaseUtil().ExecuteStatement($"Update BillDis_column set BDC_Show='{Blncheck.ToString()}' Where BDC_ProcessId='{cboFoodepartment.SelectedValue.ToString()}' and BDC_ColumnName='{dr["BDC_ColumnName"].ToString().Replace("'", "''")}' and  BDC_IsFooter=1");
                    }
                    AppMessages.DisplayAlertMessage("Saved...");

                }
                else if (_SettingType == "MainColumn")
                {

                    DataTable dt = ((DataView)DGVColumns.ItemsSource).ToTable();

                    foreach (DataRow dr in dt.Rows)
                    {
                        int Blncheck = CommonUtil.ConvertToInt(dr["BlnShow"].ToString());
                        new DatabaseUtil().ExecuteStatement($"Update BillDis_column set BDC_Show='{Blncheck.ToString()}' Where BDC_ProcessId='{cbodepartment.SelectedValue.ToString()}' and BDC_ColumnName='{dr["BDC_ColumnName"].ToString().Replace("'", "''")}' and  BDC_IsFooter=0");
                    }
                    AppMessages.DisplayAlertMessage("Saved...");

                }
                else if (_SettingType == "SystemSetting")
                {
                    // Reuses the System tab's save logic; the window closes only if that save
                    // passes validation and completes.
                    btnrtnsave_Click(null, null);
                    if (SystemSaved)
                    {
                        this.Close();
                    }
                }
                else if (_SettingType == "Configuration")
                {
                    // Takes the base from the radio buttons rather than trusting the stored
                    // property. Going through the setter also keeps the radio state in step.
                    if (optBill.IsChecked == true)
                    {
                        Processbasedon = "B";
                    }
                    else
                    {
                        Processbasedon = "P";
                    }
                    new DatabaseUtil().ExecuteStatement($"Update BillDistribution_Config set BDC_BasedOn='{Processbasedon}',BDC_Godownwise='{Godownwise}',BDC_AllinSys='{AllinOne}',BDC_AllowMultiBill='{AllowMultiBill}' ");
                    AppMessages.DisplayAlertMessage("Saved...");

                    if (AllinOne == 1)
                    {
                        Commonvariable.BlnAllinOnePC = true;
                    }
                    // In the first-time flow, a configuration save enables the Process tab and
                    // moves to it.
                    if (FirstTimeSetting)
                    {
                        BtnProcess.IsEnabled = true;
                        BtnColumn.IsEnabled = false;
                        BtnFooter.IsEnabled = false;
                        BtnSysTem.IsEnabled = false;
                        TabSetting.SelectedItem = BtnProcess;
                    }
                }

            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Checks the System tab inputs in order (interval, company, godown, department and colour)
        /// and stops at the first failure with a message. If all pass, it rewrites the ini file and
        /// updates three config columns. Example: an interval of "0" or "75" is rejected, while "5"
        /// passes.
        /// </summary>
        private void btnrtnsave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SystemSaved = false;
                if (CommonUtil.ConvertToInt(txtinterval.Text) < 1 || CommonUtil.ConvertToInt(txtinterval.Text) > 60)
                {
                    AppMessages.DisplayAlertMessage("Invalid Interval Minutes... \n(min Value 1 Man 60)");
                    return;
                }

                RegistryClass rcls = new RegistryClass();
                string filepath;
                filepath = rcls.Read("InstallPath");
                // The file sits in the install folder read from the registry. It is deleted and
                // written again below.
                filepath = System.IO.Path.Combine(filepath, "DORREZODistribution.ini");
                string CompanyCode = "";
                string GodownCode = "";
                string ProcessId = "";
                // Ids are collected with a trailing comma (for example "1,3,") that is trimmed
                // when written, giving "CompanyCode:1,3".
                foreach (KeyValues keys in CompanyList)
                {
                    if (keys.IsTrue)
                    {
                        CompanyCode = CompanyCode + keys.Id + ",";
                    }
                }
                if (string.IsNullOrEmpty(CompanyCode))
                {
                    AppMessages.DisplayAlertMessage("Please Select Company");
                    return;
                }
                foreach (KeyValues keys in ProcessList)
                {
                    if (keys.IsTrue)
                    {
                        ProcessId = ProcessId + keys.Id + ",";
                    }
                }
                if (string.IsNullOrEmpty(ProcessId))
                {
                    ProcessId = "0";
                }
                // A godown is required only when godown-wise mode made the godown combo visible.
                if (cbogodown.Visibility == Visibility.Visible)
                {
                    foreach (KeyValues keys in GodownList)
                    {
                        if (keys.IsTrue)
                        {
                            GodownCode = GodownCode + keys.Id + ",";
                        }
                    }
                    if (string.IsNullOrEmpty(GodownCode))
                    {
                        AppMessages.DisplayAlertMessage("Please Select Godown");
                        return;
                    }
                }

                // A department is not needed in all-in-one mode, which writes "Department:0"
                // instead; a colour is always needed.
                if ((AllinOne != 1 && cbosysdepartment.SelectedValue == null) || cbocolor.SelectedValue == null)
                {
                    AppMessages.DisplayAlertMessage("Please Select Department and Colour");
                    return;
                }
                // The old file is deleted so the new one contains only the entries written below.
                if (System.IO.File.Exists(filepath))
                {
                    System.IO.File.Delete(filepath);
                }
                System.IO.StreamWriter sw = System.IO.File.CreateText(filepath);
                using (sw)
                {
                    // Entries are "Key:value" pairs separated by "\n", which is the format
                    // ReadConfigini splits on ':' when it reads them back.
                    sw.Write("CompanyCode:" + CompanyCode.TrimEnd(','));
                    if (AllinOne == 1)
                    {
                        sw.Write("\nDepartment:0");

                    }
                    else
                    {
                        sw.Write("\nDepartment:" + cbosysdepartment.SelectedValue.ToString());
                    }
                    if (!string.IsNullOrEmpty(GodownCode))
                    {
                        sw.Write("\nGodown:" + GodownCode.TrimEnd(','));

                    }
                    else
                    {
                        sw.Write("\nGodown:0");

                    }
                    sw.Write("\nInterval:" + txtinterval.Text);
                    if (ChkCompleted.IsChecked == true)
                    {
                        sw.Write("\nShowCompleted:1");
                    }
                    else
                    {
                        sw.Write("\nShowCompleted:0");
                    }
                    // Row height and font size are written as fixed values. ReadConfigini does not
                    // read them back.
                    sw.Write("\nRowHeight:28");
                    sw.Write("\nFontSize:18");
                    sw.Write("\nTimeDelay:" + txttimedelay.Text);
                    sw.Write("\nscrColorCode:" + cbocolor.SelectedValue.ToString());
                    sw.Write("\nDisplayProcessID:" + ProcessId.ToString().TrimEnd(','));
                    string checklocal = ChkLocalarea.IsChecked == true ? "1" : "0";
                    string chkAutoprint = ChkAutoPrint.IsChecked == true ? "1" : "0";
                    // Lorry profile, skip-local-packing and auto-print go to the database config
                    // table, not the ini file.
                    new DatabaseUtil().ExecuteStatement($"Update BillDistribution_Config set BDC_LorryProfile='{cboLorryProfile.SelectedValue}',BDC_SkipLocalPacking={checklocal},BDC_AutoPrint={chkAutoprint}");
                }
                // Reached only after the file and database writes succeed; any exception leaves
                // SystemSaved false, so the System tab save does not close the window.
                SystemSaved = true;
                AppMessages.DisplayAlertMessage("Saved...");



            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
                AppMessages.DisplayAlertMessage(ex.Message);
            }
        }
        /// <summary>
        /// Rebuilds the System tab choices from the database. It ticks the companies, godowns and
        /// processes saved in the ini values (loaded earlier by ReadConfigini) and preselects the
        /// saved department, lorry profile and colour.
        /// </summary>
        private void SystemDetailloading()
        {
            GodownList.Clear();
            CompanyList.Clear();
            ProcessList.Clear();
            string strcmd = "Select cmp_name,cmp_id from company_master  where cmp_activemode=1  order by cmp_id";
            DataTable dt = new DatabaseUtil().ExecuteQuery(strcmd, false);
            int i = 0;
            int j = 0;
            foreach (DataRow dr in dt.Rows)
            {
                bool chk = false;
                // A company is ticked when its id is in the saved list. j keeps the index of the
                // last ticked company so the combo opens on it; it stays at 0 when none match.
                if (SaveCompanyid.Contains("," + dr["cmp_id"].ToString() + ","))
                {
                    chk = true;
                    j = i;

                }
                // When only one active company exists, it is ticked whether or not it was saved.
                if (dt.Rows.Count == 1)
                {
                    chk = true;
                }
                CompanyList.Add(new KeyValues(dr["cmp_name"].ToString(), dr["cmp_id"].ToString(), "", chk));

                i += 1;
            }
            cboCompanyName.SelectedIndex = j;
            // Godown-wise mode is read from the database here rather than from the Godownwise
            // property. The resulting visibility then decides whether btnrtnsave_Click requires a
            // godown.
            int gwn = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select BDC_Godownwise from BillDistribution_Config", "0", false).ToString());
            if (gwn == 1)
            {
                int k = 0;
                int l = 0;
                cbogodown.Visibility = Visibility.Visible;
                labgodwon.Visibility = Visibility.Visible;
                dt = new DatabaseUtil().ExecuteQuery($"SELECT [Godown_Code] Code,[Godown_Name] Name FROM Godown_Master", false);

                foreach (DataRow dr in dt.Rows)
                {
                    bool chk = false;
                    if (SaveGodownid.Contains("," + dr["Code"].ToString() + ","))
                    {
                        chk = true;
                        l = k;

                    }
                    GodownList.Add(new KeyValues(dr["Name"].ToString(), dr["Code"].ToString(), "", chk));

                    k += 1;
                }
                cbogodown.SelectedIndex = l;
            }
            else
            {
                cbogodown.Visibility = Visibility.Hidden;
                labgodwon.Visibility = Visibility.Hidden;
            }

            dt = new DatabaseUtil().ExecuteQuery("Select   * from BillDistribution_Master where BDM_Active=1  and  BDM_BasedOn='B' Order by BDM_ProcessOrder", false);
            cbosysdepartment.ItemsSource = dt.DefaultView;
            cbosysdepartment.DisplayMemberPath = "BDM_Desc";
            cbosysdepartment.SelectedValuePath = "BDM_ID";
            cbosysdepartment.SelectedValue = selectedprocess;
            if (AllinOne == 1)
            {
                cbosysdepartment.IsEnabled = false;
            }
            int m = 0;
            foreach (DataRow dr in dt.Rows)
            {
                bool chk = false;
                // The raw DisplayProcessId is wrapped in commas here so the match is on whole ids;
                // for example "2,5" becomes ",2,5," and matches ",5,".
                if (("," + DisplayProcessId + ",").Contains("," + dr["BDM_ID"].ToString() + ","))
                {
                    chk = true;
                    m = i;
                }
                // A single bill-based process is ticked on its own, as with companies.
                if (dt.Rows.Count == 1)
                {
                    chk = true;
                }
                ProcessList.Add(new KeyValues(dr["BDM_Desc"].ToString(), dr["BDM_ID"].ToString(), "", chk));
            }
            cbodisplayprocess.SelectedValue = m;
            txttimedelay.Text = this.TimeDelay;
            dt = new DatabaseUtil().ExecuteQuery("Select PPH_ProfileID,PPH_ProfileName from preprint_header where pph_profileFor='S' and PPH_Active=1", false);

            cboLorryProfile.ItemsSource = dt.DefaultView;
            cboLorryProfile.DisplayMemberPath = "PPH_ProfileName";
            cboLorryProfile.SelectedValuePath = "PPH_ProfileID";
            int n = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select BDC_LorryProfile from BillDistribution_Config", "0", false).ToString());
            // A stored lorry profile id of 0 or below is treated as none, and no profile is
            // preselected.
            if (n > 0)
            {
                cboLorryProfile.SelectedValue = n;
            }

            dt = new DatabaseUtil().ExecuteQuery("Select DBL_Name,DBL_ID from DashBoard_Color", false);
            cbocolor.ItemsSource = dt.DefaultView;
            cbocolor.DisplayMemberPath = "DBL_Name";
            cbocolor.SelectedValuePath = "DBL_ID";
            cbocolor.SelectedValue = selectedcolor;


        }
        /// <summary>
        /// Reads the install path from the registry and parses each "Key:value" line of the ini
        /// file. If the file is missing, the saved ids and controls keep their current values. Keys
        /// it does not list, such as RowHeight and FontSize, are skipped.
        /// </summary>
        private void ReadConfigini()
        {
            FileStream vFs;
            RegistryClass rcls = new RegistryClass();
            string filepath;
            filepath = rcls.Read("InstallPath");
            filepath = System.IO.Path.Combine(filepath, "DORREZODistribution.ini");
            if (System.IO.File.Exists(filepath))
            {
                vFs = new FileStream(filepath, FileMode.Open, FileAccess.Read);

                // Disposing the reader also closes the FileStream it wraps.
                using (System.IO.StreamReader file = new System.IO.StreamReader(vFs))
                {
                    string line;
                    while ((line = file.ReadLine()) != null)
                    {
                        // Only the text between the first and second ':' is used as the value.
                        string[] words = line.Split(':');
                        switch (words[0])
                        {

                            case "CompanyCode":
                                // Wrapped in commas for the whole-id Contains matching in
                                // SystemDetailloading.
                                SaveCompanyid = "," + words[1].ToString() + ",";
                                break;
                            case "Department":
                                selectedprocess = CommonUtil.ConvertToInt(words[1].ToString());
                                break;
                            case "Interval":
                                txtinterval.Text = words[1].ToString();
                                break;
                            case "Godown":
                                SaveGodownid = "," + words[1].ToString() + ",";
                                break;
                            case "scrColorCode":
                                selectedcolor = CommonUtil.ConvertToInt(words[1].ToString());
                                break;
                            case "DisplayProcessID":
                                DisplayProcessId = words[1].ToString();
                                break;
                            case "TimeDelay":
                                TimeDelay = words[1].ToString();
                                break;
                            case "ShowCompleted":
                                if (CommonUtil.ConvertToInt(words[1].ToString()) == 1)
                                {
                                    ChkCompleted.IsChecked = true;
                                }
                                else
                                {
                                    ChkCompleted.IsChecked = false;
                                }
                                break;

                        }
                    }

                }
            }
        }

        // Gets the Row from grid using the index
        public static DataGridRow GetRow(DataGrid grid, int index)
        {
            // With row virtualization, a row that is off screen may have no container yet.
            // Scrolling it into view creates one, then the lookup is retried, and the result can
            // still be null.
            var row = grid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
            if (row == null)
            {
                grid.ScrollIntoView(grid.Items[index]);
                row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        // Gets the child of the selected type for the visual object (passed as parameter)
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Create a child to hold our result, and initialize it to null
            T child = default(T);

            // Get the number of children of our visual object
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            // Loop through them
            for (int i = 0; i < numVisuals; i++)
            {
                // Get the child as a visual object
                var v = (Visual)VisualTreeHelper.GetChild(parent, i);

                // Try to cast it to the type we are looking for
                child = v as T;

                // IF we couldn't cast it
                if (child == null)
                {
                    // Try to get one of its children (RECURSION)
                    child = GetVisualChild<T>(v);
                }

                // If we found our child
                if (child != null)
                {
                    // Stop looking (break of of the loop).
                    break;
                }
            }

            // Return what we found
            return child;
        }


        /// <summary>
        /// Finds the cell presenter inside the row, then takes the cell container at the column
        /// index. If that cell is not generated yet, the row and column are scrolled into view and
        /// the lookup is tried once more. Returns null when the row or presenter is missing.
        /// </summary>
        public static DataGridCell GetCell(DataGrid host, DataGridRow row, int columnIndex)
        {
            if (row == null) return null;

            var presenter = GetVisualChild<DataGridCellsPresenter>(row);
            if (presenter == null) return null;

            var cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            if (cell == null)
            {
                host.ScrollIntoView(row, host.Columns[columnIndex]);
                cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            }
            return cell;
        }
        #endregion


    }
}
