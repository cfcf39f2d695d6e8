using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;
using GarreDor.Common;

namespace PrjPrinter
{
    /// <summary>
    /// The print dialog other parts open through BillPrinter: choose the profile, printer, copies and
    /// pages of a document (one seqno, a list of seqnos, or a date range) or of report rows, then
    /// print, preview or save a PDF. With AutoPrint the dialog is not shown: BillPrinter sets the
    /// profile and screen after creating the form and then asks ISPrinted, so the document is printed
    /// then, once, with the profile set (else the default one). Printing goes through the designer's
    /// engine (FrmNewPrintProfile.DisplayInvoice / DisplayReport / Savepdf).
    /// </summary>
    public class FrmPrint : Form
    {
        public int SelectedProfileID { get; set; }
        public int NoOfCopy { get; set; }
        public int IntscreenID { get; set; }
        private bool blnPrinted;
        private bool blnAutoPrintPending;

        public bool ISPrinted
        {
            get
            {
                if (blnAutoPrintPending)
                {
                    blnAutoPrintPending = false;
                    PrintDocument(true);
                }
                return blnPrinted;
            }
            set { blnPrinted = value; }
        }

        private readonly string StrPrintFor;
        private readonly int IntSeqno, IntReportID;
        private readonly string[] AryBulkSeqno, AryCompanyID, AryTranyear;
        private readonly string StrFromDate = "", StrToDate = "", StrTranyear = "";
        private readonly DataTable DtHeader, DtDetail;
        private readonly Cls_Print objprint = Cls_Print.Instance();

        private readonly ComboBox CmbProfile = new ComboBox();
        private readonly ComboBox CmbPrinter = new ComboBox();
        private readonly TextBox TxtCopies = new TextBox();
        private readonly TextBox TxtFromPage = new TextBox();
        private readonly TextBox TxtToPage = new TextBox();
        private readonly Button BtnPrint = new Button();
        private readonly Button BtnPreview = new Button();
        private readonly Button BtnPdf = new Button();
        private readonly Button BtnCancel = new Button();

        /// <summary>Document print: one seqno, or the bulk lists (seqno, company, year by position), or a date range.</summary>
        public FrmPrint(string PrintFor, int Seqno, string[] BulkSeqno, string[] CompanyID, string[] Tranyear, string FromDate, string ToDate, bool AutoPrint, string StrTranyear, int ProfileID)
        {
            StrPrintFor = PrintFor;
            IntSeqno = Seqno;
            AryBulkSeqno = BulkSeqno;
            AryCompanyID = CompanyID;
            AryTranyear = Tranyear;
            StrFromDate = FromDate ?? "";
            StrToDate = ToDate ?? "";
            this.StrTranyear = string.IsNullOrEmpty(StrTranyear) ? GlobalVariables.TranYear : StrTranyear;
            SelectedProfileID = ProfileID;
            Build();
            blnAutoPrintPending = AutoPrint;
        }

        /// <summary>Report print: the report's header row and detail rows are printed with a profile of the kind.</summary>
        public FrmPrint(string PrintFor, int ReportID, DataTable DtHeader, DataTable DtDetail, bool AutoPrint)
        {
            StrPrintFor = PrintFor;
            IntReportID = ReportID;
            this.DtHeader = DtHeader;
            this.DtDetail = DtDetail;
            StrTranyear = GlobalVariables.TranYear;
            Build();
            blnAutoPrintPending = AutoPrint;
        }

        private void Build()
        {
            PdfFontResolver.Register();
            Text = "Print : " + StrPrintFor;
            ClientSize = new Size(420, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            string[] captions = { "Profile", "Printer", "Copies", "From Page", "To Page" };
            for (int i = 0; i < captions.Length; i++)
            {
                Controls.Add(new Label { Text = captions[i], AutoSize = true, Location = new Point(10, 14 + i * 27) });
            }
            CmbProfile.SetBounds(100, 10, 310, 21);
            CmbPrinter.SetBounds(100, 37, 310, 21);
            TxtCopies.SetBounds(100, 64, 60, 21);
            TxtFromPage.SetBounds(100, 91, 60, 21);
            TxtToPage.SetBounds(100, 118, 60, 21);
            CmbProfile.DropDownStyle = CmbPrinter.DropDownStyle = ComboBoxStyle.DropDownList;
            BtnPrint.Text = "Print";
            BtnPreview.Text = "Preview";
            BtnPdf.Text = "PDF";
            BtnCancel.Text = "Cancel";
            Button[] buttons = { BtnPrint, BtnPreview, BtnPdf, BtnCancel };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].SetBounds(10 + i * 102, 160, 96, 27);
            }
            Controls.AddRange(new Control[] { CmbProfile, CmbPrinter, TxtCopies, TxtFromPage, TxtToPage, BtnPrint, BtnPreview, BtnPdf, BtnCancel });
            BtnPrint.Click += (s, e) => { PrintDocument(true); if (blnPrinted) Close(); };
            BtnPreview.Click += (s, e) => PrintDocument(false);
            BtnPdf.Click += (s, e) => SavePdf(IntSeqno, GlobalVariables.companyCode, StrTranyear, SelectedProfile(), "", true);
            BtnCancel.Click += (s, e) => Close();
            CmbProfile.SelectedIndexChanged += (s, e) => ShowProfile();
            BtnPdf.Enabled = IntReportID == 0;

            CmbPrinter.DataSource = objprint.GetPrinterName(true);
            CmbPrinter.DisplayMember = "PrinterName";
            CmbPrinter.ValueMember = "PrinterName";
            DataTable dtProfile = objprint.GetProfileName(StrPrintFor, true);
            CmbProfile.DataSource = dtProfile;
            CmbProfile.DisplayMember = "PPH_ProfileName";
            CmbProfile.ValueMember = "PPH_ProfileID";
            if (SelectedProfileID > 0)
            {
                CmbProfile.SelectedValue = SelectedProfileID;
            }
            ShowProfile();
        }

        /// <summary>Shows the chosen profile's copies and this machine's printer for it.</summary>
        private void ShowProfile()
        {
            int profile = SelectedProfile();
            if (profile == 0)
            {
                return;
            }
            DataTable dtHeader = objprint.GetPrnHeader(profile);
            if (dtHeader.Rows.Count > 0)
            {
                TxtCopies.Text = dtHeader.Rows[0]["PPH_NoOfCopy"].ToString();
                CmbPrinter.SelectedValue = dtHeader.Rows[0]["PPS_PrinterName"].ToString();
            }
        }

        /// <summary>The profile set by the caller, else the one chosen, else the first (the default sorts first).</summary>
        private int SelectedProfile()
        {
            if (IsHandleCreated || Visible)
            {
                if (CmbProfile.SelectedValue != null)
                {
                    return CommonUtil.ConvertToInt(CmbProfile.SelectedValue.ToString());
                }
            }
            if (SelectedProfileID > 0)
            {
                return SelectedProfileID;
            }
            DataTable dtProfile = objprint.GetProfileName(StrPrintFor, true);
            return dtProfile.Rows.Count > 0 ? CommonUtil.ConvertToInt(dtProfile.Rows[0]["PPH_ProfileID"].ToString()) : 0;
        }

        private void PrintDocument(bool BlnPrint)
        {
            int profile = SelectedProfile();
            if (profile == 0)
            {
                AppMessages.DisplayAlertMessage("Please Select the Profile");
                return;
            }
            string printer = CmbPrinter.SelectedValue == null ? "" : CmbPrinter.SelectedValue.ToString();
            int copies = CommonUtil.ConvertToInt(TxtCopies.Text);
            NoOfCopy = copies;
            int frompage = CommonUtil.ConvertToInt(TxtFromPage.Text);
            int topage = CommonUtil.ConvertToInt(TxtToPage.Text);
            using (FrmNewPrintProfile engine = new FrmNewPrintProfile())
            {
                string result;
                if (IntReportID != 0)
                {
                    result = engine.DisplayReport(profile, IntReportID, StrPrintFor, GlobalVariables.companyCode, StrTranyear, copies, DtHeader, DtDetail, BlnPrint, printer, frompage, topage);
                }
                else if (AryBulkSeqno != null)
                {
                    result = "";
                    for (int i = 0; i < AryBulkSeqno.Length; i++)
                    {
                        string tranyear = AryTranyear != null && AryTranyear.Length > i ? AryTranyear[i] : StrTranyear;
                        result = engine.DisplayInvoice(profile, CommonUtil.ConvertToInt(AryBulkSeqno[i]), StrPrintFor, CommonUtil.ConvertToInt(AryCompanyID[i]), tranyear, copies, StrFromDate, StrToDate, BlnPrint, printer, 0, frompage, topage);
                        if (result != "")
                        {
                            break;
                        }
                    }
                }
                else
                {
                    result = engine.DisplayInvoice(profile, IntSeqno, StrPrintFor, GlobalVariables.companyCode, StrTranyear, copies, StrFromDate, StrToDate, BlnPrint, printer, 0, frompage, topage);
                }
                if (BlnPrint && result == "")
                {
                    blnPrinted = true;
                }
            }
        }

        /// <summary>Writes the document as PDF with the given profile; returns the file's path ("" when nothing was written).</summary>
        public string SavePdf(int SeqNo, int companyid, string tranyear, int ProfileID, string StrFilePath = "", bool BlnView = false)
        {
            using (FrmNewPrintProfile engine = new FrmNewPrintProfile())
            {
                return engine.Savepdf(ProfileID, SeqNo, StrPrintFor, companyid, string.IsNullOrEmpty(tranyear) ? StrTranyear : tranyear, BlnView, StrFromDate, StrToDate, StrFilePath);
            }
        }

        /// <summary>
        /// Mails the document as PDF: to MailTo of the kind's mail procedure (or StrMailTo when
        /// given), with its MailSubject and MailBody, over the SMTP server of the company options
        /// (SMTPServer, SMTPPort, SMTPMailId, SMTPPassword), and marks it as mailed. Without
        /// BlnAutoMail, errors are shown; BlnView also opens the PDF.
        /// </summary>
        public bool Sendmailbillcopy(int SeqNo, int companyid, string tranyear, bool BlnAutoMail, bool BlnView, string StrMailTo, int ProfileID)
        {
            try
            {
                string file = SavePdf(SeqNo, companyid, tranyear, ProfileID, "", BlnView);
                if (string.IsNullOrEmpty(file) || !File.Exists(file))
                {
                    return false;
                }
                DataTable dtMail = objprint.GetSalesValue(4, SeqNo, StrPrintFor, companyid, tranyear, "", "");
                string to = StrMailTo;
                string subject = Path.GetFileNameWithoutExtension(file);
                string body = "";
                if (dtMail != null && dtMail.Rows.Count > 0)
                {
                    if (string.IsNullOrEmpty(to) && dtMail.Columns.Contains("MailTo")) to = dtMail.Rows[0]["MailTo"].ToString();
                    if (dtMail.Columns.Contains("MailSubject")) subject = dtMail.Rows[0]["MailSubject"].ToString();
                    if (dtMail.Columns.Contains("MailBody")) body = dtMail.Rows[0]["MailBody"].ToString();
                }
                if (string.IsNullOrEmpty(to))
                {
                    if (!BlnAutoMail) AppMessages.DisplayAlertMessage("No mail id for this document");
                    return false;
                }
                string from = GlobalVariables.GetConfiguration("SMTPMailId");
                using (MailMessage mail = new MailMessage())
                {
                    foreach (string address in to.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        mail.To.Add(address.Trim());
                    }
                    mail.From = new MailAddress(from);
                    mail.Subject = subject;
                    mail.Body = body;
                    mail.IsBodyHtml = true;
                    mail.Attachments.Add(new Attachment(file));
                    SmtpClient smtp = new SmtpClient(GlobalVariables.GetConfiguration("SMTPServer"), CommonUtil.ConvertToInt(GlobalVariables.GetConfiguration("SMTPPort")));
                    smtp.Credentials = new NetworkCredential(from, GlobalVariables.GetConfiguration("SMTPPassword"));
                    smtp.Send(mail);
                }
                objprint.SentUpdate(SeqNo.ToString(), StrPrintFor);
                return true;
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
                if (!BlnAutoMail)
                {
                    AppMessages.DisplayAlertMessage(ex.Message);
                }
                return false;
            }
        }
    }
}
