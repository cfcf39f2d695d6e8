/*
 * Supplies the exclusive drop-down of font names for FntName, with its source chosen by the static
 * prntmode. DotWindows mode uses the printer's list from DotMatrix.VBWinPrint, DotMatrix mode uses
 * the pdf_FontName column of the DraftFont table, and other modes use the installed system fonts.
 * All state is static, set by Cls_Property and shared by every grid. GetStandardValuesSupported
 * builds the list, and GetStandardValues returns it as is.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Data;
using DotMatrix;
namespace PrjPrinter
{
    public sealed class StringListConverter : StringConverter
    {
        public static string[] value;        
        public static string PrinterName;
        /// <summary>
        /// Set to the first listed font only while empty, so a default from one mode carries into
        /// the other modes. DotMatrix is the exception: it always sets Roman12cpi.
        /// </summary>
        public static string defaultFnt="";
        public static string prntmode="";
        public static DataTable DraftFont;
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            if (prntmode == "DotWindows")
            {
                Array str = DotMatrix.VBWinPrint.getFontList(ref PrinterName);
                // Without a font list the grid shows no drop-down; null entries stay as empty
                // slots.
                if (str == null)
                { return false; }
                value = new string[str.Length];
                for (int i = 0; i < str.Length; i++)
                {
                    if (str.GetValue(i) != null)
                    {
                        value[i] = str.GetValue(i).ToString();
                        if (defaultFnt == "")
                        { defaultFnt = value[i].ToString(); }
                    }
                }
            }
            else if (prntmode == "DotMatrix")
            {
                value = new string[DraftFont.Rows.Count];

                int index = 0;
                foreach (DataRow dr in DraftFont.Rows)
                {
                    value[index] = dr["pdf_FontName"].ToString();
                    ++index;
                }
                defaultFnt = "Roman12cpi";
            }
            else
            {
                InstalledFontCollection installedFontCollection = new InstalledFontCollection();
                try
                {
                    if (installedFontCollection == null || installedFontCollection.Families.Length == 0)
                    {
                        return false;
                    }
                    // Sized to the family count, so skipped null families leave null slots at the
                    // end.
                    value = new string[installedFontCollection.Families.Length];
                    int i = 0;
                    foreach (FontFamily installedFont in installedFontCollection.Families)
                    {
                        if (installedFont != null)
                        {
                            value[i] = installedFont.Name;
                            if (defaultFnt == "")
                            { defaultFnt = value[i].ToString(); }
                            i++;
                        }
                    }
                }
                finally
                {
                    // The collection is disposed even on the early false return.
                    installedFontCollection.Dispose();
                }
            }
            return true;
        }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(value);
        }        
    }
}
