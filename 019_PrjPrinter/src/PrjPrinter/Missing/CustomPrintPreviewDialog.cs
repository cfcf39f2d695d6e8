using System.Windows.Forms;

namespace PrjPrinter
{
    /// <summary>Print preview window of the designer (bill preview before printing).</summary>
    public class CustomPrintPreviewDialog : PrintPreviewDialog
    {
        public CustomPrintPreviewDialog()
        {
            this.UseAntiAlias = true;
        }
    }
}
