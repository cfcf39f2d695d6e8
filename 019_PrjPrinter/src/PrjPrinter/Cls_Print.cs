/*
 * Loads print-profile layouts and print data from the database. Measurements are stored in
 * millimetres and converted to pixels through one ratio, mmvalue. SetpageSize, GetProfileDetails
 * and GetProfileName store their results in this object's properties, and later calls such as
 * SentUpdate read ProfileFor back from them. Other methods run queries or stored procedures
 * through a new DatabaseUtil each time; any caller string placed inside a quoted SQL literal first
 * passes through SqlText. Methods that take a company code or transaction year fall back to
 * GlobalVariables when given 0 or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GarreDor.Common;
using System.Management;

namespace PrjPrinter
{
    class Cls_Print
    {
        /// <summary>
        /// Written only by Instance(), which overwrites it on every call.
        /// </summary>
        static Cls_Print instance;

        static Cls_Print()
        {
        }

      /// <summary>
      /// Each call builds a fresh Cls_Print and replaces the static field with it. Page sizes,
      /// ProfileFor or dtDetails set through one returned object are therefore not visible through
      /// the object a later call returns.
      /// </summary>
      public  static Cls_Print Instance()
        {
            instance = new Cls_Print();
            return instance;
        }

        /// <summary>
        /// Every new object starts with the same millimetre-per-pixel ratio. All conversion methods
        /// below divide or multiply by it.
        /// </summary>
        public Cls_Print()
        {
            mmvalue = 0.2646;
       }

        /// <summary>
        /// Millimetres per pixel. GetPixelValue divides by it, so setting it to zero makes every
        /// conversion in SetpageSize produce infinity.
        /// </summary>
        private double _mmvalue;
        public double mmvalue
        {
            get { return _mmvalue; }
            set { _mmvalue = value; }
        }

        /// <summary>
        /// The following int properties hold pixel values that SetpageSize converts from millimetre
        /// columns of PrePrint_Header. Until that call runs they stay 0.
        /// </summary>
        private int _Header;
        public int Header
        {
            get { return _Header; }
            set { this._Header = value; }
        }

        private int _footer;
        public int footer
        {
            get { return _footer; }
            set { _footer = value; }

        }

        private int _printtype;
        public int PrintType
        {
            get { return _printtype; }
            set { _printtype = value; }
        }

        private int _printwin;
        public int Printwin
        {
            get { return _printwin; }
            set { _printwin = value; }
        }

        private int _pageHeader;
        public int pageHeader
        {
            get { return _pageHeader; }
            set { _pageHeader = value; }
        }

        private int _pagefooter;
        public int pagefooter
        {
            get { return _pagefooter; }
            set { _pagefooter = value; }

        }

        private int _pagewidth;
        public int pagewidth
        {
            get { return _pagewidth; }
            set { _pagewidth = value; }

        }
        private int _pageheight;

        public int pageheight
        {
            get { return _pageheight; }
            set { _pageheight = value; }

        }

        private int _Ackheight;

        public int Ackheight
        {
            get { return _Ackheight; }
            set { _Ackheight = value; }
        }

        private int _Ackwidth;

        public int Ackwidth
        {
            get { return _Ackwidth; }
            set { _Ackwidth = value; }
        }

        private int _lineheight;

        public int lineheight
        {
            get { return _lineheight; }
            set { _lineheight = value; }
        }

        private string _ProfileFor;
        public string ProfileFor
        {
            get { return _ProfileFor; }
            set { _ProfileFor = value; }
        }

        private string _PrinterName;
        public string PrinterName
        {
            get { return _PrinterName; }
            set { _PrinterName = value; }
        }

        /// <summary>
        /// Filled by GetProfileDetails with the top-level layout rows of one profile; nothing in
        /// this class reads it afterwards.
        /// </summary>
        private DataTable _dtDetails;
        public DataTable dtDetails
        {
            get { return _dtDetails; }
            set { _dtDetails = value; }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL or DataView filter
        /// literal, for example O'Neil becomes O''Neil. A null stays null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Pixels to millimetres: 100 pixels times 0.2646 gives 26.46 mm.
        /// </summary>
        public double GetMMValue(double PixelValue)
        {
            return PixelValue * mmvalue;
        }
        /// <summary>
        /// Float overload of the same conversion. The double ratio is turned into a float by
        /// formatting it as a string and parsing it back.
        /// </summary>
        public float GetMMValue(float PixelValue)
        {
            return PixelValue * float.Parse(mmvalue.ToString());
        }
        /// <summary>
        /// Millimetres to pixels, the inverse of GetMMValue: 210 mm divided by 0.2646 gives about
        /// 793.65.
        /// </summary>
        public double GetPixelValue(double mmval)
        {
            return mmval / mmvalue;
        }

        /// <summary>
        /// Float overload of GetPixelValue, with the ratio converted to float the same way as in
        /// the float GetMMValue.
        /// </summary>
        public float GetFltPixelValue(float mmval)
        {
            return mmval / float.Parse(mmvalue.ToString());
        }

        /// <summary>
        /// Reads the profile's PrePrint_Header row and stores its sizes as pixels. Convert.ToInt32
        /// rounds to the nearest integer, ties going to even: a 210 mm paper width becomes 794
        /// pixels with the default ratio. If the query returns null the properties keep their
        /// earlier values. If it returns a table with no rows, Rows[0] throws.
        /// </summary>
        public void SetpageSize(string IntProfileId)
        {
            string Strsql = "Select * From PrePrint_Header where PPH_ProfileID='" + SqlText(IntProfileId) + "'";
            DataTable dtsize = new DatabaseUtil().ExecuteQuery(Strsql,false);
            if (dtsize != null)
            {
                DataRow dr = dtsize.Rows[0];
                // The column values are parsed with double.Parse under the current culture, so the
                // stored text must match that culture's number format.
                Header = Convert.ToInt32(GetPixelValue(double.Parse(dr["PPH_PaperHeader"].ToString())));
                footer = Convert.ToInt32( GetPixelValue(double.Parse(dr["PPH_PaperFooter"].ToString())));
                pageHeader = Convert.ToInt32(GetPixelValue(double.Parse(dr["PPH_PageHeader"].ToString())));
                pagefooter = Convert.ToInt32(GetPixelValue(double.Parse(dr["PPH_PageFooter"].ToString())));
                pagewidth = Convert.ToInt32(GetPixelValue(double.Parse(dr["PPH_PaperWidth"].ToString())));
                pageheight = Convert.ToInt32(GetPixelValue(double.Parse(dr["PPH_PaperHeight"].ToString())));
                Ackheight = Convert.ToInt32(GetPixelValue(double.Parse(dr["PPH_AckHeight"].ToString())));
                Ackwidth = Convert.ToInt32(GetPixelValue(double.Parse(dr["PPH_AckWidth"].ToString())));
                // Line height is a fixed 4.3 mm parsed with the invariant culture, not read from
                // the row. With the default ratio it becomes 16 pixels (4.3 / 0.2646 is about
                // 16.25).
                lineheight = Convert.ToInt32(GetPixelValue(double.Parse(("4.3").ToString(), System.Globalization.CultureInfo.InvariantCulture)));
                // Printer type and the window-print setting are stored as plain integers and are
                // not converted from millimetres.
                PrintType = Convert.ToInt32(dr["PPH_printerType"].ToString());
                Printwin = Convert.ToInt32(dr["PPH_WinPrint"].ToString());
                PrinterName = dr["PPH_PrinterName"].ToString();
            }
        }


        /// <summary>
        /// Loads only the top-level items (parent id 0) of the profile's layout into dtDetails,
        /// sorted by field name descending. GetSummaryDetails fetches the items nested under a
        /// given parent.
        /// </summary>
        public void GetProfileDetails(string IntProfileId)
        {
            string Strsql = "Select * from PrePrint_Details where Ppd_ParentId=0 and PPD_ProfileID='" + SqlText(IntProfileId) + "' Order by PPD_fieldname desc";
             dtDetails = new DatabaseUtil().ExecuteQuery(Strsql,false);
        }

        /// <summary>
        /// Runs getPackSlipBillNo for one pack slip, company and year and returns the first result
        /// table. Indexing Tables[0] assumes the procedure call returned a DataSet with at least
        /// one table.
        /// </summary>
        public DataTable GetPackslipDetail(int PackSlipNo, string CompanyCode, string Tranyear)
        {
            List<KeyValuePair> tpara = new List<KeyValuePair>();
            tpara.Add(new KeyValuePair("@PackSlipNo", PackSlipNo));
            tpara.Add(new KeyValuePair("@companyCode", CompanyCode));
            tpara.Add(new KeyValuePair("@Tranyear", Tranyear));
            DataSet dss = new DatabaseUtil().ExecuteDataSetProcedure("getPackSlipBillNo", tpara, false);
            return dss.Tables[0];
        }

        /// <summary>
        /// Returns the layout items whose parent id equals Parentid within one profile, in the same
        /// order as GetProfileDetails.
        /// </summary>
        public DataTable GetSummaryDetails(string IntProfileId, string Parentid)
        {
            string Strsql = "Select * from PrePrint_Details where Ppd_ParentId='" + SqlText(Parentid) + "' and PPD_ProfileID='" + SqlText(IntProfileId) + "' Order by PPD_fieldname desc";
            return new DatabaseUtil().ExecuteQuery(Strsql,false);
        }

        /// <summary>
        /// Lists every profile category as description plus short code; the short code is the value
        /// other methods take as ProfileFor.
        /// </summary>
        public DataTable GetProfileFor()
        {
            return new DatabaseUtil().ExecuteQuery("select PPF_desc,PPF_sht from PrePrint_ProfileFor",false);
        }

        /// <summary>
        /// Returns the default-value rows registered for one field name.
        /// </summary>
        public DataTable Getdefaultvalue(string Strdefault)
        {
            string strsql = "Select * from preprint_DefaultVal where PDV_fieldname='" + SqlText(Strdefault) + "'";
            return new DatabaseUtil().ExecuteQuery(strsql,false);
        }

        /// <summary>
        /// Lists profiles, optionally limited to one category and to active ones, and records the
        /// category in ProfileFor. A null PPH_Active counts as active. The default profile sorts
        /// first, then the rest by id.
        /// </summary>
        public DataTable GetProfileName(string strProfileFor = "",bool chkactive=false)
        {
            ProfileFor = strProfileFor;
            // The always-true 1=1 lets each optional filter below start with "and" whether or not
            // an earlier one was added.
            string strwhr = " Where  1=1 ";
            if (strProfileFor != "")
            {
                strwhr = strwhr + "  and  PPH_ProfileFor='" + SqlText(strProfileFor) + "'";
            }
            if (chkactive)
            {
                strwhr += " and isnull(PPH_Active,1)=1  ";
            }

            strwhr += " Order by PPH_Default desc,PPH_ProfileID";

            string strsql = "select PPH_ProfileID,PPH_ProfileName,PPH_Active From PrePrint_Header " + strwhr;
            return new DatabaseUtil().ExecuteQuery(strsql,false);
        }

        /// <summary>
        /// Builds a one-column table of installed printer names. With isempty true an empty first
        /// row is added ahead of the real printers, for example as a "no printer" choice in a list.
        /// </summary>
        public DataTable GetPrinterName(bool isempty=false)
        {
           
            DataTable dt = new DataTable();
            dt.Columns.Add("PrinterName", typeof(string));
            if (isempty)
            {
                dt.Rows.Add("");
            }

            foreach (string intal in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                dt.Rows.Add(intal);
            }
            return dt;
        }

        /// <summary>
        /// True only when the name exactly matches an installed printer, compared with ordinal,
        /// case-sensitive string equality.
        /// </summary>
        public bool validatePrinterName(string PrinterName)
        {
            bool bresult = false;

            foreach (string intal in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                if (intal == PrinterName)
                {
                    bresult = true;
                    break;
                }
            }
            return bresult;
        }

        /// <summary>
        /// Reads the draft-font printer type from the Options row named DraftFont, defaulting to
        /// "N", then returns the font commands stored for that printer type. Any exception is
        /// logged and null is returned, so callers must handle null.
        /// </summary>
        public DataTable getDraftFont()
        {
            try
            {
                string StrPrinter = new DatabaseUtil().GetValue("select IsStockAffect from Options where optname='DraftFont'", "N", false).ToString();
                return new DatabaseUtil().ExecuteQuery("Select UPPER([pdf_FontName]) [pdf_FontName], [pdf_OpenFontCmd], [pdf_OpenFontFunc], [pdf_CloseFontCmd], [pdf_CloseFontFunc], [pdf_PrinterType]  from prePrint_DraftFont where [pdf_PrinterType]='" + SqlText(StrPrinter.ToString()) + "'",false);
            }

            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog("UpdateDraftFont", ex.Message.ToString());
                return null;
            }
           
        }
        /// <summary>
        /// Left-joins the profile header to this machine's printer override from PrePrint_systemdt.
        /// The header columns come back even when UpdatePrinter has never run on this machine; the
        /// override columns are then null.
        /// </summary>
        public DataTable GetPrnHeader(int IntProfile)
        {
            return new DatabaseUtil().ExecuteQuery("Select * From PrePrint_Header As H left join PrePrint_systemdt As S On H.PPH_ProfileID=S.PPS_ProfileID and PPS_systemName='" + SqlText(System.Environment.MachineName) + "' where PPH_ProfileID='" + IntProfile + "'",false);
        }

        /// <summary>
        /// Returns the bill's printed flag as text, "0" when the flag is null. For a company code
        /// of 0 the current company from GlobalVariables is used; the same fallback applies to the
        /// lookups that follow.
        /// </summary>
        public string isprinted(string Seqno, int companycode = 0)
        {
            if (companycode == 0)
            { 
            companycode = GlobalVariables.companyCode;
            }

            return new DatabaseUtil().GetValue("select isnull(sh_isprinted,0) from sales_header where sh_seqno='" + SqlText(Seqno) + "' and sh_companyID='" + companycode.ToString() + "'", "0",false).ToString();
        }

        /// <summary>
        /// Adds the three tax amounts of the bill in SQL. A null in any one makes the sum null, and
        /// isnull then reports "0" for the whole total.
        /// </summary>
        public string IsTaxBillvalue(string Seqno,int companycode=0)
        {
            if (companycode == 0)
            {
                companycode = GlobalVariables.companyCode;
            }
            return new DatabaseUtil().GetValue("select isnull((sh_taxamount+sh_CGSTAmt+sh_cessamt),0) from sales_header where sh_seqno='" + SqlText(Seqno) + "' and sh_companyID='" + companycode.ToString() + "'", "0",false).ToString();
        }

        /// <summary>
        /// Returns the bill's serial prefix as text, with "0" as the fallback value passed to
        /// GetValue.
        /// </summary>
        public string GetBillSerial(string Seqno,int companycode=0)
        {
            if (companycode == 0)
            {
                companycode = GlobalVariables.companyCode;
            }
            return new DatabaseUtil().GetValue("select sh_billserial from sales_header where sh_seqno='" + SqlText(Seqno) + "' and sh_companyID='" + companycode.ToString() + "'", "0",false).ToString();
        }

        /// <summary>
        /// Reads how many bill copies the bill's customer wants from Customer_Detail. A null count
        /// becomes 0, and CommonUtil converts the text to an int.
        /// </summary>
        public int IsCustomerNoofCopy(string Seqno,int companycode=0)
        {
            if (companycode == 0)
            {
                companycode = GlobalVariables.companyCode;
            }
            return CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select Isnull(Cusd_NoofBill,0) From Sales_Header Inner Join Customer_Detail on Cusd_Code=sh_custcode  Where sh_seqno='" + SqlText(Seqno) + "' and sh_companyID='" + companycode.ToString() + "'", "0",false).ToString());
        }

        /// <summary>
        /// Marks one profile as the default of its category. The first statement sets its flag to 1
        /// and the second clears every other profile of the same category. If the id does not exist
        /// in that category, the second statement still clears them all, leaving no default.
        /// </summary>
        public void UpdateDefaultprofile(int IntProfile, string Strprofilefor)
        {
            new DatabaseUtil().ExecuteStatement("UPDATE preprint_header set PPH_Default=1 where PPH_ProfileFor='" + SqlText(Strprofilefor) + "' and PPH_ProfileID='" + IntProfile + "'");
            new DatabaseUtil().ExecuteStatement("UPDATE preprint_header set PPH_Default=0 where PPH_ProfileFor='" + SqlText(Strprofilefor) + "' and PPH_ProfileID!='" + IntProfile + "'");
                
        }


        /// <summary>
        /// Replaces this machine's printer choice for the profile: any existing row for the machine
        /// name and profile is deleted, then one new row is inserted. Running it twice therefore
        /// leaves a single row.
        /// </summary>
        public void UpdatePrinter(string Strprinter,int IntProfile)
        {
            new DatabaseUtil().ExecuteStatement("Delete PrePrint_systemdt  where PPS_systemName='" + SqlText(System.Environment.MachineName) + "' and PPS_ProfileID='" + IntProfile + "'");
            new DatabaseUtil().ExecuteStatement("insert into  PrePrint_systemdt (PPS_systemName,PPS_printerName,PPS_ProfileID)  values ('" + SqlText(System.Environment.MachineName) + "','" + SqlText(Strprinter) + "','" + IntProfile + "')");
            
        }

        /// <summary>
        /// "O" marks a purchase order as mailed directly in PurOrd_header. "S" marks a sale as
        /// mailed through UpdateSalesOtherHeader, passing the ProfileFor property, so
        /// GetProfileName should have been called first. Any other value does nothing.
        /// </summary>
        public  void  SentUpdate(string Seqno,string PrintFor)
        {
            if (PrintFor == "O")
            {
                new DatabaseUtil().ExecuteStatement("UPDATE PurOrd_header SET poh_mailsent=1 WHERE poh_seqno='" + SqlText(Seqno) + "' AND poh_CompanyID=" + GlobalVariables.companyCode + " AND poh_tranyear='" + GlobalVariables.TranYear + "'");
            }
            if (PrintFor == "S")
            {
                new DatabaseUtil().ExecuteStatement("Exec UpdateSalesOtherHeader @UseriD='" + GlobalVariables.UserId + "',@SystemName='" + SqlText(System.Environment.MachineName) + "',@Seqno='" + SqlText(Seqno) + "',@CompanyCode=" + GlobalVariables.companyCode + ",@tranyear='" + GlobalVariables.TranYear + "',@ProfileFor='" + SqlText(ProfileFor) + "',@ClmName='Sho_mailsent'");
            }
        }
        /// <summary>
        /// Reads the customer's auto-upload flag for the bill's customer. A missing row gives null,
        /// which becomes false. Otherwise bool.Parse needs the value's text to be True or False,
        /// which a bit column read back as a boolean gives.
        /// </summary>
        public  bool GetAutoMail(string Seqno,int companycode=0,string Tranyear="")
        {
            if (companycode == 0)
            {
                companycode = GlobalVariables.companyCode;
            }
            if (Tranyear=="")
            {
                Tranyear = GlobalVariables.TranYear;
            }
            object result= new DatabaseUtil().GetValue("select isnull(Cus_WebBillAutoUpload,0) from customer_master where Cus_Code in (select sh_custCode from sales_header where  sh_seqno='" + SqlText(Seqno) + "' and sh_companyID='" + companycode.ToString() + "'   and sh_tranyear='" + SqlText(Tranyear) + "'  )",null,false);
            if (result == null)
            {
                result = false;
            }
            return bool.Parse(result.ToString());
        }

        /// <summary>
        /// Like GetAutoMail but reads the WhatsApp flag from Customer_detail. The value is compared
        /// as an integer, so only 1 counts as true; 0, 2 or any other number gives false.
        /// </summary>
        public bool GetAutoWhatsapp(string Seqno, int companycode = 0, string Tranyear = "")
        {
            if (companycode == 0)
            {
                companycode = GlobalVariables.companyCode;
            }
            if (Tranyear == "")
            {
                Tranyear = GlobalVariables.TranYear;
            }

            object result = new DatabaseUtil().GetValue("select isnull(Cusd_AutoWhatsapp,0) from Customer_detail where Cusd_Code in (select sh_custCode from sales_header where  sh_seqno='" + SqlText(Seqno) + "' and sh_companyID='" + companycode.ToString() + "'   and sh_tranyear='" + SqlText(Tranyear) + "'  )", null,false);

            if (result == null)
            {
                result = false;
            }
            else
            {
                if (CommonUtil.ConvertToInt(result.ToString()) == 1)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            return bool.Parse(result.ToString());
        }

        /// <summary>
        /// Joins the bill serial and bill number into one string with slashes turned into hyphens.
        /// For example, serial INV/ with number 45 yields INV-45, which can then be used in a name.
        /// An empty result comes back when no bill matches.
        /// </summary>
        public string  GetBillno(string Seqno,int companycode,string Tranyear)
        {
            if (companycode == 0)
            {
                companycode = GlobalVariables.companyCode;
            }
            if (Tranyear == "")
            {
                Tranyear = GlobalVariables.TranYear;
            }
            return new DatabaseUtil().GetValue("select replace(Replace(sh_billserial+cast(sh_billno as varchar(10)),'','-'),'/','-') BillNo from sales_header where sh_seqno='" + SqlText(Seqno) + "' and sh_companyID='" + companycode.ToString() + "'   and sh_tranyear='" + SqlText(Tranyear) + "' ", "",false).ToString();
        }

        /// <summary>
        /// Looks up the description for a category short code. GetValue's default here is null, so
        /// a code with no row depends on GetValue returning something that can be turned into a
        /// string.
        /// </summary>
        public string GetProfileFor(string ProfileFor)
        {
            return new DatabaseUtil().GetValue("select PPF_desc from PrePrint_ProfileFor where PPF_sht='" + SqlText(ProfileFor) + "' ",null,false).ToString();
        }

        /// <summary>
        /// Returns the id of the category's profile flagged for auto-mail, or "0" when none is set.
        /// If several are flagged, which one GetValue returns depends on the database.
        /// </summary>
        public string GetAutomailProfile(string ProfileFor)
        {
            return new DatabaseUtil().GetValue("Select isnull(PPH_ProfileID,0) from PrePrint_Header where PPH_ProfileFor='" + SqlText(ProfileFor) + "' and PPH_Automail=1", "0",false).ToString();
        }

        /// <summary>
        /// File format for mailed documents of this category and company, defaulting to PDF when no
        /// MailSetting row exists.
        /// </summary>
        public string GetMailFileFormat(string ProfileFor, int companycode)
        {
            if (companycode == 0)
            {
                companycode = GlobalVariables.companyCode;
            }
            return new DatabaseUtil().GetValue("Select MAS_FileFormat from MailSetting where MAS_ProfileSht='" + SqlText(ProfileFor) + "' and MAS_companyid='" + companycode + "' ", "PDF",false).ToString();
        }

        /// <summary>
        /// Id of the sender mail account configured for the category and company, 0 when none.
        /// </summary>
        public int GetMailFromMail(string ProfileFor, int companycode)
        {
            if (companycode == 0)
            {
                companycode = GlobalVariables.companyCode;
            }
            return CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select MAS_FromMailId from MailSetting where MAS_ProfileSht='" + SqlText(ProfileFor) + "' and MAS_companyid='" + companycode + "' ", "0",false).ToString());
        }

        /// <summary>
        /// Reads a configuration value for role 1 and the current company, returning DefaultValue
        /// when no row matches.
        /// </summary>
        public string GetTitle(string TitleFor, string DefaultValue)
        {
            return new DatabaseUtil().GetValue("Select  Conf_value  from configuration where conf_name='" + SqlText(TitleFor) + "' and conf_role_id=1  and  conf_company_id='" + GlobalVariables.companyCode + "' ", DefaultValue,false).ToString();
        }
        public DataTable GetPrnDetails(int IntProfile, int Getsection,int IsChild=0)
        {
            List<KeyValuePair> tpara = new List<KeyValuePair>();
            tpara.Add(new KeyValuePair("@Profileid", IntProfile));
            tpara.Add(new KeyValuePair("@gettype", Getsection));
            tpara.Add(new KeyValuePair("@fldonly", 1));
            tpara.Add(new KeyValuePair("@ChildField", IsChild));
            DataSet dss = new DatabaseUtil().ExecuteDataSetProcedure("GetPrintDetails", tpara, false);
            return dss.Tables[0];
        }


        /// <summary>
        /// Returns the first table of GetPrintline for the profile.
        /// </summary>
        public DataTable GetPrnLine(int IntProfile)
        {
            List<KeyValuePair> tpara = new List<KeyValuePair>();
            tpara.Add(new KeyValuePair("@Profileid", IntProfile));
            DataSet dss = new DatabaseUtil().ExecuteDataSetProcedure("GetPrintline", tpara, false);
            return dss.Tables[0];
        }

        /// <summary>
        /// Unlike GetPrnHeader, this returns every table produced by GetPrintHeader, not a single
        /// query result.
        /// </summary>
        public  DataSet GetDSPrnHeader(int IntProfile)
        {
            List<KeyValuePair> tpara = new List<KeyValuePair>();
            tpara.Add(new KeyValuePair("@Profileid", IntProfile));
            return new DatabaseUtil().ExecuteDataSetProcedure("GetPrintHeader",tpara,false);
        }

        public  DataSet GetDSPrnDetails(int IntProfile, int Getsection)
        {
            List<KeyValuePair> tpara = new List<KeyValuePair>();
            tpara.Add(new KeyValuePair("@Profileid", IntProfile));
            tpara.Add(new KeyValuePair("@gettype", Getsection));
            tpara.Add(new KeyValuePair("@fldonly", 0));
            tpara.Add(new KeyValuePair("@ChildField", 0));
            return new DatabaseUtil().ExecuteDataSetProcedure("GetPrintDetails", tpara, false);
        }

        /// <summary>
        /// Returns the option list stored under the name PrntRawKind.
        /// </summary>
        public DataTable Getpapersize()
        {
            List<KeyValuePair> tpara = new List<KeyValuePair>();
            tpara.Add(new KeyValuePair("@optname", "PrntRawKind"));
            DataSet dss= new DatabaseUtil().ExecuteDataSetProcedure("getoptionList",tpara,false);
            return dss.Tables[0];
        }

       
        /// <summary>
        /// Fetches print data for one profile category. The category row names a stored procedure
        /// for each kind of data, and IntType selects which one runs: 0 header, 1 detail, 2 to 8
        /// the optional procedures read below. Header and detail names must both be present for any
        /// type to run. Any exception is swallowed, and the method then returns null. Otherwise it
        /// returns the first table of the chosen procedure's result.
        /// </summary>
        public DataTable GetSalesValue(int IntType, int Seqno,string ProfileFor,int companyid,string StrTranyear,string StrFrmDate,string StrToDate)
        {
            DataSet dssnew = null;
            try
            {
                string StrHeadPrcs="";
                string StrDetPrcs="";
                string StrRtnStrPrcs="";
                string StrDcStrPrcs = "";
                string StrmailStrPrcs = "";
                string StrExistsqlparam = "";
                string StrExcelStrPrcs = "";
                string StrReplaceStrPrcs = "";
                string StrExpRtnStrPrcs = "";
                string StrOrderStrPrcs = "";
                // Indexing Rows[0] assumes the category row exists; an empty table throws and ends
                // up in the catch below.
                DataTable dt = new DatabaseUtil().ExecuteQuery("select * from PrePrint_ProfileFor where PPF_sht='" + SqlText(ProfileFor) + "'",false);
                DataRow dr;
                if (dt != null)
                {
                    dr = dt.Rows[0];
                    StrDetPrcs = dr["PPF_dtlStorePrcs"].ToString();
                    StrHeadPrcs = dr["PPF_hrdStorePrcs"].ToString();
                    StrRtnStrPrcs = dr["PPF_RtnStorePrcs"].ToString();
                    StrDcStrPrcs = dr["PPF_DcStorePrcs"].ToString();
                    StrmailStrPrcs = dr["PPF_mailStorePrcs"].ToString();
                     
                    StrExcelStrPrcs = dr["PPF_ExcelSP"].ToString();
                    StrReplaceStrPrcs = dr["PPF_replacemnet"].ToString();

                    StrExpRtnStrPrcs = dr["PPF_ExpRtnSP"].ToString();
                    StrOrderStrPrcs = dr["PPF_OrderSP"].ToString();
                }
                if (StrHeadPrcs == "")
                {
                    return null;
                }
                if (StrDetPrcs == "")
                {
                    return null;
                }
                // For header and detail calls the procedure's parameter count is read from the
                // system catalog: rows of syscolumns for that object, joined to systypes. That
                // count selects the parameter set below. Types 2 and higher skip the lookup and
                // are treated as having three parameters.
                if (IntType == 0)
                {
                    StrExistsqlparam= new DatabaseUtil().GetValue("Select Count(0) as [Param_order] from sysobjects t1 inner join syscolumns t2 on t1.[id]=t2.[id] inner join systypes t3 on t2.xtype=t3.xtype Where t1.[name]='" + SqlText(StrHeadPrcs) + "' order by [Param_order]",null,false).ToString();
                }
                else if (IntType == 1)
                {
                    StrExistsqlparam = new DatabaseUtil().GetValue("Select Count(0) as [Param_order] from sysobjects t1 inner join syscolumns t2 on t1.[id]=t2.[id] inner join systypes t3 on t2.xtype=t3.xtype Where t1.[name]='" + SqlText(StrDetPrcs) + "' order by [Param_order]", null,false).ToString();
                }
                else 
                {
                    StrExistsqlparam = "3";
                }
                // The count includes @companycode and @tranyear, added after this block. So 3
                // means seqno only, 4 means a date range, and 5 means both. For example, a header
                // procedure declaring @seqno, @companycode and @tranyear counts 3 and is sent the
                // bill's seqno. Any other count returns null without running anything.
                List<KeyValuePair> tpara = new List<KeyValuePair>();
                if (StrExistsqlparam == "3")
                {
                    tpara.Add(new KeyValuePair("@seqno", Seqno));
                }
                else if (StrExistsqlparam == "4")
                {
                    // The date strings are converted by CommonUtil.GetDate, so they must be in the
                    // format that method accepts.
                    tpara.Add(new KeyValuePair("@FromDate", CommonUtil.GetDate(StrFrmDate)));
                    tpara.Add(new KeyValuePair("@ToDate", CommonUtil.GetDate(StrToDate)));
                    
                }
                else if (StrExistsqlparam == "5") {
                    tpara.Add(new KeyValuePair("@seqno", Seqno));
                    tpara.Add(new KeyValuePair("@FromDate",CommonUtil.GetDate(StrFrmDate)));
                    tpara.Add(new KeyValuePair("@ToDate",CommonUtil.GetDate(StrToDate)));
                }
                else
                {
                    return null;
                }
                

                tpara.Add(new KeyValuePair("@companycode",  companyid));
                tpara.Add(new KeyValuePair("@tranyear", StrTranyear));
                if (IntType == 0)
                {
                    dssnew = new DatabaseUtil().ExecuteDataSetProcedure(StrHeadPrcs, tpara, false);                    
                }
                else if (IntType == 1)
                {
                    dssnew = new DatabaseUtil().ExecuteDataSetProcedure(StrDetPrcs, tpara, false);
                }
                else if (IntType == 2 && StrRtnStrPrcs !="")
                {
                    dssnew = new DatabaseUtil().ExecuteDataSetProcedure(StrRtnStrPrcs, tpara, false);
                }
                else if (IntType == 3 && StrDcStrPrcs != "")
                {
                    dssnew = new DatabaseUtil().ExecuteDataSetProcedure(StrDcStrPrcs, tpara, false);
                }
                else if (IntType == 4 && StrmailStrPrcs != "")
                {
                    dssnew = new DatabaseUtil().ExecuteDataSetProcedure(StrmailStrPrcs, tpara, false);
                }
                else if (IntType == 5 && StrExcelStrPrcs != "")
                {
                    dssnew = new DatabaseUtil().ExecuteDataSetProcedure(StrExcelStrPrcs, tpara, false);
                }
                else if (IntType == 6 && StrReplaceStrPrcs != "")
                {
                    dssnew = new DatabaseUtil().ExecuteDataSetProcedure(StrReplaceStrPrcs, tpara, false);
                }
                else if (IntType == 7 && StrExpRtnStrPrcs != "")
                {
                    dssnew = new DatabaseUtil().ExecuteDataSetProcedure(StrExpRtnStrPrcs, tpara, false);
                }
                else if (IntType == 8 && StrOrderStrPrcs != "")
                {
                    dssnew = new DatabaseUtil().ExecuteDataSetProcedure(StrOrderStrPrcs, tpara, false);
                }
                else
            {
                    return null;
                }
            }
          
            catch (Exception ex)
            {

            }

            if (dssnew == null)
            {
                return null;
            }
            return dssnew.Tables[0];
        }

        /// <summary>
        /// Lists the layout items of one section of a profile for display. Section numbers 1 to 6
        /// become names such as Paper Header or Acknowledgement, and anything else becomes Other.
        /// Labels show their text and fields their name in brackets, for example Field [sh_billno].
        /// Items are ordered by X then Y position.
        /// </summary>
        public DataTable GetPrintField(int IntType,string Seaction)
        {
            return new DatabaseUtil().ExecuteQuery(" Select (Case  when PPD_Section=1  then 'Paper Header' when PPD_Section=2  then 'Details' 	  when PPD_Section=3  then 'Paper Footer' 	  when PPD_Section=4  then 'Page Header' 	 when PPD_Section=5  then 'Page Footer' 	 when PPD_Section=6  then 'Acknowledgement' 	else 'Other' End)  HeaderNode, PPD_FieldType + case when PPD_FieldType='Label' then ' ['+ PPD_FieldText +']'  when PPD_FieldType='Field' then ' ['+ PPD_FieldName +']' else '' end DetailNode,PPD_FieldIndex,PPD_Section from PrePrint_details where PPD_ProfileID=" + IntType.ToString() + " and PPD_Section='" + SqlText(Seaction) + "'  Order by PPD_Section,PPD_Xpos,PPD_YPos",false);
        }

        /// <summary>
        /// Returns each distinct section used by the profile, with the same number-to-name mapping
        /// as GetPrintField.
        /// </summary>
        public DataTable GetPrintSeaction(int IntType)
        {
            return new DatabaseUtil().ExecuteQuery(" Select distinct (Case  when PPD_Section=1  then 'Paper Header' when PPD_Section=2  then 'Details' 	  when PPD_Section=3  then 'Paper Footer' 	  when PPD_Section=4  then 'Page Header' 	 when PPD_Section=5  then 'Page Footer' 	 when PPD_Section=6  then 'Acknowledgement' 	else 'Other' End)  HeaderNode,PPD_Section  from PrePrint_details where PPD_ProfileID=" + IntType.ToString() + " ",false);
        }
        /// <summary>
        /// Column list used when a category is tied to a report definition. For type 0 it reads one
        /// row from the object named in PPF_HrdStorePrcs with report id '0', only to learn its
        /// column names. For type 1 it returns the report's detail columns that are allowed to
        /// print. Other types, a missing category row or any exception give null.
        /// </summary>
        public DataTable GetColumnNameReport(int IntType, int Seqno, string ProfileFor,int ReportID)
        {
            DataTable dt = null;
            
            try
            {
               
               DataTable dt1 = new DatabaseUtil().ExecuteQuery("select * from PrePrint_ProfileFor where PPF_sht='" + SqlText(ProfileFor) + "'",false);
                if (dt1 != null)
                {
                    if (IntType == 0)
                    {
                        DataTable dtreport = new DatabaseUtil().ExecuteQuery("Select Top 1 * from " + dt1.Rows[0]["PPF_HrdStorePrcs"] + " where rh_report_id='0'",false);
                        dt = getcolumnName(dtreport);
                    }
                    else if (IntType == 1)
                    {
                        dt = new DatabaseUtil().ExecuteQuery("Select rd_column_name ColumnName from Report_dtl  where rd_report_id='" + ReportID.ToString() + "' and rd_print_allowed=1",false);
                    }
                  
                }
                if (dt == null)
                {
                    return null;
                }
                return dt;
            }
            catch (Exception ex)
            {
             
                return null;
            }
        }

        /// <summary>
        /// Runs PrePrintQRCode with the category and type as two quoted arguments and returns its
        /// result, or null on any exception.
        /// </summary>
        public DataTable GetQRCodeFields(string ProfileFor,string Strtype)
        {
            DataTable dt = null;

            try
            {
                dt = new DatabaseUtil().ExecuteQuery("Exec PrePrintQRCode '"+ SqlText(ProfileFor) + "','"+ SqlText(Strtype) + "'",false);
                return dt;
            }
            catch (Exception ex)
            {

                return null;
            }
        }

        /// <summary>
        /// Loads one footer summary query for the category. Its placeholders are filled with the
        /// fixed sample values from each parameter entry, the query is run, and only its column
        /// names are returned. No row, or any failure such as a query that fails with sample
        /// values, gives null.
        /// </summary>
        public DataTable GetSummaryColumns(string ProfileFor,int QryID)
        {
            DataTable dt = null;

            try
            {

                DataTable dt1 = new DatabaseUtil().ExecuteQuery("select * from PrePrint_Footer_Qry where PFQ_Sht='" + SqlText(ProfileFor) + "'  and PFQ_ID='" + QryID + "' ",false);
                if (dt1 != null)
                {
                    DataTable dtreport = new DatabaseUtil().ExecuteQuery(GetQueryReplace(dt1.Rows[0]["PFQ_Qry"].ToString(), dt1.Rows[0]["PFQ_HdrClm"].ToString(), dt1.Rows[0]["PFQ_DtlClm"].ToString()),false);
                    dt = getcolumnName(dtreport);
                }
                if (dt == null)
                {
                    return null;
                }
                return dt;
            }
            catch (Exception ex)
            {

                return null;
            }
        }

        /// <summary>
        /// Fills the &lt;&lt;...&gt;&gt; placeholders of a stored summary query. Company code and
        /// year come from GlobalVariables. Each parameter list holds comma-separated entries of the
        /// form name|column|value, and this method substitutes the third part. For example, the
        /// entry CUST|sh_custcode|0 turns &lt;&lt;CUST&gt;&gt; into 0. An entry with fewer than
        /// three parts throws IndexOutOfRangeException.
        /// </summary>
        private string GetQueryReplace(string strQty,string HederParam,string DetailParam)
        {
            strQty = strQty.Replace("<<@COMPANYCODES>>", GlobalVariables.companyCode.ToString());
            strQty = strQty.Replace("<<@Tranyear>>", GlobalVariables.TranYear.ToString());
            if (! string.IsNullOrEmpty(HederParam))
            {
                foreach(string StrField in HederParam.Split(','))
                {
                    string[] StrParam = StrField.Split('|');
                    strQty = strQty.Replace("<<" + StrParam[0].ToString() + ">>", StrParam[2].ToString());
                }
            }
            if (!string.IsNullOrEmpty(DetailParam))
            {
                foreach (string StrField in DetailParam.Split(','))
                {
                    string[] StrParam = StrField.Split('|');
                    strQty = strQty.Replace("<<" + StrParam[0].ToString() + ">>", StrParam[2].ToString());
                }
            }
            return strQty;
        }
       
        /// <summary>
        /// Returns the column names a profile category's data will have, for building layouts. A
        /// category with a report id is handled by GetColumnNameReport. Otherwise it runs the
        /// header (type 0) or detail (type 1) procedure with the same parameter-count rule as
        /// GetSalesValue, and reads the columns of the first result table.
        /// </summary>
        public DataTable GetColumnName(int IntType, int Seqno, string ProfileFor)
        {
            DataSet dssnew=null;
            try
            {
                string StrHeadPrcs="";
                string StrDetPrcs="";
                string StrExistsqlparam="";
                DataTable dt = new DatabaseUtil().ExecuteQuery("select * from PrePrint_ProfileFor where PPF_sht='" + SqlText(ProfileFor) + "'",false);
                DataRow dr;
                if (dt != null)
                {
                    dr = dt.Rows[0];
                    if (CommonUtil.ConvertToInt(dr["PPF_ReportID"].ToString()) != 0 )
                    {
                        return GetColumnNameReport(IntType, Seqno, ProfileFor, CommonUtil.ConvertToInt(dr["PPF_ReportID"].ToString()));
                    }
                    StrDetPrcs = dr["PPF_dtlStorePrcs"].ToString();
                    StrHeadPrcs = dr["PPF_hrdStorePrcs"].ToString();
                }
                if (StrHeadPrcs == "")
                {
                    return null;
                }
                if (StrDetPrcs == "")
                {
                    return null;
                }
                // For any type other than 0 or 1 the count stays empty, so the else branch below
                // returns null.
                if (IntType == 0)
                {
                    StrExistsqlparam = new DatabaseUtil().GetValue("Select Count(0) as [Param_order] from sysobjects t1 inner join syscolumns t2 on t1.[id]=t2.[id] inner join systypes t3 on t2.xtype=t3.xtype Where t1.[name]='" + SqlText(StrHeadPrcs) + "' order by [Param_order]",null,false).ToString();

                }
                else if (IntType == 1)
                {
                    StrExistsqlparam = new DatabaseUtil().GetValue("Select Count(0) as [Param_order] from sysobjects t1 inner join syscolumns t2 on t1.[id]=t2.[id] inner join systypes t3 on t2.xtype=t3.xtype Where t1.[name]='" + SqlText(StrDetPrcs) + "' order by [Param_order]", null,false).ToString();
                }

                List<KeyValuePair> tpara = new List<KeyValuePair>();
                if (StrExistsqlparam == "3")
                {
                    tpara.Add(new KeyValuePair("@seqno", Seqno));
                }
                else if (StrExistsqlparam == "4")
                {
                    // Date-ranged procedures are run for today only; only the result's columns are
                    // used, not its rows.
                    tpara.Add(new KeyValuePair("@FromDate", CommonUtil.GetDate(System.DateTime.Now.ToString(GlobalVariables.DateFormat))));
                    tpara.Add(new KeyValuePair("@ToDate", CommonUtil.GetDate(System.DateTime.Now.ToString(GlobalVariables.DateFormat))));
                }
                else if (StrExistsqlparam == "5")
                {
                    tpara.Add(new KeyValuePair("@seqno", Seqno));
                    tpara.Add(new KeyValuePair("@FromDate", CommonUtil.GetDate(System.DateTime.Now.ToString(GlobalVariables.DateFormat))));
                    tpara.Add(new KeyValuePair("@ToDate", CommonUtil.GetDate(System.DateTime.Now.ToString(GlobalVariables.DateFormat))));
                }
                else
                {
                    return null;
                }

                tpara.Add(new KeyValuePair("@companycode",GlobalVariables.companyCode));
                tpara.Add(new KeyValuePair("@tranyear", GlobalVariables.TranYear));

                if (IntType == 0)
                {
                    dssnew = new DatabaseUtil().ExecuteDataSetProcedure(StrHeadPrcs, tpara, false);
                }
                else if (IntType == 1)
                {
                    dssnew = new DatabaseUtil().ExecuteDataSetProcedure(StrDetPrcs, tpara, false);
                }
                if (dssnew == null )
                {
                    return null;
                }

                return getcolumnName(dssnew.Tables[0]);
            }
            catch (Exception ex)
            {
              
                return null;
            }
        }

        /// <summary>
        /// Turns the columns of a table into rows of a one-column table named ColumnName, keeping
        /// column order. A table without columns gives an empty result, and a null argument throws.
        /// </summary>
        public DataTable getcolumnName(DataTable Dtvalue)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ColumnName", typeof(string));
            DataRow drcolumn;
            foreach (DataColumn dc in Dtvalue.Columns)
            {
                drcolumn = dt.NewRow();
                drcolumn[0] = dc.ColumnName;
                dt.Rows.Add(drcolumn);
            }
            return dt;
        }

        /// <summary>
        /// For each name in dtfrom that has no matching row in dtto, it deletes that profile's
        /// Field items bound to the name. Label items are never touched. The RowFilter is left set
        /// on dtto's DefaultView after the method returns, so later users of that view see only the
        /// last name checked.
        /// </summary>
        public void ProfileMisMatchColumnRemove(int IntProfile, DataTable dtfrom,  DataTable dtto)
        {
            string strdel;
            foreach (DataRow dr in dtfrom.Rows)
            {
                // SqlText doubles quotes here too, which is also how a DataView filter expression
                // escapes a quote inside a string literal.
                dtto.DefaultView.RowFilter = "ColumnName='" + SqlText(dr["ColumnName"].ToString()) + "'";
                if (dtto.DefaultView.Count == 0)
                {
                    strdel = "Delete From PrePrint_Details Where PPD_ProfileID='" + IntProfile + "'" +
                                 " and PPD_fieldtype='Field' and PPD_FieldName='" + SqlText(dr["ColumnName"].ToString()) + "' ";
                    new DatabaseUtil().ExecuteQuery(strdel,false);
                }
            }
        }

        /// <summary>
        /// Deletes one layout item by its field index, whatever profile it belongs to.
        /// </summary>
        public void DeleteDetailsData(string StrId)
        {
            string strsql = "Delete From PrePrint_Details Where PPD_FieldIndex='" + SqlText(StrId) + "'";
            new DatabaseUtil().ExecuteQuery(strsql,false);
        }

        /// <summary>
        /// Turns a bill number into a sequence number. It runs the procedure named in the
        /// category's PPF_HrdTable with bill number, company and year, and parses the first column
        /// of the first row. When no procedure is named, the bill number is returned unchanged.
        /// When the procedure returns no rows, the result is 0.
        /// </summary>
        public int GetSeqno(int StrBillNo, string ProfileFor)
        {
            int iSeqno = 0;
            string StrSpName = "";
            DataSet ds = null;
            DataTable dt = new DatabaseUtil().ExecuteQuery("select * from PrePrint_ProfileFor where PPF_sht='" + SqlText(ProfileFor) + "'",false);
            DataRow dr;
            if (dt != null)
            {
                dr = dt.Rows[0];
                StrSpName = dr["PPF_HrdTable"].ToString(); 
            }
            if (StrSpName == "")
            {
                return StrBillNo;
            }
            List<KeyValuePair> tpara = new List<KeyValuePair>();
            tpara.Add(new KeyValuePair("@BillNo", StrBillNo));
            tpara.Add(new KeyValuePair("@companycode", GlobalVariables.companyCode));
            tpara.Add(new KeyValuePair("@tranyear", GlobalVariables.TranYear));

            ds = new DatabaseUtil().ExecuteDataSetProcedure(StrSpName, tpara, false);


            if (ds.Tables[0] != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow drselect = ds.Tables[0].Rows[0];
                    if (drselect != null)
                    {
                        iSeqno = int.Parse(drselect[0].ToString());
                    }
                }
            }
            return iSeqno;           
        }

        /// <summary>
        /// Runs convertSection for one profile and section string. The returned object is cast to
        /// string, so it must be null or a string, and it is then discarded.
        /// </summary>
        public void ConvertSection(string StrCnt, int ProfileID)
        {
            List<KeyValuePair> tpara = new List<KeyValuePair>();
            tpara.Add(new KeyValuePair("@ProfileID",ProfileID));
            tpara.Add(new KeyValuePair("@Section", StrCnt));
            string str = (string)new DatabaseUtil().ExecuteNonQueryProcedure("convertSection", tpara);

 
        }

        /// <summary>
        /// Same footer query as GetSummaryColumns, but header placeholders are filled from the real
        /// header row. The rows of the result are returned, not just its columns. A missing query
        /// row or any exception gives null.
        /// </summary>
        public DataTable GetSummarydatavale(string ProfileFor, int QryID, DataTable dtHeader,DataTable Dtdetail)
        {
            DataTable dt = null;

            try
            {

                DataTable dt1 = new DatabaseUtil().ExecuteQuery("select * from PrePrint_Footer_Qry where PFQ_Sht='" + SqlText(ProfileFor) + "'  and PFQ_ID='" + QryID + "' ",false);
                if (dt1 != null)
                {
                    dt = new DatabaseUtil().ExecuteQuery(GetQuerydataReplace(dt1.Rows[0]["PFQ_Qry"].ToString(), dt1.Rows[0]["PFQ_HdrClm"].ToString(), dt1.Rows[0]["PFQ_DtlClm"].ToString(),dtHeader, Dtdetail),false);
                }
                if (dt == null)
                {
                    return null;
                }
                return dt;
            }
            catch (Exception ex)
            {

                return null;
            }
        }

        /// <summary>
        /// Header entries (name|column|value) take their replacement from the named column of the
        /// first row of DtHead, with quotes doubled so the text stays inside its SQL literal. For
        /// example, CUST|sh_custcode|0 replaces &lt;&lt;CUST&gt;&gt; with that row's customer code.
        /// DtHead must have a row and that column, or the lookup throws. Detail entries still use
        /// the fixed third part.
        /// </summary>
        private string GetQuerydataReplace(string strQty, string HederParam, string DetailParam,DataTable DtHead,DataTable DtDetail)
        {
            strQty = strQty.Replace("<<@COMPANYCODES>>", GlobalVariables.companyCode.ToString());
            strQty = strQty.Replace("<<@Tranyear>>", GlobalVariables.TranYear.ToString());
            if (!string.IsNullOrEmpty(HederParam))
            {
                foreach (string StrField in HederParam.Split(','))
                {
                    string[] StrParam = StrField.Split('|');
                    strQty = strQty.Replace("<<" + StrParam[0].ToString() + ">>", SqlText(DtHead.Rows[0][StrParam[1].ToString()].ToString()));
                }
            }
            if (!string.IsNullOrEmpty(DetailParam))
            {
                foreach (string StrField in DetailParam.Split(','))
                {
                    string[] StrParam = StrField.Split('|');
                    strQty = strQty.Replace("<<" + StrParam[0].ToString() + ">>", StrParam[2].ToString());
                }
            }
            return strQty;
        }

    }
}
