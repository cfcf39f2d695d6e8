/*
 * Prints bills and reports through a FrmPrint form, shown as a modal dialog or built without
 * showing it when auto-printing, and reads back whether printing happened. Callers get an object
 * from Instance(), set properties such as SelectedProfileID and IntscreenID, then call Print.
 * Print passes those values into the form and copies NoOfCopy and ISPrinted back. The PDF, PO mail
 * and sales auto-print paths set the global company code and transaction year, and the PDF and
 * mail paths also look up the default pre-print profile for the document type. Sales auto-print
 * can join packslip rows into comma-separated lists and print them as one bulk job.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GarreDor.Common;
using System.Data;


namespace PrjPrinter
{
    public class BillPrinter
    {
        private static BillPrinter instance;
        string _StrPrintFor; //Billprinter Docprintfor
        int _intSeqno;
        int _SelectedProfileID;// SelectedProfileID
        int _noofcopy;
        int _intscreenID;//added for calling another  (default screenID)example :In po screen ,if hsn summary is error ,when u will call po rpint
                         //in prjprint entries will check for hsn summary print.if hsn summary is error it wont print.
        bool _ISPrinted;

        public string strPrintFor
        {
            get { return _StrPrintFor; }
            set { _StrPrintFor = value; }
        }
        public int intSeqno
        {
            get { return _intSeqno; }
            set { _intSeqno = value; }
        }

        public int SelectedProfileID
        {
            get { return _SelectedProfileID; }
            set { _SelectedProfileID = value; }
        }

        public int NoOfCopy
        {
            get { return _noofcopy; }
            set { _noofcopy = value; }
        }


        public int IntscreenID
        {
            get { return _intscreenID; }
            set { _intscreenID = value; }
        }

        public bool ISPrinted
        {
            get { return _ISPrinted; }
            set { _ISPrinted = value; }
        }
        
        

        /// <summary>
        /// Builds a new object on every call and overwrites the static field, so properties set on
        /// an earlier object do not carry over.
        /// </summary>
        public static BillPrinter Instance()
        {
            instance = new BillPrinter();
            return instance;
        }
        

        /// <summary>
        /// Forwards to the full overload with empty bulk, company, year and date strings, so only
        /// SeqNo is printed; Tranyear goes to that overload's last parameter.
        /// </summary>
        public void Print(string PrintFor,int SeqNo, bool AutoPrint = false,string Tranyear="")
        {
            Print(PrintFor, SeqNo, "", "", "", "", "", AutoPrint,Tranyear);
        }

        /// <summary>
        /// With AutoPrint the form is only constructed, never shown, but ISPrinted is still read
        /// from it.
        /// </summary>
        public void ReportPrint(string PrintFor, int ReportID, DataTable DtHeder ,DataTable DtDetail,bool AutoPrint = false)
        {
            FrmPrint frm = new FrmPrint(PrintFor, ReportID,DtHeder , DtDetail, AutoPrint);
            if (!AutoPrint)
            {
                frm.ShowDialog();
            }
            ISPrinted = frm.ISPrinted;
        }
        public string  WebPDFGenerator(string PrintFor, int SeqNo,int companyid,string tranyear="",string StrFilePath="" )
        {
            try
            {
                //to generate web pdf for email

                GlobalVariables.ReadINI();
                GlobalVariables.companyCode = companyid;
                GlobalVariables.TranYear = tranyear;
                // Quotes in PrintFor are doubled before being put into the SQL. The "0" fallback
                // passed to GetValue turns into profile 0, which means no default profile is set.
                int ProfileToPrint = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue($"Select * from PrePrint_Header where PPH_ProfileFor='{PrintFor?.Replace("'", "''")}'  and PPH_Default=1", "0", false).ToString());
                if (ProfileToPrint  == 0)
                {
                    throw new Exception("Please Select Default Profile In PO Screen");
                }
                // The form gets the intSeqno property here, while the SeqNo argument goes to
                // SavePdf below.
                FrmPrint frmpdf = new FrmPrint(PrintFor, intSeqno, null,null,null,"","",false,GlobalVariables.TranYear, ProfileToPrint );
                frmpdf.SelectedProfileID = ProfileToPrint;
                
                string PDFFileName =
                    frmpdf.SavePdf(SeqNo, companyid, tranyear, ProfileToPrint, StrFilePath );


                return PDFFileName;
            }
            catch {
                // A bare throw rethrows the exception and keeps its stack trace.
                throw;
            }
        }
        
        public bool POAutoMail(string PrintFor, int SeqNo, int companyid, string tranyear = "")
        {
            // Once a profile is found, the method returns this true value whatever
            // Sendmailbillcopy does.
            bool ISPrinted = true;
            int ProfileToPrint = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue($"Select * from PrePrint_Header where PPH_ProfileFor='{PrintFor?.Replace("'", "''")}'  and PPH_Default=1", "0", false).ToString());
            if (ProfileToPrint == 0)
            {
                // With no default profile, the user sees an alert and no mail is sent.
                AppMessages.DisplayAlertMessage("Please Select Profile In PO Screen");
                return false;
            }
            

            FrmPrint frmpdf = new FrmPrint(PrintFor, intSeqno, null, null, null, "", "", false, GlobalVariables.TranYear, ProfileToPrint)
            {
                SelectedProfileID = ProfileToPrint
            };
            frmpdf.Sendmailbillcopy(SeqNo, companyid, tranyear, true, false, "", ProfileToPrint);
            return ISPrinted;
        }
        
        
        public void Print(string PrintFor, int SeqNo, string bulkseqno = "", string companyid = "", string tranyear= "", string FromDate = "", string ToDate = "", bool AutoPrint = false,string Tranyear="")
        {
            string[] AryBulkSeqno = null, AryCodeCompanyID = null,Aryarytranyear=null;

            if (bulkseqno == "")
            {
                intSeqno = SeqNo;
            }
            else
            {
                // Bulk mode clears the single sequence number and splits the lists by position,
                // e.g. "12,15" with companies "1,2" means document 12 in company 1 and 15 in
                // company 2.
                intSeqno = 0;
                AryBulkSeqno = bulkseqno.Split(',');
                AryCodeCompanyID = companyid.Split(',');
                Aryarytranyear = tranyear.Split(',');
                // If the counts differ, the method returns before creating any form, so ISPrinted
                // keeps its previous value. The year list's length is not checked.
                if (AryBulkSeqno.Length != AryCodeCompanyID.Length)
                {
                    return;
                }
             
            }
            strPrintFor = PrintFor;
            
            // Tranyear is the single-document year and falls back to the global year, while
            // tranyear is the bulk year list.
            if (string.IsNullOrEmpty(Tranyear))
            {
                Tranyear = GlobalVariables.TranYear;
            }
            FrmPrint frm = new FrmPrint(PrintFor, intSeqno, AryBulkSeqno, AryCodeCompanyID, Aryarytranyear, FromDate, ToDate, AutoPrint,Tranyear,SelectedProfileID);
            // The form's values are reset first. Only a positive profile ID is then copied in, so
            // 0 or less leaves the form's profile at 0.
            frm.SelectedProfileID= 0;
            frm.NoOfCopy = 0;
            frm.IntscreenID = 0;
            frm.ISPrinted = false;
            if (SelectedProfileID > 0)
            {
                frm.SelectedProfileID = SelectedProfileID;
            }

            frm.IntscreenID = IntscreenID;
            if (!AutoPrint)
            {
                frm.ShowDialog();
                // NoOfCopy is only refreshed when the dialog was shown.
                NoOfCopy = frm.NoOfCopy;
            }
           
            ISPrinted = frm.ISPrinted;
        }


        public bool SalesBillAutoPrint(int SeqNo, int CompanyCode, string Tranyear,  bool IsPackslip = false, string StrprofileFor="S")
        {
            bool isPrinted = false;

            try
            {
                GlobalVariables.ReadINI();
                GlobalVariables.companyCode = CompanyCode;
                GlobalVariables.TranYear = Tranyear;
                // For packslips, the packslips linked to the bill are printed in place of the bill
                // itself.
                if (IsPackslip)
                {
                    string bulkseqno = "";
                    string companyid = "";
                    string tranyear = "";
                    Cls_Print objPrint = Cls_Print.Instance();
                    DataTable DTPackslips = objPrint.GetPackslipDetail(SeqNo, CompanyCode.ToString(), Tranyear);
                    foreach (DataRow Dr in DTPackslips.Rows)
                    {
                        // Each row adds a trailing comma, e.g. rows 5 and 7 give "5,7,". TrimEnd
                        // removes the last comma before Print.
                        bulkseqno = bulkseqno + Dr["sh_Seqno"].ToString() + ",";
                        companyid = companyid + Dr["sh_CompanyID"].ToString() + ",";
                        tranyear = tranyear+ Dr["sh_tranyear"].ToString() + ",";
                    }
                    if (!string.IsNullOrEmpty(bulkseqno))
                    {
                        // SeqNo 0 with non-empty lists puts Print into bulk mode with AutoPrint
                        // on.
                        Print(StrprofileFor, 0, bulkseqno.TrimEnd(','), companyid.TrimEnd(','),tranyear.TrimEnd(',') , "", "", true);
                        isPrinted = ISPrinted;
                    }
                    else
                    {
                        // When there are no packslip rows, nothing is printed and the method
                        // reports false.
                        isPrinted = false;
                    }
                }
                else
                {
                    GlobalVariables.companyCode = CompanyCode;
                    GlobalVariables.TranYear = Tranyear;
                    // Prints the single bill silently and returns the ISPrinted value that Print
                    // set.
                    Print(StrprofileFor, SeqNo, "", "", "", "", "", true, Tranyear);
                    isPrinted = ISPrinted;
                }


            }
            catch (Exception)
            {
                throw;
            }


            return isPrinted;
        }


    }
}
