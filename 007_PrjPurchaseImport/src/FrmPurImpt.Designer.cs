using System;
using System.IO;
using System.Windows.Forms;
using GarreDor.Common;

namespace PrjPurchaseImport
{
    public partial class FrmPurImpt
    {

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.SPMain = new System.Windows.Forms.SplitContainer();
            this.PanMaster = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.GrpSupplier = new System.Windows.Forms.GroupBox();
            this.OptBranch = new System.Windows.Forms.RadioButton();
            this.OptSupplier = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.PanMainMenu = new System.Windows.Forms.Panel();
            this.CmdExit = new System.Windows.Forms.Button();
            this.CmdMapping = new System.Windows.Forms.Button();
            this.CmdImport = new System.Windows.Forms.Button();
            this.OptItemCode = new System.Windows.Forms.RadioButton();
            this.LabSupAddress = new System.Windows.Forms.Label();
            this.OptItemName = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.NUDStatingrow = new System.Windows.Forms.NumericUpDown();
            this.LabSupCode = new System.Windows.Forms.Label();
            this.TxtSupplierName = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.PanMapping = new System.Windows.Forms.Panel();
            this.SCMappping = new System.Windows.Forms.SplitContainer();
            this.label15 = new System.Windows.Forms.Label();
            this.labdesc = new System.Windows.Forms.Label();
            this.BtnCVSimport = new System.Windows.Forms.Button();
            this.Cboexpformat = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.CmdMapCancel = new System.Windows.Forms.Button();
            this.CmdMapSave = new System.Windows.Forms.Button();
            this.cmdMapView = new System.Windows.Forms.Button();
            this.CmdMapBrowse = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.TxtMapPath = new System.Windows.Forms.TextBox();
            this.SPMappingGrid = new System.Windows.Forms.SplitContainer();
            this.DvgMapColumn = new System.Windows.Forms.DataGridView();
            this.DgvMappexcel = new System.Windows.Forms.DataGridView();
            this.PanImport = new System.Windows.Forms.Panel();
            this.SCImportMain = new System.Windows.Forms.SplitContainer();
            this.CmdDelete = new System.Windows.Forms.Button();
            this.DTPInvDate = new System.Windows.Forms.DateTimePicker();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.txtCashDisc = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.TxtInvAmt = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.TxtInvNo = new System.Windows.Forms.TextBox();
            this.CmdCancel = new System.Windows.Forms.Button();
            this.CmdImportSave = new System.Windows.Forms.Button();
            this.CmdImportView = new System.Windows.Forms.Button();
            this.CmdImportBrowse = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.TxtImportPath = new System.Windows.Forms.TextBox();
            this.SPImportGrid = new System.Windows.Forms.SplitContainer();
            this.DgvExcelInv = new System.Windows.Forms.DataGridView();
            this.Labgoods = new System.Windows.Forms.Label();
            this.labtotalfree = new System.Windows.Forms.Label();
            this.LabTotalQty = new System.Windows.Forms.Label();
            this.labNoofItem = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.LabReset = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.SPMain)).BeginInit();
            this.SPMain.Panel1.SuspendLayout();
            this.SPMain.Panel2.SuspendLayout();
            this.SPMain.SuspendLayout();
            this.PanMaster.SuspendLayout();
            this.GrpSupplier.SuspendLayout();
            this.PanMainMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUDStatingrow)).BeginInit();
            this.PanMapping.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SCMappping)).BeginInit();
            this.SCMappping.Panel1.SuspendLayout();
            this.SCMappping.Panel2.SuspendLayout();
            this.SCMappping.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SPMappingGrid)).BeginInit();
            this.SPMappingGrid.Panel1.SuspendLayout();
            this.SPMappingGrid.Panel2.SuspendLayout();
            this.SPMappingGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DvgMapColumn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DgvMappexcel)).BeginInit();
            this.PanImport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SCImportMain)).BeginInit();
            this.SCImportMain.Panel1.SuspendLayout();
            this.SCImportMain.Panel2.SuspendLayout();
            this.SCImportMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SPImportGrid)).BeginInit();
            this.SPImportGrid.Panel1.SuspendLayout();
            this.SPImportGrid.Panel2.SuspendLayout();
            this.SPImportGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DgvExcelInv)).BeginInit();
            this.SuspendLayout();
            // 
            // SPMain
            // 
            this.SPMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SPMain.IsSplitterFixed = true;
            this.SPMain.Location = new System.Drawing.Point(0, 0);
            this.SPMain.Margin = new System.Windows.Forms.Padding(4);
            this.SPMain.Name = "SPMain";
            this.SPMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // SPMain.Panel1
            // 
            this.SPMain.Panel1.Controls.Add(this.PanMaster);
            // 
            // SPMain.Panel2
            // 
            this.SPMain.Panel2.Controls.Add(this.PanMapping);
            this.SPMain.Size = new System.Drawing.Size(1028, 749);
            this.SPMain.SplitterDistance = 73;
            this.SPMain.SplitterWidth = 1;
            this.SPMain.TabIndex = 0;
            // 
            // PanMaster
            // 
            this.PanMaster.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PanMaster.Controls.Add(this.button1);
            this.PanMaster.Controls.Add(this.GrpSupplier);
            this.PanMaster.Controls.Add(this.label1);
            this.PanMaster.Controls.Add(this.PanMainMenu);
            this.PanMaster.Controls.Add(this.OptItemCode);
            this.PanMaster.Controls.Add(this.LabSupAddress);
            this.PanMaster.Controls.Add(this.OptItemName);
            this.PanMaster.Controls.Add(this.label3);
            this.PanMaster.Controls.Add(this.NUDStatingrow);
            this.PanMaster.Controls.Add(this.LabSupCode);
            this.PanMaster.Controls.Add(this.TxtSupplierName);
            this.PanMaster.Controls.Add(this.label7);
            this.PanMaster.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanMaster.Location = new System.Drawing.Point(0, 0);
            this.PanMaster.Margin = new System.Windows.Forms.Padding(4);
            this.PanMaster.Name = "PanMaster";
            this.PanMaster.Size = new System.Drawing.Size(1028, 73);
            this.PanMaster.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(869, 9);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(41, 43);
            this.button1.TabIndex = 22;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // GrpSupplier
            // 
            this.GrpSupplier.Controls.Add(this.OptBranch);
            this.GrpSupplier.Controls.Add(this.OptSupplier);
            this.GrpSupplier.Location = new System.Drawing.Point(2, -1);
            this.GrpSupplier.Name = "GrpSupplier";
            this.GrpSupplier.Size = new System.Drawing.Size(114, 66);
            this.GrpSupplier.TabIndex = 21;
            this.GrpSupplier.TabStop = false;
            // 
            // OptBranch
            // 
            this.OptBranch.AutoSize = true;
            this.OptBranch.Location = new System.Drawing.Point(9, 30);
            this.OptBranch.Name = "OptBranch";
            this.OptBranch.Size = new System.Drawing.Size(71, 20);
            this.OptBranch.TabIndex = 17;
            this.OptBranch.Text = "Branch";
            this.OptBranch.UseVisualStyleBackColor = true;
            this.OptBranch.CheckedChanged += new System.EventHandler(this.OptBranch_CheckedChanged);
            this.OptBranch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OptSupplier_KeyDown);
            // 
            // OptSupplier
            // 
            this.OptSupplier.AutoSize = true;
            this.OptSupplier.Checked = true;
            this.OptSupplier.Location = new System.Drawing.Point(9, 12);
            this.OptSupplier.Name = "OptSupplier";
            this.OptSupplier.Size = new System.Drawing.Size(78, 20);
            this.OptSupplier.TabIndex = 16;
            this.OptSupplier.TabStop = true;
            this.OptSupplier.Text = "Supplier";
            this.OptSupplier.UseVisualStyleBackColor = true;
            this.OptSupplier.CheckedChanged += new System.EventHandler(this.OptSupplier_CheckedChanged);
            this.OptSupplier.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OptSupplier_KeyDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(890, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(137, 16);
            this.label1.TabIndex = 14;
            this.label1.Text = "Item Map Based On";
            this.label1.Visible = false;
            // 
            // PanMainMenu
            // 
            this.PanMainMenu.Controls.Add(this.CmdExit);
            this.PanMainMenu.Controls.Add(this.CmdMapping);
            this.PanMainMenu.Controls.Add(this.CmdImport);
            this.PanMainMenu.Location = new System.Drawing.Point(430, 3);
            this.PanMainMenu.Name = "PanMainMenu";
            this.PanMainMenu.Size = new System.Drawing.Size(433, 36);
            this.PanMainMenu.TabIndex = 20;
            this.PanMainMenu.Visible = false;
            // 
            // CmdExit
            // 
            this.CmdExit.BackColor = System.Drawing.Color.Navy;
            this.CmdExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdExit.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdExit.ForeColor = System.Drawing.Color.White;
            this.CmdExit.Location = new System.Drawing.Point(285, 2);
            this.CmdExit.Margin = new System.Windows.Forms.Padding(4);
            this.CmdExit.Name = "CmdExit";
            this.CmdExit.Size = new System.Drawing.Size(135, 29);
            this.CmdExit.TabIndex = 19;
            this.CmdExit.Text = "&Exit";
            this.CmdExit.UseVisualStyleBackColor = false;
            this.CmdExit.Click += new System.EventHandler(this.CmdExit_Click);
            // 
            // CmdMapping
            // 
            this.CmdMapping.BackColor = System.Drawing.Color.Navy;
            this.CmdMapping.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdMapping.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdMapping.ForeColor = System.Drawing.Color.White;
            this.CmdMapping.Location = new System.Drawing.Point(4, 2);
            this.CmdMapping.Margin = new System.Windows.Forms.Padding(4);
            this.CmdMapping.Name = "CmdMapping";
            this.CmdMapping.Size = new System.Drawing.Size(135, 29);
            this.CmdMapping.TabIndex = 17;
            this.CmdMapping.Text = "&Mapping";
            this.CmdMapping.UseVisualStyleBackColor = false;
            this.CmdMapping.Click += new System.EventHandler(this.CmdMapping_Click);
            // 
            // CmdImport
            // 
            this.CmdImport.BackColor = System.Drawing.Color.Navy;
            this.CmdImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdImport.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdImport.ForeColor = System.Drawing.Color.White;
            this.CmdImport.Location = new System.Drawing.Point(142, 2);
            this.CmdImport.Margin = new System.Windows.Forms.Padding(4);
            this.CmdImport.Name = "CmdImport";
            this.CmdImport.Size = new System.Drawing.Size(135, 29);
            this.CmdImport.TabIndex = 18;
            this.CmdImport.Text = "&Import";
            this.CmdImport.UseVisualStyleBackColor = false;
            this.CmdImport.Click += new System.EventHandler(this.button1_Click);
            // 
            // OptItemCode
            // 
            this.OptItemCode.AutoSize = true;
            this.OptItemCode.Checked = true;
            this.OptItemCode.Location = new System.Drawing.Point(919, 26);
            this.OptItemCode.Name = "OptItemCode";
            this.OptItemCode.Size = new System.Drawing.Size(94, 20);
            this.OptItemCode.TabIndex = 15;
            this.OptItemCode.TabStop = true;
            this.OptItemCode.Text = "Item Code";
            this.OptItemCode.UseVisualStyleBackColor = true;
            this.OptItemCode.Visible = false;
            // 
            // LabSupAddress
            // 
            this.LabSupAddress.AutoSize = true;
            this.LabSupAddress.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabSupAddress.Location = new System.Drawing.Point(126, 39);
            this.LabSupAddress.Name = "LabSupAddress";
            this.LabSupAddress.Size = new System.Drawing.Size(104, 13);
            this.LabSupAddress.TabIndex = 13;
            this.LabSupAddress.Text = "Supplier Address";
            // 
            // OptItemName
            // 
            this.OptItemName.AutoSize = true;
            this.OptItemName.Location = new System.Drawing.Point(916, 9);
            this.OptItemName.Name = "OptItemName";
            this.OptItemName.Size = new System.Drawing.Size(97, 20);
            this.OptItemName.TabIndex = 16;
            this.OptItemName.Text = "Item Name";
            this.OptItemName.UseVisualStyleBackColor = true;
            this.OptItemName.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(348, 46);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(93, 16);
            this.label3.TabIndex = 19;
            this.label3.Text = "Starting Row";
            this.label3.Visible = false;
            // 
            // NUDStatingrow
            // 
            this.NUDStatingrow.Location = new System.Drawing.Point(277, 39);
            this.NUDStatingrow.Name = "NUDStatingrow";
            this.NUDStatingrow.Size = new System.Drawing.Size(39, 23);
            this.NUDStatingrow.TabIndex = 20;
            this.NUDStatingrow.Visible = false;
            this.NUDStatingrow.ValueChanged += new System.EventHandler(this.NUDStatingrow_ValueChanged);
            // 
            // LabSupCode
            // 
            this.LabSupCode.AutoSize = true;
            this.LabSupCode.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabSupCode.Location = new System.Drawing.Point(126, 26);
            this.LabSupCode.Name = "LabSupCode";
            this.LabSupCode.Size = new System.Drawing.Size(88, 13);
            this.LabSupCode.TabIndex = 12;
            this.LabSupCode.Text = "Supplier Code";
            // 
            // TxtSupplierName
            // 
            this.TxtSupplierName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TxtSupplierName.Location = new System.Drawing.Point(161, 1);
            this.TxtSupplierName.Margin = new System.Windows.Forms.Padding(4);
            this.TxtSupplierName.Name = "TxtSupplierName";
            this.TxtSupplierName.Size = new System.Drawing.Size(262, 23);
            this.TxtSupplierName.TabIndex = 11;
            this.TxtSupplierName.TextChanged += new System.EventHandler(this.TxtSupplierName_TextChanged);
            this.TxtSupplierName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtSupplierName_KeyDown);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(122, 3);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(44, 16);
            this.label7.TabIndex = 10;
            this.label7.Text = "Name";
            // 
            // PanMapping
            // 
            this.PanMapping.Controls.Add(this.SCMappping);
            this.PanMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanMapping.Location = new System.Drawing.Point(0, 0);
            this.PanMapping.Name = "PanMapping";
            this.PanMapping.Size = new System.Drawing.Size(1028, 675);
            this.PanMapping.TabIndex = 2;
            // 
            // SCMappping
            // 
            this.SCMappping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SCMappping.Location = new System.Drawing.Point(0, 0);
            this.SCMappping.Name = "SCMappping";
            this.SCMappping.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // SCMappping.Panel1
            // 
            this.SCMappping.Panel1.Controls.Add(this.LabReset);
            this.SCMappping.Panel1.Controls.Add(this.label15);
            this.SCMappping.Panel1.Controls.Add(this.labdesc);
            this.SCMappping.Panel1.Controls.Add(this.BtnCVSimport);
            this.SCMappping.Panel1.Controls.Add(this.Cboexpformat);
            this.SCMappping.Panel1.Controls.Add(this.label14);
            this.SCMappping.Panel1.Controls.Add(this.CmdMapCancel);
            this.SCMappping.Panel1.Controls.Add(this.CmdMapSave);
            this.SCMappping.Panel1.Controls.Add(this.cmdMapView);
            this.SCMappping.Panel1.Controls.Add(this.CmdMapBrowse);
            this.SCMappping.Panel1.Controls.Add(this.label2);
            this.SCMappping.Panel1.Controls.Add(this.TxtMapPath);
            // 
            // SCMappping.Panel2
            // 
            this.SCMappping.Panel2.Controls.Add(this.SPMappingGrid);
            this.SCMappping.Size = new System.Drawing.Size(1028, 675);
            this.SCMappping.SplitterDistance = 55;
            this.SCMappping.TabIndex = 1;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label15.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.label15.Location = new System.Drawing.Point(12, 32);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(259, 16);
            this.label15.TabIndex = 28;
            this.label15.Text = "Map Tax /GST Perc or CGST && SGST";
            // 
            // labdesc
            // 
            this.labdesc.AutoSize = true;
            this.labdesc.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labdesc.ForeColor = System.Drawing.Color.Red;
            this.labdesc.Location = new System.Drawing.Point(447, 34);
            this.labdesc.Name = "labdesc";
            this.labdesc.Size = new System.Drawing.Size(35, 16);
            this.labdesc.TabIndex = 27;
            this.labdesc.Text = "***";
            this.labdesc.Visible = false;
            // 
            // BtnCVSimport
            // 
            this.BtnCVSimport.BackColor = System.Drawing.Color.Navy;
            this.BtnCVSimport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnCVSimport.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCVSimport.ForeColor = System.Drawing.Color.White;
            this.BtnCVSimport.Location = new System.Drawing.Point(816, 4);
            this.BtnCVSimport.Margin = new System.Windows.Forms.Padding(4);
            this.BtnCVSimport.Name = "BtnCVSimport";
            this.BtnCVSimport.Size = new System.Drawing.Size(163, 26);
            this.BtnCVSimport.TabIndex = 26;
            this.BtnCVSimport.Text = "Import CSV &Template";
            this.BtnCVSimport.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.BtnCVSimport.UseVisualStyleBackColor = false;
            this.BtnCVSimport.Click += new System.EventHandler(this.BtnCVSimport_Click);
            // 
            // Cboexpformat
            // 
            this.Cboexpformat.FormattingEnabled = true;
            this.Cboexpformat.Items.AddRange(new object[] {
            "MM/dd/yyyy",
            "dd/MM/yyyy",
            "MM/yyyy",
            "MMM/yyyy",
            "yyyy-MM-dd",
            "dd-MM-yyyy",
            "ddMMyyyy",
            "MMddyyyy"});
            this.Cboexpformat.Location = new System.Drawing.Point(575, 6);
            this.Cboexpformat.Name = "Cboexpformat";
            this.Cboexpformat.Size = new System.Drawing.Size(121, 24);
            this.Cboexpformat.TabIndex = 25;
            this.toolTip1.SetToolTip(this.Cboexpformat, "Month - M  MM MMM MMMM\r\nYear -  yy       yyy    yyyy\r\nDay -  d     dd [optional]");
            this.Cboexpformat.SelectedIndexChanged += new System.EventHandler(this.Cboexpformat_SelectedIndexChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(444, 7);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(118, 16);
            this.label14.TabIndex = 24;
            this.label14.Text = "Exp.Date Format";
            // 
            // CmdMapCancel
            // 
            this.CmdMapCancel.BackColor = System.Drawing.Color.Navy;
            this.CmdMapCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdMapCancel.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdMapCancel.ForeColor = System.Drawing.Color.White;
            this.CmdMapCancel.Location = new System.Drawing.Point(717, 27);
            this.CmdMapCancel.Margin = new System.Windows.Forms.Padding(4);
            this.CmdMapCancel.Name = "CmdMapCancel";
            this.CmdMapCancel.Size = new System.Drawing.Size(94, 25);
            this.CmdMapCancel.TabIndex = 23;
            this.CmdMapCancel.Text = "&Cancel";
            this.CmdMapCancel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdMapCancel.UseVisualStyleBackColor = false;
            this.CmdMapCancel.Click += new System.EventHandler(this.CmdMapCancel_Click);
            // 
            // CmdMapSave
            // 
            this.CmdMapSave.BackColor = System.Drawing.Color.Navy;
            this.CmdMapSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdMapSave.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdMapSave.ForeColor = System.Drawing.Color.White;
            this.CmdMapSave.Location = new System.Drawing.Point(717, 2);
            this.CmdMapSave.Margin = new System.Windows.Forms.Padding(4);
            this.CmdMapSave.Name = "CmdMapSave";
            this.CmdMapSave.Size = new System.Drawing.Size(94, 25);
            this.CmdMapSave.TabIndex = 22;
            this.CmdMapSave.Text = "&Save";
            this.CmdMapSave.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdMapSave.UseVisualStyleBackColor = false;
            this.CmdMapSave.Click += new System.EventHandler(this.CmdMapSave_Click);
            // 
            // cmdMapView
            // 
            this.cmdMapView.BackColor = System.Drawing.Color.Navy;
            this.cmdMapView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdMapView.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdMapView.ForeColor = System.Drawing.Color.White;
            this.cmdMapView.Location = new System.Drawing.Point(342, 27);
            this.cmdMapView.Margin = new System.Windows.Forms.Padding(4);
            this.cmdMapView.Name = "cmdMapView";
            this.cmdMapView.Size = new System.Drawing.Size(94, 25);
            this.cmdMapView.TabIndex = 21;
            this.cmdMapView.Text = "&View";
            this.cmdMapView.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.cmdMapView.UseVisualStyleBackColor = false;
            this.cmdMapView.Click += new System.EventHandler(this.cmdMapView_Click);
            // 
            // CmdMapBrowse
            // 
            this.CmdMapBrowse.BackColor = System.Drawing.Color.Navy;
            this.CmdMapBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdMapBrowse.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdMapBrowse.ForeColor = System.Drawing.Color.White;
            this.CmdMapBrowse.Location = new System.Drawing.Point(342, 2);
            this.CmdMapBrowse.Margin = new System.Windows.Forms.Padding(4);
            this.CmdMapBrowse.Name = "CmdMapBrowse";
            this.CmdMapBrowse.Size = new System.Drawing.Size(94, 25);
            this.CmdMapBrowse.TabIndex = 18;
            this.CmdMapBrowse.Text = "&Browse";
            this.CmdMapBrowse.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdMapBrowse.UseVisualStyleBackColor = false;
            this.CmdMapBrowse.Click += new System.EventHandler(this.CmdMapBrowse_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 16);
            this.label2.TabIndex = 13;
            this.label2.Text = "Excel Path";
            // 
            // TxtMapPath
            // 
            this.TxtMapPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TxtMapPath.Location = new System.Drawing.Point(96, 7);
            this.TxtMapPath.Margin = new System.Windows.Forms.Padding(4);
            this.TxtMapPath.Name = "TxtMapPath";
            this.TxtMapPath.Size = new System.Drawing.Size(238, 23);
            this.TxtMapPath.TabIndex = 12;
            // 
            // SPMappingGrid
            // 
            this.SPMappingGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SPMappingGrid.IsSplitterFixed = true;
            this.SPMappingGrid.Location = new System.Drawing.Point(0, 0);
            this.SPMappingGrid.Name = "SPMappingGrid";
            // 
            // SPMappingGrid.Panel1
            // 
            this.SPMappingGrid.Panel1.Controls.Add(this.DvgMapColumn);
            // 
            // SPMappingGrid.Panel2
            // 
            this.SPMappingGrid.Panel2.Controls.Add(this.DgvMappexcel);
            this.SPMappingGrid.Size = new System.Drawing.Size(1028, 616);
            this.SPMappingGrid.SplitterDistance = 298;
            this.SPMappingGrid.SplitterWidth = 5;
            this.SPMappingGrid.TabIndex = 0;
            // 
            // DvgMapColumn
            // 
            this.DvgMapColumn.AllowDrop = true;
            this.DvgMapColumn.AllowUserToAddRows = false;
            this.DvgMapColumn.AllowUserToDeleteRows = false;
            this.DvgMapColumn.AllowUserToResizeColumns = false;
            this.DvgMapColumn.AllowUserToResizeRows = false;
            this.DvgMapColumn.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DvgMapColumn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DvgMapColumn.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.DvgMapColumn.Location = new System.Drawing.Point(0, 0);
            this.DvgMapColumn.Name = "DvgMapColumn";
            this.DvgMapColumn.ReadOnly = true;
            this.DvgMapColumn.RowHeadersVisible = false;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DvgMapColumn.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DvgMapColumn.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.DvgMapColumn.Size = new System.Drawing.Size(298, 616);
            this.DvgMapColumn.TabIndex = 0;
            this.DvgMapColumn.DragDrop += new System.Windows.Forms.DragEventHandler(this.DvgMapColumn_DragDrop);
            this.DvgMapColumn.DragEnter += new System.Windows.Forms.DragEventHandler(this.DvgMapColumn_DragEnter);
            this.DvgMapColumn.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DvgMapColumn_KeyDown);
            // 
            // DgvMappexcel
            // 
            this.DgvMappexcel.AllowUserToAddRows = false;
            this.DgvMappexcel.AllowUserToDeleteRows = false;
            this.DgvMappexcel.AllowUserToResizeColumns = false;
            this.DgvMappexcel.AllowUserToResizeRows = false;
            this.DgvMappexcel.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DgvMappexcel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DgvMappexcel.Location = new System.Drawing.Point(0, 0);
            this.DgvMappexcel.MultiSelect = false;
            this.DgvMappexcel.Name = "DgvMappexcel";
            this.DgvMappexcel.ReadOnly = true;
            this.DgvMappexcel.RowHeadersVisible = false;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DgvMappexcel.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.DgvMappexcel.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.DgvMappexcel.Size = new System.Drawing.Size(725, 616);
            this.DgvMappexcel.TabIndex = 1;
            this.DgvMappexcel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DgvMappexcel_MouseDown);
            // 
            // PanImport
            // 
            this.PanImport.Controls.Add(this.SCImportMain);
            this.PanImport.Location = new System.Drawing.Point(156, 226);
            this.PanImport.Name = "PanImport";
            this.PanImport.Size = new System.Drawing.Size(1028, 675);
            this.PanImport.TabIndex = 1;
            // 
            // SCImportMain
            // 
            this.SCImportMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SCImportMain.Location = new System.Drawing.Point(0, 0);
            this.SCImportMain.Name = "SCImportMain";
            this.SCImportMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // SCImportMain.Panel1
            // 
            this.SCImportMain.Panel1.Controls.Add(this.CmdDelete);
            this.SCImportMain.Panel1.Controls.Add(this.DTPInvDate);
            this.SCImportMain.Panel1.Controls.Add(this.label13);
            this.SCImportMain.Panel1.Controls.Add(this.label12);
            this.SCImportMain.Panel1.Controls.Add(this.txtCashDisc);
            this.SCImportMain.Panel1.Controls.Add(this.label11);
            this.SCImportMain.Panel1.Controls.Add(this.TxtInvAmt);
            this.SCImportMain.Panel1.Controls.Add(this.label10);
            this.SCImportMain.Panel1.Controls.Add(this.TxtInvNo);
            this.SCImportMain.Panel1.Controls.Add(this.CmdCancel);
            this.SCImportMain.Panel1.Controls.Add(this.CmdImportSave);
            this.SCImportMain.Panel1.Controls.Add(this.CmdImportView);
            this.SCImportMain.Panel1.Controls.Add(this.CmdImportBrowse);
            this.SCImportMain.Panel1.Controls.Add(this.label5);
            this.SCImportMain.Panel1.Controls.Add(this.TxtImportPath);
            // 
            // SCImportMain.Panel2
            // 
            this.SCImportMain.Panel2.Controls.Add(this.SPImportGrid);
            this.SCImportMain.Size = new System.Drawing.Size(1028, 675);
            this.SCImportMain.SplitterDistance = 70;
            this.SCImportMain.TabIndex = 2;
            // 
            // CmdDelete
            // 
            this.CmdDelete.BackColor = System.Drawing.Color.Navy;
            this.CmdDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdDelete.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdDelete.ForeColor = System.Drawing.Color.White;
            this.CmdDelete.Location = new System.Drawing.Point(829, 7);
            this.CmdDelete.Margin = new System.Windows.Forms.Padding(4);
            this.CmdDelete.Name = "CmdDelete";
            this.CmdDelete.Size = new System.Drawing.Size(195, 28);
            this.CmdDelete.TabIndex = 31;
            this.CmdDelete.Text = "&Pending Invoice";
            this.CmdDelete.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdDelete.UseVisualStyleBackColor = false;
            this.CmdDelete.Click += new System.EventHandler(this.CmdDelete_Click);
            // 
            // DTPInvDate
            // 
            this.DTPInvDate.CustomFormat = "dd/MM/yyyy";
            this.DTPInvDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DTPInvDate.Location = new System.Drawing.Point(457, 38);
            this.DTPInvDate.Name = "DTPInvDate";
            this.DTPInvDate.Size = new System.Drawing.Size(127, 20);
            this.DTPInvDate.TabIndex = 25;
            this.DTPInvDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtInvNo_KeyDown);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(386, 42);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(48, 13);
            this.label13.TabIndex = 30;
            this.label13.Text = "Inv.Date";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(610, 15);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(66, 13);
            this.label12.TabIndex = 29;
            this.label12.Text = "Cash.Disc %";
            // 
            // txtCashDisc
            // 
            this.txtCashDisc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCashDisc.Location = new System.Drawing.Point(707, 10);
            this.txtCashDisc.Margin = new System.Windows.Forms.Padding(4);
            this.txtCashDisc.Name = "txtCashDisc";
            this.txtCashDisc.Size = new System.Drawing.Size(111, 20);
            this.txtCashDisc.TabIndex = 26;
            this.txtCashDisc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtInvNo_KeyDown);
            this.txtCashDisc.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCashDisc_KeyPress);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(613, 43);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(61, 13);
            this.label11.TabIndex = 27;
            this.label11.Text = "Inv.Amount";
            // 
            // TxtInvAmt
            // 
            this.TxtInvAmt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TxtInvAmt.Location = new System.Drawing.Point(707, 38);
            this.TxtInvAmt.Margin = new System.Windows.Forms.Padding(4);
            this.TxtInvAmt.Name = "TxtInvAmt";
            this.TxtInvAmt.Size = new System.Drawing.Size(111, 20);
            this.TxtInvAmt.TabIndex = 27;
            this.TxtInvAmt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtInvNo_KeyDown);
            this.TxtInvAmt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCashDisc_KeyPress);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(386, 17);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(39, 13);
            this.label10.TabIndex = 25;
            this.label10.Text = "Inv.No";
            // 
            // TxtInvNo
            // 
            this.TxtInvNo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TxtInvNo.Location = new System.Drawing.Point(457, 10);
            this.TxtInvNo.Margin = new System.Windows.Forms.Padding(4);
            this.TxtInvNo.Name = "TxtInvNo";
            this.TxtInvNo.Size = new System.Drawing.Size(127, 20);
            this.TxtInvNo.TabIndex = 24;
            this.TxtInvNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtInvNo_KeyDown);
            // 
            // CmdCancel
            // 
            this.CmdCancel.BackColor = System.Drawing.Color.Navy;
            this.CmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdCancel.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdCancel.ForeColor = System.Drawing.Color.White;
            this.CmdCancel.Location = new System.Drawing.Point(931, 36);
            this.CmdCancel.Margin = new System.Windows.Forms.Padding(4);
            this.CmdCancel.Name = "CmdCancel";
            this.CmdCancel.Size = new System.Drawing.Size(93, 25);
            this.CmdCancel.TabIndex = 23;
            this.CmdCancel.Text = "&Cancel";
            this.CmdCancel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdCancel.UseVisualStyleBackColor = false;
            this.CmdCancel.Click += new System.EventHandler(this.CmdCancel_Click);
            // 
            // CmdImportSave
            // 
            this.CmdImportSave.BackColor = System.Drawing.Color.Navy;
            this.CmdImportSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdImportSave.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdImportSave.ForeColor = System.Drawing.Color.White;
            this.CmdImportSave.Location = new System.Drawing.Point(829, 36);
            this.CmdImportSave.Margin = new System.Windows.Forms.Padding(4);
            this.CmdImportSave.Name = "CmdImportSave";
            this.CmdImportSave.Size = new System.Drawing.Size(94, 25);
            this.CmdImportSave.TabIndex = 28;
            this.CmdImportSave.Text = "&Save";
            this.CmdImportSave.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdImportSave.UseVisualStyleBackColor = false;
            this.CmdImportSave.Click += new System.EventHandler(this.CmdImportSave_Click);
            // 
            // CmdImportView
            // 
            this.CmdImportView.BackColor = System.Drawing.Color.Navy;
            this.CmdImportView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdImportView.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdImportView.ForeColor = System.Drawing.Color.White;
            this.CmdImportView.Location = new System.Drawing.Point(287, 39);
            this.CmdImportView.Margin = new System.Windows.Forms.Padding(4);
            this.CmdImportView.Name = "CmdImportView";
            this.CmdImportView.Size = new System.Drawing.Size(86, 25);
            this.CmdImportView.TabIndex = 21;
            this.CmdImportView.Text = "&View";
            this.CmdImportView.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdImportView.UseVisualStyleBackColor = false;
            this.CmdImportView.Click += new System.EventHandler(this.CmdImportView_Click);
            // 
            // CmdImportBrowse
            // 
            this.CmdImportBrowse.BackColor = System.Drawing.Color.Navy;
            this.CmdImportBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdImportBrowse.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdImportBrowse.ForeColor = System.Drawing.Color.White;
            this.CmdImportBrowse.Location = new System.Drawing.Point(287, 10);
            this.CmdImportBrowse.Margin = new System.Windows.Forms.Padding(4);
            this.CmdImportBrowse.Name = "CmdImportBrowse";
            this.CmdImportBrowse.Size = new System.Drawing.Size(86, 25);
            this.CmdImportBrowse.TabIndex = 18;
            this.CmdImportBrowse.Text = "&Browse";
            this.CmdImportBrowse.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdImportBrowse.UseVisualStyleBackColor = false;
            this.CmdImportBrowse.Click += new System.EventHandler(this.CmdImportBrowse_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 12);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(58, 13);
            this.label5.TabIndex = 13;
            this.label5.Text = "Excel Path";
            // 
            // TxtImportPath
            // 
            this.TxtImportPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TxtImportPath.Location = new System.Drawing.Point(79, 10);
            this.TxtImportPath.Margin = new System.Windows.Forms.Padding(4);
            this.TxtImportPath.Name = "TxtImportPath";
            this.TxtImportPath.Size = new System.Drawing.Size(200, 20);
            this.TxtImportPath.TabIndex = 12;
            // 
            // SPImportGrid
            // 
            this.SPImportGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SPImportGrid.IsSplitterFixed = true;
            this.SPImportGrid.Location = new System.Drawing.Point(0, 0);
            this.SPImportGrid.Name = "SPImportGrid";
            this.SPImportGrid.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // SPImportGrid.Panel1
            // 
            this.SPImportGrid.Panel1.Controls.Add(this.DgvExcelInv);
            // 
            // SPImportGrid.Panel2
            // 
            this.SPImportGrid.Panel2.Controls.Add(this.Labgoods);
            this.SPImportGrid.Panel2.Controls.Add(this.labtotalfree);
            this.SPImportGrid.Panel2.Controls.Add(this.LabTotalQty);
            this.SPImportGrid.Panel2.Controls.Add(this.labNoofItem);
            this.SPImportGrid.Panel2.Controls.Add(this.label9);
            this.SPImportGrid.Panel2.Controls.Add(this.label6);
            this.SPImportGrid.Panel2.Controls.Add(this.label8);
            this.SPImportGrid.Panel2.Controls.Add(this.label4);
            this.SPImportGrid.Size = new System.Drawing.Size(1028, 601);
            this.SPImportGrid.SplitterDistance = 560;
            this.SPImportGrid.SplitterWidth = 5;
            this.SPImportGrid.TabIndex = 0;
            // 
            // DgvExcelInv
            // 
            this.DgvExcelInv.AllowUserToAddRows = false;
            this.DgvExcelInv.AllowUserToDeleteRows = false;
            this.DgvExcelInv.AllowUserToResizeRows = false;
            this.DgvExcelInv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DgvExcelInv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DgvExcelInv.Location = new System.Drawing.Point(0, 0);
            this.DgvExcelInv.Name = "DgvExcelInv";
            this.DgvExcelInv.ReadOnly = true;
            this.DgvExcelInv.RowHeadersVisible = false;
            this.DgvExcelInv.Size = new System.Drawing.Size(1028, 560);
            this.DgvExcelInv.TabIndex = 0;
            this.DgvExcelInv.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgvExcelInv_CellContentClick);
            this.DgvExcelInv.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DgvExcelInv_KeyDown);
            // 
            // Labgoods
            // 
            this.Labgoods.AutoSize = true;
            this.Labgoods.Location = new System.Drawing.Point(872, 9);
            this.Labgoods.Name = "Labgoods";
            this.Labgoods.Size = new System.Drawing.Size(54, 13);
            this.Labgoods.TabIndex = 29;
            this.Labgoods.Text = "Labgoods";
            // 
            // labtotalfree
            // 
            this.labtotalfree.AutoSize = true;
            this.labtotalfree.Location = new System.Drawing.Point(556, 9);
            this.labtotalfree.Name = "labtotalfree";
            this.labtotalfree.Size = new System.Drawing.Size(59, 13);
            this.labtotalfree.TabIndex = 28;
            this.labtotalfree.Text = "labtotalfree";
            // 
            // LabTotalQty
            // 
            this.LabTotalQty.AutoSize = true;
            this.LabTotalQty.Location = new System.Drawing.Point(342, 9);
            this.LabTotalQty.Name = "LabTotalQty";
            this.LabTotalQty.Size = new System.Drawing.Size(65, 13);
            this.LabTotalQty.TabIndex = 27;
            this.LabTotalQty.Text = "LabTotalQty";
            // 
            // labNoofItem
            // 
            this.labNoofItem.AutoSize = true;
            this.labNoofItem.Location = new System.Drawing.Point(112, 9);
            this.labNoofItem.Name = "labNoofItem";
            this.labNoofItem.Size = new System.Drawing.Size(64, 13);
            this.labNoofItem.TabIndex = 26;
            this.labNoofItem.Text = "labNoofItem";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(775, 9);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(74, 13);
            this.label9.TabIndex = 25;
            this.label9.Text = "Goods Value :";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(466, 9);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(61, 13);
            this.label6.TabIndex = 24;
            this.label6.Text = "Total Free :";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(250, 9);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(59, 13);
            this.label8.TabIndex = 14;
            this.label8.Text = "Total  Qty :";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "No Of Item :";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "Print Profile";
            this.openFileDialog1.Filter = "Excel Files|*.xls;*.xlsx;*.csv";
            // 
            // openFileDialog2
            // 
            this.openFileDialog2.FileName = "Print Profile";
            this.openFileDialog2.Filter = "Excel Files|*.xls;*.xlsx;*.csv";
            // 
            // toolTip1
            // 
            this.toolTip1.BackColor = System.Drawing.Color.White;
            this.toolTip1.ForeColor = System.Drawing.Color.Blue;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTip1.UseAnimation = false;
            this.toolTip1.UseFading = false;
            // 
            // LabReset
            // 
            this.LabReset.AutoSize = true;
            this.LabReset.Font = new System.Drawing.Font("Verdana", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabReset.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.LabReset.Location = new System.Drawing.Point(829, 37);
            this.LabReset.Name = "LabReset";
            this.LabReset.Size = new System.Drawing.Size(153, 13);
            this.LabReset.TabIndex = 29;
            this.LabReset.Text = "Reset Column Mapping";
            this.LabReset.Click += new System.EventHandler(this.LabReset_Click);
            // 
            // FrmPurImpt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSkyBlue;
            this.ClientSize = new System.Drawing.Size(1028, 749);
            this.Controls.Add(this.SPMain);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(1000, 600);
            this.Name = "FrmPurImpt";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Purchase Import";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.SPMain.Panel1.ResumeLayout(false);
            this.SPMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SPMain)).EndInit();
            this.SPMain.ResumeLayout(false);
            this.PanMaster.ResumeLayout(false);
            this.PanMaster.PerformLayout();
            this.GrpSupplier.ResumeLayout(false);
            this.GrpSupplier.PerformLayout();
            this.PanMainMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NUDStatingrow)).EndInit();
            this.PanMapping.ResumeLayout(false);
            this.SCMappping.Panel1.ResumeLayout(false);
            this.SCMappping.Panel1.PerformLayout();
            this.SCMappping.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SCMappping)).EndInit();
            this.SCMappping.ResumeLayout(false);
            this.SPMappingGrid.Panel1.ResumeLayout(false);
            this.SPMappingGrid.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SPMappingGrid)).EndInit();
            this.SPMappingGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DvgMapColumn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DgvMappexcel)).EndInit();
            this.PanImport.ResumeLayout(false);
            this.SCImportMain.Panel1.ResumeLayout(false);
            this.SCImportMain.Panel1.PerformLayout();
            this.SCImportMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SCImportMain)).EndInit();
            this.SCImportMain.ResumeLayout(false);
            this.SPImportGrid.Panel1.ResumeLayout(false);
            this.SPImportGrid.Panel2.ResumeLayout(false);
            this.SPImportGrid.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SPImportGrid)).EndInit();
            this.SPImportGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DgvExcelInv)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer SPMain;
        private System.Windows.Forms.Panel PanMaster;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox TxtSupplierName;
        private System.Windows.Forms.Label LabSupCode;
        private System.Windows.Forms.Label LabSupAddress;
        private System.Windows.Forms.RadioButton OptItemName;
        private System.Windows.Forms.RadioButton OptItemCode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button CmdExit;
        private System.Windows.Forms.Button CmdImport;
        private System.Windows.Forms.Button CmdMapping;
        private System.Windows.Forms.Panel PanImport;
        private System.Windows.Forms.Panel PanMapping;
        private System.Windows.Forms.SplitContainer SCMappping;
        private System.Windows.Forms.Button CmdMapCancel;
        private System.Windows.Forms.Button CmdMapSave;
        private System.Windows.Forms.Button cmdMapView;
        private System.Windows.Forms.NumericUpDown NUDStatingrow;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button CmdMapBrowse;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox TxtMapPath;
        private System.Windows.Forms.SplitContainer SPMappingGrid;
        private System.Windows.Forms.DataGridView DvgMapColumn;
        private System.Windows.Forms.DataGridView DgvMappexcel;
        private System.Windows.Forms.SplitContainer SCImportMain;
        private System.Windows.Forms.Button CmdCancel;
        private System.Windows.Forms.Button CmdImportSave;
        private System.Windows.Forms.Button CmdImportView;
        private System.Windows.Forms.Button CmdImportBrowse;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox TxtImportPath;
        private System.Windows.Forms.SplitContainer SPImportGrid;
        private System.Windows.Forms.DataGridView DgvExcelInv;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private Panel PanMainMenu;
        private Label label9;
        private Label label6;
        private Label label8;
        private Label label4;
        private Label Labgoods;
        private Label LabTotalQty;
        private Label labNoofItem;
        private Label labtotalfree;
        private DateTimePicker DTPInvDate;
        private Label label13;
        private Label label12;
        private TextBox txtCashDisc;
        private Label label11;
        private TextBox TxtInvAmt;
        private Label label10;
        private TextBox TxtInvNo;
        private Button CmdDelete;
        private GroupBox GrpSupplier;
        private RadioButton OptBranch;
        private RadioButton OptSupplier;
        private ComboBox Cboexpformat;
        private Label label14;
        private Button BtnCVSimport;
        private Button button1;
        private OpenFileDialog openFileDialog2;
        private Label labdesc;
        private Label label15;
        private ToolTip toolTip1;
        private Label LabReset;
    }
}
