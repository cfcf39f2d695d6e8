using System;
using System.Data;
using GarreDor.Common;

namespace PrjPrinter
{
    // The piece of ClsPrintPreView that lays out the header and footer sections of a raw dot-matrix
    // print, and sets PDFsharp's font resolver before the class draws any PDF.
    partial class ClsPrintPreView
    {
        static ClsPrintPreView()
        {
            PdfFontResolver.Register();
        }

        /// <summary>
        /// Appends one section of the raw dot-matrix page to StrDtPrintLine: paper header (1), paper
        /// footer (3), page header (4), page footer (5) or acknowledgement (6). The section is
        /// Intlines text lines high (more if a field sits lower); each item goes on the line of its Y
        /// position below the section's top (4.3 mm a line) and at the column of its X position (or
        /// after PPD_FntSpace spaces in manual-spacing profiles). Lines, boxes and images are not
        /// printed in text mode.
        /// </summary>
        private void SubDotMatrixHeader(DataTable Dtprintdetail, int Intlines, int PrntSection)
        {
            DataRow hdr = dtprintheader.Rows[0];
            double topmm = 0;
            if (PrntSection == 4)
            {
                topmm = double.Parse(hdr["PPH_PaperHeader"].ToString());
            }
            else if (PrntSection == 5)
            {
                topmm = double.Parse(hdr["PPH_PaperHeight"].ToString()) - double.Parse(hdr["PPH_PaperFooter"].ToString()) - double.Parse(hdr["PPH_PageFooter"].ToString());
            }
            else if (PrntSection == 3)
            {
                topmm = double.Parse(hdr["PPH_PaperHeight"].ToString()) - double.Parse(hdr["PPH_PaperFooter"].ToString());
            }
            string[] StrSection = new string[Intlines > 0 ? Intlines : 0];
            if (Dtprintdetail != null)
            {
                foreach (DataRow row in Dtprintdetail.Select("PPD_FieldType in ('Field','Label')", "PPD_YPos, PPD_Xpos"))
                {
                    string Strtxtdata = "";
                    string StrField = row["PPD_FieldName"].ToString();
                    string StrSkip = row["PPD_Skipprnt"].ToString();
                    if (row["PPD_FieldType"].ToString() == "Field")
                    {
                        if (StrField == "PrintCopyDesc")
                        {
                            string[] strcpydesc = strCopydesc.Split(',');
                            if (strcpydesc.Length >= IntNoofCopy && IntNoofCopy > 0)
                            {
                                Strtxtdata = strcpydesc[IntNoofCopy - 1];
                            }
                        }
                        else if (StrField == "PageNo")
                        {
                            Strtxtdata = IntpageNo.ToString();
                        }
                        else if (StrField == "TotalPageNo")
                        {
                            Strtxtdata = "<~T~>";
                        }
                        else if (dtsalesHeader.Columns.Contains(StrField))
                        {
                            Strtxtdata = dtsalesHeader.Rows[0][StrField].ToString();
                            if (StrSkip != "0" && IsNumeric(Strtxtdata) && CommonUtil.ConvertToDecimal(Strtxtdata) == 0)
                            {
                                Strtxtdata = "";
                            }
                        }
                    }
                    else if (StrSkip != "0" && dtsalesHeader.Columns.Contains(StrSkip) && CommonUtil.ConvertToDecimal(dtsalesHeader.Rows[0][StrSkip].ToString()) == 0)
                    {
                        Strtxtdata = "";
                    }
                    else
                    {
                        Strtxtdata = row["PPD_FieldText"].ToString();
                    }

                    double ymm = GetMMValue(double.Parse(row["PPD_YPos"].ToString())) - topmm;
                    int intsecline = Math.Max(0, Convert.ToInt32(Math.Round(GetSectionLine(ymm.ToString()), MidpointRounding.ToEven)));
                    if (intsecline >= StrSection.Length)
                    {
                        Array.Resize(ref StrSection, intsecline + 1);
                    }
                    // Characters already on the line, without the printer's control codes.
                    string StrPrinted = StrSection[intsecline] ?? "";
                    int intprinted = 0;
                    for (int i = 0; i < StrPrinted.Length; i++)
                    {
                        if (StrPrinted[i] == (char)27)
                        {
                            i++;
                        }
                        else if (StrPrinted[i] >= ' ')
                        {
                            intprinted++;
                        }
                    }
                    int intgap;
                    if (BlnFrontSpcDB)
                    {
                        intgap = int.Parse(row["PPD_FntSpace"].ToString());
                    }
                    else
                    {
                        intgap = Convert.ToInt32(GetMMValue(double.Parse(row["PPD_Xpos"].ToString())) / Getdivvalue(row)) - intprinted;
                    }
                    PaddingType Padtype = row["PPD_textalign"].ToString() == "2" ? PaddingType.PadRight : PaddingType.PadLeft;
                    string StrCell = Fn_Str(Getformat(Strtxtdata, row), int.Parse(row["PPD_textlengh"].ToString()), Padtype);
                    StrSection[intsecline] = StrPrinted + getspace(intgap, StrSection[intsecline] != null || !BlnFrontSpcDB) + GetFont(StrCell, row, false);
                }
            }
            int intstart = StrDtPrintLine.Length;
            Array.Resize(ref StrDtPrintLine, intstart + StrSection.Length);
            Array.Copy(StrSection, 0, StrDtPrintLine, intstart, StrSection.Length);
        }
    }
}
