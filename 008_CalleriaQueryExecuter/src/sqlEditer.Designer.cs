namespace Calleria.QueryExecuter
{
    partial class sqlEditer
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(sqlEditer));
            this.spc_Editor = new System.Windows.Forms.SplitContainer();
            this.tabc_QueryEditor = new System.Windows.Forms.TabControl();
            this.spc_Grid_StatusBar = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabpage_Results = new System.Windows.Forms.TabPage();
            this.dgv_Result = new System.Windows.Forms.DataGridView();
            this.tabpage_Message = new System.Windows.Forms.TabPage();
            this.rtb_Message = new System.Windows.Forms.RichTextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tssl_Server = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssl_Database = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssl_Row_Line_Caption = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssl_Row_Line = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssl_Col_Chr_Caption = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssl_Col_Chr = new System.Windows.Forms.ToolStripStatusLabel();
            this.ts_Menu = new System.Windows.Forms.ToolStrip();
            this.tsb_Open = new System.Windows.Forms.ToolStripButton();
            this.tsb_Save = new System.Windows.Forms.ToolStripButton();
            this.tscb_DatabaseName = new System.Windows.Forms.ToolStripComboBox();
            this.tsb_NewPage = new System.Windows.Forms.ToolStripButton();
            this.tsb_Execute = new System.Windows.Forms.ToolStripButton();
            this.tsb_ClosePage = new System.Windows.Forms.ToolStripButton();
            this.tsb_SaveAsCSV = new System.Windows.Forms.ToolStripButton();
            this.tsb_Exit = new System.Windows.Forms.ToolStripButton();
            this.spc_QueryName_Font = new System.Windows.Forms.SplitContainer();
            this.but_LoadTag = new System.Windows.Forms.Button();
            this.but_DelTag = new System.Windows.Forms.Button();
            this.but_AddTag = new System.Windows.Forms.Button();
            this.cb_TagName = new System.Windows.Forms.ComboBox();
            this.lblTagName = new System.Windows.Forms.Label();
            this.butAddFontSize = new System.Windows.Forms.Button();
            this.butLessFontSize = new System.Windows.Forms.Button();
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.spc_ServerConnection_Menu = new System.Windows.Forms.SplitContainer();
            this.but_Connect = new System.Windows.Forms.Button();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txt_SQLServer = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.spc_Menu_Tag = new System.Windows.Forms.SplitContainer();
            this.spc_Object_Editor = new System.Windows.Forms.SplitContainer();
            this.tv_Database = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Editor)).BeginInit();
            this.spc_Editor.Panel1.SuspendLayout();
            this.spc_Editor.Panel2.SuspendLayout();
            this.spc_Editor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Grid_StatusBar)).BeginInit();
            this.spc_Grid_StatusBar.Panel1.SuspendLayout();
            this.spc_Grid_StatusBar.Panel2.SuspendLayout();
            this.spc_Grid_StatusBar.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabpage_Results.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Result)).BeginInit();
            this.tabpage_Message.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.ts_Menu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_QueryName_Font)).BeginInit();
            this.spc_QueryName_Font.Panel1.SuspendLayout();
            this.spc_QueryName_Font.Panel2.SuspendLayout();
            this.spc_QueryName_Font.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_ServerConnection_Menu)).BeginInit();
            this.spc_ServerConnection_Menu.Panel1.SuspendLayout();
            this.spc_ServerConnection_Menu.Panel2.SuspendLayout();
            this.spc_ServerConnection_Menu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Menu_Tag)).BeginInit();
            this.spc_Menu_Tag.Panel1.SuspendLayout();
            this.spc_Menu_Tag.Panel2.SuspendLayout();
            this.spc_Menu_Tag.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Object_Editor)).BeginInit();
            this.spc_Object_Editor.Panel1.SuspendLayout();
            this.spc_Object_Editor.Panel2.SuspendLayout();
            this.spc_Object_Editor.SuspendLayout();
            this.SuspendLayout();
            // 
            // spc_Editor
            // 
            this.spc_Editor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Editor.Location = new System.Drawing.Point(0, 0);
            this.spc_Editor.Name = "spc_Editor";
            this.spc_Editor.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_Editor.Panel1.Controls.Add(this.tabc_QueryEditor);
            this.spc_Editor.Panel2.Controls.Add(this.spc_Grid_StatusBar);
            this.spc_Editor.Size = new System.Drawing.Size(707, 263);
            this.spc_Editor.SplitterDistance = 109;
            this.spc_Editor.TabIndex = 0;
            // 
            // tabc_QueryEditor
            // 
            this.tabc_QueryEditor.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabc_QueryEditor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tabc_QueryEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabc_QueryEditor.Location = new System.Drawing.Point(0, 0);
            this.tabc_QueryEditor.Name = "tabc_QueryEditor";
            this.tabc_QueryEditor.SelectedIndex = 0;
            this.tabc_QueryEditor.ShowToolTips = true;
            this.tabc_QueryEditor.Size = new System.Drawing.Size(707, 109);
            this.tabc_QueryEditor.TabIndex = 0;
            this.tabc_QueryEditor.SelectedIndexChanged += new System.EventHandler(this.tabc_QueryEditor_SelectedIndexChanged);
            // 
            // spc_Grid_StatusBar
            // 
            this.spc_Grid_StatusBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Grid_StatusBar.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_Grid_StatusBar.IsSplitterFixed = true;
            this.spc_Grid_StatusBar.Location = new System.Drawing.Point(0, 0);
            this.spc_Grid_StatusBar.Name = "spc_Grid_StatusBar";
            this.spc_Grid_StatusBar.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_Grid_StatusBar.Panel1.Controls.Add(this.tabControl1);
            this.spc_Grid_StatusBar.Panel2.Controls.Add(this.statusStrip1);
            this.spc_Grid_StatusBar.Size = new System.Drawing.Size(707, 150);
            this.spc_Grid_StatusBar.SplitterDistance = 124;
            this.spc_Grid_StatusBar.SplitterWidth = 1;
            this.spc_Grid_StatusBar.TabIndex = 0;
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabControl1.Controls.Add(this.tabpage_Results);
            this.tabControl1.Controls.Add(this.tabpage_Message);
            this.tabControl1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(707, 124);
            this.tabControl1.TabIndex = 1;
            // 
            // tabpage_Results
            // 
            this.tabpage_Results.Controls.Add(this.dgv_Result);
            this.tabpage_Results.Location = new System.Drawing.Point(4, 28);
            this.tabpage_Results.Name = "tabpage_Results";
            this.tabpage_Results.Padding = new System.Windows.Forms.Padding(3);
            this.tabpage_Results.Size = new System.Drawing.Size(699, 92);
            this.tabpage_Results.TabIndex = 0;
            this.tabpage_Results.Text = "Results";
            this.tabpage_Results.UseVisualStyleBackColor = true;
            // 
            // dgv_Result
            // 
            this.dgv_Result.AllowUserToAddRows = false;
            this.dgv_Result.AllowUserToDeleteRows = false;
            this.dgv_Result.AllowUserToOrderColumns = true;
            this.dgv_Result.BackgroundColor = System.Drawing.Color.White;
            this.dgv_Result.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            this.dgv_Result.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Result.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Result.Location = new System.Drawing.Point(3, 3);
            this.dgv_Result.Name = "dgv_Result";
            this.dgv_Result.ReadOnly = true;
            this.dgv_Result.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgv_Result.ShowCellErrors = false;
            this.dgv_Result.ShowEditingIcon = false;
            this.dgv_Result.ShowRowErrors = false;
            this.dgv_Result.Size = new System.Drawing.Size(693, 86);
            this.dgv_Result.TabIndex = 0;
            this.dgv_Result.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_Result_ColumnHeaderMouseClick);
            // 
            // tabpage_Message
            // 
            this.tabpage_Message.Controls.Add(this.rtb_Message);
            this.tabpage_Message.Location = new System.Drawing.Point(4, 25);
            this.tabpage_Message.Name = "tabpage_Message";
            this.tabpage_Message.Padding = new System.Windows.Forms.Padding(3);
            this.tabpage_Message.Size = new System.Drawing.Size(699, 95);
            this.tabpage_Message.TabIndex = 1;
            this.tabpage_Message.Text = "Message";
            this.tabpage_Message.UseVisualStyleBackColor = true;
            // 
            // rtb_Message
            // 
            this.rtb_Message.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtb_Message.Location = new System.Drawing.Point(3, 3);
            this.rtb_Message.Margin = new System.Windows.Forms.Padding(4);
            this.rtb_Message.Name = "rtb_Message";
            this.rtb_Message.Size = new System.Drawing.Size(693, 89);
            this.rtb_Message.TabIndex = 1;
            this.rtb_Message.Text = "";
            // 
            // statusStrip1
            // 
            this.statusStrip1.AutoSize = false;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssl_Server,
            this.tssl_Database,
            this.tssl_Row_Line_Caption,
            this.tssl_Row_Line,
            this.tssl_Col_Chr_Caption,
            this.tssl_Col_Chr});
            this.statusStrip1.Location = new System.Drawing.Point(0, 3);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(707, 22);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Resize += new System.EventHandler(this.statusStrip1_Resize);
            // 
            // tssl_Server
            // 
            this.tssl_Server.AutoSize = false;
            this.tssl_Server.Name = "tssl_Server";
            this.tssl_Server.Size = new System.Drawing.Size(85, 17);
            this.tssl_Server.Text = "localhost\\garbevan";
            // 
            // tssl_Database
            // 
            this.tssl_Database.AutoSize = false;
            this.tssl_Database.Name = "tssl_Database";
            this.tssl_Database.Size = new System.Drawing.Size(61, 17);
            this.tssl_Database.Text = "Pridelia";
            // 
            // tssl_Row_Line_Caption
            // 
            this.tssl_Row_Line_Caption.AutoSize = false;
            this.tssl_Row_Line_Caption.Name = "tssl_Row_Line_Caption";
            this.tssl_Row_Line_Caption.Size = new System.Drawing.Size(35, 17);
            this.tssl_Row_Line_Caption.Text = "Row";
            // 
            // tssl_Row_Line
            // 
            this.tssl_Row_Line.AutoSize = false;
            this.tssl_Row_Line.Name = "tssl_Row_Line";
            this.tssl_Row_Line.Size = new System.Drawing.Size(24, 17);
            this.tssl_Row_Line.Text = "0/0";
            // 
            // tssl_Col_Chr_Caption
            // 
            this.tssl_Col_Chr_Caption.AutoSize = false;
            this.tssl_Col_Chr_Caption.Name = "tssl_Col_Chr_Caption";
            this.tssl_Col_Chr_Caption.Size = new System.Drawing.Size(30, 17);
            this.tssl_Col_Chr_Caption.Text = "Col";
            // 
            // tssl_Col_Chr
            // 
            this.tssl_Col_Chr.AutoSize = false;
            this.tssl_Col_Chr.Name = "tssl_Col_Chr";
            this.tssl_Col_Chr.Size = new System.Drawing.Size(24, 17);
            this.tssl_Col_Chr.Text = "0/0";
            // 
            // ts_Menu
            // 
            this.ts_Menu.BackColor = System.Drawing.Color.LemonChiffon;
            this.ts_Menu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ts_Menu.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ts_Menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsb_Open,
            this.tsb_Save,
            this.tscb_DatabaseName,
            this.tsb_NewPage,
            this.tsb_Execute,
            this.tsb_ClosePage,
            this.tsb_SaveAsCSV,
            this.tsb_Exit});
            this.ts_Menu.Location = new System.Drawing.Point(0, 0);
            this.ts_Menu.Name = "ts_Menu";
            this.ts_Menu.Size = new System.Drawing.Size(933, 78);
            this.ts_Menu.TabIndex = 4;
            this.ts_Menu.Text = "toolStrip1";
            this.ts_Menu.MouseEnter += new System.EventHandler(this.ts_Menu_MouseEnter);
            this.ts_Menu.MouseLeave += new System.EventHandler(this.ts_Menu_MouseLeave);
            // 
            // tsb_Open
            // 
            this.tsb_Open.Image = ((System.Drawing.Image)(resources.GetObject("tsb_Open.Image")));
            this.tsb_Open.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_Open.Name = "tsb_Open";
            this.tsb_Open.Size = new System.Drawing.Size(67, 75);
            this.tsb_Open.Text = "F2 Open";
            this.tsb_Open.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsb_Open.Click += new System.EventHandler(this.tsb_Open_Click);
            // 
            // tsb_Save
            // 
            this.tsb_Save.Image = ((System.Drawing.Image)(resources.GetObject("tsb_Save.Image")));
            this.tsb_Save.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_Save.Name = "tsb_Save";
            this.tsb_Save.Size = new System.Drawing.Size(124, 75);
            this.tsb_Save.Text = "F6 Save SQL File";
            this.tsb_Save.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsb_Save.Click += new System.EventHandler(this.tsb_Save_Click);
            // 
            // tscb_DatabaseName
            // 
            this.tscb_DatabaseName.BackColor = System.Drawing.Color.Gray;
            this.tscb_DatabaseName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscb_DatabaseName.DropDownWidth = 200;
            this.tscb_DatabaseName.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tscb_DatabaseName.ForeColor = System.Drawing.Color.White;
            this.tscb_DatabaseName.Name = "tscb_DatabaseName";
            this.tscb_DatabaseName.Size = new System.Drawing.Size(200, 78);
            this.tscb_DatabaseName.SelectedIndexChanged += new System.EventHandler(this.tscb_DatabaseName_SelectedIndexChanged);
            // 
            // tsb_NewPage
            // 
            this.tsb_NewPage.Image = ((System.Drawing.Image)(resources.GetObject("tsb_NewPage.Image")));
            this.tsb_NewPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_NewPage.Name = "tsb_NewPage";
            this.tsb_NewPage.Size = new System.Drawing.Size(98, 75);
            this.tsb_NewPage.Text = "F3 New Page";
            this.tsb_NewPage.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsb_NewPage.Click += new System.EventHandler(this.tsb_NewPage_Click);
            // 
            // tsb_Execute
            // 
            this.tsb_Execute.Image = ((System.Drawing.Image)(resources.GetObject("tsb_Execute.Image")));
            this.tsb_Execute.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_Execute.Name = "tsb_Execute";
            this.tsb_Execute.Size = new System.Drawing.Size(86, 75);
            this.tsb_Execute.Text = "F5 Execute";
            this.tsb_Execute.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsb_Execute.Click += new System.EventHandler(this.tsb_Execute_Click);
            // 
            // tsb_ClosePage
            // 
            this.tsb_ClosePage.Image = ((System.Drawing.Image)(resources.GetObject("tsb_ClosePage.Image")));
            this.tsb_ClosePage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_ClosePage.Name = "tsb_ClosePage";
            this.tsb_ClosePage.Size = new System.Drawing.Size(105, 75);
            this.tsb_ClosePage.Text = "F4 Close Page";
            this.tsb_ClosePage.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsb_ClosePage.Click += new System.EventHandler(this.tsb_ClosePage_Click);
            // 
            // tsb_SaveAsCSV
            // 
            this.tsb_SaveAsCSV.Image = ((System.Drawing.Image)(resources.GetObject("tsb_SaveAsCSV.Image")));
            this.tsb_SaveAsCSV.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_SaveAsCSV.Name = "tsb_SaveAsCSV";
            this.tsb_SaveAsCSV.Size = new System.Drawing.Size(119, 75);
            this.tsb_SaveAsCSV.Text = "F8 Save As CSV";
            this.tsb_SaveAsCSV.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsb_SaveAsCSV.Click += new System.EventHandler(this.tsb_SaveAsCSV_Click);
            // 
            // tsb_Exit
            // 
            this.tsb_Exit.Image = ((System.Drawing.Image)(resources.GetObject("tsb_Exit.Image")));
            this.tsb_Exit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_Exit.Name = "tsb_Exit";
            this.tsb_Exit.Size = new System.Drawing.Size(57, 75);
            this.tsb_Exit.Text = "F7 Exit";
            this.tsb_Exit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsb_Exit.Click += new System.EventHandler(this.tsb_Exit_Click);
            // 
            // spc_QueryName_Font
            // 
            this.spc_QueryName_Font.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_QueryName_Font.IsSplitterFixed = true;
            this.spc_QueryName_Font.Location = new System.Drawing.Point(0, 0);
            this.spc_QueryName_Font.Name = "spc_QueryName_Font";
            this.spc_QueryName_Font.Panel1.Controls.Add(this.but_LoadTag);
            this.spc_QueryName_Font.Panel1.Controls.Add(this.but_DelTag);
            this.spc_QueryName_Font.Panel1.Controls.Add(this.but_AddTag);
            this.spc_QueryName_Font.Panel1.Controls.Add(this.cb_TagName);
            this.spc_QueryName_Font.Panel1.Controls.Add(this.lblTagName);
            this.spc_QueryName_Font.Panel2.Controls.Add(this.butAddFontSize);
            this.spc_QueryName_Font.Panel2.Controls.Add(this.butLessFontSize);
            this.spc_QueryName_Font.Size = new System.Drawing.Size(933, 25);
            this.spc_QueryName_Font.SplitterDistance = 671;
            this.spc_QueryName_Font.SplitterWidth = 1;
            this.spc_QueryName_Font.TabIndex = 7;
            // 
            // but_LoadTag
            // 
            this.but_LoadTag.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_LoadTag.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_LoadTag.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.but_LoadTag.ImageIndex = 9;
            this.but_LoadTag.Location = new System.Drawing.Point(591, 0);
            this.but_LoadTag.Name = "but_LoadTag";
            this.but_LoadTag.Size = new System.Drawing.Size(78, 25);
            this.but_LoadTag.TabIndex = 5;
            this.but_LoadTag.Text = "View";
            this.but_LoadTag.UseVisualStyleBackColor = true;
            this.but_LoadTag.Click += new System.EventHandler(this.but_LoadTag_Click);
            // 
            // but_DelTag
            // 
            this.but_DelTag.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_DelTag.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_DelTag.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.but_DelTag.ImageIndex = 8;
            this.but_DelTag.Location = new System.Drawing.Point(513, 0);
            this.but_DelTag.Name = "but_DelTag";
            this.but_DelTag.Size = new System.Drawing.Size(78, 25);
            this.but_DelTag.TabIndex = 3;
            this.but_DelTag.Text = "Delete";
            this.but_DelTag.UseVisualStyleBackColor = true;
            this.but_DelTag.Click += new System.EventHandler(this.but_DelTag_Click);
            // 
            // but_AddTag
            // 
            this.but_AddTag.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_AddTag.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_AddTag.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.but_AddTag.ImageIndex = 7;
            this.but_AddTag.Location = new System.Drawing.Point(443, 0);
            this.but_AddTag.Name = "but_AddTag";
            this.but_AddTag.Size = new System.Drawing.Size(70, 25);
            this.but_AddTag.TabIndex = 1;
            this.but_AddTag.Text = "Save";
            this.but_AddTag.UseVisualStyleBackColor = true;
            this.but_AddTag.Click += new System.EventHandler(this.but_AddTag_Click);
            // 
            // cb_TagName
            // 
            this.cb_TagName.Dock = System.Windows.Forms.DockStyle.Left;
            this.cb_TagName.FormattingEnabled = true;
            this.cb_TagName.Location = new System.Drawing.Point(96, 0);
            this.cb_TagName.Name = "cb_TagName";
            this.cb_TagName.Size = new System.Drawing.Size(347, 24);
            this.cb_TagName.TabIndex = 6;
            // 
            // lblTagName
            // 
            this.lblTagName.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblTagName.Location = new System.Drawing.Point(0, 0);
            this.lblTagName.Name = "lblTagName";
            this.lblTagName.Size = new System.Drawing.Size(96, 25);
            this.lblTagName.TabIndex = 2;
            this.lblTagName.Text = "Query Name";
            this.lblTagName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // butAddFontSize
            // 
            this.butAddFontSize.BackColor = System.Drawing.Color.DarkOrange;
            this.butAddFontSize.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butAddFontSize.Dock = System.Windows.Forms.DockStyle.Right;
            this.butAddFontSize.FlatAppearance.BorderSize = 2;
            this.butAddFontSize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butAddFontSize.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butAddFontSize.Location = new System.Drawing.Point(171, 0);
            this.butAddFontSize.Name = "butAddFontSize";
            this.butAddFontSize.Size = new System.Drawing.Size(46, 25);
            this.butAddFontSize.TabIndex = 0;
            this.butAddFontSize.Text = "A+";
            this.toolTip1.SetToolTip(this.butAddFontSize, "Font Size Increase");
            this.butAddFontSize.UseVisualStyleBackColor = false;
            this.butAddFontSize.Click += new System.EventHandler(this.butAddFontSize_Click);
            // 
            // butLessFontSize
            // 
            this.butLessFontSize.BackColor = System.Drawing.Color.DarkOrange;
            this.butLessFontSize.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butLessFontSize.Dock = System.Windows.Forms.DockStyle.Right;
            this.butLessFontSize.FlatAppearance.BorderSize = 2;
            this.butLessFontSize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butLessFontSize.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butLessFontSize.Location = new System.Drawing.Point(217, 0);
            this.butLessFontSize.Name = "butLessFontSize";
            this.butLessFontSize.Size = new System.Drawing.Size(44, 25);
            this.butLessFontSize.TabIndex = 1;
            this.butLessFontSize.Text = "A-";
            this.toolTip1.SetToolTip(this.butLessFontSize, "Font Size Decrease");
            this.butLessFontSize.UseVisualStyleBackColor = false;
            this.butLessFontSize.Click += new System.EventHandler(this.butLessFontSize_Click);
            // 
            // spc_Main
            // 
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_Main.Panel1.Controls.Add(this.spc_ServerConnection_Menu);
            this.spc_Main.Panel2.Controls.Add(this.spc_Object_Editor);
            this.spc_Main.Size = new System.Drawing.Size(933, 399);
            this.spc_Main.SplitterDistance = 135;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 5;
            // 
            // spc_ServerConnection_Menu
            // 
            this.spc_ServerConnection_Menu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_ServerConnection_Menu.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_ServerConnection_Menu.IsSplitterFixed = true;
            this.spc_ServerConnection_Menu.Location = new System.Drawing.Point(0, 0);
            this.spc_ServerConnection_Menu.Name = "spc_ServerConnection_Menu";
            this.spc_ServerConnection_Menu.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_ServerConnection_Menu.Panel1.Controls.Add(this.but_Connect);
            this.spc_ServerConnection_Menu.Panel1.Controls.Add(this.txtPassword);
            this.spc_ServerConnection_Menu.Panel1.Controls.Add(this.label2);
            this.spc_ServerConnection_Menu.Panel1.Controls.Add(this.txt_SQLServer);
            this.spc_ServerConnection_Menu.Panel1.Controls.Add(this.label1);
            this.spc_ServerConnection_Menu.Panel2.Controls.Add(this.spc_Menu_Tag);
            this.spc_ServerConnection_Menu.Size = new System.Drawing.Size(933, 135);
            this.spc_ServerConnection_Menu.SplitterDistance = 30;
            this.spc_ServerConnection_Menu.SplitterWidth = 1;
            this.spc_ServerConnection_Menu.TabIndex = 5;
            // 
            // but_Connect
            // 
            this.but_Connect.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Connect.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_Connect.Location = new System.Drawing.Point(591, 0);
            this.but_Connect.Name = "but_Connect";
            this.but_Connect.Size = new System.Drawing.Size(114, 30);
            this.but_Connect.TabIndex = 2;
            this.but_Connect.Text = "Connect";
            this.but_Connect.UseVisualStyleBackColor = true;
            this.but_Connect.Click += new System.EventHandler(this.but_Connect_Click);
            // 
            // txtPassword
            // 
            this.txtPassword.Dock = System.Windows.Forms.DockStyle.Left;
            this.txtPassword.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPassword.Location = new System.Drawing.Point(442, 0);
            this.txtPassword.Multiline = true;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(149, 30);
            this.txtPassword.TabIndex = 4;
            this.txtPassword.Text = "<sql-password>";
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Left;
            this.label2.Location = new System.Drawing.Point(370, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 30);
            this.label2.TabIndex = 3;
            this.label2.Text = "Password";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txt_SQLServer
            // 
            this.txt_SQLServer.Dock = System.Windows.Forms.DockStyle.Left;
            this.txt_SQLServer.Location = new System.Drawing.Point(72, 0);
            this.txt_SQLServer.Multiline = true;
            this.txt_SQLServer.Name = "txt_SQLServer";
            this.txt_SQLServer.Size = new System.Drawing.Size(298, 30);
            this.txt_SQLServer.TabIndex = 1;
            this.txt_SQLServer.Text = "localhost\\garbevan";
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Left;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 30);
            this.label1.TabIndex = 0;
            this.label1.Text = "Server";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // spc_Menu_Tag
            // 
            this.spc_Menu_Tag.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Menu_Tag.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_Menu_Tag.IsSplitterFixed = true;
            this.spc_Menu_Tag.Location = new System.Drawing.Point(0, 0);
            this.spc_Menu_Tag.Name = "spc_Menu_Tag";
            this.spc_Menu_Tag.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_Menu_Tag.Panel1.Controls.Add(this.ts_Menu);
            this.spc_Menu_Tag.Panel2.Controls.Add(this.spc_QueryName_Font);
            this.spc_Menu_Tag.Size = new System.Drawing.Size(933, 104);
            this.spc_Menu_Tag.SplitterDistance = 78;
            this.spc_Menu_Tag.SplitterWidth = 1;
            this.spc_Menu_Tag.TabIndex = 5;
            // 
            // spc_Object_Editor
            // 
            this.spc_Object_Editor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Object_Editor.Enabled = false;
            this.spc_Object_Editor.Location = new System.Drawing.Point(0, 0);
            this.spc_Object_Editor.Name = "spc_Object_Editor";
            this.spc_Object_Editor.Panel1.Controls.Add(this.tv_Database);
            this.spc_Object_Editor.Panel2.Controls.Add(this.spc_Editor);
            this.spc_Object_Editor.Size = new System.Drawing.Size(933, 263);
            this.spc_Object_Editor.SplitterDistance = 222;
            this.spc_Object_Editor.TabIndex = 1;
            // 
            // tv_Database
            // 
            this.tv_Database.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tv_Database.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tv_Database.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tv_Database.Location = new System.Drawing.Point(0, 0);
            this.tv_Database.Name = "tv_Database";
            this.tv_Database.Size = new System.Drawing.Size(222, 263);
            this.tv_Database.TabIndex = 0;
            this.tv_Database.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tv_Database_NodeMouseClick);
            this.tv_Database.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tv_Database_KeyDown);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "OpenScript.png");
            this.imageList1.Images.SetKeyName(1, "SaveScript.png");
            this.imageList1.Images.SetKeyName(2, "NewScript.png");
            this.imageList1.Images.SetKeyName(3, "RunScript.png");
            this.imageList1.Images.SetKeyName(4, "CloseScript.png");
            this.imageList1.Images.SetKeyName(5, "Exit.png");
            this.imageList1.Images.SetKeyName(6, "SaveASCSV.png");
            this.imageList1.Images.SetKeyName(7, "AddTag.png");
            this.imageList1.Images.SetKeyName(8, "DelTag.png");
            this.imageList1.Images.SetKeyName(9, "ViewTag.png");
            // 
            // sqlEditer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(933, 399);
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "sqlEditer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Calleria Query Executer";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.sqlEditer_FormClosing);
            this.Shown += new System.EventHandler(this.sqlEditer_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.sqlEditer_KeyDown);
            this.spc_Editor.Panel1.ResumeLayout(false);
            this.spc_Editor.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Editor)).EndInit();
            this.spc_Editor.ResumeLayout(false);
            this.spc_Grid_StatusBar.Panel1.ResumeLayout(false);
            this.spc_Grid_StatusBar.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Grid_StatusBar)).EndInit();
            this.spc_Grid_StatusBar.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabpage_Results.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Result)).EndInit();
            this.tabpage_Message.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ts_Menu.ResumeLayout(false);
            this.ts_Menu.PerformLayout();
            this.spc_QueryName_Font.Panel1.ResumeLayout(false);
            this.spc_QueryName_Font.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_QueryName_Font)).EndInit();
            this.spc_QueryName_Font.ResumeLayout(false);
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.spc_ServerConnection_Menu.Panel1.ResumeLayout(false);
            this.spc_ServerConnection_Menu.Panel1.PerformLayout();
            this.spc_ServerConnection_Menu.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_ServerConnection_Menu)).EndInit();
            this.spc_ServerConnection_Menu.ResumeLayout(false);
            this.spc_Menu_Tag.Panel1.ResumeLayout(false);
            this.spc_Menu_Tag.Panel1.PerformLayout();
            this.spc_Menu_Tag.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Menu_Tag)).EndInit();
            this.spc_Menu_Tag.ResumeLayout(false);
            this.spc_Object_Editor.Panel1.ResumeLayout(false);
            this.spc_Object_Editor.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Object_Editor)).EndInit();
            this.spc_Object_Editor.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer spc_Editor;
        private System.Windows.Forms.ToolStrip ts_Menu;
        private System.Windows.Forms.ToolStripButton tsb_Open;
        private System.Windows.Forms.ToolStripButton tsb_Execute;
        private System.Windows.Forms.ToolStripButton tsb_Exit;
        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.SplitContainer spc_Grid_StatusBar;
        private System.Windows.Forms.DataGridView dgv_Result;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tssl_Server;
        private System.Windows.Forms.ToolStripStatusLabel tssl_Database;
        private System.Windows.Forms.ToolStripStatusLabel tssl_Row_Line_Caption;
        private System.Windows.Forms.ToolStripStatusLabel tssl_Row_Line;
        private System.Windows.Forms.ToolStripStatusLabel tssl_Col_Chr_Caption;
        private System.Windows.Forms.ToolStripStatusLabel tssl_Col_Chr;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabpage_Results;
        private System.Windows.Forms.TabPage tabpage_Message;
        private System.Windows.Forms.RichTextBox rtb_Message;
        private System.Windows.Forms.TabControl tabc_QueryEditor;
        private System.Windows.Forms.ToolStripButton tsb_NewPage;
        private System.Windows.Forms.ToolStripComboBox tscb_DatabaseName;
        private System.Windows.Forms.ToolStripButton tsb_ClosePage;
        private System.Windows.Forms.ToolStripButton tsb_Save;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.SplitContainer spc_Object_Editor;
        private System.Windows.Forms.TreeView tv_Database;
        private System.Windows.Forms.SplitContainer spc_ServerConnection_Menu;
        private System.Windows.Forms.Button but_Connect;
        private System.Windows.Forms.TextBox txt_SQLServer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripButton tsb_SaveAsCSV;
        private System.Windows.Forms.SplitContainer spc_Menu_Tag;
        private System.Windows.Forms.Button but_AddTag;
        private System.Windows.Forms.Label lblTagName;
        private System.Windows.Forms.Button but_DelTag;
        private System.Windows.Forms.Button but_LoadTag;
        private System.Windows.Forms.ComboBox cb_TagName;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.SplitContainer spc_QueryName_Font;
        private System.Windows.Forms.Button butAddFontSize;
        private System.Windows.Forms.Button butLessFontSize;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
