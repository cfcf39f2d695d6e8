/*
 * Produces a barcode or QR image for a value. It builds a one-off settings row and passes it, with
 * the value, to the print-design barcode settings class, then returns that object's BarcodeImage.
 * The query against the settings table only supplies the column layout; none of its data is read.
 */
using System.Data;
using System.Drawing;
using GarreDor.Common;

namespace PrjPrinter
{
    public static class Barcode
    {
        public static Image GenerateQRCode(string pdbs_qr_size, float pdbs_xdimension, string barcodevalue, string Strtype = "QR", decimal barheight = 0m)
        {
            DataTable dtSetting = new DatabaseUtil().ExecuteQuery("select top 1 pdbs_id, pdbs_pdh_id, pdbs_pdd_id, pdbs_type, pdbs_show_text, pdbs_qr_size, pdbs_xdimension, pdbs_barheight, pdbs_prefix_suffix, pdbs_character_length, pdbs_character from print_desing_barcode_setting with(nolock)");
            foreach (DataColumn col in dtSetting.Columns)
            {
                col.ReadOnly = false;
            }
            // The new row stays detached from the table. Columns with no matching parameter get
            // fixed values: text hidden, empty prefix and suffix, and zero length.
            DataRow dr = dtSetting.NewRow();
            dr["pdbs_id"] = 0;
            dr["pdbs_pdh_id"] = 0;
            dr["pdbs_pdd_id"] = 0;
            dr["pdbs_type"] = Strtype;
            dr["pdbs_show_text"] = 0;
            dr["pdbs_qr_size"] = pdbs_qr_size;
            dr["pdbs_xdimension"] = pdbs_xdimension;
            dr["pdbs_barheight"] = barheight;
            dr["pdbs_prefix_suffix"] = "";
            dr["pdbs_character_length"] = 0;
            dr["pdbs_character"] = " ";
            Calleria.PrintDesign.SetPrintDesignBarcodeSettingVariables barcodeSetting = new Calleria.PrintDesign.SetPrintDesignBarcodeSettingVariables(dr, barcodevalue);
            return barcodeSetting.BarcodeImage;
        }
    }
}
