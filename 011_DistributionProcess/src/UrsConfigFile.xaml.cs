/*
 * A settings overlay that behaves as a modal dialog: ShowHandlerDialog fills the company,
 * department and godown lists from the database and preloads them from DORREZODistribution.ini in
 * the registry's install path. It then disables the parent element and pumps the dispatcher until
 * Save, Cancel or Escape hides it. Saving checks the interval and selections, then rewrites the
 * ini as key:value lines. The returned bool tells the caller whether settings were saved.
 * SetParent has to be called before ShowHandlerDialog, because both showing and hiding dereference
 * the parent.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;
using GarreDor.Common;
using GarreDor.Utilities;
using System.Data;

namespace DistributionProcess
{
    public partial class UrsConfigFile : UserControl
    {
        /// <summary>
        /// _hideRequest ends the wait loop in ShowHandlerDialog, and _result is what that loop
        /// returns.
        /// </summary>
        private bool _hideRequest = false;
        private bool _result = false;
        /// <summary>
        /// Disabled while the overlay is shown and re-enabled on hide; a null parent makes
        /// ShowHandlerDialog throw.
        /// </summary>
        private UIElement _parent;

        string Mode;
        int IntTransid;
        bool LovOpened;

        public void SetParent(UIElement parent)
        {
            _parent = parent;
        }

        public UrsConfigFile()
        {
            InitializeComponent();
           // Starts hidden, and only ShowHandlerDialog makes it visible.
           this.Visibility = Visibility.Collapsed;
        }
        public static readonly DependencyProperty DTrowProperty =
                                   DependencyProperty.Register("DtRow", typeof(TransactionHeaderData), typeof(UrsConfigFile), new UIPropertyMetadata(null));

        public TransactionHeaderData DtRow
        {
            get { return (TransactionHeaderData)GetValue(DTrowProperty); }
            set { SetValue(DTrowProperty, value); }
        }


        /// <summary>
        /// Each line is split on ':' with the first part as key and the second as value, so
        /// "Interval:15" puts "15" in the interval box. Keys without a case, such as RowHeight and
        /// FontSize, are ignored. A missing file leaves the index-0 defaults chosen in
        /// ShowHandlerDialog.
        /// </summary>
        private void ReadConfigini()
         {
            RegistryClass reg = new RegistryClass();
             String InstallPath = reg.Read("InstallPath");
             InstallPath = System.IO.Path.Combine(InstallPath, "DORREZODistribution.ini");

             if (System.IO.File.Exists(InstallPath))
             {

                 FileStream fs = new FileStream(InstallPath, FileMode.Open, FileAccess.Read);

                 // Disposing the StreamReader also closes the FileStream it wraps.
                 using (StreamReader sr = new StreamReader(fs))
                 {
                     string line;

                     while ((line = sr.ReadLine()) != null)
                     {
                         string[] parts = line.Split(':');
                         switch (parts[0])
                         {
                             case "CompanyCode":
                                 this.cboCompanyName.SelectedValue = CommonUtil.ConvertToInt( parts[1].ToString());
                                 break;
                             case "Department":
                                 this.cbodepartment.SelectedValue = CommonUtil.ConvertToInt(parts[1].ToString());
                                 break;
                             case "Interval":
                                 this.txtinterval.Text = parts[1].ToString();
                                 break;
                             case "Godown":
                                 this.cbogodown.SelectedValue = CommonUtil.ConvertToInt(parts[1].ToString());
                                 break;
                             case "ShowCompleted":
                                 // Only the value 1 checks the box; "0" or any other value
                                 // unchecks it.
                                 int ShowComp = CommonUtil.ConvertToInt(parts[1].ToString());
                                 if (ShowComp == 1)
                                     ChkCompleted.IsChecked = true;
                                 else
                                     ChkCompleted.IsChecked = false;
                                 break;

                             default:
                                 break;
                         }
                     }
                 }
             }
         }
        /// <summary>
        /// Blocks the caller until the overlay is hidden, but keeps the UI responsive. Returns true
        /// only after a successful save.
        /// </summary>
        public bool ShowHandlerDialog()
        {
            this.Visibility = Visibility.Visible;

            DataTable dtCompany = new DatabaseUtil().ExecuteQuery("Select * from company_master  where cmp_activemode=1  order by cmp_id", false);
            this.cboCompanyName.ItemsSource = dtCompany.DefaultView;
            this.cboCompanyName.DisplayMemberPath = "cmp_name";
            this.cboCompanyName.SelectedValuePath = "cmp_id";
            this.cboCompanyName.SelectedIndex = 0;

           // The same DataTable variable is reused for departments. Because they are ordered by
           // process order, index 0 is the first process. Setting SelectedIndex here fires
           // cbodepartment_SelectionChanged, which enables the godown box.
           dtCompany = new DatabaseUtil().ExecuteQuery("Select   * from BillDistribution_Master where BDM_Active=1  Order by BDM_ProcessOrder", false);
           this.cbodepartment.ItemsSource = dtCompany.DefaultView;
           this.cbodepartment.DisplayMemberPath = "BDM_Desc";
           this.cbodepartment.SelectedValuePath = "BDM_ID";
           this.cbodepartment.SelectedIndex = 0;


        
              // Columns are aliased to Code and Name so they match the display and value paths set
              // below.
              dtCompany = new DatabaseUtil().ExecuteQuery("SELECT [Godown_Code] Code,[Godown_Name] Name FROM Godown_Master", false);
              if (dtCompany != null && dtCompany.Rows.Count >= 0)
              {
                  this.cbogodown.ItemsSource = dtCompany.DefaultView;
                  this.cbogodown.DisplayMemberPath = "Name";
                  this.cbogodown.SelectedValuePath = "Code";
                  this.cbogodown.SelectedIndex = 0;
              }

              // Runs after all three lists are bound, so saved values can replace the index-0
              // defaults. Before binding, a SelectedValue would match no item.
              ReadConfigini();
            _parent.IsEnabled = false;
            _hideRequest = false;

            while (!_hideRequest)
            {
                if (this.Dispatcher.HasShutdownStarted || this.Dispatcher.HasShutdownFinished)
                {
                     break;
                }

                // Invoking an empty delegate at Background priority lets the dispatcher first run
                // queued higher-priority work such as input and rendering, which makes this a
                // nested message pump. The 20 ms sleep keeps the loop from spinning.
                this.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
                Thread.Sleep(20);
            }

            return _result;
        }



        private void HideHandlerDialog()
        {
            // The wait loop in ShowHandlerDialog sees this on its next pass and returns _result.
            _hideRequest = true;
            this.Visibility = Visibility.Collapsed;
            _parent.IsEnabled = true;
        }


        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Cleared before hiding so the caller gets false.
            _result = false;
            HideHandlerDialog();
        }

        

        private void btnrtnsave_Click(object sender, RoutedEventArgs e)
        {
            try
            {


                // The interval must be between 1 and 60 minutes: "0" and "75" are refused, "15"
                // passes.
                if (CommonUtil.ConvertToInt( txtinterval.Text) < 1 || CommonUtil.ConvertToInt(txtinterval.Text) > 60)
                {
                    AppMessages.DisplayAlertMessage("Invalid Interval Minutes... \n(min Value 1 Man 60)");
                    return;
                }
                // A godown is required only when the department value is 1, matching the write
                // below, which stores 0 for other departments.
                if (cboCompanyName.SelectedValue == null || cbodepartment.SelectedValue == null || (CommonUtil.ConvertToInt(cbodepartment.SelectedValue.ToString()) == 1 && cbogodown.SelectedValue == null))
                {
                    AppMessages.DisplayAlertMessage("Please Select Company, Department and Godown");
                    return;
                }

                string fileName;
                RegistryClass reg = new RegistryClass();
                 fileName = reg.Read("InstallPath");

                fileName = System.IO.Path.Combine(fileName, "DORREZODistribution.ini");
                // The file is deleted and recreated, so every save rewrites the whole file and any
                // key not written below is dropped.
                if (System.IO.File.Exists(fileName))
                {
                    System.IO.File.Delete(fileName);
                }
                using (System.IO.StreamWriter outputFile =
              System.IO.File.CreateText(fileName))
                {
                    // A missing selection is refused above, before the file is deleted; any
                    // other error is reported by the catch, which leaves the dialog open.
                    outputFile.Write("CompanyCode:"+this.cboCompanyName.SelectedValue.ToString());
                    // Each later key starts with "\n", so the file ends without a trailing
                    // newline; ReadLine splits on these breaks.
                    outputFile.Write("\nDepartment:" + this.cbodepartment.SelectedValue.ToString());
                    
                    // cbodepartment_SelectionChanged enables the godown box by index 0, while this
                    // test uses department value 1. The two agree when the first department by
                    // process order has ID 1.
                    if (CommonUtil.ConvertToInt(this.cbodepartment.SelectedValue.ToString()) == 1)
                    {
                        outputFile.Write("\nGodown:" + this.cbogodown.SelectedValue.ToString());
                    }
                    else
                    {
                        outputFile.Write("\nGodown:" + "0");
                    }
                    outputFile.Write("\nInterval:" + this.txtinterval.Text);
                    if (ChkCompleted.IsChecked == true)
                    { outputFile.Write("\nShowCompleted:1"); }
                    else
                    {
                        outputFile.Write("\nShowCompleted:0");
                    }
                    
                    // These two keys are written with fixed values, and ReadConfigini has no case
                    // for them, so this dialog never reads them back.
                    outputFile.Write("\nRowHeight:28");
                    outputFile.Write("\nFontSize:18");
                   
                }

                

                // ShowHandlerDialog returns true only through this path.
                _result = true;
                HideHandlerDialog();

            }
            catch
            {


                // _result is left as it was and the overlay stays visible, so the user can correct
                // the input and save again or cancel.
                AppMessages.DisplayAlertMessage("Unable to save settings... \nCheck the selections and try again.");
            }
        }
        /// <summary>
        /// Enter moves focus to the Save button instead of saving, so a second Enter on the button
        /// performs the save.
        /// </summary>
        public void validate_KeyDown(object sender, KeyEventArgs e)
        {
            string ControlName = ((Control)sender).Name;
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                e.Handled = true;
                this.btnrtnsave.Focus();
            }

        }
        /// <summary>
        /// Handled in the tunnelling preview phase, so Escape acts as Cancel before any child
        /// control can consume it.
        /// </summary>
        private void root_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;

                    this._result = false;
                    HideHandlerDialog();
            }
        }
        private void txtlramount_KeyDown(object sender, KeyEventArgs e)
        {

        }
        private void dtpLRDate_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void txt_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }
        /// <summary>
        /// Only txtTransportName reacts: any key other than Back, Delete or Enter moves focus to
        /// the Save button.
        /// </summary>
        private void txt_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            string ControlName = ((Control)sender).Name;
            if (e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Enter && e.Key != Key.Return)
            {
                switch (ControlName)
                {
                    case "txtTransportName":
                        btnrtnsave.Focus();
                        break;
                }
            }
        }
        private void txtlrno_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        private void txtlrno_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// The first department enables the godown box and resets it to the first godown, while
        /// other departments disable the box. In ReadConfigini the Department line comes before
        /// Godown, so this reset happens first and the saved godown is restored afterwards. During
        /// ShowHandlerDialog this handler fires before the godown list is bound, and the empty
        /// catch absorbs any error from that call.
        /// </summary>
        private void cbodepartment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
               
                    if (cbodepartment.SelectedIndex == 0)
                    {
                        cbogodown.IsEnabled = true;
                        cbogodown.SelectedIndex = 0;
                    }
                    else
                    {
                        cbogodown.IsEnabled = false;
                    }
               
            }
            catch
            {

            }
        }
    }
}
