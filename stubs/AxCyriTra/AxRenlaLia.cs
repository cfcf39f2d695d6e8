// Stand-in for the ActiveX barcode control (AxCyriTra.AxRenlaLia, 003_AxCyriTra/010_CyriTra), which
// needs COM and Windows. It keeps the properties its caller sets and draws Picture with ZXing.Net.
using System;
using System.Collections.Generic;
using System.Drawing;
using CyriTra;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace AxCyriTra
{
    public class AxRenlaLia : IDisposable
    {
        // Dots per inch of the picture; the control drew at screen resolution.
        private const float Dpi = 96f;

        public string Barcode { get; set; } = "";
        public bool BarcodeTextStretch { get; set; }
        public bool BarcodeTextVisible { get; set; }
        public enumUNIT_OF_MEASURE UnitOfMeasure { get; set; } = enumUNIT_OF_MEASURE.enumMM;
        public enumSYMBOLOGY Symbology { get; set; } = enumSYMBOLOGY.enumCODE128;
        public enumQRCODE_SIZE QRCodeSize { get; set; }
        public enumBAR_RATIO WideToNarrowRatio { get; set; }
        public enumQRCODE_ERROR_CORRECTION_LEVEL QRCodeErrorCorrectionLevel { get; set; } = enumQRCODE_ERROR_CORRECTION_LEVEL.enumQRCode_LEVEL_L_7percent;
        public float BarHeight { get; set; } = 10f;
        public float XDimension { get; set; } = 0.33f;

        /// <summary>The ActiveX control needed its window before use; nothing to create here.</summary>
        public void CreateControl()
        {
        }

        /// <summary>The control (an AxHost) released its window and COM object here; nothing to release.</summary>
        public void Dispose()
        {
        }

        private static int ToDots(float mm)
        {
            return Math.Max(1, (int)Math.Round(mm * Dpi / 25.4f));
        }

        /// <summary>The barcode of Barcode drawn with the current settings.</summary>
        public Image Picture
        {
            get
            {
                int module = ToDots(XDimension);
                var hints = new Dictionary<EncodeHintType, object>();
                BarcodeFormat format;
                int width = 0, height;
                if (Symbology == enumSYMBOLOGY.enumQRCode2005)
                {
                    format = BarcodeFormat.QR_CODE;
                    hints[EncodeHintType.ERROR_CORRECTION] = ErrorCorrectionLevel.L;
                    hints[EncodeHintType.CHARACTER_SET] = "UTF-8";
                    hints[EncodeHintType.MARGIN] = 1;
                    if ((int)QRCodeSize > 0)
                    {
                        hints[EncodeHintType.QR_VERSION] = (int)QRCodeSize;
                    }
                    height = 0;
                }
                else
                {
                    format = Symbology == enumSYMBOLOGY.enumCODE93 ? BarcodeFormat.CODE_93 : BarcodeFormat.CODE_128;
                    if (Symbology == enumSYMBOLOGY.enumCODE128A) hints[EncodeHintType.FORCE_CODE_SET] = "A";
                    if (Symbology == enumSYMBOLOGY.enumCODE128B) hints[EncodeHintType.FORCE_CODE_SET] = "B";
                    if (Symbology == enumSYMBOLOGY.enumCODE128C) hints[EncodeHintType.FORCE_CODE_SET] = "C";
                    hints[EncodeHintType.MARGIN] = 10;
                    height = ToDots(BarHeight);
                }
                BitMatrix matrix = new MultiFormatWriter().encode(Barcode, format, width, height, hints);
                // The matrix is drawn module by module: QR modules and 1-D bars are each "module" dots wide.
                int rows = format == BarcodeFormat.QR_CODE ? matrix.Height : 1;
                int pixelHeight = format == BarcodeFormat.QR_CODE ? matrix.Height * module : height;
                Bitmap bmp = new Bitmap(matrix.Width * module, pixelHeight);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    for (int y = 0; y < rows; y++)
                    {
                        for (int x = 0; x < matrix.Width; x++)
                        {
                            if (matrix[x, y])
                            {
                                if (rows == 1)
                                    g.FillRectangle(Brushes.Black, x * module, 0, module, pixelHeight);
                                else
                                    g.FillRectangle(Brushes.Black, x * module, y * module, module, module);
                            }
                        }
                    }
                }
                return bmp;
            }
        }
    }
}
