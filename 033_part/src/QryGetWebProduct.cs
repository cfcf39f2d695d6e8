/*
 * Maps one row of dbo.QryGetWebProduct to an object for LINQ to SQL: product identity, descriptive
 * text, prices, optional quantity and tax, and an offer text. Each property reads and writes the
 * backing field named in its Storage attribute. Each setter writes only when the value differs,
 * and sends no change notification. No member is marked as primary key.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using System;
[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.QryGetWebProduct")]
public partial class QryGetWebProduct
{
	
	private int _prod_baseunit;
	
	private int _prod_code;
	
	/// <summary>
	/// short matches the SmallInt column, so values range from -32768 to 32767.
	/// </summary>
	private short _Prod_CompanyID;
	
	private string _Prod_DrugName;
	
	private string _prod_mfrshortname;
	
	private string _prod_name;
	
	private string _prod_pack;
	
	private string _prod_rackno;
	
	/// <summary>
	/// A Money NOT NULL column maps to non-nullable decimal; a newly constructed object holds 0
	/// here until it is set.
	/// </summary>
	private decimal _prod_recent_mrp;
	
	/// <summary>
	/// Money columns without NOT NULL map to decimal?, so a missing quantity stays null instead of
	/// becoming 0; lifted arithmetic carries that through, e.g. qty * Prod_Recent_SalRate is null
	/// when qty is null.
	/// </summary>
	private System.Nullable<decimal> _qty;
	
	private System.Nullable<decimal> _tax;
	
	private decimal _Prod_Recent_SalRate;
	
	private string _Offer;
	
	public QryGetWebProduct()
	{
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_prod_baseunit", DbType="Int NOT NULL")]
	public int prod_baseunit
	{
		get
		{
			return this._prod_baseunit;
		}
		set
		{
			// The equality check skips the write when the value is unchanged; with no events to
			// raise, skipping has no other visible effect.
			if ((this._prod_baseunit != value))
			{
				this._prod_baseunit = value;
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_prod_code", DbType="Int NOT NULL")]
	public int prod_code
	{
		get
		{
			return this._prod_code;
		}
		set
		{
			if ((this._prod_code != value))
			{
				this._prod_code = value;
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_CompanyID", DbType="SmallInt NOT NULL")]
	public short Prod_CompanyID
	{
		get
		{
			return this._Prod_CompanyID;
		}
		set
		{
			if ((this._Prod_CompanyID != value))
			{
				this._Prod_CompanyID = value;
			}
		}
	}
	
	/// <summary>
	/// CanBeNull=false marks this string as non-nullable for LINQ to SQL even though a C# string
	/// can hold null; the NOT NULL in DbType describes the column itself.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_DrugName", DbType="VarChar(1000) NOT NULL", CanBeNull=false)]
	public string Prod_DrugName
	{
		get
		{
			return this._Prod_DrugName;
		}
		set
		{
			if ((this._Prod_DrugName != value))
			{
				this._Prod_DrugName = value;
			}
		}
	}
	
	/// <summary>
	/// The VarChar length in DbType is the column size (10 here); the property itself does not
	/// truncate or check length.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_prod_mfrshortname", DbType="VarChar(10)")]
	public string prod_mfrshortname
	{
		get
		{
			return this._prod_mfrshortname;
		}
		set
		{
			if ((this._prod_mfrshortname != value))
			{
				this._prod_mfrshortname = value;
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_prod_name", DbType="VarChar(117)")]
	public string prod_name
	{
		get
		{
			return this._prod_name;
		}
		set
		{
			if ((this._prod_name != value))
			{
				this._prod_name = value;
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_prod_pack", DbType="VarChar(15) NOT NULL", CanBeNull=false)]
	public string prod_pack
	{
		get
		{
			return this._prod_pack;
		}
		set
		{
			if ((this._prod_pack != value))
			{
				this._prod_pack = value;
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_prod_rackno", DbType="VarChar(25) NOT NULL", CanBeNull=false)]
	public string prod_rackno
	{
		get
		{
			return this._prod_rackno;
		}
		set
		{
			if ((this._prod_rackno != value))
			{
				this._prod_rackno = value;
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_prod_recent_mrp", DbType="Money NOT NULL")]
	public decimal prod_recent_mrp
	{
		get
		{
			return this._prod_recent_mrp;
		}
		set
		{
			if ((this._prod_recent_mrp != value))
			{
				this._prod_recent_mrp = value;
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_qty", DbType="Money")]
	public System.Nullable<decimal> qty
	{
		get
		{
			return this._qty;
		}
		set
		{
			if ((this._qty != value))
			{
				this._qty = value;
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_tax", DbType="Money")]
	public System.Nullable<decimal> tax
	{
		get
		{
			return this._tax;
		}
		set
		{
			if ((this._tax != value))
			{
				this._tax = value;
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_Recent_SalRate", DbType="Money NOT NULL")]
	public decimal Prod_Recent_SalRate
	{
		get
		{
			return this._Prod_Recent_SalRate;
		}
		set
		{
			if ((this._Prod_Recent_SalRate != value))
			{
				this._Prod_Recent_SalRate = value;
			}
		}
	}
	
	/// <summary>
	/// Nullable VarChar(49) column, so null is an ordinary value for Offer.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Offer", DbType="VarChar(49)")]
	public string Offer
	{
		get
		{
			return this._Offer;
		}
		set
		{
			if ((this._Offer != value))
			{
				this._Offer = value;
			}
		}
	}
}
