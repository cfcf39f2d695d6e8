/*
 * Runs SQL Server work for a web application and adds a few string and collection helpers. The
 * database side covers text queries, stored procedures whose parameters are looked up from the
 * database at call time, scripts split into GO batches, command lists run with or without a
 * transaction, and next-ID lookups. Most public methods come in pairs: one reads a
 * SqlConnectionStringBuilder from WebConfigINI.DatabaseConnetionProperties and delegates to one
 * that takes the builder. Stored-procedure calls first run a text query against
 * dbo.ufc_get_storedprocedure_parameters through dataTable, then bind values by position and read
 * any output parameter as JSON. Each method opens its own local connection and closes it through
 * WEBSQLConnection.close in a finally block, so calls share no connection state.
 */
using System;
using Calleria.Tools.Common;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calleria.Activation;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web.UI;
using AjaxControlToolkit;
using System.Web;
using System.Web.SessionState;
using System.Security.Cryptography;

/// <summary>
/// Holds no fields. The only things passed between its methods are the connection string builder,
/// SQL text and the tables or values they return.
/// </summary>
public static class QueryExecuteObject
{
    /// <summary>
    /// Doubles every single quote so the value can sit inside a quoted SQL literal. For example,
    /// it's becomes it''s. Null becomes the empty string, so callers never concatenate a null.
    /// </summary>
    private static string sqlText(string value) {
        return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// Maps a SQL Server type name to a DataColumn with the matching .NET type. The name is
    /// lower-cased first, so NVarChar and nvarchar both give System.String. The column comes back
    /// unnamed, and the caller sets the name and other properties.
    /// </summary>
    private static DataColumn setDataColumn(string typeName)
    {
        string dataBaseTypeName=typeName.ToLower();
        DataColumn createColumn = new DataColumn();

        if (dataBaseTypeName.Equals("image")) {
            createColumn.DataType = System.Type.GetType("System.Byte");
        }
        else if (dataBaseTypeName.Equals("text")) {
            createColumn.DataType = System.Type.GetType("System.String");
        }
        else if (dataBaseTypeName.Equals("date")) {
            createColumn.DataType = System.Type.GetType("System.DateTime");
        }
        else if (dataBaseTypeName.Equals("time")) {
            createColumn.DataType = System.Type.GetType("System.DateTime");
        }
        else if (dataBaseTypeName.Equals("datetime2")) {
            createColumn.DataType = System.Type.GetType("System.DateTime");
        }
        else if (dataBaseTypeName.Equals("tinyint")) {
            createColumn.DataType = System.Type.GetType("System.Byte");
        }
        else if (dataBaseTypeName.Equals("smallint")) {
            createColumn.DataType = System.Type.GetType("System.Int16");
        }
        else if (dataBaseTypeName.Equals("int")) {
            createColumn.DataType = System.Type.GetType("System.Int32");
        }
        else if (dataBaseTypeName.Equals("smalldatetime")) {
            createColumn.DataType = System.Type.GetType("System.DateTime");
        }
        else if (dataBaseTypeName.Equals("real")) {
            createColumn.DataType = System.Type.GetType("System.Single");
        }
        else if (dataBaseTypeName.Equals("money")) {
            createColumn.DataType = System.Type.GetType("System.Decimal");
        }
        else if (dataBaseTypeName.Equals("datetime")) {
            createColumn.DataType = System.Type.GetType("System.DateTime");
        }
        else if (dataBaseTypeName.Equals("float")) {
            createColumn.DataType = System.Type.GetType("System.Double");
        }
        else if (dataBaseTypeName.Equals("sql_variant")) {
            createColumn.DataType = System.Type.GetType("System.Object");
        }
        else if (dataBaseTypeName.Equals("ntext")) {
            createColumn.DataType = System.Type.GetType("System.String");
        }
        else if (dataBaseTypeName.Equals("bit")) {
            createColumn.DataType = System.Type.GetType("System.Boolean");
        }
        else if (dataBaseTypeName.Equals("decimal")) {
            createColumn.DataType = System.Type.GetType("System.Decimal");
        }
        else if (dataBaseTypeName.Equals("numeric")) {
            createColumn.DataType = System.Type.GetType("System.Decimal");
        }
        else if (dataBaseTypeName.Equals("smallmoney")) {
            createColumn.DataType = System.Type.GetType("System.Decimal");
        }
        else if (dataBaseTypeName.Equals("bigint")) {
            createColumn.DataType = System.Type.GetType("System.Int64");
        }
        else if (dataBaseTypeName.Equals("varbinary")) {
            createColumn.DataType = System.Type.GetType("System.Byte[]");
        }
        else if (dataBaseTypeName.Equals("varchar")) {
            createColumn.DataType = System.Type.GetType("System.String");
        }
        else if (dataBaseTypeName.Equals("binary")) {
            createColumn.DataType = System.Type.GetType("System.Byte[]");
        }
        else if (dataBaseTypeName.Equals("char")) {
            createColumn.DataType = System.Type.GetType("System.String");
        }
        else if (dataBaseTypeName.Equals("nvarchar")) {
            createColumn.DataType = System.Type.GetType("System.String");
        }
        else if (dataBaseTypeName.Equals("nchar")) {
            createColumn.DataType = System.Type.GetType("System.String");
        }
        else {
            // Any type name not listed above, such as xml or uniqueidentifier, falls back to
            // String rather than failing.
            createColumn.DataType = System.Type.GetType("System.String");
        }
       return createColumn;
    }

    public static DataTable getRecordColumnbyUserDefinedTableType(string tableName, string whereCondition,
        string userDefinedTableTypeName) {

        SqlConnectionStringBuilder scsb = new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder;
        return getRecordColumnbyUserDefinedTableType(tableName, whereCondition, userDefinedTableTypeName, scsb);
    }

    /// <summary>
    /// Selects from tableName only the columns that the named user-defined table type declares, so
    /// the result's columns line up with that type. whereCondition must not be null, because Trim
    /// is called on it.
    /// </summary>
    public static DataTable getRecordColumnbyUserDefinedTableType(string tableName, string whereCondition, 
        string userDefinedTableTypeName,SqlConnectionStringBuilder scsb) {

        // The type name is escaped with sqlText because it is placed inside a quoted literal.
        // tableName and whereCondition are concatenated as given.
        DataTable dt_columnList = dataTable("select column_name from dbo.ufc_get_user_defined_table_type_column_list('" + sqlText(userDefinedTableTypeName) + "')",
            scsb);

        // Joins the column names in the order the function returns them. For example, rows id,
        // name and qty give id,name,qty for the select list.
        var columnList = string.Join(",", dt_columnList.AsEnumerable().Select(s => s.Field<string>("column_name")).ToArray<string>());

        // If the trimmed, lower-cased condition has no "where " anywhere in it, " where " is put
        // in front. For example, id=5 becomes " where id=5". A condition that already contains
        // "where " is appended unchanged.
        whereCondition = (whereCondition.Trim().ToLower().Contains("where ") ? "" : " where ") + whereCondition;
        DataTable dt = dataTable("select " + columnList + " from " + tableName + whereCondition, scsb);

        return dt;

    }

    public static DataTable getUserDefinedTableType(string userDefinedTableTypeName, string setIdentityColumnName) {
        SqlConnectionStringBuilder scsb = new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder;
        return getUserDefinedTableType(userDefinedTableTypeName, setIdentityColumnName, scsb);
    }

    /// <summary>
    /// Builds an empty DataTable whose columns mirror the named user-defined table type: names,
    /// .NET types and nullability, with one identity column set to auto-increment. It queries only
    /// the type's metadata, never table rows. setIdentityColumnName must not be null.
    /// </summary>
    public static DataTable getUserDefinedTableType(string userDefinedTableTypeName, 
        string setIdentityColumnName, SqlConnectionStringBuilder scsb) {

        DataTable dt_columnInfo = dataTable("select * from dbo.ufc_get_user_defined_table_type_column_list('" 
            + sqlText(userDefinedTableTypeName) + "')", scsb);

        //column_name	type_name	precision	nullable is_identity column_id	system_type_id	length
        DataTable createDt = new DataTable();
        // Each metadata row becomes one column, added in the order the function returns the rows.
        foreach (DataRow dr in dt_columnInfo.Rows) {
            string ColumnName=dr["column_name"].ToString();
            string type_name=dr["type_name"].ToString();
            int precision=Convert.ToInt32(dr["precision"].ToString());
            bool nullable=Convert.ToBoolean(dr["nullable"].ToString());
            bool is_identity=Convert.ToBoolean(dr["is_identity"].ToString());
            int column_id=Convert.ToInt32(dr["system_type_id"].ToString());
            int length=Convert.ToInt32(dr["length"].ToString());


            DataColumn _createColumn =setDataColumn(type_name);
            _createColumn.ColumnName = ColumnName;
            // The caller can force a column to be the identity. The match ignores case and trims
            // the caller's name, so " Id " matches a column named id.
            if (setIdentityColumnName.Trim().ToLower().Equals(ColumnName.ToLower())) {
                is_identity = true;
            }
            
            // Identity columns number new rows 1, 2, 3 and so on. They are read-only, so callers
            // cannot set the value when adding rows.
            if (is_identity) {
                _createColumn.AutoIncrement = true;
                _createColumn.AutoIncrementSeed = 1;
                _createColumn.ReadOnly = true;
            }
            _createColumn.AllowDBNull = nullable;

            createDt.Columns.Add(_createColumn);
        }
        return createDt;
    }

    public static object Procedures(string StroredProcedure, List<object> ListSqlParameterValueForOrderSequence, bool OutputIsWithoutJSONFormat=false) {
        SqlConnectionStringBuilder scsb = new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder;
        return Procedures(StroredProcedure, ListSqlParameterValueForOrderSequence, scsb, OutputIsWithoutJSONFormat);
    }

    /// <summary>
    /// Runs a stored procedure for its output parameter only. Any result sets it returns are
    /// ignored. Returns the output text, or null when the procedure has no output parameter. List
    /// values are bound by each parameter's 1-based Param_order from the metadata, not by name.
    /// </summary>
    public static object Procedures(string StroredProcedure, List<object> ListSqlParameterValueForOrderSequence, 
        SqlConnectionStringBuilder scsb,bool OutputIsWithoutJSONFormat=false) {

        string outputvalue = null;
        SqlConnection myconnection = null;
        SqlCommand mycommand = new SqlCommand();
        SqlParameter outputParam = null;
        try {
            mycommand.CommandType = CommandType.StoredProcedure;
            mycommand.CommandText = StroredProcedure;
            // The parameter list is read from the database on every call, so the binding always
            // follows the procedure's current signature.
            DataTable dt_storedProcedureParameters = dataTable("select * from dbo.ufc_get_storedprocedure_parameters('" + sqlText(StroredProcedure) + "')", scsb);
            foreach (DataRow dr_storedParams in dt_storedProcedureParameters.Rows) {
                string Parameter_name = dr_storedParams["Parameter_name"].ToString();
                string type = dr_storedParams["Type"].ToString();
                bool output = Convert.ToBoolean(dr_storedParams["Output"].ToString());
                int length = Convert.ToInt32(dr_storedParams["Length"].ToString());
                int Param_order = Convert.ToInt32(dr_storedParams["Param_order"].ToString());
                bool is_table_type = Convert.ToBoolean(dr_storedParams["is_table_type"].ToString());
                // Every output parameter is added to the command, but outputParam keeps only the
                // last one seen, and only that one is read after execution.
                if (output) {
                    outputParam = new SqlParameter();
                    outputParam.ParameterName = Parameter_name;
                    outputParam.Size = length;
                    outputParam.Direction = ParameterDirection.Output;
                    mycommand.Parameters.Add(outputParam);
                }
                else {
                    // A null list skips all input parameters, so only procedures with no required
                    // inputs can run that way. With a list, Param_order 3 takes the element at
                    // index 2.
                    if (ListSqlParameterValueForOrderSequence != null) {
                        mycommand.Parameters.Add(new SqlParameter(Parameter_name,
                            ListSqlParameterValueForOrderSequence[Param_order - 1]));
                    }
                }
            }//End foreach parameters

            myconnection = WEBSQLConnection.open(scsb);
            mycommand.Connection = myconnection;
            // The scalar result is discarded. The value returned comes only from the output
            // parameter, which is read after the call.
            mycommand.ExecuteScalar();
            if (outputParam != null) {
                outputvalue = "";
                string errorMsg = "";
                string paramValue = outputParam.Value.ToString();

                // With OutputIsWithoutJSONFormat set, the raw output text is returned without
                // parsing, and no error check is made.
                if (OutputIsWithoutJSONFormat) {
                    outputvalue = paramValue;
                }
                else {
                    DataTable dt_params = null;
                    // The output text is wrapped in brackets so it is passed as a one-element JSON
                    // array. Row 0, column 0 becomes the return value. Column 1, when present, is
                    // treated as an error message.
                    dt_params = webcommon.nRowsJSONToDataTable("[" + paramValue + "]");
                    if (dt_params != null) {
                        outputvalue = dt_params.Rows[0][0].ToString();
                        if (dt_params.Columns.Count > 1) {
                            errorMsg = dt_params.Rows[0][1].ToString();
                        }
                    }
                    // A non-blank error message from the procedure becomes an exception. The catch
                    // below wraps it like any other failure.
                    if (!errorMsg.Trim().Equals("")) {
                        throw new Exception(errorMsg, null);
                    }
                }
            }


        }
        catch (Exception ex) {
            // Every failure, including the error-message one above, is rethrown as a new Exception
            // whose message is built by ExceptionTrace.Trace.
            throw new Exception(ExceptionTrace.Trace(ex));
        }
        finally {
            if (mycommand != null) {
                mycommand.Dispose();
            }
            WEBSQLConnection.close(myconnection);
        }
        return outputvalue;
    }

    /// <summary>
    /// These dataTable overloads return only the first result set of the procedure run by dataSet.
    /// If the procedure returns no result set, Tables[0] throws.
    /// </summary>
    public static DataTable dataTable(string StroredProcedure, List<object> ListSqlParameterValueForOrderSequence) {
        object outputvalue = null;
        SqlConnectionStringBuilder scsb = new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder;
        return dataSet(StroredProcedure, ListSqlParameterValueForOrderSequence, scsb, ref outputvalue).Tables[0];
    }
    public static DataTable dataTable(string StroredProcedure, List<object> ListSqlParameterValueForOrderSequence, ref object outputvalue) {
        SqlConnectionStringBuilder scsb = new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder;
        return dataSet(StroredProcedure, ListSqlParameterValueForOrderSequence, scsb, ref outputvalue).Tables[0];
    }
    public static DataTable dataTable(string StroredProcedure, List<object> ListSqlParameterValueForOrderSequence, 
        SqlConnectionStringBuilder scsb, ref object outputvalue) {
        return dataSet(StroredProcedure, ListSqlParameterValueForOrderSequence, scsb, ref outputvalue).Tables[0];
    }

    /// <summary>
    /// Returns every result set of the procedure as a separate DataTable, in the order the
    /// procedure produced them.
    /// </summary>
    public static List<DataTable> DataTableListArray(string StroredProcedure, List<object> ListSqlParameterValueForOrderSequence,
        SqlConnectionStringBuilder scsb) {
        List<DataTable> ListOfDataTable = new List<DataTable>();
        object outputvalue = null;
        DataSet ds = dataSet(StroredProcedure, ListSqlParameterValueForOrderSequence, scsb, ref outputvalue);
        foreach (DataTable dt in ds.Tables) {
            ListOfDataTable.Add(dt);
        }
        return ListOfDataTable;
    }

    public static DataSet dataSet(string StroredProcedure, List<object> ListSqlParameterValueForOrderSequence) {
        object outputvalue = null;
        SqlConnectionStringBuilder scsb = new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder;
        return dataSet(StroredProcedure, ListSqlParameterValueForOrderSequence, scsb, ref outputvalue);
    }

    public static DataSet dataSet(string StroredProcedure, List<object> ListSqlParameterValueForOrderSequence, ref object outputvalue) {
        SqlConnectionStringBuilder scsb = new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder;
        return dataSet(StroredProcedure, ListSqlParameterValueForOrderSequence, scsb, ref outputvalue);
    }

    /// <summary>
    /// Runs a stored procedure and fills a DataSet with all its result sets. Parameters are bound
    /// the same way as in Procedures, but there is no null check on the value list. It must
    /// therefore hold a value at every input parameter's Param_order position.
    /// </summary>
    public static DataSet dataSet(string StroredProcedure, List<object> ListSqlParameterValueForOrderSequence,
        SqlConnectionStringBuilder scsb, ref object outputvalue) {

        DataSet ds = new DataSet();
        SqlConnection myconnection = null;
        SqlCommand mycommand = new SqlCommand();
        SqlParameter outputParam = null;
        try {
            mycommand.CommandType = CommandType.StoredProcedure;
            mycommand.CommandText = StroredProcedure;
            DataTable dt_storedProcedureParameters = 
                dataTable("select * from dbo.ufc_get_storedprocedure_parameters('" + sqlText(StroredProcedure) + "')", scsb);
            
            foreach (DataRow dr_storedParams in dt_storedProcedureParameters.Rows) {
                string Parameter_name = dr_storedParams["Parameter_name"].ToString();
                string type = dr_storedParams["Type"].ToString();
                bool output = Convert.ToBoolean(dr_storedParams["Output"].ToString());
                int length = Convert.ToInt32(dr_storedParams["Length"].ToString());
                int Param_order = Convert.ToInt32(dr_storedParams["Param_order"].ToString());
                if (output) {
                    outputParam = new SqlParameter();
                    outputParam.ParameterName = Parameter_name;
                    outputParam.Size = length;
                    outputParam.Direction = ParameterDirection.Output;
                    mycommand.Parameters.Add(outputParam);
                }
                else {
                    mycommand.Parameters.Add(new SqlParameter(Parameter_name, ListSqlParameterValueForOrderSequence[Param_order - 1]));
                }
            }//End foreach parameters
            myconnection = WEBSQLConnection.open(scsb);
            mycommand.Connection = myconnection;
            // SqlCommand.CommandTimeout is measured in seconds.
            mycommand.CommandTimeout = 120000;
            mycommand.CommandType = CommandType.StoredProcedure;

            // Fill opens no second connection. It uses the command's already open connection and
            // adds one table per result set.
            SqlDataAdapter myda = new SqlDataAdapter();
            myda.SelectCommand = mycommand;
            myda.Fill(ds);
            // The output parameter is read only after Fill, because SQL Server fills output
            // parameters once the results have been read.
            if (outputParam != null) {
                string outputText = "";
                string errorMsg = "";
                string paramValue = outputParam.Value.ToString();
                {
                    DataTable dt_params = null;
                    dt_params = webcommon.nRowsJSONToDataTable("[" + paramValue + "]");
                    if (dt_params != null) {
                        outputText = dt_params.Rows[0][0].ToString();
                        if (dt_params.Columns.Count > 1) {
                            errorMsg = dt_params.Rows[0][1].ToString();
                        }
                    }
                }
                if (!errorMsg.Trim().Equals("")) {
                    throw new Exception(errorMsg, null);
                }
                // The ref argument is replaced only when the caller passed in a non-null object.
                // The overloads in this class pass null, so for them it stays null.
                if (outputvalue != null) {
                    outputvalue = outputText;
                }
            }

        }
        catch (Exception ex) {
            throw new Exception(ExceptionTrace.Trace(ex));
        }
        finally {
            if (mycommand != null) {
                mycommand.Dispose();
            }
            WEBSQLConnection.close(myconnection);
        }
        return ds;
    }
    /// <summary>
    /// Runs a parameterised text query and returns its rows. With no parameters, the params array
    /// is empty and AddRange adds nothing.
    /// </summary>
    public static DataTable dataTable(string query, params SqlParameter[] parameters) {
        SqlConnectionStringBuilder scsb = new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder;
        return dataTable(query, scsb, parameters);
    }
    public static DataTable dataTable(string query, SqlConnectionStringBuilder scsb, params SqlParameter[] parameters) {
        DataTable dt = new DataTable();
        SqlConnection myconnection = null;
        SqlCommand mycommand = null;
        try {
            myconnection = new SqlConnection(scsb.ConnectionString);
            myconnection.Open();
            mycommand = new SqlCommand();
            mycommand.Connection = myconnection;
            mycommand.CommandText = query;
            mycommand.CommandTimeout = 120000;
            mycommand.CommandType = CommandType.Text;
            mycommand.Parameters.AddRange(parameters);
            // DataTable.Load reads the whole result and closes the reader, so the table stays
            // usable after the connection is closed.
            dt.Load(mycommand.ExecuteReader());
        }
        catch (Exception ex) {
            // Rethrows the caught exception unchanged in type and message. The finally block still
            // disposes the command and closes the connection.
            throw ex;
        }
        finally {
            if (mycommand != null) {
                mycommand.Dispose();
            }
            WEBSQLConnection.close(myconnection);
        }
        return dt;
    }

    public static object ExecuteScalar(string query) {
        SqlConnectionStringBuilder scsb = new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder;
        return ExecuteScalar(query, scsb);
    }

    /// <summary>
    /// Returns the first column of the first row of a text query. The result is null when the query
    /// returns no rows, and DBNull.Value when that cell is NULL.
    /// </summary>
    public static object ExecuteScalar(string query, SqlConnectionStringBuilder scsb) {
        object outputvalue = null;
        SqlConnection myconnection = null;
        SqlCommand mycommand = null;
        try {
            myconnection = new SqlConnection(scsb.ConnectionString);
            myconnection.Open();
            mycommand = new SqlCommand();
            mycommand.Connection = myconnection;
            mycommand.CommandText = query;
            mycommand.CommandType = CommandType.Text;
            outputvalue = mycommand.ExecuteScalar();
        }
        catch (Exception ex) {
            throw ex;
        }
        finally {
            if (mycommand != null) {
                mycommand.Dispose();
            }
            WEBSQLConnection.close(myconnection);
        }
        return outputvalue;
    }

    public static void ExecuteSQLScripts(string Script) {
        SqlConnectionStringBuilder scsb = new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder;
        ExecuteSQLScripts(Script, scsb);
    }
    /// <summary>
    /// Runs a T-SQL script split into batches on GO lines. Each batch is executed separately and
    /// without a transaction, so batches that already ran stay applied if a later one fails.
    /// </summary>
    public static void ExecuteSQLScripts(string Script,SqlConnectionStringBuilder scsb) {
        string scriptfiltercaption=Script;
        string failureScript = "";
        try {
            // If the argument names an existing file, the file's contents are the script.
            // Otherwise the argument itself is treated as the script text.
            if (File.Exists(Script)) {
                TextReader tr = new StreamReader(Script);
                scriptfiltercaption = tr.ReadToEnd();
            }

            List<string> getScriptRunnerLogic = new List<string>();
            StringReader strReader = new StringReader(scriptfiltercaption);
            StringBuilder stringBuilderDynamicScript = new StringBuilder();
            string scriptLine = strReader.ReadLine();
            while (scriptLine != null) {
                // Lines are trimmed and blank lines are dropped, so the batches sent to the server
                // contain no indentation or empty lines.
                scriptLine = scriptLine.Trim();
                if (scriptLine != "") {
                    // Only a line that is exactly GO, in any case, ends a batch. "GO 5" or "GO --
                    // end" stays inside the batch text.
                    if (scriptLine.ToUpper().Equals("GO")) {
                        getScriptRunnerLogic.Add(stringBuilderDynamicScript.ToString());
                        stringBuilderDynamicScript.Clear();
                    }
                    else {
                        stringBuilderDynamicScript.AppendLine(scriptLine);
                    }
                }
                scriptLine = strReader.ReadLine();
            }//end while loop

            // Text after the last GO, or a script with no GO at all, still becomes a final batch.
            // For example, "create table t(a int)", GO, "insert t values(1)" gives two batches.
            if (stringBuilderDynamicScript.Length > 0) {
                getScriptRunnerLogic.Add(stringBuilderDynamicScript.ToString());
            }
            foreach (string scriptSep in getScriptRunnerLogic) {
                failureScript = "";
                // failureScript holds the batch being run, so the exception message below names
                // the batch that failed.
                if (!string.IsNullOrEmpty(scriptSep) && scriptSep.Length > 0) {
                    failureScript = scriptSep;
                    WithOutBeginCommit(new List<string>() { scriptSep },scsb);
                }
            }
        }
        catch (Exception ex) {
            // The new message starts with the failing batch, then a new line, then the original
            // error message.
            throw new Exception(failureScript + System.Environment.NewLine + ex.Message);
        }
    }//End function ExecuteSQLScripts

    public static void BeginCommit(string query) { BeginCommit(new List<string>() {query}, 
        new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder); }
    public static void BeginCommit(List<string> query) { BeginCommit(query, new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder); }
    public static void BeginCommit(string query,SqlConnectionStringBuilder scsb) {
        BeginCommit(new List<string>() { query }, scsb);
    }
    /// <summary>
    /// Runs all queries on one connection inside a single transaction. Either all are committed,
    /// or, on the first failure, all are rolled back. The exception message ends with the query
    /// that failed.
    /// </summary>
    public static void BeginCommit(List<string> ListQuerys,SqlConnectionStringBuilder scsb) {
        string getFailureQuery="";
        SqlConnection myconnection = null;
        SqlTransaction mytransaction = null;   
        try{
            myconnection = WEBSQLConnection.open(scsb);
            mytransaction = myconnection.BeginTransaction();

            foreach (string query in ListQuerys) {
                getFailureQuery = query;
                SqlCommand mycommand = new SqlCommand(getFailureQuery, myconnection, mytransaction);
                mycommand.CommandType = CommandType.Text;
                mycommand.ExecuteNonQuery();
                mycommand.Dispose();
            }
            // Commit is reached only after every query has succeeded.
            mytransaction.Commit();
            
        }catch(Exception ex){
            // The check covers a failure in opening the connection, before any transaction exists.
            if (mytransaction != null) {
                mytransaction.Rollback();
            }
            throw new Exception(ex.Message + System.Environment.NewLine + "Query ::" + getFailureQuery);
        }
        finally {
            if (mytransaction != null) {
                mytransaction.Dispose();
            }
            WEBSQLConnection.close(myconnection);
        }   
    }//End function BeginCommit

    public static void SQLCommand(SqlCommand sqlcmd)
    {
        SqlConnectionStringBuilder scsb = new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder;
        SQLCommand(sqlcmd, scsb);
    }

    /// <summary>
    /// Runs a command the caller has already built, with its text and parameters, on a freshly
    /// opened connection. The caller should not reuse the command after a successful run, because
    /// it is disposed here.
    /// </summary>
    public static void SQLCommand(SqlCommand sqlcmd,SqlConnectionStringBuilder scsb)
    {
        SqlConnection myconnection = null;
        try
        {
            myconnection = WEBSQLConnection.open(scsb);
            sqlcmd.Connection = myconnection;
            sqlcmd.ExecuteNonQuery();
            sqlcmd.Dispose();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message+System.Environment.NewLine+"Query ::" + sqlcmd.CommandText);
        }
        finally
        {
            WEBSQLConnection.close(myconnection);
        }
    }//End function SQLCommand

    public static void WithOutBeginCommit(string query) {WithOutBeginCommit(new List<string>() { query }, 
        new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder); }
    public static void WithOutBeginCommit(List<string> query) {WithOutBeginCommit(query, 
        new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder); }
    public static void WithOutBeginCommit(string query,SqlConnectionStringBuilder scsb) {
        WithOutBeginCommit(new List<string>() {query}, scsb);
    }
    /// <summary>
    /// Runs each query in turn on one connection with no transaction, so each statement commits on
    /// its own. The first failure stops the loop. Queries run before it stay applied, and the
    /// message names the failing one.
    /// </summary>
    public static void WithOutBeginCommit(List<string> ListQuery, SqlConnectionStringBuilder scsb) 
    {
        string getFailureQuery="";
        SqlConnection myconnection = null;
        try {
            myconnection = WEBSQLConnection.open(scsb);
            foreach (string query in ListQuery) {
                getFailureQuery = query;
                SqlCommand mycommand = new SqlCommand(query, myconnection);
                mycommand.CommandType = CommandType.Text;
                mycommand.ExecuteNonQuery();
                mycommand.Dispose();
            }
        }
        catch (Exception ex) {
            throw new Exception(ex.Message + System.Environment.NewLine + "Query ::" + getFailureQuery);
        }
        finally {
            WEBSQLConnection.close(myconnection);
        }

    }

    public static long GetTableMaxID(string tablename,string maxcolumnname) 
    {
        SqlConnectionStringBuilder scsb = new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder;
        return GetTableMaxID(tablename, maxcolumnname, scsb);
    }

    /// <summary>
    /// Returns one more than the current maximum of a column. For example, a maximum of 41 gives
    /// 42, and an empty table or an all-NULL column gives 1.
    /// </summary>
    public static long GetTableMaxID(string tablename,string maxcolumnname,SqlConnectionStringBuilder scsb) 
    { 
        string maxIDString="";
        string lockString = "";
        object objectMaxID = 0;
        SqlConnection myconnection = null;
        SqlTransaction mytransaction = null;

        try{
            // The table and column names are concatenated into the SQL as given.
            maxIDString = "select max(" + maxcolumnname + ") from " + tablename;
            // A first read without locks supplies the value used to find the row to lock.
            object tempMax=ExecuteScalar(maxIDString+" with(nolock)",scsb);
            if (tempMax == null || tempMax == DBNull.Value) {
                tempMax = 0;
            }

            // With a maximum of 41, this becomes "update t set c=41 where c=41". It changes no
            // data, but takes locks on the rows holding the maximum for the transaction's
            // lifetime. On an empty table it matches no rows.
            lockString="update " + tablename + " set " + maxcolumnname + "=" + tempMax + " where " + maxcolumnname +
                "=" + tempMax;

            myconnection =WEBSQLConnection.open(scsb);
            mytransaction = myconnection.BeginTransaction();
            SqlCommand mycommand = new SqlCommand(lockString, myconnection, mytransaction);
            mycommand.CommandType = CommandType.Text;
            mycommand.ExecuteNonQuery();

            // The maximum is read again inside the transaction, after the lock update.
            mycommand = new SqlCommand(maxIDString, myconnection, mytransaction);
            mycommand.CommandType = CommandType.Text;
            objectMaxID = mycommand.ExecuteScalar();
            if (objectMaxID == DBNull.Value) {
                objectMaxID = 0;
            }
            if (objectMaxID == null) {
                objectMaxID = 0;
            }
            // Null and DBNull both count as 0 before the increment, so the first ID is 1.
            objectMaxID = Convert.ToInt64(objectMaxID) + 1;
            mycommand.Dispose();

            // The transaction is rolled back because the lock update changed nothing that needs
            // keeping. Rolling back releases the locks.
            mytransaction.Rollback();
        }
        catch (Exception ex) {
            if (mytransaction != null) {
                mytransaction.Rollback();
            }
            throw new Exception(ex.Message + System.Environment.NewLine + "Select script :: " + maxIDString + System.Environment.NewLine + "Lock script :: " + lockString);
        }
        finally {
            if (mytransaction != null) {
                mytransaction.Dispose();
            }
            WEBSQLConnection.close(myconnection);
        }
        return Convert.ToInt64(objectMaxID);
    }

    /// <summary>
    /// Selects which lock table the query-based GetTableMaxID updates before it runs the caller's
    /// query.
    /// </summary>
    public enum LockTable {master,transaction,configuration}
    public static long GetTableMaxID(string query,LockTable lt) {
        SqlConnectionStringBuilder scsb = new WebConfigINI.DatabaseConnetionProperties().sqlConnectionStringBuilder;
        return GetTableMaxID(query, lt, scsb);
    }

    /// <summary>
    /// Updates the lock table chosen by lt, then runs the caller's query in the same transaction
    /// and returns its scalar result plus one. The query should return a single number, such as a
    /// max() of an ID column. A NULL or empty result gives 1.
    /// </summary>
    public static long GetTableMaxID(string query,LockTable lt,SqlConnectionStringBuilder scsb) {
        object objectMaxID = 0;
        SqlConnection myconnection = null;
        SqlTransaction mytransaction = null;

        try {
            string maxIDString = "";
            if (lt == LockTable.master) {
                maxIDString = "update emaster_lock set eml_id=1";
            }
            else if (lt == LockTable.transaction) {
                maxIDString = "update etransaction_lock set etl_id=1";

            }
            else if (lt == LockTable.configuration) {
                maxIDString = "update econfigration_lock set ecl_id=1";

            }
            else {
                // Reached only for an enum value outside the three declared members, for example a
                // cast integer.
                throw new Exception("Lock table name invalid.");
            }

            myconnection = WEBSQLConnection.open(scsb);
            mytransaction = myconnection.BeginTransaction();
            SqlCommand mycommand = new SqlCommand(maxIDString, myconnection, mytransaction);
            mycommand.CommandType = CommandType.Text;
            mycommand.ExecuteNonQuery();

            mycommand = new SqlCommand(query, myconnection, mytransaction);
            mycommand.CommandType = CommandType.Text;
            objectMaxID = mycommand.ExecuteScalar();
            if (objectMaxID == DBNull.Value) {
                objectMaxID = 0;
            }
            if (objectMaxID == null) {
                objectMaxID = 0;
            }
            objectMaxID = Convert.ToInt64(objectMaxID) + 1;
            mycommand.Dispose();
            // Here the transaction is committed, not rolled back, so the lock table update is
            // kept.
            mytransaction.Commit();
        }catch(Exception ex){
            if (mytransaction != null) {
                mytransaction.Rollback();
            }
            throw new Exception(ex.Message + System.Environment.NewLine + "Query ::" + query);
        }finally{
            if(mytransaction!=null)
                mytransaction.Dispose();
            WEBSQLConnection.close(myconnection);
        } 
        return Convert.ToInt64(objectMaxID);
    }//End function GetTableMaxID
}

/// <summary>
/// Encrypts and decrypts text with Triple DES. The key is derived from a string: its UTF-8 bytes
/// are hashed with MD5, and the 16-byte hash is the cipher key. ECB mode and PKCS7 padding are
/// used, and the ciphertext travels as Base64. Text encrypted here decrypts only with the same key
/// string.
/// </summary>
public static class CryptoGraphy {
    /// <summary>
    /// Key string used by the one-argument EncryptText and DecryptText overloads.
    /// </summary>
    private const string _securityKey = "SECURITY_KEY_PLACEHOLDER";
    public static string EncryptText(string PlainText) {

        return EncryptText(PlainText, _securityKey);
    }

    public static string EncryptText(string PlainText,string key) {
        // step 1, calculate MD5 hash from input
        byte[] data = System.Text.Encoding.UTF8.GetBytes(PlainText);

        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        // Hashing the key string always yields 16 bytes, a length TripleDES accepts, whatever the
        // length of the key string.
        byte[] hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
        md5.Clear();

        // step 2, create 3DES key from MD5 hash
        TripleDESCryptoServiceProvider tripDES = new TripleDESCryptoServiceProvider();
        tripDES.Key = hash;
        // ECB uses no initialisation vector, so the same plain text and key always produce the
        // same Base64 output.
        tripDES.Mode = CipherMode.ECB;
        tripDES.Padding = PaddingMode.PKCS7;

        // step 3, encrypt the input        
        ICryptoTransform transform = tripDES.CreateEncryptor();
        // PKCS7 pads up to the next 8-byte block, and always adds at least one byte. For example,
        // 5 UTF-8 bytes encrypt to 8 bytes (12 Base64 characters), and 8 bytes encrypt to 16 bytes
        // (24 Base64 characters).
        byte[] resultData = transform.TransformFinalBlock(data, 0, data.Length);
        tripDES.Clear();

        // step 4, return the encrypted input in base64 string
        return Convert.ToBase64String(resultData, 0, resultData.Length);
    }

    public static string DecryptText(string CipherText) {
        return DecryptText(CipherText, _securityKey);
    }

    /// <summary>
    /// Reverses EncryptText. It needs the same key string and expects Base64 text produced by
    /// EncryptText.
    /// </summary>
    public static string DecryptText(string CipherText, string key) {
        // step 1, convert base64 to byte array
        byte[] data = Convert.FromBase64String(CipherText);

        // step 2, calculate MD5 hash from key
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
        md5.Clear();

        // step 3, create 3DES key from MD5 hash
        TripleDESCryptoServiceProvider tripDES = new TripleDESCryptoServiceProvider();
        tripDES.Key = hash;
        tripDES.Mode = CipherMode.ECB;
        tripDES.Padding = PaddingMode.PKCS7;


        // step 4, decrypt the input 
        ICryptoTransform transform = tripDES.CreateDecryptor();
        byte[] resultData = transform.TransformFinalBlock(data, 0, data.Length);
        tripDES.Clear();

        // step 5, return the decrypted input in UTF8 string
        return System.Text.Encoding.UTF8.GetString(resultData);
    }
}

/// <summary>
/// Presents an untyped sequence, such as a DataRowCollection, as IEnumerable&lt;T&gt;. Each item is
/// cast to T as it is enumerated. A wrong item type therefore throws InvalidCastException only when
/// the sequence is iterated, not when the wrapper is built.
/// </summary>
public class EnumerableDataRowList<T> : IEnumerable<T> {
    private System.Collections.IEnumerable dataRows;

    /// <summary>
    /// The constructor is internal, so only code in the same assembly can create the wrapper.
    /// </summary>
    internal EnumerableDataRowList(System.Collections.IEnumerable items) {
        dataRows = items;
    }

    /// <summary>
    /// Enumeration is lazy and runs over the wrapped sequence again on every pass, so later changes
    /// to it are visible.
    /// </summary>
    IEnumerator<T> IEnumerable<T>.GetEnumerator() {
        foreach (T item in dataRows) {
            yield return item;
        }
    }
    /// <summary>
    /// The non-generic enumerator delegates to the generic one, so both apply the same cast.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return ((IEnumerable<T>)this).GetEnumerator();
    }
}

/// <summary>
/// Turns a string into the uppercase hexadecimal form of its MD5 hash, always 32 characters long.
/// </summary>
public static class CRMHash {

    // Assumes sSourceData is encoded using ASCII. 
    // returns a String that represents the Hex value of the MD5 hash. 
     public static string hashValue(string sSourceData) {
         // Encoding.ASCII replaces each character outside ASCII with '?', so strings that differ
         // only in such characters hash the same.
         byte[] StringToEncrypt =System.Text.Encoding.ASCII.GetBytes(sSourceData);
        byte[] arrbResults = new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(StringToEncrypt);
        return ByteArrayToString(arrbResults);
    }


    /// <summary>
    /// Writes each byte as two uppercase hex digits. For example, the byte 10 becomes 0A, so a
    /// 16-byte hash gives 32 characters.
    /// </summary>
    private static String ByteArrayToString(byte[] arrInput) {
        int i;
        System.Text.StringBuilder sOutput = new System.Text.StringBuilder(arrInput.Length);
        for (i = 0; i <= arrInput.Length - 1; i++) {

            sOutput.Append(arrInput[i].ToString("X2"));

        }
        return sOutput.ToString();
    }
}
