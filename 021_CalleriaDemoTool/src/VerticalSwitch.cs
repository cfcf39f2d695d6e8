/*
 * Runs a Windows Forms tool on a server machine that lists the setup database and the vertical
 * databases on the local SQL Server instance, lets the user choose which one the application's
 * config points at, and restores a backup as a new vertical database. When the form is shown, it
 * reads and checks the primary licence, then fills the grid, and the restore button and grid stay
 * disabled unless both steps succeed. A restore goes through a fixed staging database, which is
 * validated, cleaned up with the primary licence and then renamed to the vertical prefix plus the
 * backup's vertical id. All queries share one static connection builder whose catalog each step
 * resets. Closing after a restore restarts the services before relaunching the application.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Calleria.Activation;
using Calleria.Tools.Common;
using GarreDor.Common;

namespace Calleria.DemoTool
{
    public class VerticalSwitch : Form
    {
        /// <summary>
        /// Shared by every query in the form. Methods change InitialCatalog before using it, so
        /// each call must set the catalog it needs rather than rely on the last caller's value;
        /// three-part names such as db.dbo.table work from any catalog.
        /// </summary>
        static SqlConnectionStringBuilder sqlCSB = SQLConnection.GenerateSQLConnection(@"localhost\garbevan", "master", "sa", "<sql-sa-password>", 500, "");
        /// <summary>
        /// Name of the database the config points at. LoadVerticalDatabase refreshes it and falls
        /// back to the setup database when the key is empty, and the restore compares it
        /// case-insensitively with the new vertical name.
        /// </summary>
        string CurrentlyUsedDatabaseName = "calleria";
       /// <summary>
       /// Holds the primary licence once getPrimaryDatabaseLicense succeeds; until then only the
       /// defaults set here exist. The restore cleanup and License Sync both read it.
       /// </summary>
       objActivationResponce oar_PrimaryDBLicense = new objActivationResponce { CRMCategoryID = 0, Error = false, Message = "" };
        string iamaCRMRespoceData = "";
        string iamaOldSecureId = "";
        /// <summary>
        /// Set once the restore has restarted the service and never cleared. Close therefore
        /// restarts both services before relaunching, even when the restore later failed or stopped
        /// early.
        /// </summary>
        bool RestoreProcessStarted;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.Button but_Close;
        private System.Windows.Forms.DataGridView dgv_Vetical;
        private System.Windows.Forms.SplitContainer spc_Login_VerticalDatabase;
        private System.Windows.Forms.Button butRestoreDatabase;
        private System.Windows.Forms.RichTextBox rtb_LoginDetail;
        private System.Windows.Forms.SplitContainer spc_VerticalDBList_ProcessMessage;
        private System.Windows.Forms.Button but_ProcessMessage;
        private System.Windows.Forms.Button but_LicenseSync;

        public VerticalSwitch()
        {
            InitializeComponent();
            // Runs before the form is shown, so the handlers that read global settings run after
            // it.
            GlobalVariables.ReadINI();
            // Sizes the three bottom buttons once for the starting width: 742 / 3 = 247 pixels
            // each by integer division. Later resizes go through the SizeChanged event.
            spc_Main_SizeChanged(spc_Main, new EventArgs());
        }

        /// <summary>
        /// Reads and decrypts the licence in calleria..registration_master, shows the customer
        /// details, and throws unless the demo-tool approval decrypts to "&lt;CustomerId&gt;~1".
        /// For example, "1042~1" for customer 1042 passes, while "1042~0" and "977~1" fail. Every
        /// failure is thrown, so the caller shows the message and keeps the buttons disabled.
        /// </summary>
        void getPrimaryDatabaseLicense()
        {
            try
            {
                rtb_LoginDetail.Clear();

                // Resets the shared builder's catalog, which a restore may have left on the
                // staging database.
                sqlCSB.InitialCatalog = "master";
                // Checks that the setup database exists before reading from it; with no row, the
                // else branch throws the reinstall message.
                DataTable DT = SQLDT.dataTable("select name from sys.databases where name = 'calleria' order by name", sqlCSB.ConnectionString, 500);

                if (DT.Rows.Count > 0)
                {
                    // The three-part name reads the setup database's registration table while
                    // connected to master. Only the first row is used below.
                    DataTable rmdt = SQLDT.dataTable("select rm_data from calleria..registration_master", sqlCSB.ConnectionString, 500);
                    if (rmdt.Rows.Count > 0)
                    {
                        //Deserialize license data
                        String Json = rmdt.Rows[0]["rm_data"].ToString();
                        // The stored column is encrypted text, so it must be decrypted before the
                        // JSON becomes the licence object. A failure in either call propagates to
                        // the caller.
                        Json = CryptoEngineForLicense.Decrypt(Json);
                        oar_PrimaryDBLicense = CRMDataContract.json_To_objActivationResponce(Json);

                        // Shown before the approval check, so the customer details stay visible
                        // even when approval is refused.
                        rtb_LoginDetail.AppendText("User Id   :" + oar_PrimaryDBLicense.CustomerId);
                        rtb_LoginDetail.AppendText(Environment.NewLine);
                        rtb_LoginDetail.AppendText("User Name :" + oar_PrimaryDBLicense.OwnerName);
                        rtb_LoginDetail.AppendText(Environment.NewLine);
                        rtb_LoginDetail.AppendText("Mobile    :" + oar_PrimaryDBLicense.Mobile);

                        //Validate demotool authoriation
                        if (oar_PrimaryDBLicense.DemoToolApproved == null)
                        {
                            // A missing approval is replaced with a fixed default, so it goes
                            // through the same decrypt and split checks as a stored value instead
                            // of failing on null.
                            oar_PrimaryDBLicense.DemoToolApproved = "Nj5mMLXQS5c=";
                        }
                        string AuthValue = oar_PrimaryDBLicense.DemoToolApproved;
                        // An empty value is not decrypted; it splits into one empty part and is
                        // refused below.
                        if (AuthValue.Length > 0)
                        {
                            AuthValue = CryptoEngineForLicense.Decrypt(AuthValue);
                        }
                        // Expects exactly two parts: "1042~1" gives [1042, 1]. "1042" gives 1 part
                        // and "1042~1~x" gives 3, and either sets the flag to 0, which the final
                        // check refuses.
                        string[] authList = AuthValue.Split(new char[] { '~' });
                        if (authList.Length.Equals(2))
                        {
                            // The first part is trimmed and compared as text with the customer id,
                            // so " 1042 ~1" still passes for customer 1042.
                            if (!authList[0].Trim().Equals(oar_PrimaryDBLicense.CustomerId.ToString()))
                            {
                                AuthValue = "0";
                                throw new Exception("Primary Database Customer ID doesn't match for demo tool authorised customer id.");
                            }
                            AuthValue = authList[1];
                        }
                        else
                        {
                            AuthValue = "0";
                        }
                        // Only the exact string "1" passes; "1 " is refused because the second
                        // part is not trimmed.
                        if (!AuthValue.Equals("1"))
                        {
                            AuthValue = "0";
                            throw new Exception("Not approved for demo tool. Please contact Calleria Soft");
                        }
                    }
                    else
                    {
                        throw new Exception("License information not found in Primary database" + '"' + " Soltenix " + '"');
                    }
                }
                else
                {
                    throw new Exception("Primary Database " + '"' + " Soltenix " + '"' + " not found. Reinstall the software then try again");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Rebuilds the grid from scratch with one row per database, "calleria" or any name
        /// starting "vstpldtv", and marks the one named in the config as currently accessed.
        /// </summary>
        void LoadVerticalDatabase()
        {
            // Clearing the data source, rows and columns lets repeated calls after a switch, sync
            // or restore rebuild the grid without duplicating columns.
            dgv_Vetical.DataSource = null;
            dgv_Vetical.Rows.Clear();
            dgv_Vetical.Columns.Clear();

            // Read-only keeps the checkbox column from being toggled by hand, while the Switch
            // button cells still raise CellClick.
            dgv_Vetical.ReadOnly = true;

            DataGridViewColumn dgvcol = new DataGridViewColumn();
            dgvcol.Name = "Vertical Name";
            dgvcol.ValueType = typeof(string);
            dgvcol.CellTemplate = new DataGridViewTextBoxCell();
            dgvcol.Visible = true;
            dgvcol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgvcol.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgv_Vetical.Columns.Add(dgvcol);


            dgvcol = new DataGridViewColumn();
            dgvcol.Name = "Edition Name";
            dgvcol.ValueType = typeof(string);
            dgvcol.CellTemplate = new DataGridViewTextBoxCell();
            dgvcol.Visible = true;
            dgvcol.Width = 100;
            dgvcol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvcol.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgv_Vetical.Columns.Add(dgvcol);


            dgvcol = new DataGridViewColumn();
            dgvcol.Name = "Database Version";
            dgvcol.ValueType = typeof(string);
            dgvcol.CellTemplate = new DataGridViewTextBoxCell();
            dgvcol.Visible = true;
            dgvcol.Width = 100;
            dgvcol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvcol.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgv_Vetical.Columns.Add(dgvcol);

            dgvcol = new DataGridViewColumn();
            dgvcol.Name = "Application Version";
            dgvcol.ValueType = typeof(string);
            dgvcol.CellTemplate = new DataGridViewTextBoxCell();
            dgvcol.Visible = true;
            dgvcol.Width = 100;
            dgvcol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvcol.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgv_Vetical.Columns.Add(dgvcol);


            dgvcol = new DataGridViewColumn();
            // Read by the Switch click handler to refuse a switch to the database already in use.
            dgvcol.Name = "Currently Accessed";
            dgvcol.ValueType = typeof(bool);
            dgvcol.CellTemplate = new DataGridViewCheckBoxCell();
            dgvcol.Visible = true;
            dgvcol.Width = 100;
            dgvcol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvcol.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgv_Vetical.Columns.Add(dgvcol);


            dgvcol = new DataGridViewColumn();
            dgvcol.Name = "Switch";
            dgvcol.ValueType = typeof(string);
            dgvcol.CellTemplate = new DataGridViewButtonCell();
            dgvcol.Visible = true;
            dgvcol.Width = 100;
            dgvcol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvcol.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgv_Vetical.Columns.Add(dgvcol);


            dgvcol = new DataGridViewColumn();
            // Hidden key column holding the lowercased database name that the Switch handler
            // writes to the config.
            dgvcol.Name = "Database Name";
            dgvcol.ValueType = typeof(string);
            dgvcol.CellTemplate = new DataGridViewTextBoxCell();
            dgvcol.Visible = false;
            dgvcol.Width = 100;
            dgvcol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvcol.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgv_Vetical.Columns.Add(dgvcol);

            sqlCSB.InitialCatalog = "master";
            // Ordering by name puts "calleria" ahead of every "vstpldtv" name, so appversion is
            // set from the setup database before the vertical rows that reuse it.
            DataTable DT = SQLDT.dataTable("select name from sys.databases where name = 'calleria' or name like('vstpldtv%')  order by name", sqlCSB.ConnectionString, 500);
            string appversion = "";
            // The config value decides which row gets the Currently Accessed tick; an empty value
            // means the setup database.
            CurrentlyUsedDatabaseName = ConfigIni.ConfigIniFileKeyValue(GlobalVariables.installpath, "SqlDatabaseName");
            if (CurrentlyUsedDatabaseName.Equals("")) { CurrentlyUsedDatabaseName = "calleria"; }
            foreach (DataRow dr in DT.Rows)
            {
                string dbname = dr["name"].ToString().ToLower();
                // Brackets the name for the three-part queries and doubles any "]", so a name like
                // a]b becomes [a]]b].
                string quotedDbName = "[" + dbname.Replace("]", "]]") + "]";
                // Joins the registration row with its vertical and edition names. A database
                // without a matching row adds no grid row, and a missing table throws out of this
                // method.
                DataTable rmdt = SQLDT.dataTable("select rm_version, vm_name, em_name from " + quotedDbName + ".dbo.registration_master as rm inner join " + quotedDbName + ".dbo.vertical_master as vm on vm.vm_id=rm.rm_vertical_id inner join " + quotedDbName + ".dbo.edition_master as em on em.em_id=rm.rm_edition", sqlCSB.ConnectionString, 500);
                foreach (DataRow drR in rmdt.Rows)
                {
                    int rCount = dgv_Vetical.Rows.Add();
                    string VerticalName = drR["vm_name"].ToString();
                    bool currentDBname = false;
                    // Compared in lower case because dbname was lowercased, so "Vertical1" in the
                    // config still matches the row for "vertical1".
                    if (dbname.Equals(CurrentlyUsedDatabaseName.ToLower()))
                    {
                        currentDBname = true;
                    }
                    if (dbname.Equals("calleria"))
                    {
                        // The application version comes from the setup database and is copied into
                        // every later row. Vertical databases show their own rm_version only in
                        // the Database Version column.
                        appversion = drR["rm_version"].ToString();
                        VerticalName += "[Setup Database]";
                    }

                    dgv_Vetical.Rows[rCount].Cells["Vertical Name"].Value = VerticalName;
                    dgv_Vetical.Rows[rCount].Cells["Edition Name"].Value = drR["em_name"].ToString();
                    dgv_Vetical.Rows[rCount].Cells["Database Version"].Value = drR["rm_version"].ToString();
                    dgv_Vetical.Rows[rCount].Cells["Application Version"].Value = appversion;
                    dgv_Vetical.Rows[rCount].Cells["Currently Accessed"].Value = currentDBname;
                    dgv_Vetical.Rows[rCount].Cells["Switch"].Value = "Switch";
                    dgv_Vetical.Rows[rCount].Cells["Database Name"].Value = dbname;

                    // Only the first joined row per database becomes a grid row, so duplicate
                    // registration rows do not repeat a database.
                    break;
                }
            }
        }



        /// <summary>
        /// Requests a stop unless the service is already stopped or stopping, then polls until the
        /// status reads Stopped. A fresh ServiceController is made on each pass because an instance
        /// caches its status until refreshed, and the loop does not return while the service stays
        /// running.
        /// </summary>
        private static void windowsServiceStop(string serviceName)
        {
            ServiceController sc = new ServiceController(serviceName);
            if ((!sc.Status.Equals(ServiceControllerStatus.Stopped)) && (!sc.Status.Equals(ServiceControllerStatus.StopPending)))
            {
                sc.Stop();
            }
            do
            {
                sc = new ServiceController(serviceName);
            }
            while (!sc.Status.Equals(ServiceControllerStatus.Stopped));
        }



        private void but_Close_Click(object sender, EventArgs e)
        {
            // After a restore, the two services are started in a fixed order with pauses around
            // each start; without a restore, they are left as they are.
            if (RestoreProcessStarted)
            {
                ProcessMessage("Please wait service && application starting......");
                Thread.Sleep(2000);
                systemAPI.WindowsService("melteLor", systemAPI.serviceAction.start);
                Thread.Sleep(2000);
                Thread.Sleep(2000);
                systemAPI.WindowsService("IxreVia", systemAPI.serviceAction.start);
                Thread.Sleep(2000);
                ProcessMessage("");
            }
            // Relaunches the main executable from the install folder's Bin directory as
            // administrator, then the form closes and the message loop exits.
            systemAPI.excuteRunProcessAsAdministrator(GlobalVariables.installpath + @"\Bin\CalleriaSoft.exe", "", true);
            this.Close();
            Application.Exit();
            Application.ExitThread();
        }

        private void VerticalSwitch_Shown(object sender, EventArgs e)
        {
            // Both controls start disabled and are enabled only after the licence check and the
            // grid load both succeed, so a failed start leaves only Close and License Sync usable.
            butRestoreDatabase.Enabled = false;
            dgv_Vetical.Enabled = false;
            // Client installs stop here without touching any database.
            if (!GlobalVariables.IsServer)
            {
                MessageBox.Show("Client not support. Please try in server system.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Paints the form before the blocking database calls that follow.
            this.Refresh();
            try
            {
                getPrimaryDatabaseLicense();
                LoadVerticalDatabase();
                butRestoreDatabase.Enabled = true;
                dgv_Vetical.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }

        private void butRestoreDatabase_Click(object sender, EventArgs e)
        {
            try
            {

                OpenFileDialog od = new OpenFileDialog();
                od.InitialDirectory = "C:\\";
                od.RestoreDirectory = true;
                od.Title = "Please select backup Files";
                od.DefaultExt = "lic";
                od.Filter = "bak files (*.bak)|*.bak";
                od.FilterIndex = 1;
                od.CheckFileExists = true;
                od.CheckPathExists = true;
                od.ReadOnlyChecked = true;
                od.ShowReadOnly = true;
                // On cancel, nothing has changed yet.
                if (od.ShowDialog().Equals(DialogResult.Cancel))
                {
                    return;
                }
                ProcessMessage("Please wait service restart......");
                string result = "";
                // Any text in result counts as an error and stops the restore before any database
                // is dropped.
                systemAPI.RestartWindowsService("IxreVia", out result);
                if (result.Trim().Length > 0)
                {
                    throw new Exception(result);
                }
                // From here on the service has been restarted, so Close must start the services
                // again.
                RestoreProcessStarted = true;
                ProcessMessage("");
                ProcessMessage("Please wait drop old database process started.");

                try
                {
                    // Errors are ignored so that a staging database that does not exist yet does
                    // not stop the process.
                    SQLCMD.executeNonQuery("drop database vstdemotooldb", sqlCSB.ConnectionString, 50);
                }
                catch { }

                ProcessMessage("Please wait drop old database process completed.");

                string restoreFile = od.FileName;
                string restorefolderpath = GlobalVariables.installpath + "\\DemoDB";
                // The data and log files of the restored database go in this folder under the
                // install path, which is created on first use.
                if (!Directory.Exists(restorefolderpath))
                {
                    Directory.CreateDirectory(restorefolderpath);
                }
                // Ends open sessions on the staging database so the restore can replace it.
                SQLDB.KillAllSPID("localhost", "garbevan", "", "sa", "<sql-sa-password>", "vstdemotooldb", 0);
                ProcessMessage("Please wait restore database process started.");
                // Restores the chosen .bak under the fixed staging name with the given data and
                // log logical file names; it keeps this name until every check below passes.
                SQLDB.RestoreDatabase("localhost", "garbevan", "", "sa", "<sql-sa-password>", "vstdemotooldb", restoreFile, restorefolderpath, "vstdemotooldb", "vstdemotooldb_log", "VSTDBMaintain-");
                ProcessMessage("Please wait restore database process completed.");


                #region new code advanced scripts
                sqlCSB.InitialCatalog = "vstdemotooldb";
                SqlConnection con = new SqlConnection(sqlCSB.ConnectionString);
                con.Open();
                // The column list comes from a helper that takes the open connection, and nolock
                // reads without waiting on locks. Only the first row is used, and an empty table
                // raises an exception that the outer catch shows.
                SqlCommand cmd = new SqlCommand(LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(con) + " with(nolock)", con);
                DataTable rmdt = new DataTable();
                rmdt.Load(cmd.ExecuteReader());
                LicenceSQL.closeConnection(con);

                string appversion = rmdt.Rows[0]["rm_version"].ToString();
                double dApp = 0;
                // An unparseable version leaves dApp at 0 and is refused just like "2950"; "3001"
                // and above pass.
                double.TryParse(appversion, out dApp);

                if (dApp < 3001)
                {
                    MessageBox.Show("Demo tool database supported minimum version 3001. Please apply 3001 and above  . After try again.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    ProcessMessage("");
                    return;
                }

                //check server and client
                string GDP_installtype = rmdt.Rows[0]["rm_installtype"].ToString();
                // An empty install type counts as SERVER, so only a value other than SERVER is
                // refused.
                if (GDP_installtype.Length.Equals(0))
                {
                    GDP_installtype = "SERVER";
                }
                if (!GDP_installtype.Equals("SERVER"))
                {
                    ProcessMessage("");
                    MessageBox.Show("Invalid server database", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                //Crm Data

                string GDP_Data = rmdt.Rows[0]["rm_data"].ToString();
                // A blank licence column stops the restore, and the staging database stays until
                // the next restore drops it.
                if (GDP_Data.Trim().Length.Equals(0))
                {
                    ProcessMessage("");
                    MessageBox.Show("License information not available for restore database please try another database", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                //Deserialize license data
                GDP_Data = CryptoEngineForLicense.Decrypt(GDP_Data);
                objActivationResponce oar = CRMDataContract.json_To_objActivationResponce(GDP_Data);

                // The target name is the vertical prefix plus the licence's vertical id; for
                // example, id 12 gives vstpldtv12.
                string verticalName = "vstpldtv" + oar.VerticalID.ToString();

                // Refuses to overwrite the database the application currently points at; the
                // comparison ignores case.
                if (verticalName.ToLower().Equals(CurrentlyUsedDatabaseName.ToLower()))
                {
                    ProcessMessage("");
                    MessageBox.Show("Current access database and restore database vertical name is same. Please switch to another database and try again.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                #endregion

                // Runs against the staging database, because the shared builder's catalog is still
                // set to it, and receives the primary licence loaded at startup; the restore
                // button is enabled only after that load succeeds.
                CleanUp.RestoreCustomerDatabase(sqlCSB.ConnectionString, oar_PrimaryDBLicense);

                ProcessMessage("");
                // Switches back to master for the existence check, the drop and the rename of the
                // staging database.
                sqlCSB.InitialCatalog = "master";
                DataTable DT = SQLDT.dataTable("select * from sys.databases where name ='" + verticalName.Replace("'", "''") + "'", sqlCSB.ConnectionString, 500);
                if (DT.Rows.Count > 0)
                {
                    // The default answer is No, and choosing No keeps the existing database and
                    // leaves the restored copy under the staging name.
                    DialogResult result1 = System.Windows.Forms.MessageBox.Show("Database " + verticalName + " already found. Do you wish drop database", "Calleria Soft", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    if (result1.Equals(System.Windows.Forms.DialogResult.Yes))
                    {
                        // Ends existing sessions first so open connections do not block the drop.
                        SQLDB.KillAllSPID("localhost", "garbevan", "", "sa", "<sql-sa-password>", verticalName, 0);
                        SQLCMD.executeNonQuery("drop database [" + verticalName.Replace("]", "]]") + "]", sqlCSB.ConnectionString, 50);
                    }
                    else
                    {
                        return;
                    }
                }
                ProcessMessage("Please wait database name change to vertical name process going on......");
                // Renaming last means the vertical name appears only after every check and the
                // cleanup have finished; the grid reload then lists it.
                SQLDB.renameDatabase("localhost", "garbevan", "", "sa", "<sql-sa-password>", "vstdemotooldb", verticalName);
                ProcessMessage("");
                LoadVerticalDatabase();
                System.Windows.Forms.MessageBox.Show("Backup Database Restore.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
        }

        private void spc_Main_SizeChanged(object sender, EventArgs e)
        {
            SplitContainer SC = (SplitContainer)sender;
            // Each of the three buttons gets a third of the container width by integer division,
            // e.g. 742 gives 247 with a 1 pixel remainder. Docked Left, they fill the row side by
            // side.
            but_LicenseSync.Width = SC.Width / 3;
            butRestoreDatabase.Width = but_LicenseSync.Width;
            but_Close.Width = but_LicenseSync.Width;
        }

        private void dgv_Vetical_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;

            // A negative column index means the row-header area, which keeps the current cursor.
            if (e.ColumnIndex < 0)
            {
                return;
            }
            dgv.Cursor = Cursors.Default;
            if (dgv.Columns[e.ColumnIndex].Name.Equals("Switch"))
            {
                dgv.Cursor = Cursors.Hand;
            }
        }

        private void dgv_Vetical_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            var dgv = (DataGridView)sender;
            dgv.Cursor = Cursors.Default;
        }

        private void dgv_Vetical_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            var dgv = (DataGridView)sender;
            // Header clicks have index -1 and are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            if (dgv.Columns[e.ColumnIndex].Name.Equals("Switch"))
            {
                // The checkbox value is stored as a bool, turned to text and parsed back; true
                // blocks the switch.
                if (Convert.ToBoolean(dgv.CurrentRow.Cells["Currently Accessed"].Value.ToString()))
                {
                    MessageBox.Show("Currently Accessed. Unable to switched", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                //write SqlDatabaseName
                ConfigIni.writeConfigIniFile(GlobalVariables.installpath, "SqlDatabaseName", dgv.CurrentRow.Cells["Database Name"].Value.ToString(), false);
                LoadVerticalDatabase();
                MessageBox.Show("Database Switched", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        void ProcessMessage(string messageContent)
        {
            // Refresh repaints at once because callers run long steps on the UI thread; without
            // it, the text would appear only after the handler returns. Empty text clears the bar.
            but_ProcessMessage.Text = messageContent;
            but_ProcessMessage.Refresh();
        }

        private void but_LicenseSync_Click(object sender, EventArgs e)
        {
            // Uses the customer id from the last successful licence load, or the default object's
            // id if none has succeeded.
            objActivationResponce cRTemp = LicenseVerification.getObjLinceseData(oar_PrimaryDBLicense.CustomerId, true);

            // On success, the startup sequence runs again, so the licence is reread and the
            // restore button and grid are enabled. An Error result changes nothing.
            if (!cRTemp.Error)
            {
                getPrimaryDatabaseLicense();
                LoadVerticalDatabase();
                butRestoreDatabase.Enabled = true;
                dgv_Vetical.Enabled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds three nested horizontal split containers: a 60 pixel licence text box at the top,
        /// then the grid above a 40 pixel status bar, then a bottom strip of three left-docked
        /// buttons whose widths the SizeChanged handler sets. The splitters are fixed and the form
        /// has no control box, so Close is the way out.
        /// </summary>
        private void InitializeComponent()
        {
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.spc_Login_VerticalDatabase = new System.Windows.Forms.SplitContainer();
            this.rtb_LoginDetail = new System.Windows.Forms.RichTextBox();
            this.spc_VerticalDBList_ProcessMessage = new System.Windows.Forms.SplitContainer();
            this.dgv_Vetical = new System.Windows.Forms.DataGridView();
            this.but_ProcessMessage = new System.Windows.Forms.Button();
            this.but_Close = new System.Windows.Forms.Button();
            this.butRestoreDatabase = new System.Windows.Forms.Button();
            this.but_LicenseSync = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Login_VerticalDatabase)).BeginInit();
            this.spc_Login_VerticalDatabase.Panel1.SuspendLayout();
            this.spc_Login_VerticalDatabase.Panel2.SuspendLayout();
            this.spc_Login_VerticalDatabase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_VerticalDBList_ProcessMessage)).BeginInit();
            this.spc_VerticalDBList_ProcessMessage.Panel1.SuspendLayout();
            this.spc_VerticalDBList_ProcessMessage.Panel2.SuspendLayout();
            this.spc_VerticalDBList_ProcessMessage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Vetical)).BeginInit();
            this.SuspendLayout();
            // 
            // spc_Main
            // 
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_Main.Panel1.Controls.Add(this.spc_Login_VerticalDatabase);
            this.spc_Main.Panel2.Controls.Add(this.but_Close);
            this.spc_Main.Panel2.Controls.Add(this.butRestoreDatabase);
            this.spc_Main.Panel2.Controls.Add(this.but_LicenseSync);
            this.spc_Main.Size = new System.Drawing.Size(742, 350);
            this.spc_Main.SplitterDistance = 315;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 0;
            this.spc_Main.SizeChanged += new System.EventHandler(this.spc_Main_SizeChanged);
            // 
            // spc_Login_VerticalDatabase
            // 
            this.spc_Login_VerticalDatabase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Login_VerticalDatabase.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Login_VerticalDatabase.IsSplitterFixed = true;
            this.spc_Login_VerticalDatabase.Location = new System.Drawing.Point(0, 0);
            this.spc_Login_VerticalDatabase.Name = "spc_Login_VerticalDatabase";
            this.spc_Login_VerticalDatabase.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_Login_VerticalDatabase.Panel1.Controls.Add(this.rtb_LoginDetail);
            this.spc_Login_VerticalDatabase.Panel2.Controls.Add(this.spc_VerticalDBList_ProcessMessage);
            this.spc_Login_VerticalDatabase.Size = new System.Drawing.Size(742, 315);
            this.spc_Login_VerticalDatabase.SplitterDistance = 60;
            this.spc_Login_VerticalDatabase.SplitterWidth = 1;
            this.spc_Login_VerticalDatabase.TabIndex = 1;
            // 
            // rtb_LoginDetail
            // 
            this.rtb_LoginDetail.BackColor = System.Drawing.Color.AliceBlue;
            this.rtb_LoginDetail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtb_LoginDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtb_LoginDetail.Font = new System.Drawing.Font("Courier New", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtb_LoginDetail.Location = new System.Drawing.Point(0, 0);
            this.rtb_LoginDetail.Name = "rtb_LoginDetail";
            this.rtb_LoginDetail.ReadOnly = true;
            this.rtb_LoginDetail.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.rtb_LoginDetail.Size = new System.Drawing.Size(742, 60);
            this.rtb_LoginDetail.TabIndex = 0;
            this.rtb_LoginDetail.Text = "";
            // 
            // spc_VerticalDBList_ProcessMessage
            // 
            this.spc_VerticalDBList_ProcessMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_VerticalDBList_ProcessMessage.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_VerticalDBList_ProcessMessage.IsSplitterFixed = true;
            this.spc_VerticalDBList_ProcessMessage.Location = new System.Drawing.Point(0, 0);
            this.spc_VerticalDBList_ProcessMessage.Name = "spc_VerticalDBList_ProcessMessage";
            this.spc_VerticalDBList_ProcessMessage.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_VerticalDBList_ProcessMessage.Panel1.Controls.Add(this.dgv_Vetical);
            this.spc_VerticalDBList_ProcessMessage.Panel2.Controls.Add(this.but_ProcessMessage);
            this.spc_VerticalDBList_ProcessMessage.Size = new System.Drawing.Size(742, 254);
            this.spc_VerticalDBList_ProcessMessage.SplitterDistance = 213;
            this.spc_VerticalDBList_ProcessMessage.SplitterWidth = 1;
            this.spc_VerticalDBList_ProcessMessage.TabIndex = 1;
            // 
            // dgv_Vetical
            // 
            this.dgv_Vetical.AllowUserToAddRows = false;
            this.dgv_Vetical.AllowUserToDeleteRows = false;
            this.dgv_Vetical.AllowUserToResizeColumns = false;
            this.dgv_Vetical.AllowUserToResizeRows = false;
            this.dgv_Vetical.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgv_Vetical.ColumnHeadersHeight = 40;
            this.dgv_Vetical.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_Vetical.Cursor = System.Windows.Forms.Cursors.Default;
            this.dgv_Vetical.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Vetical.EnableHeadersVisualStyles = false;
            this.dgv_Vetical.Location = new System.Drawing.Point(0, 0);
            this.dgv_Vetical.MultiSelect = false;
            this.dgv_Vetical.Name = "dgv_Vetical";
            this.dgv_Vetical.RowHeadersVisible = false;
            this.dgv_Vetical.RowTemplate.Height = 30;
            this.dgv_Vetical.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Vetical.ShowCellErrors = false;
            this.dgv_Vetical.ShowCellToolTips = false;
            this.dgv_Vetical.ShowEditingIcon = false;
            this.dgv_Vetical.ShowRowErrors = false;
            this.dgv_Vetical.Size = new System.Drawing.Size(742, 213);
            this.dgv_Vetical.TabIndex = 0;
            this.dgv_Vetical.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Vetical_CellClick);
            this.dgv_Vetical.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Vetical_CellMouseEnter);
            this.dgv_Vetical.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Vetical_CellMouseLeave);
            // 
            // but_ProcessMessage
            // 
            this.but_ProcessMessage.BackColor = System.Drawing.Color.Black;
            this.but_ProcessMessage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_ProcessMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.but_ProcessMessage.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.but_ProcessMessage.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Black;
            this.but_ProcessMessage.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Black;
            this.but_ProcessMessage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_ProcessMessage.Font = new System.Drawing.Font("Verdana", 12F);
            this.but_ProcessMessage.ForeColor = System.Drawing.Color.Cyan;
            this.but_ProcessMessage.Location = new System.Drawing.Point(0, 0);
            this.but_ProcessMessage.Name = "but_ProcessMessage";
            this.but_ProcessMessage.Size = new System.Drawing.Size(742, 40);
            this.but_ProcessMessage.TabIndex = 3;
            this.but_ProcessMessage.UseVisualStyleBackColor = false;
            // 
            // but_Close
            // 
            this.but_Close.BackColor = System.Drawing.Color.LightBlue;
            this.but_Close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Close.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_Close.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.but_Close.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PowderBlue;
            this.but_Close.FlatAppearance.MouseOverBackColor = System.Drawing.Color.SkyBlue;
            this.but_Close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_Close.Font = new System.Drawing.Font("Verdana", 9F);
            this.but_Close.Location = new System.Drawing.Point(474, 0);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new System.Drawing.Size(237, 34);
            this.but_Close.TabIndex = 2;
            this.but_Close.Text = "&Close";
            this.but_Close.UseVisualStyleBackColor = false;
            this.but_Close.Click += new System.EventHandler(this.but_Close_Click);
            // 
            // butRestoreDatabase
            // 
            this.butRestoreDatabase.BackColor = System.Drawing.Color.LightBlue;
            this.butRestoreDatabase.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butRestoreDatabase.Dock = System.Windows.Forms.DockStyle.Left;
            this.butRestoreDatabase.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.butRestoreDatabase.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PowderBlue;
            this.butRestoreDatabase.FlatAppearance.MouseOverBackColor = System.Drawing.Color.SkyBlue;
            this.butRestoreDatabase.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butRestoreDatabase.Font = new System.Drawing.Font("Verdana", 9F);
            this.butRestoreDatabase.Location = new System.Drawing.Point(237, 0);
            this.butRestoreDatabase.Name = "butRestoreDatabase";
            this.butRestoreDatabase.Size = new System.Drawing.Size(237, 34);
            this.butRestoreDatabase.TabIndex = 3;
            this.butRestoreDatabase.Text = "Restore Database";
            this.butRestoreDatabase.UseVisualStyleBackColor = false;
            this.butRestoreDatabase.Click += new System.EventHandler(this.butRestoreDatabase_Click);
            // 
            // but_LicenseSync
            // 
            this.but_LicenseSync.BackColor = System.Drawing.Color.LightBlue;
            this.but_LicenseSync.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_LicenseSync.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_LicenseSync.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.but_LicenseSync.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PowderBlue;
            this.but_LicenseSync.FlatAppearance.MouseOverBackColor = System.Drawing.Color.SkyBlue;
            this.but_LicenseSync.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_LicenseSync.Font = new System.Drawing.Font("Verdana", 9F);
            this.but_LicenseSync.Location = new System.Drawing.Point(0, 0);
            this.but_LicenseSync.Name = "but_LicenseSync";
            this.but_LicenseSync.Size = new System.Drawing.Size(237, 34);
            this.but_LicenseSync.TabIndex = 4;
            this.but_LicenseSync.Text = "&License Sync";
            this.but_LicenseSync.UseVisualStyleBackColor = false;
            this.but_LicenseSync.Click += new System.EventHandler(this.but_LicenseSync_Click);
            // 
            // VerticalSwitch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 350);
            this.ControlBox = false;
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "VerticalSwitch";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Vertical Switch";
            this.Shown += new System.EventHandler(this.VerticalSwitch_Shown);
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.spc_Login_VerticalDatabase.Panel1.ResumeLayout(false);
            this.spc_Login_VerticalDatabase.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Login_VerticalDatabase)).EndInit();
            this.spc_Login_VerticalDatabase.ResumeLayout(false);
            this.spc_VerticalDBList_ProcessMessage.Panel1.ResumeLayout(false);
            this.spc_VerticalDBList_ProcessMessage.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_VerticalDBList_ProcessMessage)).EndInit();
            this.spc_VerticalDBList_ProcessMessage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Vetical)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
