/*
 * Plain data holders used to carry product lines and customer details for the mobile views. They
 * have no behaviour: callers fill and read the public fields directly. Quantities, prices, totals
 * and stock are decimals, while most other values, including counts and amounts, are kept as
 * strings.
 */
using System.Web;

public class MobileProductDetails
{

    public int Row_Number;

    public string Product_Code;

    public string Product_Name;

    public decimal Quantity;

    public string Free;

    public string Offer;

    public decimal Price;

    public decimal MRP;

    public decimal Total;

    public string Tax;

    public string CompanyID;

    public decimal Stock;

    public string Prod_Expiry_Age;

    public string Cmp_Shortname;

    public string Prod_Alternatecode;

    public string Boxpack;

    public string Prod_Minbillqty;

    public string ConfigQty;

    public string MFR;

}

/// <summary>
/// Customer details. Outstandingamount and Noofbills are strings, so any arithmetic on them needs
/// parsing first; visible is the only non-string field.
/// </summary>
public class MobileCustomerInformation
{

    public string Address;

    public string Company;

    public string Area;

    public string Mobile;

    public string Outstandingamount;

    public string Executive;

    public string Place;

    public string Pincode;

    public string Noofbills;

    public bool visible;

    public string Onaccount;

}
