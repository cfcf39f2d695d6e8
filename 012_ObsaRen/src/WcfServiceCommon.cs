/*
 * Data contracts for vertical-product records: manufacturers, product masters, categories, HSN
 * entries and drugs. The ...Data and AllInfo types wrap lists of the ...List record types and add
 * an Error flag with a Message. objVerticalProductAllInfo combines all four lists with a few
 * scalar codes and a like-string. Every member sets an explicit DataMember Name equal to its
 * property name, so the wire names stay fixed even if a property is renamed.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// One manufacturer's code, name and short name, carried together with Error and Message in the
/// same object.
/// </summary>
[DataContract]
public class objVerticalProductMFRList
{
    [DataMember(Name = "vpmm_code")]
    public long vpmm_code { get; set; }

    [DataMember(Name = "vpmm_name")]
    public string vpmm_name { get; set; }

    [DataMember(Name = "vpmm_short_name")]
    public string vpmm_short_name { get; set; }

    [DataMember(Name = "Error")]
    public bool Error { get; set; }

    [DataMember(Name = "Message")]
    public string Message { get; set; }
}

/// <summary>
/// No DataMember sets Order, so the data contract serializer writes members alphabetically by name
/// rather than in declaration order.
/// </summary>
[DataContract]
public class objVerticalProductAllInfo
{
    #region [VERTICALPRODUCTTYPE]
    /// <summary>
    /// Single precision, unlike the long manufacturer code below.
    /// </summary>
    [DataMember(Name = "vpt_id")]
    public float vpt_id { get; set; }
    #endregion

    #region [VERTICALPRODUCTMANUFACTURER]
    [DataMember(Name = "vpmm_code")]
    public long vpmm_code { get; set; } 
    #endregion

    [DataMember(Name = "ProductLikeString")]
    public string ProductLikeString { get; set; }

    #region [VERTICALPRODUCTMASTER]
    /// <summary>
    /// A list left unset is serialized as null, not as an empty list, so readers must handle both.
    /// </summary>
    [DataMember(Name = "VerticalProductMasterList")]
    public List<objVerticalProductMasterList> VerticalProductMasterList { get; set; }
    #endregion

    #region [VERTICALPRODUCTCATEGORY]
    [DataMember(Name = "VerticalProductCategoryList")]
    public List<objVerticalProductCategoryList> VerticalProductCategoryList { get; set; }
    #endregion

    #region [VERTICALPRODUCTHSNMASTER]
    [DataMember(Name = "VerticalProductHSNList")]
    public List<objVerticalProductHSNList> VerticalProductHSNList { get; set; }
    #endregion

    #region [VERTICALPRODUCTDRUG]
    [DataMember(Name = "VerticalProductDrugList")]
    public List<objVerticalProductDrugList> VerticalProductDrugList { get; set; }
    #endregion

    #region [ERROR VALUES]
    [DataMember(Name = "Error")]
    public bool Error { get; set; }

    [DataMember(Name = "Message")]
    public string Message { get; set; }
    #endregion

}

[DataContract]
public class objVerticalProductCategoryList
{
    [DataMember(Name = "vpcm_code")]
    public long vpcm_code { get; set; }

    [DataMember(Name = "vpcm_name")]
    public string vpcm_name { get; set; }
}

/// <summary>
/// One product master row, with the manufacturer's code, name and short name copied in beside its
/// category, HSN, drug and rack ids.
/// </summary>
[DataContract]
public class objVerticalProductMasterList
{
    [DataMember(Name = "vpm_code")]
    public long vpm_code { get; set; }

    [DataMember(Name = "vpm_name")]
    public string vpm_name { get; set; }

    [DataMember(Name = "vpm_drugname")]
    public string vpm_drugname { get; set; }

    [DataMember(Name = "vpm_pack")]
    public string vpm_pack { get; set; }

    [DataMember(Name = "vpm_boxunit")]
    public int vpm_boxunit { get; set; }

    [DataMember(Name = "vpm_baseunit")]
    public int vpm_baseunit { get; set; }

    /// <summary>
    /// A float holds about seven significant digits, so fractional weights may not round-trip
    /// exactly.
    /// </summary>
    [DataMember(Name = "vpm_weightperunit")]
    public float vpm_weightperunit { get; set; }

    [DataMember(Name = "vpm_kom")]
    public string vpm_kom { get; set; }

    [DataMember(Name = "vpm_scheduletype")]
    public int vpm_scheduletype { get; set; }

    [DataMember(Name = "vpm_catcode")]
    public int vpm_catcode { get; set; }

    [DataMember(Name = "vpm_mfrcode")]
    public int vpm_mfrcode { get; set; }

    [DataMember(Name = "vpm_mfrshortname")]
    public string vpm_mfrshortname { get; set; }

    [DataMember(Name = "vpm_mfrname")]
    public string vpm_mfrname { get; set; }

    [DataMember(Name = "vpm_hsncode")]
    public int vpm_hsncode { get; set; }

    [DataMember(Name = "vpm_drugid")]
    public string vpm_drugid { get; set; }

    [DataMember(Name = "vpm_rackid")]
    public int vpm_rackid { get; set; }
}

[DataContract]
public class objVerticalProductHSNData
{
    #region [VERTICALPRODUCTHSNMASTER]
    /// <summary>
    /// Held as a single string next to the list of HSN entries; this type does not define its
    /// format.
    /// </summary>
    [DataMember(Name = "vphm_ids")]
    public string vphm_ids { get; set; }

    [DataMember(Name = "VerticalProductHSNList")]
    public List<objVerticalProductHSNList> VerticalProductHSNList { get; set; }
    #endregion

    #region [ERROR VALUES]
    [DataMember(Name = "Error")]
    public bool Error { get; set; }

    [DataMember(Name = "Message")]
    public string Message { get; set; }
    #endregion
}

[DataContract]
public class objVerticalProductHSNList
{
    [DataMember(Name = "vphm_areaid")]
    public int vphm_areaid { get; set; }

    [DataMember(Name = "vphm_id")]
    public int vphm_id { get; set; }

    [DataMember(Name = "vphm_code")]
    public string vphm_code { get; set; }

    [DataMember(Name = "vphm_desc")]
    public string vphm_desc { get; set; }

    /// <summary>
    /// Single precision: a rate of 18 is exact, but a value such as 0.1 is stored only
    /// approximately.
    /// </summary>
    [DataMember(Name = "vphm_taxrate")]
    public float vphm_taxrate { get; set; }

    [DataMember(Name = "vphm_taxcode")]
    public int vphm_taxcode { get; set; }

    [DataMember(Name = "vphm_type")]
    public int vphm_type { get; set; }
}

[DataContract]
public class objVerticalProductDrugData
{
    #region [VERTICALPRODUCTDRUG]
    /// <summary>
    /// Held as a single string next to the drug list; this type does not define its format.
    /// </summary>
    [DataMember(Name = "vpdm_ids")]
    public string vpdm_ids { get; set; }

    [DataMember(Name = "VerticalProductDrugList")]
    public List<objVerticalProductDrugList> VerticalProductDrugList { get; set; }
    #endregion

    #region [ERROR VALUES]
    [DataMember(Name = "Error")]
    public bool Error { get; set; }

    [DataMember(Name = "Message")]
    public string Message { get; set; }
    #endregion
}

[DataContract]
public class objVerticalProductDrugList
{
    [DataMember(Name = "vpdm_id")]
    public int vpdm_id { get; set; }

    [DataMember(Name = "vpdm_name")]
    public string vpdm_name { get; set; }

    /// <summary>
    /// A float here, whereas vpm_scheduletype on the product master is an int.
    /// </summary>
    [DataMember(Name = "vpdm_scheduletype")]
    public float vpdm_scheduletype { get; set; }
}
