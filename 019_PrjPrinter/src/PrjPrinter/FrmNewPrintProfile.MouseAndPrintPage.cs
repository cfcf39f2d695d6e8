/*
 * Manages the layout canvas PicMain, where the user places print elements, selects them, and moves
 * them, and also prints the result. A click on PicMain works out a section number from the click
 * position and the section sizes held in objprint. PastControl then turns the first queued row of
 * dtControl into a PrnLabel, connects it to the shared mouse handlers, and removes that row.
 * Selection and dragging share state through _Labels, mMouseDown, startx/starty and dd.ObjCurrent,
 * and the current element is saved through objprt.Savedetails. Two PrintPage handlers print either
 * a laser layout through the print-view objects or a plain text file page by page, using the
 * printedLines counter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrjPrinter.Resources;
using System.Drawing.Printing;
using System.IO;
using System.Drawing.Text;
using PdfSharp;

using PdfSharp.Drawing;
using Image = PdfSharp.Drawing.XImage;
using GarreDor.Common;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System.Xml.Linq;


namespace PrjPrinter
{
    public partial class FrmNewPrintProfile : Form
    {
        /// <summary>
        /// Builds one PrnLabel from row 0 of dtControl and places it at (X, Y) on PicMain in the
        /// given section. Column 0 is the element type and column 1 is its text, or a query ID for
        /// Summary. Width and Height are used only for Summary, and ParentID/objparent link a
        /// summary column to its Summary box. The caller must make sure dtControl has a row,
        /// because each call reads row 0 and removes it at the end.
        /// </summary>
        void PastControl(int X, int Y, int section, int Width = 0, int Height = 0, int ParentID = 0, object objparent = null)
        {
            PrnLabel Objlab = new PrnLabel();
            // A line is a 2-pixel black label. In Maximum/MinimumSize a 0 leaves that dimension
            // free, so only the thickness is fixed. When copyobj is set, its length is reused;
            // otherwise the line is 120 pixels long.
            if (dtControl.Rows[0][0].ToString() == "Horizontal Line")
            {
                Objlab.AutoSize = false;
                Objlab.Height = 2;
                Objlab.MaximumSize = new System.Drawing.Size(0, 2);
                Objlab.MinimumSize = new System.Drawing.Size(0, 2);
                Objlab.BorderStyle = BorderStyle.None;
                Objlab.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
                Objlab.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
                if (copyobj != null)
                {
                    Objlab.Width = copyobj.Width;
                }
                else
                {
                    Objlab.Width = 120;
                }
            }
            else if (dtControl.Rows[0][0].ToString() == "Vertical Line")
            {
                Objlab.AutoSize = false;
                Objlab.Width = 2;
                Objlab.MaximumSize = new System.Drawing.Size(2, 0);
                Objlab.MinimumSize = new System.Drawing.Size(2, 0);
                Objlab.BorderStyle = BorderStyle.None;
                Objlab.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
                Objlab.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
                if (copyobj != null)
                {
                    Objlab.Height = copyobj.Height;
                }
                else
                {
                    Objlab.Height = 120;
                }
            }
            else if (dtControl.Rows[0][0].ToString() == "Box")
            {
                Objlab.AutoSize = false;
                Objlab.Width = 50;
                Objlab.Height = 50;
                Objlab.MaximumSize = new System.Drawing.Size(0, 0);
                Objlab.MinimumSize = new System.Drawing.Size(0, 0);
                Objlab.SendToBack();
            }
            else if (dtControl.Rows[0][0].ToString() == "Summary")
            {
                Objlab.AutoSize = false;
                Objlab.Width = Width;
                Objlab.Height = Height;
                Objlab.MaximumSize = new System.Drawing.Size(0, 0);
                Objlab.MinimumSize = new System.Drawing.Size(0, 0);
                Objlab.SendToBack();
                Objlab.BackColor = System.Drawing.Color.LightYellow;
            }

            else
            {
                Objlab.AutoSize = true;
            }
            Objlab.FieldType = dtControl.Rows[0][0].ToString();
            Objlab.Text = dtControl.Rows[0][1].ToString();
            // For a Summary, column 1 holds the query number rather than display text, so the text
            // is cleared and the value goes into QryID.
            if (dtControl.Rows[0][0].ToString() == "Summary")
            {
                Objlab.Text = "";
                Objlab.QryID = CommonUtil.ConvertToInt(dtControl.Rows[0][1].ToString());
            }
            else
            {
                Objlab.QryID = 0;
            }
            Objlab.ParentID = ParentID;
            // Summary columns are tinted LightSkyBlue. The deselect code restores this same colour
            // for any label with ParentID > 0.
            if (objparent != null)
            {
                Objlab.BackColor = System.Drawing.Color.LightSkyBlue;
                Objlab.ObjParent = objparent;
            }
            // Setting Parent adds the label to PicMain.Controls, which is the collection the
            // Summary child search in ctrlToMove_MouseDown scans.
            Objlab.Parent = PicMain;
            Objlab.DotMatrixfnt = dd.FntName;
            Objlab.BorderStyle = BorderStyle.FixedSingle;
            Objlab.ID = 0;
            System.Drawing.Font ash = new System.Drawing.Font("Arial", 9);
            Objlab.Font = ash;
            // Every placed element shares these handlers; they act on dd.ObjCurrent and the
            // _Labels selection array.
            Objlab.MouseDown += new MouseEventHandler(ctrlToMove_MouseDown);
            Objlab.MouseUp += new MouseEventHandler(ctrlToMove_MouseUp);
            Objlab.MouseMove += new MouseEventHandler(ctrlToMove_MouseMove);
            Objlab.MouseLeave += Ctrl_MouseLeave;
            Objlab.DoubleClick += ctrl_DoubleClick;
            Objlab.ContextMenuStrip = CMTemp;
            // dd gets the profile, manual spacing and printer name before the label becomes
            // dd.ObjCurrent below.
            dd.Intprofile = IntProfileID;
            dd.Intmanualsapace = ObjPrntSave.IntPPH_manualSpc;
            dd.StrPrintName = objprint.PrinterName;
            Objlab.Section = section;
            Objlab.SkipPrint = "0";
            Objlab.FrontSpace = 0;
            // Box and Summary go to the back and all other types to the front, so fields drawn
            // inside a box remain clickable.
            if (dtControl.Rows[0][0].ToString() == "Box" || dtControl.Rows[0][0].ToString() == "Summary")
            {
                Objlab.SendToBack();
            }
            else
            {
                Objlab.BringToFront();
            }

            // Field and the fallback input type take a width of Length × 10 pixels, using Length
            // as it stands at this point. The lookup below then sets Length.
            if (dtControl.Rows[0][0].ToString() == "Field")
            {
                dd.Cnttype = Controltype.Label;
                Objlab.Width = Objlab.Length * 10;

            }
            else if (dtControl.Rows[0][0].ToString() == "Vertical Line")
            {
                dd.Cnttype = Controltype.Verticalline;
            }
            else if (dtControl.Rows[0][0].ToString() == "Horizontal Line")
            {
                dd.Cnttype = Controltype.Horizontalline;
            }
            else if (dtControl.Rows[0][0].ToString() == "Box")
            {
                // A Box or Summary also forwards MouseDown to PicMain_MouseDown, so a queued
                // element can be dropped by clicking on top of one. Boxes get their own context
                // menu.
                Objlab.MouseDown += new MouseEventHandler(this.PicMain_MouseDown);
                dd.Cnttype = Controltype.Box;

                Objlab.ContextMenuStrip = BoxMenu;
            }
            else if (dtControl.Rows[0][0].ToString() == "Summary")
            {
                Objlab.MouseDown += new MouseEventHandler(this.PicMain_MouseDown);
                dd.Cnttype = Controltype.Summary;
            }
            else
            {
                dd.Cnttype = Controltype.InputBox;
                Objlab.Width = Objlab.Length * 10;
            }
            // Per-text defaults come from Getdefaultvalue. PDV_textalign 1 means left, 2 right and
            // 3 centre; any other value leaves the alignment as it was. int.Parse throws if a
            // column is not numeric. With no row, the defaults are left alignment, length 10 and
            // format 0.
            DataTable dtLabel = new DataTable();
            dtLabel = objprint.Getdefaultvalue(Objlab.Text.ToString());
            if (dtLabel != null && dtLabel.Rows.Count > 0)
            {
                DataRow dr = dtLabel.Rows[0];
                if (int.Parse(dr["PDV_textalign"].ToString()) == 1)
                {
                    Objlab.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                }
                else if (int.Parse(dr["PDV_textalign"].ToString()) == 2)
                {
                    Objlab.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                }
                else if (int.Parse(dr["PDV_textalign"].ToString()) == 3)
                {
                    Objlab.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                }
                Objlab.Length = int.Parse(dr["PDV_textlengh"].ToString());
                Objlab.NumFormat = int.Parse(dr["PDV_decimalformat"].ToString());
            }
            else
            {
                Objlab.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                Objlab.Length = 10;
                Objlab.NumFormat = 0;
            }
            // The position is set after sizing. dd stores the position converted by GetMMValue,
            // SelectBox attaches its handles, and the property window is shown and refreshed.
            Objlab.Left = X;
            Objlab.Top = Y;
            dd.ObjCurrent = Objlab;
            SelectBox.WireControl(Objlab);
            dd.IntXpos = objprint.GetMMValue(X);
            dd.IntYpos = objprint.GetMMValue(Y);
            SubWindows("PropertyWin");
            PPGmain.Refresh();
            if (Objlab.FieldType == "Label")
            {
                Objlab.BackColor = System.Drawing.Color.LightBlue;
            }
            // Removing row 0 moves the queue forward. ctrl_DoubleClick depends on this when it
            // places summary columns one at a time.
            dtControl.Rows.RemoveAt(0);
        }

        /// <summary>
        /// Acts only when dtControl holds a queued row of a placeable type. Column 2 limits where
        /// the element may go: 1 allows only header, footer and acknowledge areas, 2 allows only
        /// the detail area, and anything else allows all of them. Section codes are 1 paper header,
        /// 2 detail, 3 paper footer, 4 page header, 5 page footer and 6 acknowledge. Tests run in
        /// order and the first match wins. For example, with Header=100 and pageHeader=50, a click
        /// at Y=120 fails 100&gt;=136 but passes 150&gt;=136, giving section 4.
        /// </summary>
        private void PicMain_MouseDown(object sender, MouseEventArgs e)
        {
            if (dtControl.Rows.Count > 0)
            {
                if (dtControl.Rows[0][0].ToString() == "Field" || dtControl.Rows[0][0].ToString() == "Horizontal Line" || dtControl.Rows[0][0].ToString() == "Vertical Line" || dtControl.Rows[0][0].ToString() == "Label" || dtControl.Rows[0][0].ToString() == "Box" || dtControl.Rows[0][0].ToString() == "Summary")
                {
                    if (short.Parse(dtControl.Rows[0][2].ToString()) == 1)
                    {
                        // The acknowledge area is a right-hand strip Ackwidth wide. A click up to
                        // 16 pixels left of its edge still counts.
                        if (objprint.pagewidth - objprint.Ackwidth <= e.X + 16)
                        {//Acknowladge
                            PastControl(e.X, e.Y, 6);
                            return;
                        }
                        if (objprint.Header >= e.Y + 16)
                        {//paper Header
                            PastControl(e.X, e.Y, 1);
                            return;
                        }
                        // The paper footer test has no 16-pixel slack, unlike the header tests.
                        if (PicMain.Height - objprint.footer <= e.Y)
                        {
                            PastControl(e.X, e.Y, 3);//paperfooter
                            return;
                        }

                        if ((objprint.pageHeader + objprint.Header) >= e.Y + 16)
                        {//pageheader
                            PastControl(e.X, e.Y, 4);
                            return;
                        }
                        // The page footer test compares the distance from the bottom (Height - Y)
                        // with the combined footer heights.
                        if ((objprint.pagefooter + objprint.footer) >= PicMain.Height - e.Y)
                        {//pagefooter

                            PastControl(e.X, e.Y, 5);


                            return;
                        }

                    }
                    else if (short.Parse(dtControl.Rows[0][2].ToString()) == 2)
                    {
                        if (objprint.Header <= e.Y + 16 && (PicMain.Height - objprint.footer) >= e.Y + 16)
                        {
                            PastControl(e.X, e.Y, 2);

                            return;
                        }
                    }
                    else
                    {

                        if (objprint.pagewidth - objprint.Ackwidth <= e.X + 16)
                        {//Acknowladge
                            PastControl(e.X, e.Y, 6);
                            return;
                        }
                        if (objprint.Header >= e.Y + 16)
                        {//paper Header
                            PastControl(e.X, e.Y, 1);
                            return;
                        }
                        if (PicMain.Height - objprint.footer <= e.Y)
                        {
                            PastControl(e.X, e.Y, 3);//paperfooter
                            return;
                        }

                        if ((objprint.pageHeader + objprint.Header) >= e.Y + 16)
                        {//pageheader
                            PastControl(e.X, e.Y, 4);
                            return;
                        }
                        if ((objprint.pagefooter + objprint.footer) >= PicMain.Height - e.Y)
                        {//pagefooter

                            PastControl(e.X, e.Y, 5);


                            return;
                        }

                        if (objprint.Header <= e.Y + 16 && (PicMain.Height - objprint.footer) >= e.Y + 16)
                        {
                            PastControl(e.X, e.Y, 2);

                            return;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Ctrl+left on a non-Summary toggles the element in the _Labels multi-selection. Ctrl+left
        /// on a Summary selects it together with its columns. A plain left click clears the
        /// selection and starts a drag of this element.
        /// </summary>
        private void ctrlToMove_MouseDown(object sender, MouseEventArgs e)
        {
            PrnLabel ctrl = sender as PrnLabel;
            // Clearing ActiveControl takes focus away from whichever control had it.
            this.ActiveControl = null;
            int Labcnt = -1;
            if (e.Button == MouseButtons.Left && Control.ModifierKeys == Keys.Control && ctrl.FieldType != "Summary")
            {
                for (int i = _Labels.Length, ilink = 0; ilink < i; ilink++)
                {
                    if (_Labels[ilink] == ctrl)
                    {
                        Labcnt = ilink; break;
                    }
                }
                // Not yet selected: append it, paint it green (a Box keeps its look), and enable
                // the alignment buttons.
                if (Labcnt == -1)
                {
                    TSBLeft.Enabled = true;
                    TSBRight.Enabled = true;
                    TSBTop.Enabled = true;
                    TSBBottom.Enabled = true;
                    Array.Resize<PrjPrinter.Resources.PrnLabel>(ref _Labels, _Labels.Length + 1);
                    _Labels[_Labels.Length - 1] = ctrl;

                    if (ctrl.FieldType != "Box")
                    {
                        ctrl.BackColor = System.Drawing.Color.Green;
                    }
                }
                else
                {
                    // Deselecting restores the colour PastControl gave the label. The slot is set
                    // to null rather than removed, so every loop over _Labels skips nulls.
                    if (_Labels[Labcnt].FieldType == "Label")
                    {
                        _Labels[Labcnt].BackColor = System.Drawing.Color.LightBlue;
                    }
                    else if (_Labels[Labcnt].FieldType == "Summary")
                    {
                        _Labels[Labcnt].BackColor = System.Drawing.Color.LightYellow;
                    }
                    else if (_Labels[Labcnt].ParentID > 0)
                    {
                        _Labels[Labcnt].BackColor = System.Drawing.Color.LightSkyBlue;
                    }
                    else
                    {
                        _Labels[Labcnt].BackColor = System.Drawing.Color.White;
                    }
                    _Labels[Labcnt] = null;



                }



            }
            else if (e.Button == MouseButtons.Left && Control.ModifierKeys == Keys.Control && ctrl.FieldType == "Summary")
            {
                for (int i = _Labels.Length, ilink = 0; ilink < i; ilink++)
                {
                    if (_Labels[ilink] != null)
                    {
                        if (_Labels[ilink].FieldType == "Label")
                        {
                            _Labels[ilink].BackColor = System.Drawing.Color.LightBlue;
                        }
                        else
                        {
                            _Labels[ilink].BackColor = System.Drawing.Color.White;
                        }
                        _Labels[ilink] = null;
                    }
                }

                List<PrnLabel> chilnt = new List<PrnLabel>();
                foreach (System.Windows.Forms.Control cntchild in PicMain.Controls)
                {
                    if (cntchild.GetType() == typeof(PrjPrinter.Resources.PrnLabel))
                    {
                        PrjPrinter.Resources.PrnLabel lablnt = (PrjPrinter.Resources.PrnLabel)cntchild;
                        if (lablnt.ParentID == ctrl.ID)
                        {
                            chilnt.Add(lablnt);
                        }

                    }
                }
                Array.Resize<PrjPrinter.Resources.PrnLabel>(ref _Labels, _Labels.Length + 1);
                _Labels[_Labels.Length - 1] = ctrl;

                foreach (PrnLabel cntchild in chilnt)
                {
                    Array.Resize<PrjPrinter.Resources.PrnLabel>(ref _Labels, _Labels.Length + 1);
                    _Labels[_Labels.Length - 1] = cntchild;
                    cntchild.BackColor = System.Drawing.Color.LimeGreen;
                }


            }
            else if (e.Button == MouseButtons.Left)
            {

                TSBLeft.Enabled = false;
                TSBRight.Enabled = false;
                TSBTop.Enabled = false;
                TSBBottom.Enabled = false;
                for (int i = _Labels.Length, ilink = 0; ilink < i; ilink++)
                {
                    if (_Labels[ilink] != null)
                    {
                        if (_Labels[ilink].FieldType == "Label")
                        {
                            _Labels[ilink].BackColor = System.Drawing.Color.LightBlue;
                        }
                        else if (_Labels[ilink].FieldType == "Summary")
                        {
                            _Labels[ilink].BackColor = System.Drawing.Color.LightYellow;
                        }
                        else if (_Labels[ilink].ParentID > 0)
                        {
                            _Labels[ilink].BackColor = System.Drawing.Color.LightSkyBlue;
                        }
                        else
                        {
                            _Labels[ilink].BackColor = System.Drawing.Color.White;
                        }
                        _Labels[ilink] = null;
                    }
                }
                Array.Resize<PrjPrinter.Resources.PrnLabel>(ref _Labels, 0);
                SelectBox.HideHandles();
                mMouseDown = true;
                startx = e.X;
                starty = e.Y;

                dd.ObjCurrent = ctrl;
                dd.StrPrintName = objprint.PrinterName;
                dd.Intprofile = IntProfileID;
                SelectBox.WireControl(ctrl);
                PPGmain.Refresh();
                SubWindows("PropertyWin");
                // Only Label elements show the move cursor. MouseUp puts the default cursor back.
                if (ctrl.FieldType == "Label")
                {
                    ctrl.Cursor = Cursors.SizeAll;
                }
            }

        }



        /// <summary>
        /// Every mouse-up, including after Ctrl-clicks, saves the sender with the current print
        /// mode and ends the drag state.
        /// </summary>
        private void ctrlToMove_MouseUp(object sender, MouseEventArgs e)
        {
            PrnLabel ctrl = sender as PrnLabel;
            objprt.Savedetails(sender, IntProfileID, dd.printmode);
            mMouseDown = false;
            PPGmain.Refresh();
            startx = 0;
            starty = 0;
            ctrl.Cursor = Cursors.Default;

        }

        /// <summary>
        /// Only the current element moves, and only while the button is held. SectionValidate
        /// receives coordinates relative to the label.
        /// </summary>
        private void ctrlToMove_MouseMove(object sender, MouseEventArgs e)
        {
            PrnLabel ctrl = sender as PrnLabel;

            if (dd.ObjCurrent == ctrl)
            {
                if (mMouseDown)
                {
                    SectionValidate(ctrl, e.X, e.Y);
                }
            }

        }

        /// <summary>
        /// Leaving any element saves dd.ObjCurrent, which need not be the element the pointer just
        /// left.
        /// </summary>
        private void Ctrl_MouseLeave(object sender, EventArgs e)
        {
            if (dd.ObjCurrent != null)
            {
                objprt.Savedetails(dd.ObjCurrent, IntProfileID, dd.printmode);
            }
        }


        /// <summary>
        /// Double-clicking a Box loads an image file, keeping the raw bytes in BKimage and showing
        /// the decoded image. Double-clicking a Summary opens the column picker and places each
        /// returned column as its child.
        /// </summary>
        private void ctrl_DoubleClick(object sender, EventArgs e)
        {

            PrnLabel lab = sender as PrnLabel;
            if (lab.FieldType == "Box")
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {

                    // The whole file is read into memory. The length is converted to int for the
                    // read call.
                    FileStream fs = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read);
                    byte[] files = new byte[fs.Length];
                    fs.Read(files, 0, Convert.ToInt32(fs.Length));
                    lab.BKimage = files;
                    MemoryStream stream = new MemoryStream(files);
                    lab.Image = System.Drawing.Image.FromStream(stream);
                    lab.Refresh();
                }
            }
            else if (lab.FieldType == "Summary")
            {
                // The queue is cleared first so that each PastControl call uses exactly the row
                // just imported. Columns go into section 3 and are offset 5 pixels to the right
                // each time, e.g. Left, Left+5, Left+10.
                dtControl.Rows.Clear();
                FrmSummaryColumns frm = new FrmSummaryColumns(IntProfileID.ToString(), ObjPrntSave.StrPPH_ProfileFor, ObjPrntSave.StrPPH_ProfileName, lab.QryID.ToString(), lab.ID.ToString(), "3");
                frm.ShowDialog();
                DataTable dtcontrol = frm.dtControl;
                int sumrows = 0;
                if (dtcontrol != null && dtcontrol.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtcontrol.Rows)
                    {
                        this.dtControl.ImportRow(dr);
                        PastControl(lab.Left + sumrows, lab.Top, 3, 0, 0, lab.ID, lab);
                        sumrows = sumrows + 5;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the pointer in pnt for PicMain_Click, shows the converted position, and sets
        /// CurrentSeaction. The cascade order matches PicMain_MouseDown but without the 16-pixel
        /// slack. All section menu items are hidden, then one is shown again for the hovered
        /// section.
        /// </summary>
        private void PicMain_MouseMove(object sender, MouseEventArgs e)
        {
            pnt.X = e.X;
            pnt.Y = e.Y;
            LabXpos.Text = "XPOS : " + objprint.GetMMValue(e.X);
            LabYPos.Text = "YPOS : " + objprint.GetMMValue(e.Y);
            CntPageheader.Visible = false;
            CntPagefooter.Visible = false;
            CntPaperheader.Visible = false;
            CntPaperfooter.Visible = false;
            CntPaperfooter.Visible = false;
            addSummarySeToolStripMenuItem.Visible = false;
            if (objprint.pagewidth - objprint.Ackwidth <= e.X)
            {
                CurrentSeaction = 6;
                LabSelSection.Text = "Acknowledge Section";
                CntPageheader.Visible = true;

            }
            else if (objprint.Header >= e.Y)
            {
                CurrentSeaction = 1;
                LabSelSection.Text = "Paper Header Section";
                CntPageheader.Visible = true;


            }
            else if ((PicMain.Height - objprint.footer) <= e.Y)
            {
                CurrentSeaction = 3;
                LabSelSection.Text = "Paper Footer Section";
                CntPagefooter.Visible = true;
                // Adding a summary is offered only over the paper footer, and only when
                // IntPPH_PrinterType is 0 or IntPPH_Winprint is 1.
                if (ObjPrntSave.IntPPH_PrinterType == 0 || ObjPrntSave.IntPPH_Winprint == 1)
                {
                    addSummarySeToolStripMenuItem.Visible = true;
                }

            }
            else if (objprint.pageHeader + objprint.Header >= e.Y)
            {
                CurrentSeaction = 4;
                LabSelSection.Text = "Page Header Section";
                CntPaperheader.Visible = true;

            }
            else if ((objprint.pagefooter + objprint.footer) >= PicMain.Height - e.Y)
            {
                CurrentSeaction = 5;
                LabSelSection.Text = "Page Footer Section";
                CntPaperfooter.Visible = true;

            }
            else
            {
                CurrentSeaction = 2;
                LabSelSection.Text = "Page Detail Section";
            }
        }


        /// <summary>
        /// Click events carry no position, so the point saved by the last MouseMove is used.
        /// CmbSection is set to 0 for any non-detail area and to 1 for detail, tested in the same
        /// order as MouseMove.
        /// </summary>
        private void PicMain_Click(object sender, EventArgs e)
        {
            SubWindows("FieldSelect");
            if ((objprint.pagewidth - objprint.Ackwidth) <= pnt.X)
            {//Acknowladge
                CmbSection.SelectedIndex = 0;
                return;
            }
            if (objprint.Header >= pnt.Y)
            {//paper Header
                CmbSection.SelectedIndex = 0;
                return;
            }
            if ((PicMain.Height - objprint.footer) <= pnt.Y)
            {
                CmbSection.SelectedIndex = 0;
                return;
            }

            if ((objprint.pageHeader + objprint.Header) >= pnt.Y)
            {//pageheader
                CmbSection.SelectedIndex = 0;
                return;
            }
            if ((objprint.pagefooter + objprint.footer) >= (PicMain.Height - pnt.Y))
            {//pagefooter
                CmbSection.SelectedIndex = 0;
                return;
            }
            CmbSection.SelectedIndex = 1;

        }

        /// <summary>
        /// Passes the clicked menu item's text to ConvertSection, then rebuilds the page from the
        /// saved profile and shows the field selection panel.
        /// </summary>
        private void CntPageheader_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            objprint.ConvertSection(item.Text, IntProfileID);
            SubReSetPage(IntProfileID.ToString());
            PanFieldSelection.Visible = true;
            PanHeaderDetails.Visible = false;
        }

        #region print
        /// <summary>
        /// A nonzero IntPrintReportId selects the report view with header and detail tables.
        /// Otherwise the sequence-number view prints with copy count and date range. Both receive
        /// the page range.
        /// </summary>
        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {

            if (IntPrintReportId != 0)
            {
                ObjReportprintView.SubLaserprint(e.Graphics, IntProfileID, IntPrintReportId, e, strPrintFor, Gcompanyid, Gtranyear, GDtHeader, GDtDetail, Dataload, GFrmPage, GToPage);
            }
            else
            {
                ObjprintView.SubLaserprint(e.Graphics, IntProfileID, int.Parse(IntPrintSeqno.ToString()), e, strPrintFor, NoofCopy, Gcompanyid, Gtranyear, Gfrmdate, Gtodate, Dataload, GFrmPage, GToPage);
            }



        }
        #endregion

        #region TextDocprint
        /// <summary>
        /// Counts text-file lines already printed across PrintPage calls. It is reset to 0 after
        /// the last page so the next job starts from the first line.
        /// </summary>
        private int printedLines = 0;

        /// <summary>
        /// Prints a text file one page per call. Each call reopens the file, skips printedLines
        /// lines, and draws up to LinesPerPage lines down the left margin.
        /// </summary>
        private void PrntDocprint_PrintPage(object sender, PrintPageEventArgs e)
        {
            Font Font = new Font("Arial", 10);
            // With no file name the handler returns without drawing, and HasMorePages keeps its
            // default of false.
            if (ObjprintView.StrPPH_fileName == "" || ObjprintView.StrPPH_fileName == null)
            {
                return;
            }
            StreamReader objectReader = new StreamReader(ObjprintView.StrPPH_fileName);

            float LinesPerPage = 0;
            float YPosition = 0;
            float leftMargin, topMrgin;
            string Line = null;
            leftMargin = e.MarginBounds.Left;
            topMrgin = e.MarginBounds.Top;
            Line = null;
            // Lines per page is the margin height divided by the font's line height. For example,
            // a 900-unit margin and a 15-unit line height give 60, so page 2 first skips 60 lines.
            LinesPerPage = e.MarginBounds.Height / Font.GetHeight(e.Graphics);
            // count is reset for each page and gives each line's row offset below the top margin.
            count = 0;
            for (int skip = 0; skip < printedLines && objectReader.ReadLine() != null; skip++)
            {
            }

            while (count < LinesPerPage && ((Line = objectReader.ReadLine()) != null))
            {


                YPosition = topMrgin + (count * Font.GetHeight(e.Graphics));
                e.Graphics.DrawString(Line, Font, System.Drawing.Brushes.Black, leftMargin, YPosition, new StringFormat());

                count++;
                printedLines++;
            }
            objectReader.Close();
            // A non-null Line means the loop stopped because the page was full, not at end of
            // file, so another page is requested.
            if (Line != null)
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
                printedLines = 0;
            }

        }
        #endregion

    }
}
