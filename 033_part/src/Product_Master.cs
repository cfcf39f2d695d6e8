/*
 * Maps each row of the dbo.Product_Master table to an object that LINQ to SQL can query, track and
 * write back, with one private field per column and a public property whose ColumnAttribute gives
 * the column type, nullability and key or generated status. Each property setter runs the same
 * steps when the new value differs from the stored one: a partial Changing hook, the
 * PropertyChanging event, the field write, the PropertyChanged event with the property name, then
 * a partial Changed hook. A tracking DataContext learns of edits through PropertyChanging, so
 * writes that bypass the setters go unseen by change tracking. Update conflicts are detected
 * through the rowversion column alone, because every column opts out of the per-column update
 * check, and the identity and rowversion values are read back from the database after writes.
 */
using System;
using System.ComponentModel;
using System.Data.Linq.Mapping;

[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Product_Master")]
public partial class Product_Master : INotifyPropertyChanging, INotifyPropertyChanged
{
	/// <summary>
	/// One args instance is shared by every Product_Master object and every property, so raising
	/// PropertyChanging allocates nothing. Because the same object is passed whichever property is
	/// about to change, a handler cannot tell from the args which one it is and must wait for
	/// PropertyChanged to get the name.
	/// </summary>
	private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	
	/// <summary>
	/// Backing field for the primary key. LINQ to SQL writes the field named by each Storage
	/// setting directly when it builds an object from a query result, so loading a row runs none of
	/// the setter hooks or events.
	/// </summary>
	private int _Prod_Code;
	
	/// <summary>
	/// Like the other string fields, this starts as null after construction even though its column
	/// is NOT NULL, so a new row must have it set before insert or the database rejects the write.
	/// </summary>
	private string _Prod_Alternatecode;
	
	private string _Prod_Name;
	
	private string _Prod_DrugName;
	
	private string _Prod_Pack;
	
	private string _Prod_BoxPack;
	
	private int _Prod_CaseUnit;
	
	private int _Prod_BoxUnit;
	
	private int _Prod_BaseUnit;
	
	/// <summary>
	/// Held as double to match the Float column, so the setter's equality test is an exact binary
	/// comparison: storing 0.1 + 0.2 over a stored 0.3 counts as a change and raises the events.
	/// </summary>
	private double _Prod_WeightPerUnit;
	
	private string _Prod_UOM;
	
	private string _Prod_KOM;
	
	private short _Prod_ScheduleType;
	
	private bool _Prod_AllowSales;
	
	private bool _Prod_AllowDC;
	
	private bool _Prod_AllowPur;
	
	private bool _Prod_AllowReplace;
	
	private bool _Prod_AllowSalRtn;
	
	private bool _Prod_AllowStockIn;
	
	private bool _Prod_AllowStockOut;
	
	private string _Prod_RackNo;
	
	private short _Prod_CatCode;
	
	private int _Prod_MfrCode;
	
	private string _Prod_MfrShortName;
	
	/// <summary>
	/// The decimal fields mapped to Money columns hold more precision in memory than the column
	/// keeps. The database stores four decimal places, so 12.34567 written out comes back as
	/// 12.3457 on the next load.
	/// </summary>
	private decimal _Prod_Recent_CostRate;
	
	private decimal _Prod_Recent_PurRate;
	
	private decimal _Prod_Recent_SalRate;
	
	private decimal _Prod_Recent_MRP;
	
	private decimal _Prod_Recent_PTR;
	
	private decimal _Prod_Recent_PTS;
	
	private short _Prod_Recent_PurTax;
	
	private short _Prod_Recent_SalTax;
	
	private decimal _Prod_SalesDisc;
	
	private decimal _Prod_PurDisc;
	
	private decimal _Prod_MaxDisc;
	
	private bool _Prod_AllowAnyDisc;
	
	private bool _Prod_AllowLoyalty;
	
	private bool _Prod_AllowLooseSales;
	
	private bool _Prod_AllowNegativeStock;
	
	private string _Prod_EANCODE;
	
	private decimal _Prod_MinBillQty;
	
	private decimal _Prod_MaxBillQty;
	
	private decimal _Prod_MinStockLevel;
	
	private decimal _Prod_MaxStockLevel;
	
	/// <summary>
	/// Nullable, so a product with no recorded purchase date maps to a NULL column rather than to a
	/// sentinel date.
	/// </summary>
	private System.Nullable<System.DateTime> _Prod_LastPurDate;
	
	private System.Nullable<System.DateTime> _Prod_LastSaleDate;
	
	private short _Prod_CompanyID;
	
	private bool _Prod_ActiveMode;
	
	/// <summary>
	/// Non-nullable and left at default(DateTime), year 1, by the constructor. SQL Server datetime
	/// starts at 1753, so this must be assigned before an insert or the write fails with an
	/// out-of-range value.
	/// </summary>
	private System.DateTime _Prod_CreateDt;
	
	private System.Nullable<System.DateTime> _Prod_Ts;
	
	/// <summary>
	/// Filled by the database identity on insert and refreshed after each write. A value set here
	/// before an insert is not sent.
	/// </summary>
	private decimal _Prod_TsID;
	
	private System.Nullable<int> _Prod_recent_supCode;
	
	private System.Nullable<decimal> _prod_IncreaseRatePerc;
	
	/// <summary>
	/// Holds the row version bytes that the database assigns. It is the only value compared when an
	/// update or delete checks for concurrent changes.
	/// </summary>
	private System.Data.Linq.Binary _Prod_timestamp;
	
    #region 拡張性メソッドの定義
    /// <summary>
    /// Runs at the end of construction, after the field defaults are in place. An implementation in
    /// another part of the class is the place to give new instances non-default values, such as a
    /// creation date or initial strings.
    /// </summary>
    partial void OnCreated();
    /// <summary>
    /// Each Changing hook receives the proposed value while the field still holds the old one. An
    /// implementation can compare the two, or throw to veto the change before any event fires or
    /// the field is written. Hooks that have no implementing declaration are dropped together with
    /// their calls and cost nothing.
    /// </summary>
    partial void OnProd_CodeChanging(int value);
    /// <summary>
    /// Each Changed hook runs after the field write and after PropertyChanged. It sees the new
    /// value and can update dependent state, but it takes no argument.
    /// </summary>
    partial void OnProd_CodeChanged();
    partial void OnProd_AlternatecodeChanging(string value);
    partial void OnProd_AlternatecodeChanged();
    partial void OnProd_NameChanging(string value);
    partial void OnProd_NameChanged();
    partial void OnProd_DrugNameChanging(string value);
    partial void OnProd_DrugNameChanged();
    partial void OnProd_PackChanging(string value);
    partial void OnProd_PackChanged();
    partial void OnProd_BoxPackChanging(string value);
    partial void OnProd_BoxPackChanged();
    partial void OnProd_CaseUnitChanging(int value);
    partial void OnProd_CaseUnitChanged();
    partial void OnProd_BoxUnitChanging(int value);
    partial void OnProd_BoxUnitChanged();
    partial void OnProd_BaseUnitChanging(int value);
    partial void OnProd_BaseUnitChanged();
    partial void OnProd_WeightPerUnitChanging(double value);
    partial void OnProd_WeightPerUnitChanged();
    partial void OnProd_UOMChanging(string value);
    partial void OnProd_UOMChanged();
    partial void OnProd_KOMChanging(string value);
    partial void OnProd_KOMChanged();
    partial void OnProd_ScheduleTypeChanging(short value);
    partial void OnProd_ScheduleTypeChanged();
    partial void OnProd_AllowSalesChanging(bool value);
    partial void OnProd_AllowSalesChanged();
    partial void OnProd_AllowDCChanging(bool value);
    partial void OnProd_AllowDCChanged();
    partial void OnProd_AllowPurChanging(bool value);
    partial void OnProd_AllowPurChanged();
    partial void OnProd_AllowReplaceChanging(bool value);
    partial void OnProd_AllowReplaceChanged();
    partial void OnProd_AllowSalRtnChanging(bool value);
    partial void OnProd_AllowSalRtnChanged();
    partial void OnProd_AllowStockInChanging(bool value);
    partial void OnProd_AllowStockInChanged();
    partial void OnProd_AllowStockOutChanging(bool value);
    partial void OnProd_AllowStockOutChanged();
    partial void OnProd_RackNoChanging(string value);
    partial void OnProd_RackNoChanged();
    partial void OnProd_CatCodeChanging(short value);
    partial void OnProd_CatCodeChanged();
    partial void OnProd_MfrCodeChanging(int value);
    partial void OnProd_MfrCodeChanged();
    partial void OnProd_MfrShortNameChanging(string value);
    partial void OnProd_MfrShortNameChanged();
    partial void OnProd_Recent_CostRateChanging(decimal value);
    partial void OnProd_Recent_CostRateChanged();
    partial void OnProd_Recent_PurRateChanging(decimal value);
    partial void OnProd_Recent_PurRateChanged();
    partial void OnProd_Recent_SalRateChanging(decimal value);
    partial void OnProd_Recent_SalRateChanged();
    partial void OnProd_Recent_MRPChanging(decimal value);
    partial void OnProd_Recent_MRPChanged();
    partial void OnProd_Recent_PTRChanging(decimal value);
    partial void OnProd_Recent_PTRChanged();
    partial void OnProd_Recent_PTSChanging(decimal value);
    partial void OnProd_Recent_PTSChanged();
    partial void OnProd_Recent_PurTaxChanging(short value);
    partial void OnProd_Recent_PurTaxChanged();
    partial void OnProd_Recent_SalTaxChanging(short value);
    partial void OnProd_Recent_SalTaxChanged();
    partial void OnProd_SalesDiscChanging(decimal value);
    partial void OnProd_SalesDiscChanged();
    partial void OnProd_PurDiscChanging(decimal value);
    partial void OnProd_PurDiscChanged();
    partial void OnProd_MaxDiscChanging(decimal value);
    partial void OnProd_MaxDiscChanged();
    partial void OnProd_AllowAnyDiscChanging(bool value);
    partial void OnProd_AllowAnyDiscChanged();
    partial void OnProd_AllowLoyaltyChanging(bool value);
    partial void OnProd_AllowLoyaltyChanged();
    partial void OnProd_AllowLooseSalesChanging(bool value);
    partial void OnProd_AllowLooseSalesChanged();
    partial void OnProd_AllowNegativeStockChanging(bool value);
    partial void OnProd_AllowNegativeStockChanged();
    partial void OnProd_EANCODEChanging(string value);
    partial void OnProd_EANCODEChanged();
    partial void OnProd_MinBillQtyChanging(decimal value);
    partial void OnProd_MinBillQtyChanged();
    partial void OnProd_MaxBillQtyChanging(decimal value);
    partial void OnProd_MaxBillQtyChanged();
    partial void OnProd_MinStockLevelChanging(decimal value);
    partial void OnProd_MinStockLevelChanged();
    partial void OnProd_MaxStockLevelChanging(decimal value);
    partial void OnProd_MaxStockLevelChanged();
    partial void OnProd_LastPurDateChanging(System.Nullable<System.DateTime> value);
    partial void OnProd_LastPurDateChanged();
    partial void OnProd_LastSaleDateChanging(System.Nullable<System.DateTime> value);
    partial void OnProd_LastSaleDateChanged();
    partial void OnProd_CompanyIDChanging(short value);
    partial void OnProd_CompanyIDChanged();
    partial void OnProd_ActiveModeChanging(bool value);
    partial void OnProd_ActiveModeChanged();
    partial void OnProd_CreateDtChanging(System.DateTime value);
    partial void OnProd_CreateDtChanged();
    partial void OnProd_TsChanging(System.Nullable<System.DateTime> value);
    partial void OnProd_TsChanged();
    partial void OnProd_TsIDChanging(decimal value);
    partial void OnProd_TsIDChanged();
    partial void OnProd_recent_supCodeChanging(System.Nullable<int> value);
    partial void OnProd_recent_supCodeChanged();
    partial void Onprod_IncreaseRatePercChanging(System.Nullable<decimal> value);
    partial void Onprod_IncreaseRatePercChanged();
    /// <summary>
    /// Like every hook here, this runs only through the setter. It does not run when LINQ to SQL
    /// fills the field from a query result, because that writes the storage field directly.
    /// </summary>
    partial void OnProd_timestampChanging(System.Data.Linq.Binary value);
    partial void OnProd_timestampChanged();
    #endregion
	
	/// <summary>
	/// Does nothing beyond calling OnCreated, so each field starts at its type default: 0, false,
	/// null strings, null nullables and a null Binary.
	/// </summary>
	public Product_Master()
	{
		OnCreated();
	}
	
	/// <summary>
	/// Primary key. LINQ to SQL uses it to identify this object in its identity cache and in the
	/// WHERE clause of updates and deletes. It rejects a change to this value on an object it
	/// already tracks when changes are submitted. The key is not database generated, so callers
	/// must supply a distinct value for each inserted row.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_Code", DbType="Int NOT NULL", IsPrimaryKey=true, UpdateCheck=UpdateCheck.Never)]
	public int Prod_Code
	{
		get
		{
			// Getters return the field as it is, with no lazy load or conversion, so reading a
			// property before any set gives the type default.
			return this._Prod_Code;
		}
		set
		{
			// This value test is the only guard. Setting the current value again does nothing at
			// all, with no hooks and no events.
			if ((this._Prod_Code != value))
			{
				// The Changing hook comes first, so an exception from it leaves the field, the
				// events and change tracking untouched.
				this.OnProd_CodeChanging(value);
				// PropertyChanging must come before the assignment. A tracking DataContext copies
				// the original values on this event, so a write made before it would be recorded
				// as the original.
				this.SendPropertyChanging();
				this._Prod_Code = value;
				// The name string must match the property name exactly. If the property is renamed
				// without updating this string, bound listeners miss the change.
				this.SendPropertyChanged("Prod_Code");
				// Runs last, after listeners have already seen the new value.
				this.OnProd_CodeChanged();
			}
		}
	}
	
	/// <summary>
	/// VarChar(10) NOT NULL. CanBeNull=false marks the member as non-nullable in the mapping, and
	/// the column holds at most 10 characters.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_Alternatecode", DbType="VarChar(10) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
	public string Prod_Alternatecode
	{
		get
		{
			return this._Prod_Alternatecode;
		}
		set
		{
			// String != compares contents, not references, so assigning an equal string built
			// elsewhere raises nothing. Null against any non-null string counts as a change.
			if ((this._Prod_Alternatecode != value))
			{
				this.OnProd_AlternatecodeChanging(value);
				this.SendPropertyChanging();
				this._Prod_Alternatecode = value;
				this.SendPropertyChanged("Prod_Alternatecode");
				this.OnProd_AlternatecodeChanged();
			}
		}
	}
	
	/// <summary>
	/// VarChar(60) NOT NULL, so the name must be set and can hold at most 60 characters.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_Name", DbType="VarChar(60) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
	public string Prod_Name
	{
		get
		{
			return this._Prod_Name;
		}
		set
		{
			if ((this._Prod_Name != value))
			{
				this.OnProd_NameChanging(value);
				this.SendPropertyChanging();
				this._Prod_Name = value;
				this.SendPropertyChanged("Prod_Name");
				this.OnProd_NameChanged();
			}
		}
	}
	
	/// <summary>
	/// VarChar(1000) NOT NULL, the widest string column in this mapping.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_DrugName", DbType="VarChar(1000) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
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
				this.OnProd_DrugNameChanging(value);
				this.SendPropertyChanging();
				this._Prod_DrugName = value;
				this.SendPropertyChanged("Prod_DrugName");
				this.OnProd_DrugNameChanged();
			}
		}
	}
	
	/// <summary>
	/// VarChar(15) NOT NULL, the same width as Prod_BoxPack.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_Pack", DbType="VarChar(15) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
	public string Prod_Pack
	{
		get
		{
			return this._Prod_Pack;
		}
		set
		{
			if ((this._Prod_Pack != value))
			{
				this.OnProd_PackChanging(value);
				this.SendPropertyChanging();
				this._Prod_Pack = value;
				this.SendPropertyChanged("Prod_Pack");
				this.OnProd_PackChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_BoxPack", DbType="VarChar(15) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
	public string Prod_BoxPack
	{
		get
		{
			return this._Prod_BoxPack;
		}
		set
		{
			if ((this._Prod_BoxPack != value))
			{
				this.OnProd_BoxPackChanging(value);
				this.SendPropertyChanging();
				this._Prod_BoxPack = value;
				this.SendPropertyChanged("Prod_BoxPack");
				this.OnProd_BoxPackChanged();
			}
		}
	}
	
	/// <summary>
	/// The three Int unit columns are stored independently. Nothing in this class keeps them
	/// consistent with each other or with the pack strings, so any such rule is up to the caller.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_CaseUnit", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public int Prod_CaseUnit
	{
		get
		{
			return this._Prod_CaseUnit;
		}
		set
		{
			if ((this._Prod_CaseUnit != value))
			{
				this.OnProd_CaseUnitChanging(value);
				this.SendPropertyChanging();
				this._Prod_CaseUnit = value;
				this.SendPropertyChanged("Prod_CaseUnit");
				this.OnProd_CaseUnitChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_BoxUnit", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public int Prod_BoxUnit
	{
		get
		{
			return this._Prod_BoxUnit;
		}
		set
		{
			if ((this._Prod_BoxUnit != value))
			{
				this.OnProd_BoxUnitChanging(value);
				this.SendPropertyChanging();
				this._Prod_BoxUnit = value;
				this.SendPropertyChanged("Prod_BoxUnit");
				this.OnProd_BoxUnitChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_BaseUnit", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public int Prod_BaseUnit
	{
		get
		{
			return this._Prod_BaseUnit;
		}
		set
		{
			if ((this._Prod_BaseUnit != value))
			{
				this.OnProd_BaseUnitChanging(value);
				this.SendPropertyChanging();
				this._Prod_BaseUnit = value;
				this.SendPropertyChanged("Prod_BaseUnit");
				this.OnProd_BaseUnitChanged();
			}
		}
	}
	
	/// <summary>
	/// Float NOT NULL maps to double, so values keep binary floating-point precision rather than
	/// the fixed four places of the Money columns.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_WeightPerUnit", DbType="Float NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public double Prod_WeightPerUnit
	{
		get
		{
			return this._Prod_WeightPerUnit;
		}
		set
		{
			// Because NaN != NaN is true, assigning NaN while NaN is stored still runs the hooks
			// and raises both events every time.
			if ((this._Prod_WeightPerUnit != value))
			{
				this.OnProd_WeightPerUnitChanging(value);
				this.SendPropertyChanging();
				this._Prod_WeightPerUnit = value;
				this.SendPropertyChanged("Prod_WeightPerUnit");
				this.OnProd_WeightPerUnitChanged();
			}
		}
	}
	
	/// <summary>
	/// VarChar(10) NOT NULL. Prod_KOM below is the same kind of column at width 20.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_UOM", DbType="VarChar(10) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
	public string Prod_UOM
	{
		get
		{
			return this._Prod_UOM;
		}
		set
		{
			if ((this._Prod_UOM != value))
			{
				this.OnProd_UOMChanging(value);
				this.SendPropertyChanging();
				this._Prod_UOM = value;
				this.SendPropertyChanged("Prod_UOM");
				this.OnProd_UOMChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_KOM", DbType="VarChar(20) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
	public string Prod_KOM
	{
		get
		{
			return this._Prod_KOM;
		}
		set
		{
			if ((this._Prod_KOM != value))
			{
				this.OnProd_KOMChanging(value);
				this.SendPropertyChanging();
				this._Prod_KOM = value;
				this.SendPropertyChanged("Prod_KOM");
				this.OnProd_KOMChanged();
			}
		}
	}
	
	/// <summary>
	/// SmallInt maps to short, so the values are limited to -32768 through 32767 in both the object
	/// and the column.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_ScheduleType", DbType="SmallInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public short Prod_ScheduleType
	{
		get
		{
			return this._Prod_ScheduleType;
		}
		set
		{
			if ((this._Prod_ScheduleType != value))
			{
				this.OnProd_ScheduleTypeChanging(value);
				this.SendPropertyChanging();
				this._Prod_ScheduleType = value;
				this.SendPropertyChanged("Prod_ScheduleType");
				this.OnProd_ScheduleTypeChanged();
			}
		}
	}
	
	/// <summary>
	/// The Bit columns map one-to-one to bool. None of them is nullable, so a new object holds
	/// false in each until it is set.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_AllowSales", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public bool Prod_AllowSales
	{
		get
		{
			return this._Prod_AllowSales;
		}
		set
		{
			if ((this._Prod_AllowSales != value))
			{
				this.OnProd_AllowSalesChanging(value);
				this.SendPropertyChanging();
				this._Prod_AllowSales = value;
				this.SendPropertyChanged("Prod_AllowSales");
				this.OnProd_AllowSalesChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_AllowDC", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public bool Prod_AllowDC
	{
		get
		{
			return this._Prod_AllowDC;
		}
		set
		{
			if ((this._Prod_AllowDC != value))
			{
				this.OnProd_AllowDCChanging(value);
				this.SendPropertyChanging();
				this._Prod_AllowDC = value;
				this.SendPropertyChanged("Prod_AllowDC");
				this.OnProd_AllowDCChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_AllowPur", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public bool Prod_AllowPur
	{
		get
		{
			return this._Prod_AllowPur;
		}
		set
		{
			if ((this._Prod_AllowPur != value))
			{
				this.OnProd_AllowPurChanging(value);
				this.SendPropertyChanging();
				this._Prod_AllowPur = value;
				this.SendPropertyChanged("Prod_AllowPur");
				this.OnProd_AllowPurChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_AllowReplace", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public bool Prod_AllowReplace
	{
		get
		{
			return this._Prod_AllowReplace;
		}
		set
		{
			if ((this._Prod_AllowReplace != value))
			{
				this.OnProd_AllowReplaceChanging(value);
				this.SendPropertyChanging();
				this._Prod_AllowReplace = value;
				this.SendPropertyChanged("Prod_AllowReplace");
				this.OnProd_AllowReplaceChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_AllowSalRtn", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public bool Prod_AllowSalRtn
	{
		get
		{
			return this._Prod_AllowSalRtn;
		}
		set
		{
			if ((this._Prod_AllowSalRtn != value))
			{
				this.OnProd_AllowSalRtnChanging(value);
				this.SendPropertyChanging();
				this._Prod_AllowSalRtn = value;
				this.SendPropertyChanged("Prod_AllowSalRtn");
				this.OnProd_AllowSalRtnChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_AllowStockIn", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public bool Prod_AllowStockIn
	{
		get
		{
			return this._Prod_AllowStockIn;
		}
		set
		{
			if ((this._Prod_AllowStockIn != value))
			{
				this.OnProd_AllowStockInChanging(value);
				this.SendPropertyChanging();
				this._Prod_AllowStockIn = value;
				this.SendPropertyChanged("Prod_AllowStockIn");
				this.OnProd_AllowStockInChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_AllowStockOut", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public bool Prod_AllowStockOut
	{
		get
		{
			return this._Prod_AllowStockOut;
		}
		set
		{
			if ((this._Prod_AllowStockOut != value))
			{
				this.OnProd_AllowStockOutChanging(value);
				this.SendPropertyChanging();
				this._Prod_AllowStockOut = value;
				this.SendPropertyChanged("Prod_AllowStockOut");
				this.OnProd_AllowStockOutChanged();
			}
		}
	}
	
	/// <summary>
	/// VarChar(25) NOT NULL, kept as text, so values are compared and stored exactly as given.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_RackNo", DbType="VarChar(25) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
	public string Prod_RackNo
	{
		get
		{
			return this._Prod_RackNo;
		}
		set
		{
			if ((this._Prod_RackNo != value))
			{
				this.OnProd_RackNoChanging(value);
				this.SendPropertyChanging();
				this._Prod_RackNo = value;
				this.SendPropertyChanged("Prod_RackNo");
				this.OnProd_RackNoChanged();
			}
		}
	}
	
	/// <summary>
	/// Stored as a plain number. No association property is declared here, so loading the related
	/// row takes a separate query.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_CatCode", DbType="SmallInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public short Prod_CatCode
	{
		get
		{
			return this._Prod_CatCode;
		}
		set
		{
			if ((this._Prod_CatCode != value))
			{
				this.OnProd_CatCodeChanging(value);
				this.SendPropertyChanging();
				this._Prod_CatCode = value;
				this.SendPropertyChanged("Prod_CatCode");
				this.OnProd_CatCodeChanged();
			}
		}
	}
	
	/// <summary>
	/// Int NOT NULL. As with the category code, no association is declared for it.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_MfrCode", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public int Prod_MfrCode
	{
		get
		{
			return this._Prod_MfrCode;
		}
		set
		{
			if ((this._Prod_MfrCode != value))
			{
				this.OnProd_MfrCodeChanging(value);
				this.SendPropertyChanging();
				this._Prod_MfrCode = value;
				this.SendPropertyChanged("Prod_MfrCode");
				this.OnProd_MfrCodeChanged();
			}
		}
	}
	
	/// <summary>
	/// The only string column declared without NOT NULL or CanBeNull=false, so null is a valid
	/// stored value here.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_MfrShortName", DbType="VarChar(10)", UpdateCheck=UpdateCheck.Never)]
	public string Prod_MfrShortName
	{
		get
		{
			return this._Prod_MfrShortName;
		}
		set
		{
			if ((this._Prod_MfrShortName != value))
			{
				this.OnProd_MfrShortNameChanging(value);
				this.SendPropertyChanging();
				this._Prod_MfrShortName = value;
				this.SendPropertyChanged("Prod_MfrShortName");
				this.OnProd_MfrShortNameChanged();
			}
		}
	}
	
	/// <summary>
	/// Money NOT NULL. Like the other rate columns, it defaults to 0 on a new object and keeps four
	/// decimal places once stored.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_Recent_CostRate", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public decimal Prod_Recent_CostRate
	{
		get
		{
			return this._Prod_Recent_CostRate;
		}
		set
		{
			if ((this._Prod_Recent_CostRate != value))
			{
				this.OnProd_Recent_CostRateChanging(value);
				this.SendPropertyChanging();
				this._Prod_Recent_CostRate = value;
				this.SendPropertyChanged("Prod_Recent_CostRate");
				this.OnProd_Recent_CostRateChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_Recent_PurRate", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public decimal Prod_Recent_PurRate
	{
		get
		{
			return this._Prod_Recent_PurRate;
		}
		set
		{
			if ((this._Prod_Recent_PurRate != value))
			{
				this.OnProd_Recent_PurRateChanging(value);
				this.SendPropertyChanging();
				this._Prod_Recent_PurRate = value;
				this.SendPropertyChanged("Prod_Recent_PurRate");
				this.OnProd_Recent_PurRateChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_Recent_SalRate", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
				this.OnProd_Recent_SalRateChanging(value);
				this.SendPropertyChanging();
				this._Prod_Recent_SalRate = value;
				this.SendPropertyChanged("Prod_Recent_SalRate");
				this.OnProd_Recent_SalRateChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_Recent_MRP", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public decimal Prod_Recent_MRP
	{
		get
		{
			return this._Prod_Recent_MRP;
		}
		set
		{
			if ((this._Prod_Recent_MRP != value))
			{
				this.OnProd_Recent_MRPChanging(value);
				this.SendPropertyChanging();
				this._Prod_Recent_MRP = value;
				this.SendPropertyChanged("Prod_Recent_MRP");
				this.OnProd_Recent_MRPChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_Recent_PTR", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public decimal Prod_Recent_PTR
	{
		get
		{
			return this._Prod_Recent_PTR;
		}
		set
		{
			if ((this._Prod_Recent_PTR != value))
			{
				this.OnProd_Recent_PTRChanging(value);
				this.SendPropertyChanging();
				this._Prod_Recent_PTR = value;
				this.SendPropertyChanged("Prod_Recent_PTR");
				this.OnProd_Recent_PTRChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_Recent_PTS", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public decimal Prod_Recent_PTS
	{
		get
		{
			return this._Prod_Recent_PTS;
		}
		set
		{
			if ((this._Prod_Recent_PTS != value))
			{
				this.OnProd_Recent_PTSChanging(value);
				this.SendPropertyChanging();
				this._Prod_Recent_PTS = value;
				this.SendPropertyChanged("Prod_Recent_PTS");
				this.OnProd_Recent_PTSChanged();
			}
		}
	}
	
	/// <summary>
	/// The tax columns are SmallInt NOT NULL, held as short, unlike the Money-typed rate and
	/// discount columns.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_Recent_PurTax", DbType="SmallInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public short Prod_Recent_PurTax
	{
		get
		{
			return this._Prod_Recent_PurTax;
		}
		set
		{
			if ((this._Prod_Recent_PurTax != value))
			{
				this.OnProd_Recent_PurTaxChanging(value);
				this.SendPropertyChanging();
				this._Prod_Recent_PurTax = value;
				this.SendPropertyChanged("Prod_Recent_PurTax");
				this.OnProd_Recent_PurTaxChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_Recent_SalTax", DbType="SmallInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public short Prod_Recent_SalTax
	{
		get
		{
			return this._Prod_Recent_SalTax;
		}
		set
		{
			if ((this._Prod_Recent_SalTax != value))
			{
				this.OnProd_Recent_SalTaxChanging(value);
				this.SendPropertyChanging();
				this._Prod_Recent_SalTax = value;
				this.SendPropertyChanged("Prod_Recent_SalTax");
				this.OnProd_Recent_SalTaxChanged();
			}
		}
	}
	
	/// <summary>
	/// The discount columns are Money NOT NULL. Nothing here checks them against Prod_MaxDisc or
	/// Prod_AllowAnyDisc.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_SalesDisc", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public decimal Prod_SalesDisc
	{
		get
		{
			return this._Prod_SalesDisc;
		}
		set
		{
			if ((this._Prod_SalesDisc != value))
			{
				this.OnProd_SalesDiscChanging(value);
				this.SendPropertyChanging();
				this._Prod_SalesDisc = value;
				this.SendPropertyChanged("Prod_SalesDisc");
				this.OnProd_SalesDiscChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_PurDisc", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public decimal Prod_PurDisc
	{
		get
		{
			return this._Prod_PurDisc;
		}
		set
		{
			if ((this._Prod_PurDisc != value))
			{
				this.OnProd_PurDiscChanging(value);
				this.SendPropertyChanging();
				this._Prod_PurDisc = value;
				this.SendPropertyChanged("Prod_PurDisc");
				this.OnProd_PurDiscChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_MaxDisc", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public decimal Prod_MaxDisc
	{
		get
		{
			return this._Prod_MaxDisc;
		}
		set
		{
			if ((this._Prod_MaxDisc != value))
			{
				this.OnProd_MaxDiscChanging(value);
				this.SendPropertyChanging();
				this._Prod_MaxDisc = value;
				this.SendPropertyChanged("Prod_MaxDisc");
				this.OnProd_MaxDiscChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_AllowAnyDisc", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public bool Prod_AllowAnyDisc
	{
		get
		{
			return this._Prod_AllowAnyDisc;
		}
		set
		{
			if ((this._Prod_AllowAnyDisc != value))
			{
				this.OnProd_AllowAnyDiscChanging(value);
				this.SendPropertyChanging();
				this._Prod_AllowAnyDisc = value;
				this.SendPropertyChanged("Prod_AllowAnyDisc");
				this.OnProd_AllowAnyDiscChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_AllowLoyalty", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public bool Prod_AllowLoyalty
	{
		get
		{
			return this._Prod_AllowLoyalty;
		}
		set
		{
			if ((this._Prod_AllowLoyalty != value))
			{
				this.OnProd_AllowLoyaltyChanging(value);
				this.SendPropertyChanging();
				this._Prod_AllowLoyalty = value;
				this.SendPropertyChanged("Prod_AllowLoyalty");
				this.OnProd_AllowLoyaltyChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_AllowLooseSales", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public bool Prod_AllowLooseSales
	{
		get
		{
			return this._Prod_AllowLooseSales;
		}
		set
		{
			if ((this._Prod_AllowLooseSales != value))
			{
				this.OnProd_AllowLooseSalesChanging(value);
				this.SendPropertyChanging();
				this._Prod_AllowLooseSales = value;
				this.SendPropertyChanged("Prod_AllowLooseSales");
				this.OnProd_AllowLooseSalesChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_AllowNegativeStock", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public bool Prod_AllowNegativeStock
	{
		get
		{
			return this._Prod_AllowNegativeStock;
		}
		set
		{
			if ((this._Prod_AllowNegativeStock != value))
			{
				this.OnProd_AllowNegativeStockChanging(value);
				this.SendPropertyChanging();
				this._Prod_AllowNegativeStock = value;
				this.SendPropertyChanged("Prod_AllowNegativeStock");
				this.OnProd_AllowNegativeStockChanged();
			}
		}
	}
	
	/// <summary>
	/// VarChar(20) NOT NULL. Because the code is held as text, leading zeros survive the round
	/// trip.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_EANCODE", DbType="VarChar(20) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
	public string Prod_EANCODE
	{
		get
		{
			return this._Prod_EANCODE;
		}
		set
		{
			if ((this._Prod_EANCODE != value))
			{
				this.OnProd_EANCODEChanging(value);
				this.SendPropertyChanging();
				this._Prod_EANCODE = value;
				this.SendPropertyChanged("Prod_EANCODE");
				this.OnProd_EANCODEChanged();
			}
		}
	}
	
	/// <summary>
	/// The quantity and stock-level columns use Money, so fractional quantities down to 0.0001 are
	/// kept. Finer values are rounded on write.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_MinBillQty", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public decimal Prod_MinBillQty
	{
		get
		{
			return this._Prod_MinBillQty;
		}
		set
		{
			if ((this._Prod_MinBillQty != value))
			{
				this.OnProd_MinBillQtyChanging(value);
				this.SendPropertyChanging();
				this._Prod_MinBillQty = value;
				this.SendPropertyChanged("Prod_MinBillQty");
				this.OnProd_MinBillQtyChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_MaxBillQty", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public decimal Prod_MaxBillQty
	{
		get
		{
			return this._Prod_MaxBillQty;
		}
		set
		{
			if ((this._Prod_MaxBillQty != value))
			{
				this.OnProd_MaxBillQtyChanging(value);
				this.SendPropertyChanging();
				this._Prod_MaxBillQty = value;
				this.SendPropertyChanged("Prod_MaxBillQty");
				this.OnProd_MaxBillQtyChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_MinStockLevel", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public decimal Prod_MinStockLevel
	{
		get
		{
			return this._Prod_MinStockLevel;
		}
		set
		{
			if ((this._Prod_MinStockLevel != value))
			{
				this.OnProd_MinStockLevelChanging(value);
				this.SendPropertyChanging();
				this._Prod_MinStockLevel = value;
				this.SendPropertyChanged("Prod_MinStockLevel");
				this.OnProd_MinStockLevelChanged();
			}
		}
	}
	
	/// <summary>
	/// Nothing in this class checks that a minimum is below its matching maximum. The pairs are
	/// stored as given.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_MaxStockLevel", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public decimal Prod_MaxStockLevel
	{
		get
		{
			return this._Prod_MaxStockLevel;
		}
		set
		{
			if ((this._Prod_MaxStockLevel != value))
			{
				this.OnProd_MaxStockLevelChanging(value);
				this.SendPropertyChanging();
				this._Prod_MaxStockLevel = value;
				this.SendPropertyChanged("Prod_MaxStockLevel");
				this.OnProd_MaxStockLevelChanged();
			}
		}
	}
	
	/// <summary>
	/// Nullable DateTime column. Null stores NULL, and dates before 1753 cannot be stored.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_LastPurDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
	public System.Nullable<System.DateTime> Prod_LastPurDate
	{
		get
		{
			return this._Prod_LastPurDate;
		}
		set
		{
			// Nullable != is lifted. Null against null counts as equal and raises nothing, while
			// null against any date counts as a change.
			if ((this._Prod_LastPurDate != value))
			{
				this.OnProd_LastPurDateChanging(value);
				this.SendPropertyChanging();
				this._Prod_LastPurDate = value;
				this.SendPropertyChanged("Prod_LastPurDate");
				this.OnProd_LastPurDateChanged();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_LastSaleDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
	public System.Nullable<System.DateTime> Prod_LastSaleDate
	{
		get
		{
			return this._Prod_LastSaleDate;
		}
		set
		{
			if ((this._Prod_LastSaleDate != value))
			{
				this.OnProd_LastSaleDateChanging(value);
				this.SendPropertyChanging();
				this._Prod_LastSaleDate = value;
				this.SendPropertyChanged("Prod_LastSaleDate");
				this.OnProd_LastSaleDateChanged();
			}
		}
	}
	
	/// <summary>
	/// SmallInt NOT NULL, held as short. A new object holds 0 until it is set.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_CompanyID", DbType="SmallInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
				this.OnProd_CompanyIDChanging(value);
				this.SendPropertyChanging();
				this._Prod_CompanyID = value;
				this.SendPropertyChanged("Prod_CompanyID");
				this.OnProd_CompanyIDChanged();
			}
		}
	}
	
	/// <summary>
	/// Bit NOT NULL, stored independently of the Allow flags.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_ActiveMode", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public bool Prod_ActiveMode
	{
		get
		{
			return this._Prod_ActiveMode;
		}
		set
		{
			if ((this._Prod_ActiveMode != value))
			{
				this.OnProd_ActiveModeChanging(value);
				this.SendPropertyChanging();
				this._Prod_ActiveMode = value;
				this.SendPropertyChanged("Prod_ActiveMode");
				this.OnProd_ActiveModeChanged();
			}
		}
	}
	
	/// <summary>
	/// Must be assigned before an insert, as its backing field notes.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_CreateDt", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public System.DateTime Prod_CreateDt
	{
		get
		{
			return this._Prod_CreateDt;
		}
		set
		{
			if ((this._Prod_CreateDt != value))
			{
				this.OnProd_CreateDtChanging(value);
				this.SendPropertyChanging();
				this._Prod_CreateDt = value;
				this.SendPropertyChanged("Prod_CreateDt");
				this.OnProd_CreateDtChanged();
			}
		}
	}
	
	/// <summary>
	/// A plain nullable DateTime that is not marked as database generated. Its value is sent as set
	/// here and is not read back after a write.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_Ts", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
	public System.Nullable<System.DateTime> Prod_Ts
	{
		get
		{
			return this._Prod_Ts;
		}
		set
		{
			if ((this._Prod_Ts != value))
			{
				this.OnProd_TsChanging(value);
				this.SendPropertyChanging();
				this._Prod_Ts = value;
				this.SendPropertyChanged("Prod_Ts");
				this.OnProd_TsChanged();
			}
		}
	}
	
	/// <summary>
	/// IDENTITY column. IsDbGenerated keeps it out of INSERT statements, and AutoSync.Always reads
	/// the database value back after both inserts and updates. It is not the primary key, so the
	/// identity cache keys on Prod_Code instead.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_TsID", AutoSync=AutoSync.Always, DbType="Decimal(18,0) NOT NULL IDENTITY", IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
	public decimal Prod_TsID
	{
		get
		{
			return this._Prod_TsID;
		}
		set
		{
			if ((this._Prod_TsID != value))
			{
				this.OnProd_TsIDChanging(value);
				this.SendPropertyChanging();
				this._Prod_TsID = value;
				this.SendPropertyChanged("Prod_TsID");
				this.OnProd_TsIDChanged();
			}
		}
	}
	
	/// <summary>
	/// Nullable Int. Null stores NULL, and the setter's lifted comparison treats null against null
	/// as no change.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_recent_supCode", DbType="Int", UpdateCheck=UpdateCheck.Never)]
	public System.Nullable<int> Prod_recent_supCode
	{
		get
		{
			return this._Prod_recent_supCode;
		}
		set
		{
			if ((this._Prod_recent_supCode != value))
			{
				this.OnProd_recent_supCodeChanging(value);
				this.SendPropertyChanging();
				this._Prod_recent_supCode = value;
				this.SendPropertyChanged("Prod_recent_supCode");
				this.OnProd_recent_supCodeChanged();
			}
		}
	}
	
	/// <summary>
	/// Uses a lowercase prefix, unlike the other members. The hook names and the PropertyChanged
	/// string use the same lowercase form, and they must stay in step with it.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_prod_IncreaseRatePerc", DbType="Money", UpdateCheck=UpdateCheck.Never)]
	public System.Nullable<decimal> prod_IncreaseRatePerc
	{
		get
		{
			return this._prod_IncreaseRatePerc;
		}
		set
		{
			// Decimal comparison ignores trailing zeros, so assigning 5.00m over a stored 5.0m
			// raises nothing. Null against a number counts as a change.
			if ((this._prod_IncreaseRatePerc != value))
			{
				this.Onprod_IncreaseRatePercChanging(value);
				this.SendPropertyChanging();
				this._prod_IncreaseRatePerc = value;
				this.SendPropertyChanged("prod_IncreaseRatePerc");
				this.Onprod_IncreaseRatePercChanged();
			}
		}
	}
	
	/// <summary>
	/// Rowversion column with IsVersion=true. On update or delete, LINQ to SQL puts the value
	/// loaded with the row into the WHERE clause. If another writer changed the row in the
	/// meantime, nothing matches and submit raises a ChangeConflictException. AutoSync.Always
	/// refreshes the value after each write, so a later submit compares against the new version.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prod_timestamp", AutoSync=AutoSync.Always, DbType="rowversion NOT NULL", CanBeNull=false, IsDbGenerated=true, IsVersion=true, UpdateCheck=UpdateCheck.Never)]
	public System.Data.Linq.Binary Prod_timestamp
	{
		get
		{
			return this._Prod_timestamp;
		}
		set
		{
			// Binary overloads == and !=, so this compares byte contents rather than references.
			if ((this._Prod_timestamp != value))
			{
				this.OnProd_timestampChanging(value);
				this.SendPropertyChanging();
				this._Prod_timestamp = value;
				this.SendPropertyChanged("Prod_timestamp");
				this.OnProd_timestampChanged();
			}
		}
	}
	
	/// <summary>
	/// Raised with the shared args before each field write. A DataContext subscribes to it when it
	/// starts tracking the object.
	/// </summary>
	public event PropertyChangingEventHandler PropertyChanging;
	
	/// <summary>
	/// Raised after each field write with the property's name, which is what binding listeners use
	/// to refresh.
	/// </summary>
	public event PropertyChangedEventHandler PropertyChanged;
	
	/// <summary>
	/// Protected virtual, so a derived class can add work around the notification. An override that
	/// skips raising the event hides edits from change tracking.
	/// </summary>
	protected virtual void SendPropertyChanging()
	{
		// Skips the raise when nothing is subscribed, as for an object that no DataContext tracks
		// and nothing binds to.
		if ((this.PropertyChanging != null))
		{
			this.PropertyChanging(this, emptyChangingEventArgs);
		}
	}
	
	protected virtual void SendPropertyChanged(String propertyName)
	{
		if ((this.PropertyChanged != null))
		{
			// Unlike the changing side, this builds a new args object per call, because each one
			// carries the name of the property that changed.
			this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
