using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;

namespace GarreDor.Common
{
    /// <summary>
    /// Persistence of print profiles (PrjPrinter): the header of a profile (PrePrint_Header, paper
    /// and section sizes in millimetres, printer and print options) and its design items
    /// (PrePrint_Details). Values are set on the properties, then saved with SavePrintHeaderData /
    /// SavePrintDetailsData, which put the new ids back into IntPPH_ProfileID / IntPPD_FieldIndex.
    /// </summary>
    public partial class ClsPrintsave
    {
        #region Header
        public int IntPPH_ProfileID { get; set; }
        public string StrPPH_ProfileName { get; set; } = "";
        public string StrPPH_ProfileFor { get; set; } = "";
        public float DblPPH_PaperHeight { get; set; }
        public float DblPPH_PaperWidth { get; set; }
        public float DblPPH_PaperHeader { get; set; }
        public float DblPPH_PageHeader { get; set; }
        public float DblPPH_PageDetail { get; set; }
        public float DblPPH_PageFooter { get; set; }
        public float DblPPH_PaperFooter { get; set; }
        public float DblPPH_AckWidth { get; set; }
        public float DblPPH_AckHeight { get; set; }
        public int IntPPH_NoOfRows { get; set; }
        public int IntPPH_NoOfCopy { get; set; }
        public int IntPPH_Default { get; set; }
        public int IntPPH_Winprint { get; set; }
        public int IntPPH_PaperModel { get; set; }
        public int IntPPH_PrinterType { get; set; }
        public string StrPPH_PrinterName { get; set; } = "";
        public int IntPPH_forward { get; set; }
        public int IntPPH_Backward { get; set; }
        public int IntPPH_linespace { get; set; }
        public int IntPPH_GroupbyTotal { get; set; }
        public int IntPPH_Active { get; set; }
        public int IntPPH_manualSpc { get; set; }
        public int IntPPH_Automail { get; set; }
        public int IntPPH_CopyTobottom { get; set; }
        public float DblPPH_CopySpace { get; set; }
        public int IntPPH_rawkind { get; set; }
        public string StrPPH_orientation { get; set; } = "P";
        public string StrPPH_Copydesc { get; set; } = "";
        public int IntPPH_Scape { get; set; }
        public string StrPPH_OrderName { get; set; } = "";
        public string StrPPH_GroupbyName { get; set; } = "";
        #endregion

        #region Details
        public int IntPPD_ProfileID { get; set; }
        public int IntPPD_FieldIndex { get; set; }
        public string StrPPD_FieldName { get; set; } = "";
        public string StrPPD_FieldType { get; set; } = "";
        public string StrPPD_FieldValue { get; set; } = "";
        public string StrPPD_FieldAlaingMent { get; set; } = "";
        public int IntPPD_ViewOnly { get; set; }
        public float DblPPD_Xpos { get; set; }
        public float DblPPD_YPos { get; set; }
        public int IntPPD_Section { get; set; }
        public string StrPPD_FontName { get; set; } = "";
        public float DblPPD_FontSize { get; set; }
        public int IntPPD_FontBold { get; set; }
        public int IntPPD_FontIntalic { get; set; }
        public int IntPPD_FontUnderLine { get; set; }
        public int IntPPD_WordConvert { get; set; }
        public string StrPPD_SkipPrint { get; set; } = "0";
        public int IntPPD_FntSpace { get; set; }
        public bool BlnwrdDrop { get; set; }
        public bool Blntotal { get; set; }
        public int IntPpd_ParentId { get; set; }
        public int IntPPD_textlengh { get; set; }
        public int IntPPD_width { get; set; }
        public int IntPPD_QryID { get; set; }
        public int IntPPD_decimalformat { get; set; }
        public int IntPPD_Textalign { get; set; }
        public string strPPD_Colorcode { get; set; } = "";
        public byte[] PPD_ImageData { get; set; }
        #endregion

        /// <summary>Resets the header values for a new profile.</summary>
        public void ClearData()
        {
            IntPPH_ProfileID = 0;
            StrPPH_ProfileName = "";
            DblPPH_PaperHeight = DblPPH_PaperWidth = DblPPH_PaperHeader = DblPPH_PageHeader = DblPPH_PageDetail = 0;
            DblPPH_PageFooter = DblPPH_PaperFooter = DblPPH_AckWidth = DblPPH_AckHeight = DblPPH_CopySpace = 0;
            IntPPH_NoOfRows = IntPPH_NoOfCopy = IntPPH_Default = IntPPH_Winprint = IntPPH_PaperModel = IntPPH_PrinterType = 0;
            IntPPH_forward = IntPPH_Backward = IntPPH_linespace = IntPPH_GroupbyTotal = IntPPH_manualSpc = IntPPH_Automail = 0;
            IntPPH_CopyTobottom = IntPPH_rawkind = IntPPH_Scape = 0;
            IntPPH_Active = 1;
            StrPPH_PrinterName = "";
            StrPPH_orientation = "P";
            StrPPH_Copydesc = "";
            StrPPH_OrderName = "";
            StrPPH_GroupbyName = "";
        }

        /// <summary>Loads the header of a saved profile into the properties (printer: this machine's choice).</summary>
        public void GetHeaderDetails(string StrProfileID)
        {
            List<KeyValuePair> tpara = new List<KeyValuePair>();
            tpara.Add(new KeyValuePair("@Profileid", CommonUtil.ConvertToInt(StrProfileID)));
            DataSet ds = new DatabaseUtil().ExecuteDataSetProcedure("GetPrintHeader", tpara, false);
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return;
            }
            LoadHeader(ds.Tables[0].Rows[0]);
            IntPPH_ProfileID = CommonUtil.ConvertToInt(ds.Tables[0].Rows[0]["PPH_ProfileID"].ToString());
            string machinePrinter = new DatabaseUtil().GetValue("select PPS_printerName from PrePrint_systemdt where PPS_systemName='" + Environment.MachineName.Replace("'", "''") + "' and PPS_ProfileID=" + IntPPH_ProfileID, "", false).ToString();
            if (machinePrinter != "")
            {
                StrPPH_PrinterName = machinePrinter;
            }
        }

        private void LoadHeader(DataRow dr)
        {
            StrPPH_ProfileName = Text(dr, "PPH_ProfileName");
            StrPPH_ProfileFor = Text(dr, "PPH_ProfileFor");
            DblPPH_PaperHeight = Single(dr, "PPH_PaperHeight");
            DblPPH_PaperWidth = Single(dr, "PPH_PaperWidth");
            DblPPH_PaperHeader = Single(dr, "PPH_PaperHeader");
            DblPPH_PageHeader = Single(dr, "PPH_PageHeader");
            DblPPH_PageDetail = Single(dr, "PPH_PageDetail");
            DblPPH_PageFooter = Single(dr, "PPH_PageFooter");
            DblPPH_PaperFooter = Single(dr, "PPH_PaperFooter");
            DblPPH_AckWidth = Single(dr, "PPH_AckWidth");
            DblPPH_AckHeight = Single(dr, "PPH_AckHeight");
            IntPPH_NoOfRows = Int(dr, "PPH_NoOfRows");
            IntPPH_NoOfCopy = Int(dr, "PPH_NoOfCopy");
            IntPPH_Default = Int(dr, "PPH_Default");
            IntPPH_Winprint = Int(dr, "PPH_WinPrint");
            IntPPH_PaperModel = Int(dr, "PPH_PaperModel");
            IntPPH_PrinterType = Int(dr, "PPH_PrinterType");
            StrPPH_PrinterName = Text(dr, "PPH_PrinterName");
            IntPPH_forward = Int(dr, "PPH_forward");
            IntPPH_Backward = Int(dr, "PPH_Backward");
            IntPPH_linespace = Int(dr, "PPH_linespace");
            IntPPH_GroupbyTotal = Int(dr, "PPH_GroupTotal");
            IntPPH_Active = Int(dr, "PPH_Active");
            IntPPH_manualSpc = Int(dr, "PPH_manualSpc");
            IntPPH_Automail = Int(dr, "PPH_Automail");
            IntPPH_CopyTobottom = Int(dr, "PPH_CopyTobottom");
            DblPPH_CopySpace = Single(dr, "PPH_CopySpace");
            IntPPH_rawkind = Int(dr, "PPH_RawKind");
            StrPPH_orientation = Text(dr, "PPH_orientation");
            StrPPH_Copydesc = Text(dr, "PPH_CopyDesc");
            IntPPH_Scape = Int(dr, "PPH_Scape");
            StrPPH_OrderName = Text(dr, "PPH_Orderby");
            StrPPH_GroupbyName = Text(dr, "PPH_Groupby");
        }

        private static string Text(DataRow dr, string column)
        {
            return dr.Table.Columns.Contains(column) ? dr[column].ToString() : "";
        }

        private static int Int(DataRow dr, string column)
        {
            return CommonUtil.ConvertToInt(Text(dr, column));
        }

        private static float Single(DataRow dr, string column)
        {
            return CommonUtil.ConvertTofloat(Text(dr, column));
        }

        /// <summary>
        /// Saves the header (new when IntPPH_ProfileID is 0), this machine's printer for it and, when
        /// set as default, clears the default flag of the other profiles of the same kind.
        /// </summary>
        public void SavePrintHeaderData()
        {
            List<KeyValuePair> tpara = new List<KeyValuePair>();
            tpara.Add(new KeyValuePair("@PPH_ProfileID", IntPPH_ProfileID));
            tpara.Add(new KeyValuePair("@PPH_ProfileName", StrPPH_ProfileName));
            tpara.Add(new KeyValuePair("@PPH_ProfileFor", StrPPH_ProfileFor));
            tpara.Add(new KeyValuePair("@PPH_PaperHeight", DblPPH_PaperHeight));
            tpara.Add(new KeyValuePair("@PPH_PaperWidth", DblPPH_PaperWidth));
            tpara.Add(new KeyValuePair("@PPH_PaperHeader", DblPPH_PaperHeader));
            tpara.Add(new KeyValuePair("@PPH_PageHeader", DblPPH_PageHeader));
            tpara.Add(new KeyValuePair("@PPH_PageDetail", DblPPH_PageDetail));
            tpara.Add(new KeyValuePair("@PPH_PageFooter", DblPPH_PageFooter));
            tpara.Add(new KeyValuePair("@PPH_PaperFooter", DblPPH_PaperFooter));
            tpara.Add(new KeyValuePair("@PPH_AckWidth", DblPPH_AckWidth));
            tpara.Add(new KeyValuePair("@PPH_AckHeight", DblPPH_AckHeight));
            tpara.Add(new KeyValuePair("@PPH_NoOfRows", IntPPH_NoOfRows));
            tpara.Add(new KeyValuePair("@PPH_NoOfCopy", IntPPH_NoOfCopy));
            tpara.Add(new KeyValuePair("@PPH_Default", IntPPH_Default));
            tpara.Add(new KeyValuePair("@PPH_WinPrint", IntPPH_Winprint));
            tpara.Add(new KeyValuePair("@PPH_PaperModel", IntPPH_PaperModel));
            tpara.Add(new KeyValuePair("@PPH_PrinterType", IntPPH_PrinterType));
            tpara.Add(new KeyValuePair("@PPH_PrinterName", StrPPH_PrinterName));
            tpara.Add(new KeyValuePair("@PPH_forward", IntPPH_forward));
            tpara.Add(new KeyValuePair("@PPH_Backward", IntPPH_Backward));
            tpara.Add(new KeyValuePair("@PPH_linespace", IntPPH_linespace));
            tpara.Add(new KeyValuePair("@PPH_GroupTotal", IntPPH_GroupbyTotal));
            tpara.Add(new KeyValuePair("@PPH_Active", IntPPH_Active));
            tpara.Add(new KeyValuePair("@PPH_manualSpc", IntPPH_manualSpc));
            tpara.Add(new KeyValuePair("@PPH_Automail", IntPPH_Automail));
            tpara.Add(new KeyValuePair("@PPH_CopyTobottom", IntPPH_CopyTobottom));
            tpara.Add(new KeyValuePair("@PPH_CopySpace", DblPPH_CopySpace));
            tpara.Add(new KeyValuePair("@PPH_RawKind", IntPPH_rawkind));
            tpara.Add(new KeyValuePair("@PPH_orientation", StrPPH_orientation));
            tpara.Add(new KeyValuePair("@PPH_CopyDesc", StrPPH_Copydesc));
            tpara.Add(new KeyValuePair("@PPH_Scape", IntPPH_Scape));
            tpara.Add(new KeyValuePair("@PPH_Orderby", StrPPH_OrderName));
            tpara.Add(new KeyValuePair("@PPH_Groupby", StrPPH_GroupbyName));
            tpara.Add(new KeyValuePair("@SystemName", Environment.MachineName));
            DataSet ds = new DatabaseUtil().ExecuteDataSetProcedure("SavePrintHeader", tpara, false);
            IntPPH_ProfileID = CommonUtil.ConvertToInt(ds.Tables[ds.Tables.Count - 1].Rows[0][0].ToString());
        }

        /// <summary>Saves one design item (new when IntPPD_FieldIndex is 0).</summary>
        public void SavePrintDetailsData()
        {
            List<KeyValuePair> tpara = new List<KeyValuePair>();
            tpara.Add(new KeyValuePair("@PPD_ProfileID", IntPPD_ProfileID));
            tpara.Add(new KeyValuePair("@PPD_FieldIndex", IntPPD_FieldIndex));
            tpara.Add(new KeyValuePair("@PPD_FieldName", StrPPD_FieldName ?? ""));
            tpara.Add(new KeyValuePair("@PPD_FieldType", StrPPD_FieldType ?? ""));
            tpara.Add(new KeyValuePair("@PPD_FieldText", StrPPD_FieldValue ?? ""));
            tpara.Add(new KeyValuePair("@PPD_FieldAlaingMent", StrPPD_FieldAlaingMent ?? ""));
            tpara.Add(new KeyValuePair("@PPD_ViewOnly", IntPPD_ViewOnly));
            tpara.Add(new KeyValuePair("@PPD_Xpos", DblPPD_Xpos));
            tpara.Add(new KeyValuePair("@PPD_YPos", DblPPD_YPos));
            tpara.Add(new KeyValuePair("@PPD_Section", IntPPD_Section));
            tpara.Add(new KeyValuePair("@PPD_FontName", StrPPD_FontName ?? ""));
            tpara.Add(new KeyValuePair("@PPD_FontSize", DblPPD_FontSize));
            tpara.Add(new KeyValuePair("@PPD_FontBold", IntPPD_FontBold));
            tpara.Add(new KeyValuePair("@PPD_FontIntalic", IntPPD_FontIntalic));
            tpara.Add(new KeyValuePair("@PPD_FontUnderLine", IntPPD_FontUnderLine));
            tpara.Add(new KeyValuePair("@PPD_WordConvert", IntPPD_WordConvert));
            tpara.Add(new KeyValuePair("@PPD_Skipprnt", StrPPD_SkipPrint ?? "0"));
            tpara.Add(new KeyValuePair("@PPD_FntSpace", IntPPD_FntSpace));
            tpara.Add(new KeyValuePair("@PPD_WordDrop", BlnwrdDrop ? 1 : 0));
            tpara.Add(new KeyValuePair("@PPD_Total", Blntotal ? 1 : 0));
            tpara.Add(new KeyValuePair("@Ppd_ParentId", IntPpd_ParentId));
            tpara.Add(new KeyValuePair("@PPD_textlengh", IntPPD_textlengh));
            tpara.Add(new KeyValuePair("@PPD_width", IntPPD_width));
            tpara.Add(new KeyValuePair("@Ppd_QryID", IntPPD_QryID));
            tpara.Add(new KeyValuePair("@PPD_decimalformat", IntPPD_decimalformat));
            tpara.Add(new KeyValuePair("@PPD_textalign", IntPPD_Textalign));
            tpara.Add(new KeyValuePair("@PPD_ColorCode", strPPD_Colorcode ?? ""));
            tpara.Add(new KeyValuePair("@PPD_ImageData", PPD_ImageData == null ? SqlBinary.Null : new SqlBinary(PPD_ImageData)));
            DataSet ds = new DatabaseUtil().ExecuteDataSetProcedure("SavePrintDetails", tpara, false);
            IntPPD_FieldIndex = CommonUtil.ConvertToInt(ds.Tables[ds.Tables.Count - 1].Rows[0][0].ToString());
        }

        /// <summary>
        /// Adds an exported profile (Prnt_Header / Prnt_Details tables of the export XML) as a new
        /// profile: the header row, then every item under new indexes, summary columns pointing at
        /// their summary's new index. The new profile is left in the header properties.
        /// </summary>
        public void ProfileImport(DataTable DtHeader, DataTable DtDetails)
        {
            ClearData();
            LoadHeader(DtHeader.Rows[0]);
            IntPPH_ProfileID = 0;
            IntPPH_Default = 0;
            SavePrintHeaderData();

            Dictionary<int, int> newIndex = new Dictionary<int, int>();
            DataRow[] rows = DtDetails.Select("", DtDetails.Columns.Contains("Ppd_ParentId") ? "Ppd_ParentId" : "");
            // Parents (parent id 0) are saved before their children so the children can point at the new index.
            Array.Sort(rows, (a, b) => Int(a, "Ppd_ParentId").CompareTo(Int(b, "Ppd_ParentId")));
            foreach (DataRow dr in rows)
            {
                IntPPD_ProfileID = IntPPH_ProfileID;
                IntPPD_FieldIndex = 0;
                StrPPD_FieldName = Text(dr, "PPD_FieldName");
                StrPPD_FieldType = Text(dr, "PPD_FieldType");
                StrPPD_FieldValue = Text(dr, "PPD_FieldText");
                StrPPD_FieldAlaingMent = Text(dr, "PPD_FieldAlaingMent");
                IntPPD_ViewOnly = Int(dr, "PPD_ViewOnly");
                DblPPD_Xpos = Single(dr, "PPD_Xpos");
                DblPPD_YPos = Single(dr, "PPD_YPos");
                IntPPD_Section = Int(dr, "PPD_Section");
                StrPPD_FontName = Text(dr, "PPD_FontName");
                DblPPD_FontSize = Single(dr, "PPD_FontSize");
                IntPPD_FontBold = Int(dr, "PPD_FontBold");
                IntPPD_FontIntalic = Int(dr, "PPD_FontIntalic");
                IntPPD_FontUnderLine = Int(dr, "PPD_FontUnderLine");
                IntPPD_WordConvert = Int(dr, "PPD_WordConvert");
                StrPPD_SkipPrint = Text(dr, "PPD_Skipprnt");
                IntPPD_FntSpace = Int(dr, "PPD_FntSpace");
                BlnwrdDrop = Int(dr, "PPD_WordDrop") != 0;
                Blntotal = Int(dr, "PPD_Total") != 0;
                int oldParent = Int(dr, "Ppd_ParentId");
                IntPpd_ParentId = oldParent != 0 && newIndex.ContainsKey(oldParent) ? newIndex[oldParent] : oldParent;
                IntPPD_textlengh = Int(dr, "PPD_textlengh");
                IntPPD_width = Int(dr, "PPD_width");
                IntPPD_QryID = Int(dr, "Ppd_QryID");
                IntPPD_decimalformat = Int(dr, "PPD_decimalformat");
                IntPPD_Textalign = Int(dr, "PPD_textalign");
                strPPD_Colorcode = Text(dr, "PPD_ColorCode");
                // The export XML is read without a schema, so an image comes back as base64 text.
                object image = dr.Table.Columns.Contains("PPD_ImageData") ? dr["PPD_ImageData"] : DBNull.Value;
                PPD_ImageData = image is byte[] ? (byte[])image : (image == DBNull.Value || image.ToString() == "" ? null : Convert.FromBase64String(image.ToString()));
                SavePrintDetailsData();
                newIndex[Int(dr, "PPD_FieldIndex")] = IntPPD_FieldIndex;
            }
        }
    }
}
