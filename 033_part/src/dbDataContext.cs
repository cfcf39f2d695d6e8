/*
 * A LINQ to SQL data context that maps the entity classes onto database tables and views through
 * mapping attributes. A context is created with a connection, either the configured default or one
 * supplied by the caller. Queries are then built from its table properties and run against that
 * connection.
 */
using System.Web;
using System.Windows;
using System.Net.Mail;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Data.Linq.SqlClient;

[Database(Name = "calleria")]
public class dbDataContext : DataContext
{
    /// <summary>
    /// Static, so the attribute mapping read from the entity classes is built once and shared by
    /// every context instance, not rebuilt on each construction.
    /// </summary>
    private static System.Data.Linq.Mapping.MappingSource mappingSource = new System.Data.Linq.Mapping.AttributeMappingSource();

    /// <summary>
    /// The default constructor takes its connection string from WebConfigINI's WebOrderConnection
    /// section, so that setting must exist before a context is created this way.
    /// </summary>
    public dbDataContext()
        : base(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection), mappingSource)
    {
    }

    public dbDataContext(string connection)
        : base(connection, mappingSource)
    {
    }

    public dbDataContext(System.Data.IDbConnection connection)
        : base(connection, mappingSource)
    {
    }

    /// <summary>
    /// This overload lets the caller supply its own mapping source, which replaces the shared
    /// attribute-based mapping.
    /// </summary>
    public dbDataContext(string connection, MappingSource mappingSource)
        : base(connection, mappingSource)
    {
    }

    public dbDataContext(System.Data.IDbConnection connection, MappingSource mappingSource)
        : base(connection, mappingSource)
    {
    }
    /// <summary>
    /// Each property hands back a queryable table; a query built from it becomes SQL and runs only
    /// when enumerated.
    /// </summary>
    public System.Data.Linq.Table<Customer_Master> Customer_Masters
    {
        get
        {
            return this.GetTable<Customer_Master>();
        }
    }
    public System.Data.Linq.Table<Product_Master> Product_Masters
    {
        get
        {
            return this.GetTable<Product_Master>();
        }
    }
    public System.Data.Linq.Table<company_master> company_masters
    {
        get
        {
            return this.GetTable<company_master>();
        }
    }
    public System.Data.Linq.Table<QryGetWebProduct> QryGetWebProducts
    {
        get
        {
            return this.GetTable<QryGetWebProduct>();
        }
    }
    public System.Data.Linq.Table<configuration> configurations
    {
        get
        {
            return this.GetTable<configuration>();
        }
    }

}
