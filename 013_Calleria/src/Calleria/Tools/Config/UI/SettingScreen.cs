/*
 * Shows a fixed-size dialog in one of two layouts chosen at construction: a hierarchical
 * list-of-values editor or a weighing-scale setup with a test area. The constructor hides both
 * detail panels, then shows, docks and sizes only the one for the chosen mode. It passes that
 * mode's controls to a HierarchalLOVSetting or WeighingScaleSetting object. The form's own code
 * handles only layout and closing. Resize handlers keep the button row and the weight panel fitted
 * to their containers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Calleria.Tools.Common;
using Calleria.Activation;
using GarreDor.Common;



namespace Calleria.Tools.Config.UI
{
    public class SettingScreen : Form
    {
        /// <summary>
        /// Selects the layout; a value outside these two leaves both detail panels hidden.
        /// </summary>
        public enum screenSettingFor
        {
            HierarchalLOVSetting = 0,
            WeighingScale = 1
        }

        /// <summary>
        /// Read again when closing, to decide whether WeighingScale.Close must run.
        /// </summary>
        private screenSettingFor _ScreenSettingFor = screenSettingFor.HierarchalLOVSetting;

        private IContainer components = null;
        private SplitContainer spc_Main;
        private DataGridView dgv_Setting;
        private Button but_Close;
        private Button but_Save;
        private Button but_Refresh;
        private SplitContainer spc_HeadDetail;
        private ComboBox cmb_SettingCaption;
        private Label label1;
        private CheckBox chb_Status;
        private SplitContainer spc_Main_Title;
        private Button but_Title;
        private DataGridView dgv_WeighingScaleSetting;
        private SplitContainer spc_WeighingScale;
        private SplitContainer spc_BarcodeValueTest;
        private Button but_WSStartTest;
        private RichTextBox rtb_WeighingScaleValue;
        private System.IO.Ports.SerialPort serialPort1;
        private SplitContainer spc_Log;
        private RichTextBox rtb_getValueAll;
        private SplitContainer spc_Weight_LoadWeithInText;
        private TextBox txt_Weight;
        private Label lblWeightCaption;
        private Button but_ClearWeight;
        private Button but_LoadWeight;

        /// <summary>
        /// ShowCRMLogin is only passed on to WeighingScaleSetting; in LOV mode it has no effect.
        /// </summary>
        public SettingScreen(screenSettingFor ScreenSettingFor, bool ShowCRMLogin)
        {
            InitializeComponent();
            _ScreenSettingFor = ScreenSettingFor;
            // Both panels are stacked in the same title-splitter panel, so both are hidden first
            // and only the chosen one is made visible.
            this.spc_HeadDetail.Visible = false;
            this.spc_WeighingScale.Visible = false;
            if (_ScreenSettingFor == screenSettingFor.HierarchalLOVSetting)
            {
                this.but_Title.Text = "Hierarchical LOV";
                this.spc_HeadDetail.Visible = true;
                this.spc_HeadDetail.Dock = DockStyle.Fill;
                this.Width = 430;
                this.Height = 295;

                // Called directly so the combo width is fitted once, even if docking raised no
                // SizeChanged event.
                spc_HeadDetail_SizeChanged(this.spc_HeadDetail, new EventArgs());

                // The object is held only in this local; the form keeps no reference to it.
                HierarchalLOVSetting HLOVSetting = new HierarchalLOVSetting(this.cmb_SettingCaption, this.dgv_Setting, this.but_Save, this.but_Refresh, this.chb_Status);
            }
            else if (_ScreenSettingFor == screenSettingFor.WeighingScale)
            {
                this.but_Title.Text = "Weighing Scale Setting";
                this.spc_WeighingScale.Visible = true;
                this.spc_WeighingScale.Dock = DockStyle.Fill;
                this.spc_WeighingScale.SplitterDistance = 400;
                this.Width = 1000;
                this.Height = 300;

                WeighingScaleSetting WtSetting = new WeighingScaleSetting(this.dgv_WeighingScaleSetting,
                                                         this.but_Save,
                                                         this.but_Refresh,
                                                         this.but_WSStartTest,
                                                         this.rtb_WeighingScaleValue,
                                                         this.rtb_getValueAll,
                                                         ShowCRMLogin,
                                                         this.txt_Weight,
                                                         this.but_LoadWeight,
                                                         this.but_ClearWeight);
            }
            // Runs after the height is set, so the fixed bottom panel gets the last 40 pixels.
            // With a splitter width of 1, that leaves 39 pixels for the Save, Close and Refresh
            // row.
            spc_Main.SplitterDistance = spc_Main.Height - 40;
        }

        private void but_Close_Click(object sender, EventArgs e)
        {
            if (_ScreenSettingFor == screenSettingFor.WeighingScale)
            {
                // Called only in weighing-scale mode, before the form itself closes.
                WeighingScale.Close();
            }
            this.Close();
        }

        private void spc_Main_Panel2_SizeChanged(object sender, EventArgs e)
        {
            SplitterPanel spcMainPanel2 = (SplitterPanel)sender;

            // Integer division: a 430-pixel panel gives each button 143 pixels, leaving 1 spare.
            // The buttons are docked Left, so they sit side by side.
            but_Save.Width = spcMainPanel2.Width / 3;
            but_Refresh.Width = but_Save.Width;
            but_Close.Width = but_Save.Width;
        }


        private void spc_HeadDetail_SizeChanged(object sender, EventArgs e)
        {
            SplitContainer spcHLOVSetting = (SplitContainer)sender;
            // Stretches the combo from its left edge to the right-docked Active box, less a
            // 5-pixel gap. For example, 270 − (81 + 59 + 5) = 125.
            this.cmb_SettingCaption.Width = (spcHLOVSetting.Width) - (this.chb_Status.Width + this.cmb_SettingCaption.Left + 5);
        }

        /// <summary>
        /// Places the label and read-only text box on the first row, then the Load and Clear
        /// buttons stacked below, each stretched to the panel width.
        /// </summary>
        private void spc_Weight_LoadWeithInText_Resize(object sender, EventArgs e)
        {
            this.lblWeightCaption.Left = 0;
            this.txt_Weight.Left = this.lblWeightCaption.Left + this.lblWeightCaption.Width;
            this.txt_Weight.Width = this.spc_Weight_LoadWeithInText.Panel2.Width - this.txt_Weight.Left;
            this.txt_Weight.Top = 0;

            // Centres the label vertically against the text box: (30 − 20) / 2 = 5.
            this.lblWeightCaption.Top = (this.txt_Weight.Height - this.lblWeightCaption.Height) / 2;

            this.but_LoadWeight.Top = this.txt_Weight.Height + 5;
            this.but_LoadWeight.Left = 0;
            this.but_LoadWeight.Width = this.spc_Weight_LoadWeithInText.Panel2.Width;

            this.but_ClearWeight.Left = 0;
            this.but_ClearWeight.Top = this.but_LoadWeight.Top + this.but_LoadWeight.Height;
            this.but_ClearWeight.Width = this.spc_Weight_LoadWeithInText.Panel2.Width;
        }

        /// <summary>
        /// serialPort1 was created with the components container, so disposing the container also
        /// disposes the port.
        /// </summary>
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
            this.components = new Container();
            this.spc_Main = new SplitContainer();
            this.spc_Main_Title = new SplitContainer();
            this.but_Title = new Button();
            this.spc_WeighingScale = new SplitContainer();
            this.dgv_WeighingScaleSetting = new DataGridView();
            this.spc_BarcodeValueTest = new SplitContainer();
            this.but_WSStartTest = new Button();
            this.spc_Log = new SplitContainer();
            this.spc_Weight_LoadWeithInText = new SplitContainer();
            this.rtb_WeighingScaleValue = new RichTextBox();
            this.but_ClearWeight = new Button();
            this.but_LoadWeight = new Button();
            this.txt_Weight = new TextBox();
            this.lblWeightCaption = new Label();
            this.rtb_getValueAll = new RichTextBox();
            this.spc_HeadDetail = new SplitContainer();
            this.chb_Status = new CheckBox();
            this.cmb_SettingCaption = new ComboBox();
            this.label1 = new Label();
            this.dgv_Setting = new DataGridView();
            this.but_Refresh = new Button();
            this.but_Close = new Button();
            this.but_Save = new Button();
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            ((ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((ISupportInitialize)(this.spc_Main_Title)).BeginInit();
            this.spc_Main_Title.Panel1.SuspendLayout();
            this.spc_Main_Title.Panel2.SuspendLayout();
            this.spc_Main_Title.SuspendLayout();
            ((ISupportInitialize)(this.spc_WeighingScale)).BeginInit();
            this.spc_WeighingScale.Panel1.SuspendLayout();
            this.spc_WeighingScale.Panel2.SuspendLayout();
            this.spc_WeighingScale.SuspendLayout();
            ((ISupportInitialize)(this.dgv_WeighingScaleSetting)).BeginInit();
            ((ISupportInitialize)(this.spc_BarcodeValueTest)).BeginInit();
            this.spc_BarcodeValueTest.Panel1.SuspendLayout();
            this.spc_BarcodeValueTest.Panel2.SuspendLayout();
            this.spc_BarcodeValueTest.SuspendLayout();
            ((ISupportInitialize)(this.spc_Log)).BeginInit();
            this.spc_Log.Panel1.SuspendLayout();
            this.spc_Log.Panel2.SuspendLayout();
            this.spc_Log.SuspendLayout();
            ((ISupportInitialize)(this.spc_Weight_LoadWeithInText)).BeginInit();
            this.spc_Weight_LoadWeithInText.Panel1.SuspendLayout();
            this.spc_Weight_LoadWeithInText.Panel2.SuspendLayout();
            this.spc_Weight_LoadWeithInText.SuspendLayout();
            ((ISupportInitialize)(this.spc_HeadDetail)).BeginInit();
            this.spc_HeadDetail.Panel1.SuspendLayout();
            this.spc_HeadDetail.Panel2.SuspendLayout();
            this.spc_HeadDetail.SuspendLayout();
            ((ISupportInitialize)(this.dgv_Setting)).BeginInit();
            this.SuspendLayout();
            // 
            // spc_Main
            // 
            this.spc_Main.Dock = DockStyle.Fill;
            this.spc_Main.FixedPanel = FixedPanel.Panel2;
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new Point(0, 0);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = Orientation.Horizontal;
            this.spc_Main.Panel1.Controls.Add(this.spc_Main_Title);
            this.spc_Main.Panel2.Controls.Add(this.but_Refresh);
            this.spc_Main.Panel2.Controls.Add(this.but_Close);
            this.spc_Main.Panel2.Controls.Add(this.but_Save);
            this.spc_Main.Panel2.SizeChanged += new EventHandler(this.spc_Main_Panel2_SizeChanged);
            this.spc_Main.Size = new Size(829, 345);
            this.spc_Main.SplitterDistance = 319;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 0;
            // 
            // spc_Main_Title
            // 
            this.spc_Main_Title.Dock = DockStyle.Fill;
            this.spc_Main_Title.FixedPanel = FixedPanel.Panel1;
            this.spc_Main_Title.IsSplitterFixed = true;
            this.spc_Main_Title.Location = new Point(0, 0);
            this.spc_Main_Title.Name = "spc_Main_Title";
            this.spc_Main_Title.Orientation = Orientation.Horizontal;
            this.spc_Main_Title.Panel1.Controls.Add(this.but_Title);
            this.spc_Main_Title.Panel1MinSize = 35;
            this.spc_Main_Title.Panel2.Controls.Add(this.spc_WeighingScale);
            this.spc_Main_Title.Panel2.Controls.Add(this.spc_HeadDetail);
            this.spc_Main_Title.Size = new Size(829, 319);
            this.spc_Main_Title.SplitterDistance = 35;
            this.spc_Main_Title.SplitterWidth = 1;
            this.spc_Main_Title.TabIndex = 3;
            // 
            // but_Title
            // 
            this.but_Title.BackColor = Color.LightBlue;
            this.but_Title.Dock = DockStyle.Fill;
            this.but_Title.FlatAppearance.BorderColor = Color.LightBlue;
            this.but_Title.FlatAppearance.BorderSize = 2;
            this.but_Title.FlatAppearance.MouseDownBackColor = Color.LightBlue;
            this.but_Title.FlatAppearance.MouseOverBackColor = Color.LightBlue;
            this.but_Title.FlatStyle = FlatStyle.Flat;
            this.but_Title.Location = new Point(0, 0);
            this.but_Title.Name = "but_Title";
            this.but_Title.Size = new Size(829, 35);
            this.but_Title.TabIndex = 3;
            this.but_Title.UseVisualStyleBackColor = true;
            // 
            // spc_WeighingScale
            // 
            this.spc_WeighingScale.IsSplitterFixed = true;
            this.spc_WeighingScale.Location = new Point(16, 52);
            this.spc_WeighingScale.Name = "spc_WeighingScale";
            this.spc_WeighingScale.Panel1.Controls.Add(this.dgv_WeighingScaleSetting);
            this.spc_WeighingScale.Panel2.Controls.Add(this.spc_BarcodeValueTest);
            this.spc_WeighingScale.Size = new Size(792, 220);
            this.spc_WeighingScale.SplitterDistance = 400;
            this.spc_WeighingScale.SplitterWidth = 1;
            this.spc_WeighingScale.TabIndex = 5;
            // 
            // dgv_WeighingScaleSetting
            // 
            this.dgv_WeighingScaleSetting.AllowUserToAddRows = false;
            this.dgv_WeighingScaleSetting.AllowUserToDeleteRows = false;
            this.dgv_WeighingScaleSetting.AllowUserToResizeColumns = false;
            this.dgv_WeighingScaleSetting.AllowUserToResizeRows = false;
            this.dgv_WeighingScaleSetting.BackgroundColor = Color.White;
            this.dgv_WeighingScaleSetting.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_WeighingScaleSetting.ColumnHeadersVisible = false;
            this.dgv_WeighingScaleSetting.Cursor = Cursors.Hand;
            this.dgv_WeighingScaleSetting.Dock = DockStyle.Fill;
            this.dgv_WeighingScaleSetting.EnableHeadersVisualStyles = false;
            this.dgv_WeighingScaleSetting.Location = new Point(0, 0);
            this.dgv_WeighingScaleSetting.MultiSelect = false;
            this.dgv_WeighingScaleSetting.Name = "dgv_WeighingScaleSetting";
            this.dgv_WeighingScaleSetting.RowHeadersWidth = 205;
            this.dgv_WeighingScaleSetting.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgv_WeighingScaleSetting.RowTemplate.Height = 26;
            this.dgv_WeighingScaleSetting.ShowCellErrors = false;
            this.dgv_WeighingScaleSetting.ShowCellToolTips = false;
            this.dgv_WeighingScaleSetting.ShowEditingIcon = false;
            this.dgv_WeighingScaleSetting.ShowRowErrors = false;
            this.dgv_WeighingScaleSetting.Size = new Size(400, 220);
            this.dgv_WeighingScaleSetting.TabIndex = 0;
            // 
            // spc_BarcodeValueTest
            // 
            this.spc_BarcodeValueTest.Dock = DockStyle.Fill;
            this.spc_BarcodeValueTest.FixedPanel = FixedPanel.Panel1;
            this.spc_BarcodeValueTest.IsSplitterFixed = true;
            this.spc_BarcodeValueTest.Location = new Point(0, 0);
            this.spc_BarcodeValueTest.Name = "spc_BarcodeValueTest";
            this.spc_BarcodeValueTest.Orientation = Orientation.Horizontal;
            this.spc_BarcodeValueTest.Panel1.Controls.Add(this.but_WSStartTest);
            this.spc_BarcodeValueTest.Panel2.Controls.Add(this.spc_Log);
            this.spc_BarcodeValueTest.Size = new Size(391, 220);
            this.spc_BarcodeValueTest.SplitterDistance = 30;
            this.spc_BarcodeValueTest.SplitterWidth = 1;
            this.spc_BarcodeValueTest.TabIndex = 0;
            // 
            // but_WSStartTest
            // 
            this.but_WSStartTest.BackColor = Color.LightBlue;
            this.but_WSStartTest.Cursor = Cursors.Hand;
            this.but_WSStartTest.Dock = DockStyle.Fill;
            this.but_WSStartTest.FlatAppearance.BorderColor = Color.LightBlue;
            this.but_WSStartTest.FlatAppearance.BorderSize = 2;
            this.but_WSStartTest.FlatAppearance.MouseOverBackColor = Color.Aqua;
            this.but_WSStartTest.FlatStyle = FlatStyle.Popup;
            this.but_WSStartTest.Location = new Point(0, 0);
            this.but_WSStartTest.Name = "but_WSStartTest";
            this.but_WSStartTest.Size = new Size(391, 30);
            this.but_WSStartTest.TabIndex = 5;
            this.but_WSStartTest.Text = "&Start Test";
            this.but_WSStartTest.UseVisualStyleBackColor = true;
            // 
            // spc_Log
            // 
            this.spc_Log.Dock = DockStyle.Fill;
            this.spc_Log.IsSplitterFixed = true;
            this.spc_Log.Location = new Point(0, 0);
            this.spc_Log.Name = "spc_Log";
            this.spc_Log.Orientation = Orientation.Horizontal;
            this.spc_Log.Panel1.Controls.Add(this.spc_Weight_LoadWeithInText);
            this.spc_Log.Panel2.Controls.Add(this.rtb_getValueAll);
            this.spc_Log.Size = new Size(391, 189);
            this.spc_Log.SplitterDistance = 99;
            this.spc_Log.SplitterWidth = 1;
            this.spc_Log.TabIndex = 3;
            // 
            // spc_Weight_LoadWeithInText
            // 
            this.spc_Weight_LoadWeithInText.Dock = DockStyle.Fill;
            this.spc_Weight_LoadWeithInText.Location = new Point(0, 0);
            this.spc_Weight_LoadWeithInText.Name = "spc_Weight_LoadWeithInText";
            this.spc_Weight_LoadWeithInText.Panel1.Controls.Add(this.rtb_WeighingScaleValue);
            this.spc_Weight_LoadWeithInText.Panel2.Controls.Add(this.but_ClearWeight);
            this.spc_Weight_LoadWeithInText.Panel2.Controls.Add(this.but_LoadWeight);
            this.spc_Weight_LoadWeithInText.Panel2.Controls.Add(this.txt_Weight);
            this.spc_Weight_LoadWeithInText.Panel2.Controls.Add(this.lblWeightCaption);
            this.spc_Weight_LoadWeithInText.Size = new Size(391, 99);
            this.spc_Weight_LoadWeithInText.SplitterDistance = 238;
            this.spc_Weight_LoadWeithInText.TabIndex = 2;
            this.spc_Weight_LoadWeithInText.Resize += new EventHandler(this.spc_Weight_LoadWeithInText_Resize);
            // 
            // rtb_WeighingScaleValue
            // 
            this.rtb_WeighingScaleValue.BackColor = Color.White;
            this.rtb_WeighingScaleValue.BorderStyle = BorderStyle.FixedSingle;
            this.rtb_WeighingScaleValue.Cursor = Cursors.Default;
            this.rtb_WeighingScaleValue.Dock = DockStyle.Fill;
            this.rtb_WeighingScaleValue.Font = new Font("Courier New", 15F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.rtb_WeighingScaleValue.Location = new Point(0, 0);
            this.rtb_WeighingScaleValue.Name = "rtb_WeighingScaleValue";
            this.rtb_WeighingScaleValue.ReadOnly = true;
            this.rtb_WeighingScaleValue.ScrollBars = RichTextBoxScrollBars.ForcedVertical;
            this.rtb_WeighingScaleValue.ShowSelectionMargin = true;
            this.rtb_WeighingScaleValue.Size = new Size(238, 99);
            this.rtb_WeighingScaleValue.TabIndex = 1;
            this.rtb_WeighingScaleValue.Text = "";
            this.rtb_WeighingScaleValue.WordWrap = false;
            // 
            // but_ClearWeight
            // 
            this.but_ClearWeight.Enabled = false;
            this.but_ClearWeight.Location = new Point(7, 67);
            this.but_ClearWeight.Name = "but_ClearWeight";
            this.but_ClearWeight.Size = new Size(138, 30);
            this.but_ClearWeight.TabIndex = 9;
            this.but_ClearWeight.Text = "Clear Weighing Value";
            this.but_ClearWeight.UseVisualStyleBackColor = true;
            // 
            // but_LoadWeight
            // 
            this.but_LoadWeight.Enabled = false;
            this.but_LoadWeight.Location = new Point(7, 36);
            this.but_LoadWeight.Name = "but_LoadWeight";
            this.but_LoadWeight.Size = new Size(138, 30);
            this.but_LoadWeight.TabIndex = 8;
            this.but_LoadWeight.Text = "Show Weighing Value";
            this.but_LoadWeight.UseVisualStyleBackColor = true;
            // 
            // txt_Weight
            // 
            this.txt_Weight.Location = new Point(65, 3);
            this.txt_Weight.Multiline = true;
            this.txt_Weight.Name = "txt_Weight";
            this.txt_Weight.ReadOnly = true;
            this.txt_Weight.Size = new Size(65, 30);
            this.txt_Weight.TabIndex = 6;
            // 
            // lblWeightCaption
            // 
            this.lblWeightCaption.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblWeightCaption.Location = new Point(3, 8);
            this.lblWeightCaption.Name = "lblWeightCaption";
            this.lblWeightCaption.Size = new Size(108, 20);
            this.lblWeightCaption.TabIndex = 7;
            this.lblWeightCaption.Text = "Weighing Value";
            // 
            // rtb_getValueAll
            // 
            this.rtb_getValueAll.BackColor = Color.White;
            this.rtb_getValueAll.BorderStyle = BorderStyle.FixedSingle;
            this.rtb_getValueAll.Cursor = Cursors.Default;
            this.rtb_getValueAll.Dock = DockStyle.Fill;
            this.rtb_getValueAll.Font = new Font("Courier New", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.rtb_getValueAll.Location = new Point(0, 0);
            this.rtb_getValueAll.Name = "rtb_getValueAll";
            this.rtb_getValueAll.ReadOnly = true;
            this.rtb_getValueAll.ScrollBars = RichTextBoxScrollBars.ForcedBoth;
            this.rtb_getValueAll.ShowSelectionMargin = true;
            this.rtb_getValueAll.Size = new Size(391, 89);
            this.rtb_getValueAll.TabIndex = 2;
            this.rtb_getValueAll.Text = "";
            this.rtb_getValueAll.WordWrap = false;
            // 
            // spc_HeadDetail
            // 
            this.spc_HeadDetail.BorderStyle = BorderStyle.FixedSingle;
            this.spc_HeadDetail.FixedPanel = FixedPanel.Panel1;
            this.spc_HeadDetail.IsSplitterFixed = true;
            this.spc_HeadDetail.Location = new Point(16, 21);
            this.spc_HeadDetail.Name = "spc_HeadDetail";
            this.spc_HeadDetail.Orientation = Orientation.Horizontal;
            this.spc_HeadDetail.Panel1.Controls.Add(this.chb_Status);
            this.spc_HeadDetail.Panel1.Controls.Add(this.cmb_SettingCaption);
            this.spc_HeadDetail.Panel1.Controls.Add(this.label1);
            this.spc_HeadDetail.Panel2.Controls.Add(this.dgv_Setting);
            this.spc_HeadDetail.Size = new Size(270, 114);
            this.spc_HeadDetail.SplitterDistance = 25;
            this.spc_HeadDetail.SplitterWidth = 1;
            this.spc_HeadDetail.TabIndex = 1;
            this.spc_HeadDetail.SizeChanged += new EventHandler(this.spc_HeadDetail_SizeChanged);
            // 
            // chb_Status
            // 
            this.chb_Status.AutoSize = true;
            this.chb_Status.Dock = DockStyle.Right;
            this.chb_Status.FlatStyle = FlatStyle.Popup;
            this.chb_Status.Location = new Point(187, 0);
            this.chb_Status.Name = "chb_Status";
            this.chb_Status.Size = new Size(81, 23);
            this.chb_Status.TabIndex = 2;
            this.chb_Status.Text = "Active";
            this.chb_Status.UseVisualStyleBackColor = true;
            // 
            // cmb_SettingCaption
            // 
            this.cmb_SettingCaption.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmb_SettingCaption.FormattingEnabled = true;
            this.cmb_SettingCaption.Location = new Point(59, 0);
            this.cmb_SettingCaption.Name = "cmb_SettingCaption";
            this.cmb_SettingCaption.Size = new Size(127, 26);
            this.cmb_SettingCaption.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.BorderStyle = BorderStyle.FixedSingle;
            this.label1.Dock = DockStyle.Left;
            this.label1.Location = new Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(59, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Setting";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dgv_Setting
            // 
            this.dgv_Setting.AllowUserToAddRows = false;
            this.dgv_Setting.AllowUserToDeleteRows = false;
            this.dgv_Setting.AllowUserToResizeColumns = false;
            this.dgv_Setting.AllowUserToResizeRows = false;
            this.dgv_Setting.BackgroundColor = Color.White;
            this.dgv_Setting.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Setting.Dock = DockStyle.Fill;
            this.dgv_Setting.Location = new Point(0, 0);
            this.dgv_Setting.MultiSelect = false;
            this.dgv_Setting.Name = "dgv_Setting";
            this.dgv_Setting.ShowCellErrors = false;
            this.dgv_Setting.ShowCellToolTips = false;
            this.dgv_Setting.ShowEditingIcon = false;
            this.dgv_Setting.ShowRowErrors = false;
            this.dgv_Setting.Size = new Size(268, 86);
            this.dgv_Setting.TabIndex = 0;
            // 
            // but_Refresh
            // 
            this.but_Refresh.BackColor = Color.LightBlue;
            this.but_Refresh.Cursor = Cursors.Hand;
            this.but_Refresh.Dock = DockStyle.Left;
            this.but_Refresh.FlatAppearance.BorderColor = Color.LightBlue;
            this.but_Refresh.FlatAppearance.BorderSize = 2;
            this.but_Refresh.FlatAppearance.MouseOverBackColor = Color.Aqua;
            this.but_Refresh.FlatStyle = FlatStyle.Popup;
            this.but_Refresh.Location = new Point(286, 0);
            this.but_Refresh.Name = "but_Refresh";
            this.but_Refresh.Size = new Size(143, 25);
            this.but_Refresh.TabIndex = 2;
            this.but_Refresh.Text = "&Refresh";
            this.but_Refresh.UseVisualStyleBackColor = true;
            // 
            // but_Close
            // 
            this.but_Close.BackColor = Color.LightBlue;
            this.but_Close.Cursor = Cursors.Hand;
            this.but_Close.Dock = DockStyle.Left;
            this.but_Close.FlatAppearance.BorderColor = Color.LightBlue;
            this.but_Close.FlatAppearance.BorderSize = 2;
            this.but_Close.FlatAppearance.MouseOverBackColor = Color.Aqua;
            this.but_Close.FlatStyle = FlatStyle.Popup;
            this.but_Close.Location = new Point(143, 0);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new Size(143, 25);
            this.but_Close.TabIndex = 1;
            this.but_Close.Text = "&Close";
            this.but_Close.UseVisualStyleBackColor = true;
            this.but_Close.Click += new EventHandler(this.but_Close_Click);
            // 
            // but_Save
            // 
            this.but_Save.BackColor = Color.LightBlue;
            this.but_Save.Cursor = Cursors.Hand;
            this.but_Save.Dock = DockStyle.Left;
            this.but_Save.FlatAppearance.BorderColor = Color.LightBlue;
            this.but_Save.FlatAppearance.BorderSize = 2;
            this.but_Save.FlatAppearance.MouseOverBackColor = Color.Aqua;
            this.but_Save.FlatStyle = FlatStyle.Popup;
            this.but_Save.Location = new Point(0, 0);
            this.but_Save.Name = "but_Save";
            this.but_Save.Size = new Size(143, 25);
            this.but_Save.TabIndex = 0;
            this.but_Save.Text = "&Save";
            this.but_Save.UseVisualStyleBackColor = true;
            // 
            // SettingScreen
            // 
            this.AutoScaleDimensions = new SizeF(10F, 18F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(829, 345);
            this.ControlBox = false;
            this.Controls.Add(this.spc_Main);
            this.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingScreen";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.spc_Main_Title.Panel1.ResumeLayout(false);
            this.spc_Main_Title.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.spc_Main_Title)).EndInit();
            this.spc_Main_Title.ResumeLayout(false);
            this.spc_WeighingScale.Panel1.ResumeLayout(false);
            this.spc_WeighingScale.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.spc_WeighingScale)).EndInit();
            this.spc_WeighingScale.ResumeLayout(false);
            ((ISupportInitialize)(this.dgv_WeighingScaleSetting)).EndInit();
            this.spc_BarcodeValueTest.Panel1.ResumeLayout(false);
            this.spc_BarcodeValueTest.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.spc_BarcodeValueTest)).EndInit();
            this.spc_BarcodeValueTest.ResumeLayout(false);
            this.spc_Log.Panel1.ResumeLayout(false);
            this.spc_Log.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.spc_Log)).EndInit();
            this.spc_Log.ResumeLayout(false);
            this.spc_Weight_LoadWeithInText.Panel1.ResumeLayout(false);
            this.spc_Weight_LoadWeithInText.Panel2.ResumeLayout(false);
            this.spc_Weight_LoadWeithInText.Panel2.PerformLayout();
            ((ISupportInitialize)(this.spc_Weight_LoadWeithInText)).EndInit();
            this.spc_Weight_LoadWeithInText.ResumeLayout(false);
            this.spc_HeadDetail.Panel1.ResumeLayout(false);
            this.spc_HeadDetail.Panel1.PerformLayout();
            this.spc_HeadDetail.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.spc_HeadDetail)).EndInit();
            this.spc_HeadDetail.ResumeLayout(false);
            ((ISupportInitialize)(this.dgv_Setting)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
