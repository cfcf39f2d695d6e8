/*
 * Turns one configuration row and a data string into a barcode picture. Barcode.Types and
 * Barcode.QRSize supply the option strings that the SetPrintDesignBarcodeSettingVariables
 * constructor compares against, so the lists and those comparisons must stay in step. The
 * constructor reads the pdbs_ columns from the DataRow and pads the data. It then sets up an
 * AxRenlaLia object for either a QR or a linear symbology, copies its Picture into BarcodeImage
 * and disposes the object. BarcodeImage is the only state a caller reads afterwards.
 */
using System;
using System.Collections.Generic;
using CyriTra;
using AxCyriTra;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

namespace Calleria.PrintDesign
{
    /// <summary>
    /// Holds only static lists of option text and keeps no state between calls.
    /// </summary>
    public static class Barcode
    {
        /// <summary>
        /// Get Barcode Type List
        /// </summary>
        /// <returns>List</returns>
        public static List<string> Types()
        {
            // The constructor tests "QR" case-insensitively but matches the other names exactly
            // and case-sensitively after Trim. "CODE128" is matched by no test and reaches the
            // default branch, which selects plain CODE128.
            return new List<string> { "QR", "CODE128", "CODE128A", "CODE128B", "CODE128C", "CODE93" };
        }

        /// <summary>
        /// Get QR Size List
        /// </summary>
        /// <returns>List</returns>
        public static List<string> QRSize()
        {
            // Forty entries, 21x21 to 177x177 in steps of 4, which are the module counts of QR
            // versions 1 through 40. Each string must equal one compared in the constructor, or no
            // QR size is assigned.
            return new List<string> {"21x21","25x25","29x29","33x33","37x37","41x41","45x45","49x49","53x53","57x57","61x61","65x65","69x69","73x73","77x77","81x81","85x85","89x89","93x93","97x97","101x101","105x105","109x109","113x113","117x117","121x121","125x125","129x129","133x133","137x137","141x141","145x145","149x149","153x153","157x157","161x161","165x165","169x169","173x173","177x177"};
        }
    }

    /// <summary>
    /// Does all its work in the constructor, so an instance carries only the resulting image.
    /// </summary>
    public class SetPrintDesignBarcodeSettingVariables
    {        
        /// <summary>
        /// Barcode Image
        /// </summary>
        public Image BarcodeImage;

        /// <summary>
        /// Set Barcode Setting Variables for print
        /// </summary>
        /// <param name="dr">Set Variables value in DataRow</param>
        /// <param name="data">Print for Data</param>
        public SetPrintDesignBarcodeSettingVariables(DataRow dr, string data)
        {
            // Declared outside the try so that the finally block can dispose it even when setup
            // throws part way through.
            AxRenlaLia objBarcode = null;
            try
            {
                objBarcode = new AxRenlaLia();
                // Column values are read with ToString. Convert.ToSingle and Convert.ToInt32 parse
                // with the current culture and throw FormatException on non-numeric or empty text,
                // so a bad row stops construction before any padding is applied.
                string barcodeType = dr["pdbs_type"].ToString();
                string QRSize = dr["pdbs_qr_size"].ToString();
                float xDimension = Convert.ToSingle(dr["pdbs_xdimension"].ToString());
                float barHeight = Convert.ToSingle(dr["pdbs_barheight"].ToString());
                
                string paddingType = dr["pdbs_prefix_suffix"].ToString();
                int paddingLength = Convert.ToInt32(dr["pdbs_character_length"].ToString());
                // Convert.ToChar accepts a one-character string; a column holding a string of any
                // other length throws.
                char paddingChar = Convert.ToChar(dr["pdbs_character"]);

                objBarcode.CreateControl();
                
                // Padding applies only for a positive length, so zero or a negative value leaves
                // data unchanged. Example: with length 3, character '0' and data "123", type "p"
                // gives "000123" and type "s" gives "123000". Any other type text, after Trim and
                // lower-casing, adds nothing.
                if (paddingLength > 0)
                {
                    string paddingValue = new string(paddingChar, paddingLength);
                    if (paddingType.Trim().ToLower().Equals("p"))
                    {                        
                        data = paddingValue + data;
                    }
                    else if (paddingType.Trim().ToLower().Equals("s"))
                    {
                        data = data + paddingValue;
                    }
                }

                
                // The padded string is what gets encoded, and the text under the symbol is
                // switched off. UnitOfMeasure is set here, before BarHeight and XDimension are
                // assigned below.
                objBarcode.Barcode = data;
                objBarcode.BarcodeTextStretch = false;
                objBarcode.BarcodeTextVisible = false;
                objBarcode.UnitOfMeasure = enumUNIT_OF_MEASURE.enumMM;

                // Only this test upper-cases the type, so "qr" selects QR. The linear branch
                // compares trimmed text case-sensitively, so a lower-case "code93" falls through
                // to CODE128.
                if (barcodeType.ToUpper().Equals("QR"))
                {
                    objBarcode.Symbology = enumSYMBOLOGY.enumQRCode2005;

                    // QRSize is compared exactly, with no trim or case change. A value that
                    // matches none of these strings leaves QRCodeSize unassigned by this code.
                    if (QRSize.Equals("21x21")) 
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_21;
                    }
                    else if (QRSize.Equals("25x25"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_25;                    
                    }
                    else if (QRSize.Equals("29x29"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_29;
                    }
                    else if (QRSize.Equals("33x33"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_33;
                    }
                    else if (QRSize.Equals("37x37"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_37;
                    }
                    else if (QRSize.Equals("41x41"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_41;
                    }
                    else if (QRSize.Equals("45x45"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_45;
                    }
                    else if (QRSize.Equals("49x49"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_49;
                    }
                    else if (QRSize.Equals("53x53"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_53;
                    }
                    else if (QRSize.Equals("57x57"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_57;
                    }
                    else if (QRSize.Equals("61x61"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_61;
                    }
                    else if (QRSize.Equals("65x65"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_65;
                    }
                    else if (QRSize.Equals("69x69"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_69;
                    }
                    else if (QRSize.Equals("73x73"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_73;
                    }
                    else if (QRSize.Equals("77x77"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_77;
                    }
                    else if (QRSize.Equals("81x81"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_81;
                    }
                    else if (QRSize.Equals("85x85"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_85;
                    }
                    else if (QRSize.Equals("89x89"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_89;
                    }
                    else if (QRSize.Equals("93x93"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_93;
                    }
                    else if (QRSize.Equals("97x97"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_97;                    
                    }
                    else if (QRSize.Equals("101x101"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_101;
                    }
                    else if (QRSize.Equals("105x105"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_105;                    
                    }
                    else if (QRSize.Equals("109x109"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_109;
                    }
                    else if (QRSize.Equals("113x113"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_113;
                    }
                    else if (QRSize.Equals("117x117"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_117;
                    }
                    else if (QRSize.Equals("121x121"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_121;                    
                    }
                    else if (QRSize.Equals("125x125"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_125;
                    }
                    else if (QRSize.Equals("129x129"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_129;
                    }
                    else if (QRSize.Equals("133x133"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_133;
                    }
                    else if (QRSize.Equals("137x137"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_137;
                    }
                    else if (QRSize.Equals("141x141"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_141;
                    }
                    else if (QRSize.Equals("145x145"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_145;
                    }
                    else if (QRSize.Equals("149x149"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_149;
                    }
                    else if (QRSize.Equals("153x153"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_153;
                    }
                    else if (QRSize.Equals("157x157"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_157;
                    }
                    else if (QRSize.Equals("161x161"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_161;
                    }
                    else if (QRSize.Equals("165x165"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_165;
                    }
                    else if (QRSize.Equals("169x169"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_169;
                    }
                    else if (QRSize.Equals("173x173"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_173;
                    }
                    else if (QRSize.Equals("177x177"))
                    {
                        objBarcode.QRCodeSize = enumQRCODE_SIZE.enumQRCode_Size_177;
                    }

                    // Inside the QR branch these two settings are always enumWN20 and
                    // enumQRCode_LEVEL_L_7percent, whatever the row holds.
                    objBarcode.WideToNarrowRatio = enumBAR_RATIO.enumWN20;
                    objBarcode.QRCodeErrorCorrectionLevel = enumQRCODE_ERROR_CORRECTION_LEVEL.enumQRCode_LEVEL_L_7percent;
                }
                else
                {
                    // BarHeight from the row is used only for linear symbologies. QR ignores
                    // pdbs_barheight, but the column is still parsed above and must be numeric.
                    objBarcode.BarHeight = barHeight;

                    if (barcodeType.Trim().Equals("CODE128A"))
                    {
                        objBarcode.Symbology = enumSYMBOLOGY.enumCODE128A;
                    }
                    else if (barcodeType.Trim().Equals("CODE128B"))
                    {
                        objBarcode.Symbology = enumSYMBOLOGY.enumCODE128B;
                    }
                    else if (barcodeType.Trim().Equals("CODE128C"))
                    {
                        objBarcode.Symbology = enumSYMBOLOGY.enumCODE128C;
                    }
                    else if (barcodeType.Trim().Equals("CODE93"))
                    {
                        objBarcode.Symbology = enumSYMBOLOGY.enumCODE93;
                    }
                    else
                    {
                        objBarcode.Symbology = enumSYMBOLOGY.enumCODE128;
                    }
                }

                // XDimension is set for both branches, after the symbology has been chosen.
                objBarcode.XDimension = xDimension;
                // Picture is read while objBarcode is still alive, before the finally block
                // disposes it.
                BarcodeImage = objBarcode.Picture;
            }
            catch (Exception ex)
            {
                // Any failure goes back to the caller, so no instance with a half-built image is
                // returned. The finally block still disposes objBarcode first.
                throw ex;
            }
            finally
            {
                // objBarcode is null here only if its creation threw, and this guard skips Dispose
                // in that case.
                if (objBarcode != null)
                {
                    objBarcode.Dispose();
                }
            }
        }
        
    }
}
