/*
 * Defines the fixed option sets a barcode renderer is configured with: symbology, matrix and QR
 * sizes, error correction, quiet zone width, alignment, orientation, outline style, check
 * character and unit of measure. Every enum carries a GuidAttribute, so a COM export gives each
 * type a fixed identifier. Every member also has an explicit integer, because interop callers pass
 * these raw numbers rather than names. Renumbering or reordering members changes what existing
 * callers mean.
 */
namespace CyriTra
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security;

    /// <summary>
    /// Nine positions are numbered row by row from 1, so value = row * 3 + column + 1 with
    /// zero-based row and column. For example, Middle_Center is 1 * 3 + 1 + 1 = 5. No member is
    /// defined at 0.
    /// </summary>
    [Guid("28B8F425-2928-4E50-8BCF-6DB76C624798")]
    public enum enumCONTROL_ALIGNMENT
    {
        Top_Left_Align = 1,
        Top_Center_Align = 2,
        Top_Right_Align = 3,
        Middle_Left_Align = 4,
        Middle_Center_Align = 5,
        Middle_Right_Align = 6,
        Bottom_Left_Align = 7,
        Bottom_Center_Align = 8,
        Bottom_Right_Align = 9,
    }

    [Guid("9998C7B8-6FD4-4022-8CA2-301948C4D217")]
    public enum enumDATAMATRIX_SIZE
    {
        /// <summary>
        /// Zero asks for automatic sizing. Values 1 to 24 are square symbols in ascending size and
        /// 25 to 30 are rectangular ones, so a larger value does not mean a larger symbol: 8x18
        /// (25) is far smaller than 144x144 (24).
        /// </summary>
        DataMatrixSize_Auto = 0,
        DataMatrixSize_10x10 = 1,
        DataMatrixSize_12x12 = 2,
        DataMatrixSize_14x14 = 3,
        DataMatrixSize_16x16 = 4,
        DataMatrixSize_18x18 = 5,
        DataMatrixSize_20x20 = 6,
        DataMatrixSize_22x22 = 7,
        DataMatrixSize_24x24 = 8,
        DataMatrixSize_26x26 = 9,
        DataMatrixSize_32x32 = 10,
        DataMatrixSize_36x36 = 11,
        DataMatrixSize_40x40 = 12,
        DataMatrixSize_44x44 = 13,
        DataMatrixSize_48x48 = 14,
        DataMatrixSize_52x52 = 15,
        DataMatrixSize_64x64 = 16,
        DataMatrixSize_72x72 = 17,
        DataMatrixSize_80x80 = 18,
        DataMatrixSize_88x88 = 19,
        DataMatrixSize_96x96 = 20,
        DataMatrixSize_104x104 = 21,
        DataMatrixSize_120x120 = 22,
        DataMatrixSize_132x132 = 23,
        DataMatrixSize_144x144 = 24,
        DataMatrixSize_8x18 = 25,
        DataMatrixSize_8x32 = 26,
        DataMatrixSize_12x26 = 27,
        DataMatrixSize_12x36 = 28,
        DataMatrixSize_16x36 = 29,
        DataMatrixSize_16x48 = 30,
    }

    [Guid("521BE3D5-398A-47DC-8CD7-72FF3CA2C945")]
    public enum enumOPTIONAL_CHECK
    {
        /// <summary>
        /// Zero leaves the check character out, and the two nonzero values differ only in where it
        /// appears.
        /// </summary>
        No_Check_Char = 0,
        Barcode_Only = 1,
        Barcode_And_Text = 2,
    }

    [Guid("0E8A7873-6B67-4A7F-80D1-8E9B40966662")]
    public enum enumORIENTATION
    {
        /// <summary>
        /// Each value equals its rotation in degrees, so the number can serve directly as an angle.
        /// Only these four right angles are members.
        /// </summary>
        Degrees_0 = 0,
        Degrees_90 = 90,
        Degrees_180 = 180,
        Degrees_270 = 270,
    }

    [Guid("39F1B78E-F56D-43B1-8492-E209FC8BB0A9")]
    public enum enumOUTLINE_STYLE
    {
        /// <summary>
        /// Solid is 0, so a zero-initialized field of this type means a solid outline.
        /// </summary>
        Solid_Outline = 0,
        Dash_Outline = 1,
        LongDash_Outline = 2,
        Dot_Outline = 3,
    }

    [Guid("7FA23FC4-BD17-4BCE-A36D-B0D02C92573F")]
    public enum enumPDF417_ERROR_CORRECTION_LEVEL
    {
        /// <summary>
        /// Auto is 9, outside the 0 to 8 span of explicit levels. A range check for 0..8 therefore
        /// excludes Auto, and it must be tested separately.
        /// </summary>
        ECLevel_Auto = 9,
        ECLevel_0 = 0,
        ECLevel_1 = 1,
        ECLevel_2 = 2,
        ECLevel_3 = 3,
        ECLevel_4 = 4,
        ECLevel_5 = 5,
        ECLevel_6 = 6,
        ECLevel_7 = 7,
        ECLevel_8 = 8,
    }

    [Guid("69102DE0-9551-40C9-AF30-1F73AAEC4B03")]
    public enum enumPDF417_ROW_HEIGHT
    {
        /// <summary>
        /// Each value equals the multiplier it names, from 2 to 6. No member is defined at 0 or 1.
        /// </summary>
        RowHeight_2x = 2,
        RowHeight_3x = 3,
        RowHeight_4x = 4,
        RowHeight_5x = 5,
        RowHeight_6x = 6,
    }

    [Guid("BA9E242B-4331-42D3-BC45-9D2310C52BCA")]
    public enum enumQRCODE_ERROR_CORRECTION_LEVEL
    {
        /// <summary>
        /// The four levels are numbered 1 to 4 in the order L, M, Q, H, starting at 1 rather than
        /// 0.
        /// </summary>
        ECLevel_L = 1,
        ECLevel_M = 2,
        ECLevel_Q = 3,
        ECLevel_H = 4,
    }

    [Guid("06845EBA-B53E-4956-B733-262EED251771")]
    public enum enumQRCODE_SIZE
    {
        /// <summary>
        /// Value n names a square of side 17 + 4n modules: 1 gives 21, 10 gives 57 and 40 gives
        /// 177. There is no automatic member at 0.
        /// </summary>
        QRCodeSize_21x21 = 1,
        QRCodeSize_25x25 = 2,
        QRCodeSize_29x29 = 3,
        QRCodeSize_33x33 = 4,
        QRCodeSize_37x37 = 5,
        QRCodeSize_41x41 = 6,
        QRCodeSize_45x45 = 7,
        QRCodeSize_49x49 = 8,
        QRCodeSize_53x53 = 9,
        QRCodeSize_57x57 = 10,
        QRCodeSize_61x61 = 11,
        QRCodeSize_65x65 = 12,
        QRCodeSize_69x69 = 13,
        QRCodeSize_73x73 = 14,
        QRCodeSize_77x77 = 15,
        QRCodeSize_81x81 = 16,
        QRCodeSize_85x85 = 17,
        QRCodeSize_89x89 = 18,
        QRCodeSize_93x93 = 19,
        QRCodeSize_97x97 = 20,
        QRCodeSize_101x101 = 21,
        QRCodeSize_105x105 = 22,
        QRCodeSize_109x109 = 23,
        QRCodeSize_113x113 = 24,
        QRCodeSize_117x117 = 25,
        QRCodeSize_121x121 = 26,
        QRCodeSize_125x125 = 27,
        QRCodeSize_129x129 = 28,
        QRCodeSize_133x133 = 29,
        QRCodeSize_137x137 = 30,
        QRCodeSize_141x141 = 31,
        QRCodeSize_145x145 = 32,
        QRCodeSize_149x149 = 33,
        QRCodeSize_153x153 = 34,
        QRCodeSize_157x157 = 35,
        QRCodeSize_161x161 = 36,
        QRCodeSize_165x165 = 37,
        QRCodeSize_169x169 = 38,
        QRCodeSize_173x173 = 39,
        QRCodeSize_177x177 = 40,
    }

    [Guid("882B9869-D57F-4800-B9E2-29D833C7D138")]
    public enum enumQUIET_ZONE
    {
        /// <summary>
        /// Values 0 and 1 are None and Auto, so a fixed width of N multiples is stored as N + 1.
        /// For example, Zone_1x is 2 and Zone_20x is 21.
        /// </summary>
        Zone_None = 0,
        Zone_Auto = 1,
        Zone_1x = 2,
        Zone_2x = 3,
        Zone_3x = 4,
        Zone_4x = 5,
        Zone_5x = 6,
        Zone_6x = 7,
        Zone_7x = 8,
        Zone_8x = 9,
        Zone_9x = 10,
        Zone_10x = 11,
        Zone_11x = 12,
        Zone_12x = 13,
        Zone_13x = 14,
        Zone_14x = 15,
        Zone_15x = 16,
        Zone_16x = 17,
        Zone_17x = 18,
        Zone_18x = 19,
        Zone_19x = 20,
        Zone_20x = 21,
    }

    [Guid("3884DAC8-F7D9-4963-85CA-779428D93B53")]
    public enum enumSYMBOLOGY
    {
        /// <summary>
        /// Postal symbologies occupy 17 to 19, and the two-dimensional PDF417, DataMatrix and
        /// QR_Code are the last three values, 20 to 22.
        /// </summary>
        Code_39 = 0,
        Code_39_Extended = 1,
        Code_128_A = 2,
        Code_128_B = 3,
        Code_128_C = 4,
        Code_128_Auto = 5,
        GS1_128 = 6,
        Interleaved_2of5 = 7,
        Standard_2of5 = 8,
        Code_93 = 9,
        Code_11 = 10,
        Codabar = 11,
        MSI_Plessey = 12,
        UPC_A = 13,
        UPC_E = 14,
        EAN_13 = 15,
        EAN_8 = 16,
        IntelligentMail = 17,
        PostNet = 18,
        RoyalMail = 19,
        PDF417 = 20,
        DataMatrix = 21,
        QR_Code = 22,
    }

    [Guid("31C3621F-2FEB-448A-9DD3-F988C652F350")]
    public enum enumUNIT_OF_MEASURE
    {
        Unit_HiMetric = 0,
        Unit_Mil = 1,
        Unit_Twip = 2,
        Unit_Inch = 3,
        Unit_Millimeter = 4,
        Unit_Centimeter = 5,
        Unit_Point = 6,
        /// <summary>
        /// Values 7 to 17 are device dots at fixed printer resolutions rising from 96 to 609 dpi,
        /// while 0 to 6 are physical and typographic units.
        /// </summary>
        Unit_DotAt96dpi = 7,
        Unit_DotAt150dpi = 8,
        Unit_DotAt203dpi = 9,
        Unit_DotAt240dpi = 10,
        Unit_DotAt300dpi = 11,
        Unit_DotAt305dpi = 12,
        Unit_DotAt400dpi = 13,
        Unit_DotAt406dpi = 14,
        Unit_DotAt480dpi = 15,
        Unit_DotAt600dpi = 16,
        Unit_DotAt609dpi = 17,
    }
}
