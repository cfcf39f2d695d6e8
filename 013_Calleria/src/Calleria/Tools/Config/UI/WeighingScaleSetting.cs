/*
 * Edits a weighing scale's serial-port settings in a grid backed by the "Setting" section of an
 * INI file, and runs a live read test. loadSetting builds one combo-box row per setting with a
 * default, overlays values found in the INI file, and records those file values in a read-only
 * ExistingSetting column. settingValidate compares grid values with ExistingSetting, and that
 * gates Save, Refresh and the test. During a test, WeighingScale is opened and a timer appends
 * each reading and the port log to two rich text boxes until the test is stopped. ButtonClick
 * dispatches the five buttons.
 */
using Calleria.Activation;
using Calleria.Tools.Common;
using GarreDor.Common;
using System;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace Calleria.Tools.Config.UI
{
    public class WeighingScaleSetting
    {
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread and may touch controls. Interval is
        /// never set, so it keeps the default of 100 ms.
        /// </summary>
        Timer timer_GetWSData = new Timer();
        /// <summary>
        /// Remembers a successful login for the life of this object, so later saves do not prompt
        /// again.
        /// </summary>
        bool crmlogin = false;
        
        private DataGridView _dgv_WeighingScaleSetting;
        private Button _but_Save;
        private Button _but_Refresh;
        private Button _but_WSStartTest;
        private Button _but_LoadWeight;
        private Button _but_ClearWeight;
        private TextBox _txt_Weight;
        private RichTextBox _rtb_WeighingScaleValue;
        private RichTextBox _rtb_getValueAll;
        /// <summary>
        /// When true, saveData requires a login before writing.
        /// </summary>
        private bool _ShowCRMLogin;
        /// <summary>
        /// Path from WeighingScale.getDeviceSettingINIFile. loadSetting reads this file and
        /// saveData writes it.
        /// </summary>
        string settingINIFileName = "";

        public WeighingScaleSetting(DataGridView dgv_WeighingScaleSetting,
                Button but_Save, Button but_Refresh, Button but_WSStartTest, 
                RichTextBox rtb_WeighingScaleValue, RichTextBox rtb_getValueAll, bool ShowCRMLogin,
                TextBox txt_Weight, Button but_LoadWeight, Button but_ClearWeight)
        {
            GlobalVariables.ReadINI();
            settingINIFileName = WeighingScale.getDeviceSettingINIFile;
            // Tick is subscribed once here. The test button only starts and stops the timer.
            timer_GetWSData.Tick += new EventHandler(timer_Tick);
            _dgv_WeighingScaleSetting=dgv_WeighingScaleSetting;
            _but_Save=but_Save;
            _but_Refresh=but_Refresh;
            _but_WSStartTest = but_WSStartTest;
            _rtb_WeighingScaleValue = rtb_WeighingScaleValue;
            _rtb_getValueAll = rtb_getValueAll;
            _ShowCRMLogin = ShowCRMLogin;
            _txt_Weight = txt_Weight;
            _but_LoadWeight = but_LoadWeight;
            _but_ClearWeight = but_ClearWeight;
            // Both boxes scroll to the end whenever their text changes.
            _rtb_WeighingScaleValue.TextChanged += new EventHandler(RichTextBox_TextChanged);
            _rtb_getValueAll.TextChanged += new EventHandler(RichTextBox_TextChanged);
            

            // Remove-then-add keeps a single Click subscription per button.
            _but_Save.Click -= new EventHandler(ButtonClick);
            _but_Save.Click +=new EventHandler(ButtonClick);
            _but_Refresh.Click -= new EventHandler(ButtonClick);
            _but_Refresh.Click += new EventHandler(ButtonClick);
            _but_WSStartTest.Click -= new EventHandler(ButtonClick);
            _but_WSStartTest.Click += new EventHandler(ButtonClick);
            _but_LoadWeight.Click -= new EventHandler(ButtonClick);
            _but_LoadWeight.Click += new EventHandler(ButtonClick);
            _but_ClearWeight.Click -= new EventHandler(ButtonClick);
            _but_ClearWeight.Click += new EventHandler(ButtonClick);
            loadSetting();
        }

        private void loadSetting()
        {
            // The grid is unbound and fully rebuilt on every load, so rows and columns are cleared
            // first.
            _dgv_WeighingScaleSetting.DataSource = null;
            _dgv_WeighingScaleSetting.Rows.Clear();
            _dgv_WeighingScaleSetting.Columns.Clear();

            // Value is the editable column. IniKeyName (hidden) holds each row's INI key, and
            // ExistingSetting shows what the file held.
            DataGridViewColumn dgvc = new DataGridViewColumn();
            dgvc.Name = "Value";
            dgvc.ValueType=typeof(string);
            dgvc.CellTemplate = new DataGridViewTextBoxCell();
            dgvc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _dgv_WeighingScaleSetting.Columns.Add(dgvc);

            dgvc = new DataGridViewColumn();
            dgvc.Name = "IniKeyName";
            dgvc.ValueType=typeof(string);
            dgvc.CellTemplate = new DataGridViewTextBoxCell();
            dgvc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgvc.Visible=false;
            dgvc.ReadOnly = true;
            _dgv_WeighingScaleSetting.Columns.Add(dgvc);

            dgvc = new DataGridViewColumn();
            dgvc.Name = "ExistingSetting";
            dgvc.ValueType = typeof(string);
            dgvc.CellTemplate = new DataGridViewTextBoxCell();
            dgvc.Width=100;
            dgvc.Visible = true;
            dgvc.ReadOnly = true;
            _dgv_WeighingScaleSetting.Columns.Add(dgvc);


            //Port Name
            int rowIndex = _dgv_WeighingScaleSetting.Rows.Add();
            // Lists the ports reported by the system. With none, the placeholder "COM0" is added,
            // which settingValidate refuses. This row gets no default value.
            DataGridViewComboBoxCell comboBoxCell = new DataGridViewComboBoxCell();
            string[] ports = SerialPort.GetPortNames();
            for (int i = 0; i < ports.Length; i++)
                comboBoxCell.Items.Add(ports[i]);
            if (comboBoxCell.Items.Count.Equals(0))
                comboBoxCell.Items.Add("COM0");

            _dgv_WeighingScaleSetting.Rows[rowIndex].HeaderCell.Value = "Port Name";
            // The text cell is replaced with a combo cell. The lookup "value" finds the "Value"
            // column because column-name lookup in DataGridView ignores case.
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["value"] = comboBoxCell;
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["IniKeyName"].Value = "PortName";

            //Baud Rate
            rowIndex = _dgv_WeighingScaleSetting.Rows.Add();
            comboBoxCell = new DataGridViewComboBoxCell();
            comboBoxCell.Items.Add("300");
            comboBoxCell.Items.Add("600");
            comboBoxCell.Items.Add("1200");
            comboBoxCell.Items.Add("2400");
            comboBoxCell.Items.Add("9600");
            comboBoxCell.Items.Add("14400");
            comboBoxCell.Items.Add("19200");
            comboBoxCell.Items.Add("38400");
            comboBoxCell.Items.Add("57600");
            comboBoxCell.Items.Add("115200");
            _dgv_WeighingScaleSetting.Rows[rowIndex].HeaderCell.Value = "Baud Rate";
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["value"] = comboBoxCell;
            // Index 4 selects "9600" as the default baud rate.
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["value"].Value = comboBoxCell.Items[4].ToString();
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["IniKeyName"].Value = "BaudRate";

            //Data Bits
            rowIndex = _dgv_WeighingScaleSetting.Rows.Add();
            comboBoxCell = new DataGridViewComboBoxCell();
            comboBoxCell.Items.Add("7");
            comboBoxCell.Items.Add("8");
            _dgv_WeighingScaleSetting.Rows[rowIndex].HeaderCell.Value = "Data Bits";
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["value"] = comboBoxCell;
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["value"].Value = comboBoxCell.Items[0].ToString();
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["IniKeyName"].Value = "DataBits";


            //Stop Bits
            rowIndex = _dgv_WeighingScaleSetting.Rows.Add();
            comboBoxCell = new DataGridViewComboBoxCell();
            // These strings are the member names of System.IO.Ports.StopBits, and the Parity and
            // Handshaking rows below likewise use Parity and Handshake names.
            comboBoxCell.Items.Add("One");
            comboBoxCell.Items.Add("OnePointFive");
            comboBoxCell.Items.Add("Two");
            _dgv_WeighingScaleSetting.Rows[rowIndex].HeaderCell.Value = "Stop Bits";
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["value"] = comboBoxCell;
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["value"].Value = comboBoxCell.Items[0].ToString();
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["IniKeyName"].Value = "StopBits";


            //Parity
            rowIndex = _dgv_WeighingScaleSetting.Rows.Add();
            comboBoxCell = new DataGridViewComboBoxCell();
            comboBoxCell.Items.Add("None");
            comboBoxCell.Items.Add("Even");
            comboBoxCell.Items.Add("Mark");
            comboBoxCell.Items.Add("Odd");
            comboBoxCell.Items.Add("Space");
            _dgv_WeighingScaleSetting.Rows[rowIndex].HeaderCell.Value = "Parity";
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["value"] = comboBoxCell;
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["value"].Value = comboBoxCell.Items[0].ToString();
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["IniKeyName"].Value = "Parity";


            //Hand Shaking
            rowIndex = _dgv_WeighingScaleSetting.Rows.Add();
            comboBoxCell = new DataGridViewComboBoxCell();
            comboBoxCell.Items.Add("None");
            comboBoxCell.Items.Add("XOnXOff");
            comboBoxCell.Items.Add("RequestToSend");
            comboBoxCell.Items.Add("RequestToSendXOnXOff");
            _dgv_WeighingScaleSetting.Rows[rowIndex].HeaderCell.Value = "Hand Shaking";
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["value"] = comboBoxCell;
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["value"].Value = comboBoxCell.Items[0].ToString();
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["IniKeyName"].Value = "HandShaking";

            //Weight Type
            rowIndex = _dgv_WeighingScaleSetting.Rows.Add();
            comboBoxCell = new DataGridViewComboBoxCell();
            comboBoxCell.Items.Add("KG");
            comboBoxCell.Items.Add("Grams");
            _dgv_WeighingScaleSetting.Rows[rowIndex].HeaderCell.Value = "Weight Type";
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["value"] = comboBoxCell;
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["value"].Value = comboBoxCell.Items[0].ToString();
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["IniKeyName"].Value = "WeightType";

            //Maximum Weight Allowed
            rowIndex = _dgv_WeighingScaleSetting.Rows.Add();
            comboBoxCell = new DataGridViewComboBoxCell();
            // Adds 5 to 100 in steps of 5, which is 20 items, and defaults to 5.
            for (int i = 5; i < 101; i+=5)
                comboBoxCell.Items.Add(i.ToString());
            _dgv_WeighingScaleSetting.Rows[rowIndex].HeaderCell.Value = "Maximum Weight Allowed";
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["value"] = comboBoxCell;
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["value"].Value = comboBoxCell.Items[0].ToString();
            _dgv_WeighingScaleSetting.Rows[rowIndex].Cells["IniKeyName"].Value = "MaximumWeight";

            //Read Ini File
            if(System.IO.File.Exists(settingINIFileName))
            {
                IniFile wsini = new IniFile(settingINIFileName);
                string _inivalue="";
                DataGridViewComboBoxCell dgv_cell;
                foreach (DataGridViewRow dgvr in _dgv_WeighingScaleSetting.Rows)
                {
                    _inivalue = "";
                    // A file value the combo cannot show, such as a port that is no longer
                    // present, leaves the default in place. ExistingSetting still shows the file
                    // value, so the row mismatches.
                    _inivalue=wsini.Read(dgvr.Cells["IniKeyName"].Value.ToString(), "Setting");
                    // The cast holds because every row's Value cell was replaced with a combo cell
                    // above.
                    dgv_cell = (DataGridViewComboBoxCell)dgvr.Cells["value"];
                    if(dgv_cell.Items.Contains(_inivalue)) 
                        dgvr.Cells["value"].Value = _inivalue;
                    dgvr.Cells["ExistingSetting"].Value = _inivalue;
                }
            }



            

        }

        /// <summary>
        /// With isRefresh false, rows are checked in order for a missing, empty or "COM0" value,
        /// stopping at the first. After that, checkForSave requires every row to equal
        /// ExistingSetting. With isRefresh true, only rows that have a value are compared. Save
        /// uses (false, false), the test uses (true, false) and Refresh uses (true, true).
        /// </summary>
        private bool settingValidate(bool checkForSave, bool isRefresh)
        {
            bool valid = true;
            if (!isRefresh)
            {
                string message = "";
                foreach (DataGridViewRow dgvr in _dgv_WeighingScaleSetting.Rows)
                {
                    if(dgvr.Cells["value"].Value==null)
                        valid = false;
                    else if (dgvr.Cells["value"].Value.ToString().Equals(""))
                        valid = false;
                    else if (dgvr.Cells["value"].Value.ToString().Equals("COM0"))
                    {
                        message = " COM0 is dummy port. It will not supported.";
                        valid = false;
                    }
                    // valid is never reset, so the break ends the loop at the first bad row with
                    // one message.
                    if (!valid)
                    {
                        if (message.Equals(""))
                            MessageBox.Show("Please select the "+dgvr.HeaderCell.Value.ToString(), "Sollelia Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        else
                            MessageBox.Show(dgvr.HeaderCell.Value.ToString() + message, "Sollelia Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    }
                }
            }
            

            if (valid)
            {
                string tempValue;
                if (isRefresh)
                {
                    
                    foreach (DataGridViewRow dgvr in _dgv_WeighingScaleSetting.Rows)
                    {
                        if (dgvr.Cells["value"].Value != null)
                        {
                            tempValue = "";
                            if (dgvr.Cells["ExistingSetting"].Value != null)
                            { tempValue = dgvr.Cells["ExistingSetting"].Value.ToString(); }

                            // Example: the file holds "9600" and the grid shows "19200", so
                            // Refresh is refused.
                            if (!dgvr.Cells["value"].Value.ToString().Equals(tempValue))
                            {
                                valid = false;
                                MessageBox.Show("Save and try again.", "Sollelia Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                break;
                            }
                        }
                    }
                }
                else if (checkForSave)
                {
                    foreach (DataGridViewRow dgvr in _dgv_WeighingScaleSetting.Rows)
                    {
                        tempValue = "";
                        if (dgvr.Cells["ExistingSetting"].Value != null)
                        { tempValue = dgvr.Cells["ExistingSetting"].Value.ToString(); }

                        // Value is non-null here, because the presence check has already passed
                        // for every row.
                        if (!dgvr.Cells["value"].Value.ToString().Equals(tempValue))
                        {
                            valid = false;
                            MessageBox.Show("Save and try again.", "Sollelia Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            break;
                        }
                    }
                }
            }

            return valid;
        }

        private void saveData()
        {
            try
            {
                // Save checks only that every row has a usable value. Matching the file is not
                // required, since writing it is the point.
                if (!settingValidate(false, false))
                    return;

                if (_ShowCRMLogin)
                {
                    if (!crmlogin)
                    {
                        // A failed or cancelled login returns before anything is written.
                        crmlogin = LoginCRM.LoginScreen(LoginCRM.loginType.Shortcut_Config, "4", true);
                        if (!crmlogin)
                            return;
                    }
                }

                IniFile wsini = new IniFile(settingINIFileName);
                // Writes every row as key=value into the "Setting" section.
                foreach (DataGridViewRow dgvr in _dgv_WeighingScaleSetting.Rows)
                    wsini.Write(dgvr.Cells["IniKeyName"].Value.ToString(), dgvr.Cells["value"].Value.ToString(), "Setting");
                MessageBox.Show("Setting saved", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Reloading makes ExistingSetting equal to what was just written, which lets the
                // test and Refresh pass.
                loadSetting();
            }
            
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void ButtonClick(object sender, EventArgs e)
        {
            // Save, Refresh and the test button are matched by Name, and the weight buttons by
            // reference.
            Button btn = (Button)sender;
            try
            { 
                if (btn.Name.Equals("but_Save"))
                    saveData();
                else if (btn == _but_LoadWeight)
                {
                    // Copies the scale's current reading into the weight box.
                    _txt_Weight.Text = WeighingScale.getValue.ToString();
                }
                else if (btn == _but_ClearWeight)
                {
                    _txt_Weight.Text = "";
                }
                else if (btn.Name.Equals("but_Refresh"))
                {
                    // Refresh is refused while the grid differs from the file, so unsaved edits
                    // are not silently discarded.
                    if (!settingValidate(true, true))
                        return;
                    loadSetting();
                }
                else if (btn.Name.Equals("but_WSStartTest"))
                {
                    // The test starts only when every row has a valid value equal to the stored
                    // one.
                    if (!settingValidate(true, false))
                        return;
                    // The test state is kept in the button text, mnemonic ampersand included. Any
                    // other text makes the click do nothing.
                    if (btn.Text.Equals("&Start Test"))
                    {
                        btn.Text = "&Stop Test";
                        _rtb_WeighingScaleValue.Clear();
                        _rtb_getValueAll.Clear();
                        _but_ClearWeight.Enabled = true;
                        _but_LoadWeight.Enabled = true;
                        
                        try
                        {
                            // If Open throws, the timer is not started and the button text goes
                            // back.
                            WeighingScale.Open();
                            timer_GetWSData.Start();
                        }
                        catch (Exception ex)
                        {
                            btn.Text = "&Start Test"; 
                            MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                    else if (btn.Text.Equals("&Stop Test"))
                    {
                        btn.Text = "&Start Test";
                        _but_ClearWeight.Enabled = false;
                        _but_LoadWeight.Enabled = false;
                        // The timer stops before Close, so no tick reads from a closed scale.
                        timer_GetWSData.Stop();
                        WeighingScale.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from any branch are written into the two boxes instead of a dialog: a
                // fixed marker line and the button name with the message.
                _rtb_WeighingScaleValue.AppendText("-0919.8877");
                _rtb_WeighingScaleValue.AppendText(Environment.NewLine);
                _rtb_getValueAll.Text = "ButtonClick Object Name " + btn.Name + Environment.NewLine + " Exception " + ex.Message;
                _rtb_getValueAll.SelectionStart = _rtb_getValueAll.Text.Length;
                _rtb_getValueAll.ScrollToCaret();
            }
        }

        private void RichTextBox_TextChanged(object sender, EventArgs e)
        {
            RichTextBox rtb = (RichTextBox)sender;
            // Moving the caret to the end and scrolling keeps the newest text in view.
            rtb.SelectionStart = rtb.Text.Length;
            rtb.ScrollToCaret();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Each tick appends one reading line and replaces the log box with the full port
            // response log.
            _rtb_WeighingScaleValue.AppendText(WeighingScale.getValue.ToString());
            _rtb_WeighingScaleValue.AppendText(Environment.NewLine);
            _rtb_WeighingScaleValue.SelectionStart = _rtb_WeighingScaleValue.Text.Length;
            _rtb_WeighingScaleValue.ScrollToCaret();
            _rtb_getValueAll.Text = WeighingScale.getPortResponceDataLog;
            _rtb_getValueAll.SelectionStart = _rtb_getValueAll.Text.Length;
            _rtb_getValueAll.ScrollToCaret();
        }
    }
}
