/*
 * Reports database state from sys.databases on a SQL Server instance, each public method opening
 * its own master connection and returning a DataTable. Every method follows the same pattern: run
 * the query, then try to open a connection into each database listed, ignoring failures. It then
 * runs the query again and returns that second result. check reduces one database to a non-online
 * state and is the gate used by SQLDBCC. checkSingleUser finds fixed databases that are online but
 * not MULTI_USER and drives SQLUserAccess.setMultiUser. checkAllDB adds file paths and whether
 * they exist on disk.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using GarreDor.Utilities;

namespace Calleria.Tools.Common
{
    public static class SQLDatabaseStatus
    {
        /// <summary>
        /// Returns the row for healthCheckDatabaseNames only when its state is not 0 (ONLINE). An
        /// online database and an unknown name both give an empty table with the four query
        /// columns. The name is compared with =, so it holds one database name. Only this method
        /// takes a port, passed to SQLDB.SetSQLServerDataSource.
        /// </summary>
        public static DataTable check(string sqlServerName, string sqlInstance, string sqlPort, string sqlUser, string sqlPassword, string healthCheckDatabaseNames, string WorkstationID= "VSTDBMaintain-")
        {
            SqlConnection _conn = null;
            DataTable _dt = new DataTable();
            SqlConnectionStringBuilder _SQLCS = new SqlConnectionStringBuilder();
            try
            {                
                string _sqlDataSource = SQLDB.SetSQLServerDataSource(sqlServerName,sqlInstance,sqlPort);
                _SQLCS.DataSource = _sqlDataSource;
                _SQLCS.UserID = sqlUser;
                _SQLCS.Password = sqlPassword;
                _SQLCS.PersistSecurityInfo = true;
                _SQLCS.InitialCatalog = "master";
                // ConnectTimeout is in seconds, so 5000 allows over 83 minutes for a connection to
                // open.
                _SQLCS.ConnectTimeout = 5000;
                // Same rule as SQLDBCC: the default prefix gets the machine name appended, and any
                // other value is used as is.
                _SQLCS.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                _SQLCS.ApplicationName = SQLConnection.getConnectionApplicationName();

                // cehck the database name is wrong or some other reasons related to connectivity
                string sqlString =
                "SELECT" + Environment.NewLine +
                "	name AS [Database Name]," + Environment.NewLine +
                "	state_desc AS [Status]," + Environment.NewLine +
                "	compatibility_level AS [Compatibility Level]," + Environment.NewLine +
                "	DATABASEPROPERTYEX(name, 'UserAccess') AS [UserAccess]" + Environment.NewLine +
                "FROM sys.databases" + Environment.NewLine+
                "WHERE" + Environment.NewLine +
                "name = @databaseName" + Environment.NewLine;
                _conn = SQLConnection.Open(_SQLCS.ConnectionString);
                SqlCommand _comm = new SqlCommand(sqlString, _conn);
                _comm.CommandType = CommandType.Text;
                // A null name is sent as an empty string, which matches no row.
                _comm.Parameters.AddWithValue("@databaseName", healthCheckDatabaseNames ?? "");
                _dt.Load(_comm.ExecuteReader());

                //checking authurization to open database connection
                foreach (DataRow _dtRow in _dt.Rows)
                {
                    // Each probe opens and closes a connection with that database as
                    // InitialCatalog. Whether it opens or fails does not change what is returned.
                    try
                    {
                        // Only the shared builder changes. The master connection stays open and is
                        // reused for the second query.
                        _SQLCS.InitialCatalog = _dtRow["Database Name"].ToString();
                        SqlConnection _checkConnection = SQLConnection.Open(_SQLCS.ConnectionString);
                        SQLConnection.Close(_checkConnection);
                    }
                    catch
                    {
                    }
                }

                _comm.Dispose();

                _dt = new DataTable();
                // sqlString ends with a newline, so " and state<>0" extends its WHERE clause. The
                // parameter is added again because this is a new command.
                _comm = new SqlCommand(sqlString + " and state<>0", _conn);
                _comm.CommandType = CommandType.Text;
                _comm.Parameters.AddWithValue("@databaseName", healthCheckDatabaseNames ?? "");
                _dt.Load(_comm.ExecuteReader());
                _comm.Dispose();
            }
            catch (Exception _ex)
            {
                throw _ex;
            }
            finally
            {
                // Clear empties the builder, including the stored password. _conn is still null if
                // the open failed, and SQLConnection.Close receives it either way.
                _SQLCS.Clear();
                SQLConnection.Close(_conn);
            }
            return _dt;
        }
        /// <summary>
        /// Lists every database in database_id order and adds nine string columns. For each
        /// database it reads sys.master_files and treats the first two files by file_id as data
        /// (MDF) and log (LDF), recording names, paths and whether each path exists. A failure for
        /// one database goes into its LogicalError and the loop continues. ProcessError and
        /// SolutionMessage are not filled here and stay DBNull.
        /// </summary>
        public static DataTable checkAllDB(string sqlServerName, string sqlInstance, string sqlUser, string sqlPassword, string WorkstationID = "VSTDBMaintain-")
        {
            SqlConnection _conn = null;
            DataTable _dt = new DataTable();
            SqlConnectionStringBuilder _SQLCS = new SqlConnectionStringBuilder();
            try
            {
                // No port is used here: instance SQL1 on HOST1 gives HOST1\SQL1, and a blank or
                // whitespace instance gives the bare server name. A null sqlInstance throws at
                // Trim.
                if (sqlInstance.Trim().Length > 0)
                {
                    _SQLCS.DataSource = sqlServerName + "\\" + sqlInstance; 
                }
                else
                {
                    _SQLCS.DataSource = sqlServerName; 
                }
                _SQLCS.UserID = sqlUser;
                _SQLCS.Password = sqlPassword;
                _SQLCS.PersistSecurityInfo = true;
                _SQLCS.InitialCatalog = "master";
                _SQLCS.ConnectTimeout = 5000;
                _SQLCS.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                _SQLCS.ApplicationName = SQLConnection.getConnectionApplicationName();

                // cehck the database name is wrong or some other reasons related to connectivity
                string sqlString =
                "SELECT" + Environment.NewLine +
                "	name AS [Database Name]," + Environment.NewLine +
                "	state_desc AS [Status]," + Environment.NewLine +
                "	compatibility_level AS [Compatibility Level]," + Environment.NewLine +
                "	DATABASEPROPERTYEX(name, 'UserAccess') AS [UserAccess]" + Environment.NewLine +
                "FROM sys.databases" + Environment.NewLine +
                "order by database_id" + Environment.NewLine;
                _conn = SQLConnection.Open(_SQLCS.ConnectionString);
                SqlCommand _comm = new SqlCommand(sqlString, _conn);
                _comm.CommandType = CommandType.Text;
                _dt.Load(_comm.ExecuteReader());

                //checking authurization to open database connection
                foreach (DataRow _dtRow in _dt.Rows)
                {
                    try
                    {
                        _SQLCS.InitialCatalog = _dtRow["Database Name"].ToString();
                        SqlConnection _checkConnection = SQLConnection.Open(_SQLCS.ConnectionString);
                        SQLConnection.Close(_checkConnection);
                    }
                    catch
                    {
                    }
                }

                _comm.Dispose();
                _comm.Dispose();

                // The table is reloaded, unfiltered, after the probes. The added columns exist
                // only on this second table.
                _dt = new DataTable();
                _comm = new SqlCommand(sqlString, _conn);
                _comm.CommandType = CommandType.Text;
                _dt.Load(_comm.ExecuteReader());
                
                DataColumn _dtColumn = new DataColumn();
                _dtColumn.ColumnName = "LogicalNameMDF";
                _dtColumn.DataType = typeof(string);
                _dt.Columns.Add(_dtColumn);

                _dtColumn = new DataColumn();
                _dtColumn.ColumnName = "PhysicalNameMDF";
                _dtColumn.DataType = typeof(string);
                _dt.Columns.Add(_dtColumn);
                
                _dtColumn = new DataColumn();
                _dtColumn.ColumnName = "FoundPhysicalNameMDF";
                _dtColumn.DataType = typeof(string);
                _dt.Columns.Add(_dtColumn);
                
                _dtColumn = new DataColumn();
                _dtColumn.ColumnName = "LogicalNameLDF";
                _dtColumn.DataType = typeof(string);
                _dt.Columns.Add(_dtColumn);

                _dtColumn = new DataColumn();
                _dtColumn.ColumnName = "PhysicalNameLDF";
                _dtColumn.DataType = typeof(string);
                _dt.Columns.Add(_dtColumn);

                _dtColumn = new DataColumn();
                _dtColumn.ColumnName = "FoundPhysicalNameLDF";
                _dtColumn.DataType = typeof(string);
                _dt.Columns.Add(_dtColumn);

                _dtColumn = new DataColumn();
                _dtColumn.ColumnName = "LogicalError";
                _dtColumn.DataType = typeof(string);
                _dt.Columns.Add(_dtColumn);

                _dtColumn = new DataColumn();
                _dtColumn.ColumnName = "ProcessError";
                _dtColumn.DataType = typeof(string);
                _dt.Columns.Add(_dtColumn);

                _dtColumn = new DataColumn();
                _dtColumn.ColumnName = "SolutionMessage";
                _dtColumn.DataType = typeof(string);
                _dt.Columns.Add(_dtColumn);

                // Reset because the probe loop left the builder pointing at the last database. The
                // file lookup reads sys.master_files through master.
                _SQLCS.InitialCatalog = "master";
                foreach (DataRow _dtRow in _dt.Rows)
                {
                    // Written before the lookup, so a database whose lookup fails still shows No
                    // for both files.
                    _dtRow["FoundPhysicalNameMDF"] = "No";
                    _dtRow["FoundPhysicalNameLDF"] = "No";
                    _dtRow["LogicalError"] = "";

                    try
                    {
                        // The name is inlined as a literal with quotes doubled, and DB_ID resolves
                        // it. 500 is passed to SQLDT.dataTable as given.
                        DataTable _dtLogicalFile = SQLDT.dataTable("select name, physical_name from sys.master_files where database_id=DB_ID('"+ _dtRow["Database Name"].ToString().Replace("'", "''") + "') order by file_id", _SQLCS.ConnectionString, 500);
                        // Row 0 is taken as the data file and row 1 as the log file. With no rows
                        // this line throws. With one row, the Rows[1] access below throws after
                        // LogicalNameMDF is set, and LogicalError gets the message. Files beyond
                        // the first two are not reported.
                        _dtRow["LogicalNameMDF"] = _dtLogicalFile.Rows[0]["name"].ToString();
                        _dtRow["LogicalNameLDF"] = _dtLogicalFile.Rows[1]["name"].ToString();
                        _dtRow["PhysicalNameMDF"] = _dtLogicalFile.Rows[0]["physical_name"].ToString();
                        // File.Exists checks the path from the machine running this code, so Yes
                        // needs the server's path to resolve there. It returns false, not an
                        // exception, for an invalid or unreachable path.
                        if (File.Exists(_dtLogicalFile.Rows[0]["physical_name"].ToString()))
                        {
                            _dtRow["FoundPhysicalNameMDF"] = "Yes";
                        }
                        _dtRow["PhysicalNameLDF"] = _dtLogicalFile.Rows[1]["physical_name"].ToString();
                        if (File.Exists(_dtLogicalFile.Rows[1]["physical_name"].ToString()))
                        {
                            _dtRow["FoundPhysicalNameLDF"] = "Yes";
                        }                        
                    }
                    catch (Exception _ex)
                    {
                        _dtRow["LogicalError"] = _ex.Message;
                    }
                }
            }
            catch (Exception _ex)
            {
                throw _ex;
            }
            finally
            {
                _SQLCS.Clear();
                SQLConnection.Close(_conn);
            }
            return _dt;
        }
        /// <summary>
        /// Looks only at calleria and calleriawo. It returns those that are online (state 0) with
        /// UserAccess other than MULTI_USER, e.g. SINGLE_USER or RESTRICTED_USER. No match gives an
        /// empty table with the three query columns.
        /// </summary>
        public static DataTable checkSingleUser(string sqlServerName, string sqlInstance, string sqlUser, string sqlPassword, string WorkstationID = "VSTDBMaintain-")
        {
            SqlConnection _conn = null;
            DataTable _dt = new DataTable();
            SqlConnectionStringBuilder _SQLCS = new SqlConnectionStringBuilder();
            try
            {
                if (sqlInstance.Trim().Length > 0)
                {
                    _SQLCS.DataSource = sqlServerName + "\\" + sqlInstance; 
                }
                else
                {
                    _SQLCS.DataSource = sqlServerName; 
                }
                _SQLCS.UserID = sqlUser;
                _SQLCS.Password = sqlPassword;
                _SQLCS.PersistSecurityInfo = true;
                _SQLCS.InitialCatalog = "master";
                _SQLCS.ConnectTimeout = 5000;
                _SQLCS.ApplicationName = SQLConnection.getConnectionApplicationName();
                _SQLCS.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;


                // cehck the database name is wrong or some other reasons related to connectivity
                string sqlString =
                "SELECT" + Environment.NewLine +
                "	name AS [Database Name]," + Environment.NewLine +
                "	state_desc AS [Status]," + Environment.NewLine +                
                "	DATABASEPROPERTYEX(name, 'UserAccess') AS [UserAccess]" + Environment.NewLine +
                "FROM sys.databases" + Environment.NewLine +
                "WHERE" + Environment.NewLine +
                "name IN ('calleria','calleriawo')" + Environment.NewLine;
                _conn = SQLConnection.Open(_SQLCS.ConnectionString);
                SqlCommand _comm = new SqlCommand(sqlString, _conn);
                _comm.CommandType = CommandType.Text;
                DataTable _dtChecking = new DataTable();
                _dtChecking.Load(_comm.ExecuteReader());


                //cehck the database name is wrong or some other reasons related to connectivity
                foreach (DataRow _dtRow in _dtChecking.Rows)
                {
                    try
                    {
                        _SQLCS.InitialCatalog = _dtRow["Database Name"].ToString();
                        SqlConnection _checkConnection = SQLConnection.Open(_SQLCS.ConnectionString);
                        SQLConnection.Close(_checkConnection);
                    }
                    catch
                    {
                    }
                }
                _comm.Dispose();

                // There is no leading space, but sqlString ends with a newline, so the WHERE
                // clause reads name IN (...) followed by and state=0.
                _comm = new SqlCommand(sqlString + "and state=0", _conn);
                _comm.CommandType = CommandType.Text;
                DataTable _dtFilter = new DataTable();
                _dtFilter.Load(_comm.ExecuteReader());
                DataRow[] _dr = _dtFilter.Select("UserAccess<>'MULTI_USER'");
                // Clone keeps the columns when nothing matches. CopyToDataTable, which throws on
                // an empty array, runs only when at least one row matched.
                _dt = _dtFilter.Clone();
                if (_dr.Length > 0)
                {
                    _dt = _dr.CopyToDataTable();
                }
                _comm.Dispose();
            }
            catch (Exception _ex)
            {
                throw _ex;
            }
            finally
            {
                _SQLCS.Clear();
                SQLConnection.Close(_conn);
            }
            return _dt;
        }
        /// <summary>
        /// Returns name, state and user access for master, tempdb, model, msdb, calleria and
        /// calleriawo. Names absent from the server have no row, and no state filter is applied.
        /// </summary>
        public static DataTable getStatusAllDB(string sqlServerName, string sqlInstance, string sqlUser, string sqlPassword, string WorkstationID = "VSTDBMaintain-")
        {
            SqlConnection _conn = null;
            DataTable _dt = new DataTable();
            SqlConnectionStringBuilder _SQLCS = new SqlConnectionStringBuilder();
            try
            {
                if (sqlInstance.Trim().Length > 0)
                {
                    _SQLCS.DataSource = sqlServerName + "\\" + sqlInstance; 
                }
                else
                {
                    _SQLCS.DataSource = sqlServerName; 
                }
                _SQLCS.UserID = sqlUser;
                _SQLCS.Password = sqlPassword;
                _SQLCS.PersistSecurityInfo = true;
                _SQLCS.InitialCatalog = "master";
                _SQLCS.ConnectTimeout = 5000;
                _SQLCS.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                _SQLCS.ApplicationName = SQLConnection.getConnectionApplicationName();

                // cehck the database name is wrong or some other reasons related to connectivity
                string sqlString =
                "SELECT" + Environment.NewLine +
                "	name AS [Database Name]," + Environment.NewLine +
                "	state_desc AS [Status]," + Environment.NewLine +
                "	DATABASEPROPERTYEX(name, 'UserAccess') AS [UserAccess]" + Environment.NewLine +
                "FROM sys.databases" + Environment.NewLine +
                "WHERE" + Environment.NewLine +
                "name in('master', 'tempdb', 'model', 'msdb', 'calleria',  'calleriawo')" + Environment.NewLine;
                _conn = SQLConnection.Open(_SQLCS.ConnectionString);
                SqlCommand _comm = new SqlCommand(sqlString, _conn);
                _comm.CommandType = CommandType.Text;
                _dt.Load(_comm.ExecuteReader());

                //cehcking multiuser or singleuser status of the database
                foreach (DataRow _dtRow in _dt.Rows)
                {
                    try
                    {
                        _SQLCS.InitialCatalog = _dtRow["Database Name"].ToString();
                        SqlConnection _checkConnection = SQLConnection.Open(_SQLCS.ConnectionString);
                        SQLConnection.Close(_checkConnection);
                    }
                    catch
                    {
                    }
                }
                _comm.Dispose();

                // Re-read after the probes and returned as loaded.
                _dt = new DataTable();
                _comm = new SqlCommand(sqlString, _conn);
                _comm.CommandType = CommandType.Text;
                _dt.Load(_comm.ExecuteReader());
                _comm.Dispose();
            }
            catch (Exception _ex)
            {
                throw _ex;
            }
            finally
            {
                _SQLCS.Clear();
                SQLConnection.Close(_conn);
            }
            return _dt;
        }
    }
}
