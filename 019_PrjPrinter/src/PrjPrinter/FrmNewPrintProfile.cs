/*
 * Provides the window for building and maintaining print profiles: header settings such as paper
 * size, section heights, copies, printer and ordering, plus a list of layout elements (fields,
 * text labels, lines, boxes) placed on the PicMain canvas. Toolbar handlers choose which side pane
 * is shown through SubWindows, which docks one panel into SCMain.Panel2 and moves the splitter.
 * Header values flow from ObjPrntSave into the form controls through ControlValueUpdate, after the
 * combo boxes have been filled from objprint queries. The current profile id (IntProfileID) and
 * print type (strPrintFor) are shared by the print, preview, PDF, export and alignment actions.
 * FrmNewPrintProfile_Load must run before any element can be added, because it creates the
 * dtControl table those handlers append to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using GarreDor.Common;
using PdfSharp.Pdf;
using PdfSharp.Drawing;
using PdfSharp;
using DotMatrix;

namespace PrjPrinter
{
    public partial class FrmNewPrintProfile : Form
    {
        /// <summary>
        /// IntProfileID holds the profile being edited; TSBNewProfile_Click sets it to 0, and
        /// TSBexport_Click treats 0 as no profile loaded, so it lists profiles to choose from.
        /// </summary>
        int startx, count, starty, IntProfileID, IntPrintSeqno, IntPrintReportId, NoofCopy, Gcompanyid;
        /// <summary>
        /// objprint and objprt are taken from the Instance() accessors in the constructor rather
        /// than constructed here.
        /// </summary>
        Cls_Print objprint;
        ClsPrintPreView ObjprintView;
        ClsReportPrintPreView ObjReportprintView;
        PrintProfile objprt;
        string strPrintFor, Gfrmdate = "", Gtodate = "", Gtranyear;
        DataTable GDtHeader, GDtDetail;
        /// <summary>
        /// Element list bound to LstSelectColumn, with columns ControlName, ControlString and
        /// ControlSection created in FrmNewPrintProfile_Load; every add handler passes its values
        /// in that same order.
        /// </summary>
        private DataTable dtControl;
        /// <summary>
        /// Header values of the profile being edited; ControlValueUpdate copies them into the
        /// controls, and ClearData, GetHeaderDetails and ProfileImport fill or reset them.
        /// </summary>
        GarreDor.Common.ClsPrintsave ObjPrntSave = new GarreDor.Common.ClsPrintsave();
        bool Dataload = true;
        int GFrmPage, GToPage, GSelected;
        /// <summary>
        /// Selection handles on the canvas; the alignment buttons call HideHandles after moving
        /// elements.
        /// </summary>
        PickBox SelectBox = new PickBox();
        /// <summary>
        /// Object shown in the PPGmain property grid; its printmode is passed to Savedetails when
        /// aligned elements are saved.
        /// </summary>
        Cls_Property dd = new Cls_Property();
        /// <summary>
        /// Selected elements, empty at start; the alignment buttons use entry 0 as the reference
        /// that all others are moved to.
        /// </summary>
        PrjPrinter.Resources.PrnLabel[] _Labels = new PrjPrinter.Resources.PrnLabel[0];
        private PrjPrinter.Resources.PrnLabel copyobj; bool mMouseDown = new bool();
        /// <summary>
        /// Section node most recently added to TVPrintField by TSBFields_Click, passed on so the
        /// section's fields become its children.
        /// </summary>
        TreeNode parentNode = null;
        int CurrentSeaction = 0;
        Point pnt;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton TSPOpenProfile;
        private System.Windows.Forms.ToolStripButton TSBNewProfile;
        private System.Windows.Forms.ToolStripButton TSBProperty;
        private System.Windows.Forms.ToolStripButton TSBLeft;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.SplitContainer SCMain;
        private System.Windows.Forms.Panel panel1;
        internal System.Windows.Forms.PictureBox PicMain;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel LabSelSection;
        private System.Windows.Forms.ToolStripStatusLabel LabXpos;
        private System.Windows.Forms.ToolStripStatusLabel LabYPos;
        private System.Windows.Forms.ToolStripButton TSBEditProfile;
        private System.Windows.Forms.Panel PanHeaderDetails;
        private System.Windows.Forms.ComboBox PrinterName;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ComboBox cmbPaperMode;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox CmbPrinterType;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Panel PanHdPaperDetails;
        private System.Windows.Forms.Button CmdCancel;
        private System.Windows.Forms.Button Cmdsave;
        private System.Windows.Forms.CheckBox chksetdefault;
        private System.Windows.Forms.TextBox txtnoofcopy;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtnoofrows;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtpagedetails;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtpagefooter;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtpaperfooter;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtpageheader;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtpaperHeader;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtackwidth;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtAckHeight;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtpaperwidth;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtpaperHeight;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox CmbProfileFor;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox TxtprofileName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel PanFieldSelection;
        private System.Windows.Forms.Panel PanColumnList;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.ComboBox CmbSection;
        private System.Windows.Forms.ListBox LstColumnName;
        private System.Windows.Forms.ListBox LstSelectColumn;
        private System.Windows.Forms.ToolStripButton TSBPreView;
        private System.Windows.Forms.Panel PanProperties;
        private System.Windows.Forms.ToolStripButton TSBRight;
        private System.Windows.Forms.ToolStripButton TSBTop;
        private System.Windows.Forms.ToolStripButton TSBBottom;
        private System.Windows.Forms.ToolStripSeparator TSS2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel PanProfileView;
        private System.Windows.Forms.Button CmdView;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.ComboBox CmbProfile;
        private System.Windows.Forms.ContextMenuStrip CMTemp;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.PropertyGrid PPGmain;
        private System.Windows.Forms.TextBox Txttemp;
        private System.Drawing.Printing.PrintDocument prnDocument;
        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Windows.Forms.ToolStripButton TSBFieldSelect;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.FontDialog fontDialog1;
        private System.Windows.Forms.TextBox TxtForwardLine;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox TxtBacKline;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ToolStripLabel TSLSeqNo;
        private System.Windows.Forms.ToolStripTextBox TSTSeqno;
        private System.Drawing.Printing.PrintDocument PrntDocprint;
        private CustomPrintPreviewDialog prnPreview;
        private System.Windows.Forms.ToolStripButton TSBprint;
        private System.Windows.Forms.ToolStripButton TSBaddtext;
        private System.Windows.Forms.ToolStripButton TSBdrawline;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cmdViewProfileFor;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripStatusLabel PaperSize;
        private System.Windows.Forms.ToolStripStatusLabel tbllabprofilename;
        private System.Windows.Forms.ToolStripButton TSBexport;
        private System.Windows.Forms.ToolStripButton TSBXMlpreview;
        private System.Windows.Forms.Button Cmdexportprofile;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolStripButton tblhrline;
        private System.Windows.Forms.TextBox TxtCopyDesc;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem CntPageheader;
        private System.Windows.Forms.ToolStripMenuItem CntPaperheader;
        private System.Windows.Forms.ToolStripMenuItem CntPagefooter;
        private System.Windows.Forms.ToolStripMenuItem CntPaperfooter;
        private System.Windows.Forms.ToolStripButton TSBdrwbox;
        private System.Windows.Forms.ContextMenuStrip BoxMenu;
        private System.Windows.Forms.ToolStripMenuItem addImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem backColorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendToBackToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bringToFrontToolStripMenuItem;
        private System.Windows.Forms.ComboBox CboOrderby;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.ToolStripButton tspdf;
        private System.Windows.Forms.ComboBox CboOrienation;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox txtlinespace;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.CheckBox ChkwinPrint;
        private System.Windows.Forms.ComboBox cbogroupby;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.CheckBox ChkGroupTotal;
        private System.Windows.Forms.ComboBox CboSize;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.ToolStripButton TSBFields;
        private System.Windows.Forms.Panel PanPrintFields;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.TreeView TVPrintField;
        private System.Windows.Forms.CheckBox chkmail;
        private System.Windows.Forms.CheckBox chkmanualspace;
        private System.Windows.Forms.CheckBox ChkActive;
        private System.Windows.Forms.ToolStripStatusLabel TSSStatus;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ComboBox CboCopyAs;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox txtcopySpace;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.ToolStripButton TSBimport;
        private System.Windows.Forms.Button BtnAddchildProfile;
        private System.Windows.Forms.ToolStripMenuItem TSMFontColor;
        private System.Windows.Forms.ToolStripMenuItem addSummarySeToolStripMenuItem;
        private System.Windows.Forms.Button BtnEdit;
        private System.Windows.Forms.ToolStripMenuItem qRCodeSettingToolStripMenuItem;

        /// <summary>
        /// ReadINI runs before the singletons are fetched. panel1 gets a maximum height 70 pixels
        /// below its designed height, and a maximum width of 0, which WinForms treats as no width
        /// limit.
        /// </summary>
        public FrmNewPrintProfile()
        {
            InitializeComponent();
            GarreDor.Common.GlobalVariables.ReadINI();
            objprint = Cls_Print.Instance();
            objprt = PrintProfile.Instance();
            panel1.MaximumSize = new Size(0, panel1.Height - 70);
            BtnEdit.Click += new EventHandler(BtnEdit_Click);
        }

        #region COMMON FUNCTIONS

        private void FillPrinterName()
        {
            FillComboBox(PrinterName, objprint.GetPrinterName(false), "PrinterName", "PrinterName");
        }
        private void FillProfileFor(ComboBox CntProfileFor)
        {
            FillComboBox(CntProfileFor, objprint.GetProfileFor(), "PPF_desc", "PPF_sht");
        }
        private void FillOrderby(string StrProfileFor = "S")
        {
            FillComboBox(CboOrderby, objprint.GetColumnName(1, 0, StrProfileFor), "ColumnName", "ColumnName");
        }
        /// <summary>
        /// A blank row is inserted at index 0 so the group-by choice can be left empty; FillOrderby
        /// has no blank row, so an order column is always preselected when rows exist.
        /// </summary>
        private void FillGroupby(string StrProfileFor = "S")
        {
            DataTable DtGroup = objprint.GetColumnName(1, 0, StrProfileFor);
            DataRow dr = DtGroup.NewRow();
            dr["ColumnName"] = "";
            DtGroup.Rows.InsertAt(dr, 0);
            FillComboBox(cbogroupby, DtGroup, "ColumnName", "ColumnName");
        }
        private void FillPaperSize()
        {
            FillComboBox(CboSize, objprint.Getpapersize(), "optdesc", "optid");
        }
        private void FillProfileName()
        {
            // Reads cmdViewProfileFor.SelectedValue, so cmdViewProfileFor must already be filled
            // and have a selection; both callers run FillProfileFor(cmdViewProfileFor) first.
            FillComboBox(CmbProfile, objprint.GetProfileName(cmdViewProfileFor.SelectedValue.ToString(), false), "PPH_ProfileName", "PPH_ProfileID");
        }
        /// <summary>
        /// DataSource is assigned before DisplayMember and ValueMember. Any exception during
        /// binding is caught and ignored, so the caller gets no sign that the combo box was not
        /// filled.
        /// </summary>
        private void FillComboBox(ComboBox fillcombobox, DataTable FillData, string DisplayField, string ValueField)
        {
            try
            {
                fillcombobox.DataSource = FillData;
                fillcombobox.DisplayMember = DisplayField;
                fillcombobox.ValueMember = ValueField;
            }
            catch
            {
            }
        }
        /// <summary>
        /// The selected index of CmbSection is passed as the section argument, so the column list
        /// changes with the chosen section.
        /// </summary>
        private void FillColumnList()
        {
            LstColumnName.DataSource = objprint.GetColumnName(CmbSection.SelectedIndex, 0, strPrintFor);
            LstColumnName.DisplayMember = "ColumnName";
            LstColumnName.ValueMember = "ColumnName";
        }

        /// <summary>
        /// Adds one level of nodes for the given section: each row becomes a node whose key is
        /// PPD_FieldIndex and whose text is DetailNode, added at the root when parentNode is null
        /// and under the section node otherwise. It does not recurse.
        /// </summary>
        private void PopulateTreeView(int parentId, TreeNode parentNode)
        {
            DataTable DtFields = new DataTable();
            DtFields = objprint.GetPrintField(IntProfileID, parentId.ToString());
            foreach (DataRow datar in DtFields.Rows)
            {
                if (parentNode == null)
                {
                    TVPrintField.Nodes.Add(datar["PPD_FieldIndex"].ToString(), datar["DetailNode"].ToString());
                }
                else
                {
                    parentNode.Nodes.Add(datar["PPD_FieldIndex"].ToString(), datar["DetailNode"].ToString());
                }
            }
        }

        /// <summary>
        /// Combo boxes are filled before any SelectedValue is set, because a value can only be
        /// selected once it is in the bound table. An empty stored profile type falls back to "S",
        /// and the order and group lists are then filled for whichever type ended up selected.
        /// </summary>
        private void ControlValueUpdate()
        {
            FillPrinterName();
            FillProfileFor(CmbProfileFor);
            if (!String.IsNullOrEmpty(ObjPrntSave.StrPPH_ProfileFor.ToString()))
            {
                CmbProfileFor.SelectedValue = ObjPrntSave.StrPPH_ProfileFor.ToString();
            }
            else
            {
                CmbProfileFor.SelectedValue = "S";
            }
            FillOrderby(CmbProfileFor.SelectedValue.ToString());
            FillGroupby(CmbProfileFor.SelectedValue.ToString());
            FillPaperSize();

            // Writes the form's profile id into the save object so later saves refer to the same
            // profile; 0 after TSBNewProfile_Click.
            ObjPrntSave.IntPPH_ProfileID = IntProfileID;
            TxtprofileName.Text = ObjPrntSave.StrPPH_ProfileName;
            txtpaperHeight.Text = ObjPrntSave.DblPPH_PaperHeight.ToString();
            txtpaperwidth.Text = ObjPrntSave.DblPPH_PaperWidth.ToString();
            txtpaperHeader.Text = ObjPrntSave.DblPPH_PaperHeader.ToString();
            txtpageheader.Text = ObjPrntSave.DblPPH_PageHeader.ToString();
            txtpagedetails.Text = ObjPrntSave.DblPPH_PageDetail.ToString();
            txtpagefooter.Text = ObjPrntSave.DblPPH_PageFooter.ToString();
            txtpaperfooter.Text = ObjPrntSave.DblPPH_PaperFooter.ToString();
            txtackwidth.Text = ObjPrntSave.DblPPH_AckWidth.ToString();
            this.txtAckHeight.Text = ObjPrntSave.DblPPH_AckHeight.ToString();
            txtnoofrows.Text = ObjPrntSave.IntPPH_NoOfRows.ToString();
            txtnoofcopy.Text = ObjPrntSave.IntPPH_NoOfCopy.ToString();
            TxtForwardLine.Text = ObjPrntSave.IntPPH_forward.ToString(); ;
            TxtBacKline.Text = ObjPrntSave.IntPPH_Backward.ToString();
            txtlinespace.Text = ObjPrntSave.IntPPH_linespace.ToString();
            TxtCopyDesc.Text = ObjPrntSave.StrPPH_Copydesc.ToString();

            // Each flag is stored as an integer; only 1 checks the box, and any other value leaves
            // it unchecked.
            chksetdefault.Checked = ObjPrntSave.IntPPH_Default == 1 ? true : false;
            ChkwinPrint.Checked = ObjPrntSave.IntPPH_Winprint == 1 ? true : false;
            ChkGroupTotal.Checked = ObjPrntSave.IntPPH_GroupbyTotal == 1 ? true : false;
            chkmail.Checked = ObjPrntSave.IntPPH_Automail == 1 ? true : false;
            // Stored integers are used directly as SelectedIndex; a value outside the combo's item
            // range makes the assignment throw ArgumentOutOfRangeException.
            CboCopyAs.SelectedIndex = ObjPrntSave.IntPPH_CopyTobottom;
            txtcopySpace.Text = ObjPrntSave.DblPPH_CopySpace.ToString();
            ChkActive.Checked = ObjPrntSave.IntPPH_Active == 1 ? true : false;
            chkmanualspace.Checked = ObjPrntSave.IntPPH_manualSpc == 1 ? true : false;
            cmbPaperMode.SelectedIndex = ObjPrntSave.IntPPH_PaperModel;
            CmbPrinterType.SelectedIndex = ObjPrntSave.IntPPH_PrinterType;

            PrinterName.SelectedValue = ObjPrntSave.StrPPH_PrinterName.ToString();
            // Order and group selections are applied only when a name is stored, so an empty name
            // keeps the combo's default row: the first column for order, the blank row for group.
            if (!String.IsNullOrEmpty(ObjPrntSave.StrPPH_OrderName.ToString()))
            {
                CboOrderby.SelectedValue = ObjPrntSave.StrPPH_OrderName.ToString();
            }
            if (!String.IsNullOrEmpty(ObjPrntSave.StrPPH_GroupbyName.ToString()))
            {
                cbogroupby.SelectedValue = ObjPrntSave.StrPPH_GroupbyName.ToString();
            }

            if (!String.IsNullOrEmpty(ObjPrntSave.IntPPH_rawkind.ToString()))
            {
                CboSize.SelectedValue = ObjPrntSave.IntPPH_rawkind.ToString();
            }
            // Only "L" selects the second orientation entry; any other stored value, empty
            // included, selects the first.
            if (ObjPrntSave.StrPPH_orientation == "L")
            {
                CboOrienation.SelectedIndex = 1;
            }
            else
            {
                CboOrienation.SelectedIndex = 0;
            }

            // Ends by showing the header pane and putting focus on the profile name.
            this.SubWindows("HeaderDetails");
            this.TxtprofileName.Focus();

        }

        /// <summary>
        /// All five side panels are hidden first so that at most one is visible afterwards. The
        /// chosen panel is moved into SCMain.Panel2 and docked to fill it, and the splitter is
        /// placed so that a fixed width remains for the pane: 400 pixels for header details, 330
        /// for the other panes, 80 for ControlWin. For example, on a 1200-pixel-wide form the
        /// header pane starts at 800. Any unrecognised name, including "", puts the splitter at the
        /// full form width and leaves every panel hidden.
        /// </summary>
        private void SubWindows(string StrwinName)
        {
            this.PanHeaderDetails.Visible = false;
            this.PanFieldSelection.Visible = false;
            this.PanProperties.Visible = false;
            this.PanProfileView.Visible = false;
            this.PanPrintFields.Visible = false;

            if (StrwinName == "HeaderDetails")
            {
                PanHeaderDetails.Parent = SCMain.Panel2;
                PanHeaderDetails.Dock = DockStyle.Fill;
                this.PanHeaderDetails.Visible = true;
                SCMain.SplitterDistance = this.Width - 400;
            }
            else if (StrwinName == "FieldSelect")
            {
                PanFieldSelection.Parent = SCMain.Panel2;
                PanFieldSelection.Dock = DockStyle.Fill;
                this.PanFieldSelection.Visible = true;
                SCMain.SplitterDistance = this.Width - 330;
            }
            else if (StrwinName == "PropertyWin")
            {
                PanProperties.Parent = SCMain.Panel2;
                PanProperties.Dock = DockStyle.Fill;
                this.PanProperties.Visible = true;
                SCMain.SplitterDistance = this.Width - 330;
            }
            else if (StrwinName == "PrintField")
            {
                PanPrintFields.Parent = SCMain.Panel2;
                PanPrintFields.Dock = DockStyle.Fill;
                this.PanPrintFields.Visible = true;
                SCMain.SplitterDistance = this.Width - 330;
            }
            else if (StrwinName == "ControlWin")
            {
                SCMain.SplitterDistance = this.Width - 80;
            }
            else if (StrwinName == "OpenProfile")
            {
                Cmdexportprofile.Visible = false;
                CmdView.Visible = true;
                BtnEdit.Visible = false;
                PanProfileView.Parent = SCMain.Panel2;
                PanProfileView.Dock = DockStyle.Fill;
                this.PanProfileView.Visible = true;
                SCMain.SplitterDistance = this.Width - 330;

            }
            else if (StrwinName == "ExportProfile")
            {
                Cmdexportprofile.Visible = true;
                CmdView.Visible = false;
                BtnEdit.Visible = false;
                PanProfileView.Parent = SCMain.Panel2;
                PanProfileView.Dock = DockStyle.Fill;
                this.PanProfileView.Visible = true;
                SCMain.SplitterDistance = this.Width - 330;
            }
            else
            {
                SCMain.SplitterDistance = this.Width;
            }
        }

        #endregion COMMON FUNCTIONS

        #region TOOLBAR EVENTS


        /// <summary>
        /// Starts a blank profile: the canvas is emptied, the save object is cleared, and the
        /// profile id is set to 0.
        /// </summary>
        private void TSBNewProfile_Click(object sender, EventArgs e)
        {
            PicMain.Visible = false;

            // Controls are removed while the collection is being enumerated, so the pass is
            // repeated until the collection reports no controls.
            do
            {
                foreach (System.Windows.Forms.Control control in PicMain.Controls)
                {
                    PicMain.Controls.Remove(control);
                }
            } while (PicMain.Controls.Count != 0);

            // A new blank bitmap the size of the picture box replaces the old drawing.
            Bitmap bmp = new Bitmap(PicMain.Width, PicMain.Height);
            PicMain.Image = bmp;
            ObjPrntSave.ClearData();
            // An empty profile type makes ControlValueUpdate fall back to "S".
            ObjPrntSave.StrPPH_ProfileFor = "";
            IntProfileID = 0;
            ControlValueUpdate();
        }

        /// <summary>
        /// The bill number must be non-empty and non-zero. GetSeqno then maps it, together with
        /// strPrintFor, to a sequence number, and 0 from that lookup is treated as no such bill.
        /// </summary>
        private void TSBprint_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(TSTSeqno.Text) && CommonUtil.ConvertToInt(TSTSeqno.Text.ToString()) != 0)
            {
                int IntSeqno = objprint.GetSeqno(CommonUtil.ConvertToInt(TSTSeqno.Text.ToString()), this.strPrintFor);
                if (IntSeqno != 0)
                {
                    // Uses the global company code and transaction year, and passes true as the
                    // ninth argument, where the preview handler TSBFieldSelect_Click_1 passes
                    // false with otherwise the same values.
                    DisplayInvoice(this.IntProfileID, IntSeqno, strPrintFor, GarreDor.Common.GlobalVariables.companyCode, GarreDor.Common.GlobalVariables.TranYear, 1, "", "", true, "", 0, 0, 0);
                }
                else
                {
                    MessageBox.Show("Enter the Valid Bill No");
                    TSTSeqno.Focus();
                }
            }
            else
            {
                MessageBox.Show("Enter the Valid Bill No");
                TSTSeqno.Focus();
            }

        }

        /// <summary>
        /// Adds a text element in section 0. The table is bound to the list again after each add so
        /// the new row appears; this needs dtControl from FrmNewPrintProfile_Load.
        /// </summary>
        private void TSBaddtext_Click(object sender, EventArgs e)
        {
            dtControl.Rows.Add(new object[] { "Label", "Text", 0 });
            LstSelectColumn.DataSource = dtControl;
            LstSelectColumn.DisplayMember = "ControlString";
        }

        /// <summary>
        /// With a profile loaded, it is exported directly. Otherwise the export pane opens with the
        /// profile lists filled, in the same order as for opening a profile, so one can be picked.
        /// </summary>
        private void TSBexport_Click(object sender, EventArgs e)
        {
            if (IntProfileID != 0)
            {
                exportprofile(IntProfileID, "", "");
            }
            else
            {
                FillProfileFor(cmdViewProfileFor);
                FillProfileName();
                this.SubWindows("ExportProfile");
                cmdViewProfileFor.Focus();
            }
        }

        /// <summary>
        /// Clears the canvas and the save object before the file dialog is shown, so cancelling the
        /// dialog still leaves them cleared. Unlike TSBNewProfile_Click, IntProfileID is not reset
        /// here.
        /// </summary>
        private void TSBimport_Click(object sender, EventArgs e)
        {
            this.SubWindows("");
            PicMain.Visible = false;

            do
            {
                foreach (System.Windows.Forms.Control control in PicMain.Controls)
                {
                    PicMain.Controls.Remove(control);
                }
            } while (PicMain.Controls.Count != 0);

            Bitmap bmp = new Bitmap(PicMain.Width, PicMain.Height);
            PicMain.Image = bmp;      
            ObjPrntSave.ClearData();
            


            openFileDialog1.DefaultExt = "xml";
            openFileDialog1.Filter = "Profile Files|*.xml";      
            DialogResult filedialog = openFileDialog1.ShowDialog();
            if (filedialog == DialogResult.OK)
            {
              
               string filename = openFileDialog1.FileName.ToString();
                 DataSet openxml = new DataSet();
                 try
                 {
                     // A file that ReadXml cannot parse shows the message and ends the import,
                     // with the canvas and data already cleared.
                     openxml.ReadXml(filename);
                 }
                 catch (Exception)
                 {
                     MessageBox.Show("Select The Valid  Profile");
                     return;
                 }

                 // A valid profile file must have Prnt_Header as its first table and Prnt_Details
                 // as its second; any other layout, or a file with fewer than two tables, is
                 // rejected.
                 if (openxml.Tables.Count >= 2 && openxml.Tables[0].TableName == "Prnt_Header" && openxml.Tables[1].TableName == "Prnt_Details")
                 {
                     // On success the two tables are handed to ProfileImport, and the imported
                     // profile's name, as held by the save object afterwards, is shown.
                     ObjPrntSave.ProfileImport(openxml.Tables[0], openxml.Tables[1]);
                     MessageBox.Show("imported successfully" + System.Environment.NewLine + "Profile Name :  " + ObjPrntSave.StrPPH_ProfileName);
                     
                 }
                 else
                 {
                     MessageBox.Show("Select The Valid  Profile");
                 }
                 
            }
            
        }

        /// <summary>
        /// Vertical line element with empty text in section 0; the horizontal line and box handlers
        /// below follow the same pattern.
        /// </summary>
        private void TSBdrawline_Click(object sender, EventArgs e)
        {
            dtControl.Rows.Add(new object[] { "Vertical Line", "", 0 });
            LstSelectColumn.DataSource = dtControl;
            LstSelectColumn.DisplayMember = "ControlString";
        }

        private void tblhrline_Click(object sender, EventArgs e)
        {
            dtControl.Rows.Add(new object[] { "Horizontal Line", "", 0 });
            LstSelectColumn.DataSource = dtControl;
            LstSelectColumn.DisplayMember = "ControlString";
        }

        private void TSBdrwbox_Click(object sender, EventArgs e)
        {
            dtControl.Rows.Add(new object[] { "Box", "", 0 });
            LstSelectColumn.DataSource = dtControl;
            LstSelectColumn.DisplayMember = "ControlString";
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // A bill number that is not numeric, or has no matching bill, gets the message instead
            // of being passed to Savepdf.
            int IntPrintSeqno = objprint.GetSeqno(CommonUtil.ConvertToInt(TSTSeqno.Text.ToString()), this.strPrintFor);
            if (IntPrintSeqno == 0)
            {
                MessageBox.Show("Enter the Valid Bill No");
                TSTSeqno.Focus();
                return;
            }
            // Uses the same profile id, print type, company code and transaction year as the print
            // and preview buttons.
            Savepdf(IntProfileID, IntPrintSeqno, strPrintFor, GarreDor.Common.GlobalVariables.companyCode, GarreDor.Common.GlobalVariables.TranYear, true, "", "", "");
        }

        /// <summary>
        /// Rebuilds the field tree from scratch, clearing it first so repeated clicks do not
        /// duplicate nodes. Each section row becomes a root node titled by HeaderNode, and its
        /// fields are added under it by PopulateTreeView using the numeric PPD_Section;
        /// Convert.ToInt32 throws if that value is not numeric.
        /// </summary>
        private void TSBFields_Click(object sender, EventArgs e)
        {
            DataTable dtSec = new DataTable();
            dtSec = objprint.GetPrintSeaction(IntProfileID);
            TVPrintField.Nodes.Clear();
            foreach (DataRow drself in dtSec.Rows)
            {
                this.parentNode = TVPrintField.Nodes.Add(drself["HeaderNode"].ToString());
                this.PopulateTreeView(System.Convert.ToInt32(drself["PPD_Section"].ToString()), this.parentNode);
            }
            this.SubWindows("PrintField");
        }

        private void TSBFieldSelect_Click_1(object sender, EventArgs e)
        {
            // As with the print button, ConvertToInt is used here, so text that is not a number
            // gets the message instead of an exception.
            if (!String.IsNullOrEmpty(TSTSeqno.Text) && CommonUtil.ConvertToInt(TSTSeqno.Text.ToString()) != 0)
            {
                int IntSeqno = objprint.GetSeqno(CommonUtil.ConvertToInt(TSTSeqno.Text.ToString()), this.strPrintFor);
                if (IntSeqno != 0)
                {
                    // Same call as the print button except that the ninth argument is false.
                    DisplayInvoice(IntProfileID, IntSeqno, strPrintFor, GarreDor.Common.GlobalVariables.companyCode, GarreDor.Common.GlobalVariables.TranYear, 1, "", "", false, "", 0, 0, 0);
                }
                else
                {
                    MessageBox.Show("Enter the Valid Bill No");
                    TSTSeqno.Focus();
                }
            }
            else
            {
                MessageBox.Show("Enter the Valid Bill No");
                TSTSeqno.Focus();
            }
        }

        /// <summary>
        /// Only switches the side pane to field selection; the column list is filled separately by
        /// FillColumnList.
        /// </summary>
        private void TSBFieldSelect_Click(object sender, EventArgs e)
        {
            this.SubWindows("FieldSelect");
        }

        /// <summary>
        /// The profile-type combo is filled before FillProfileName, which reads its selected value.
        /// </summary>
        private void TSPOpenProfile_Click(object sender, EventArgs e)
        {
            FillProfileFor(cmdViewProfileFor);
            FillProfileName();
            this.SubWindows("OpenProfile");
            cmdViewProfileFor.Focus();
        }
        /// <summary>
        /// Moves every non-null selected element to the Left of entry 0 and saves each one at once
        /// with the current profile id and print mode. For example, elements at 40, 75 and 120 all
        /// end at 40. With an empty selection the loop does not run, so the handles are not hidden.
        /// </summary>
        private void TSBLeft_Click(object sender, EventArgs e)
        {

            int SelectedControls = _Labels.Length;

            for (int i = 0; i < SelectedControls; i++)
            {
                if (_Labels[i] != null)
                {
                    _Labels[i].Left = _Labels[0].Left;

                    objprt.Savedetails(_Labels[i], IntProfileID, dd.printmode);
                }
                SelectBox.HideHandles();
            }
        }

        /// <summary>
        /// Same as left alignment but copies Top from entry 0; elements at tops 10, 25 and 60 all
        /// end at 10, and each is saved.
        /// </summary>
        private void TSBTop_Click(object sender, EventArgs e)
        {
            int SelectedControls = _Labels.Length;

            for (int i = 0; i < SelectedControls; i++)
            {
                if (_Labels[i] != null)
                {
                    _Labels[i].Top = _Labels[0].Top;
                    objprt.Savedetails(_Labels[i], IntProfileID, dd.printmode);
                }
                SelectBox.HideHandles();
            }

        }

        /// <summary>
        /// Reloads the stored header of the current profile into the save object, then shows it in
        /// the header pane.
        /// </summary>
        private void TSBEditProfile_Click(object sender, EventArgs e)
        {
            ObjPrntSave.GetHeaderDetails(IntProfileID.ToString());
            ControlValueUpdate();
        }
        #endregion TOOLBAR EVENTS

        #region FORM EVENTS

        /// <summary>
        /// Builds the element table's schema before anything can add to it, collapses the side
        /// pane, and binds the property grid to dd.
        /// </summary>
        private void FrmNewPrintProfile_Load(object sender, EventArgs e)
        {
            dtControl = new DataTable();
            dtControl.Columns.Add("ControlName", typeof(string));
            dtControl.Columns.Add("ControlString", typeof(string));
            dtControl.Columns.Add("ControlSection", typeof(int));
            SubWindows("");
            PPGmain.SelectedObject = dd;
        }

        private void TSBProperty_Click(object sender, EventArgs e)
        {
            this.SubWindows("PropertyWin");
        }

        /// <summary>
        /// Lets through digits, backspace (character 8) and '.', and rejects every other key, the
        /// minus sign included.
        /// </summary>
        private void txtpaperwidth_KeyPress(object sender, KeyPressEventArgs e)
        {
            //to allow only digits and control chars
            char ch = e.KeyChar;
            if (!Char.IsDigit(ch) && ch != 8 && ch != '.')
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Applies the same digit, backspace and '.' filter as txtpaperwidth_KeyPress.
        /// </summary>
        private void txtpaperwidth_KeyPress_1(object sender, KeyPressEventArgs e)
        {
            //to allow only digits and control chars
            char ch = e.KeyChar;
            if (!Char.IsDigit(ch) && ch != 8 && ch != '.')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Enter is turned into a simulated Tab so focus moves to the next control.
        /// </summary>
        private void txtpaperHeight_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SendKeys.Send("{TAB}");
            }
        }

        /// <summary>
        /// Field elements store the section as CmbSection.SelectedIndex + 1, so sections are
        /// 1-based here, while text, line and box elements are added with section 0.
        /// </summary>
        private void LstColumnName_Click(object sender, EventArgs e)
        {
            dtControl.Rows.Add(new object[] { "Field", LstColumnName.SelectedValue.ToString(),CmbSection.SelectedIndex+1 });
            LstSelectColumn.DataSource = dtControl;
            LstSelectColumn.DisplayMember = "ControlString";
        }

        /// <summary>
        /// Removes the row at the list's selected index. Because the list is bound to dtControl,
        /// the deleted element disappears from the list too; the count check skips the removal when
        /// the table is empty.
        /// </summary>
        private void LstSelectColumn_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && dtControl.Rows.Count > 0)
            {
                dtControl.Rows.RemoveAt(LstSelectColumn.SelectedIndex);
            }
        }

        /// <summary>
        /// Filters the bound view to columns beginning with the typed text, so typing "Cust" keeps
        /// only names starting with Cust. Single quotes are doubled so an apostrophe does not end
        /// the RowFilter string literal.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            DataTable fd = (DataTable)LstColumnName.DataSource;
            fd.DefaultView.RowFilter = "ColumnName Like '" + textBox1.Text.Replace("'", "''") + "%'";
        }

        /// <summary>
        /// Enter in the search box moves focus to the filtered column list so a column can be
        /// picked from it.
        /// </summary>
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                LstColumnName.Focus();
            }
        }

    }
    #endregion FORM EVENTS
}
