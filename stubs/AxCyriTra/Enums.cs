// Stand-in for the enums of the ActiveX barcode control's type library (010_CyriTra), under the
// names its caller (019 Calleria/PrintDesign/Barcode.cs) uses: only the members it sets.
namespace CyriTra
{
    public enum enumUNIT_OF_MEASURE
    {
        enumMM = 4,
    }

    public enum enumSYMBOLOGY
    {
        enumCODE128A = 2,
        enumCODE128B = 3,
        enumCODE128C = 4,
        enumCODE128 = 5,
        enumCODE93 = 9,
        enumQRCode2005 = 22,
    }

    /// <summary>Version n gives 17 + 4n modules per side.</summary>
    public enum enumQRCODE_SIZE
    {
        enumQRCode_Size_21 = 1,
        enumQRCode_Size_25 = 2,
        enumQRCode_Size_29 = 3,
        enumQRCode_Size_33 = 4,
        enumQRCode_Size_37 = 5,
        enumQRCode_Size_41 = 6,
        enumQRCode_Size_45 = 7,
        enumQRCode_Size_49 = 8,
        enumQRCode_Size_53 = 9,
        enumQRCode_Size_57 = 10,
        enumQRCode_Size_61 = 11,
        enumQRCode_Size_65 = 12,
        enumQRCode_Size_69 = 13,
        enumQRCode_Size_73 = 14,
        enumQRCode_Size_77 = 15,
        enumQRCode_Size_81 = 16,
        enumQRCode_Size_85 = 17,
        enumQRCode_Size_89 = 18,
        enumQRCode_Size_93 = 19,
        enumQRCode_Size_97 = 20,
        enumQRCode_Size_101 = 21,
        enumQRCode_Size_105 = 22,
        enumQRCode_Size_109 = 23,
        enumQRCode_Size_113 = 24,
        enumQRCode_Size_117 = 25,
        enumQRCode_Size_121 = 26,
        enumQRCode_Size_125 = 27,
        enumQRCode_Size_129 = 28,
        enumQRCode_Size_133 = 29,
        enumQRCode_Size_137 = 30,
        enumQRCode_Size_141 = 31,
        enumQRCode_Size_145 = 32,
        enumQRCode_Size_149 = 33,
        enumQRCode_Size_153 = 34,
        enumQRCode_Size_157 = 35,
        enumQRCode_Size_161 = 36,
        enumQRCode_Size_165 = 37,
        enumQRCode_Size_169 = 38,
        enumQRCode_Size_173 = 39,
        enumQRCode_Size_177 = 40,
    }

    public enum enumBAR_RATIO
    {
        enumWN20 = 0,
    }

    public enum enumQRCODE_ERROR_CORRECTION_LEVEL
    {
        enumQRCode_LEVEL_L_7percent = 1,
    }
}
