using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Calleria.Activation;
using Newtonsoft.Json;

namespace Calleria.StandbyServer
{
    /// <summary>
    /// Registers this system as a standby server of the licence with the CRM licence server (RegStandbyServer):
    /// the systems already registered are listed; the name given identifies this one. The licence the CRM server
    /// sends back is kept in registration_master.
    /// </summary>
    public class StandbyServerRegister : Form
    {
        private bool _viewMode;
        private objActivationResponce _oar;
        private TextBox txt_SystemIdentificationName = new TextBox();

        public StandbyServerRegister(bool viewMode, objActivationResponce oar, DataTable dtStandbyServerIdentificationName)
        {
            _viewMode = viewMode;
            _oar = oar;
            this.Text = "Register Standby Server" + (_viewMode ? " [View Mode]" : "");
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ClientSize = new Size(500, 300);
            DataGridView dgv_Registered = new DataGridView()
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                DataSource = dtStandbyServerIdentificationName
            };
            Label lbl_Name = new Label() { Text = "System identification name of " + Environment.MachineName, Dock = DockStyle.Bottom, Height = 20 };
            txt_SystemIdentificationName.Dock = DockStyle.Bottom;
            Button but_Register = new Button() { Text = "Register", Dock = DockStyle.Bottom };
            but_Register.Click += new EventHandler(but_Register_Click);
            this.Controls.Add(dgv_Registered);
            this.Controls.Add(lbl_Name);
            this.Controls.Add(txt_SystemIdentificationName);
            this.Controls.Add(but_Register);
        }

        void but_Register_Click(object sender, EventArgs e)
        {
            try
            {
                if (txt_SystemIdentificationName.Text.Trim().Equals(""))
                {
                    MessageBox.Show("Please enter the system identification name.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                objStandbyServerDetails ossd = new objStandbyServerDetails()
                {
                    CustomerId = _oar.CustomerId,
                    SecureId = NewVersionSystemID.get(),
                    SystemName = Environment.MachineName,
                    SystemIdentificationName = txt_SystemIdentificationName.Text.Trim(),
                    StandbyServerViewMode = _viewMode
                };
                string jsonText = CRMServerRequest.RegStandbyServer(JsonConvert.SerializeObject(ossd));
                if (jsonText.Equals(""))
                {
                    return;
                }
                objActivationResponce oar = CRMDataContract.json_To_objActivationResponce(jsonText);
                if (oar.Error)
                {
                    MessageBox.Show(oar.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                licenseKeyFile.saveLicenseKeyData(jsonText, false, true, false, "");
                MessageBox.Show("Standby server registered.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
