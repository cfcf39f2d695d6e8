/*
 * Reads facts about one database over a SQL login. getPhysicalFile connects to master and returns
 * the physical paths of file_id 1 and 2 from sys.master_files through out parameters. Info
 * connects with the database itself as initial catalog, so every db_name() in its query resolves
 * to it, and returns a two-column name/value table. Both methods open through SQLConnection.Open,
 * close through SQLConnection.Close in finally, and clear the builder there.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Calleria.Tools.Common
{
    public static class SQLDatabaseInformation
    {
        /// <summary>
        /// The outputs start empty. The query has no FROM clause, so it always returns one row; for
        /// an unknown database DB_ID yields NULL, both subqueries yield NULL, and DBNull.ToString()
        /// gives "", so both outputs stay empty.
        /// </summary>
        public static void getPhysicalFile(string sqlServerName, string sqlInstance, string sqlUser, string sqlPassword, string databaseName, out string MDFPhysicalFile, out string LDFPhysicalFile, string WorkstationID = "VSTDBMaintain-")
        {
            MDFPhysicalFile = "";
            LDFPhysicalFile = "";
            DataTable dtResult = new DataTable();
            SqlConnection sqlCon = null;
            SqlConnectionStringBuilder connectionBuilder = new SqlConnectionStringBuilder();
            try
            {
                if (sqlInstance.Trim().Length > 0)
                {
                    connectionBuilder.DataSource = sqlServerName + "\\" + sqlInstance;
                }
                else
                {
                    connectionBuilder.DataSource = sqlServerName;
                }
                connectionBuilder.UserID = sqlUser;
                connectionBuilder.Password = sqlPassword;
                connectionBuilder.PersistSecurityInfo = true;
                connectionBuilder.InitialCatalog = "master";
                connectionBuilder.ConnectTimeout = 5000;
                connectionBuilder.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                connectionBuilder.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlCon = SQLConnection.Open(connectionBuilder.ConnectionString);
                // In SQL Server, file_id 1 is the primary data file and file_id 2 is
                // conventionally the first log file.
                SqlCommand sqlCmd = new SqlCommand("select (select physical_name from sys.master_files where file_id=1 and database_id=DB_ID(@databaseName)) as MDFPhysicalFile, (select physical_name from sys.master_files where file_id=2 and database_id=DB_ID(@databaseName)) as LDFPhysicalFile", sqlCon);
                // The name is bound as a parameter, and null becomes an empty string.
                sqlCmd.Parameters.AddWithValue("@databaseName", databaseName ?? "");
                sqlCmd.CommandType = CommandType.Text;

                dtResult.Load(sqlCmd.ExecuteReader());
                if (dtResult.Rows.Count > 0)
                {
                    MDFPhysicalFile = dtResult.Rows[0]["MDFPhysicalFile"].ToString();
                    LDFPhysicalFile = dtResult.Rows[0]["LDFPhysicalFile"].ToString();
                }
                // These disposals run only on success; the connection is still closed by finally
                // on failure.
                dtResult.Dispose();
                sqlCmd.Dispose();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                connectionBuilder.Clear();
                SQLConnection.Close(sqlCon);
            }
        }

        /// <summary>
        /// Returns rows with columns propertiesName and resultValue. Because databaseName is the
        /// initial catalog, a missing or inaccessible database fails at Open rather than returning
        /// empty rows.
        /// </summary>
        public static DataTable Info(string sqlServerName, string sqlInstance, string sqlUser, string sqlPassword, string databaseName, string WorkstationID = "VSTDBMaintain-")
        {
            DataTable dtResult = new DataTable();
            SqlConnection sqlCon = null;
            SqlConnectionStringBuilder connectionBuilder = new SqlConnectionStringBuilder();
            try
            {
                if (sqlInstance.Trim().Length > 0)
                {
                    connectionBuilder.DataSource = sqlServerName + "\\" + sqlInstance;
                }
                else
                {
                    connectionBuilder.DataSource = sqlServerName;
                }
                connectionBuilder.UserID = sqlUser;
                connectionBuilder.Password = sqlPassword;
                connectionBuilder.PersistSecurityInfo = true;
                connectionBuilder.InitialCatalog = databaseName;
                connectionBuilder.ConnectTimeout = 5000;
                connectionBuilder.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                connectionBuilder.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlCon = SQLConnection.Open(connectionBuilder.ConnectionString);
                StringBuilder query = new StringBuilder();
                // The branches mix strings, numbers and DATABASEPROPERTYEX values in one
                // resultValue column, so callers should read each value as an object rather than
                // assume a single type.
                query.AppendLine("select 'Database Name' as propertiesName , db_name() as resultValue");
                query.AppendLine("union all(select 'Compatibility Level' as propertiesName, compatibility_level as resultValue from sys.databases where name=db_name())");
                query.AppendLine("union all(select 'Recovery Model' as propertiesName, DATABASEPROPERTYEX(db_name(), 'Recovery') as resultValue)");
                query.AppendLine("union all(select 'Status' as propertiesName, DATABASEPROPERTYEX(db_name(), 'Status') as resultValue)");
                query.AppendLine("union all(select 'IsAuto Close' as propertiesName, DATABASEPROPERTYEX(db_name(), 'IsAutoClose') as resultValue)");
                query.AppendLine("union all(select 'IsAuto Create Statistics' as propertiesName, DATABASEPROPERTYEX(db_name(), 'IsAutoCreateStatistics') as resultValue)");
                query.AppendLine("union all(select 'IsAuto Shrink' as propertiesName, DATABASEPROPERTYEX(db_name(), 'IsAutoShrink') as resultValue)");
                query.AppendLine("union all(select 'IsAuto Update Statistics' as propertiesName, DATABASEPROPERTYEX(db_name(), 'IsAutoUpdateStatistics') as resultValue)");
                query.AppendLine("union all(select 'IsRead Only' as propertiesName, is_read_only as resultValue from sys.databases where database_id=DB_ID(db_name()))");
                query.AppendLine("union all(select 'Updateability' as propertiesName, DATABASEPROPERTYEX(db_name(), 'Updateability') as resultValue)");
                query.AppendLine("union all(select 'User Access' as propertiesName, DATABASEPROPERTYEX(db_name(), 'UserAccess') as resultValue)");
                query.AppendLine("union all(select 'Logical Name [MDF]' as propertiesName, name as resultValue from sys.master_files where file_id=1 and database_id=DB_ID(db_name()))");
                query.AppendLine("union all(select 'Logical Name [LDF]' as propertiesName, name as resultValue from sys.master_files where file_id=2 and database_id=DB_ID(db_name()))");
                query.AppendLine("union all(select 'Physical Name [MDF]' as propertiesName, physical_name as resultValue from sys.master_files where file_id=1 and database_id=DB_ID(db_name()))");
                query.AppendLine("union all(select 'Physical Name [LDF]' as propertiesName, physical_name as resultValue from sys.master_files where file_id=2 and database_id=DB_ID(db_name()))");
                // size counts 8 KB pages: times 8 gives KB, and integer division by 1024 gives
                // whole MB rounded down, e.g. 1000 pages gives 8000 KB and then 7 MB.
                query.AppendLine("union all(select 'MDF Size in MB' as propertiesName, (size*8)/1024 as resultValue from sys.master_files where file_id=1 and database_id=DB_ID(db_name()))");
                query.AppendLine("union all(select 'LDF Size in MB' as propertiesName, (size*8)/1024 as resultValue from sys.master_files where file_id=2 and database_id=DB_ID(db_name()))");
                // Counts user tables in the connected database.
                query.AppendLine("union all(select 'Total Tables' as propertiesName, count(name) as resultValue from sys.tables where type='U')");
                // Grouping adds one row per module type present, e.g. "Total
                // SQL_STORED_PROCEDURE"; types with no modules add no row, so the row count varies
                // between databases.
                query.AppendLine("union all(select 'Total ' +  type_desc as propertiesName, count(type_desc) as resultValue from sys.sql_modules m inner join sys.objects o on m.object_id=o.object_id group by type_desc)");
                SqlCommand sqlCmd = new SqlCommand(query.ToString(), sqlCon);
                // CommandTimeout is in seconds.
                sqlCmd.CommandTimeout = 5000;
                sqlCmd.CommandType = CommandType.Text;

                dtResult.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                connectionBuilder.Clear();
                SQLConnection.Close(sqlCon);
            }

            return dtResult;
        }
    }
}
