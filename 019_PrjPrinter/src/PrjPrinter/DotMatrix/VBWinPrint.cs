using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;

namespace DotMatrix
{
    /// <summary>
    /// Dot-matrix printing through the Windows printer driver: text items are collected page by page
    /// at millimetre positions and printed as one job, with the printer's fonts, when endDoc is called.
    /// </summary>
    public static class VBWinPrint
    {
        private class TextItem
        {
            public string Text;
            public float XMM, YMM, WidthMM;
            public string FontName;
            public float FontSize;
            public FontStyle Style;
            public short Align;
            public Color Color;
        }

        private static string printerName = "";
        private static float paperWidthMM, paperHeightMM;
        private static bool paperLandscape;
        private static List<List<TextItem>> pages = new List<List<TextItem>>();

        public static void setPrinter(ref string PrinterName)
        {
            printerName = PrinterName;
            pages = new List<List<TextItem>>();
            pages.Add(new List<TextItem>());
        }

        public static void setPaperSetting(ref float paperwidth, ref float paperheight, ref bool landscape)
        {
            paperWidthMM = paperwidth;
            paperHeightMM = paperheight;
            paperLandscape = landscape;
        }

        /// <summary>
        /// Places text at (xmm, ymm) on the current page. Align 2 right-aligns and 3 centres the text
        /// in the item's width (pixels); bold/italic/underline are 1 when set; the colour is a signed ARGB number.
        /// </summary>
        public static void printText(string text, double xmm, double ymm, string fieldName, float xpos, float ypos, string fontName, float fontSize, short bold, short italic, short underline, float align, float length, string colorCode = "", float width = 0, string tag = "")
        {
            if (pages.Count == 0)
            {
                pages.Add(new List<TextItem>());
            }
            FontStyle style = FontStyle.Regular;
            if (bold == 1) style |= FontStyle.Bold;
            if (italic == 1) style |= FontStyle.Italic;
            if (underline == 1) style |= FontStyle.Underline;
            int argb;
            Color color = int.TryParse(colorCode, out argb) && argb != 0 ? Color.FromArgb(argb) : Color.Black;
            pages[pages.Count - 1].Add(new TextItem
            {
                Text = text,
                XMM = (float)xmm,
                YMM = (float)ymm,
                WidthMM = width * 25.4f / 96f,
                FontName = fontName,
                FontSize = fontSize <= 0 ? 10 : fontSize,
                Style = style,
                Align = (short)align,
                Color = color
            });
        }

        public static void newPage()
        {
            pages.Add(new List<TextItem>());
        }

        /// <summary>Prints the collected pages on the printer set by setPrinter.</summary>
        public static void endDoc()
        {
            List<List<TextItem>> job = pages;
            pages = new List<List<TextItem>>();
            int pageIndex = 0;
            using (PrintDocument doc = new PrintDocument())
            {
                doc.PrinterSettings.PrinterName = printerName;
                doc.DocumentName = "DotMatrix";
                if (paperWidthMM > 0 && paperHeightMM > 0)
                {
                    doc.DefaultPageSettings.PaperSize = new PaperSize("Custom", (int)(paperWidthMM / 25.4f * 100f), (int)(paperHeightMM / 25.4f * 100f));
                }
                doc.DefaultPageSettings.Landscape = paperLandscape;
                doc.PrintPage += (sender, e) =>
                {
                    // The page is drawn in the printer graphics' own unit, hundredths of an inch.
                    const float unit = 100f / 25.4f;
                    if (pageIndex < job.Count)
                    {
                        foreach (TextItem item in job[pageIndex])
                        {
                            using (Font font = new Font(item.FontName, item.FontSize, item.Style))
                            using (SolidBrush brush = new SolidBrush(item.Color))
                            using (StringFormat format = new StringFormat())
                            {
                                float x = item.XMM;
                                if (item.Align == 2 || item.Align == 3)
                                {
                                    format.Alignment = item.Align == 2 ? StringAlignment.Far : StringAlignment.Center;
                                    x = item.Align == 2 ? item.XMM + item.WidthMM : item.XMM + item.WidthMM / 2;
                                }
                                e.Graphics.DrawString(item.Text, font, brush, x * unit, item.YMM * unit, format);
                            }
                        }
                    }
                    pageIndex++;
                    e.HasMorePages = pageIndex < job.Count;
                };
                doc.Print();
            }
        }

        /// <summary>The fonts the printer offers (all fonts installed for the driver).</summary>
        public static Array getFontList(ref string PrinterName)
        {
            using (InstalledFontCollection fonts = new InstalledFontCollection())
            {
                string[] names = new string[fonts.Families.Length];
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = fonts.Families[i].Name;
                }
                return names;
            }
        }
    }
}
