/*
 * Drives a one-form setup that installs a business vertical as its own copy of the application. At
 * construction it loads choice lists and registration data and lets the user pick a new
 * installation or a reinstallation. On Register it creates folders, downloads a database backup
 * and service pack, restores or attaches a SQL Server database and resets its data, writes INI
 * settings and a license key file, then starts the installed program and exits. Shared state lives
 * in the static PublicVariable (base paths, the registration responses oar_Main and oar_CRM) and
 * LocalVariable (current selections, vertical-specific path and database names).
 * SetLocalVeriableValue must run before anything uses the LocalVariable paths, because it turns
 * the V@ID token into V plus the chosen vertical id. LocalVariable.BindDataSource keeps combo
 * SelectedIndexChanged handlers quiet while their data sources are bound.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using Calleria.Activation;
using Calleria.DataSync;
using Calleria.Shortcut;
using Calleria.Tools.Common;

using GarreDor.Common;
using GarreDor.Utilities;

namespace Calleria.mVerticalSetup
{
    public partial class mVerticalSetup : Form
    {
        /// <summary>
        /// Sizes the layout and disables CRM ID entry and the Get License button until an
        /// installation type asks for them. It then records the login user for the registration
        /// request built in but_Register_Click and loads every list and the registration data.
        /// </summary>
        public mVerticalSetup(long loginUserId, string loginUserName, string loginUserMobileNumber, int loginCRMCategoryID)
        {
            InitializeComponent();

            //Set the width of full size
            this.Width = 750;
            this.Height = 547;

            // Splits the button panel evenly: with the designer width of 732, each button becomes
            // 366 pixels wide, with Register docked left and Close docked right.
            but_Register.Width = panel_Buttons.Width / 2;
            but_Close.Width = but_Register.Width;

            // Places the message box directly under the button panel and stretches it to the
            // form's outer height of 547. With the designer values the top is 385 + 32 = 417,
            // giving a height of 547 - 417 = 130.
            rtb_Message.Top = panel_Buttons.Top + panel_Buttons.Height;
            rtb_Message.Width = 742;
            rtb_Message.Height = this.Height - rtb_Message.Top;

            // Matches the Get License button to the CRM ID box height so the two line up in the
            // same row.
            but_GetLicense.Height = txt_CustomerId.Height;

            // Get License stays disabled until txt_CustomerId_TextChanged sees a positive number.
            but_GetLicense.Enabled = false;

            txt_CustomerId.Enabled = false;
            txt_CompanyName.Enabled = false;

            //Login User createdby
            PublicVariable.LoginUserId = loginUserId;
            // The mobile number and CRM category stored here go into the new-registration request
            // as the installer's details.
            PublicVariable.LoginUserName = loginUserName;
            PublicVariable.LoginUserMobileNumber = loginUserMobileNumber;
            PublicVariable.LoginCRMCategoryID = loginCRMCategoryID;

            //Load the registration details.
            load_Data();
        }

        /// <summary>
        /// Fills every path, list and default the form needs, in an order that matters. Paths and
        /// oar_Main are set before the process-type handler is called by hand, because that handler
        /// and LoadRegistrationDetails read oar_Main. Any exception stops the remaining steps and
        /// is shown in a message box, so lists bound after the failure stay empty.
        /// </summary>
        void load_Data()
        {
            try
            {
                // Reads the INI settings so that GlobalVariables.installpath holds the base folder
                // every path below is built from.
                GlobalVariables.ReadINI();
                PublicVariable.registryInstallPath = GlobalVariables.installpath;

                // Fresh backups are kept in FreshDB under the base folder, and database files for
                // every vertical go into a shared Database folder.
                PublicVariable.FreshDatabasePath = PublicVariable.registryInstallPath + @"\FreshDB";

                //Concat the m-Vertical installation folder with registry path
                PublicVariable.ParentPath = PublicVariable.registryInstallPath + @"\mVertical";
                // V@ID stays in the install path and database names as a token.
                // SetLocalVeriableValue later replaces it with V plus the vertical id, so vertical
                // 5 gives \mVertical\V5 and the database calleria_V5, with files calleria_V5.mdf
                // and calleria_V5_log.ldf.
                PublicVariable.InstallPath = PublicVariable.ParentPath + @"\V@ID";
                PublicVariable.DatabasePath = PublicVariable.registryInstallPath + @"\Database";

                PublicVariable.DatabaseName = "calleria_V@ID";
                PublicVariable.DatabaseMDFName = PublicVariable.DatabaseName + ".mdf";
                PublicVariable.DatabaseLDFName = PublicVariable.DatabaseName + "_log.ldf";

                //Get the registration datails.
                PublicVariable.oar_Main = RegistrationLicenseData.getData("");

                //Release version set the database version
                PublicVariable.DatabaseVersion = System.Convert.ToDouble(aboutCalleria.ReleaseVersion);

                //Installation process type select.
                DataTable dt_ProcessType = SQLDT.dataTable("select 'New Installation' as Name, 1 as id union all select 'Reinstallation', 2 union all  select 'Reinstallation With Fresh Setup', 3", SQLConnection.getServerConnection(500));
                // Rows are New Installation (id 1), Reinstallation (2) and Reinstallation With
                // Fresh Setup (3). When the main registration's CRM category is above 1, New
                // Installation is dropped, so SelectedIndex 0 then means Reinstallation.
                if (PublicVariable.oar_Main.CRMCategoryID > 1)
                {
                    //paid version allow CRM
                    dt_ProcessType = SQLDT.dataTable("select 'Reinstallation' as Name, 2 as id union all  select 'Reinstallation With Fresh Setup', 3", SQLConnection.getServerConnection(500));
                }

                // The flag makes cb_InstallationProcessType_SelectedIndexChanged return at once
                // while DataSource and SelectedIndex are being set, so it never runs on a
                // half-bound combo. The handler is then called directly once binding is complete.
                LocalVariable.BindDataSource = true;
                cb_InstallationProcessType.DataSource = dt_ProcessType;
                cb_InstallationProcessType.DisplayMember = "name";
                cb_InstallationProcessType.ValueMember = "id";
                cb_InstallationProcessType.SelectedIndex = 0;
                LocalVariable.BindDataSource = false;
                // Runs the selection logic for the first item explicitly. This sets which inputs
                // are enabled and, for New Installation, fills the registration fields from
                // oar_Main.
                cb_InstallationProcessType_SelectedIndexChanged(cb_InstallationProcessType, new EventArgs());
                cb_InstallationProcessType.Enabled = true;
                cb_InstallationProcessType.Focus(); //focused install combo

                //Database restore or attached type select
                DataTable dt_DBType = SQLDT.dataTable("select 'Restore' as Name, 1 as id union all select 'Attach', 2 ", SQLConnection.getServerConnection(500));

                // Restore is id 1 and Attach is id 2. The combo starts disabled on Restore, the
                // process-type handler enables it only for Reinstallation, and but_Register_Click
                // treats any id other than 1 as attach.
                LocalVariable.BindDataSource = true;
                cb_Database_Restore_Attached_Type.DataSource = dt_DBType;
                cb_Database_Restore_Attached_Type.DisplayMember = "name";
                cb_Database_Restore_Attached_Type.ValueMember = "id";
                LocalVariable.BindDataSource = false;
                cb_Database_Restore_Attached_Type.SelectedIndex = 0;
                cb_Database_Restore_Attached_Type.Enabled = false;

                //Financial year Select.
                dtp_FinancialYear.Value = new DateTime(DateTime.Now.Year, 4, 1);
                // Financial years start on 1 April. From January to March of year Y the picker
                // goes to 1 April of Y-1; from April onward it goes to 1 April of Y.
                if (DateTime.Now.Month < 4)
                {
                    dtp_FinancialYear.Value = new DateTime(DateTime.Now.AddYears(-1).Year, 4, 1);
                }

                //Server type select.
                DataTable dtServerType = SQLDT.dataTable("select 'Server' as typename, 0 as typeid union all select 'Client', 1 ", SQLConnection.getServerConnection(500));
                // Server is typeid 0 and Client is typeid 1. The combo is disabled on Server, and
                // SetLocalVeriableValue always reads item 0, so every setup from this form is a
                // server install.
                this.cb_ServerType.DataSource = null;
                this.cb_ServerType.DataSource = dtServerType;
                this.cb_ServerType.DisplayMember = "typename";
                this.cb_ServerType.ValueMember = "typeid";
                cb_ServerType.SelectedIndex = 0;
                cb_ServerType.Enabled = false;

                // The value is the text itself, read back by SetLocalVeriableValue into
                // LocalVariable.License. The process-type handler keeps this combo disabled, so
                // the first row, Trial, is what gets used.
                DataTable dt_LicenseType = SQLDT.dataTable("select 'Trial' as License union all select 'License' as License", SQLConnection.getServerConnection(500));
                cb_LicenseType.DataSource = dt_LicenseType;
                cb_LicenseType.DisplayMember = "License";
                cb_LicenseType.ValueMember = "License";
                cb_LicenseType.SelectedIndex = 0;

                // The editions offered depend on the main registration's CRM category. The
                // category row whose CategoryID equals oar_Main.CRMCategoryID supplies
                // categoryeditions, which filters the edition request below. An empty list reply
                // leaves the filter empty; a category with no matching row raises an exception
                // that ends the load.
                string crmCategoryList = CRMServerRequest.GetCRMCategoryList();
                string crmCategoryEditions = "";
                DataRow[] drs;
                if (crmCategoryList.Trim().Length > 0)
                {
                    objCRMCategoryResponce ocrmcr = CRMDataContract.json_To_objCRMCategoryResponce(crmCategoryList);
                    DataTable dt_CRMCategory = Convertion.nRowsJSONToDataTable(ocrmcr.CRMCategoryList);
                    drs = dt_CRMCategory.Select("CategoryID=" + PublicVariable.oar_Main.CRMCategoryID);
                    crmCategoryEditions = drs[0]["categoryeditions"].ToString();
                }

                //Load vertical record from API Server
                string verticals = CRMServerRequest.getVerticalList();
                // Server JSON becomes objects and then a DataTable whose VerticalName and
                // VerticalId columns feed the combo.
                objVerticalResponce over = CRMDataContract.json_To_objVerticalResponce(verticals);

                //Load the Vertical Types From record not from mVertical class
                DataTable dt_vertical = Convertion.nRowsJSONToDataTable(over.VerticalList);
                // SelectedIndex -1 leaves no business type chosen, so the user must pick one, and
                // validation reports an empty pick. The flag keeps
                // cb_VerticalType_SelectedIndexChanged from running SetLocalVeriableValue during
                // binding.
                LocalVariable.BindDataSource = true;
                cb_VerticalType.DataSource = dt_vertical;
                cb_VerticalType.DisplayMember = "VerticalName";
                cb_VerticalType.ValueMember = "VerticalId";
                cb_VerticalType.SelectedIndex = -1;
                LocalVariable.BindDataSource = false;

                //Edition Type
                cb_EditionType.DataSource = null;
                // The data source is removed first because Items cannot be cleared while the combo
                // is bound.
                cb_EditionType.Items.Clear();

                //New edition load
                string editions = CRMServerRequest.getEditionList(crmCategoryEditions);
                // The edition request carries the categoryeditions value found above, so only
                // editions for this category come back.
                objEditionResponce oedr = CRMDataContract.json_To_objEditionResponce(editions);
                DataTable dt_Edition = Convertion.nRowsJSONToDataTable(oedr.EditionList);


                cb_EditionType.DataSource = dt_Edition;
                cb_EditionType.DisplayMember = "EditionName";
                cb_EditionType.ValueMember = "EditionId";
                // No edition is preselected; LoadRegistrationDetails selects one to match a
                // reinstalled customer's EditionID.
                cb_EditionType.SelectedIndex = -1;
            }
            catch (Exception ex)
            {
                // Load errors are only reported, so the form stays open with whatever was bound
                // before the failure.
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Clear the registration details controls
        /// </summary>
        void LoadRegistrationDetailsClear()
        {

            // Both Text and Tag of the date labels are emptied, because the Tags hold the
            // yyyy-MM-dd values the registration request reads, not the displayed text.
            txt_Address.Text = "";
            txt_Area.Text = "";
            txt_City.Text = "";
            txt_Country.Text = "";
            txt_District.Text = "";
            txt_Email.Text = "";
            txt_Mobile.Text = "";
            txt_OwnerName.Text = "";
            txt_Phone.Text = "";
            txt_Pincode.Text = "";
            txt_State.Text = "";
            txt_Street.Text = "";
            txt_CompanyName.Text = "";
            lbl_InstallDate.Text = "";
            lbl_InstallDate.Tag = "";
            lbl_ASAExpairy.Text = "";
            lbl_ASAExpairy.Tag = "";
        }


        /// <summary>
        /// Load the registration details for the selected installation process type
        /// 1) New Setup
        /// 2) Re-Installation
        /// 3) Re-Installation With Fresh Setup
        /// </summary>
        void LoadRegistrationDetails()
        {

            //select install type id 
            try
            {   
                // Reads the current process type. A null selection throws here, and the outer
                // catch shows it in a message box.
                DataRowView drw = (DataRowView)cb_InstallationProcessType.SelectedItem;
                LocalVariable.InstallationProcessTypeID = System.Convert.ToInt32(drw["id"].ToString());

                //if New setup then load the registration information not that main served json information
                objActivationResponce oar = new objActivationResponce();
                // New Installation shows the stored main registration. Reinstallations show the
                // customer fetched by Get License into oar_CRM, except that a main registration
                // with category above 1 is used as the CRM response itself.
                if (LocalVariable.InstallationProcessTypeID.Equals(1))
                {
                    oar = PublicVariable.oar_Main;
                }
                else
                {
                    //Main and CRM(paid version) software installed same PC then we must be have main server response data
                    //if Main installation having data then "PublicVariable.oar_CRM" information not exists, consider the "PublicVariable.oar_Main"
                    //that data is CRM response object
                    if (PublicVariable.oar_Main.CRMCategoryID > 1)
                    {
                        // After this assignment, later reads of oar_CRM, including the CustomerId
                        // check in validateInputData, see the main registration.
                        PublicVariable.oar_CRM = PublicVariable.oar_Main;
                    }
                    //Other than para version allow this Code
                    oar = PublicVariable.oar_CRM;

                    //if ID is zero then we must be write the error message
                    if (oar.CustomerId.Equals(0))
                    {
                        // Stops a reinstallation before any field is filled when no customer has
                        // been fetched; the catch reports it.
                        throw new Exception("CRM Id is zero.");
                    }
                }
                

                txt_Address.Text = oar.Address;
                txt_Area.Text = oar.Area;
                txt_City.Text = oar.City;
                txt_Country.Text = oar.Country;
                txt_District.Text = oar.District;
                txt_Email.Text = oar.Email;
                txt_Mobile.Text = oar.Mobile;
                txt_OwnerName.Text = oar.OwnerName;
                txt_Phone.Text = oar.Phone;
                txt_Pincode.Text = oar.Pincode;
                txt_State.Text = oar.State;
                txt_Street.Text = oar.Street;
                // The company name is copied from the response, and locked, only for a category
                // above 1 or for a category 1 reinstallation. A category 1 new installation leaves
                // it empty and editable for the user to type.
                if (oar.CRMCategoryID > 1)
                {
                    txt_CompanyName.Text = oar.CompanyName;
                    txt_CompanyName.Enabled = false;
                }
                else if(oar.CRMCategoryID.Equals(1) && LocalVariable.InstallationProcessTypeID>1)//Company name not found CRM or Customer ID
                {
                    txt_CompanyName.Text = oar.CompanyName;
                    txt_CompanyName.Enabled = false;
                }

                // A category 1 reinstallation keeps the customer's existing install and ASA expiry
                // dates and preselects the edition and vertical matching the response's EditionID
                // and VerticalID. Each loop stops at the first match; if none matches, the combo
                // keeps its current selection.
                if (oar.CRMCategoryID.Equals(1) && LocalVariable.InstallationProcessTypeID > 1)
                {
                    lbl_InstallDate.Text = oar.InstallDate;
                    lbl_InstallDate.Tag = oar.InstallDate;
                    lbl_ASAExpairy.Text = oar.ASAExpairy;
                    lbl_ASAExpairy.Tag = oar.ASAExpairy;

                    for (int i = 0; i < cb_EditionType.Items.Count; i++)
                    {
                        drw = (DataRowView)cb_EditionType.Items[i];
                        if (Convert.ToInt32(drw["EditionId"].ToString()).Equals(oar.EditionID))
                        {
                            cb_EditionType.SelectedIndex = i;
                            break;
                        }
                    }

                    for (int i = 0; i < cb_VerticalType.Items.Count; i++)
                    {
                        drw = (DataRowView)cb_VerticalType.Items[i];
                        if (Convert.ToInt32(drw["VerticalId"].ToString()).Equals(oar.VerticalID))
                        {
                            cb_VerticalType.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    // Every other case dates a new registration from the CRM server's clock. The
                    // returned name-value pairs are read by position: item 1 holds the date and
                    // item 2 the time. Any failure, including a list too short, falls back to the
                    // local clock formatted as yyyy-MM-dd and HH:mm:ss.
                    List<Tuple<String, String>> tag = new List<Tuple<string, string>>();
                    try
                    {
                        tag = CRMServerRequest.GetCRMServerDateTime();
                        PublicVariable.CRMServerDate = tag[1].Item2;
                        PublicVariable.CRMServerTime = tag[2].Item2;
                    }
                    catch (Exception)
                    {
                        PublicVariable.CRMServerDate = DateTime.Today.Date.ToString("yyyy-MM-dd");
                        PublicVariable.CRMServerTime = DateTime.Now.ToString("HH:mm:ss");
                    }

                    // Text shows dd/MM/yyyy while Tag keeps the form sent in the registration
                    // request. ASA expiry is one year on, so a server date of Y-03-15 shows
                    // 15/03/(Y+1) and tags (Y+1)-03-15.
                    lbl_InstallDate.Text = Convert.ToDateTime(PublicVariable.CRMServerDate).ToString("dd/MM/yyyy");
                    lbl_InstallDate.Tag = PublicVariable.CRMServerDate;
                    lbl_ASAExpairy.Text = Convert.ToDateTime(PublicVariable.CRMServerDate).AddYears(1).ToString("dd/MM/yyyy");
                    lbl_ASAExpairy.Tag = Convert.ToDateTime(PublicVariable.CRMServerDate).AddYears(1).ToString("yyyy-MM-dd");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Lets common.textboxNumericOnly decide from the key press whether to suppress the
        /// character, so only digits reach the CRM ID box; its out flag becomes e.Handled.
        /// </summary>
        private void txt_CustomerId_KeyPress(object sender, KeyPressEventArgs e)
        {
            bool ITtrueItfalse = false;
            common cmn = new common();
            cmn.textboxNumericOnly((TextBox)sender, e, false, false, 0, out ITtrueItfalse); //Allow only number
            e.Handled = ITtrueItfalse;
        }

        /// <summary>
        /// Fetches a customer's license by CRM ID into PublicVariable.oar_CRM, then refreshes the
        /// registration fields and the LocalVariable selections. Every failure shows as a message
        /// box. The cursor is reset after the catch, so it returns to the default whether or not
        /// the request succeeded.
        /// </summary>
        private void but_GetLicense_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                int intCRMId = 0;
                // TryParse leaves 0 for empty, non-numeric or out-of-range text, so each of those
                // is rejected as a missing ID.
                int.TryParse(txt_CustomerId.Text, out intCRMId);

                //Allow only CRMID is not zero
                if (intCRMId.Equals(0))
                {
                    throw new Exception("Enter the CRM Customer ID");
                }

                //mVertical should be must be allow the CRM ID at this version
                if (InternetCommon.IsInternetAvailable())
                {
                    string aKey = "";
                    // When the reply is empty nothing below runs and no message is shown, so the
                    // fields keep their previous contents.
                    string returnjson = CRMServerRequest.crmLicenseInfo(new objActivationResponce() { CustomerId = intCRMId, OTPTagID = 1 } , out aKey);//Customer License

                    //Standard response from server time to time to changing the variable of parameter
                    if (returnjson.Trim().Length > 0)
                    {
                        PublicVariable.oar_CRM = CRMDataContract.json_To_objActivationResponce(returnjson);

                        // Only plain customers, category 1 or below, can be reinstalled through
                        // this button; a higher category is rejected with a message.
                        if (PublicVariable.oar_CRM.CRMCategoryID > 1)
                        {
                            throw new Exception("Allowing customer ID only.");
                        }
                        //controls value texting
                        LoadRegistrationDetails();

                        //Vertical type and Edition Type value may be changed by login user
                        SetLocalVeriableValue();
                    }
                }
                else
                {
                    throw new Exception("Internet not available");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Reconfigures the inputs for the chosen process type. New Installation (1) disables CRM
        /// ID entry, opens company name, edition and vertical, and fills the fields from oar_Main.
        /// Reinstallations (2, 3) open CRM ID entry, clear the fields and wait for Get License; for
        /// a category 1 main registration they lock edition and vertical, which the fetched
        /// customer supplies. Returns at once while BindDataSource is set.
        /// </summary>
        private void cb_InstallationProcessType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LocalVariable.BindDataSource)
                return;

            DataRowView drw = (DataRowView) cb_InstallationProcessType.SelectedItem;
            string thisvalue = drw["id"].ToString();
            if (thisvalue.Equals("1"))
            {
                txt_CustomerId.Enabled = false;
                txt_CustomerId.Text = "";
                txt_CompanyName.Enabled = true;
                cb_EditionType.Enabled = true;
                cb_LicenseType.Enabled = false;
                cb_VerticalType.Enabled = true;
                cb_EditionType.Focus();

                LoadRegistrationDetailsClear();
                LoadRegistrationDetails();
            }
            else
            {
                txt_CustomerId.Enabled = true;
                txt_CompanyName.Enabled = false;
                txt_CompanyName.Text = "";
                txt_CustomerId.Focus(); //focused CRM ID
                cb_LicenseType.Enabled = false;

                if (PublicVariable.oar_Main.CRMCategoryID.Equals(1))
                {
                    cb_EditionType.Enabled = false;
                    cb_VerticalType.Enabled = false;
                }
                LoadRegistrationDetailsClear();
            }


            // Each change resets the database choice to Restore. It is selectable only for plain
            // Reinstallation, since New Installation and Fresh Setup always restore the downloaded
            // fresh backup.
            if (cb_Database_Restore_Attached_Type.Items.Count > 0)
            {
                cb_Database_Restore_Attached_Type.SelectedIndex = 0;
            }


            //Fresh installation hide the database restor or attch options select
            if (thisvalue.Equals("1") || thisvalue.Equals("3"))
            {
                cb_Database_Restore_Attached_Type.Enabled = false;
            }
            else
            {
                cb_Database_Restore_Attached_Type.Enabled = true;
            }

            // A main registration with category above 1 never takes a typed CRM ID, which
            // overrides the enable done above for reinstallations.
            if (PublicVariable.oar_Main.CRMCategoryID > 1)
            {
                txt_CustomerId.Enabled = false;
            }
        }

        //CRM ID Get the license button Enabled/ Disabled changes
        private void txt_CustomerId_TextChanged(object sender, EventArgs e)
        {
            // Get License is enabled only for a positive whole number. '0', empty text, or text
            // that does not parse as a long leaves it disabled.
            long inval = 0;
            long.TryParse(txt_CustomerId.Text, out inval);

            but_GetLicense.Enabled = false;
            if (inval > 0)
            {
                but_GetLicense.Enabled = true;
            }
        }

        /// <summary>
        /// Recomputes the vertical-dependent paths and names on every user pick, and is ignored
        /// while the list is being bound.
        /// </summary>
        private void cb_VerticalType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LocalVariable.BindDataSource)
                return;
            SetLocalVeriableValue();
        }

        /// <summary>
        /// Copies the current combo selections into LocalVariable and derives the vertical-specific
        /// install path and database names. Checks run in a fixed order: process type, database
        /// type, license, server, vertical, edition. The first missing value puts an error icon and
        /// tooltip on its combo and returns, leaving every later LocalVariable value as the
        /// previous call set it. Exceptions are rethrown for the caller to handle.
        /// </summary>
        void SetLocalVeriableValue()
        {
            try
            {
                // Clears the previous error and replaces the tooltip with a fresh one, so only the
                // current problem is shown. validateInputData does the same before its checks.
                errorProvider1.Clear();
                if (LocalVariable.tt_ValidationMessage != null)
                    LocalVariable.tt_ValidationMessage.Dispose();
                LocalVariable.tt_ValidationMessage = null;
                LocalVariable.tt_ValidationMessage = new ToolTip();

                DataRowView drw = null;
                try
                {
                    drw = (DataRowView)cb_InstallationProcessType.SelectedItem;
                    LocalVariable.InstallationProcessTypeID = Convert.ToInt32(drw["id"].ToString());
                }
                catch (Exception)
                {
                    // The message appears as a tooltip just below the combo inside gb_LicenseType,
                    // and the error icon keeps blinking until the next call clears it.
                    errorProvider1.SetError(cb_InstallationProcessType, "Select the license type. Empty selection not allow.");
                    errorProvider1.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
                    LocalVariable.tt_ValidationMessage.Show(errorProvider1.GetError(cb_InstallationProcessType), gb_LicenseType, cb_InstallationProcessType.Left, cb_InstallationProcessType.Top + cb_InstallationProcessType.Height);
                    cb_InstallationProcessType.Focus();

                    return;
                }

                try
                {
                    drw = (DataRowView)cb_Database_Restore_Attached_Type.SelectedItem;
                    LocalVariable.DatabaseRestoreAttachedTypeId = Convert.ToInt32(drw["id"].ToString());
                    LocalVariable.DatabaseRestoreAttachedType = drw["name"].ToString();
                }
                catch (Exception)
                {
                    errorProvider1.SetError(cb_Database_Restore_Attached_Type, "Select the database file type. Empty selection not allow.");
                    errorProvider1.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
                    LocalVariable.tt_ValidationMessage.Show(errorProvider1.GetError(cb_Database_Restore_Attached_Type), gb_LicenseType, cb_Database_Restore_Attached_Type.Left, cb_Database_Restore_Attached_Type.Top + cb_Database_Restore_Attached_Type.Height);

                    return;
                }

                try
                {
                    drw = (DataRowView)cb_LicenseType.SelectedItem;
                    LocalVariable.License = drw["License"].ToString();
                }
                catch (Exception)
                {
                    errorProvider1.SetError(cb_LicenseType, "Select the license type. Empty selection not allow.");
                    errorProvider1.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
                    LocalVariable.tt_ValidationMessage.Show(errorProvider1.GetError(cb_LicenseType), gb_LicenseType, cb_LicenseType.Left, cb_LicenseType.Top + cb_LicenseType.Height);
                    cb_LicenseType.Focus();

                    return;
                }

                //ServerTypeID and Name
                try
                {
                    // Always takes the first row, Server with typeid 0, whatever the combo shows.
                    drw = (DataRowView) cb_ServerType.Items[0];//First item is Server and other wise for dekstop
                    LocalVariable.ServerTypeId = Convert.ToInt32(drw["typeid"].ToString());
                    LocalVariable.ServerTypeName = drw["typename"].ToString();
                }
                catch (Exception)
                {
                    errorProvider1.SetError(cb_ServerType, "Select the server type. Empty selection not allow.");
                    errorProvider1.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
                    LocalVariable.tt_ValidationMessage.Show(errorProvider1.GetError(cb_ServerType), gb_LicenseType, cb_ServerType.Left, cb_ServerType.Top + cb_ServerType.Height);
                    cb_ServerType.Focus();

                    return;
                }

                try
                {
                    // Column names are read in lower case here while the combo binds VerticalName
                    // and VerticalId; DataRowView lookups by column name ignore case.
                    drw = (DataRowView)cb_VerticalType.SelectedItem;
                    LocalVariable.VerticalID = Convert.ToInt32(drw["verticalid"].ToString());
                    LocalVariable.Vertical = drw["verticalname"].ToString();
                }
                catch (Exception)
                {
                    errorProvider1.SetError(cb_VerticalType, "Select the business type. Empty selection not allow.");
                    errorProvider1.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
                    LocalVariable.tt_ValidationMessage.Show(errorProvider1.GetError(cb_VerticalType), gb_LicenseType, cb_VerticalType.Left, cb_VerticalType.Top + cb_VerticalType.Height);
                    cb_VerticalType.Focus();

                    return;
                }

                try
                {
                    drw = (DataRowView)cb_EditionType.SelectedItem;
                    LocalVariable.EditionID = Convert.ToInt32(drw["editionid"].ToString());
                    LocalVariable.Edition = drw["editionname"].ToString();

                }
                catch (Exception)
                {
                    errorProvider1.SetError(cb_EditionType, "Select the edition type. Empty selection not allow.");
                    errorProvider1.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
                    LocalVariable.tt_ValidationMessage.Show(errorProvider1.GetError(cb_EditionType), gb_LicenseType, cb_EditionType.Left, cb_EditionType.Top + cb_EditionType.Height);
                    cb_EditionType.Focus();

                    return;
                }


                //Concate the Installation folder 
                LocalVariable.InstallPath = PublicVariable.InstallPath.Replace("V@ID", "V" + LocalVariable.VerticalID);
                // With VerticalID 5 the path ends in \mVertical\V5. The label shows it so the user
                // can hover over it or double-click it to open that folder once it exists.
                lbl_InstallationPath.Text = LocalVariable.InstallPath;

                //Concate the Installation folder 
                LocalVariable.DatabaseName = PublicVariable.DatabaseName.Replace("V@ID", "V" + LocalVariable.VerticalID);
                // RestoreDatabase, AttachDatabase, WriteIniFiles and the connection in
                // but_Register_Click all use these vertical-specific names.
                LocalVariable.DatabaseMDFName = PublicVariable.DatabaseMDFName.Replace("V@ID", "V" + LocalVariable.VerticalID);
                LocalVariable.DatabaseLDFName = PublicVariable.DatabaseLDFName.Replace("V@ID", "V" + LocalVariable.VerticalID);

                // && binds tighter than ||, so the fields reload for a category 1 new installation
                // or for any main category other than 1. A category 1 reinstallation keeps the
                // customer data that Get License loaded just before calling this method.
                if (PublicVariable.oar_Main.CRMCategoryID.Equals(1) && LocalVariable.InstallationProcessTypeID.Equals(1) || !PublicVariable.oar_Main.CRMCategoryID.Equals(1))
                {
                    LoadRegistrationDetails();
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Prepares the folder tree before any download or restore. The Database folder must
        /// already exist and is never created here. The fresh-backup folder, the mVertical parent
        /// and the vertical install folder are created and then checked, and the first one missing
        /// raises an exception naming its path, which stops but_Register_Click.
        /// </summary>
        void CheckFolderExistsAndVerticalExists()
        {
            try
            {
                if (!Directory.Exists(PublicVariable.DatabasePath))
                {
                    throw new Exception("Database Path " + PublicVariable.DatabasePath + " not found.");
                }

                // Existence is checked after each folderCreate call rather than relying on the
                // call itself.
                systemAPI.folderCreate(PublicVariable.FreshDatabasePath + @"\");
                if (!Directory.Exists(PublicVariable.FreshDatabasePath))
                {
                    throw new Exception("Fresh database path " + PublicVariable.FreshDatabasePath + " not found.");
                }

                //"m-Vertical respository folder",
                systemAPI.folderCreate(PublicVariable.ParentPath + @"\");
                if (!Directory.Exists(PublicVariable.ParentPath))
                {
                    throw new Exception("mVertical parent path " + PublicVariable.ParentPath + " not found.");
                }

                systemAPI.folderCreate(LocalVariable.InstallPath + @"\");
                if (!Directory.Exists(LocalVariable.InstallPath))
                {
                    throw new Exception("mVertical Installation Path " + LocalVariable.InstallPath + " not found.");
                }
            }
            catch (Exception ex)
            {

                throw ex;            }
        }

        /// <summary>
        /// Shows a hand cursor only when the displayed path exists, hinting that a double-click
        /// will open it.
        /// </summary>
        private void lbl_InstallationPath_MouseHover(object sender, EventArgs e)
        {
            lbl_InstallationPath.Cursor = Cursors.Default;
            if (Directory.Exists(lbl_InstallationPath.Text))
            {
                lbl_InstallationPath.Cursor = Cursors.Hand;
            }
        }

        /// <summary>
        /// Before Register creates the install folder, a double-click does nothing.
        /// </summary>
        private void lbl_InstallationPath_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (Directory.Exists(lbl_InstallationPath.Text))
            {
                systemAPI.OpenFolder(lbl_InstallationPath.Text);
            }
        }

        /// <summary>
        /// Checks the form before Register does any work and returns false at the first problem. It
        /// marks the offending control with an error icon and a tooltip below it, and allowFocus
        /// decides whether that control also takes focus. The order is: CRM customer for
        /// reinstallations, process type, edition, vertical, company name, owner name, GST number.
        /// </summary>
        bool validateInputData(bool allowFocus)
        {
            //Remove the error message while binding the datasource
            errorProvider1.Clear();
            if (LocalVariable.tt_ValidationMessage != null)
                LocalVariable.tt_ValidationMessage.Dispose();
            LocalVariable.tt_ValidationMessage = null;
            LocalVariable.tt_ValidationMessage = new ToolTip();

            DataRowView drw = null;

            string install_type = "";
            string vertical_type = "";
            string edition_type = "";

            // A reinstallation needs a customer fetched by Get License. Without one, a plain
            // message box stops validation before any other check.
            if (LocalVariable.InstallationProcessTypeID > 1)
            {
                if (PublicVariable.oar_CRM.CustomerId.Equals(0))
                {
                    MessageBox.Show("CRM Id is zero.");
                    return false;
                }
            }

            //installation process type
            try
            {
                // A null selection makes the cast or indexer throw. The empty catch leaves the
                // name empty, so the checks below report it.
                drw = (DataRowView)cb_InstallationProcessType.SelectedItem;
                install_type = drw["name"].ToString();
            }
            catch
            {
            }

            //Software type
            try
            {
                drw = (DataRowView)cb_VerticalType.SelectedItem;
                vertical_type = drw["verticalname"].ToString();
            }
            catch
            {
            }

            //Edition Type
            try
            {
                drw = (DataRowView)cb_EditionType.SelectedItem;
                edition_type = drw["editionname"].ToString();
            }
            catch
            {
            }


            //Installation process type
            if (install_type.Trim().Equals(""))
            {
                errorProvider1.SetError(cb_InstallationProcessType, "Select the license type. Empty selection not allow.");
                errorProvider1.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
                LocalVariable.tt_ValidationMessage.Show(errorProvider1.GetError(cb_InstallationProcessType), gb_LicenseType, cb_InstallationProcessType.Left, cb_InstallationProcessType.Top + cb_InstallationProcessType.Height);
                if (allowFocus)
                    cb_InstallationProcessType.Focus();

                return false;
            }

            //Edition Type
            if (edition_type.Trim().Equals(""))
            {
                errorProvider1.SetError(cb_EditionType, "Select the edition type. Empty selection not allow.");
                errorProvider1.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
                LocalVariable.tt_ValidationMessage.Show(errorProvider1.GetError(cb_EditionType), gb_LicenseType, cb_EditionType.Left, cb_EditionType.Top + cb_EditionType.Height);
                if (allowFocus)
                    cb_EditionType.Focus();

                return false;
            }

            //Vertical Type
            if (vertical_type.Trim().Equals(""))
            {
                errorProvider1.SetError(cb_VerticalType, "Select the business type. Empty selection not allow.");
                errorProvider1.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
                LocalVariable.tt_ValidationMessage.Show(errorProvider1.GetError(cb_VerticalType), gb_LicenseType, cb_VerticalType.Left, cb_VerticalType.Top + cb_VerticalType.Height);
                if (allowFocus)
                    cb_VerticalType.Focus();

                return false;
            }


            // The company name is required even when its box is locked, so a new installation
            // needs the user to type it and a reinstallation needs it in the fetched response.
            if (txt_CompanyName.Text.ToString().Trim().Equals(""))
            {
                errorProvider1.SetError(txt_CompanyName, "Enter the company name. Empty value not allow.");
                errorProvider1.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
                LocalVariable.tt_ValidationMessage.Show(errorProvider1.GetError(txt_CompanyName), gb_CompanyInformation, txt_CompanyName.Left, txt_CompanyName.Top + txt_CompanyName.Height);
                if (allowFocus)
                    txt_CompanyName.Focus();

                return false;
            }

            if (txt_OwnerName.Text.ToString().Trim().Equals(""))
            {
                errorProvider1.SetError(txt_OwnerName, "Enter the owner name. Empty value not allow.");
                errorProvider1.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
                LocalVariable.tt_ValidationMessage.Show(errorProvider1.GetError(txt_OwnerName), gb_CompanyInformation, txt_OwnerName.Left, txt_OwnerName.Top + txt_OwnerName.Height);
                if (allowFocus)
                    txt_OwnerName.Focus();

                return false;
            }

            if (txt_GSTNo.Text.ToString().Trim().Equals(""))
            {
                errorProvider1.SetError(txt_GSTNo, "Enter the GST Number. Empty value not allow. if not have GST Number, Enter the \"0\"");
                errorProvider1.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
                LocalVariable.tt_ValidationMessage.Show(errorProvider1.GetError(txt_GSTNo), gb_CompanyInformation, txt_GSTNo.Left, txt_GSTNo.Top + txt_GSTNo.Height);
                if (allowFocus)
                    txt_GSTNo.Focus();

                return false;
            }

            //if 0 is not mean e ovalidate the GST Number
            if (!txt_GSTNo.Text.Equals("0"))
            {
                // "0" means no GST number and skips validation. Any other value must reach 15
                // characters, the box's MaxLength. Its first two characters go to GSTCodeValidate
                // as the state code, and any exception from that call becomes the error text.
                if (txt_GSTNo.TextLength < 15)
                {
                    errorProvider1.SetError(txt_GSTNo, "Invalid GST Number. Please enter the 15 digit value");
                    errorProvider1.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
                    LocalVariable.tt_ValidationMessage.Show(errorProvider1.GetError(txt_GSTNo), gb_CompanyInformation, txt_GSTNo.Left, txt_GSTNo.Top + txt_GSTNo.Height);
                    if (allowFocus)
                        txt_GSTNo.Focus();

                    return false;
                }

                try
                {
                    GarreDor.Common.CommonUtil.GSTCodeValidate(txt_GSTNo.Text, txt_GSTNo.Text.Substring(0, 2), true);
                }
                catch (Exception ex)
                {
                    errorProvider1.SetError(txt_GSTNo, ex.Message);
                    errorProvider1.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
                    LocalVariable.tt_ValidationMessage.Show(errorProvider1.GetError(txt_GSTNo), gb_CompanyInformation, txt_GSTNo.Left, txt_GSTNo.Top + txt_GSTNo.Height);
                    if (allowFocus)
                        txt_GSTNo.Focus();

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Makes sure the files Register needs are present, each named after
        /// PublicVariable.DatabaseVersion. New Installation and Fresh Setup need
        /// &lt;version&gt;.bak in the FreshDB folder; every type needs the service pack
        /// &lt;version&gt;.exe in the mVertical parent folder. When a file already exists the user
        /// is asked whether to download it again, with No as the default button, so pressing Enter
        /// keeps the existing file. A missing file after download, or no internet, throws and stops
        /// Register.
        /// </summary>
        void DownloadDatabaseAndServicePack()
        {
            bool down_bak = true;
            if (LocalVariable.InstallationProcessTypeID.Equals(1) || LocalVariable.InstallationProcessTypeID.Equals(3))
            {
                if (File.Exists(PublicVariable.FreshDatabasePath + @"\" + PublicVariable.DatabaseVersion + ".bak"))
                {
                    if (MessageBox.Show(PublicVariable.DatabaseVersion + ".bak database backup file found in " + PublicVariable.FreshDatabasePath + ". Do you wish download newly.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        down_bak = false;

                }

                if (down_bak)
                {
                    /*Check the internet connection availability*/
                    if (InternetCommon.IsInternetAvailable())
                    {
                        writeMessageTextBoax("Backup File Download Going On.");

                        // The version is formatted from a double, so a DatabaseVersion of 3.5
                        // names the file 3.5.bak.
                        DownloadFile dF = new DownloadFile("http://software.example/downloads/freshdb/", PublicVariable.DatabaseVersion + ".bak", PublicVariable.DatabaseVersion + ".bak", PublicVariable.FreshDatabasePath, false, "", PublicVariable.FreshDatabasePath, "Select the backup file " + PublicVariable.DatabaseVersion + ".bak", "bak", new string[] { "Select file (" + PublicVariable.DatabaseVersion + ".bak)|" + PublicVariable.DatabaseVersion + ".bak" }, false, false);
                        dF.ShowDialog();

                        if (!File.Exists(PublicVariable.FreshDatabasePath + System.IO.Path.DirectorySeparatorChar + PublicVariable.DatabaseVersion + ".bak"))
                        {
                            throw new Exception("Download database backup file " + PublicVariable.DatabaseVersion + ".bak not found in " + PublicVariable.FreshDatabasePath);
                        }

                        writeMessageTextBoax("Backup File Download Completed.");
                    }
                    else
                    {
                        throw new Exception("Internet not available");
                    }
                }
            }

            // Resets the flag so the service pack decision does not inherit the answer given for
            // the backup.
            down_bak = true;

            if (File.Exists(PublicVariable.ParentPath + @"\" + PublicVariable.DatabaseVersion + ".exe"))
            {
                if (MessageBox.Show(PublicVariable.DatabaseVersion + ".exe service patch file found in " + PublicVariable.ParentPath + ". Do you wish download newly.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    down_bak = false;

            }

            if (down_bak)
            {
                /*Check the internet connection availability*/
                if (InternetCommon.IsInternetAvailable())
                {
                    writeMessageTextBoax("Service Patch File Download Going On.");
                    // After the dialog, the service pack is looked for as <version>.exe in the
                    // parent folder, the same path but_Register_Click runs it from.
                    DownloadFile dF = new DownloadFile("http://software.example/downloads/" + PublicVariable.DatabaseVersion + "/", PublicVariable.DatabaseVersion + ".exe", "CalleriaServicePack.exe", PublicVariable.ParentPath, false, "", PublicVariable.InstallPath, "Select the service patch file version " + PublicVariable.DatabaseVersion, "exe", new string[] { "Select file (CalleriaServicePack.exe)|CalleriaServicePack.exe" }, false, false);
                    dF.ShowDialog();

                    if (!File.Exists(PublicVariable.ParentPath + System.IO.Path.DirectorySeparatorChar + PublicVariable.DatabaseVersion + ".exe"))
                    {
                        throw new Exception("Download service patch file " + PublicVariable.DatabaseVersion + ".exe not found in " + PublicVariable.ParentPath);
                    }

                    writeMessageTextBoax("Service Patch File Download Completed.");
                }
                else
                {
                    throw new Exception("Internet not available");
                }
            }
        }

        /// <summary>
        /// Restores the given backup as the vertical's database, placing its data and log files in
        /// the Database folder under the vertical-specific MDF and LDF names.
        /// </summary>
        void RestoreDatabase(string BackupFile)
        {
            writeMessageTextBoax("Backup Database File Restore Going On.");
            SQLDB.RestoreDatabase(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, LocalVariable.DatabaseName, BackupFile, PublicVariable.DatabasePath, LocalVariable.DatabaseMDFName, LocalVariable.DatabaseLDFName, "VSTDBMaintain-");
            writeMessageTextBoax("Backup Database File Restore Completed.");
        }

        /// <summary>
        /// Brings a user-chosen MDF and LDF into SQL Server as the vertical's database. If both
        /// already sit in the Database folder under the expected names, they are attached in place.
        /// Otherwise each file whose name differs is copied there under the expected name,
        /// overwriting any existing file. Suppose the MDF is copied but the LDF already had the
        /// right name in another folder: its path still differs, so attach-with-move is used with
        /// the Database folder as the target.
        /// </summary>
        void AttachDatabase(string MDFFile, string LDFFile)
        {

            writeMessageTextBoax("Database File Attach Going On.");
            //Move the file as Calleria Database Path, if any one attachment not found in the specified folder.
            string prepMDFFile = PublicVariable.DatabasePath + System.IO.Path.DirectorySeparatorChar + LocalVariable.DatabaseMDFName;
            // Paths and names are lower-cased before comparing, so a difference in letter case
            // alone never triggers a copy.
            string prepLDFFile = PublicVariable.DatabasePath + System.IO.Path.DirectorySeparatorChar + LocalVariable.DatabaseLDFName;

            bool allow_Attachment_With_Move = false;
            //Attach and detach the MDF and LDF file using Sql Server
            //If the selected mdf and ldf file preparing file path is equal then allow the windows forms process to copy the attachment
            if (prepMDFFile.ToLower().Equals(MDFFile.ToLower()) && prepLDFFile.ToLower().Equals(LDFFile.ToLower()))
            {
                allow_Attachment_With_Move = true;
            }
            else
            {
                string orgMDFFile = (new FileInfo(MDFFile)).Name;
                string orgLDFFile = (new FileInfo(LDFFile)).Name;
                if (!LocalVariable.DatabaseMDFName.ToLower().Equals(orgMDFFile.ToLower()))//Database File name
                {
                    File.Copy(MDFFile, prepMDFFile, true);
                    MDFFile = prepMDFFile;
                }
                if (!LocalVariable.DatabaseLDFName.ToLower().Equals(orgLDFFile.ToLower()))
                {
                    File.Copy(LDFFile, prepLDFFile, true);
                    LDFFile = prepLDFFile;
                }

                if (prepMDFFile.ToLower().Equals(MDFFile.ToLower()) && prepLDFFile.ToLower().Equals(LDFFile.ToLower()))
                {//if both actual file copied then allow else selected files are still not equal copy missing move to
                    allow_Attachment_With_Move = true;
                }
            }

            if (allow_Attachment_With_Move)
            {
                SQLDB.AttacheDatabase(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, LocalVariable.DatabaseName, MDFFile, LDFFile, "VSTDBMaintain-");
            }
            else
            {
                SQLDB.AttacheDatabaseWithMove(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, LocalVariable.DatabaseName, MDFFile, LDFFile, PublicVariable.DatabasePath, "VSTDBMaintain-");
            }

            writeMessageTextBoax("Backup Database File Attach Completed.");
        }

        /// <summary>
        /// Runs the whole setup in a fixed order on the UI thread: validate, collect selections,
        /// prepare folders, derive financial year values, download files, restore or attach the
        /// database, run the service pack installer, build the registration response, write INI
        /// files, reset database data, create a shortcut, save the license key file, start the
        /// installed program and exit. An exception stops at that step and is logged and shown, and
        /// earlier steps are not undone.
        /// </summary>
        private void but_Register_Click(object sender, EventArgs e)
        {
            try
            {
                // With focus on, the first bad control takes focus and nothing else runs.
                if (!validateInputData(true))
                {
                    return;
                }

                // Recomputed here so the install path and database names follow the final
                // selections before folders are created.
                SetLocalVeriableValue();

                CheckFolderExistsAndVerticalExists();

                // The GST number is stored in upper case; "0" stays "0" when there is none.
                LocalVariable.GSTNumber = txt_GSTNo.Text.ToString().ToUpper();

                LocalVariable.CompanyName = txt_CompanyName.Text;

                // With the picker on April of year Y, FinancialYear is 04-Y and
                // FinancialFromToYear is Y-(Y+1). FinancialStartDate is Y-04-01, and
                // FinancialEndDate adds 12 months and takes off one day, giving (Y+1)-03-31. The
                // reset SQL below writes these values.
                LocalVariable.FinancialYear = dtp_FinancialYear.Value.ToString("MM-yyyy");
                LocalVariable.FinancialFromToYear = dtp_FinancialYear.Value.ToString("yyyy") + "-" + dtp_FinancialYear.Value.AddYears(1).ToString("yyyy");
                LocalVariable.FinancialStartDate = dtp_FinancialYear.Value.ToString("yyyy-MM") + "-" + "01";
                LocalVariable.FinancialEndDate = DateTime.Parse(LocalVariable.FinancialStartDate).AddMonths(12).AddDays(-1).ToString("yyyy-MM-dd");
                // Edition and vertical ids form the code, so edition 2 and vertical 5 give E2V5.
                LocalVariable.SkewCode = "E" + LocalVariable.EditionID + "V" + LocalVariable.VerticalID;
                
                /*Download the Patch and Database service pack*/
                DownloadDatabaseAndServicePack();

                objActivationResponce oar = new objActivationResponce();

                //select glob file name
                List<FileInfo> fls = new List<FileInfo>();

                // Plain Reinstallation asks the user for the customer's database: one backup file
                // for Restore, or an MDF and LDF pair for Attach. New Installation and Fresh Setup
                // use the downloaded <version>.bak, and because their database combo is held on
                // Restore, the restore branch below is taken.
                if (LocalVariable.InstallationProcessTypeID.Equals(2))//db restore or attach
                {
                    if (LocalVariable.DatabaseRestoreAttachedTypeId.Equals(1))
                    {
                        //restore file directly
                        fls.Add(ApplicationCommon.BrowseSQLRestoreDatabase());
                    }
                    else if(LocalVariable.DatabaseRestoreAttachedTypeId.Equals(2))
                    {
                        //attach two file
                        fls = ApplicationCommon.BrowseSQLAttachedDatabase();
                    }
                }
                else
                {
                    fls.Add(new FileInfo(PublicVariable.FreshDatabasePath + System.IO.Path.DirectorySeparatorChar + PublicVariable.DatabaseVersion + ".bak"));
                }

                /*Restore/attach the database using the Microsoft SQL Server Management Studio Object Management Library - SMO*/
                //fls[0] - Restore | or MDF File, fls[1] - LDF File
                if (LocalVariable.DatabaseRestoreAttachedTypeId.Equals(1))//db restore
                    RestoreDatabase(fls[0].FullName);
                else
                    AttachDatabase(fls[0].FullName, fls[1].FullName);

                /*Extract the service pack file*/
                writeMessageTextBoax("Service Patch File Extract Going On.");
                // Runs the service pack silently as administrator with its directory set to the
                // vertical install folder, whose Bin subfolder holds the program that the shortcut
                // and the launch below point to.
                systemAPI.excuteRunProcessAsAdministrator(PublicVariable.ParentPath + @"\" + PublicVariable.DatabaseVersion + ".exe", " /silent /DIR=\"" + LocalVariable.InstallPath + "\"");
                writeMessageTextBoax("Service Patch File Extract Completed.");

                //Local variable initial value setting.
                string returnresponse = "";
                string json = "";

                // The response to save depends on the main category. A category 1 new installation
                // registers a new customer with the server; the request is built from the form and
                // oar_Main's contact details, with CRMId and CustomerId 0 and the date label Tags,
                // and the server's reply becomes the response. Category 1 reinstallations reuse
                // oar_CRM unchanged. Other categories reuse oar_Main, overwriting its license,
                // install type, edition, vertical and company with the form's choices.
                if (PublicVariable.oar_Main.CRMCategoryID.Equals(1))
                {
                    //Check the internet connection availability
                    if (LocalVariable.InstallationProcessTypeID.Equals(1))
                    {
                        if (!InternetCommon.IsInternetAvailable())
                        {
                            throw new Exception("Internet not available");
                        }

                        string API_Request_Json = ""; //Server request
                        //oar - Global Response
                        objActivationDetails oad = new objActivationDetails()
                        {
                            CRMId = 0,
                            CustomerId = 0,
                            License = LocalVariable.License,
                            InstallType = "Server",
                            Edition = LocalVariable.Edition,
                            EditionID = LocalVariable.EditionID,
                            Vertical = LocalVariable.Vertical,
                            VerticalID = LocalVariable.VerticalID,
                            CompanyName = LocalVariable.CompanyName,
                            OwnerName = PublicVariable.oar_Main.OwnerName,
                            Mobile = PublicVariable.oar_Main.Mobile,
                            Phone = PublicVariable.oar_Main.Phone,
                            Email = PublicVariable.oar_Main.Email,
                            Street = PublicVariable.oar_Main.Street,
                            Address = PublicVariable.oar_Main.Address,
                            Area = PublicVariable.oar_Main.Area,
                            AreaId = PublicVariable.oar_Main.AreaId,
                            CityId = PublicVariable.oar_Main.CityId,
                            City = PublicVariable.oar_Main.City,
                            District = PublicVariable.oar_Main.District,
                            DistrictId = PublicVariable.oar_Main.DistrictId,
                            State = PublicVariable.oar_Main.State,
                            StateId = PublicVariable.oar_Main.StateId,
                            Country = PublicVariable.oar_Main.Country,
                            CountryId = PublicVariable.oar_Main.CountryId,
                            Pincode = PublicVariable.oar_Main.Pincode,
                            FinancialYear = LocalVariable.FinancialYear,
                            SecureId = LocalVariable.SecureId,
                            InstallDate = (lbl_InstallDate.Tag.ToString()),
                            ASAExpairy = (lbl_ASAExpairy.Tag.ToString()),
                            Client = 0,
                            SkewCode = LocalVariable.SkewCode,
                            Version = LocalVariable.Version,
                            PartnerMobile = PublicVariable.oar_Main.PartnerMobile,
                            InstalledbyMobile = PublicVariable.LoginUserMobileNumber,
                            CRMCategoryID = PublicVariable.oar_Main.CRMCategoryID,
                            InstalledbyCRMCategoryID = PublicVariable.LoginCRMCategoryID,
                            GSTNumber = LocalVariable.GSTNumber,
                            ServerType = LocalVariable.ServerTypeId,
                            HQServerURL = "",
                            HQServerURLPort = 0,
                            HQCompanyId = 0,
                            HQParentCustomerId = 0,
                            mVerticalSetup = true,
                        };

                        API_Request_Json = CRMDataContract.objActivationDetails_To_JSON(oad);
                        returnresponse = CRMServerRequest.crmRegister(API_Request_Json, false, false, out json);//New Registration. Return JSON same

                        /*Convert the response json to popup the serial key to installer*/
                        oar = CRMDataContract.json_To_objActivationResponce(returnresponse);
                    }
                    else
                    {
                        oar = PublicVariable.oar_CRM;
                    }
                }
                else
                {
                    oar = PublicVariable.oar_Main;
                    oar.CRMId = PublicVariable.oar_Main.CRMId;
                    oar.CustomerId = PublicVariable.oar_Main.CustomerId;
                    oar.License = LocalVariable.License;
                    oar.InstallType = "Server";
                    oar.Edition = LocalVariable.Edition;
                    oar.EditionID = LocalVariable.EditionID;
                    oar.Vertical = LocalVariable.Vertical;
                    oar.VerticalID = LocalVariable.VerticalID;
                    oar.CompanyName = LocalVariable.CompanyName;
                }
                // This JSON is what licenseKeyFile.saveLicenseKeyData stores near the end.
                returnresponse = CRMDataContract.objActivationResponce_To_JSON(oar);

                // Writes the vertical's connection and install settings into its install folder
                // before the database is touched.
                WriteIniFiles();

                writeMessageTextBoax("Database Data Reset Going On.");
                
                GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.MVertical;
                GlobalVariables.SubApplicationInstallationPath = LocalVariable.InstallPath;
                
                // The connection points at the vertical's own database, built from the server
                // settings read from the INI.
                SqlConnectionStringBuilder sqlsb = SQLConnection.GenerateSQLConnection(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, LocalVariable.DatabaseName, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, 500);
                
                // New Installation and Fresh Setup turn the restored fresh backup into an empty
                // company, with the commands running in list order through one executeNonQuery
                // call. The financial year table is emptied and given one row before the update
                // that writes the real start, end and transaction year, so that update has a row
                // to change. The rest reset the admin login's password through UpdatePassword,
                // store the edition and vertical, run the config procedures, set status to Pending
                // and insert a node register row for this system.
                if (LocalVariable.InstallationProcessTypeID.Equals(1) || LocalVariable.InstallationProcessTypeID.Equals(3))
                {
                    //Clean up from the record except applcing backup database file itself.
                    List<string> sqlCmds = new List<string>();
                    // Blanks the registration row and resets its language, date format and status
                    // fields, clearing any registration data the backup carries.
                    sqlCmds.Add("update registration_master set rm_name='', rm_street='', rm_address='', rm_city='', rm_pincode=0, rm_mobileno=0, rm_regdate='', rm_regtype='', rm_regstatus='', rm_langid=2, rm_langcolumn='[en-US]', rm_langcode='en-US', rm_email='', rm_state='', rm_business_type='', rm_dateformat='dd/MM/yyyy', rm_orderno='', rm_lastlogindate=getdate(), rm_CurrentKuralId=3, rm_vertical_id=0, rm_edition=0, rm_customerid=0, rm_installtype='', rm_editionname='', rm_ownername='', rm_phone='', rm_district='', rm_country='', rm_hashvalue='', rm_asaexpairy='', rm_secureid='',rm_created_date='', rm_client=0, rm_data=null");
                    sqlCmds.Add("update company_master set cmp_name=null, cmp_street=null, cmp_address=null, cmp_place=null, cmp_city=null, cmp_state=null, cmp_pincode=null, cmp_mobileno=null, cmp_email=null, cmp_business_type=null, cmp_ActiveMode=1 where cmp_id=1");
                    sqlCmds.Add("truncate table financialyear_details");
                    sqlCmds.Add("insert into financialyear_details (fyd_startdate, fyd_enddate, fyd_tranyear, fyd_CompanyID, fyd_IsSubmitted, fyd_IsFreezed, fyd_IsDefault) values(getdate(), getdate(), '', 1, 0, 0, 1)");
                    sqlCmds.Add("declare @returnresult varchar(100)=''; exec UpdatePassword 'admin','"+GarreDor.Utilities.CryptoGraphy.EncryptText("admin")+"', @returnresult out");
                    sqlCmds.Add("update seq_master set seq_tranyear='" + LocalVariable.FinancialFromToYear + "'");
                    sqlCmds.Add("update financialyear_details set fyd_startdate='" + LocalVariable.FinancialStartDate + "',fyd_enddate ='" + LocalVariable.FinancialEndDate + "',fyd_tranyear='" + LocalVariable.FinancialFromToYear + "'");
                    sqlCmds.Add("update voucher_seq_mast set vch_tranyear='" + LocalVariable.FinancialFromToYear + "'");
                    sqlCmds.Add("update registration_master set rm_edition=" + LocalVariable.EditionID + ", rm_vertical_id=" + LocalVariable.VerticalID +"");
                    sqlCmds.Add("exec SetIntitalConfig");
                    sqlCmds.Add("exec SetVerticalConfig");
                    sqlCmds.Add("update registration_master set rm_regstatus='Pending'");

                    string insertActionCommandText = SQLDB.getInsertQueryNodeRegister(true, "server", "server", NewVersionSystemID.get(), 0);
                    sqlCmds.Add(insertActionCommandText);

                    // All commands are sent together on the vertical database's connection.
                    SQLCMD.executeNonQuery(sqlCmds, sqlsb.ConnectionString);
                }
                else if (!PublicVariable.oar_Main.CRMCategoryID.Equals(1) && LocalVariable.InstallationProcessTypeID.Equals(2))
                {
                    /*Restore backup file given by customer includ (Restore/Attach file case)*/
                    GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.MVertical;
                    GlobalVariables.SubApplicationInstallationPath = LocalVariable.InstallPath;
                    // A plain Reinstallation for a main category other than 1 rewrites the
                    // customer's own database from oar and then cleans its tables. A category 1
                    // reinstallation leaves the restored data as it is.
                    CleanUp.RestoreCustomerDatabase(sqlsb.ConnectionString, oar);
                    CleanUp.Tables(sqlsb.ConnectionString);
                }

                // ServerTypeId is always 0 here, so New Installation and Fresh Setup register the
                // backup system with this machine's system id.
                if (LocalVariable.ServerTypeId.Equals(0))
                {
                    //Register the backup database system if server
                    if (LocalVariable.InstallationProcessTypeID.Equals(1) || LocalVariable.InstallationProcessTypeID.Equals(3))
                    {
                        SQLDB.RegisterBackupDatabaseSystem(NewVersionSystemID.get(), sqlsb.ConnectionString);
                    }
                        
                }

                /*Database Data reset completed*/
                writeMessageTextBoax("Database Data Reset Completed.");

                
                /*Create the Installation path in the Desktop*/
                writeMessageTextBoax("Desktop Shortcut Create Going On.");
                // A failed shortcut does not stop the setup; the message asks the user to create
                // it by hand.
                try
                {
                    // The shortcut is named after oar.Vertical, the vertical name in the response
                    // chosen above.
                    DesktopShortcut.Create("CalleriaSoft " + oar.Vertical, LocalVariable.InstallPath + @"\Bin\CalleriaSoft.exe", LocalVariable.InstallPath + @"\Bin", "CalleriaSoft " + oar.Vertical, "", "");

                    writeMessageTextBoax("Desktop Shortcut Create Completed.");
                }
                catch (Exception ex)
                {
                    writeMessageTextBoax("Desktop Shortcut Not Create. Please manualy create the shortcut. The Error is " + ex.Message);
                }

                //Had to load the license key information from installation forms only
                //otherwise not to be done until start the installation and start up 
                //start up only checking the activation file only
                licenseKeyFile.saveLicenseKeyData(returnresponse, true, false, true, "");
                writeMessageTextBoax("Setup Completed.");

                // Starts the installed program from its Bin folder, then closes this form and ends
                // the setup application.
                Process process = new Process();
                // Configure the process using the StartInfo properties.
                process.StartInfo.FileName = LocalVariable.InstallPath + @"\Bin\CalleriaSoft.exe";
                process.StartInfo.Arguments = "";
                process.StartInfo.WorkingDirectory = LocalVariable.InstallPath + @"\Bin";
                process.Start();

                Close();
                Application.Exit();
                Application.ExitThread();
            }
            catch (Exception ex)
            {
                writeMessageTextBoax(ex.Message);
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rereads the main INI so GlobalVariables hold the current server and SQL settings, then
        /// copies them into the install folder's config with IsServer set to 1 and the SQL user and
        /// password encrypted. The InstallSettings section gets a Server install type, the install
        /// path, fixed web and report port values, and the release version for both Version and
        /// AppVersion.
        /// </summary>
        void WriteIniFiles()
        {
            writeMessageTextBoax("Write INI File Going On.");
            
            /*ServerName, IsServer, Instance, SqlPort*/
            
            GlobalVariables.ReadINI();

            ConfigIni.writeConfigIniFile(LocalVariable.InstallPath, "ServerName", GlobalVariables.ServerName);
            ConfigIni.writeConfigIniFile(LocalVariable.InstallPath, "IsServer", "1");
            ConfigIni.writeConfigIniFile(LocalVariable.InstallPath, "Instance", GlobalVariables.SqlInstanceName);
            ConfigIni.writeConfigIniFile(LocalVariable.InstallPath, "SqlPort", GlobalVariables.SqlPort);
            ConfigIni.writeConfigIniFile(LocalVariable.InstallPath, "SqlVersion", GlobalVariables.SqlVersion);
            ConfigIni.writeConfigIniFile(LocalVariable.InstallPath, "SqlDatabaseName", LocalVariable.DatabaseName);
            ConfigIni.writeConfigIniFile(LocalVariable.InstallPath, "SqlUserId", CryptoGraphy.EncryptText(GlobalVariables.SqlUserId));
            ConfigIni.writeConfigIniFile(LocalVariable.InstallPath, "SqlPassword", CryptoGraphy.EncryptText(GlobalVariables.SqlPassword));

            //INSTALL SETTINGS

            SetupConfigIni.write(LocalVariable.InstallPath, "InstallType", "Server", "InstallSettings");
            
            //Specific installation path found for server settings
            SetupConfigIni.write(LocalVariable.InstallPath, "InstallPath", LocalVariable.InstallPath, "InstallSettings");
            SetupConfigIni.write(LocalVariable.InstallPath, "CrmUrl", "software.example", "InstallSettings");

            SetupConfigIni.write(LocalVariable.InstallPath, "WebHostServer", "0", "InstallSettings");//if server web is windows ISS hosted to "1" and Calleria APICONFIG.exe is "0"
            SetupConfigIni.write(LocalVariable.InstallPath, "WebAppPort", "8283", "InstallSettings");
            SetupConfigIni.write(LocalVariable.InstallPath, "ServerIISPort", "9293", "InstallSettings");
            SetupConfigIni.write(LocalVariable.InstallPath, "ServerWebReport", "7273", "InstallSettings");


            SetupConfigIni.write(LocalVariable.InstallPath, "Version", aboutCalleria.ReleaseVersion, "InstallSettings");
            SetupConfigIni.write(LocalVariable.InstallPath, "AppVersion", aboutCalleria.ReleaseVersion, "InstallSettings");

            writeMessageTextBoax("Write INI File Completed");
        }


        /// <summary>
        /// Closing also ends the whole application, so cancelling the setup exits the program.
        /// </summary>
        private void but_Close_Click(object sender, EventArgs e)
        {
             
            Close();
            Application.Exit();
            Application.ExitThread();
        }



        /// <summary>
        /// Write the process in rich text box
        /// </summary>
        /// <param name="message"></param>
        void writeMessageTextBoax(string message)
        {
            // Each message gets its own line, and the caret moves to the end so ScrollToCaret
            // keeps the newest line visible. Refresh repaints at once because Register runs its
            // long steps on the UI thread without returning to the message loop.
            rtb_Message.AppendText(message);
            rtb_Message.AppendText(Environment.NewLine);
            //Set the current caret position at the end
            rtb_Message.SelectionStart = rtb_Message.Text.Length;
            //Now scroll it automatically
            rtb_Message.ScrollToCaret();
            rtb_Message.Refresh();
        }
    }
}
