/*
 * Persists one design element of a print profile and fetches the draft-font table used for
 * dot-matrix printing. Savedetails copies the element's position, font, length, alignment and
 * colour onto a single ClsPrintsave instance owned by this object and asks it to save. It then
 * writes the resulting field index back into the element's ID and Name. Cls_Property inherits from
 * this class and calls Savedetails after each edit.
 */
using System;
using System.Data;
using System.Linq;
using GarreDor.Common;
using System.Windows.Forms;
using System.Drawing;
namespace PrjPrinter
{
    internal class PrintProfile
    {       

        /// <summary>
        /// Instance() replaces this with a new object on every call.
        /// </summary>
        private static PrintProfile instance = null;

        ClsPrintsave ObjPrint = new ClsPrintsave();


        public PrintProfile()
        {
            
        }

        public static PrintProfile Instance()
        {
            instance = new PrintProfile();
            return instance;
        }

        /// <summary>
        /// Takes the IsStockAffect column of the DraftFont option, with "N" passed to GetValue, as
        /// the printer type and returns the matching prePrint_DraftFont rows. Single quotes in that
        /// value are doubled before it goes into the query. Any exception is logged and null is
        /// returned.
        /// </summary>
        public DataTable getDraftFont()
        {
            try
            {
                String StrPrinter = new DatabaseUtil().GetValue("select IsStockAffect from Options where optname='DraftFont'", "N").ToString();
                return new DatabaseUtil().ExecuteQuery("Select [pdf_FontName], [pdf_OpenFontCmd], [pdf_OpenFontFunc], [pdf_CloseFontCmd], [pdf_CloseFontFunc], [pdf_PrinterType]  from prePrint_DraftFont where [pdf_PrinterType]='" + StrPrinter.Replace("'", "''") + "'");
            }
            catch (Exception ec)
            {
                CommonUtil.WriteErrorLog("UpdateDraftFont", ec.Message.ToString());
                return null;
            }
        }
        public void Savedetails(object sender, int profileid, printmode prnmode)
        {
            PrjPrinter.Resources.PrnLabel ctrl = sender as PrjPrinter.Resources.PrnLabel;
            ObjPrint.IntPPD_ProfileID = profileid;

            // Labels are saved under a generated name of "Text" plus their ID, with their text as
            // the field value. Other types use their text as the field name and an empty value.
            if (ctrl.FieldType == "Label")
            {
                ObjPrint.StrPPD_FieldName = "Text" + ctrl.ID;
            }
            else
            {
                ObjPrint.StrPPD_FieldName = ctrl.Text;
            }
            ObjPrint.IntPPD_FieldIndex = ctrl.ID;
            ObjPrint.StrPPD_FieldType = ctrl.FieldType;
            ObjPrint.StrPPD_FieldAlaingMent = ctrl.FieldAlaingMent;
            ObjPrint.IntPPD_ViewOnly = 0;
            // Position is saved in pixels, not the millimetres the grid shows.
            ObjPrint.DblPPD_Xpos = float.Parse(ctrl.Left.ToString());
            ObjPrint.DblPPD_YPos = float.Parse(ctrl.Top.ToString());
            ObjPrint.IntPPD_Section = ctrl.Section;
            if (prnmode == printmode.DotMatrix || prnmode == printmode.DotWindows)
            {
                if (ctrl.DotMatrixfnt != null)
                {
                    ObjPrint.StrPPD_FontName = ctrl.DotMatrixfnt.ToString();
                }
                else
                {
                    ObjPrint.StrPPD_FontName = ctrl.Font.Name.ToString();
                }
            }
            else
            {
                ObjPrint.StrPPD_FontName = ctrl.Font.Name.ToString();
            }
            ObjPrint.DblPPD_FontSize = float.Parse(ctrl.Font.Size.ToString());
            ObjPrint.IntPPD_FontBold = ctrl.Font.Bold == true ? 1 : 0;
            ObjPrint.IntPPD_FontIntalic = ctrl.Font.Italic == true ? 1 : 0;
            ObjPrint.IntPPD_FontUnderLine = ctrl.Font.Underline == true ? 1 : 0;
            ObjPrint.IntPPD_WordConvert = 0;
            ObjPrint.StrPPD_SkipPrint = ctrl.SkipPrint;
            ObjPrint.IntPPD_FntSpace = ctrl.FrontSpace;

            ObjPrint.BlnwrdDrop = ctrl.WordDrop;
            ObjPrint.Blntotal = ctrl.GroupTotal;
            ObjPrint.IntPpd_ParentId = ctrl.ParentID;


            // The saved length depends on type: horizontal lines store their width, and vertical
            // lines their height. Boxes and summaries store height plus width, and other elements
            // store their Length, with 0 becoming 10.
            if (ctrl.FieldType == "Horizontal Line")
            {
                ObjPrint.IntPPD_textlengh = ctrl.Width;
            }
            else if (ctrl.FieldType == "Vertical Line")
            {
                ObjPrint.IntPPD_textlengh = ctrl.Height;
            }
            else if (ctrl.FieldType == "Box" || ctrl.FieldType == "Summary")
            {
                ObjPrint.IntPPD_textlengh = ctrl.Height;
                ObjPrint.IntPPD_width = ctrl.Width;
                ObjPrint.IntPPD_QryID = ctrl.QryID;
            }
            else
            {
                ObjPrint.IntPPD_textlengh = ctrl.Length == 0 ? 10 : ctrl.Length;
            }
            ObjPrint.IntPPD_decimalformat = ctrl.NumFormat;

            if (ctrl.FieldType == "Label")
            {
                ObjPrint.StrPPD_FieldValue = ctrl.Text;
            }
            else
            {
                ObjPrint.StrPPD_FieldValue = "";
            }
            // Only Summary elements keep a query id; every other type, Box included, is saved with
            // 0.
            if (ctrl.FieldType != "Summary")
            {
                ObjPrint.IntPPD_QryID = 0;
            }
            // Alignment codes are 1 left, 2 right and 3 center, with 1 as the default. A
            // right-aligned element with no front space, outside DotWindows mode as read from
            // StringListConverter, is saved at Left plus 6 per character: Left 100 and Length 10
            // give 160.
            ObjPrint.IntPPD_Textalign = 1;
            if (ctrl.TextAlign == System.Drawing.ContentAlignment.MiddleRight)
            {
                ObjPrint.IntPPD_Textalign = 2;
                if (StringListConverter.prntmode != printmode.DotWindows.ToString() && ctrl.FrontSpace == 0)
                {
                    ObjPrint.DblPPD_Xpos = float.Parse((ctrl.Left + (ctrl.Length * 6)).ToString());
                }
            }
            else if (ctrl.TextAlign == System.Drawing.ContentAlignment.MiddleLeft)
            {
                ObjPrint.IntPPD_Textalign = 1;
            }
            else if (ctrl.TextAlign == System.Drawing.ContentAlignment.MiddleCenter)
            {
                ObjPrint.IntPPD_Textalign = 3;
            }
            // Colour is stored as the ARGB integer in text form: text colour for labels and
            // fields, background colour for the rest.
            if (ctrl.FieldType == "Label" || ctrl.FieldType == "Field")
            {
                ObjPrint.strPPD_Colorcode = ctrl.ForeColor.ToArgb().ToString();
            }
            else
            {
                ObjPrint.strPPD_Colorcode = ctrl.BackColor.ToArgb().ToString();
            }
            ObjPrint.PPD_ImageData = ctrl.BKimage;
            ObjPrint.SavePrintDetailsData();
            // ID and Name take whatever index the save left in IntPPD_FieldIndex.
            ctrl.ID = ObjPrint.IntPPD_FieldIndex;
            ctrl.Name = ObjPrint.IntPPD_FieldIndex.ToString();
        }
    }
}
