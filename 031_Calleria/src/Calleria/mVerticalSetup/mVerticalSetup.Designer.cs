namespace Calleria.mVerticalSetup
{
    partial class mVerticalSetup
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(mVerticalSetup));
            this.gb_LicenseType = new System.Windows.Forms.GroupBox();
            this.label23 = new System.Windows.Forms.Label();
            this.cb_InstallationProcessType = new System.Windows.Forms.ComboBox();
            this.cb_Database_Restore_Attached_Type = new System.Windows.Forms.ComboBox();
            this.but_GetLicense = new System.Windows.Forms.Button();
            this.txt_CustomerId = new System.Windows.Forms.TextBox();
            this.cb_VerticalType = new System.Windows.Forms.ComboBox();
            this.cb_EditionType = new System.Windows.Forms.ComboBox();
            this.cb_LicenseType = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.cb_ServerType = new System.Windows.Forms.ComboBox();
            this.dtp_FinancialYear = new System.Windows.Forms.DateTimePicker();
            this.label20 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.lbl_ASAExpairy = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.lbl_InstallDate = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.lbl_BusinessType = new System.Windows.Forms.Label();
            this.lbl_EditionType = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lbl_InstallationPath = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.gb_CompanyInformation = new System.Windows.Forms.GroupBox();
            this.txt_State = new System.Windows.Forms.TextBox();
            this.txt_City = new System.Windows.Forms.TextBox();
            this.txt_Pincode = new System.Windows.Forms.TextBox();
            this.txt_CompanyName = new System.Windows.Forms.TextBox();
            this.txt_Address = new System.Windows.Forms.TextBox();
            this.txt_Street = new System.Windows.Forms.TextBox();
            this.txt_Email = new System.Windows.Forms.TextBox();
            this.txt_OwnerName = new System.Windows.Forms.TextBox();
            this.txt_Country = new System.Windows.Forms.TextBox();
            this.txt_District = new System.Windows.Forms.TextBox();
            this.txt_Area = new System.Windows.Forms.TextBox();
            this.txt_GSTNo = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txt_Phone = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txt_Mobile = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.but_Register = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.but_Close = new System.Windows.Forms.Button();
            this.rtb_Message = new System.Windows.Forms.RichTextBox();
            this.panel_Buttons = new System.Windows.Forms.Panel();
            this.gb_LicenseType.SuspendLayout();
            this.gb_CompanyInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panel_Buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_LicenseType
            // 
            this.gb_LicenseType.BackColor = System.Drawing.Color.LightBlue;
            this.gb_LicenseType.Controls.Add(this.label23);
            this.gb_LicenseType.Controls.Add(this.cb_InstallationProcessType);
            this.gb_LicenseType.Controls.Add(this.cb_Database_Restore_Attached_Type);
            this.gb_LicenseType.Controls.Add(this.but_GetLicense);
            this.gb_LicenseType.Controls.Add(this.txt_CustomerId);
            this.gb_LicenseType.Controls.Add(this.cb_VerticalType);
            this.gb_LicenseType.Controls.Add(this.cb_EditionType);
            this.gb_LicenseType.Controls.Add(this.cb_LicenseType);
            this.gb_LicenseType.Controls.Add(this.label21);
            this.gb_LicenseType.Controls.Add(this.cb_ServerType);
            this.gb_LicenseType.Controls.Add(this.dtp_FinancialYear);
            this.gb_LicenseType.Controls.Add(this.label20);
            this.gb_LicenseType.Controls.Add(this.label4);
            this.gb_LicenseType.Controls.Add(this.label17);
            this.gb_LicenseType.Controls.Add(this.lbl_ASAExpairy);
            this.gb_LicenseType.Controls.Add(this.label18);
            this.gb_LicenseType.Controls.Add(this.lbl_InstallDate);
            this.gb_LicenseType.Controls.Add(this.label16);
            this.gb_LicenseType.Controls.Add(this.lbl_BusinessType);
            this.gb_LicenseType.Controls.Add(this.lbl_EditionType);
            this.gb_LicenseType.Controls.Add(this.label1);
            this.gb_LicenseType.Dock = System.Windows.Forms.DockStyle.Top;
            this.gb_LicenseType.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.gb_LicenseType.ForeColor = System.Drawing.Color.DodgerBlue;
            this.gb_LicenseType.Location = new System.Drawing.Point(0, 0);
            this.gb_LicenseType.Margin = new System.Windows.Forms.Padding(0);
            this.gb_LicenseType.Name = "gb_LicenseType";
            this.gb_LicenseType.Padding = new System.Windows.Forms.Padding(0);
            this.gb_LicenseType.Size = new System.Drawing.Size(732, 117);
            this.gb_LicenseType.TabIndex = 7;
            this.gb_LicenseType.TabStop = false;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label23.Location = new System.Drawing.Point(502, 36);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(41, 17);
            this.label23.TabIndex = 57;
            this.label23.Text = "Type";
            // 
            // cb_InstallationProcessType
            // 
            this.cb_InstallationProcessType.BackColor = System.Drawing.Color.White;
            this.cb_InstallationProcessType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cb_InstallationProcessType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_InstallationProcessType.FormattingEnabled = true;
            this.cb_InstallationProcessType.Location = new System.Drawing.Point(120, 7);
            this.cb_InstallationProcessType.Name = "cb_InstallationProcessType";
            this.cb_InstallationProcessType.Size = new System.Drawing.Size(315, 25);
            this.cb_InstallationProcessType.TabIndex = 1;
            this.cb_InstallationProcessType.SelectedIndexChanged += new System.EventHandler(this.cb_InstallationProcessType_SelectedIndexChanged);
            // 
            // cb_Database_Restore_Attached_Type
            // 
            this.cb_Database_Restore_Attached_Type.BackColor = System.Drawing.Color.White;
            this.cb_Database_Restore_Attached_Type.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cb_Database_Restore_Attached_Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Database_Restore_Attached_Type.FormattingEnabled = true;
            this.cb_Database_Restore_Attached_Type.Location = new System.Drawing.Point(120, 36);
            this.cb_Database_Restore_Attached_Type.Name = "cb_Database_Restore_Attached_Type";
            this.cb_Database_Restore_Attached_Type.Size = new System.Drawing.Size(80, 25);
            this.cb_Database_Restore_Attached_Type.TabIndex = 56;
            // 
            // but_GetLicense
            // 
            this.but_GetLicense.BackColor = System.Drawing.Color.PowderBlue;
            this.but_GetLicense.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_GetLicense.FlatAppearance.BorderColor = System.Drawing.Color.LightSeaGreen;
            this.but_GetLicense.FlatAppearance.BorderSize = 2;
            this.but_GetLicense.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.but_GetLicense.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_GetLicense.ForeColor = System.Drawing.SystemColors.WindowText;
            this.but_GetLicense.Location = new System.Drawing.Point(349, 34);
            this.but_GetLicense.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.but_GetLicense.Name = "but_GetLicense";
            this.but_GetLicense.Size = new System.Drawing.Size(86, 28);
            this.but_GetLicense.TabIndex = 48;
            this.but_GetLicense.Text = "&Get License";
            this.but_GetLicense.UseVisualStyleBackColor = false;
            this.but_GetLicense.Click += new System.EventHandler(this.but_GetLicense_Click);
            // 
            // txt_CustomerId
            // 
            this.txt_CustomerId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_CustomerId.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_CustomerId.Location = new System.Drawing.Point(262, 36);
            this.txt_CustomerId.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.txt_CustomerId.MaxLength = 250;
            this.txt_CustomerId.Name = "txt_CustomerId";
            this.txt_CustomerId.Size = new System.Drawing.Size(83, 24);
            this.txt_CustomerId.TabIndex = 46;
            this.txt_CustomerId.TextChanged += new System.EventHandler(this.txt_CustomerId_TextChanged);
            this.txt_CustomerId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_CustomerId_KeyPress);
            // 
            // cb_VerticalType
            // 
            this.cb_VerticalType.BackColor = System.Drawing.Color.White;
            this.cb_VerticalType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cb_VerticalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_VerticalType.FormattingEnabled = true;
            this.cb_VerticalType.Location = new System.Drawing.Point(120, 92);
            this.cb_VerticalType.Name = "cb_VerticalType";
            this.cb_VerticalType.Size = new System.Drawing.Size(315, 25);
            this.cb_VerticalType.TabIndex = 5;
            this.cb_VerticalType.SelectedIndexChanged += new System.EventHandler(this.cb_VerticalType_SelectedIndexChanged);
            // 
            // cb_EditionType
            // 
            this.cb_EditionType.BackColor = System.Drawing.Color.White;
            this.cb_EditionType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cb_EditionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_EditionType.FormattingEnabled = true;
            this.cb_EditionType.Location = new System.Drawing.Point(322, 65);
            this.cb_EditionType.Name = "cb_EditionType";
            this.cb_EditionType.Size = new System.Drawing.Size(113, 25);
            this.cb_EditionType.TabIndex = 4;
            // 
            // cb_LicenseType
            // 
            this.cb_LicenseType.BackColor = System.Drawing.Color.White;
            this.cb_LicenseType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cb_LicenseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_LicenseType.FormattingEnabled = true;
            this.cb_LicenseType.Location = new System.Drawing.Point(120, 65);
            this.cb_LicenseType.Name = "cb_LicenseType";
            this.cb_LicenseType.Size = new System.Drawing.Size(100, 25);
            this.cb_LicenseType.TabIndex = 3;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label21.Location = new System.Drawing.Point(47, 40);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(74, 17);
            this.label21.TabIndex = 55;
            this.label21.Text = "Database";
            // 
            // cb_ServerType
            // 
            this.cb_ServerType.BackColor = System.Drawing.SystemColors.Window;
            this.cb_ServerType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cb_ServerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_ServerType.FormattingEnabled = true;
            this.cb_ServerType.Location = new System.Drawing.Point(542, 32);
            this.cb_ServerType.Name = "cb_ServerType";
            this.cb_ServerType.Size = new System.Drawing.Size(184, 25);
            this.cb_ServerType.TabIndex = 54;
            // 
            // dtp_FinancialYear
            // 
            this.dtp_FinancialYear.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dtp_FinancialYear.CustomFormat = "MMM-yyyy";
            this.dtp_FinancialYear.Font = new System.Drawing.Font("Verdana", 9F);
            this.dtp_FinancialYear.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtp_FinancialYear.Location = new System.Drawing.Point(542, 8);
            this.dtp_FinancialYear.Name = "dtp_FinancialYear";
            this.dtp_FinancialYear.ShowUpDown = true;
            this.dtp_FinancialYear.Size = new System.Drawing.Size(184, 22);
            this.dtp_FinancialYear.TabIndex = 52;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label20.Location = new System.Drawing.Point(442, 11);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(101, 17);
            this.label20.TabIndex = 53;
            this.label20.Text = "Financial Year";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label4.Location = new System.Drawing.Point(46, 11);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(75, 17);
            this.label4.TabIndex = 49;
            this.label4.Text = "Setup for";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label17.Location = new System.Drawing.Point(203, 40);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(60, 17);
            this.label17.TabIndex = 43;
            this.label17.Text = "CRM ID";
            // 
            // lbl_ASAExpairy
            // 
            this.lbl_ASAExpairy.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_ASAExpairy.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lbl_ASAExpairy.Location = new System.Drawing.Point(542, 92);
            this.lbl_ASAExpairy.Name = "lbl_ASAExpairy";
            this.lbl_ASAExpairy.Size = new System.Drawing.Size(184, 24);
            this.lbl_ASAExpairy.TabIndex = 42;
            this.lbl_ASAExpairy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label18.Location = new System.Drawing.Point(456, 98);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(87, 17);
            this.label18.TabIndex = 45;
            this.label18.Text = "ASA Expiry";
            // 
            // lbl_InstallDate
            // 
            this.lbl_InstallDate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_InstallDate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lbl_InstallDate.Location = new System.Drawing.Point(542, 62);
            this.lbl_InstallDate.Name = "lbl_InstallDate";
            this.lbl_InstallDate.Size = new System.Drawing.Size(184, 24);
            this.lbl_InstallDate.TabIndex = 40;
            this.lbl_InstallDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label16.Location = new System.Drawing.Point(455, 68);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(88, 17);
            this.label16.TabIndex = 43;
            this.label16.Text = "Install Date";
            // 
            // lbl_BusinessType
            // 
            this.lbl_BusinessType.AutoSize = true;
            this.lbl_BusinessType.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lbl_BusinessType.Location = new System.Drawing.Point(12, 95);
            this.lbl_BusinessType.Name = "lbl_BusinessType";
            this.lbl_BusinessType.Size = new System.Drawing.Size(109, 17);
            this.lbl_BusinessType.TabIndex = 10;
            this.lbl_BusinessType.Text = "Business Type";
            // 
            // lbl_EditionType
            // 
            this.lbl_EditionType.AutoSize = true;
            this.lbl_EditionType.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lbl_EditionType.Location = new System.Drawing.Point(228, 69);
            this.lbl_EditionType.Name = "lbl_EditionType";
            this.lbl_EditionType.Size = new System.Drawing.Size(94, 17);
            this.lbl_EditionType.TabIndex = 8;
            this.lbl_EditionType.Text = "Edition Type";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label1.Location = new System.Drawing.Point(24, 69);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 17);
            this.label1.TabIndex = 6;
            this.label1.Text = "License Type";
            // 
            // lbl_InstallationPath
            // 
            this.lbl_InstallationPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_InstallationPath.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_InstallationPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl_InstallationPath.ForeColor = System.Drawing.Color.Black;
            this.lbl_InstallationPath.Location = new System.Drawing.Point(120, 222);
            this.lbl_InstallationPath.Name = "lbl_InstallationPath";
            this.lbl_InstallationPath.Size = new System.Drawing.Size(606, 42);
            this.lbl_InstallationPath.TabIndex = 51;
            this.lbl_InstallationPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbl_InstallationPath.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lbl_InstallationPath_MouseDoubleClick);
            this.lbl_InstallationPath.MouseHover += new System.EventHandler(this.lbl_InstallationPath_MouseHover);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label19.Location = new System.Drawing.Point(0, 235);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(121, 17);
            this.label19.TabIndex = 50;
            this.label19.Text = "Installation Path";
            // 
            // gb_CompanyInformation
            // 
            this.gb_CompanyInformation.BackColor = System.Drawing.Color.LightBlue;
            this.gb_CompanyInformation.Controls.Add(this.lbl_InstallationPath);
            this.gb_CompanyInformation.Controls.Add(this.txt_State);
            this.gb_CompanyInformation.Controls.Add(this.txt_City);
            this.gb_CompanyInformation.Controls.Add(this.txt_Pincode);
            this.gb_CompanyInformation.Controls.Add(this.txt_CompanyName);
            this.gb_CompanyInformation.Controls.Add(this.txt_Address);
            this.gb_CompanyInformation.Controls.Add(this.txt_Street);
            this.gb_CompanyInformation.Controls.Add(this.txt_Email);
            this.gb_CompanyInformation.Controls.Add(this.txt_OwnerName);
            this.gb_CompanyInformation.Controls.Add(this.txt_Country);
            this.gb_CompanyInformation.Controls.Add(this.txt_District);
            this.gb_CompanyInformation.Controls.Add(this.txt_Area);
            this.gb_CompanyInformation.Controls.Add(this.label19);
            this.gb_CompanyInformation.Controls.Add(this.txt_GSTNo);
            this.gb_CompanyInformation.Controls.Add(this.label22);
            this.gb_CompanyInformation.Controls.Add(this.label7);
            this.gb_CompanyInformation.Controls.Add(this.label8);
            this.gb_CompanyInformation.Controls.Add(this.label10);
            this.gb_CompanyInformation.Controls.Add(this.label13);
            this.gb_CompanyInformation.Controls.Add(this.label9);
            this.gb_CompanyInformation.Controls.Add(this.label15);
            this.gb_CompanyInformation.Controls.Add(this.label2);
            this.gb_CompanyInformation.Controls.Add(this.label11);
            this.gb_CompanyInformation.Controls.Add(this.txt_Phone);
            this.gb_CompanyInformation.Controls.Add(this.label12);
            this.gb_CompanyInformation.Controls.Add(this.label6);
            this.gb_CompanyInformation.Controls.Add(this.txt_Mobile);
            this.gb_CompanyInformation.Controls.Add(this.label14);
            this.gb_CompanyInformation.Controls.Add(this.label3);
            this.gb_CompanyInformation.Controls.Add(this.label5);
            this.gb_CompanyInformation.Dock = System.Windows.Forms.DockStyle.Top;
            this.gb_CompanyInformation.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.gb_CompanyInformation.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_CompanyInformation.ForeColor = System.Drawing.Color.Red;
            this.gb_CompanyInformation.Location = new System.Drawing.Point(0, 117);
            this.gb_CompanyInformation.Margin = new System.Windows.Forms.Padding(0);
            this.gb_CompanyInformation.Name = "gb_CompanyInformation";
            this.gb_CompanyInformation.Padding = new System.Windows.Forms.Padding(0);
            this.gb_CompanyInformation.Size = new System.Drawing.Size(732, 268);
            this.gb_CompanyInformation.TabIndex = 6;
            this.gb_CompanyInformation.TabStop = false;
            // 
            // txt_State
            // 
            this.txt_State.BackColor = System.Drawing.SystemColors.Control;
            this.txt_State.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_State.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_State.Location = new System.Drawing.Point(120, 195);
            this.txt_State.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.txt_State.MaxLength = 250;
            this.txt_State.Name = "txt_State";
            this.txt_State.ReadOnly = true;
            this.txt_State.Size = new System.Drawing.Size(315, 24);
            this.txt_State.TabIndex = 37;
            // 
            // txt_City
            // 
            this.txt_City.BackColor = System.Drawing.SystemColors.Control;
            this.txt_City.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_City.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_City.Location = new System.Drawing.Point(120, 169);
            this.txt_City.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.txt_City.MaxLength = 250;
            this.txt_City.Name = "txt_City";
            this.txt_City.ReadOnly = true;
            this.txt_City.Size = new System.Drawing.Size(315, 24);
            this.txt_City.TabIndex = 36;
            // 
            // txt_Pincode
            // 
            this.txt_Pincode.BackColor = System.Drawing.SystemColors.Control;
            this.txt_Pincode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_Pincode.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_Pincode.Location = new System.Drawing.Point(120, 143);
            this.txt_Pincode.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.txt_Pincode.MaxLength = 6;
            this.txt_Pincode.Name = "txt_Pincode";
            this.txt_Pincode.ReadOnly = true;
            this.txt_Pincode.Size = new System.Drawing.Size(315, 24);
            this.txt_Pincode.TabIndex = 17;
            this.txt_Pincode.Tag = "";
            // 
            // txt_CompanyName
            // 
            this.txt_CompanyName.BackColor = System.Drawing.SystemColors.Control;
            this.txt_CompanyName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_CompanyName.Enabled = false;
            this.txt_CompanyName.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_CompanyName.Location = new System.Drawing.Point(120, 13);
            this.txt_CompanyName.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.txt_CompanyName.MaxLength = 250;
            this.txt_CompanyName.Name = "txt_CompanyName";
            this.txt_CompanyName.Size = new System.Drawing.Size(315, 24);
            this.txt_CompanyName.TabIndex = 9;
            // 
            // txt_Address
            // 
            this.txt_Address.BackColor = System.Drawing.SystemColors.Control;
            this.txt_Address.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_Address.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_Address.Location = new System.Drawing.Point(120, 117);
            this.txt_Address.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.txt_Address.MaxLength = 250;
            this.txt_Address.Name = "txt_Address";
            this.txt_Address.ReadOnly = true;
            this.txt_Address.Size = new System.Drawing.Size(606, 24);
            this.txt_Address.TabIndex = 15;
            // 
            // txt_Street
            // 
            this.txt_Street.BackColor = System.Drawing.SystemColors.Control;
            this.txt_Street.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_Street.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_Street.Location = new System.Drawing.Point(120, 92);
            this.txt_Street.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.txt_Street.MaxLength = 250;
            this.txt_Street.Name = "txt_Street";
            this.txt_Street.ReadOnly = true;
            this.txt_Street.Size = new System.Drawing.Size(606, 24);
            this.txt_Street.TabIndex = 14;
            // 
            // txt_Email
            // 
            this.txt_Email.BackColor = System.Drawing.SystemColors.Control;
            this.txt_Email.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_Email.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_Email.Location = new System.Drawing.Point(120, 65);
            this.txt_Email.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.txt_Email.MaxLength = 250;
            this.txt_Email.Name = "txt_Email";
            this.txt_Email.ReadOnly = true;
            this.txt_Email.Size = new System.Drawing.Size(315, 24);
            this.txt_Email.TabIndex = 12;
            // 
            // txt_OwnerName
            // 
            this.txt_OwnerName.BackColor = System.Drawing.SystemColors.Control;
            this.txt_OwnerName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_OwnerName.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_OwnerName.Location = new System.Drawing.Point(120, 39);
            this.txt_OwnerName.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.txt_OwnerName.MaxLength = 250;
            this.txt_OwnerName.Name = "txt_OwnerName";
            this.txt_OwnerName.ReadOnly = true;
            this.txt_OwnerName.Size = new System.Drawing.Size(315, 24);
            this.txt_OwnerName.TabIndex = 10;
            // 
            // txt_Country
            // 
            this.txt_Country.BackColor = System.Drawing.SystemColors.Control;
            this.txt_Country.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_Country.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_Country.Location = new System.Drawing.Point(542, 195);
            this.txt_Country.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.txt_Country.MaxLength = 250;
            this.txt_Country.Name = "txt_Country";
            this.txt_Country.ReadOnly = true;
            this.txt_Country.Size = new System.Drawing.Size(184, 24);
            this.txt_Country.TabIndex = 40;
            // 
            // txt_District
            // 
            this.txt_District.BackColor = System.Drawing.SystemColors.Control;
            this.txt_District.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_District.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_District.Location = new System.Drawing.Point(542, 169);
            this.txt_District.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.txt_District.MaxLength = 250;
            this.txt_District.Name = "txt_District";
            this.txt_District.ReadOnly = true;
            this.txt_District.Size = new System.Drawing.Size(184, 24);
            this.txt_District.TabIndex = 39;
            // 
            // txt_Area
            // 
            this.txt_Area.BackColor = System.Drawing.SystemColors.Control;
            this.txt_Area.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_Area.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_Area.Location = new System.Drawing.Point(542, 143);
            this.txt_Area.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.txt_Area.MaxLength = 250;
            this.txt_Area.Name = "txt_Area";
            this.txt_Area.ReadOnly = true;
            this.txt_Area.Size = new System.Drawing.Size(184, 24);
            this.txt_Area.TabIndex = 38;
            // 
            // txt_GSTNo
            // 
            this.txt_GSTNo.BackColor = System.Drawing.SystemColors.Control;
            this.txt_GSTNo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_GSTNo.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_GSTNo.Location = new System.Drawing.Point(542, 13);
            this.txt_GSTNo.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.txt_GSTNo.MaxLength = 15;
            this.txt_GSTNo.Name = "txt_GSTNo";
            this.txt_GSTNo.Size = new System.Drawing.Size(184, 24);
            this.txt_GSTNo.TabIndex = 35;
            this.txt_GSTNo.Text = "0";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label22.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label22.Location = new System.Drawing.Point(481, 17);
            this.label22.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(62, 17);
            this.label22.TabIndex = 34;
            this.label22.Text = "GST No";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label7.Location = new System.Drawing.Point(478, 199);
            this.label7.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 17);
            this.label7.TabIndex = 32;
            this.label7.Text = "Country";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label8.Location = new System.Drawing.Point(75, 199);
            this.label8.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(46, 17);
            this.label8.TabIndex = 14;
            this.label8.Text = "State";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label10.Location = new System.Drawing.Point(503, 147);
            this.label10.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(40, 17);
            this.label10.TabIndex = 16;
            this.label10.Text = "Area";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label13.Location = new System.Drawing.Point(60, 147);
            this.label13.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(61, 17);
            this.label13.TabIndex = 27;
            this.label13.Text = "Pincode";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label9.Location = new System.Drawing.Point(485, 173);
            this.label9.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(58, 17);
            this.label9.TabIndex = 15;
            this.label9.Text = "District";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label15.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label15.Location = new System.Drawing.Point(86, 173);
            this.label15.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(35, 17);
            this.label15.TabIndex = 31;
            this.label15.Text = "City";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label2.Location = new System.Drawing.Point(3, 17);
            this.label2.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(118, 17);
            this.label2.TabIndex = 9;
            this.label2.Text = "Company Name";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label11.Location = new System.Drawing.Point(69, 96);
            this.label11.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(52, 17);
            this.label11.TabIndex = 25;
            this.label11.Text = "Street";
            // 
            // txt_Phone
            // 
            this.txt_Phone.BackColor = System.Drawing.SystemColors.Control;
            this.txt_Phone.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_Phone.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_Phone.Location = new System.Drawing.Point(542, 65);
            this.txt_Phone.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.txt_Phone.MaxLength = 20;
            this.txt_Phone.Name = "txt_Phone";
            this.txt_Phone.ReadOnly = true;
            this.txt_Phone.Size = new System.Drawing.Size(184, 24);
            this.txt_Phone.TabIndex = 13;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label12.Location = new System.Drawing.Point(55, 121);
            this.label12.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(66, 17);
            this.label12.TabIndex = 26;
            this.label12.Text = "Address";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label6.Location = new System.Drawing.Point(77, 69);
            this.label6.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(44, 17);
            this.label6.TabIndex = 12;
            this.label6.Text = "Email";
            // 
            // txt_Mobile
            // 
            this.txt_Mobile.BackColor = System.Drawing.SystemColors.Control;
            this.txt_Mobile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_Mobile.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_Mobile.Location = new System.Drawing.Point(542, 39);
            this.txt_Mobile.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.txt_Mobile.MaxLength = 10;
            this.txt_Mobile.Name = "txt_Mobile";
            this.txt_Mobile.ReadOnly = true;
            this.txt_Mobile.Size = new System.Drawing.Size(184, 24);
            this.txt_Mobile.TabIndex = 11;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label14.Location = new System.Drawing.Point(492, 69);
            this.label14.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(51, 17);
            this.label14.TabIndex = 29;
            this.label14.Text = "Phone";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label3.Location = new System.Drawing.Point(24, 43);
            this.label3.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(97, 17);
            this.label3.TabIndex = 10;
            this.label3.Text = "Owner Name";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label5.Location = new System.Drawing.Point(492, 43);
            this.label5.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(51, 17);
            this.label5.TabIndex = 11;
            this.label5.Text = "Mobile";
            // 
            // but_Register
            // 
            this.but_Register.BackColor = System.Drawing.Color.PowderBlue;
            this.but_Register.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Register.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_Register.FlatAppearance.BorderColor = System.Drawing.Color.LightSeaGreen;
            this.but_Register.FlatAppearance.BorderSize = 2;
            this.but_Register.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.but_Register.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Register.ForeColor = System.Drawing.SystemColors.WindowText;
            this.but_Register.Location = new System.Drawing.Point(0, 0);
            this.but_Register.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.but_Register.Name = "but_Register";
            this.but_Register.Size = new System.Drawing.Size(147, 32);
            this.but_Register.TabIndex = 23;
            this.but_Register.Text = "&Register";
            this.but_Register.UseVisualStyleBackColor = false;
            this.but_Register.Click += new System.EventHandler(this.but_Register_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // but_Close
            // 
            this.but_Close.BackColor = System.Drawing.Color.PowderBlue;
            this.but_Close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Close.Dock = System.Windows.Forms.DockStyle.Right;
            this.but_Close.FlatAppearance.BorderColor = System.Drawing.Color.LightSeaGreen;
            this.but_Close.FlatAppearance.BorderSize = 2;
            this.but_Close.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.but_Close.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Close.ForeColor = System.Drawing.SystemColors.WindowText;
            this.but_Close.Location = new System.Drawing.Point(585, 0);
            this.but_Close.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new System.Drawing.Size(147, 32);
            this.but_Close.TabIndex = 42;
            this.but_Close.Text = "Close";
            this.but_Close.UseVisualStyleBackColor = false;
            this.but_Close.Click += new System.EventHandler(this.but_Close_Click);
            // 
            // rtb_Message
            // 
            this.rtb_Message.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.rtb_Message.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtb_Message.Location = new System.Drawing.Point(0, 411);
            this.rtb_Message.Name = "rtb_Message";
            this.rtb_Message.ReadOnly = true;
            this.rtb_Message.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.rtb_Message.Size = new System.Drawing.Size(732, 95);
            this.rtb_Message.TabIndex = 43;
            this.rtb_Message.Text = "";
            // 
            // panel_Buttons
            // 
            this.panel_Buttons.Controls.Add(this.but_Register);
            this.panel_Buttons.Controls.Add(this.but_Close);
            this.panel_Buttons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_Buttons.Location = new System.Drawing.Point(0, 385);
            this.panel_Buttons.Name = "panel_Buttons";
            this.panel_Buttons.Size = new System.Drawing.Size(732, 32);
            this.panel_Buttons.TabIndex = 44;
            // 
            // mVerticalSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.Color.LightBlue;
            this.ClientSize = new System.Drawing.Size(732, 506);
            this.ControlBox = false;
            this.Controls.Add(this.panel_Buttons);
            this.Controls.Add(this.rtb_Message);
            this.Controls.Add(this.gb_CompanyInformation);
            this.Controls.Add(this.gb_LicenseType);
            this.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "mVerticalSetup";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Setup For New Business";
            this.gb_LicenseType.ResumeLayout(false);
            this.gb_LicenseType.PerformLayout();
            this.gb_CompanyInformation.ResumeLayout(false);
            this.gb_CompanyInformation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panel_Buttons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gb_CompanyInformation;
        private System.Windows.Forms.TextBox txt_GSTNo;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button but_Register;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txt_CompanyName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txt_Phone;
        private System.Windows.Forms.TextBox txt_Mobile;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox gb_LicenseType;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label lbl_ASAExpairy;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label lbl_InstallDate;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label lbl_BusinessType;
        private System.Windows.Forms.ComboBox cb_VerticalType;
        private System.Windows.Forms.Label lbl_EditionType;
        private System.Windows.Forms.ComboBox cb_EditionType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cb_LicenseType;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txt_Pincode;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txt_Address;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txt_Street;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txt_Email;
        private System.Windows.Forms.TextBox txt_OwnerName;
        private System.Windows.Forms.TextBox txt_Country;
        private System.Windows.Forms.TextBox txt_District;
        private System.Windows.Forms.TextBox txt_Area;
        private System.Windows.Forms.TextBox txt_State;
        private System.Windows.Forms.TextBox txt_City;
        private System.Windows.Forms.Button but_GetLicense;
        private System.Windows.Forms.ComboBox cb_InstallationProcessType;
        private System.Windows.Forms.TextBox txt_CustomerId;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lbl_InstallationPath;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.DateTimePicker dtp_FinancialYear;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ComboBox cb_ServerType;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Button but_Close;
        private System.Windows.Forms.Panel panel_Buttons;
        private System.Windows.Forms.RichTextBox rtb_Message;
        private System.Windows.Forms.ComboBox cb_Database_Restore_Attached_Type;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label23;
    }
}
