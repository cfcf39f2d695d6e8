/*
 * Rebuilds the print-profile design canvas PicMain from a stored profile and keeps dragged items
 * inside their page bands. SubReSetPage clears the canvas, reads header details into ObjPrntSave,
 * picks the print mode on dd, sets toolbar state, and then calls SetHeaderFooter and
 * SubLoadProfile in that order. SetHeaderFooter sizes PicMain to the page and paints the header,
 * footer and margin guide lines onto a bitmap. SubLoadProfile turns each stored field row into a
 * PrnLabel on PicMain, and LoadSummaryColumns adds the child labels of each Summary box.
 * SectionValidate checks a drag offset against those guide lines, using startx/starty as the drag
 * origin, and moves the label when the move is allowed.
 */
#region NameSpaces
using PrjPrinter.Resources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using GarreDor.Common;
#endregion
namespace PrjPrinter
{
    public partial class FrmNewPrintProfile : Form
    {
        /// <summary>
        /// Resets the designer for the given profile ID. The print mode is set on dd before
        /// SubLoadProfile runs, because the loader reads dd.printmode to decide whether to keep a
        /// dot-matrix font name. SetHeaderFooter runs after objprint.SetpageSize because it sizes
        /// PicMain from the page size.
        /// </summary>
        private void SubReSetPage(string StrProfileID)
        {
            {
                // Removing controls while enumerating PicMain.Controls can leave some controls in
                // place, so the pass is repeated until the collection is empty.
                do
                {
                    foreach (Control PC in PicMain.Controls)
                    {
                        PicMain.Controls.Remove(PC);
                    }
                } while (PicMain.Controls.Count != 0);
                // A non-numeric ID, or one outside the short range, throws here before any other
                // state is changed.
                IntProfileID = short.Parse(StrProfileID);
                ObjPrntSave.GetHeaderDetails(StrProfileID);
                // Copies the manual spacing value and the printer name into dd, the object shown
                // in the property grid.
                dd.Intmanualsapace = ObjPrntSave.IntPPH_manualSpc;
                dd.StrPrintName = objprint.PrinterName;
                // Loads the page size for this profile into objprint; SetHeaderFooter reads it
                // further down.
                objprint.SetpageSize(StrProfileID);
                // The drawing tools and PDF export start disabled and are turned back on only in
                // the laser branch below.
                tblhrline.Enabled = false;
                TSBdrawline.Enabled = false;
                TSBdrwbox.Enabled = false;
                tspdf.Enabled = false;
                // Empties the column table and binds it to the column list box before
                // FillColumnList runs.
                dtControl.Rows.Clear();
                this.LstSelectColumn.DataSource = dtControl;
                // PrinterType 1 with Winprint 0 selects DotMatrix, and PrinterType 1 with Winprint
                // 1 selects DotWindows. Every other combination falls to Laser, including
                // PrinterType 1 with any other Winprint value.
                if (ObjPrntSave.IntPPH_PrinterType == 1 && ObjPrntSave.IntPPH_Winprint == 0)
                {
                    dd.printmode = printmode.DotMatrix;
                }
                else if (ObjPrntSave.IntPPH_PrinterType == 1 && ObjPrntSave.IntPPH_Winprint == 1)
                {
                    dd.printmode = printmode.DotWindows;
                }
                else
                {
                    // Only laser mode gets the line, box and PDF tools. A PaperModel of 2 then
                    // disables the line tool again while leaving the box tool on.
                    dd.printmode = printmode.Laser;
                    this.tblhrline.Enabled = true;
                    this.TSBdrawline.Enabled = true;
                    this.TSBdrwbox.Enabled = true;
                    tspdf.Enabled = true;
                    if (ObjPrntSave.IntPPH_PaperModel == 2)
                    {
                        TSBdrawline.Enabled = false;
                        
                    }

                }
                // The font colour menu is shown only for PrinterType 0. Other non-1 types still
                // get laser mode but no colour menu.
                if (ObjPrntSave.IntPPH_PrinterType == 0)
                {
                    TSMFontColor.Visible = true;
                }
                else
                {
                    TSMFontColor.Visible = false;
                }
                // Resets the canvas to the origin and drops the old guide bitmap; SetHeaderFooter
                // assigns a fresh one.
                PicMain.Left = 0;
                PicMain.Top = 0;
                PicMain.Image = null;
                PicMain.Refresh();
                SetHeaderFooter();
                CmbSection.SelectedIndex = 0;
                // The column list is filled before the profile fields are laid out on the canvas.
                FillColumnList();
                SubLoadProfile(StrProfileID);
                // All design toolbar items are made visible once a profile is loaded. The Enabled
                // states set above still decide which drawing tools can be used.
                TSBEditProfile.Visible = true;
                TSBProperty.Visible = true;
                TSBPreView.Visible = true;
                TSBprint.Visible = true;
                tspdf.Visible = true;
                TSTSeqno.Visible = true;
                TSLSeqNo.Visible = true;
                TSBFieldSelect.Visible = true;
                TSBFields.Visible = true;
                TSBaddtext.Visible = true;
                TSBdrawline.Visible = true;
                TSBdrwbox.Visible = true;
                tblhrline.Visible = true;
                TSBLeft.Visible = true;
                TSBRight.Visible = true;
                TSBTop.Visible = true;
                TSBBottom.Visible = true;
                this.TSS2.Visible = true;
                // The field selection window is opened at the end, once the canvas and column list
                // are ready.
                SubWindows("FieldSelect");
            }
        }

        /// <summary>
        /// Creates one PrnLabel on PicMain for each row of objprint.dtDetails, after
        /// GetProfileDetails has filled it. Position, font, alignment and the print options come
        /// from the PPD_ columns. Size and colour depend on the field type. A null dtDetails loads
        /// nothing and leaves the canvas with only its guide lines.
        /// </summary>
        private void SubLoadProfile(string StrProfileID)
        {
            objprint.GetProfileDetails(StrProfileID.ToString());
            if (objprint.dtDetails != null)
            {
                int rowcount = objprint.dtDetails.Rows.Count;
                {
                    for (int i = 0; i < rowcount; i++)
                    {
                        PrnLabel lblt1 = new PrnLabel();
                        lblt1.Text = objprint.dtDetails.Rows[i]["PPD_FieldName"].ToString();
                        // Setting Parent adds the label to PicMain.Controls, so it appears at the
                        // stored coordinates set below.
                        lblt1.Parent = this.PicMain;
                        lblt1.BorderStyle = BorderStyle.FixedSingle;
                        // The field index serves as both the numeric ID and the control Name.
                        // Summary children later refer back to their box through this ID.
                        lblt1.ID = Convert.ToInt32(objprint.dtDetails.Rows[i]["PPD_FieldIndex"].ToString());
                        lblt1.Name = objprint.dtDetails.Rows[i]["PPD_FieldIndex"].ToString();
                        lblt1.FieldType = objprint.dtDetails.Rows[i]["PPD_FieldType"].ToString();
                        lblt1.InputValue = objprint.dtDetails.Rows[i]["PPD_FieldText"].ToString();
                        lblt1.SkipPrint = objprint.dtDetails.Rows[i]["PPD_Skipprnt"].ToString();
                        // Every numeric column goes through Convert.ToInt32 or Parse on its string
                        // form, so an empty or non-numeric value throws and stops the rest of the
                        // load.
                        lblt1.FrontSpace = Convert.ToInt32(objprint.dtDetails.Rows[i]["PPD_FntSpace"].ToString());
                        // Every loaded label shares the same drag, double-click and leave handlers
                        // and the CMTemp menu; boxes swap in their own menu below.
                        lblt1.MouseDown += new MouseEventHandler(this.ctrlToMove_MouseDown);
                        lblt1.MouseUp += new MouseEventHandler(this.ctrlToMove_MouseUp);
                        lblt1.DoubleClick += new EventHandler(this.ctrl_DoubleClick);
                        lblt1.MouseLeave += new EventHandler(this.Ctrl_MouseLeave);
                        lblt1.ContextMenuStrip = this.CMTemp;
                        lblt1.FieldAlaingMent = objprint.dtDetails.Rows[i]["PPD_FieldAlaingMent"].ToString();
                        lblt1.Length = Convert.ToInt32(objprint.dtDetails.Rows[i]["PPD_textlengh"].ToString());
                        // Only the string "0" means false; any other value, including an empty
                        // string, turns WordDrop and GroupTotal on.
                        lblt1.WordDrop = (objprint.dtDetails.Rows[i]["PPD_WordDrop"].ToString() == "0" ? false : true);
                        lblt1.GroupTotal = (objprint.dtDetails.Rows[i]["PPD_Total"].ToString() == "0" ? false : true);
                        lblt1.NumFormat = Convert.ToInt32(objprint.dtDetails.Rows[i]["PPD_decimalformat"].ToString());
                        lblt1.MouseMove += new MouseEventHandler(this.ctrlToMove_MouseMove);
                        // QryID defaults to 0 and is replaced only for Summary rows.
                        lblt1.QryID = 0;
                        lblt1.Left = Convert.ToInt32(objprint.dtDetails.Rows[i]["PPD_Xpos"].ToString());
                        lblt1.Top = Convert.ToInt32(objprint.dtDetails.Rows[i]["PPD_YPos"].ToString());
                        // The section is parsed as a double first so a value such as "2.0" is
                        // accepted; Convert.ToInt32 then rounds it to 2.
                        lblt1.Section = Convert.ToInt32(double.Parse(objprint.dtDetails.Rows[i]["PPD_Section"].ToString()));
                        // The font name is kept in DotMatrixfnt only in the two dot-matrix modes.
                        // Laser labels still get it as their Font below.
                        if (dd.printmode == printmode.DotMatrix || dd.printmode == printmode.DotWindows)
                        {
                            lblt1.DotMatrixfnt = objprint.dtDetails.Rows[i]["PPD_FontName"].ToString();
                        }
                        // A stored size of 0 falls back to 12 points.
                        lblt1.Font = new Font(objprint.dtDetails.Rows[i]["PPD_FontName"].ToString(), float.Parse(objprint.dtDetails.Rows[i]["PPD_FontSize"].ToString()) == 0 ? 12 : float.Parse(objprint.dtDetails.Rows[i]["PPD_FontSize"].ToString()));
                        // The three flags are matched only for 0 and 1. When all three are 0, or
                        // any flag holds another value, no branch matches and the font keeps the
                        // regular style it was built with.
                        if (((short.Parse(objprint.dtDetails.Rows[i]["PPD_FontBold"].ToString()) == 1) & (short.Parse(objprint.dtDetails.Rows[i]["PPD_FontIntalic"].ToString()) == 1)) & (short.Parse(objprint.dtDetails.Rows[i]["PPD_FontUnderLine"].ToString()) == 1))
                        {
                            lblt1.Font = new Font(lblt1.Font, FontStyle.Bold | FontStyle.Italic | FontStyle.Underline);
                        }
                        else if (((short.Parse(objprint.dtDetails.Rows[i]["PPD_FontBold"].ToString()) == 0) & (short.Parse(objprint.dtDetails.Rows[i]["PPD_FontIntalic"].ToString()) == 1)) & (short.Parse(objprint.dtDetails.Rows[i]["PPD_FontUnderLine"].ToString()) == 1))
                        {
                            lblt1.Font = new Font(lblt1.Font, FontStyle.Italic | FontStyle.Underline);
                        }
                        else if (((short.Parse(objprint.dtDetails.Rows[i]["PPD_FontBold"].ToString()) == 1) & (short.Parse(objprint.dtDetails.Rows[i]["PPD_FontIntalic"].ToString()) == 0)) & (short.Parse(objprint.dtDetails.Rows[i]["PPD_FontUnderLine"].ToString()) == 1))
                        {
                            lblt1.Font = new Font(lblt1.Font, FontStyle.Bold | FontStyle.Underline);
                        }
                        else if (((short.Parse(objprint.dtDetails.Rows[i]["PPD_FontBold"].ToString()) == 1) & (short.Parse(objprint.dtDetails.Rows[i]["PPD_FontIntalic"].ToString()) == 1)) & (short.Parse(objprint.dtDetails.Rows[i]["PPD_FontUnderLine"].ToString()) == 0))
                        {
                            lblt1.Font = new Font(lblt1.Font, FontStyle.Bold | FontStyle.Italic);
                        }
                        else if (((short.Parse(objprint.dtDetails.Rows[i]["PPD_FontBold"].ToString()) == 0) & (short.Parse(objprint.dtDetails.Rows[i]["PPD_FontIntalic"].ToString()) == 0)) & (short.Parse(objprint.dtDetails.Rows[i]["PPD_FontUnderLine"].ToString()) == 1))
                        {
                            lblt1.Font = new Font(lblt1.Font, FontStyle.Underline);
                        }
                        else if (((short.Parse(objprint.dtDetails.Rows[i]["PPD_FontBold"].ToString()) == 1) & (short.Parse(objprint.dtDetails.Rows[i]["PPD_FontIntalic"].ToString()) == 0)) & (short.Parse(objprint.dtDetails.Rows[i]["PPD_FontUnderLine"].ToString()) == 0))
                        {
                            lblt1.Font = new Font(lblt1.Font, FontStyle.Bold);
                        }
                        else if (((short.Parse(objprint.dtDetails.Rows[i]["PPD_FontBold"].ToString()) == 0) & (short.Parse(objprint.dtDetails.Rows[i]["PPD_FontIntalic"].ToString()) == 1)) & (short.Parse(objprint.dtDetails.Rows[i]["PPD_FontUnderLine"].ToString()) == 0))
                        {
                            lblt1.Font = new Font(lblt1.Font, FontStyle.Italic);
                        }
                        
                        // Alignment codes are 1 for left, 2 for right and 3 for centre; any other
                        // value keeps the label's default alignment.
                        if (Convert.ToInt32(double.Parse(objprint.dtDetails.Rows[i]["PPD_textalign"].ToString())) == 1)
                        {
                            lblt1.TextAlign = ContentAlignment.MiddleLeft;
                        }
                        else if (Convert.ToInt32(double.Parse(objprint.dtDetails.Rows[i]["PPD_textalign"].ToString())) == 2)
                        {
                            lblt1.TextAlign = ContentAlignment.MiddleRight;
                            if (StringListConverter.prntmode != "DotWindows")
                            {
                                // Right-aligned fields appear to be stored by their right edge, so
                                // outside DotWindows mode the label is shifted left by six pixels
                                // per character. For example, Left 200 with Length 10 becomes 140.
                                lblt1.Left = lblt1.Left - (lblt1.Length * 6);
                            }
                        }
                        else if (Convert.ToInt32(double.Parse(objprint.dtDetails.Rows[i]["PPD_textalign"].ToString())) == 3)
                        {
                            lblt1.TextAlign = ContentAlignment.MiddleCenter;
                        }
                        // A Label row shows its fixed text from PPD_FieldText rather than the
                        // field name, on a light blue background.
                        if (lblt1.FieldType == "Label")
                        {
                            lblt1.BackColor = Color.LightBlue;
                            lblt1.Text = lblt1.InputValue;
                        }
                        if (lblt1.FieldType == "Label" || lblt1.FieldType == "Field")
                        {
                            // The colour code is read as a packed ARGB integer. For labels and
                            // fields, a value that fails to parse is ignored and the default
                            // colour stays.
                            if (objprint.dtDetails.Rows[i]["PPD_ColorCode"].ToString() != "")
                            {
                                try
                                {
                                    lblt1.ForeColor = Color.FromArgb(int.Parse(objprint.dtDetails.Rows[i]["PPD_ColorCode"].ToString()));
                                }
                                catch
                                {
                                }
                            }
                        }
                        // A horizontal line is a borderless strip 2 pixels high. Its length comes
                        // from PPD_textlengh as the width, and the 0 width in the min/max sizes
                        // leaves the width free.
                        if (lblt1.FieldType == "Horizontal Line")
                        {
                            lblt1.AutoSize = false;
                            lblt1.Height = 2;
                            lblt1.MaximumSize = new Size(0, 2);
                            lblt1.MinimumSize = new Size(0, 2);
                            lblt1.BorderStyle = BorderStyle.None;
                            if (objprint.dtDetails.Rows[i]["PPD_ColorCode"].ToString() != "")
                            {
                                lblt1.BackColor = Color.FromArgb(int.Parse(objprint.dtDetails.Rows[i]["PPD_ColorCode"].ToString()));
                                lblt1.ForeColor = Color.FromArgb(int.Parse(objprint.dtDetails.Rows[i]["PPD_ColorCode"].ToString()));
                            }
                            else
                            {
                                // With no stored colour, lines are painted opaque black.
                                lblt1.BackColor = Color.FromArgb(unchecked((int)(0xFF000000)));
                                lblt1.ForeColor = Color.FromArgb(unchecked((int)(0xFF000000)));

                            }
                            lblt1.Width = Convert.ToInt32(objprint.dtDetails.Rows[i]["PPD_textlengh"].ToString());
                        }
                        else if (lblt1.FieldType == "Vertical Line")
                        {
                            // A vertical line is the same strip turned on its side: width fixed at
                            // 2, with PPD_textlengh used as the height.
                            lblt1.AutoSize = false;
                            lblt1.Width = 2;
                            lblt1.MaximumSize = new Size(2, 0);
                            lblt1.MinimumSize = new Size(2, 0);
                            lblt1.BorderStyle = BorderStyle.None;
                            if (objprint.dtDetails.Rows[i]["PPD_ColorCode"].ToString() != "")
                            {
                                lblt1.BackColor = Color.FromArgb(int.Parse(objprint.dtDetails.Rows[i]["PPD_ColorCode"].ToString()));
                                lblt1.ForeColor = Color.FromArgb(int.Parse(objprint.dtDetails.Rows[i]["PPD_ColorCode"].ToString()));
                            }
                            else
                            {
                                lblt1.BackColor = Color.FromArgb(unchecked((int)(0xFF000000)));
                                lblt1.ForeColor = Color.FromArgb(unchecked((int)(0xFF000000)));

                            }
                            lblt1.Height = Convert.ToInt32(objprint.dtDetails.Rows[i]["PPD_textlengh"].ToString());
                        }
                        else if (lblt1.FieldType == "Box")
                        {
                            // A box takes its width from PPD_width and its height from
                            // PPD_textlengh. A Size of (0,0) removes any size limits so the stored
                            // dimensions stick.
                            lblt1.AutoSize = false;
                            lblt1.Width = Convert.ToInt32(objprint.dtDetails.Rows[i]["PPD_width"].ToString());
                            lblt1.MaximumSize = new Size(0, 0);
                            lblt1.MinimumSize = new Size(0, 0);
                            // Boxes also forward mouse-down to the canvas handler, in addition to
                            // the drag handler attached above.
                            lblt1.MouseDown += new MouseEventHandler(this.PicMain_MouseDown);
                            lblt1.Height = Convert.ToInt32(objprint.dtDetails.Rows[i]["PPD_textlengh"].ToString());
                            // Sent to the back so fields placed over the box stay on top and can
                            // be clicked.
                            lblt1.SendToBack();
                            if (objprint.dtDetails.Rows[i]["PPD_ColorCode"].ToString() != "")
                            {
                                lblt1.BackColor = Color.FromArgb(int.Parse(objprint.dtDetails.Rows[i]["PPD_ColorCode"].ToString()));
                            }
                            lblt1.ContextMenuStrip = this.BoxMenu;
                            // Stored image bytes are shown on the box and also kept in BKimage. A
                            // DBNull value or a zero-length array leaves the box without an image.
                            if (objprint.dtDetails.Rows[i]["PPD_ImageData"] != DBNull.Value)
                            {
                                MemoryStream oMemoryStream = new MemoryStream((byte[])objprint.dtDetails.Rows[i]["PPD_ImageData"]);
                                if (oMemoryStream.Length > 0)
                                {
                                    lblt1.Image = Image.FromStream(oMemoryStream);
                                    lblt1.BKimage = (byte[])objprint.dtDetails.Rows[i]["PPD_ImageData"];
                                }
                            }
                            // A box with a field name is bound to a code field. Its type is looked
                            // up by name, with any quote in the name doubled before it is put into
                            // the query text.
                            if (!String.IsNullOrEmpty(objprint.dtDetails.Rows[i]["PPD_FieldName"].ToString()))
                            {
                                string StrType = new DatabaseUtil().GetValue("Select PPF_FieldType from  PrePrint_FieldDtl where PPF_FieldName='" + objprint.dtDetails.Rows[i]["PPD_FieldName"].ToString().Replace("'", "''") + "'", "", false).ToString();
                                // Only the type "Bar" shows the barcode sample picture; any other
                                // result shows the QR sample picture.
                                if (StrType == "Bar")
                                {
                                    lblt1.Image = Properties.Resources.BarCodesample;
                                    lblt1.Text = objprint.dtDetails.Rows[i]["PPD_FieldName"].ToString();
                                    lblt1.FieldAlaingMent = objprint.dtDetails.Rows[i]["PPD_FieldAlaingMent"].ToString();
                                }
                                else
                                {
                                    lblt1.Image = PrjPrinter.Properties.Resources.QRCodesample;
                                    lblt1.Text = objprint.dtDetails.Rows[i]["PPD_FieldName"].ToString();
                                    lblt1.FieldAlaingMent = objprint.dtDetails.Rows[i]["PPD_FieldAlaingMent"].ToString();
                                }
                            }
                        }
                        
                        else if (lblt1.FieldType == "Summary")
                        {

                            // A summary box is sized like a plain box, and its query ID is read
                            // with CommonUtil.ConvertToInt instead of Convert.ToInt32.
                            lblt1.AutoSize = false;
                            lblt1.QryID = CommonUtil.ConvertToInt(objprint.dtDetails.Rows[i]["Ppd_QryID"].ToString());
                            lblt1.Width = Convert.ToInt32(objprint.dtDetails.Rows[i]["PPD_width"].ToString());
                            lblt1.MaximumSize = new Size(0, 0);
                            lblt1.MinimumSize = new Size(0, 0);
                            lblt1.MouseDown += new MouseEventHandler(this.PicMain_MouseDown);

                            lblt1.Height = Convert.ToInt32(objprint.dtDetails.Rows[i]["PPD_textlengh"].ToString());
                            lblt1.BackColor = Color.LightYellow;
                            // The child columns are loaded after this box's ID is set, since that
                            // ID selects the rows and becomes each child's ParentID.
                            LoadSummaryColumns(StrProfileID, lblt1);
                            // The box goes behind its children, which LoadSummaryColumns brings to
                            // the front.
                            lblt1.SendToBack();
                        }

                        else
                        {
                            // Plain fields start ten pixels wide per character and 18 high (Length
                            // 12 gives 120) before AutoSize is switched on.
                            lblt1.Width = lblt1.Length * 10;
                            lblt1.Height = 18;
                            lblt1.AutoSize = true;
                        }
                       

                    }
                   
                }

            }

        }

        /// <summary>
        /// Loads the columns of one summary box as PrnLabels on PicMain. Each child is linked to
        /// the box through ParentID and ObjParent, and SectionValidate uses that link to keep the
        /// child inside the box. Rows come from GetSummaryDetails for the profile and the box ID. A
        /// null table adds no children.
        /// </summary>
        private void LoadSummaryColumns(string StrProfileID, PrnLabel ObjParent)
        { 
       
                DataTable dt = objprint.GetSummaryDetails(StrProfileID.ToString(), ObjParent.ID.ToString());
                if (dt != null)
                {
                    int rowcount = dt.Rows.Count;
                    {
                        for (int i = 0; i < rowcount; i++)
                        {
                            PrnLabel lblt1 = new PrnLabel();
                            lblt1.Text = dt.Rows[i]["PPD_FieldName"].ToString();
                            lblt1.Parent = this.PicMain;
                            // Both the parent ID and the parent control are stored;
                            // SectionValidate needs both to be set before it treats the label as a
                            // child.
                            lblt1.ParentID = ObjParent.ID;
                            lblt1.ObjParent = ObjParent;
                            lblt1.BorderStyle = BorderStyle.FixedSingle;
                            lblt1.ID = Convert.ToInt32(dt.Rows[i]["PPD_FieldIndex"].ToString());
                            lblt1.Name = dt.Rows[i]["PPD_FieldIndex"].ToString();
                            lblt1.FieldType = dt.Rows[i]["PPD_FieldType"].ToString();
                            lblt1.InputValue = dt.Rows[i]["PPD_FieldText"].ToString();
                            lblt1.SkipPrint = dt.Rows[i]["PPD_Skipprnt"].ToString();
                            lblt1.FrontSpace = Convert.ToInt32(dt.Rows[i]["PPD_FntSpace"].ToString());
                            lblt1.MouseDown += new MouseEventHandler(this.ctrlToMove_MouseDown);
                            lblt1.MouseUp += new MouseEventHandler(this.ctrlToMove_MouseUp);
                            lblt1.DoubleClick += new EventHandler(this.ctrl_DoubleClick);
                            lblt1.MouseLeave += new EventHandler(this.Ctrl_MouseLeave);
                            lblt1.ContextMenuStrip = this.CMTemp;
                            // Children are raised above the box and tinted light sky blue. A Label
                            // child is repainted light blue further down.
                            lblt1.BringToFront();
                            lblt1.BackColor = System.Drawing.Color.LightSkyBlue;
                            lblt1.Length = Convert.ToInt32(dt.Rows[i]["PPD_textlengh"].ToString());
                            lblt1.WordDrop = (dt.Rows[i]["PPD_WordDrop"].ToString() == "0" ? false : true);
                            lblt1.GroupTotal = (dt.Rows[i]["PPD_Total"].ToString() == "0" ? false : true);
                            lblt1.NumFormat = Convert.ToInt32(dt.Rows[i]["PPD_decimalformat"].ToString());
                            lblt1.MouseMove += new MouseEventHandler(this.ctrlToMove_MouseMove);
                            lblt1.QryID = 0;
                            lblt1.Left = Convert.ToInt32(dt.Rows[i]["PPD_Xpos"].ToString());
                            lblt1.Top = Convert.ToInt32(dt.Rows[i]["PPD_YPos"].ToString());
                            lblt1.Section = Convert.ToInt32(double.Parse(dt.Rows[i]["PPD_Section"].ToString()));
                            if (dd.printmode == printmode.DotMatrix || dd.printmode == printmode.DotWindows)
                            {
                                lblt1.DotMatrixfnt = dt.Rows[i]["PPD_FontName"].ToString();
                            }
                            lblt1.Font = new Font(dt.Rows[i]["PPD_FontName"].ToString(), float.Parse(dt.Rows[i]["PPD_FontSize"].ToString()) == 0 ? 12 : float.Parse(dt.Rows[i]["PPD_FontSize"].ToString()));
                            if (((short.Parse(dt.Rows[i]["PPD_FontBold"].ToString()) == 1) & (short.Parse(dt.Rows[i]["PPD_FontIntalic"].ToString()) == 1)) & (short.Parse(dt.Rows[i]["PPD_FontUnderLine"].ToString()) == 1))
                            {
                                lblt1.Font = new Font(lblt1.Font, FontStyle.Bold | FontStyle.Italic | FontStyle.Underline);
                            }
                            else if (((short.Parse(dt.Rows[i]["PPD_FontBold"].ToString()) == 0) & (short.Parse(dt.Rows[i]["PPD_FontIntalic"].ToString()) == 1)) & (short.Parse(dt.Rows[i]["PPD_FontUnderLine"].ToString()) == 1))
                            {
                                lblt1.Font = new Font(lblt1.Font, FontStyle.Italic | FontStyle.Underline);
                            }
                            else if (((short.Parse(dt.Rows[i]["PPD_FontBold"].ToString()) == 1) & (short.Parse(dt.Rows[i]["PPD_FontIntalic"].ToString()) == 0)) & (short.Parse(dt.Rows[i]["PPD_FontUnderLine"].ToString()) == 1))
                            {
                                lblt1.Font = new Font(lblt1.Font, FontStyle.Bold | FontStyle.Underline);
                            }
                            else if (((short.Parse(dt.Rows[i]["PPD_FontBold"].ToString()) == 1) & (short.Parse(dt.Rows[i]["PPD_FontIntalic"].ToString()) == 1)) & (short.Parse(dt.Rows[i]["PPD_FontUnderLine"].ToString()) == 0))
                            {
                                lblt1.Font = new Font(lblt1.Font, FontStyle.Bold | FontStyle.Italic);
                            }
                            else if (((short.Parse(dt.Rows[i]["PPD_FontBold"].ToString()) == 0) & (short.Parse(dt.Rows[i]["PPD_FontIntalic"].ToString()) == 0)) & (short.Parse(dt.Rows[i]["PPD_FontUnderLine"].ToString()) == 1))
                            {
                                lblt1.Font = new Font(lblt1.Font, FontStyle.Underline);
                            }
                            else if (((short.Parse(dt.Rows[i]["PPD_FontBold"].ToString()) == 1) & (short.Parse(dt.Rows[i]["PPD_FontIntalic"].ToString()) == 0)) & (short.Parse(dt.Rows[i]["PPD_FontUnderLine"].ToString()) == 0))
                            {
                                lblt1.Font = new Font(lblt1.Font, FontStyle.Bold);
                            }
                            else if (((short.Parse(dt.Rows[i]["PPD_FontBold"].ToString()) == 0) & (short.Parse(dt.Rows[i]["PPD_FontIntalic"].ToString()) == 1)) & (short.Parse(dt.Rows[i]["PPD_FontUnderLine"].ToString()) == 0))
                            {
                                lblt1.Font = new Font(lblt1.Font, FontStyle.Italic);
                            }

                            if (Convert.ToInt32(double.Parse(dt.Rows[i]["PPD_textalign"].ToString())) == 1)
                            {
                                lblt1.TextAlign = ContentAlignment.MiddleLeft;
                            }
                            else if (Convert.ToInt32(double.Parse(dt.Rows[i]["PPD_textalign"].ToString())) == 2)
                            {
                                lblt1.TextAlign = ContentAlignment.MiddleRight;
                                if (StringListConverter.prntmode != "DotWindows")
                                {
                                    lblt1.Left = lblt1.Left - (lblt1.Length * 6);
                                }
                            }
                            else if (Convert.ToInt32(double.Parse(dt.Rows[i]["PPD_textalign"].ToString())) == 3)
                            {
                                lblt1.TextAlign = ContentAlignment.MiddleCenter;
                            }
                            if (lblt1.FieldType == "Label")
                            {
                                lblt1.BackColor = Color.LightBlue;
                                lblt1.Text = lblt1.InputValue;
                            }
                            if (lblt1.FieldType == "Label" || lblt1.FieldType == "Field")
                            {
                                if (dt.Rows[i]["PPD_ColorCode"].ToString() != "")
                                {
                                    try
                                    {
                                        lblt1.ForeColor = Color.FromArgb(int.Parse(dt.Rows[i]["PPD_ColorCode"].ToString()));
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            // Every child gets the plain-field sizing whatever its type; no line,
                            // box or summary handling is applied here.
                            lblt1.Width = lblt1.Length * 10;
                            lblt1.Height = 18;
                            lblt1.AutoSize = true;
                            }
                        }
                    }
             

        }
       
        /// <summary>
        /// Draws a 2-pixel black line across a new bitmap the size of PicMain, at the paper height
        /// rounded to an integer.
        /// </summary>
        private void DrawLine()
        {
            Bitmap BMPLine = new Bitmap(PicMain.Width, PicMain.Height);
            Graphics GRLine = System.Drawing.Graphics.FromImage(BMPLine);
            Pen PEHLine = new Pen(Color.Black);
            PEHLine.Width = 2;
            GRLine.DrawLine(PEHLine, 0, Convert.ToInt32(ObjPrntSave.DblPPH_PaperHeight), PicMain.Width, Convert.ToInt32(ObjPrntSave.DblPPH_PaperHeight));
        }

        /// <summary>
        /// Points the property grid at dd, sizes PicMain to the page in objprint, and paints the
        /// guide lines onto a new bitmap that becomes the canvas image. Red marks the outer header
        /// and footer and the margin, and blue marks the page header and page footer.
        /// </summary>
        private void SetHeaderFooter()
        {
            PPGmain.SelectedObject = dd;
            PPGmain.PropertySort = PropertySort.Categorized;
            PicMain.Width = objprint.pagewidth;
            PicMain.Height = objprint.pageheight;
            PicMain.Visible = true;
            // Shows the page dimensions in pixels as the canvas now uses them.
            PaperSize.Text = "Height :" + objprint.pageheight.ToString() + " Width :" + objprint.pagewidth.ToString();
            int PHeight = PicMain.Height;
            int PWidth = PicMain.Width;
            Bitmap BMPline = new Bitmap(PWidth, PHeight);
            Graphics GRline = System.Drawing.Graphics.FromImage(BMPline);
            Pen PEHeader = new Pen(Color.FromArgb(255, 0, 0, 0), 1);
            Pen PEFooter = new Pen(Color.FromArgb(255, 0, 0, 0), 1);
            PEHeader.Width = 2;
            PEFooter.Width = 2;
            int intAcknwlinelength = 0;
            // Horizontal guides stop at the right margin line. For example, a width of 800 with
            // Ackwidth 100 ends them at x = 700.
            intAcknwlinelength = PicMain.Width - objprint.Ackwidth;
            // Each guide is drawn only when its size is non-zero. The header is measured down from
            // the top, and the page header lies directly beneath it.
            if (objprint.Header != 0)
            {
                PEHeader.Color = Color.Red;
                GRline.DrawLine(PEHeader, 0, objprint.Header, intAcknwlinelength, objprint.Header);
            }
            if (objprint.pageHeader != 0)
            {
                PEHeader.Color = Color.Blue;
                GRline.DrawLine(PEHeader, 0, objprint.Header + objprint.pageHeader, intAcknwlinelength, objprint.Header + objprint.pageHeader);
            }
            // Footers are measured up from the bottom. For example, height 1100 with footer 50 and
            // pagefooter 30 gives a red line at 1050 and a blue line at 1020.
            if (objprint.footer != 0)
            {
                PEFooter.Color = Color.Red;
                GRline.DrawLine(PEFooter, 0, PicMain.Height - objprint.footer, intAcknwlinelength, PicMain.Height - objprint.footer);
            }
            if (objprint.pagefooter != 0)
            {
                PEFooter.Color = Color.Blue;
                GRline.DrawLine(PEFooter, 0, PicMain.Height - (objprint.pagefooter + objprint.footer), intAcknwlinelength, PicMain.Height - (objprint.pagefooter + objprint.footer));
            }
           

            // The red vertical line at the margin is drawn only when Ackwidth is non-zero.
            if (objprint.Ackwidth != 0)
            {
                PEFooter.Color = Color.Red;
                GRline.DrawLine(PEFooter, intAcknwlinelength, 0, intAcknwlinelength, PicMain.Height);
            }
           

            // Plain dot-matrix mode (PrintType 1, Printwin 0) also gets ruled print lines every
            // lineheight pixels.
            if (objprint.PrintType == 1 && objprint.Printwin == 0)
            {
                // Both values are integers, so this is integer division: height 1000 with
                // lineheight 24 gives 41 lines, the first at 24 and the last at 984. A lineheight
                // of 0 makes the division throw.
                int intnoofline = int.Parse((objprint.pageheight / objprint.lineheight).ToString());
                int intheight = objprint.lineheight;
                Pen PELine = new Pen(Color.FromArgb(255, 0, 0, 0), 0.5f);
                for (int j = 0; j < intnoofline; j++)
                {
                    // Rows where IsOdd(j) holds are drawn black and the others gray, so
                    // neighbouring lines can be told apart.
                    if (IsOdd(j))
                    {
                        PELine.Color = Color.Black;
                    }
                    else
                    {
                        PELine.Color = Color.Gray;
                    }
                    GRline.DrawLine(PELine, 0, intheight, PWidth, intheight);
                    intheight+= objprint.lineheight;
                }
            }
            // The bitmap becomes the canvas background, so the labels added later sit on top of
            // the guides.
            PicMain.Image = BMPline;
        }

        /// <summary>
        /// Decides whether a label dragged by the offset (Xpos - startx, Ypos - starty) may move.
        /// When allowed, it writes the clamped position to the label and returns true; otherwise it
        /// returns false and leaves the label where it is. Objsender must be a PrnLabel.
        /// </summary>
        private bool SectionValidate(object Objsender, int Xpos, int Ypos)
        {
            PrnLabel Ctrl = Objsender as PrnLabel;
            // The label's position before the move is shown in dd as millimetre values converted
            // by objprint.
            dd.IntXpos = objprint.GetMMValue(Ctrl.Location.X);
            dd.IntYpos = objprint.GetMMValue(Ctrl.Location.Y);
            // A summary child must stay entirely inside its parent box. Each edge is tested, and
            // when all pass, the child continues to the canvas and section checks below.
            if (Ctrl.ParentID > 0 && Ctrl.ObjParent != null)
            {
                PrnLabel ObjParent = (PrnLabel)Ctrl.ObjParent;

                // Compares the new top with the parent's top. For example, parent top 300, child
                // top 310 and an upward drag of 15 gives 295, which is rejected.
                if (ObjParent.Top > Ctrl.Top + Ypos - this.starty)
                {
                    return false;
                }
                if (ObjParent.Top + ObjParent.Height < Ctrl.Top + Ctrl.Height + Ypos - this.starty)
                {

                    return false;
                }
                if (ObjParent.Left > Ctrl.Left + Xpos - this.startx)
                {
                    return false;
                }
                if (ObjParent.Left + ObjParent.Width < Ctrl.Left + Ctrl.Width + Xpos - this.startx)
                {
                    return false;
                }
            }
            else
            {
                // Vertical lines and boxes skip the section rules. They are clamped into the
                // canvas client area and always accepted.
                if ((Ctrl.FieldType == "Vertical Line") || (Ctrl.FieldType == "Box"))
                {
                    int NewLeft = Ctrl.Left + Xpos - this.startx;
                    int NewTop = Ctrl.Top + Ypos - this.starty;
                    int CtrlWidth = Ctrl.Width;
                    int CtrlHeight = Ctrl.Height;

                    // Clamping keeps the whole control inside the client area. For example, client
                    // width 800, control width 100 and a new left of 750 gives 700.
                    NewLeft = (NewLeft < 0) ? 0 : (NewLeft + CtrlWidth > Ctrl.Parent.ClientRectangle.Width) ? Ctrl.Parent.ClientRectangle.Width - CtrlWidth : NewLeft;
                    NewTop = (NewTop < 0) ? 0 : (NewTop + CtrlHeight > Ctrl.Parent.ClientRectangle.Height) ? Ctrl.Parent.ClientRectangle.Height - CtrlHeight : NewTop;

                    Ctrl.Left = NewLeft;
                    Ctrl.Top = NewTop;
                    return true;
                }
                else if (Ctrl.FieldType == "Horizontal Line")
                {
                    int NewLeft = Ctrl.Left + Xpos - this.startx;
                    int NewTop = Ctrl.Top + Ypos - this.starty;
                    int CtrlWidth = Ctrl.Width;
                    int CtrlHeight = Ctrl.Height;
                    NewLeft = (NewLeft < 0) ? 0 : (NewLeft + CtrlWidth > Ctrl.Parent.ClientRectangle.Width) ? Ctrl.Parent.ClientRectangle.Width - CtrlWidth : NewLeft;
                    NewTop = (NewTop < 0) ? 0 : (NewTop + CtrlHeight > Ctrl.Parent.ClientRectangle.Height) ? Ctrl.Parent.ClientRectangle.Height - CtrlHeight : NewTop;
                    // When a line is wider than the canvas, the right-edge clamp gives a negative
                    // left (900 wide on 800 gives -100), so left is reset to 0.
                    if (NewLeft < 0)
                    {
                        NewLeft = 0;
                    }
                    Ctrl.Left = NewLeft;
                    Ctrl.Top = NewTop;
                    return true;
                }
            }

            // Only the moved axis is bound-checked: a move that would push any edge off the canvas
            // is rejected rather than clamped.
            if (Xpos != 0)
            {
                if (this.PicMain.Width < Ctrl.Left + Ctrl.Width + Xpos - this.startx)
                {
                    return false;
                }
                if (0 > Ctrl.Left + Xpos - this.startx)
                {
                    return false;
                }
            }

            if (Ypos != 0)
            {
                if (this.PicMain.Height < Ctrl.Top + Ctrl.Height + Ypos - this.starty)
                {
                    return false;
                }
                if (0 > Ctrl.Top + Ypos - this.starty)
                {
                    return false;
                }
            }
            // Section 1 items must end at or above the red header line: the new bottom edge may
            // not pass objprint.Header.
            if (Ctrl.Section == 1)
            {
                // For example, Header 100, a control 20 high and a new top of 85 gives a bottom
                // edge of 105, so the move is refused.
                if (objprint.Header >= Ctrl.Top + Ypos + Ctrl.Height - this.starty)
                {
                    int NewLeft = Ctrl.Left + Xpos - this.startx;
                    int NewTop = Ctrl.Top + Ypos - this.starty;
                    int CtrlWidth = Ctrl.Width;
                    int CtrlHeight = Ctrl.Height;

                    NewLeft = (NewLeft < 0) ? 0 : (NewLeft + CtrlWidth > Ctrl.Parent.ClientRectangle.Width) ? Ctrl.Parent.ClientRectangle.Width - CtrlWidth : NewLeft;
                    NewTop = (NewTop < 0) ? 0 : (NewTop + CtrlHeight > Ctrl.Parent.ClientRectangle.Height) ? Ctrl.Parent.ClientRectangle.Height - CtrlHeight : NewTop;

                    Ctrl.Left = NewLeft;
                    Ctrl.Top = NewTop;
                    return true;
                }
            }
            else if (Ctrl.Section == 3)
            {
                // Section 3 items must start at or below the red footer line, Height - footer.
                if (this.PicMain.Height - objprint.footer <= Ctrl.Top + Ypos - this.starty)
                {
                    int NewLeft = Ctrl.Left + Xpos - this.startx;
                    int NewTop = Ctrl.Top + Ypos - this.starty;
                    int CtrlWidth = Ctrl.Width;
                    int CtrlHeight = Ctrl.Height;

                    NewLeft = (NewLeft < 0) ? 0 : (NewLeft + CtrlWidth > Ctrl.Parent.ClientRectangle.Width) ? Ctrl.Parent.ClientRectangle.Width - CtrlWidth : NewLeft;
                    NewTop = (NewTop < 0) ? 0 : (NewTop + CtrlHeight > Ctrl.Parent.ClientRectangle.Height) ? Ctrl.Parent.ClientRectangle.Height - CtrlHeight : NewTop;

                    Ctrl.Left = NewLeft;
                    Ctrl.Top = NewTop;
                    return true;
                }
            }
            else if (Ctrl.Section == 4)
            {
                // Section 4 is the page-header band. The new top must lie strictly below Header,
                // and the new bottom edge must not pass Header + pageHeader.
                if (objprint.pageHeader + objprint.Header >= Ctrl.Top + Ypos + Ctrl.Height - this.starty && objprint.Header+Ctrl.Height < Ctrl.Top + Ypos + Ctrl.Height - this.starty)
                {
                    int NewLeft = Ctrl.Left + Xpos - this.startx;
                    int NewTop = Ctrl.Top + Ypos - this.starty;
                    int CtrlWidth = Ctrl.Width;
                    int CtrlHeight = Ctrl.Height;

                    NewLeft = (NewLeft < 0) ? 0 : (NewLeft + CtrlWidth > Ctrl.Parent.ClientRectangle.Width) ? Ctrl.Parent.ClientRectangle.Width - CtrlWidth : NewLeft;
                    NewTop = (NewTop < 0) ? 0 : (NewTop + CtrlHeight > Ctrl.Parent.ClientRectangle.Height) ? Ctrl.Parent.ClientRectangle.Height - CtrlHeight : NewTop;

                    Ctrl.Left = NewLeft;
                    Ctrl.Top = NewTop;
                    return true;
                }
            }
            else if (Ctrl.Section == 5)
            {
                // Section 5 is the page-footer band. The new top must be at or below Height -
                // (pagefooter + footer), and the bottom edge must not pass Height - footer.
                if (this.PicMain.Height - (objprint.pagefooter + objprint.footer) <= Ctrl.Top + Ypos - this.starty && this.PicMain.Height - (objprint.footer + Ctrl.Height) >= Ctrl.Top + Ypos - this.starty)
                {
                    int NewLeft = Ctrl.Left + Xpos - this.startx;
                    int NewTop = Ctrl.Top + Ypos - this.starty;
                    int CtrlWidth = Ctrl.Width;
                    int CtrlHeight = Ctrl.Height;

                    NewLeft = (NewLeft < 0) ? 0 : (NewLeft + CtrlWidth > Ctrl.Parent.ClientRectangle.Width) ? Ctrl.Parent.ClientRectangle.Width - CtrlWidth : NewLeft;
                    NewTop = (NewTop < 0) ? 0 : (NewTop + CtrlHeight > Ctrl.Parent.ClientRectangle.Height) ? Ctrl.Parent.ClientRectangle.Height - CtrlHeight : NewTop;

                    Ctrl.Left = NewLeft;
                    Ctrl.Top = NewTop;
                    return true;
                }
            }
            else if (Ctrl.Section == 2)
            {
                // Section 2 is the body between the blue lines. With Header 100, pageHeader 50,
                // height 1100, footer 50 and pagefooter 30, the band is 150 to 1020. A 20-high
                // control with a new top of 1010 ends at 1030 and is refused.
                if (objprint.Header + objprint.pageHeader <= Ctrl.Top + Ypos - this.starty && this.PicMain.Height - (objprint.footer + objprint.pagefooter) >= Ctrl.Top + Ypos + Ctrl.Height - this.starty)
                {
                    int NewLeft = Ctrl.Left + Xpos - this.startx;
                    int NewTop = Ctrl.Top + Ypos - this.starty;
                    int CtrlWidth = Ctrl.Width;
                    int CtrlHeight = Ctrl.Height;

                    NewLeft = (NewLeft < 0) ? 0 : (NewLeft + CtrlWidth > Ctrl.Parent.ClientRectangle.Width) ? Ctrl.Parent.ClientRectangle.Width - CtrlWidth : NewLeft;
                    NewTop = (NewTop < 0) ? 0 : (NewTop + CtrlHeight > Ctrl.Parent.ClientRectangle.Height) ? Ctrl.Parent.ClientRectangle.Height - CtrlHeight : NewTop;

                    Ctrl.Left = NewLeft;
                    Ctrl.Top = NewTop;
                    return true;
                }
            }
            else
            {
                // Any other section number has no band rule and is only clamped to the canvas.
                int NewLeft = Ctrl.Left + Xpos - this.startx;
                int NewTop = Ctrl.Top + Ypos - this.starty;
                int CtrlWidth = Ctrl.Width;
                int CtrlHeight = Ctrl.Height;

                NewLeft = (NewLeft < 0) ? 0 : (NewLeft + CtrlWidth > Ctrl.Parent.ClientRectangle.Width) ? Ctrl.Parent.ClientRectangle.Width - CtrlWidth : NewLeft;
                NewTop = (NewTop < 0) ? 0 : (NewTop + CtrlHeight > Ctrl.Parent.ClientRectangle.Height) ? Ctrl.Parent.ClientRectangle.Height - CtrlHeight : NewTop;

                Ctrl.Left = NewLeft;
                Ctrl.Top = NewTop;
                return true;
            }
            // Reached when a section 1 to 5 item would leave its band.
            return false;
        }
       

    }

  
}
