// Stands in for CoolPrintPreviewDialog (a published WinForms print preview dialog, on no package
// feed): the framework's PrintPreviewDialog does the same job.
using System.Windows.Forms;

namespace ReportControl
{
    public class CoolPrintPreviewDialog : PrintPreviewDialog
    {
    }
}
