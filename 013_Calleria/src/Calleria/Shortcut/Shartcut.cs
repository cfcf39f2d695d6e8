using System;
using System.Windows.Forms;
using Calleria.Activation;
using Calleria.Tools.Common;
using Calleria.Tools.Config.UI;
using ObsaRen;

namespace Calleria.Shortcut
{
    /// <summary>
    /// Resident launcher of the Shortcut program: one entry per tool window, as a button on this
    /// form and as an item of the tray icon's menu.
    /// </summary>
    public class Shartcut : Form
    {
        private FlowLayoutPanel flp_Entries = new FlowLayoutPanel();
        private NotifyIcon noi_Shortcut = new NotifyIcon();
        /// <summary>
        /// The dashboard stays alive behind its own tray icon once created (closing only hides it).
        /// </summary>
        private OnlineOrderDashboard oodd;

        public Shartcut()
        {
            // the settings of the install folder (Config.ini), read before any tool window opens
            GarreDor.Common.GlobalVariables.ReadINI();
            this.Text = "Calleria Shortcut";
            this.Width = 300;
            this.Height = 560;
            this.flp_Entries.Dock = DockStyle.Fill;
            this.flp_Entries.FlowDirection = FlowDirection.TopDown;
            this.Controls.Add(this.flp_Entries);
            this.noi_Shortcut.Text = this.Text;
            this.noi_Shortcut.Icon = this.Icon;
            this.noi_Shortcut.ContextMenuStrip = new ContextMenuStrip();
            this.noi_Shortcut.Visible = true;
            this.FormClosed += (s, e) => this.noi_Shortcut.Dispose();

            addEntry("Tools Configuration Setting", () => new ToolsConfigurationSetting().Show());
            addEntry("Google Input Language Tools Downloads", () => new GILTDownloads().Show());
            addEntry("mServer Installation", () =>
            {
                if (LoginCRM.LoginScreen(LoginCRM.loginType.Setup, "4", true))
                    new MServerSetting(LoginCRM.loginUserId, "", false).Show();
            });
            addEntry("HQ Outlet Datasync List", () => new HQOutletDatasyncList().Show());
            addEntry("HQ vs OS Data Compare Summary", () => new HQvsOSDataCompareSummary().Show());
            addEntry("Json Formatter", () => new JsonFormatterGUI().Show());
            addEntry("Multi Company Configuration", () => new MultiCompanyConfiguration().Show());
            addEntry("Who Access Me", () => new WhoAccessMe().Show());
            addEntry("Port Listener", () => new PortListener().Show());
            addEntry("Manual Backup", () => new TakeManualBackup().Show());
            addEntry("Hierarchical LOV", () => new SettingScreen(SettingScreen.screenSettingFor.HierarchalLOVSetting, true).Show());
            addEntry("Weighing Scale Setting", () => new SettingScreen(SettingScreen.screenSettingFor.WeighingScale, true).Show());
            addEntry("Online Order Dashboard", openOnlineOrderDashboard);
            addEntry("Database and System Information", () =>
            {
                // The window takes a null information object when the server cannot be reached.
                objServerInformation osi = null;
                try
                {
                    osi = ServerIISDataContract.json_To_objServerInformation(new ServerIISRequest().ServerInformationDetail());
                }
                catch (Exception ex)
                {
                    new Log().WriteServerIISErrorLog("ServerInformationDetail", ex);
                }
                new DatabaseAndSystemInformation(osi).Show();
            });
        }

        private void addEntry(string caption, Action open)
        {
            Button but = new Button() { Text = caption, Width = 260, Height = 30 };
            but.Click += (s, e) => openWindow(open);
            this.flp_Entries.Controls.Add(but);
            this.noi_Shortcut.ContextMenuStrip.Items.Add(caption, null, (s, e) => openWindow(open));
        }

        private void openWindow(Action open)
        {
            try
            {
                open();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Feeds the dashboard with the server's online-order setting and current counts. When the
        /// server cannot be reached, the setting stays empty and the counts null, which the
        /// dashboard itself reports as an error in getting data.
        /// </summary>
        private void openOnlineOrderDashboard()
        {
            ServerIISRequest sir = new ServerIISRequest();
            if (this.oodd == null)
            {
                this.oodd = new OnlineOrderDashboard();
                try
                {
                    this.oodd.objOOS = ServerIISDataContract.json_To_objOnlineOrderSetting(sir.OnlineOrderSetting());
                }
                catch (Exception ex)
                {
                    new Log().WriteServerIISErrorLog("OnlineOrderSetting", ex);
                }
                // Load builds the dashboard from the setting and hides it behind its own tray icon.
                this.oodd.Show();
            }
            objOnlineOrderDashboard oodb = null;
            objWebServerSettingDetail owssd = null;
            try
            {
                oodb = ServerIISDataContract.json_To_objOnlineOrderDashboard(sir.OnlineOrderDashboardData());
            }
            catch (Exception ex)
            {
                new Log().WriteServerIISErrorLog("OnlineOrderDashboardData", ex);
            }
            this.oodd.setobjOnlineOrderDashboard(ref oodb, ref owssd);
            this.oodd.Show();
        }
    }
}
