/*
 * Carries company header text, plus a visibility flag for each of name, centred name, street,
 * pincode and phone, as plain properties with no logic.
 */
using System.Web;

/// <summary>
/// Summary description for CompanyInfo
/// </summary>
public class CompanyInfo
{
       /// <summary>
       /// All flags default to false and all text properties to null until assigned.
       /// </summary>
       public bool lblCmpyName_Visible { get; set; }
       public bool lblCmpyNameCenter_Visible { get; set; }
       public bool lblStreet_Visible { get; set; }
       public bool lblPincode_Visible { get; set; }
       public bool labPhonenumber_Visible { get; set; }  
       public string lblCmpyName { get; set; }
       public string lblCmpyNameCenter { get; set; }
       public string lblStreet { get; set; }
       public string lblPincode { get; set; }
       public string labPhonenumber { get; set; }       
}
