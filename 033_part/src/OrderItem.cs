/*
 * Loads one sales order's lines together with customer, product, price, tax and billed quantities.
 * It also projects a line table down to its code and quantity columns, renamed C and Q. getList
 * returns the database result as received, while the SetCAndQColumn overloads build a new table
 * and leave the source table unchanged.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
/// <summary>
/// Contains methods to get product details from database for html table
/// </summary>
public class OrderItem
{

    /// <summary>
    /// To get orderitem from host using sequence no 
    /// </summary>
    /// <param name="argumentCollection">array with sequence no and table name</param>
    /// <param name="sqlConnectionString">sql connection to retrieve order against sequence no and tablename</param>
    /// <returns>return order table  </returns>
    public DataSet getList(string argumentCollection, string sqlConnectionString)
    {

        // The string is split on ';' into the values bound to @arg0, @arg1 and @arg2, which are
        // compared with the order sequence number, transaction year and company id, so they must
        // come in that order. Billed quantities come from a left join and read 0 when no billed
        // row exists. That join matches on the web order number for visit types VD and VP, and on
        // the sequence number otherwise. Tax is total times the percentage over 100: rate 50 and
        // quantity 4 at 12 percent give a total of 200 and a tax of 24. Bill dates use style 105,
        // day-month-year.
        DataSet dtrow = WebCommon.refreshdata("select cm.Cus_Name,cm.Cus_GSTNO, sod_sno as Row_Number, sod.sod_product_code as Product_Code, pm.Prod_Name as Product_Name, sod.sod_qty as Quantity, sod.sod_free as Free, isnull(sobd.sobd_billed_qty,0) as billed_qty, isnull(sobd.sobd_billed_free_qty,0) as billed_free_qty, pm.prod_offer as Offer, pm.prod_recent_salrate as Price, pm.prod_recent_mrp as MRP, (pm.prod_recent_salrate * sod.sod_qty) as total, pm.Prod_Tax_vat as TaxPer,(((pm.prod_recent_salrate * sod.sod_qty) * pm.Prod_Tax_vat) /100) as Tax, pm.Prod_CompanyID as CompanyID, pm.Prod_totalstock as Stock, sod.sod_billno, sod.sod_tranyear, sod.sod_CompanyID ,soh_visittype, soh_seqno, soh_weborderno,convert(nvarchar(10), sod.sod_billdate,105) as sod_billdate from SalesOrder_detail as sod inner join salesorder_header as soh on soh.soh_seqno=sod.sod_seqno and soh.soh_CompanyID=sod.sod_CompanyID and soh.soh_tranyear=sod.sod_tranyear inner join Product_Master as pm on pm.Prod_Code=sod.sod_product_code left join salesorder_billed_detail as sobd on sobd.sobd_sno=sod.sod_sno and sobd.sobd_seqno= case when soh.soh_visittype in('VD','VP') then soh.soh_weborderno else cast(sod.sod_seqno  as varchar) end and sobd.sobd_product_code=sod.sod_product_code and sobd.sobd_tranyear=sod.sod_tranyear and sobd.sobd_companyid=soh.soh_CompanyID  inner join customer_master cm on cm.cus_code=soh.soh_customercode where sod.sod_seqno=@arg0 and sod.sod_tranyear='@arg1' and sod.sod_CompanyID = @arg2", argumentCollection.Split(';'), sqlConnectionString);

        return dtrow;
    }

    /// <summary>
    /// To get Rename dataTable columns
    /// </summary>
    /// <param name="dt">Dataset Table</param>
    /// <returns>DataTable</returns>
    public DataTable SetCAndQColumn(DataTable dt)
    {
        DataTable newDt = dt;
        DataView view = new DataView(dt);
        // ToTable with distinct set to false copies every row but only these two columns, so the
        // renaming below never touches dt; a column name that is absent makes it throw.
        newDt = view.ToTable("Selected", false, "Product_Code", "Quantity");
        newDt.Columns["Product_Code"].ColumnName = "C";
        newDt.Columns["Quantity"].ColumnName = "Q";

        return newDt;

    }

    /// <summary>
    /// To get C ( Code) and Q ( Quantity) value from given dataset. and rename the column header *C , *Q 
    /// </summary>
    /// <param name="dt">Dataset Table</param>
    /// <param name="ProdcutCode_ColumnName">Product Code Column Header</param>
    /// <param name="ProductQty_ColumnName">Product Qty Column Header</param>
    /// <returns></returns>
    public DataTable SetCAndQColumn(DataTable dt, string ProdcutCode_ColumnName, string ProductQty_ColumnName)
    {
        DataTable newDt = dt;
        DataView view = new DataView(dt);
        // The caller's column names must exist in dt; the renamed copy keeps dt's row order and
        // duplicates.
        newDt = view.ToTable("Selected", false, ProdcutCode_ColumnName, ProductQty_ColumnName);
        newDt.Columns[ProdcutCode_ColumnName].ColumnName = "C";
        newDt.Columns[ProductQty_ColumnName].ColumnName = "Q";

        return newDt;

    }

}
