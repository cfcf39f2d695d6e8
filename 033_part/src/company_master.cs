/*
 * Represents one row of dbo.company_master, keyed by cmp_id, as a LINQ to SQL entity that reports
 * its own edits. Whenever the new value differs, every setter runs one sequence: a per-property
 * partial Changing hook, the PropertyChanging event, the field write, the PropertyChanged event
 * with the property's name, and then a partial Changed hook. Listeners therefore see the old value
 * during PropertyChanging and the new one during PropertyChanged. The constructor only runs the
 * OnCreated hook, so every field starts at its type default.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using System.ComponentModel;
using System;
[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.company_master")]
public partial class company_master : INotifyPropertyChanging, INotifyPropertyChanged
{
	
	/// <summary>
	/// Every setter passes this same object with each PropertyChanging raise, so handlers cannot
	/// tell from the args which property is about to change, and no args object is allocated per
	/// change.
	/// </summary>
	private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	
	/// <summary>
	/// Within the class, backing fields are written only inside their setters; a direct field write
	/// would bypass both events and both hooks.
	/// </summary>
	private int _cmp_id;
	
	private string _cmp_name;
	
	private string _cmp_street;
	
	private string _cmp_address;
	
	private string _cmp_place;
	
	private string _cmp_city;
	
	private string _cmp_state;
	
	private string _cmp_pincode;
	
	private string _cmp_mobileno;
	
	private string _cmp_OfficePhone1;
	
	private string _cmp_OfficePhone2;
	
	private string _cmp_email;
	
	private string _cmp_business_type;
	
	private string _cmp_DLNo1;
	
	private string _cmp_DLNo2;
	
	private System.Nullable<System.DateTime> _cmp_DLExpDate;
	
	private string _cmp_CSTNo;
	
	private string _cmp_TINNo;
	
	private string _cmp_FssaiNo;
	
	/// <summary>
	/// bool defaults to false, so a new instance has cmp_ActiveMode false until it is set.
	/// </summary>
	private bool _cmp_ActiveMode;
	
	private string _cmp_shortname;
	
	private System.Nullable<System.DateTime> _Cmp_DayEnd;
	
	private System.Nullable<System.DateTime> _Cmp_LaststkUpt;
	
    #region Extensibility Method Definitions
    /// <summary>
    /// Another part of this partial class may implement any of these; a call to one with no
    /// implementation is removed by the language rules, so it has no effect and its arguments are
    /// not evaluated.
    /// </summary>
    partial void OnLoaded();
    /// <summary>
    /// Neither the constructor nor any setter calls OnLoaded or OnValidate; OnValidate takes the
    /// ChangeAction (None, Insert, Update or Delete) of a pending change.
    /// </summary>
    partial void OnValidate(System.Data.Linq.ChangeAction action);
    partial void OnCreated();
    /// <summary>
    /// Changing hooks receive the incoming value while the field still holds the old one; Changed
    /// hooks take no argument and run after PropertyChanged, when the field already holds the new
    /// value.
    /// </summary>
    partial void OncmpidChanging(int value);
    partial void OncmpidChanged();
    partial void OncmpnameChanging(string value);
    partial void OncmpnameChanged();
    partial void OncmpstreetChanging(string value);
    partial void OncmpstreetChanged();
    partial void OncmpaddressChanging(string value);
    partial void OncmpaddressChanged();
    partial void OncmpplaceChanging(string value);
    partial void OncmpplaceChanged();
    partial void OncmpcityChanging(string value);
    partial void OncmpcityChanged();
    partial void OncmpstateChanging(string value);
    partial void OncmpstateChanged();
    partial void OncmppincodeChanging(string value);
    partial void OncmppincodeChanged();
    partial void OncmpmobilenoChanging(string value);
    partial void OncmpmobilenoChanged();
    partial void Oncmp_OfficePhone1Changing(string value);
    partial void Oncmp_OfficePhone1Changed();
    partial void Oncmp_OfficePhone2Changing(string value);
    partial void Oncmp_OfficePhone2Changed();
    partial void OncmpemailChanging(string value);
    partial void OncmpemailChanged();
    partial void Oncmp_business_typeChanging(string value);
    partial void Oncmp_business_typeChanged();
    partial void Oncmp_DLNo1Changing(string value);
    partial void Oncmp_DLNo1Changed();
    partial void Oncmp_DLNo2Changing(string value);
    partial void Oncmp_DLNo2Changed();
    partial void Oncmp_DLExpDateChanging(System.Nullable<System.DateTime> value);
    partial void Oncmp_DLExpDateChanged();
    partial void Oncmp_CSTNoChanging(string value);
    partial void Oncmp_CSTNoChanged();
    partial void Oncmp_TINNoChanging(string value);
    partial void Oncmp_TINNoChanged();
    partial void Oncmp_FssaiNoChanging(string value);
    partial void Oncmp_FssaiNoChanged();
    partial void Oncmp_ActiveModeChanging(bool value);
    partial void Oncmp_ActiveModeChanged();
    partial void Oncmp_shortnameChanging(string value);
    partial void Oncmp_shortnameChanged();
    partial void OnCmp_DayEndChanging(System.Nullable<System.DateTime> value);
    partial void OnCmp_DayEndChanged();
    partial void OnCmp_LaststkUptChanging(System.Nullable<System.DateTime> value);
    partial void OnCmp_LaststkUptChanged();
    #endregion
	
	/// <summary>
	/// OnCreated runs before any property is set, so an implementation sees every field at its
	/// default: null strings and dates, 0 for cmp_id, false for cmp_ActiveMode.
	/// </summary>
	public company_master()
	{
		OnCreated();
	}
	
	/// <summary>
	/// Primary key column; LINQ to SQL matches rows by this value for updates and deletes, and for
	/// object identity within a DataContext.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_id", DbType="Int NOT NULL", IsPrimaryKey=true)]
	public int cmp_id
	{
		get
		{
			return this._cmp_id;
		}
		set
		{
			// int compares by value, so writing the same id again raises no event and runs no
			// hook; e.g. setting 5 on an object that holds 5 does nothing.
			if ((this._cmp_id != value))
			{
				// The hook runs first, so an implementation can still read the old value from
				// _cmp_id before anything is announced.
				this.OncmpidChanging(value);
				// Raised before the write so that a listener can still read the old value; after
				// the assignment it would be gone.
				this.SendPropertyChanging();
				this._cmp_id = value;
				// Binding listeners look the property up by this literal, so it has to match the
				// property name; renaming the property without it would point notifications at a
				// missing property.
				this.SendPropertyChanged("cmp_id");
				this.OncmpidChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_name", DbType="NVarChar(120)")]
	public string cmp_name
	{
		get
		{
			return this._cmp_name;
		}
		set
		{
			// string != compares text, not references, so assigning an equal copy of the current
			// name raises nothing.
			if ((this._cmp_name != value))
			{
				this.OncmpnameChanging(value);
				this.SendPropertyChanging();
				this._cmp_name = value;
				this.SendPropertyChanged("cmp_name");
				this.OncmpnameChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_street", DbType="NVarChar(120)")]
	public string cmp_street
	{
		get
		{
			return this._cmp_street;
		}
		set
		{
			if ((this._cmp_street != value))
			{
				this.OncmpstreetChanging(value);
				this.SendPropertyChanging();
				this._cmp_street = value;
				this.SendPropertyChanged("cmp_street");
				this.OncmpstreetChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_address", DbType="NVarChar(120)")]
	public string cmp_address
	{
		get
		{
			return this._cmp_address;
		}
		set
		{
			if ((this._cmp_address != value))
			{
				this.OncmpaddressChanging(value);
				this.SendPropertyChanging();
				this._cmp_address = value;
				this.SendPropertyChanged("cmp_address");
				this.OncmpaddressChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_place", DbType="NVarChar(100)")]
	public string cmp_place
	{
		get
		{
			return this._cmp_place;
		}
		set
		{
			if ((this._cmp_place != value))
			{
				this.OncmpplaceChanging(value);
				this.SendPropertyChanging();
				this._cmp_place = value;
				this.SendPropertyChanged("cmp_place");
				this.OncmpplaceChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_city", DbType="NVarChar(100)")]
	public string cmp_city
	{
		get
		{
			return this._cmp_city;
		}
		set
		{
			if ((this._cmp_city != value))
			{
				this.OncmpcityChanging(value);
				this.SendPropertyChanging();
				this._cmp_city = value;
				this.SendPropertyChanged("cmp_city");
				this.OncmpcityChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_state", DbType="NVarChar(40)")]
	public string cmp_state
	{
		get
		{
			return this._cmp_state;
		}
		set
		{
			if ((this._cmp_state != value))
			{
				this.OncmpstateChanging(value);
				this.SendPropertyChanging();
				this._cmp_state = value;
				this.SendPropertyChanged("cmp_state");
				this.OncmpstateChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_pincode", DbType="NVarChar(20)")]
	public string cmp_pincode
	{
		get
		{
			return this._cmp_pincode;
		}
		set
		{
			if ((this._cmp_pincode != value))
			{
				this.OncmppincodeChanging(value);
				this.SendPropertyChanging();
				this._cmp_pincode = value;
				this.SendPropertyChanged("cmp_pincode");
				this.OncmppincodeChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_mobileno", DbType="NVarChar(50)")]
	public string cmp_mobileno
	{
		get
		{
			return this._cmp_mobileno;
		}
		set
		{
			if ((this._cmp_mobileno != value))
			{
				this.OncmpmobilenoChanging(value);
				this.SendPropertyChanging();
				this._cmp_mobileno = value;
				this.SendPropertyChanged("cmp_mobileno");
				this.OncmpmobilenoChanged();
			}
		}
	}
	
	/// <summary>
	/// CanBeNull=false marks this NOT NULL column as non-nullable for LINQ to SQL, yet the field
	/// starts null on a new object and the setter accepts null, so a null here would reach a NOT
	/// NULL column on insert.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_OfficePhone1", DbType="NVarChar(80) NOT NULL", CanBeNull=false)]
	public string cmp_OfficePhone1
	{
		get
		{
			return this._cmp_OfficePhone1;
		}
		set
		{
			if ((this._cmp_OfficePhone1 != value))
			{
				this.Oncmp_OfficePhone1Changing(value);
				this.SendPropertyChanging();
				this._cmp_OfficePhone1 = value;
				this.SendPropertyChanged("cmp_OfficePhone1");
				this.Oncmp_OfficePhone1Changed();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_OfficePhone2", DbType="NVarChar(80) NOT NULL", CanBeNull=false)]
	public string cmp_OfficePhone2
	{
		get
		{
			return this._cmp_OfficePhone2;
		}
		set
		{
			if ((this._cmp_OfficePhone2 != value))
			{
				this.Oncmp_OfficePhone2Changing(value);
				this.SendPropertyChanging();
				this._cmp_OfficePhone2 = value;
				this.SendPropertyChanged("cmp_OfficePhone2");
				this.Oncmp_OfficePhone2Changed();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_email", DbType="NVarChar(50)")]
	public string cmp_email
	{
		get
		{
			return this._cmp_email;
		}
		set
		{
			if ((this._cmp_email != value))
			{
				this.OncmpemailChanging(value);
				this.SendPropertyChanging();
				this._cmp_email = value;
				this.SendPropertyChanged("cmp_email");
				this.OncmpemailChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_business_type", DbType="NVarChar(50)")]
	public string cmp_business_type
	{
		get
		{
			return this._cmp_business_type;
		}
		set
		{
			if ((this._cmp_business_type != value))
			{
				this.Oncmp_business_typeChanging(value);
				this.SendPropertyChanging();
				this._cmp_business_type = value;
				this.SendPropertyChanged("cmp_business_type");
				this.Oncmp_business_typeChanged();
			}
		}
	}
	
	/// <summary>
	/// Same non-nullable string mapping as the office phones; cmp_DLNo2, cmp_CSTNo, cmp_TINNo and
	/// cmp_FssaiNo are mapped the same way.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_DLNo1", DbType="NVarChar(100) NOT NULL", CanBeNull=false)]
	public string cmp_DLNo1
	{
		get
		{
			return this._cmp_DLNo1;
		}
		set
		{
			if ((this._cmp_DLNo1 != value))
			{
				this.Oncmp_DLNo1Changing(value);
				this.SendPropertyChanging();
				this._cmp_DLNo1 = value;
				this.SendPropertyChanged("cmp_DLNo1");
				this.Oncmp_DLNo1Changed();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_DLNo2", DbType="NVarChar(100) NOT NULL", CanBeNull=false)]
	public string cmp_DLNo2
	{
		get
		{
			return this._cmp_DLNo2;
		}
		set
		{
			if ((this._cmp_DLNo2 != value))
			{
				this.Oncmp_DLNo2Changing(value);
				this.SendPropertyChanging();
				this._cmp_DLNo2 = value;
				this.SendPropertyChanged("cmp_DLNo2");
				this.Oncmp_DLNo2Changed();
			}
		}
	}
	
	/// <summary>
	/// Nullable DateTime maps to a nullable SQL DateTime, so null is stored as NULL; a set value
	/// has to fit the SQL DateTime range, which is narrower than that of .NET DateTime, so
	/// DateTime.MinValue cannot be stored.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_DLExpDate", DbType="DateTime")]
	public System.Nullable<System.DateTime> cmp_DLExpDate
	{
		get
		{
			return this._cmp_DLExpDate;
		}
		set
		{
			// Lifted != on nullable dates: null to null raises nothing, null to a date raises both
			// events, and two equal dates raise nothing.
			if ((this._cmp_DLExpDate != value))
			{
				this.Oncmp_DLExpDateChanging(value);
				this.SendPropertyChanging();
				this._cmp_DLExpDate = value;
				this.SendPropertyChanged("cmp_DLExpDate");
				this.Oncmp_DLExpDateChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_CSTNo", DbType="NVarChar(30) NOT NULL", CanBeNull=false)]
	public string cmp_CSTNo
	{
		get
		{
			return this._cmp_CSTNo;
		}
		set
		{
			if ((this._cmp_CSTNo != value))
			{
				this.Oncmp_CSTNoChanging(value);
				this.SendPropertyChanging();
				this._cmp_CSTNo = value;
				this.SendPropertyChanged("cmp_CSTNo");
				this.Oncmp_CSTNoChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_TINNo", DbType="NVarChar(30) NOT NULL", CanBeNull=false)]
	public string cmp_TINNo
	{
		get
		{
			return this._cmp_TINNo;
		}
		set
		{
			if ((this._cmp_TINNo != value))
			{
				this.Oncmp_TINNoChanging(value);
				this.SendPropertyChanging();
				this._cmp_TINNo = value;
				this.SendPropertyChanged("cmp_TINNo");
				this.Oncmp_TINNoChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_FssaiNo", DbType="NVarChar(40) NOT NULL", CanBeNull=false)]
	public string cmp_FssaiNo
	{
		get
		{
			return this._cmp_FssaiNo;
		}
		set
		{
			if ((this._cmp_FssaiNo != value))
			{
				this.Oncmp_FssaiNoChanging(value);
				this.SendPropertyChanging();
				this._cmp_FssaiNo = value;
				this.SendPropertyChanged("cmp_FssaiNo");
				this.Oncmp_FssaiNoChanged();
			}
		}
	}
	
	/// <summary>
	/// Bit NOT NULL maps to bool: 1 reads as true and 0 as false.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_ActiveMode", DbType="Bit NOT NULL")]
	public bool cmp_ActiveMode
	{
		get
		{
			return this._cmp_ActiveMode;
		}
		set
		{
			if ((this._cmp_ActiveMode != value))
			{
				this.Oncmp_ActiveModeChanging(value);
				this.SendPropertyChanging();
				this._cmp_ActiveMode = value;
				this.SendPropertyChanged("cmp_ActiveMode");
				this.Oncmp_ActiveModeChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cmp_shortname", DbType="NVarChar(10)")]
	public string cmp_shortname
	{
		get
		{
			return this._cmp_shortname;
		}
		set
		{
			if ((this._cmp_shortname != value))
			{
				this.Oncmp_shortnameChanging(value);
				this.SendPropertyChanging();
				this._cmp_shortname = value;
				this.SendPropertyChanged("cmp_shortname");
				this.Oncmp_shortnameChanged();
			}
		}
	}
	
	/// <summary>
	/// Same nullable DateTime handling as cmp_DLExpDate, so assigning null clears the stored value
	/// and stores NULL.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Cmp_DayEnd", DbType="DateTime")]
	public System.Nullable<System.DateTime> Cmp_DayEnd
	{
		get
		{
			return this._Cmp_DayEnd;
		}
		set
		{
			if ((this._Cmp_DayEnd != value))
			{
				this.OnCmp_DayEndChanging(value);
				this.SendPropertyChanging();
				this._Cmp_DayEnd = value;
				this.SendPropertyChanged("Cmp_DayEnd");
				this.OnCmp_DayEndChanged();
			}
		}
	}
	
	/// <summary>
	/// The hook names here keep the property's capital C (OnCmp_...), unlike the Oncmp... hooks of
	/// the lowercase properties; an implementation must match this exact spelling.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Cmp_LaststkUpt", DbType="DateTime")]
	public System.Nullable<System.DateTime> Cmp_LaststkUpt
	{
		get
		{
			return this._Cmp_LaststkUpt;
		}
		set
		{
			if ((this._Cmp_LaststkUpt != value))
			{
				this.OnCmp_LaststkUptChanging(value);
				this.SendPropertyChanging();
				this._Cmp_LaststkUpt = value;
				this.SendPropertyChanged("Cmp_LaststkUpt");
				this.OnCmp_LaststkUptChanged();
			}
		}
	}
	
	/// <summary>
	/// Null until a handler subscribes; a DataContext tracking this object listens here to learn
	/// that the object is about to be modified.
	/// </summary>
	public event PropertyChangingEventHandler PropertyChanging;
	
	/// <summary>
	/// Raised after each field write with the property's name, which is the notification data
	/// binding listens for.
	/// </summary>
	public event PropertyChangedEventHandler PropertyChanged;
	
	/// <summary>
	/// Protected virtual, so a derived class can change how or whether the changing notice is sent;
	/// every setter calls it before writing.
	/// </summary>
	protected virtual void SendPropertyChanging()
	{
		// With no subscribers the event is null and nothing is raised, so setting a property on an
		// untracked, unbound object costs only the comparison and the hooks.
		if ((this.PropertyChanging != null))
		{
			this.PropertyChanging(this, emptyChangingEventArgs);
		}
	}
	
	/// <summary>
	/// Unlike the shared changing args, a new args object is made on each call and carries the name
	/// passed by the setter.
	/// </summary>
	protected virtual void SendPropertyChanged(String propertyName)
	{
		if ((this.PropertyChanged != null))
		{
			this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
