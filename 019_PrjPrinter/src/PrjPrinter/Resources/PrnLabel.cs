using System.Windows.Forms;

namespace PrjPrinter.Resources
{
    /// <summary>
    /// One item on the design surface (field, label, line, box, summary or summary column) with the
    /// print settings that are saved to PrePrint_Details with it.
    /// </summary>
    public class PrnLabel : Label
    {
        /// <summary>
        /// GDI+ text, as the print draws it. Mono's GDI-style text sizes a bordered, auto-sized label
        /// without its border and then draws no caption in it.
        /// </summary>
        public PrnLabel()
        {
            UseCompatibleTextRendering = true;
        }

        /// <summary>"Field", "Label", "Horizontal Line", "Vertical Line", "Box" or "Summary".</summary>
        public string FieldType { get; set; } = "";
        /// <summary>PPD_FieldIndex of the saved item; 0 until it is saved.</summary>
        public int ID { get; set; }
        /// <summary>Print length in characters (PPD_textlengh).</summary>
        public int Length { get; set; }
        /// <summary>Section number: 1 paper header, 2 details, 3 paper footer, 4 page header, 5 page footer, 6 acknowledgement.</summary>
        public int Section { get; set; }
        /// <summary>ID of the summary block a summary column belongs to; 0 for other items.</summary>
        public int ParentID { get; set; }
        /// <summary>Query id of a summary block (PPD_QryID).</summary>
        public int QryID { get; set; }
        /// <summary>Barcode/QR size or alignment setting (PPD_FieldAlaingMent).</summary>
        public string FieldAlaingMent { get; set; } = "";
        /// <summary>Printer font name used in the dot-matrix modes.</summary>
        public string DotMatrixfnt { get; set; }
        /// <summary>Number of decimals (PPD_decimalformat).</summary>
        public int NumFormat { get; set; }
        /// <summary>Spaces before the item in manual-spacing dot-matrix profiles (PPD_FntSpace).</summary>
        public int FrontSpace { get; set; }
        /// <summary>"0", "1" or the column whose zero value skips printing (PPD_Skipprnt).</summary>
        public string SkipPrint { get; set; } = "0";
        public bool WordDrop { get; set; }
        public bool GroupTotal { get; set; }
        /// <summary>Stored text of the item (PPD_FieldText).</summary>
        public string InputValue { get; set; } = "";
        /// <summary>The summary block a summary column sits in.</summary>
        public object ObjParent { get; set; }
        /// <summary>Image of a box (PPD_ImageData).</summary>
        public byte[] BKimage { get; set; }
    }
}
