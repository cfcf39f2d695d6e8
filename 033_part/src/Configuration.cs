/*
 * Holds one row of dbo.configuration in memory: a name, a value and two nullable ids, read and
 * written through plain properties. Each setter stores a new value only when it differs from the
 * current one, and raises no change events. None of the column attributes is marked as primary
 * key.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using System;
[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.configuration")]
public partial class configuration
{
	
	private string _Conf_name;
	
	private string _conf_value;
	
	private System.Nullable<int> _conf_company_id;
	
	private System.Nullable<int> _conf_role_id;
	
	public configuration()
	{
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Conf_name", DbType="NVarChar(120)")]
	public string Conf_name
	{
		get
		{
			return this._Conf_name;
		}
		set
		{
			// Strings compare by content here, so assigning an equal string keeps the existing
			// reference and writes nothing.
			if ((this._Conf_name != value))
			{
				this._Conf_name = value;
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_conf_value", DbType="NVarChar(120)")]
	public string conf_value
	{
		get
		{
			return this._conf_value;
		}
		set
		{
			if ((this._conf_value != value))
			{
				this._conf_value = value;
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_conf_company_id", DbType="Int NOT NULL")]
	public System.Nullable<int> conf_company_id
	{
		get
		{
			return this._conf_company_id;
		}
		set
		{
			// Lifted comparison on int?: null against null counts as equal and null against 5 as
			// different, so clearing an id that is already null writes nothing.
			if ((this._conf_company_id != value))
			{
				this._conf_company_id = value;
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_conf_role_id", DbType="Int NOT NULL")]
	public System.Nullable<int> conf_role_id
	{
		get
		{
			return this._conf_role_id;
		}
		set
		{
			if ((this._conf_role_id != value))
			{
				this._conf_role_id = value;
			}
		}
	}
}
