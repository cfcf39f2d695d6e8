/*
 * Lets an operator move the calleria database between the primary server and a registered standby
 * machine. When the form is shown, loadLicenseDetail decrypts the local registration record,
 * compares it with the CRM copy when the CRM server answers, shows the add-on counts and
 * registered systems, and sets the buttons. Take Database backs the database up into a local
 * folder and, outside view mode, locks it. Restore Database restores a chosen backup into a
 * scratch database, SBScalleria, and then hands its files over to replace calleria. The static
 * fields carry the license objects, the primary-server result and the lock state from the load
 * into the click handlers, so loadLicenseDetail must run before any of them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Calleria.Activation;
using Calleria.Tools.Common;
using Calleria.Tools.Config.UI;
using GarreDor.Common;

namespace Calleria.StandbyServer
{
    public partial class StandbyServer : Form
    {
        /// <summary>
        /// Set to true by the Register button after a successful CRM login, so later clicks in the
        /// same run skip the login. It goes back to false whenever the login id and the license
        /// customer id differ.
        /// </summary>
        private static bool crmLoginAccepted = false;
        /// <summary>
        /// oar is the license decrypted from the local registration_master row. crm_oar is the CRM
        /// copy when the CRM server answers with an empty string; otherwise it is the same object
        /// as oar.
        /// </summary>
        private static objActivationResponce oar = null;
        private static objActivationResponce crm_oar = null;
        /// <summary>
        /// Standby server list parsed from crm_oar.StandbyServerDetails during the load.
        /// </summary>
        private static lstStandbyServerDetails lssd = null;
        /// <summary>
        /// Set from the local license's CustomerId at the end of each load that gets past the
        /// add-on check.
        /// </summary>
        private static long crmCustomerID = 0;
        /// <summary>
        /// Backs dgv_RegisteredSystemDetail. The same instance is passed to StandbyServerRegister,
        /// and its rows are rebuilt on every load.
        /// </summary>
        private DataTable dt_StandbyServerIdentificationName = new DataTable();
        /// <summary>
        /// Set in the constructor to a folder under the install path. It is created on load, and
        /// every file in it is deleted before each new backup.
        /// </summary>
        private static string VSTSSDB_Backup_Folder = "";
        /// <summary>
        /// True after a general-mode backup, or when the fallback check finds this machine among
        /// the registered standby systems. False after a restore. but_Close_Click starts the main
        /// program only while it is false.
        /// </summary>
        private static bool isDatabaseLocked = false;

        /// <summary>
        /// Created for each restore and runs KillSPID.process every 1000 ms until
        /// KillSPID.stopKillSPID is set.
        /// </summary>
        private static System.Threading.Timer timer;
        /// <summary>
        /// Copied from the constructor argument. It is static, so the last constructed form sets
        /// the mode for every handler.
        /// </summary>
        private static bool _viewMode = false;
        /// <summary>
        /// Raw encrypted text from the first registration_master row, as read on the last load.
        /// </summary>
        private static string _rm_data;
        /// <summary>
        /// Result of CheckPrimaryServerSystemID for the license SecureId. If that call throws, the
        /// value from the previous load (initially false) stays. It decides whether Register is
        /// enabled, the view-mode button gating, and whether a view-mode restore is refused.
        /// </summary>
        private static bool _CheckPrimaryServerSystemID = false;

        /// <summary>
        /// Works on the install path's Bin folder, for the process check, the forced kill and the
        /// service stop and start.
        /// </summary>
        private PatchConfigINI _PatchConfigINI;

        #region Constructor Method

        /// <summary>
        /// The four grid columns are added once here. loadLicenseDetail only clears rows, so the
        /// column names here must match the names it looks up in the grid.
        /// </summary>
        public StandbyServer(bool viewMode)
        {
            InitializeComponent();
            _viewMode = viewMode;
            // ReadINI has to run first because installpath is read on the next two lines.
            GlobalVariables.ReadINI();
            _PatchConfigINI = new PatchConfigINI(GlobalVariables.installpath + "\\Bin");
            VSTSSDB_Backup_Folder = GlobalVariables.installpath + "\\VSTSSDB_Backup";
            dt_StandbyServerIdentificationName.Columns.Add("SystemIdentificationName", typeof(string));
            dt_StandbyServerIdentificationName.Columns.Add("SystemName", typeof(string));
            dt_StandbyServerIdentificationName.Columns.Add("SecureId", typeof(string));
            dt_StandbyServerIdentificationName.Columns.Add("StandbyServerViewMode", typeof(bool));
            // The title gets " [View Mode]" or "[General Mode]" from the flag.
            this.Text = "Standby Server Database Utility" + (_viewMode ? " [View Mode]" : "[General Mode]");
        }
        #endregion

        #region Methods

        #region "loadLicenseDetail"
        /// <summary>
        /// Resets the page, then fills it from the license. Every exception ends in one error
        /// message box, and the buttons stay disabled as set at the start.
        /// </summary>
        private void loadLicenseDetail()
        {
            try
            {
                // All three buttons start disabled. Only Register can be re-enabled here. Take and
                // Restore become usable only through the checkbox handler.
                but_RegisterStandbyServer.Enabled = false;
                but_TakeDB.Enabled = false;
                but_RestoreDB.Enabled = false;
                lbl_PresentSystemName.Text = "";
                lbl_PresentSystemIdentificationName.Text = "";
                dt_StandbyServerIdentificationName.Clear();
                if (!Directory.Exists(VSTSSDB_Backup_Folder))
                {
                    Directory.CreateDirectory(VSTSSDB_Backup_Folder);
                }

                string sql = "select rm_data from registration_master";
                // The code reads Rows[0], so an empty registration_master throws here, and the
                // outer catch shows the error. The last argument is the timeout given to the
                // helper.
                DataTable dt = SQLDT.dataTable(sql, GlobalVariables.SqlConnectionString, 500);
                _rm_data = dt.Rows[0]["rm_data"].ToString();
                string responce = "";
                int totalAddons = 0;

                // An empty rm_data skips everything below, leaving the page reset with no message.
                if (_rm_data.ToString().Length > 0)
                {
                    string linceseData = CryptoEngineForLicense.Decrypt(_rm_data.ToString());
                    oar = CRMDataContract.json_To_objActivationResponce(linceseData);

                    // An empty response is taken as the CRM server being reachable, and the CRM
                    // copy is fetched. Any other text falls back to the local license, so crm_oar
                    // and oar are the same object and the SecureId comparison below matches.
                    responce = CRMServerRequest.CRMServerResponce();
                    if (responce.Equals(""))
                    {
                        crm_oar = LicenseVerification.getObjLinceseData(oar.CustomerId, false);
                        // A CRM error is raised as an exception so the outer catch shows the CRM
                        // message.
                        if (crm_oar.Error)
                        {
                            throw new Exception(crm_oar.Message);
                        }
                    }
                    else
                    {
                        crm_oar = oar;
                    }

                    // When the CRM SecureId differs from the local one, nothing is filled in and
                    // no message is shown.
                    if (crm_oar.SecureId.Equals(oar.SecureId))
                    {
                        string Message = "";
                        int StandbyServerValue = LicenseVerification.LicenseCheckAddon(LicenseVerification.AddonProduct.Standby_Server, out Message);

                        string Message1 = "";
                        int StandbyServerClientValue = LicenseVerification.LicenseCheckAddon(LicenseVerification.AddonProduct.Standby_Server_Client, out Message1);

                        string Message2 = "";
                        int StandbyServerViewModeValue = LicenseVerification.LicenseCheckAddon(LicenseVerification.AddonProduct.Standby_Server_View_Mode, out Message2);

                        // The client add-on is not counted. For example, server 0, view mode 0 and
                        // client 3 give a total of 0 and the not-found message.
                        totalAddons = StandbyServerValue + StandbyServerViewModeValue;
                        if (totalAddons.Equals(0))
                        {
                            // With the checkbox disabled, Take and Restore can never be enabled
                            // for this load.
                            chb_IAgree.Enabled = false;
                            MessageBox.Show("License information not found for standby server. Contact Calleria Soft", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        else
                        {
                            // Every label is made visible first and then hidden per zero count, so
                            // a reload after a license change shows labels again.
                            tsl_StandbyServer.Visible = true;
                            tsl_StandbyServerClient.Visible = true;
                            tsl_StandbyServerClientCount.Visible = true;
                            tsl_StandbyServerViewMode.Visible = true;
                            tsl_StandbyServerViewModeCount.Visible = true;

                            if (StandbyServerValue.Equals(0))
                            {
                                tsl_StandbyServer.Visible = false;
                            }

                            if (StandbyServerClientValue.Equals(0))
                            {
                                tsl_StandbyServerClient.Visible = false;
                                tsl_StandbyServerClientCount.Visible = false;

                            }

                            if (StandbyServerViewModeValue.Equals(0))
                            {
                                tsl_StandbyServerViewMode.Visible = false;
                                tsl_StandbyServerViewModeCount.Visible = false;
                            }

                            // The count labels are always set, even while they are hidden.
                            tsl_StandbyServerClientCount.Text = StandbyServerClientValue.ToString();
                            tsl_StandbyServerViewModeCount.Text = StandbyServerViewModeValue.ToString();

                            // This machine's system id. It is compared with the license SecureId
                            // and with each registered system's SecureId.
                            string CurrentNewSystemId = NewVersionSystemID.get();
                            string standbyServer = crm_oar.StandbyServerDetails;
                            if (standbyServer != null)
                            {
                                lbl_PresentSystemName.Text = Environment.MachineName;
                                lssd = CRMDataContract.json_To_objStandbyServerDetails(standbyServer);
                                if (lssd.StandbyServerDetails != null)
                                {
                                    for (int i = 0; i < lssd.StandbyServerDetails.Count; i++)
                                    {
                                        if (lbl_PresentSystemName.Text.Equals("") && lbl_PresentSystemIdentificationName.Text.Equals("") && CurrentNewSystemId.Equals(lssd.StandbyServerDetails[i].SecureId))
                                        {
                                            lbl_PresentSystemIdentificationName.Text = lssd.StandbyServerDetails[i].SystemIdentificationName;
                                        }

                                        // Every registered entry becomes a grid row, whether or
                                        // not it matches this machine.
                                        DataRow dr = dt_StandbyServerIdentificationName.NewRow();
                                        dr["SystemIdentificationName"] = lssd.StandbyServerDetails[i].SystemIdentificationName;
                                        dr["SystemName"] = lssd.StandbyServerDetails[i].SystemName;
                                        dr["SecureId"] = lssd.StandbyServerDetails[i].SecureId;
                                        dr["StandbyServerViewMode"] = lssd.StandbyServerDetails[i].StandbyServerViewMode;
                                        dt_StandbyServerIdentificationName.Rows.Add(dr);
                                    }
                                }
                                LicenseVerification.CheckStandbyServerSystemIDMigrateNewSystemId();
                            }

                            // A machine whose id equals the license SecureId is shown as "Server",
                            // replacing any identification name set above.
                            if (CurrentNewSystemId.Equals(crm_oar.SecureId))
                            {
                                lbl_PresentSystemName.Text = Environment.MachineName;
                                lbl_PresentSystemIdentificationName.Text = "Server";
                            }

                            crmCustomerID = oar.CustomerId;

                            // The grid is unbound before Rows.Clear, because DataGridView does not
                            // allow clearing rows of a bound grid. Rebinding then regenerates the
                            // columns from the table, so the hide, size and header settings must
                            // be applied again after it.
                            dgv_RegisteredSystemDetail.DataSource = null;
                            dgv_RegisteredSystemDetail.Rows.Clear();
                            dgv_RegisteredSystemDetail.Columns.Clear();
                            dgv_RegisteredSystemDetail.ReadOnly = true;
                            dgv_RegisteredSystemDetail.DataSource = dt_StandbyServerIdentificationName;
                            dgv_RegisteredSystemDetail.Columns["SecureId"].Visible = false;
                            dgv_RegisteredSystemDetail.Columns["StandbyServerViewMode"].Visible = false;
                            dgv_RegisteredSystemDetail.Columns["SystemIdentificationName"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                            dgv_RegisteredSystemDetail.Columns["SystemName"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                            dgv_RegisteredSystemDetail.Columns["SystemIdentificationName"].HeaderText = "System Identification Name";
                            dgv_RegisteredSystemDetail.Columns["SystemName"].HeaderText = "System Name";
                            dgv_RegisteredSystemDetail.Columns["SystemIdentificationName"].HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
                            dgv_RegisteredSystemDetail.Columns["SystemName"].HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;


                            // The address mixes both objects. Street, address, area, city and
                            // state come from the local license; pincode, district, country and
                            // the other fields come from crm_oar.
                            StringBuilder sb = new StringBuilder();
                            sb.AppendLine("License Type : " + crm_oar.License);
                            sb.AppendLine("Vertical     : " + crm_oar.Vertical);
                            sb.AppendLine("Edition      : " + crm_oar.Edition);
                            sb.AppendLine("Company Name : " + crm_oar.CompanyName);
                            sb.AppendLine("Name         : " + crm_oar.OwnerName);
                            sb.AppendLine("Mobile       : " + crm_oar.Mobile);
                            sb.AppendLine("Phone        : " + crm_oar.Phone);
                            sb.AppendLine("Email        : " + crm_oar.Email);
                            sb.AppendLine("Address      : ");
                            sb.AppendLine(oar.Street);
                            sb.AppendLine(oar.Address);
                            sb.AppendLine(oar.Area + " - " + crm_oar.Pincode);
                            sb.AppendLine(oar.City + ", " + crm_oar.District);
                            sb.AppendLine(oar.State + ", " + crm_oar.Country);
                            txt_LicenseDetail.Text = sb.ToString();

                            bool chr = false;
                            try
                            {
                                // If the primary check throws, the fallback asks whether this
                                // machine is a registered standby. On a match, it finds the grid
                                // row whose SecureId is this machine's id, shows its
                                // identification name and marks the database as locked.
                                _CheckPrimaryServerSystemID = LicenseVerification.CheckPrimaryServerSystemID(crm_oar.SecureId);
                            }
                            catch
                            {
                                chr = false;
                                bool IsPrimaryServer = false;
                                string StandbyServerPrimaryServerName = "";
                                try
                                {
                                    chr = LicenseVerification.CheckStandbyServerSystemID(standbyServer, out IsPrimaryServer, out StandbyServerPrimaryServerName);
                                    if (chr)
                                    {
                                        lbl_PresentSystemName.Text = Environment.MachineName;
                                        for (int i = 0; i < dgv_RegisteredSystemDetail.Rows.Count; i++)
                                        {
                                            if (dgv_RegisteredSystemDetail.Rows[i].Cells["SecureId"].Value != null && CurrentNewSystemId.Equals(dgv_RegisteredSystemDetail.Rows[i].Cells["SecureId"].Value.ToString()))
                                            {
                                                lbl_PresentSystemIdentificationName.Text = dgv_RegisteredSystemDetail.Rows[i].Cells["SystemIdentificationName"].Value.ToString();
                                                isDatabaseLocked = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    // "Error" is not empty, so the label check at the start of
                                    // Take Database does not stop on it. The identity checks there
                                    // still apply.
                                    lbl_PresentSystemName.Text = Environment.MachineName;
                                    lbl_PresentSystemIdentificationName.Text = "Error";
                                }
                            }

                            // totalAddons is above zero on this path, so Register depends only on
                            // this machine not being the primary server.
                            if (totalAddons > 0 && !_CheckPrimaryServerSystemID)
                            {
                                but_RegisterStandbyServer.Enabled = true;
                            }

                            // Same gating as in chb_IAgree_CheckedChanged: in view mode the
                            // primary may only take and a standby may only restore. Keep the two
                            // in step.
                            if (_viewMode)
                            {
                                if (_CheckPrimaryServerSystemID)
                                {
                                    but_RestoreDB.Enabled = false;
                                }
                                if (!_CheckPrimaryServerSystemID)
                                {
                                    but_TakeDB.Enabled = false;
                                }
                                lbl_Caution.Text = "Standby server process your own risk." + System.Environment.NewLine + "Kindly attention, For view mode take backup manually from secondary server then manually backup restore to primary server software is not open from primary server. This is process violation software vendor not responsibility.";
                            }
                            else
                            {
                                lbl_Caution.Text = "Standby server process your own risk." + System.Environment.NewLine + "After backup taken. Do not use software from backup taken location. Data mismatch? software vendor not responsibility.";
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        #endregion

        #region "sc_StandbyServer_Resize"
        /// <summary>
        /// Pins the splitter and gives each of the four buttons a quarter of the width, using
        /// integer division. For example, a width of 711 gives 177 per button. Shown calls this
        /// before loading.
        /// </summary>
        private void sc_StandbyServer_Resize(object sender, EventArgs e)
        {
            try
            {
                SplitContainer sc = (SplitContainer)sender;
                sc.SplitterDistance = 430;
                int width_button = sc.Width / 4;
                but_TakeDB.Width = width_button;
                but_RegisterStandbyServer.Width = width_button;
                but_RestoreDB.Width = width_button;
                but_Close.Width = width_button;

                txt_LicenseDetail.Dock = DockStyle.Fill;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region "but_TakeDB_Click"
        /// <summary>
        /// Needs both present-system labels filled in by the load. The machine must then pass as
        /// primary or as a registered standby, no program window may stay open, and no client may
        /// be using the database. Only then is the backup written.
        /// </summary>
        private void but_TakeDB_Click(object sender, EventArgs e)
        {
            try
            {
                bool IsPrimaryServer = false;

                if (!lbl_PresentSystemName.Text.Equals("") && !lbl_PresentSystemIdentificationName.Text.Equals(""))
                {

                    try
                    {
                        // Exceptions from either identity check are swallowed, leaving false. The
                        // standby check's return value, not its out argument, decides the result.
                        IsPrimaryServer = LicenseVerification.CheckPrimaryServerSystemID(crm_oar.SecureId);
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!IsPrimaryServer)
                        {
                            bool IsPrimaryServer1 = false;
                            string StandbyServerPrimaryServerName = "";
                            IsPrimaryServer = LicenseVerification.CheckStandbyServerSystemID(crm_oar.StandbyServerDetails, out IsPrimaryServer1, out StandbyServerPrimaryServerName);
                        }
                    }
                    catch
                    {

                    }
                    if (!IsPrimaryServer)
                    {
                        MessageBox.Show("Invalid system id. Take database process unable to continue.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }

                    // A false result from CheckFileisClosed stops the backup without a further
                    // message here. Otherwise the process is then killed by name.
                    if (!_PatchConfigINI.CheckFileisClosed("Calleria.StandbyServer"))
                    {
                        return;
                    }
                    _PatchConfigINI.fourceKillProcess("Calleria.StandbyServer");

                    // Any row returned means a client system is using the database. The list is
                    // shown and the backup stops.
                    DataTable dt = SQLDB.accessedInClientSystem(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, GlobalVariables.SqlDatabaseName, "VSTDBMaintain-");
                    if (dt.Rows.Count > 0)
                    {
                        DBAccessClientList _DBAccessClientList = new DBAccessClientList(dt, "Calleria is running in client System. Please find above the system list. Need to close the Calleria Software. Retry the take backup.");
                        _DBAccessClientList.ShowDialog();
                        return;
                    }

                    int infoID = 0;
                    // The wait cursor is reset by the last line of the method. No return comes
                    // between the two, and exceptions are caught first.
                    Cursor = Cursors.WaitCursor;
                    // The name follows
                    // vstss_calleria~<machine>~<identification>~ddMMyyyy~HHmmss.bak. The restore
                    // dialog filter and the restore name check both look for the vstss_calleria
                    // prefix, so change all three together.
                    string fileName = "vstss_calleria~" + lbl_PresentSystemName.Text.Trim() + "~" + lbl_PresentSystemIdentificationName.Text.Trim() + "~" + DateTime.Now.Day.ToString("00") + DateTime.Now.Month.ToString("00") + DateTime.Now.Year.ToString("0000") + "~" + DateTime.Now.Hour.ToString("00") + DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00") + ".bak";
                    string fileNameFull = VSTSSDB_Backup_Folder + "\\" + fileName;
                    try
                    {
                        // The same-name file and then every file in the folder are deleted, with
                        // errors ignored. After a successful backup the folder holds only the new
                        // file.
                        if (File.Exists(fileNameFull))
                        {
                            File.Delete(fileNameFull);
                        }
                        try
                        {
                            DirectoryInfo di = new DirectoryInfo(VSTSSDB_Backup_Folder);
                            foreach (FileInfo file in di.GetFiles())
                            {
                                file.Delete();
                            }
                        }
                        catch
                        {

                        }
                        // The id of the progress window is kept so that both the success and the
                        // failure paths can close it.
                        infoID = DORREZOExtendedMessage.ShowWindow("Backup database process going on. Please wait.....");
                        // This always backs up the database named calleria. The MOVE names in the
                        // restore assume this database's logical files.
                        SQLDB.NormalTakeBackup(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName.Trim(), GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword,
                                            "calleria", VSTSSDB_Backup_Folder, fileName, false, "VSTDBMaintain-");

                        systemAPI.KillTaskFileProcessByID(infoID, false);
                        // Only general mode locks the database, recording a reason. In view mode
                        // the database stays usable after the backup.
                        if (!_viewMode)
                        {
                            isDatabaseLocked = true;
                            LicenseVerification.databaseLockUnlock(true, "Database lock due to standby server backup taken.");
                        }
                        MessageBox.Show("Database backup taken successfully completed.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        systemAPI.OpenFolder(VSTSSDB_Backup_Folder);

                        // Leaves through the close handler. With the lock set, it skips starting
                        // the main program.
                        but_Close_Click(but_Close, new EventArgs());
                    }
                    catch (Exception ex)
                    {
                        systemAPI.KillTaskFileProcessByID(infoID, false);
                        MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                }
                else
                {
                    MessageBox.Show("Identification Name is empty please register and try again.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = Cursors.Default;
        }
        #endregion

        #region "but_RegisterStandbyServer_Click"
        /// <summary>
        /// Asks for a CRM login at most once per successful run. It refuses when the logged-in user
        /// is not the license customer, then opens the register dialog and reloads the page so that
        /// a new registration shows in the grid.
        /// </summary>
        private void but_RegisterStandbyServer_Click(object sender, EventArgs e)
        {
            try
            {
                if (!crmLoginAccepted)
                {
                    crmLoginAccepted = LoginCRM.LoginScreen(LoginCRM.loginType.Register_Standby_Server, "1", true);
                    if (!crmLoginAccepted)
                    {
                        return;
                    }
                }

                if (!crm_oar.CustomerId.Equals(LoginCRM.loginUserId))
                {
                    crmLoginAccepted = false;
                    MessageBox.Show("Your login id and license customer id not matched.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                StandbyServerRegister _StandbyServerRegister = new StandbyServerRegister(_viewMode, crm_oar, dt_StandbyServerIdentificationName);
                _StandbyServerRegister.ShowDialog();
                loadLicenseDetail();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region "but_RestoreDB_Click"
        /// <summary>
        /// Runs the same identity, process and client checks as Take Database, but does not look at
        /// the present-system labels. A chosen backup is restored into SBScalleria, the result is
        /// checked, and its files then replace calleria's.
        /// </summary>
        private void but_RestoreDB_Click(object sender, EventArgs e)
        {
            try
            {
                bool IsPrimaryServer = false;

                try
                {
                    IsPrimaryServer = LicenseVerification.CheckPrimaryServerSystemID(crm_oar.SecureId);
                }
                catch
                {

                }
                try
                {
                    if (!IsPrimaryServer)
                    {
                        bool IsPrimaryServer1 = false;
                        string StandbyServerPrimaryServerName = "";
                        IsPrimaryServer = LicenseVerification.CheckStandbyServerSystemID(crm_oar.StandbyServerDetails, out IsPrimaryServer1, out StandbyServerPrimaryServerName);
                    }
                }
                catch
                {

                }
                if (!IsPrimaryServer)
                {
                    MessageBox.Show("Invalid system id. Take database process unable to continue.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                if (!_PatchConfigINI.CheckFileisClosed("Calleria.StandbyServer"))
                {
                    return;
                }
                _PatchConfigINI.fourceKillProcess("Calleria.StandbyServer");

                DataTable dt = SQLDB.accessedInClientSystem(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, GlobalVariables.SqlDatabaseName, "VSTDBMaintain-");
                if (dt.Rows.Count > 0)
                {
                    DBAccessClientList _DBAccessClientList = new DBAccessClientList(dt, "Calleria is running in client System. Please find above the system list. Need to close the Calleria Software. Retry the restore backup.");
                    _DBAccessClientList.ShowDialog();
                    return;
                }

                OpenFileDialog dlgOpen = new OpenFileDialog();
                dlgOpen.Title = "Standby Server SQL Database Backup";
                dlgOpen.Filter = "Standby Server Sollelia Backup|vstss_calleria*.bak";
                dlgOpen.DefaultExt = "bak";

                DialogResult result = new DialogResult();
                result = dlgOpen.ShowDialog();
                string databaseFile = "";
                if (result == DialogResult.OK)
                {
                    databaseFile = dlgOpen.FileName;
                }
                else
                {
                    return;
                }

                // The check lowercases the whole selected path and looks for the prefix with its ~
                // separator anywhere in it.
                if (!databaseFile.ToLower().Contains("vstss_calleria~"))
                {
                    MessageBox.Show("Invalid standby server database file name", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                if (!File.Exists(databaseFile))
                {
                    MessageBox.Show("Standby server database backup file not found.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                int infoID = 0;
                Cursor = Cursors.WaitCursor;
                try
                {
                    infoID = DORREZOExtendedMessage.ShowWindow("Backup database restore process going on. Please wait.....");
                    // The excluded workstation is the same name passed as the last
                    // GenerateSQLConnection argument below, wrapped in single quotes. It starts
                    // the per-second KillSPID.process right away, with a due time of 0.
                    KillSPID.excludeWorkstationID = "'" + Environment.MachineName + "_VSTSS'";
                    timer = new System.Threading.Timer(new TimerCallback(KillSPID.process), null, 0, 1000);
                    // The service is stopped, then the UI thread blocks for 50 seconds before any
                    // restore work starts.
                    _PatchConfigINI.StopStartServiceProcess(false);
                    Thread.Sleep(50000);

                    // SBScalleria gets its data and log files in a VSTSSDBRestore folder under the
                    // install path. The logical names calleria and calleria_log are used by the
                    // MOVE clauses.
                    string DataFilePath = GlobalVariables.installpath + "\\VSTSSDBRestore";
                    string SBSDatabaseName = "SBScalleria";
                    string mdfName = "calleria";
                    string ldfName = "calleria_log";
                    string DatabaseFileName = "calleria.mdf";
                    string LogFileName = "calleria_log.ldf";

                    if (!Directory.Exists(DataFilePath))
                    {
                        Directory.CreateDirectory(DataFilePath);
                    }

                    // The server is ServerName alone, or ServerName\Instance when an instance is
                    // set, e.g. SRV and SQLX give SRV\SQLX. It connects to master because the
                    // SBScalleria database is dropped and created from this connection.
                    SqlConnectionStringBuilder sqlcsb = SQLConnection.GenerateSQLConnection(GlobalVariables.ServerName + (GlobalVariables.SqlInstanceName.Trim().Length > 0 ? "\\" + GlobalVariables.SqlInstanceName : ""), "master", GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, 5000, Environment.MachineName + "_VSTSS");

                    string sql = "select name from sys.databases where name='" + SBSDatabaseName + "'";
                    DataView dv = SQLDV.DataView(sql, sqlcsb.ConnectionString, 5000);
                    // A leftover SBScalleria from an earlier run is dropped, so RESTORE starts
                    // with no database of that name.
                    if (dv.Count > 0)
                    {
                        SQLCMD.executeNonQuery("drop database " + SBSDatabaseName, sqlcsb.ConnectionString, 5000);
                    }

                    // The returned path, not the one picked in the dialog, is the one given to
                    // RESTORE.
                    databaseFile = SQLDB.createSQLBackupTempFolder(databaseFile, DataFilePath);

                    // Single quotes in paths are doubled for the T-SQL string literal. FILE = 1
                    // takes the first backup set in the file. Each MOVE relocates a logical file,
                    // so calleria and calleria_log must match the logical names inside the backup
                    // or RESTORE fails. STATS = 5 reports progress every 5 percent.
                    sql = @"RESTORE DATABASE [" + SBSDatabaseName + "] FROM  DISK = N'" +
                             databaseFile.Replace("'", "''") + "' WITH  FILE = 1, MOVE N'" + mdfName + "' TO N'" + DataFilePath.Replace("'", "''") + "\\" + DatabaseFileName +
                             "', MOVE N'" + ldfName + "' TO N'" + DataFilePath.Replace("'", "''") + "\\" + LogFileName + "',  NOUNLOAD,  STATS = 5";
                    SQLCMD.executeNonQuery(sql, sqlcsb.ConnectionString, 5000);

                    // Switches the same connection to the restored database to read its
                    // registration record. An empty table there makes the dv[0] lookup throw.
                    sqlcsb.InitialCatalog = SBSDatabaseName;

                    sql = "select rm_data from registration_master";
                    dv = SQLDV.DataView(sql, sqlcsb.ConnectionString, 5000);
                    string mainServerRmData = CryptoEngineForLicense.Decrypt(dv[0]["rm_data"].ToString());
                    objActivationResponce mainServeroar = CRMDataContract.json_To_objActivationResponce(mainServerRmData);

                    // The primary server in view mode refuses the restore and drops the scratch
                    // database through master. The finally block still stops KillSPID and closes
                    // the progress window.
                    if ((_CheckPrimaryServerSystemID) && (_viewMode))
                    {
                        MessageBox.Show("View mode backup database unable to restore from primary server.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        sqlcsb.InitialCatalog = "master";
                        sql = "drop database " + SBSDatabaseName;
                        SQLCMD.executeNonQuery(sql, sqlcsb.ConnectionString, 5000);
                        return;
                    }
                    // The restored .mdf and .ldf are handed to DatabasePhysicalFileReplace for the
                    // calleria database. The same "VSTDBMaintain-" value goes to the client checks
                    // and to the backup. MSSQL$VSTPL has the Windows service name form of a named
                    // SQL Server instance.
                    SQLDB.DatabasePhysicalFileReplace(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, "calleria", DataFilePath + "\\" + DatabaseFileName, DataFilePath + "\\" + LogFileName, "MSSQL$VSTPL", "VSTDBMaintain-");
                    // Stops the per-second job before the success message. The finally block sets
                    // it again on every path.
                    KillSPID.stopKillSPID = true;
                    systemAPI.KillTaskFileProcessByID(infoID, false);
                    MessageBox.Show("Database restore successfully completed.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // Cleared so that the close handler starts the main program again after a
                    // restore.
                    isDatabaseLocked = false;
                    but_Close_Click(but_Close, new EventArgs());

                }
                catch (Exception ex)
                {
                    systemAPI.KillTaskFileProcessByID(infoID, false);
                    MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    KillSPID.stopKillSPID = true;
                    systemAPI.KillTaskFileProcessByID(infoID, false);
                }

            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = Cursors.Default;
        }
        #endregion

        #region "but_Close_Click"
        /// <summary>
        /// Runs the configured post-execute entries, with the server entry only on a server. The
        /// main program is started only when the database is not locked and CalleriaSoft is not
        /// already running. It then shuts the application down. The local PatchConfigINI hides the
        /// field of the same name.
        /// </summary>
        private void but_Close_Click(object sender, EventArgs e)
        {
            PatchConfigINI _PatchConfigINI = new PatchConfigINI(GlobalVariables.installpath + "\\Bin");
            _PatchConfigINI.fileExecuteStartProcess("POST_EXECUTE_EXE", GlobalVariables.installpath);
            if (GlobalVariables.IsServer)
            {
                _PatchConfigINI.fileExecuteStartProcess("POST_EXECUTE_EXE_IN_SERVER", GlobalVariables.installpath);
            }
            if (!isDatabaseLocked)
            {
                Task task = new Task();
                if (!task.taskList("CalleriaSoft"))
                {
                    Process.Start(GlobalVariables.installpath + "\\Bin\\CalleriaSoft.exe");
                }
            }
            Close();
            Application.Exit();
            Application.ExitThread();
        }
        #endregion

        #region "tsmi_Lock_Click"
        /// <summary>
        /// When the CRM server answers with an empty string, it needs a CRM login whose user id
        /// matches the license customer. Otherwise a local login is enough. Only an accepted login
        /// locks the database, with an empty reason.
        /// </summary>
        private void tsmi_Lock_Click(object sender, EventArgs e)
        {
            try
            {
                bool accepted = false;
                string responce = CRMServerRequest.CRMServerResponce();
                if (responce.Equals(""))
                {
                    if (LoginCRM.LoginScreen(LoginCRM.loginType.Database_Lock, "1", true))
                    {
                        if (!crm_oar.CustomerId.Equals(LoginCRM.loginUserId))
                        {
                            crmLoginAccepted = false;
                            MessageBox.Show("Your login id and license customer id not matched.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        accepted = true;
                    }
                }
                else
                {
                    if (LoginCRM.LocalLoginScreen())
                    {
                        accepted = true;
                    }
                }

                if (accepted)
                {
                    try
                    {
                        LicenseVerification.databaseLockUnlock(true, "");
                        MessageBox.Show("Database locked.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Mirror of the lock handler. The same login rules apply, then the database is unlocked
        /// with an empty reason.
        /// </summary>
        private void tsmi_Unlock_Click(object sender, EventArgs e)
        {
            try
            {
                bool accepted = false;
                string responce = CRMServerRequest.CRMServerResponce();
                if (responce.Equals(""))
                {
                    if (LoginCRM.LoginScreen(LoginCRM.loginType.Database_Unlock, "1", true))
                    {
                        if (!crm_oar.CustomerId.Equals(LoginCRM.loginUserId))
                        {
                            crmLoginAccepted = false;
                            MessageBox.Show("Your login id and license customer id not matched.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        accepted = true;
                    }
                }
                else
                {
                    if (LoginCRM.LocalLoginScreen())
                    {
                        accepted = true;
                    }
                }

                if (accepted)
                {
                    try
                    {
                        LicenseVerification.databaseLockUnlock(false, "");
                        MessageBox.Show("Database unlocked.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region "StandbyServer_Resize"
        /// <summary>
        /// Snaps any resize back to 800 by 500, so the layout sizes above always hold.
        /// </summary>
        private void StandbyServer_Resize(object sender, EventArgs e)
        {
            this.Width = 800;
            this.Height = 500;
        }
        #endregion

        #region "but_DBLockUnlock_Click"
        /// <summary>
        /// Opens the lock menu at screen coordinates just past the form's right edge. For example,
        /// a form Top of 100, group Top of 159 and button Top of 18 give y = 100 + 159 + 18 + 35 =
        /// 312.
        /// </summary>
        private void but_DBLockUnlock_Click(object sender, EventArgs e)
        {
            cms_DBLockUnlock.Show(new Point(this.Left + this.Width, this.Top + gb_RegisteredStandbyServer.Top + but_DBLockUnlock.Top + 35));
        }
        #endregion

        #region "chb_IAgree_CheckedChanged"
        /// <summary>
        /// Checking the box enables both action buttons, and then the mode rules are applied on top
        /// of that.
        /// </summary>
        private void chb_IAgree_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chb = (CheckBox)sender;
            but_TakeDB.Enabled = chb.Checked;
            but_RestoreDB.Enabled = chb.Checked;
            if (_viewMode)
            {
                if (_CheckPrimaryServerSystemID)
                {
                    but_RestoreDB.Enabled = false;
                }
                if (!_CheckPrimaryServerSystemID)
                {
                    but_TakeDB.Enabled = false;
                }
            }
            else
            {
                // In general mode, Restore's state comes from the grid's row count, replacing the
                // value just set from the checkbox.
                if (dgv_RegisteredSystemDetail.Rows.Count.Equals(0))
                {
                    but_RestoreDB.Enabled = false;
                }
                else
                {
                    but_RestoreDB.Enabled = true;
                }
            }

        }
        #endregion


        #endregion

        #region "StandbyServer_Shown"
        /// <summary>
        /// Sizes the buttons first, then loads. The load runs after the window is visible, so its
        /// message boxes appear over the shown form.
        /// </summary>
        private void StandbyServer_Shown(object sender, EventArgs e)
        {
            sc_StandbyServer_Resize(sc_StandbyServer, new EventArgs());
            loadLicenseDetail();
        }
        #endregion

        #region "StandbyServer_FormClosing"
        private void StandbyServer_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close request that reaches this handler is cancelled, so the window does not
            // close from its title bar.
            e.Cancel = true;
            return;
        }
        #endregion

        #region "timer1_Tick"
        /// <summary>
        /// The designer enables this timer at 2000 ms. Each tick swaps the Caution caption between
        /// black and white.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (gb_Caution.ForeColor == Color.Black)
            {
                gb_Caution.ForeColor = Color.White;
            }
            else
            {
                gb_Caution.ForeColor = Color.Black;
            }
        }
        #endregion

    }
}
