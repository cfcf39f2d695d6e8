using System;
using System.Drawing;
using System.Drawing.Printing;

namespace PrjPrinter
{
    /// <summary>
    /// Print controller of the laser prints: the page is drawn in hundredths of an inch, the unit of
    /// the paper size, as a Windows printer page is. Mono's PostScript printer page (libgdiplus, sent to
    /// CUPS) converts shapes and pictures from that unit but places text 1 unit = 1 point and ignores
    /// PageScale; in points with a 72/100 world scale every item, text included, lands where the PDF
    /// export puts it, scaled to the paper.
    /// </summary>
    public class PrinterPageUnits : StandardPrintController
    {
        public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
        {
            Graphics graphics = base.OnStartPage(document, e);
            if (Environment.OSVersion.Platform == PlatformID.Unix && graphics != null)
            {
                // Mono hands out the same Graphics for every page, so the scale is set anew.
                graphics.ResetTransform();
                graphics.PageUnit = GraphicsUnit.Point;
                graphics.ScaleTransform(72f / 100f, 72f / 100f);
            }
            return graphics;
        }
    }
}
