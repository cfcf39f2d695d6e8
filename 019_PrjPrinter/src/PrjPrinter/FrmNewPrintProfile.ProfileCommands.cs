/*
 * Holds the print-profile designer's command and keyboard handlers. Saving copies every header
 * field from the form into ObjPrntSave, checks that the section heights fit the paper height,
 * persists the profile and reloads the design surface for the saved profile. Exporting fetches the
 * header and detail rows, merges them into one DataSet and either uploads the XML text or writes
 * it to a file. On the design surface, labels are tracked in two ways: dd.ObjCurrent holds one
 * current label and _Labels holds a multi-selection. KeyDown moves, resizes, copies or deletes
 * labels, and KeyUp then writes the affected labels back through objprt.Savedetails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;
using PrjPrinter.Resources;
using GarreDor.Common;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.InteropServices;

namespace PrjPrinter
{
    public partial class FrmNewPrintProfile : Form
    {

        #region SAVE
        /// <summary>
        /// Validates the name and printer, resolves a change of the profile-for code, fills
        /// ObjPrntSave, checks the height tolerance and only then calls SavePrintHeaderData; every
        /// early return leaves the database untouched.
        /// </summary>
        private void Cmdsave_Click(object sender, EventArgs e)
        {
         
                // Each failed check focuses the offending control and returns, so the user can
                // correct it and press save again.
                if (TxtprofileName.Text == "")
                {
                    MessageBox.Show("Enter the Profile Name");
                    TxtprofileName.Focus();
                    return;
                }
                if (PrinterName.Text == "")
                {
                    MessageBox.Show("Select the Default Printer");
                    PrinterName.Focus();
                    return;
                }
                DialogResult dr;
                DataTable Dr,Db;
                 // The prompt appears only for a profile that already has a stored profile-for
                 // code which differs from the combo; a new profile with an empty code goes
                 // straight to the copy below.
                 if (ObjPrntSave.StrPPH_ProfileFor != "" && ObjPrntSave.StrPPH_ProfileFor != CmbProfileFor.SelectedValue.ToString())
                    {
                        dr = MessageBox.Show("Do you want to Change Profile For....? If yes, field to be removed.", "Profile Mapping", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (dr == DialogResult.Yes)
                        {
                            // Runs two passes, with first argument 0 and then 1; each pass fetches
                            // the column list for the old code (Dr) and the new code (Db) and
                            // hands both to ProfileMisMatchColumnRemove for IntProfileID.
                            Dr = objprint.GetColumnName(0, 0, ObjPrntSave.StrPPH_ProfileFor);
                            Db = objprint.GetColumnName(0, 0, CmbProfileFor.SelectedValue.ToString());
                            objprint.ProfileMisMatchColumnRemove(IntProfileID, Dr, Db);

                            Dr = objprint.GetColumnName(1, 0, ObjPrntSave.StrPPH_ProfileFor);
                            Db = objprint.GetColumnName(1, 0, CmbProfileFor.SelectedValue.ToString());
                            objprint.ProfileMisMatchColumnRemove(IntProfileID, Dr, Db);
                        }
                        else
                        {
                            // Answering No aborts the whole save, so the old profile-for code
                            // stays in ObjPrntSave and the comparison above triggers again on the
                            // next attempt.
                            CmbProfileFor.Focus();
                            return;
                        }

                    }
                 // Nothing written from here on reaches the database until SavePrintHeaderData
                 // runs after the height check.
                 ObjPrntSave.StrPPH_ProfileName = this.TxtprofileName.Text;
                 ObjPrntSave.StrPPH_ProfileFor = this.CmbProfileFor.SelectedValue.ToString();

                 // An empty order-by or group-by combo is stored as an empty string, because
                 // calling ToString on a null SelectedValue would throw.
                 if (CboOrderby.SelectedValue != null)
                 {
                     ObjPrntSave.StrPPH_OrderName = this.CboOrderby.SelectedValue.ToString();
                 }
                 else {
                     ObjPrntSave.StrPPH_OrderName = "";
                 }
                 if (cbogroupby.SelectedValue != null)
                 {
                     ObjPrntSave.StrPPH_GroupbyName = this.cbogroupby.SelectedValue.ToString();
                 }
                 else {
                     ObjPrntSave.StrPPH_GroupbyName = "";
                 }


                 // strPrintFor is shared form state; CmdView_Click sets it the same way when a
                 // profile is opened.
                 strPrintFor = ObjPrntSave.StrPPH_ProfileFor.ToString();
                 // textboxchk writes "0" into any empty box before parsing, so a blank field saves
                 // as zero and the box shows 0 afterwards.
                 ObjPrntSave.DblPPH_PaperHeight = float.Parse(textboxchk(txtpaperHeight).Text);
                 ObjPrntSave.DblPPH_PaperWidth = float.Parse(textboxchk(txtpaperwidth).Text);
                 ObjPrntSave.DblPPH_PaperHeader = float.Parse(textboxchk(txtpaperHeader).Text);
                 ObjPrntSave.DblPPH_PageHeader = float.Parse(textboxchk(txtpageheader).Text);
                 ObjPrntSave.DblPPH_PageDetail = float.Parse(textboxchk(txtpagedetails).Text);
                 ObjPrntSave.DblPPH_PageFooter = float.Parse(textboxchk(txtpagefooter).Text);
                 ObjPrntSave.DblPPH_PaperFooter = float.Parse(textboxchk(txtpaperfooter).Text);
                 ObjPrntSave.DblPPH_AckWidth = float.Parse(textboxchk(txtackwidth).Text);
                 ObjPrntSave.DblPPH_AckHeight = float.Parse(textboxchk(txtAckHeight).Text);
                 ObjPrntSave.IntPPH_NoOfRows = int.Parse(textboxchk(txtnoofrows).Text);
                 ObjPrntSave.IntPPH_NoOfCopy = int.Parse(textboxchk(txtnoofcopy).Text);
                 // Each check box is stored as the integer 1 when checked and 0 otherwise.
                 ObjPrntSave.IntPPH_Default = chksetdefault.Checked == true ? 1 : 0;
                 ObjPrntSave.IntPPH_Winprint = ChkwinPrint.Checked == true ? 1 : 0;
                 // Paper mode and printer type are stored as combo positions, not values, so
                 // reordering the items in either combo would change what saved profiles mean.
                 ObjPrntSave.IntPPH_PaperModel = cmbPaperMode.SelectedIndex;
                 ObjPrntSave.IntPPH_PrinterType = CmbPrinterType.SelectedIndex;
                 ObjPrntSave.StrPPH_PrinterName = this.PrinterName.SelectedValue.ToString();
                 ObjPrntSave.IntPPH_forward = int.Parse(textboxchk(TxtForwardLine).Text);
                 ObjPrntSave.IntPPH_Backward = int.Parse(textboxchk(TxtBacKline).Text);
                 ObjPrntSave.IntPPH_linespace = int.Parse(textboxchk((this.txtlinespace)).Text);
                 ObjPrntSave.IntPPH_GroupbyTotal = ChkGroupTotal.Checked == true ? 1 : 0;
                 ObjPrntSave.IntPPH_Active = ChkActive.Checked == true ? 1 : 0;
                 ObjPrntSave.IntPPH_manualSpc = chkmanualspace.Checked == true ? 1 : 0;
                 ObjPrntSave.IntPPH_Automail = chkmail.Checked == true ? 1 : 0;
                 ObjPrntSave.IntPPH_CopyTobottom = CboCopyAs.SelectedIndex;

                 // The copy space gets the same blank-to-zero treatment as textboxchk, done
                 // inline.
                 if (txtcopySpace.Text == "")
                 {
                     txtcopySpace.Text = "0";
                 }
                 ObjPrntSave.DblPPH_CopySpace = float.Parse(txtcopySpace.Text);

                 // CboSize holds the paper's raw kind as its value; with no selection the raw kind
                 // is saved as 0.
                 if (CboSize.SelectedValue != null)
                 {
                     ObjPrntSave.IntPPH_rawkind = CommonUtil.ConvertToInt(CboSize.SelectedValue.ToString());
                 }
                 else
                 {
                     ObjPrntSave.IntPPH_rawkind = 0;
                 }

                 // Index 0 maps to "P" and any other index to "L".
                 if (CboOrienation.SelectedIndex == 0)
                 {
                     ObjPrntSave.StrPPH_orientation = "P";
                 }
                 else
                 {
                     ObjPrntSave.StrPPH_orientation = "L";
                 }
                 ObjPrntSave.StrPPH_Copydesc = TxtCopyDesc.Text;
                 // IntPPH_Scape is reset to 0 on every save, whatever it held before.
                 ObjPrntSave.IntPPH_Scape = 0;
               

                    // The five section heights must add up to the paper height, within a
                    // tolerance. Example: paper 11 with sections 1 + 1 + 7 + 1 + 0.5 = 10.5 gives
                    // fv = 0.5; a tolerance of 0.5 lets the save through, but 0.4 blocks it.
                    float Value = 0;
                    Value = ObjPrntSave.DblPPH_PaperHeader + ObjPrntSave.DblPPH_PageHeader + ObjPrntSave.DblPPH_PageDetail + ObjPrntSave.DblPPH_PageFooter + ObjPrntSave.DblPPH_PaperFooter;

                    // Math.Abs means sections that are too tall and sections that are too short
                    // are rejected alike.
                    float fv = Math.Abs(ObjPrntSave.DblPPH_PaperHeight - Value);
                    // The tolerance is read from the Options row named AllowDiffht on every save,
                    // so changing it in the database takes effect without restarting.
                    float Diffver = CommonUtil.ConvertTofloat(new DatabaseUtil().GetValue("Select ISNULL(optid,0) from Options where  optname='AllowDiffht'").ToString());
                    if (fv > Diffver)
                    {
                        MessageBox.Show("Paper Height and Session Height mismatch...");
                        txtpaperHeight.Focus();
                        return;
                    }
                 
                 
                 // The header label built on the next line still shows the IntProfileID from
                 // before this save; IntProfileID is updated only further down, from
                 // ObjPrntSave.IntPPH_ProfileID.
                 ObjPrntSave.SavePrintHeaderData();
                tbllabprofilename.Text = CmbProfileFor.Text.ToString() + " : (" + IntProfileID + ") " + TxtprofileName.Text;
                try
                {

                    // The status is built as " Active" or " Inactive" with a leading space,
                    // matched against " Active" for the colour and then shown as "STATUS : ACTIVE"
                    // or "STATUS : INACTIVE". Any exception in this block is swallowed.
                    TSSStatus.Text = ObjPrntSave.IntPPH_Active.ToString() == "0" ? " Inactive" : " Active";
                    if (TSSStatus.Text == " Active")
                    {
                        TSSStatus.ForeColor = Color.Green;

                    }
                    else
                    {
                        TSSStatus.ForeColor = Color.Red;
                    }
                    TSSStatus.Text = "STATUS :" + TSSStatus.Text.ToUpper();
                }
                catch
                {

                }


                 TSBEditProfile.Visible = true;
                 // Later designer calls (key saves, export on edit) use IntProfileID, so it must
                 // take the saved profile's ID before SubReSetPage reloads the surface.
                 IntProfileID = ObjPrntSave.IntPPH_ProfileID;

               
                 SubReSetPage(IntProfileID.ToString());
                 this.SubWindows("FieldSelect");
            
            
        }
        #endregion

        #region Page Attributes Disable

        /// <summary>
        /// An empty name passed to SubWindows closes whichever side panel is open; the picture-box
        /// handlers below do the same.
        /// </summary>
        private void CmdCancel_Click(object sender, EventArgs e)
        {
            this.SubWindows("");
        }


        #endregion

        /// <summary>
        /// Opens the profile chosen in CmbProfile for viewing: it sets the caption and status,
        /// reloads the surface, then disables the surface and the field tools until BtnEdit is
        /// pressed.
        /// </summary>
        private void CmdView_Click(object sender, EventArgs e)
        {
            strPrintFor = cmdViewProfileFor.SelectedValue.ToString();
            tbllabprofilename.Text = cmdViewProfileFor.Text.ToString() + " :(" + CmbProfile.SelectedValue.ToString() + ") " + CmbProfile.Text.ToString();
            try
            {
                // The profile combo is bound to rows with a PPH_Active column; the status is read
                // from the selected row rather than from the database.
                DataRowView dr = (DataRowView)CmbProfile.SelectedItem;
                if (dr != null)
                {
                    TSSStatus.Text = dr["PPH_Active"].ToString() == "0" ? " Inactive" : " Active";
                    if (TSSStatus.Text == " Active")
                    {
                        TSSStatus.ForeColor = Color.Green;

                    }
                    else
                    {
                        TSSStatus.ForeColor = Color.Red;
                    }
                    TSSStatus.Text = "STATUS :" + TSSStatus.Text.ToUpper();
                }
            }
            catch
            {

            }
            // Editing is locked only after the reload, so the surface shows the chosen profile in
            // read-only state.
            SubReSetPage(CmbProfile.SelectedValue.ToString());
            PicMain.Enabled = false;
            TSBEditProfile.Enabled = false;
            TSBFields.Enabled = false;
            TSBFieldSelect.Enabled = false;
            SubWindows("OpenProfile");
            BtnEdit.Visible = true;
        }
        /// <summary>
        /// Before unlocking the opened profile for editing, writes a timestamped XML backup of it
        /// under ../Export/PrintProfile relative to the current directory.
        /// </summary>
        private void BtnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // The return value is discarded; the path is built from
                // Environment.CurrentDirectory, which holds the same directory.
                Directory.GetCurrentDirectory();
                string strPath = Path.Combine(Environment.CurrentDirectory, "../Export/PrintProfile");
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }

                string SFname = "";
                // The name is the profile value, the profile text with spaces turned into
                // underscores and slashes removed, and a ddMMyyyyHHmmss stamp; value 12 with text
                // "Sales Bill/A" gives "12_Sales_BillA_" followed by the stamp.
                SFname = CmbProfile.SelectedValue.ToString() + "_" + CmbProfile.Text.Replace(' ', '_').Replace("/", "") + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss");
                // Passing both a path and a name makes exportprofile skip its prompt and its
                // success message. The profile exported is IntProfileID.
                exportprofile(IntProfileID, strPath, SFname);
                // These enabling steps come after the export inside the try, so if the backup
                // throws, the profile stays locked and only the error is shown.
                PicMain.Enabled = true;
                TSBEditProfile.Enabled = true;
                TSBFields.Enabled = true;
                TSBFieldSelect.Enabled = true;
                SubWindows("FieldSelect");
            }
            catch (Exception ec)
            {
                MessageBox.Show(ec.Message);
            }
        }
        /// <summary>
        /// Calls with no path, which makes exportprofile ask where the export should go.
        /// </summary>
        private void Cmdexportprofile_Click(object sender, EventArgs e)
        {

            exportprofile(int.Parse(CmbProfile.SelectedValue.ToString()));

        }


        #region Labelcolor

        /// <summary>
        /// With an empty Strpath the user chooses: Yes uploads, No picks a local folder, Cancel
        /// does nothing. With a path given, the file is written there directly. Both routes merge
        /// the header and detail rows into one DataSet so the XML carries both tables.
        /// </summary>
        private void exportprofile(int profileid, string Strpath = "", string StrfName = "")
        {
            bool blnexport = false;
            string ProfileName = "", ProfileFor = "";

            if ((string.IsNullOrEmpty(Strpath)))
            {
                DialogResult result = MessageBox.Show("Do you want to Export Yes = Online Server , No = Local System....?", "Profile Export", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                if (result == DialogResult.Yes)
                {

                    DataSet dsh = new DataSet();
                    DataSet dsd = new DataSet();

                    dsh = objprint.GetDSPrnHeader(profileid);
                    // Both query results are renamed before the merge; DataSet.Merge matches
                    // tables by name, so results sharing a default name would fold into one table.
                    dsh.Tables[0].TableName = "Prnt_Header";
                    dsd = objprint.GetDSPrnDetails(profileid, 0);
                    dsd.Tables[0].TableName = "Prnt_Details";
                    dsh.Merge(dsd);
                    System.IO.StringWriter swriter = new System.IO.StringWriter();
                    dsh.WriteXml(swriter);
                    // This requires the header query to return at least one row; the name and
                    // profile-for code of row 0 label the upload.
                    ProfileName = dsh.Tables[0].Rows[0]["PPH_ProfileName"].ToString();
                    ProfileFor = dsh.Tables[0].Rows[0]["PPH_ProfileFor"].ToString();
                    string strxml = swriter.ToString();
                    // Every single quote in the XML becomes a backtick before upload, so uploaded
                    // text differs from a local export at those characters.
                    strxml = strxml.Replace("'", "`");
                    // The result is cast to bool and a message appears only on true; the method
                    // returns either way, so the upload route never writes a local file.
                    bool blnupload = (bool)Calleria.PrintDesign.PrintProfileExportImport.PrintProfileUpDownLoad(Calleria.PrintDesign.PrintProfileExportImport.PrintProfileProcessType.Upload, ProfileFor, profileid, ProfileName, strxml, null);
                    if (blnupload)
                    {
                        MessageBox.Show("Exported successfully...!");
                    }
                    return;


                }
                else if (result == DialogResult.No)
                {
                    // SelectedPath is read even when the dialog is cancelled, but blnexport is set
                    // only on OK, so a cancelled browse writes nothing.
                    result = folderBrowserDialog1.ShowDialog();
                    Strpath = folderBrowserDialog1.SelectedPath.ToString();

                    if (result == DialogResult.OK)
                    {
                        blnexport = true;
                    }

                }
                else
                {
                    blnexport = false;
                }
            }
            else {
                blnexport = true;
            }



            // A local write needs both the flag and a non-empty folder path.
            if (blnexport && Strpath != "")
            {

                DataSet dsh = new DataSet();
                DataSet dsd = new DataSet();

                dsh = objprint.GetDSPrnHeader(profileid);
                dsh.Tables[0].TableName = "Prnt_Header";
                dsd = objprint.GetDSPrnDetails(profileid, 0);
                dsd.Tables[0].TableName = "Prnt_Details";
                dsh.Merge(dsd);

                string fname;
                string outPath = Strpath;
                if (string.IsNullOrEmpty(StrfName))
                {
                    // Without an explicit name, the file is named after the combo text, with
                    // characters not allowed in file names removed.
                    fname = outPath + "//" + string.Concat(CmbProfile.Text.Split(Path.GetInvalidFileNameChars())) + ".xml";
                }
                else
                {
                    // A caller-supplied name is used as given, with only ".xml" appended.
                    fname = outPath + "//" + StrfName + ".xml";

                }

                // Any existing file of the same name is deleted first, so WriteXml replaces it
                // rather than failing on it.
                if (System.IO.File.Exists(fname.ToString()))
                {
                    System.IO.File.Delete(fname.ToString());
                }
                dsh.WriteXml(fname);
                // The success message appears only when the file was named from the combo; the
                // silent backup from BtnEdit passes a name and shows nothing.
                if (string.IsNullOrEmpty(StrfName))
                {
                    MessageBox.Show("Exported successfully" + Environment.NewLine + "Path : " + fname);
                }
            }


        }

        #endregion

        /// <summary>
        /// Changing the section refreshes the column list for it.
        /// </summary>
        private void CmbSection_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillColumnList();

        }

        /// <summary>
        /// Changing the view combo's profile-for code refills the list of profile names.
        /// </summary>
        private void cmdViewProfileFor_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillProfileName();
        }

        /// <summary>
        /// Refreshes the lists that depend on the profile-for code. The two early returns cover the
        /// combo while it is being bound, when its ValueMember or selected value is still empty.
        /// </summary>
        private void CmbProfileFor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CmbProfileFor.ValueMember == "")
            {
                return;
            }
            if(CmbProfileFor.SelectedValue.ToString()=="")
            {
                return;
            }
            FillOrderby(CmbProfileFor.SelectedValue.ToString());
            FillGroupby(CmbProfileFor.SelectedValue.ToString());

            // The child-profile button is shown only for the code "S".
            if (CmbProfileFor.SelectedValue.ToString() == "S")
            {
                BtnAddchildProfile.Visible = true;
            }
            else {
                BtnAddchildProfile.Visible = false; 
            }



            FillPaperSize();
            // Refilling the paper sizes drops the selection, so the saved raw kind is reselected
            // by its string form afterwards.
            CboSize.SelectedValue = ObjPrntSave.IntPPH_rawkind.ToString();
        }

        /// <summary>
        /// Every dependent control is disabled first, and only the ones for the chosen type are
        /// re-enabled. Index 1 allows only Windows printing, plus manual spacing when Windows
        /// printing is unchecked; any other index enables size, mail, copy-as and copy space.
        /// </summary>
        private void CmbPrinterType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChkwinPrint.Enabled = false;
            CboSize.Enabled = false;
            chkmanualspace.Enabled = false;
            CboCopyAs.Enabled = false;
           
            txtcopySpace.Enabled = false;
            chkmail.Enabled = false;
            if (CmbPrinterType.SelectedIndex == 1)
            {
                ChkwinPrint.Enabled = true;
                if (ChkwinPrint.Checked)
                { chkmanualspace.Enabled = false; }
                else
                { chkmanualspace.Enabled = true; }
            }
            else
            {
                CboSize.Enabled = true;
                chkmail.Enabled = true;
                CboCopyAs.Enabled = true;
               
                txtcopySpace.Enabled = true;

            }

        }

        /// <summary>
        /// ShowDialog throws on a form that is already visible, so the call is guarded.
        /// </summary>
        private void editProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!Visible)
            {
                ShowDialog();
            }
        }

        /// <summary>
        /// Deletes the label the context menu was opened on. When it has a query ID, its child
        /// labels (ParentID equal to its ID) are deleted from the database and removed from the
        /// surface first; then the label's own record is deleted.
        /// </summary>
        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrnLabel pn = (PrnLabel)CMTemp.SourceControl;
            pn.Parent = null;

            if (pn.QryID > 0)
            {

                // Children are collected first and removed in a second loop, because removing
                // controls from PicMain.Controls while enumerating it would change the collection
                // being walked.
                List<PrnLabel> LB = new List<PrnLabel>();
                foreach (Control ct in PicMain.Controls)
                {
                    if (ct.GetType() == typeof(PrnLabel))
                    {
                        PrnLabel lb = (PrnLabel)ct;
                        if (lb.ParentID == pn.ID)
                        {


                            objprint.DeleteDetailsData(lb.ID.ToString());
                            LB.Add(lb);
                        }
                    }
                }

                foreach (PrnLabel lb in LB)
                {
                    PicMain.Controls.Remove(lb);
                }
            }


            objprint.DeleteDetailsData(pn.ID.ToString());
            PicMain.Controls.Remove(pn);
            SelectBox.HideHandles();
        }

        /// <summary>
        /// Works only on Box labels. The file's bytes are kept in BKimage, and the displayed image
        /// is built from a MemoryStream over the same bytes. That stream is left open, which
        /// Image.FromStream needs for as long as the image is used.
        /// </summary>
        private void addImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrnLabel pn = (PrnLabel)BoxMenu.SourceControl;
            if (pn.FieldType == "Box")
            {
                OpenFileDialog fDialog = new OpenFileDialog();
                if (fDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    FileStream vFileStream = new FileStream(fDialog.FileName, FileMode.Open, FileAccess.Read);
                    byte[] vBytes = new byte[vFileStream.Length];
                    // The whole file is read in one call sized to the stream length.
                    vFileStream.Read(vBytes, 0, Convert.ToInt32(vFileStream.Length));
                    pn.BKimage = vBytes;
                    MemoryStream vMs = new MemoryStream(vBytes);
                    pn.Image = Image.FromStream(vMs);
                    pn.Refresh();
                }
            }
        }

        /// <summary>
        /// Lets the user pick a back colour for a Box label; other field types ignore the menu
        /// item.
        /// </summary>
        private void backColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrnLabel pn = (PrnLabel)BoxMenu.SourceControl;
            if (pn.FieldType == "Box")
            {
                ColorDialog dlg = new ColorDialog();
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    pn.BackColor = dlg.Color;

                }
            }
        }

        /// <summary>
        /// Send to back and bring to front change z-order only for Box labels, letting a box sit
        /// behind or above the fields drawn on it.
        /// </summary>
        private void sendToBackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrnLabel pn = (PrnLabel)BoxMenu.SourceControl;
            if (pn.FieldType == "Box")
            {
                pn.SendToBack();
            }
        }

        private void bringToFrontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrnLabel pn = (PrnLabel)BoxMenu.SourceControl;
            if (pn.FieldType == "Box")
            {
                pn.BringToFront();
            }
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            SubWindows("");
        }

        private void pictureBox3_Click(object sender, EventArgs e)
        {
            SubWindows("");
        }

        private void pictureBox1_Click_1(object sender, EventArgs e)
        {
            SubWindows("");
        }

        /// <summary>
        /// Adds a plain "Label" row with the text "Text" and section 0, then rebinds the list so
        /// the new row appears.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            dtControl.Rows.Add(new object[] {
                            "Label",
                            "Text", 
                                0});
            LstSelectColumn.DataSource = dtControl;
            LstSelectColumn.DisplayMember = "ControlString";
        }

        /// <summary>
        /// Only child nodes map to labels; the node name is looked up as a control name anywhere in
        /// the form. Holding Ctrl adds the label to the multi-selection; otherwise the label
        /// becomes the single current object, as if it had been clicked.
        /// </summary>
        private void TVPrintField_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (TVPrintField.SelectedNode != null)
            {
                if (TVPrintField.SelectedNode.Parent != null)
                {
                    PrnLabel lb = (PrnLabel)GetControlByName(this, TVPrintField.SelectedNode.Name);
                    if (lb != null)
                    {
                        if (System.Windows.Forms.Control.ModifierKeys == Keys.Control)
                        {
                            // A Ctrl selection clears the single current object, so the key
                            // handlers act on _Labels instead.
                            dd.ObjCurrent = null;
                            int i = -1;
                            int j = _Labels.Length;
                            for (int z = 0; z < j; z++)
                            {
                                if (_Labels[z] == lb)
                                {
                                    i = z;
                                    break;
                                }
                            }
                            // The linear search above keeps a label from appearing twice in
                            // _Labels; the array grows by one slot per new label.
                            if (i == -1)
                            {

                                this.TSBLeft.Enabled = true;
                                this.TSBRight.Enabled = true;
                                this.TSBTop.Enabled = true;
                                this.TSBBottom.Enabled = true;



                                Array.Resize(ref _Labels, _Labels.Length + 1);
                                _Labels[_Labels.Length - 1] = lb;
                                // Selected labels turn green, except Box labels, which keep their
                                // own colour or image.
                                if (lb.FieldType != "Box")
                                {
                                    lb.BackColor = Color.Green;
                                }

                            }
                        }
                        else
                        {
                            // A left click at 0,0 is simulated to make the label current.
                            // mMouseDown is cleared afterwards because no button is really held.
                            ctrlToMove_MouseDown(lb, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 1));
                            SelectBox.SelectControl(lb);

                            SubWindows("PrintField");
                            mMouseDown = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Depth-first search that checks the control itself before its children and returns the
        /// first match, or null when no control has that name; each call may walk the whole control
        /// tree.
        /// </summary>
        public Control GetControlByName(Control ParentCntl, string NameToSearch)
        {
            if (ParentCntl.Name == NameToSearch) return ParentCntl;
            foreach (Control c in ParentCntl.Controls)
            {
                Control cRet = GetControlByName(c, NameToSearch);
                if (cRet != null) return cRet;
            }
            return null;
        }

        /// <summary>
        /// The keyboard controller for the designer. Esc clears the selection, Ctrl+V pastes, and
        /// the rest act on the current label if there is one; otherwise they act on the
        /// multi-selection. The positions changed here are persisted by KeyUp.
        /// </summary>
        private void FrmNewPrintProfile_KeyDown(object sender, KeyEventArgs e)
        {


            if (e.KeyCode == Keys.Escape)
            {
                // Esc restores the default colours by type: Label light blue, Summary light
                // yellow, child fields light sky blue, line fields black, and anything else white.
                // It then empties _Labels.
                dd.ObjCurrent = null;
                SelectBox.HideHandles();
                this.SubWindows("FieldSelect");
                TSBLeft.Enabled = false;
                TSBRight.Enabled = false;
                TSBTop.Enabled = false;
                TSBBottom.Enabled = false;
                int j = _Labels.Length;
                for (int z = 0; z < j; z++)
                {
                    if (_Labels[z] != null)
                    {

                        if (_Labels[z].FieldType == "Label")
                        {
                            _Labels[z].BackColor = Color.LightBlue;
                        }
                        else if (_Labels[z].FieldType == "Summary")
                        {
                            _Labels[z].BackColor = Color.LightYellow;
                        }
                        else
                        {
                            if (_Labels[z].ParentID > 0)
                            {
                                _Labels[z].BackColor = Color.LightSkyBlue;
                            }
                            else if (_Labels[z].FieldType == "Horizontal Line")
                            {
                                _Labels[z].BackColor = Color.Black;
                                _Labels[z].ForeColor = Color.Black;
                            }
                            else if (_Labels[z].FieldType == "Vertical Line")
                            {
                                _Labels[z].BackColor = Color.Black;
                                _Labels[z].ForeColor = Color.Black;
                            }
                            else
                            {
                                _Labels[z].BackColor = Color.White;
                            }
                        }
                        // Slots are nulled before the array is shrunk to zero.
                        _Labels[z] = null;
                    }
                }
                Array.Resize(ref _Labels, 0);
            }
            else
            {

                // Paste is checked before any selection handling. copyobj is a reference to the
                // copied label, so the paste uses its type, text and section as they are now, and
                // places the new control at 10,10 in that section.
                if (copyobj != null && e.Control && e.KeyCode == Keys.V)
                {
                    dtControl.Rows.Add(new object[] {
                            copyobj.FieldType,
                            copyobj.Text,                           
                             copyobj.Section
                          });


                    PastControl(10, 10, copyobj.Section);
                    this.PicMain.Refresh();


                }
                else
                {
                    int j = _Labels.Length;
                    if (dd.ObjCurrent != null)
                    {
                        // Alt with arrows resizes a line by one unit: horizontal lines with Left
                        // and Right, vertical lines with Up and Down. Other field types only get a
                        // refresh.
                        if (e.Alt)
                        {
                            this.ActiveControl = null;
                            if (dd.ObjCurrent.FieldType == "Horizontal Line")
                            {
                                if (e.Alt && e.KeyCode == Keys.Right)
                                {
                                    dd.ObjCurrent.Width = dd.ObjCurrent.Width + 1;
                                }
                                if (e.Alt && e.KeyCode == Keys.Left)
                                {
                                    dd.ObjCurrent.Width = dd.ObjCurrent.Width - 1; ;
                                }
                            }
                            else if (dd.ObjCurrent.FieldType == "Vertical Line")
                            {
                                if (e.Alt && e.KeyCode == Keys.Down)
                                {
                                    dd.ObjCurrent.Height = dd.ObjCurrent.Height + 1;
                                }
                                if (e.Alt && e.KeyCode == Keys.Up)
                                {
                                    dd.ObjCurrent.Height = dd.ObjCurrent.Height - 1; ;
                                }
                            }
                            PPGmain.Refresh();
                            SelectBox.MoveHandles();
                        }
                        // Ctrl with an arrow nudges the current label by one unit through
                        // SectionValidate; for a single label its result is not checked.
                        if (e.Control)
                        {

                            this.ActiveControl = null;
                            if (e.Control && e.KeyCode == Keys.Left)
                            {
                                SectionValidate(dd.ObjCurrent, -1, 0);

                            }
                            else if (e.Control && e.KeyCode == Keys.Right)
                            {
                                SectionValidate(dd.ObjCurrent, 1, 0);
                            }
                            else if (e.Control && e.KeyCode == Keys.Up)
                            {
                                SectionValidate(dd.ObjCurrent, 0, -1);
                            }
                            else if (e.Control && e.KeyCode == Keys.Down)
                            {
                                SectionValidate(dd.ObjCurrent, 0, 1);
                            }
                            else if (e.Control && e.KeyCode == Keys.C)
                            {
                                // Ctrl+C stores only the reference; nothing is duplicated until
                                // Ctrl+V.
                                copyobj = dd.ObjCurrent;


                            }
                            PPGmain.Refresh();
                            SelectBox.MoveHandles();
                        }
                        else if (e.Shift)
                        {
                            // Shift+Delete deletes the current label with the same child cascade
                            // as the Remove menu item.
                            if (e.Shift && e.KeyCode == Keys.Delete)
                            {

                                if (dd.ObjCurrent.QryID > 0)
                                {

                                    List<PrnLabel> LB = new List<PrnLabel>();
                                    foreach (Control ct in PicMain.Controls)
                                    {
                                        if (ct.GetType() == typeof(PrnLabel))
                                        {
                                            PrnLabel lb = (PrnLabel)ct;
                                            if (lb.ParentID == dd.ObjCurrent.ID)
                                            {

                                                objprint.DeleteDetailsData(lb.ID.ToString());
                                                LB.Add(lb);
                                            }
                                        }
                                    }

                                    foreach (PrnLabel lb in LB)
                                    {
                                        PicMain.Controls.Remove(lb);
                                    }
                                }
                                objprint.DeleteDetailsData(dd.ObjCurrent.ID.ToString());
                                PicMain.Controls.Remove(dd.ObjCurrent);
                                SelectBox.HideHandles();
                                this.PicMain.Refresh();
                            }
                        }
                    }
                    else if (e.Control && e.KeyCode == Keys.A)
                    {
                        dd.ObjCurrent = null;
                        int ctl = _Labels.Length;
                        for (int z = 0; z < ctl; z++)
                        {
                            if (_Labels[z] != null)
                            {

                                if (_Labels[z].FieldType == "Label")
                                {
                                    _Labels[z].BackColor = Color.LightBlue;
                                }
                                else if (_Labels[z].FieldType == "Summary")
                                {
                                    _Labels[z].BackColor = Color.LightYellow;
                                }
                                else
                                {
                                    if (_Labels[z].ParentID > 0)
                                    {
                                        _Labels[z].BackColor = Color.LightSkyBlue;
                                    }
                                    else
                                    {
                                        _Labels[z].BackColor = Color.White;
                                    }
                                }
                                _Labels[z] = null;
                            }
                        }
                        Array.Resize(ref _Labels, 0);

                        foreach (Control c in PicMain.Controls)
                        {
                            if (c is PrnLabel)
                            {
                                PrnLabel lb = (PrnLabel)c;
                                if (lb != null)
                                {

                                    // Only labels whose Section equals CurrentSeaction are added,
                                    // so Ctrl+A never spans sections.
                                    if (lb.Section == CurrentSeaction)
                                    {
                                        Array.Resize(ref _Labels, _Labels.Length + 1);
                                        _Labels[_Labels.Length - 1] = lb;
                                        if (lb.FieldType != "Box")
                                        {
                                            lb.BackColor = Color.Green;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (j > 0)
                    {
                        Boolean blnret = true;

                        this.ActiveControl = null;
                        Keys key2 = Keys.Left;
                        for (int i = 0; i < j; i++)
                        {
                            // key2 keeps the pressed key so the undo loop can pick the reverse
                            // direction.
                            key2 = e.KeyCode;
                            if (_Labels[i] != null)
                            {
                                if (e.Control && e.KeyCode == Keys.Left)
                                {
                                    blnret = SectionValidate(_Labels[i], -1, 0);

                                }
                                else if (e.Control && e.KeyCode == Keys.Right)
                                {
                                    blnret = SectionValidate(_Labels[i], 1, 0);
                                }
                                else if (e.Control && e.KeyCode == Keys.Up)
                                {
                                    blnret = SectionValidate(_Labels[i], 0, -1);
                                }
                                else if (e.Control && e.KeyCode == Keys.Down)
                                {
                                    blnret = SectionValidate(_Labels[i], 0, 1);
                                }


                                if (!blnret)
                                {
                                    MessageBox.Show("Unable to move.. Section validate faild..");
                                    for (int x = 0; x < i; x++)
                                    {
                                        if (e.Control && key2 == Keys.Right)
                                        {
                                            blnret = SectionValidate(_Labels[x], -1, 0);
                                        }
                                        else if (e.Control && key2 == Keys.Left)
                                        {
                                            blnret = SectionValidate(_Labels[x], 1, 0);
                                        }
                                        else if (e.Control && key2 == Keys.Down)
                                        {
                                            blnret = SectionValidate(_Labels[x], 0, -1);
                                        }
                                        else if (e.Control && key2 == Keys.Up)
                                        {
                                            blnret = SectionValidate(_Labels[x], 0, 1);
                                        }
                                    }
                                    return;
                                }
                            }
                            // The handles are hidden on each pass and redrawn once after the loop.
                            SelectBox.HideHandles();
                        }
                        PPGmain.Refresh();
                        SelectBox.MoveHandles();
                    }
                }
            }

        }

        /// <summary>
        /// Persists positions after a key is released. A single current label is saved only when
        /// neither Alt nor Ctrl is still held; otherwise each multi-selected label is saved under
        /// the same rule. Releasing the Ctrl key itself reports no Control modifier, so nudges made
        /// with Ctrl held are saved when Ctrl is let go.
        /// </summary>
        private void FrmNewPrintProfile_KeyUp(object sender, KeyEventArgs e)
        {
            int j = _Labels.Length;
            if (dd.ObjCurrent != null && !e.Alt && !e.Control)
            {
                objprt.Savedetails(dd.ObjCurrent, IntProfileID, dd.printmode);
                return;
            }
            if (j > 0)
            {
                if (!e.Alt)
                {
                    if (!e.Control)
                    {
                        for (int i = 0; i < j; i++)
                        {
                            if (_Labels[i] != null)
                            {
                                objprt.Savedetails(_Labels[i], IntProfileID, dd.printmode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The row count can be edited only in paper mode 1; any other mode makes it read-only and
        /// resets it to 0.
        /// </summary>
        private void cmbPaperMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                txtnoofrows.ReadOnly = true;
                if (cmbPaperMode.SelectedIndex == 1)
                {
                    txtnoofrows.ReadOnly = false;
                }
                else
                {
                    txtnoofrows.Text = "0";
                }
            }
            catch { }
        }
        /// <summary>
        /// Writes "0" into an empty TextBox and returns the same box, so callers can read .Text
        /// straight after the call. The argument must be a TextBox.
        /// </summary>
        TextBox textboxchk(object sender)
        {
            TextBox txt = sender as TextBox;
            if (String.IsNullOrEmpty(txt.Text))
            {
                txt.Text = 0.ToString();
            }
            return txt;
        }

        /// <summary>
        /// Tests the remainder against zero, so negative odd numbers also count: -3 % 2 is -1,
        /// which gives true.
        /// </summary>
        public static bool IsOdd(int value)
        {
            return value % 2 != 0;
        }

        /// <summary>
        /// Tries to open the file for reading with no sharing. Any IOException counts as locked,
        /// which includes a missing file, since FileNotFoundException derives from IOException.
        /// Other exceptions, such as denied access, propagate to the caller.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                // The probe stream is closed in finally, so the check itself leaves no handle
                // open.
                if (stream != null)
                    stream.Close();
            }
            //file is not locked
            return false;
        }
    }
}
