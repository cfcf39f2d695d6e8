using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GarreDor.Common;

namespace PrjPrinter
{
    /// <summary>
    /// Picks the summary blocks (queries of PrePrint_Footer_Qry for the profile's kind) to add to the
    /// paper footer. The picked rows (PFQ_ID, ...) are left in dtControl when the dialog closes.
    /// </summary>
    public class FrmSummaryProfile : Form
    {
        public DataTable dtControl;
        private readonly CheckedListBox LstSummary = new CheckedListBox();
        private readonly Button BtnOk = new Button();
        private readonly DataTable dtSummary;

        public FrmSummaryProfile(string StrProfileID, string StrProfileFor, string StrProfileName)
        {
            Text = "Summary Section : " + StrProfileName;
            ClientSize = new Size(360, 320);
            StartPosition = FormStartPosition.CenterParent;
            LstSummary.SetBounds(10, 10, 340, 260);
            LstSummary.CheckOnClick = true;
            BtnOk.SetBounds(260, 280, 90, 27);
            BtnOk.Text = "OK";
            BtnOk.Click += new EventHandler(BtnOk_Click);
            Controls.Add(LstSummary);
            Controls.Add(BtnOk);
            dtSummary = new DatabaseUtil().ExecuteQuery("select * from PrePrint_Footer_Qry where PFQ_Sht='" + StrProfileFor.Replace("'", "''") + "'", false);
            LstSummary.DataSource = dtSummary;
            LstSummary.DisplayMember = dtSummary.Columns.Contains("PFQ_Desc") ? "PFQ_Desc" : "PFQ_ID";
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            dtControl = dtSummary.Clone();
            foreach (object item in LstSummary.CheckedItems)
            {
                dtControl.ImportRow(((DataRowView)item).Row);
            }
            Close();
        }
    }

    /// <summary>
    /// Picks the columns of a summary block's query to place inside the block. The picked columns
    /// are left in dtControl as pending design items (ControlName "Field", ControlString the column,
    /// ControlSection the section).
    /// </summary>
    public class FrmSummaryColumns : Form
    {
        public DataTable dtControl;
        private readonly CheckedListBox LstColumns = new CheckedListBox();
        private readonly Button BtnOk = new Button();
        private readonly int IntSection;

        public FrmSummaryColumns(string StrProfileID, string StrProfileFor, string StrProfileName, string StrQryID, string StrParentID, string StrSection)
        {
            Text = "Summary Columns : " + StrProfileName;
            ClientSize = new Size(360, 320);
            StartPosition = FormStartPosition.CenterParent;
            IntSection = CommonUtil.ConvertToInt(StrSection);
            LstColumns.SetBounds(10, 10, 340, 260);
            LstColumns.CheckOnClick = true;
            BtnOk.SetBounds(260, 280, 90, 27);
            BtnOk.Text = "OK";
            BtnOk.Click += new EventHandler(BtnOk_Click);
            Controls.Add(LstColumns);
            Controls.Add(BtnOk);
            DataTable dtColumns = Cls_Print.Instance().GetSummaryColumns(StrProfileFor, CommonUtil.ConvertToInt(StrQryID));
            if (dtColumns != null)
            {
                // Columns already placed in this block are not offered again.
                DataTable dtPlaced = Cls_Print.Instance().GetSummaryDetails(StrProfileID, StrParentID);
                foreach (DataRow dr in dtColumns.Rows)
                {
                    if (dtPlaced == null || dtPlaced.Select("PPD_FieldName='" + dr["ColumnName"].ToString().Replace("'", "''") + "'").Length == 0)
                    {
                        LstColumns.Items.Add(dr["ColumnName"].ToString());
                    }
                }
            }
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            dtControl = new DataTable();
            dtControl.Columns.Add("ControlName", typeof(string));
            dtControl.Columns.Add("ControlString", typeof(string));
            dtControl.Columns.Add("ControlSection", typeof(int));
            foreach (object item in LstColumns.CheckedItems)
            {
                dtControl.Rows.Add("Field", item.ToString(), IntSection);
            }
            Close();
        }
    }

    /// <summary>
    /// Barcode / QR setting of a box: the field whose value is drawn as the code and the code's size
    /// ("21x21" ... for QR), saved on the box's PrePrint_Details row.
    /// </summary>
    public class FrmQRCodeSetting : Form
    {
        private readonly ComboBox CmbField = new ComboBox();
        private readonly ComboBox CmbSize = new ComboBox();
        private readonly Button BtnSave = new Button();
        private readonly int IntProfileID, IntFieldIndex;

        public FrmQRCodeSetting(string StrProfileID, string StrProfileFor, string StrProfileName, string StrFieldIndex)
        {
            Text = "QR / Barcode Setting : " + StrProfileName;
            ClientSize = new Size(360, 130);
            StartPosition = FormStartPosition.CenterParent;
            IntProfileID = CommonUtil.ConvertToInt(StrProfileID);
            IntFieldIndex = CommonUtil.ConvertToInt(StrFieldIndex);
            Label LblField = new Label { Text = "Field", AutoSize = true, Location = new Point(10, 14) };
            Label LblSize = new Label { Text = "Size", AutoSize = true, Location = new Point(10, 44) };
            CmbField.SetBounds(90, 10, 260, 21);
            CmbField.DropDownStyle = ComboBoxStyle.DropDownList;
            CmbSize.SetBounds(90, 40, 260, 21);
            CmbSize.DropDownStyle = ComboBoxStyle.DropDownList;
            BtnSave.SetBounds(260, 90, 90, 27);
            BtnSave.Text = "Save";
            BtnSave.Click += new EventHandler(BtnSave_Click);
            Controls.AddRange(new Control[] { LblField, LblSize, CmbField, CmbSize, BtnSave });
            DataTable dtFields = Cls_Print.Instance().GetQRCodeFields(StrProfileFor, "");
            if (dtFields != null)
            {
                foreach (DataRow dr in dtFields.Rows)
                {
                    CmbField.Items.Add(dr["PPF_FieldName"].ToString());
                }
            }
            CmbSize.Items.AddRange(Calleria.PrintDesign.Barcode.QRSize().ToArray());
            string StrField = new DatabaseUtil().GetValue("Select PPD_FieldName from PrePrint_Details where PPD_ProfileID='" + IntProfileID + "' and PPD_FieldIndex=" + IntFieldIndex, "", false).ToString();
            string StrSize = new DatabaseUtil().GetValue("Select PPD_FieldAlaingMent from PrePrint_Details where PPD_ProfileID='" + IntProfileID + "' and PPD_FieldIndex=" + IntFieldIndex, "", false).ToString();
            CmbField.SelectedItem = StrField;
            CmbSize.SelectedItem = StrSize;
        }

        private void BtnSave_Click(object sender, EventArgs e)
        {
            if (CmbField.SelectedItem == null)
            {
                MessageBox.Show("Select the Field");
                return;
            }
            List<KeyValuePair> tpara = new List<KeyValuePair>();
            tpara.Add(new KeyValuePair("@Profileid", IntProfileID));
            tpara.Add(new KeyValuePair("@FieldIndex", IntFieldIndex));
            tpara.Add(new KeyValuePair("@FieldName", CmbField.SelectedItem.ToString()));
            tpara.Add(new KeyValuePair("@QRSize", CmbSize.SelectedItem == null ? "" : CmbSize.SelectedItem.ToString()));
            new DatabaseUtil().ExecuteDataSetProcedure("SavePrintQRSetting", tpara, false);
            Close();
        }
    }

    /// <summary>Shows an exported profile file (XML): its header and its design items.</summary>
    public class FrmPreView : Form
    {
        private readonly DataGridView GrdHeader = new DataGridView();
        private readonly DataGridView GrdDetails = new DataGridView();
        private readonly Button BtnOpen = new Button();

        public FrmPreView()
        {
            Text = "Profile XML Preview";
            ClientSize = new Size(900, 600);
            BtnOpen.SetBounds(10, 10, 100, 27);
            BtnOpen.Text = "Open...";
            BtnOpen.Click += new EventHandler(BtnOpen_Click);
            GrdHeader.SetBounds(10, 45, 880, 120);
            GrdDetails.SetBounds(10, 175, 880, 415);
            GrdHeader.ReadOnly = GrdDetails.ReadOnly = true;
            GrdDetails.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.AddRange(new Control[] { BtnOpen, GrdHeader, GrdDetails });
        }

        private void BtnOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Profile Files|*.xml";
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                DataSet ds = new DataSet();
                ds.ReadXml(dialog.FileName);
                GrdHeader.DataSource = ds.Tables.Contains("Prnt_Header") ? ds.Tables["Prnt_Header"] : null;
                GrdDetails.DataSource = ds.Tables.Contains("Prnt_Details") ? ds.Tables["Prnt_Details"] : null;
            }
        }
    }

    /// <summary>
    /// Adds the items of another profile of the same kind to this profile (a child profile laid over
    /// it), each as a new item of this profile.
    /// </summary>
    public class FrmChildProfile : Form
    {
        private readonly ComboBox CmbProfile = new ComboBox();
        private readonly Button BtnAdd = new Button();
        private readonly int IntProfileID;

        public FrmChildProfile(string StrProfileID, string StrProfileFor, string StrProfileName)
        {
            Text = "Add Child Profile : " + StrProfileName;
            ClientSize = new Size(360, 90);
            StartPosition = FormStartPosition.CenterParent;
            IntProfileID = CommonUtil.ConvertToInt(StrProfileID);
            CmbProfile.SetBounds(10, 10, 340, 21);
            CmbProfile.DropDownStyle = ComboBoxStyle.DropDownList;
            BtnAdd.SetBounds(260, 50, 90, 27);
            BtnAdd.Text = "Add";
            BtnAdd.Click += new EventHandler(BtnAdd_Click);
            Controls.Add(CmbProfile);
            Controls.Add(BtnAdd);
            DataTable dtProfiles = Cls_Print.Instance().GetProfileName(StrProfileFor, false);
            foreach (DataRow dr in dtProfiles.Select("PPH_ProfileID=" + IntProfileID))
            {
                dtProfiles.Rows.Remove(dr);
            }
            CmbProfile.DataSource = dtProfiles;
            CmbProfile.DisplayMember = "PPH_ProfileName";
            CmbProfile.ValueMember = "PPH_ProfileID";
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            if (CmbProfile.SelectedValue == null || IntProfileID == 0)
            {
                return;
            }
            List<KeyValuePair> tpara = new List<KeyValuePair>();
            tpara.Add(new KeyValuePair("@Profileid", IntProfileID));
            tpara.Add(new KeyValuePair("@ChildProfileid", CommonUtil.ConvertToInt(CmbProfile.SelectedValue.ToString())));
            new DatabaseUtil().ExecuteDataSetProcedure("AddChildPrintProfile", tpara, false);
            MessageBox.Show("Child profile added");
            Close();
        }
    }
}
