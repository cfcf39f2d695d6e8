using System;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace PrjPrinter
{
    /// <summary>Print preview window of the designer (bill preview before printing).</summary>
    public class CustomPrintPreviewDialog : PrintPreviewDialog
    {
        private PrintController documentController;

        public CustomPrintPreviewDialog()
        {
            this.UseAntiAlias = true;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible && Document != null)
            {
                documentController = Document.PrintController;
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Mono's preview leaves its preview controller on the document, so a later Print() would
        /// only preview again: the document gets its own controller back.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (Document != null && documentController != null)
            {
                Document.PrintController = documentController;
            }
            base.OnFormClosed(e);
        }
    }
}
