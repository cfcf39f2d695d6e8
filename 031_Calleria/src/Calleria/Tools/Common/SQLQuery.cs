/*
 * Wraps ADO.NET SqlClient calls so callers pass SQL text or a procedure name plus a connection
 * string and get back a DataSet, DataView, DataTable, scalar or nothing. Most methods open their
 * own connection through SQLConnection.Open, run one command and close it in finally. The
 * transaction variants either manage a transaction themselves or run inside one the caller
 * supplies. Failures are usually rethrown as a plain Exception with the failing query or procedure
 * name appended. The stored procedure helpers read parameter lists from the database, and for
 * JSON-returning procedures they parse an output parameter carrying Result and ErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;

//*************USING TO ACCESS DATAPACKAGE***************
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Dynamic;
using Microsoft.CSharp.RuntimeBinder;


//*******************************************************


namespace Calleria.Tools.Common
{
    public static class SQLDS
    {

        /// <summary>
        /// Runs the query and returns every result set in one DataSet. The commandTimeout argument
        /// is applied to the command.
        /// </summary>
        public static DataSet DataSet(string query, string sqlConnection, int commandTimeout = 50)
        {
            SqlConnection sqlcon = null;//' Connection Variables
            try
            {
                sqlcon = SQLConnection.Open(sqlConnection);

                // ' Creation object for Sqcommands
                SqlCommand sqlcommand1 = new SqlCommand(query, sqlcon); //'Commands
                sqlcommand1.CommandTimeout = commandTimeout;

                //' Creation of Adapter to hold the record set in disconnected mode.
                SqlDataAdapter sqldataadapter1 = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqldataadapter1.SelectCommand = sqlcommand1;
                // Each result set becomes its own table, named "Create DataView", then "Create
                // DataView1" and so on for later result sets.
                sqldataadapter1.Fill(ds, "Create DataView");

                //' Free objects and connection
                sqldataadapter1.Dispose();
                sqlcommand1.Dispose();
                // Disposing a DataSet does not clear its tables, so the returned DataSet still
                // holds the filled data.
                ds.Dispose();
                // The connection is closed here and again in finally; the second Close does
                // nothing because the connection is no longer Open.
                SQLConnection.Close(sqlcon);
                return ds;
            }
            catch (Exception mx)
            {
                // The new Exception keeps only the caught message with the query appended after a
                // line break; the caught exception's type and inner exception are not carried
                // over.
                throw new Exception(mx.Message + Environment.NewLine + "Query ::" + query);
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }

    }
    public static class SQLDV
    {
        /// <summary>
        /// Same as dataTable but wraps the result in a view. Like SQLDS.DataSet, this method
        /// applies commandTimeout.
        /// </summary>
        public static DataView DataView(string query, string sqlConnection, int commandTimeout = 50)
        {
            DataTable dt = new DataTable();
            SqlConnection sqlcon = null;//' Connection Variables
            try
            {
                sqlcon = SQLConnection.Open(sqlConnection);

                // ' Creation object for Sqcommands
                SqlCommand sqlcommand1 = new SqlCommand(query, sqlcon); //'Commands
                sqlcommand1.CommandType = System.Data.CommandType.Text;
                sqlcommand1.CommandTimeout = commandTimeout;

                // Load reads the first result set into the table and takes its columns from the
                // reader.
                dt.Load(sqlcommand1.ExecuteReader());

                //' Free objects and connection
                sqlcommand1.Dispose();
                SQLConnection.Close(sqlcon);

                // The view has no filter or sort, so it shows every loaded row.
                DataView dv = dt.AsDataView();
                return dv;
            }
            catch (Exception mx)
            {
                throw new Exception(mx.Message + Environment.NewLine + "Query ::" + query);
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
    }
    public static class SQLDT
    {
        /// <summary>
        /// Writes the rows the caller changed in dt back to the main database inside one
        /// transaction. selectScript must select the target table's columns including a key, since
        /// SqlCommandBuilder derives the write statements from it. A null table, or one without
        /// changes, does nothing.
        /// </summary>
        public static void DataTableRowAffectToSQLTable(string selectScript, ref System.Data.DataTable dt)
        {
            if (dt == null) return;

            // GetChanges returns a copy holding only added, modified or deleted rows, or null when
            // there are none.
            DataTable changes = dt.GetChanges();
            if (changes != null)
            {
                // This method always uses the main database connection from the INI settings, with
                // a 500 second connect timeout.
                SqlConnection sqlcon = SQLConnection.Open(SQLConnection.getServerConnection(500, ""));
                SqlTransaction sqltran = sqlcon.BeginTransaction();
                try
                {
                    SqlDataAdapter sda = new SqlDataAdapter();
                    sda.SelectCommand = new SqlCommand(selectScript, sqlcon, sqltran);
                    SqlCommandBuilder scb = new SqlCommandBuilder(sda);
                    // With PreserveChanges, rows matched by key take the database values as their
                    // original version while the edited values stay as the current version.
                    sda.FillLoadOption = LoadOption.PreserveChanges;
                    sda.Fill(changes);
                    sda.UpdateCommand = scb.GetUpdateCommand();
                    sda.Update(changes);
                    // AcceptChanges marks every row of the caller's table as unchanged before the
                    // transaction commits.
                    dt.AcceptChanges();
                    sqltran.Commit();
                }
                catch (SqlException sqlEx)
                {
                    try
                    {
                        // Only a SqlException triggers an explicit rollback; an error from
                        // Rollback itself is ignored so that the SqlException is the one rethrown.
                        sqltran.Rollback();
                    }
                    catch { }
                    throw sqlEx;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    SQLConnection.Close(sqlcon);
                }
            }
        }
        /// <summary>
        /// Adds a column named ColumnName only if the table lacks it. Datatype is matched
        /// case-sensitively against int, date, decimal, string, bit, boolean and bool; any other
        /// text, e.g. "Int", leaves the DataColumn default type of string.
        /// </summary>
        public static void addDataColumn(DataTable DT, string Datatype, string ColumnName)
        {
            if (!DT.Columns.Contains(ColumnName))
            {
                DataColumn dc = new DataColumn();
                dc.ColumnName = ColumnName;
                if (Datatype.Equals("int"))
                {
                    dc.DataType = typeof(int);
                }
                else if (Datatype.Equals("date"))
                {
                    dc.DataType = typeof(DateTime);
                }
                else if (Datatype.Equals("decimal"))
                {
                    dc.DataType = typeof(decimal);
                }
                else if (Datatype.Equals("string"))
                {
                    dc.DataType = typeof(string);
                }
                else if (Datatype.Equals("bit"))
                {
                    dc.DataType = typeof(bool);
                }
                else if (Datatype.Equals("boolean"))
                {
                    dc.DataType = typeof(bool);
                }
                else if (Datatype.Equals("bool"))
                {
                    dc.DataType = typeof(bool);
                }
                DT.Columns.Add(dc);
            }
        }

        /// <summary>
        /// Runs query on its own connection and returns the first result set as a table.
        /// commandTimeout defaults to 500 seconds here, against 50 for SQLDS and SQLDV.
        /// </summary>
        public static DataTable dataTable(string query, string sqlConnection, int commandTimeout = 500)
        {
            DataTable dt = new DataTable();
            SqlConnection sqlcon = null;//' Connection Variables
            try
            {
                sqlcon = SQLConnection.Open(sqlConnection);

                // ' Creation object for Sqcommands
                SqlCommand sqlcommand1 = new SqlCommand(query, sqlcon); //'Commands
                sqlcommand1.CommandType = System.Data.CommandType.Text;
                sqlcommand1.CommandTimeout = commandTimeout;

                dt.Load(sqlcommand1.ExecuteReader());

                //' Free objects and connection
                sqlcommand1.Dispose();
                SQLConnection.Close(sqlcon);
                return dt;
            }
            catch (Exception mx)
            {
                throw new Exception(mx.Message + Environment.NewLine + "Query ::" + query);
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Runs query on a connection and transaction the caller already opened. The caller commits
        /// or rolls back and closes the connection, since this method does neither, and the ref
        /// parameters are not reassigned.
        /// </summary>
        public static DataTable dataTableWithBeginTran(string query, ref SqlConnection sqlcon, ref SqlTransaction sqltran, int commandTimeout = 500)
        {
            try
            {
                // ' Creation object for Sqcommands
                SqlCommand sqlcommand1 = new SqlCommand(query, sqlcon, sqltran); //'Commands
                sqlcommand1.CommandType = System.Data.CommandType.Text;
                sqlcommand1.CommandTimeout = commandTimeout;
                DataTable dt = new DataTable();
                dt.Load(sqlcommand1.ExecuteReader());

                //' Free objects
                sqlcommand1.Dispose();
                return dt;
            }
            catch (Exception mx)
            {
                throw new Exception(mx.Message + Environment.NewLine + "Query ::" + query);
            }
           
        }
        /// <summary>
        /// Runs ExecuteObjectName as a stored procedure when sys.objects lists it with type P, and
        /// otherwise as SQL text. For a procedure, ArgumentValue supplies the input parameter
        /// values in order, skipping non-input parameters; a null list leaves the values unset.
        /// </summary>
        public static DataTable dataTable(List<object> ArgumentValue, string ExecuteObjectName, string sqlConnection, int commandTimeout = 500)
        {
            SqlConnection sqlcon = null;//' Connection Variables
            try
            {
                sqlcon = SQLConnection.Open(sqlConnection);
                // The type lookup goes through getFieldValue on a second connection. A name not
                // found in sys.objects gives "", which falls through to the SQL text branch.
                string type = SQLCMD.getFieldValue("select type from sys.objects where name ='" + ExecuteObjectName.Replace("'", "''") + "'", sqlConnection, commandTimeout);
                DataTable dt = new DataTable();
                SqlCommand cmd = new SqlCommand();

                // sys.objects.type is a two-character column, so a procedure reads as "P " until
                // trimmed and lowered.
                if (type.Trim().ToLower().Equals("p")) //i.e Stored Procedure  
                {
                    string paramterName = "";
                    cmd = SQLStoredProcedure.getParameterName(ExecuteObjectName, out paramterName);
                    // i counts input parameters only. Example: @a input, @r output, @b input takes
                    // ArgumentValue[0] for @a and ArgumentValue[1] for @b.
                    int i = 0;
                    foreach (SqlParameter p in cmd.Parameters)
                    {
                        if (p.Direction == ParameterDirection.Input)
                        {
                            if (ArgumentValue != null) p.Value = ArgumentValue[i];
                            i = i + 1;
                        }
                    }
                }
                else //i.e Select Query
                {
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandText = ExecuteObjectName;

                }
                cmd.Connection = sqlcon;
                cmd.CommandTimeout = commandTimeout;
                dt.Load(cmd.ExecuteReader());

                //' Free objects and connection
                cmd.Dispose();
                SQLConnection.Close(sqlcon);
                return dt;
            }
            catch (Exception mx)
            {
                throw new Exception(mx.Message + Environment.NewLine + "Query ::" + ExecuteObjectName);
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Calls storedProcdureName with named parameters from argument, so list order does not
        /// matter because each value binds by parameterName. Each value is a string, and the server
        /// converts it to the declared parameter type.
        /// </summary>
        public static DataTable dataTable(string storedProcdureName, List<SQLAddParameter> argument, string sqlConnection, int commandTimeout = 500)
        {
            SqlConnection sqlcon = null;//' Connection Variables
            try
            {
                sqlcon = SQLConnection.Open(sqlConnection);

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = sqlcon;
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = storedProcdureName;
                cmd.CommandTimeout = commandTimeout;
                int i;
                SqlParameter par;
                for (i = 0; i < argument.Count; i++)
                {
                    par = new SqlParameter();
                    par.ParameterName = argument[i].parameterName;
                    par.Value = argument[i].parameterValue;
                    cmd.Parameters.Add(par);
                }
                DataTable dt = new DataTable();
                dt.Load(cmd.ExecuteReader());

                //' Free objects and connection
                cmd.Dispose();
                SQLConnection.Close(sqlcon);
                return dt;
            }
            catch (Exception mx)
            {
                throw new Exception(mx.Message + Environment.NewLine + "Stored Procedure ::" + storedProcdureName);
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
    }
    public static class SQLCMD
    {
        /// <summary>
        /// Returns the first column of the first row unchanged: null when there is no row and
        /// DBNull.Value when that column is NULL.
        /// </summary>
        public static object executeScalar(string query, string sqlConnection, int commandTimeout = 500)
        {
            SqlConnection sqlcon = null;//' Connection Variables
            try
            {
                object oj = new object();
                sqlcon = SQLConnection.Open(sqlConnection);
                oj = new SqlCommand(query, sqlcon) { CommandTimeout = commandTimeout }.ExecuteScalar();
                SQLConnection.Close(sqlcon);
                return oj;
            }
            catch (Exception mx)
            {
                throw new Exception(mx.Message + Environment.NewLine + "Query ::" + query);
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Runs one non-query statement with a 50 second default command timeout and discards the
        /// affected row count.
        /// </summary>
        public static void executeNonQuery(string query, string sqlConnection, int commandTimeout = 50)
        {
            SqlConnection sqlcon = null;//' Connection Variables
            try
            {
                sqlcon = SQLConnection.Open(sqlConnection);

                // ' Creation object for Sqcommands
                SqlCommand sqlcommand1 = new SqlCommand(query, sqlcon); //'Commands
                sqlcommand1.CommandTimeout = commandTimeout;
                sqlcommand1.CommandType = System.Data.CommandType.Text;
                sqlcommand1.ExecuteNonQuery();
                //' Free objects and connection
                sqlcommand1.Dispose();
                SQLConnection.Close(sqlcon);
            }
            catch (Exception mx)
            {
                throw new Exception(mx.Message + Environment.NewLine + "Query ::" + query);
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }


        }
        /// <summary>
        /// Runs each statement in order on one shared connection without a transaction, so a
        /// failure stops the loop and leaves earlier statements applied. q holds the statement
        /// being run, so the error message names the one that failed. An empty list just opens and
        /// closes a connection.
        /// </summary>
        public static void executeNonQuery(List<string> query, string sqlConnection, int commandTimeout = 50)
        {
            string q = "";
            SqlConnection sqlcon = null;//' Connection Variables
            try
            {
                sqlcon = SQLConnection.Open(sqlConnection);

                for (int i = 0; i < query.Count; i++)
                {
                    q = query[i];
                    // ' Creation object for Sqcommands
                    SqlCommand sqlcommand1 = new SqlCommand(q, sqlcon); //'Commands
                    sqlcommand1.CommandType = System.Data.CommandType.Text;
                    sqlcommand1.CommandTimeout = commandTimeout;
                    sqlcommand1.ExecuteNonQuery();

                    //' Free objects
                    sqlcommand1.Dispose();
                }
            }
            catch (Exception mx)
            {
                throw new Exception(mx.Message + Environment.NewLine + "Query ::" + q);
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Runs all statements in one transaction. Either every statement commits together, or on
        /// the first failure all are rolled back and the error names the failing statement.
        /// </summary>
        public static void executeQueryBeginCommit(List<string> query, string sqlConnection, int commandTimeout = 500)
        {
            string q = "";
            SqlConnection sqlcon = null;//' Connection Variables
            SqlTransaction sqltran = null;
            try
            {
                sqlcon = SQLConnection.Open(sqlConnection);
                sqltran = sqlcon.BeginTransaction();

                for (int i = 0; i < query.Count; i++)
                {
                    q = query[i];
                    // ' Creation object for Sqcommands
                    SqlCommand sqlcommand1 = new SqlCommand(q, sqlcon,sqltran); //'Commands
                    sqlcommand1.CommandType = System.Data.CommandType.Text;
                    sqlcommand1.CommandTimeout = commandTimeout;
                    sqlcommand1.ExecuteNonQuery();

                    //' Free objects
                    sqlcommand1.Dispose();
                }
                sqltran.Commit();

            }
            catch (Exception mx)
            {
                // sqltran is null when opening the connection or starting the transaction failed,
                // so there is nothing to roll back.
                if(sqltran != null)
                sqltran.Rollback();
                throw new Exception(mx.Message + Environment.NewLine + "Query ::" + q);
            }
            finally
            {
                if (sqltran != null)
                    sqltran.Dispose();
                
                SQLConnection.Close(sqlcon);
            }
        }

        /// <summary>
        /// Returns the first column of the first row as text. No row gives "" because null is
        /// replaced, and a NULL value gives "" because DBNull.ToString returns an empty string;
        /// e.g. a count of 5 returns "5".
        /// </summary>
        public static string getFieldValue(string query, string sqlConnection, int commandTimeout = 500)
        {
            SqlConnection sqlcon = null;//' Connection Variables
            try
            {
                sqlcon = SQLConnection.Open(sqlConnection);

                // ' Creation object for Sqcommands
                SqlCommand sqlcommand1 = new SqlCommand(query, sqlcon); //'Commands
                sqlcommand1.CommandTimeout = commandTimeout;

                sqlcommand1.CommandType = System.Data.CommandType.Text;

                object OB = sqlcommand1.ExecuteScalar();

                //' Free objects and connection
                sqlcommand1.Dispose();
                SQLConnection.Close(sqlcon);

                if (OB == null) OB = "";

                return OB.ToString();
            }
            catch (Exception mx)
            {
                throw new Exception(mx.Message + Environment.NewLine + "Query ::" + query);
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }

        /// <summary>
        /// Calls a procedure whose parameter list comes from dbo.ufc_get_storedprocedure_parameters
        /// and returns the Result value from its JSON output. The metadata query runs on its own
        /// connection before the procedure's connection opens. A non-empty ErrorMessage in the JSON
        /// is thrown, and any failure is rethrown with the text built by ExceptionTrace.Trace.
        /// </summary>
        public static object StoreProcedure(string StroredProcedure, List<object> ListSqlParameterValueForOrderSequence, string sqlconnectin,int commandTimeout = 500)
        {
            String ResultOutputValue =null;
            SqlConnection sqlcon = null;//' Connection Variables
            SqlCommand objSc = new SqlCommand();
            SqlParameter sqlpram = null;
                try
                {
                    objSc.CommandType = System.Data.CommandType.StoredProcedure;
                    objSc.CommandText = StroredProcedure;
                    objSc.CommandTimeout = commandTimeout;

                    DataTable DT = SQLDT.dataTable("select * from dbo.ufc_get_storedprocedure_parameters('" + StroredProcedure.Replace("'", "''") + "')", sqlconnectin, 500);

                    String PName;
                    String Ptype;
                    Boolean IS_Output;
                    int Length;
                    int Order;


                    foreach (DataRow DR in DT.Rows)
                    {
                        PName = DR["Parameter_name"].ToString();
                        Ptype = DR["Type"].ToString();
                        IS_Output = Convert.ToBoolean(DR["Output"].ToString());
                        Length = Convert.ToInt32(DR["Length"].ToString());
                        // Param_order counts every parameter, output ones included, so the value
                        // list is indexed by that position.
                        Order = Convert.ToInt32(DR["Param_order"].ToString());

                        if (IS_Output)//IS OUTPUT PARAMETER
                        {
                            sqlpram = new SqlParameter();
                            sqlpram.ParameterName = PName;
                            sqlpram.Size = Length;//'LEVEL WHICH WILL SAVE THE JSON STRING
                            sqlpram.Direction = ParameterDirection.Output;
                            // sqlpram keeps only the last output parameter added, and only that
                            // one is read after execution.
                            objSc.Parameters.Add(sqlpram);
                        }
                        else if (ListSqlParameterValueForOrderSequence != null)
                        {
                            // Example: @id order 1 input, @json order 2 output, @flag order 3
                            // input reads list[0] for @id and list[2] for @flag, so list[1] is
                            // only a placeholder. A null list adds no input parameters at all.
                            objSc.Parameters.Add(new SqlParameter(PName, ListSqlParameterValueForOrderSequence[Order - 1])); //'PASS INPUT PARAMETER VALUE IN SEQUENCE
                        }

                    }
                    sqlcon = SQLConnection.Open(sqlconnectin);
                    objSc.Connection = sqlcon;
                    objSc.ExecuteScalar();// EXECUTING STORED PROCEDURE

                    // With no output parameter the method returns null.
                    if (sqlpram != null)
                    {
                        String JsonString = sqlpram.Value.ToString();//'READING JSON STRING OUTPUT

                        Dictionary<string, dynamic> JsonDictionary = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(JsonString);// 'CONERTING JSON STRING TO DICTIONARY

                        ResultOutputValue = "";
                        String ErrorMessage = "";
                        if (JsonDictionary != null)
                        {
                            ResultOutputValue = JsonDictionary["Result"]; //'READING DICTIONARY ELEMENT RESULT VALUE
                            ErrorMessage = JsonDictionary["ErrorMessage"]; //'READING DICTIONARY ELEMENT ERROR MESSAGE VALUE
                        }
                        // A JSON null leaves both values empty, so nothing is thrown and "" is
                        // returned. A missing Result or ErrorMessage key makes the dictionary
                        // indexer throw, and that surfaces through the catch.
                        if (!ErrorMessage.Trim().Equals(""))
                            throw new Exception(ErrorMessage);
                    }
                }
                catch (Exception mx)
                {
                    throw new Exception(ExceptionTrace.Trace( mx));
                }
                finally
                {
                    if (objSc != null)
                        objSc.Dispose();

                    SQLConnection.Close(sqlcon);
                }

            return ResultOutputValue;
        }
        /// <summary>
        /// Uses the same parameter discovery and call as StoreProcedure, but returns Result and
        /// ErrorMessage as a pair instead of throwing on an error message. The values stay as
        /// Json.NET deserialized them into object, and both are null when no output parameter
        /// exists or the JSON is null.
        /// </summary>
        public static Tuple<object,object> StoreProcedureReturnOutputWithException(string StroredProcedure, List<object> ListSqlParameterValueForOrderSequence, string sqlconnectin, int commandTimeout = 500)
        {
            object ResultOutputValue = null;
            object ErrorMessage = null;
             SqlConnection sqlcon = null;//' Connection Variables
            SqlCommand objSc = new SqlCommand();
            SqlParameter sqlpram = null;
            
            try
            {
                objSc.CommandType = System.Data.CommandType.StoredProcedure;
                objSc.CommandText = StroredProcedure;
                objSc.CommandTimeout = commandTimeout;
                    //GET DB ACTUAL PARAMETER OF THE STORED PROCEDURE FROM THE AVAILABLE FUNCTIONS
                DataTable DT = SQLDT.dataTable("select * from dbo.ufc_get_storedprocedure_parameters('" + StroredProcedure.Replace("'", "''") + "')", sqlconnectin, 500);

                String PName;
                String Ptype;
                Boolean IS_Output;
                int Length;
                int Order;

                foreach (DataRow DR in DT.Rows)
                {
                    PName = DR["Parameter_name"].ToString();
                    Ptype = DR["Type"].ToString();
                    IS_Output = Convert.ToBoolean(DR["Output"].ToString());
                    Length = Convert.ToInt32(DR["Length"].ToString());
                    Order = Convert.ToInt32(DR["Param_order"].ToString());

                    if (IS_Output)//IS OUTPUT PARAMETER
                    {
                        sqlpram = new SqlParameter();
                        sqlpram.ParameterName = PName;
                        sqlpram.Size = Length;//'LEVEL WHICH WILL SAVE THE JSON STRING
                        sqlpram.Direction = ParameterDirection.Output;
                        objSc.Parameters.Add(sqlpram);
                    }
                    else if (ListSqlParameterValueForOrderSequence != null)
                    {
                        objSc.Parameters.Add(new SqlParameter(PName, ListSqlParameterValueForOrderSequence[Order - 1])); //'PASS INPUT PARAMETER VALUE IN SEQUENCE
                    }

                }
                sqlcon = SQLConnection.Open(sqlconnectin);
                objSc.Connection = sqlcon;
                objSc.ExecuteScalar();// EXECUTING STORED PROCEDURE

                if (sqlpram != null)
                {
                    String JsonString = sqlpram.Value.ToString();//'READING JSON STRING OUTPUT

                    Dictionary<string, object> JsonDictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonString);// 'CONERTING JSON STRING TO DICTIONARY

                    if (JsonDictionary != null)
                    {
                        ResultOutputValue = (object)JsonDictionary["Result"]; //'READING DICTIONARY ELEMENT RESULT VALUE
                        ErrorMessage = (object)JsonDictionary["ErrorMessage"]; //'READING DICTIONARY ELEMENT ERROR MESSAGE VALUE

                    }
                } 
            }
            catch (Exception mx)
            {
                throw new Exception(ExceptionTrace.Trace(mx));
            }
            finally
            {
                if (objSc != null)
                    objSc.Dispose();

                SQLConnection.Close(sqlcon);
            }
            
            return new Tuple<object, object>(ResultOutputValue, ErrorMessage);
        }

        /// <summary>
        /// Calls a procedure on its own connection with named string parameters. Errors are
        /// rethrown without the procedure name appended, unlike the other helpers here.
        /// </summary>
        public static void executeStoreProcedure(string storedProcedureName, List<SQLAddParameter> argument, string sqlConnection, int commandTimeout = 500)
        {
            SqlConnection sqlcon = null;//' Connection Variables
            try
            {
                sqlcon = SQLConnection.Open(sqlConnection);
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = sqlcon;
                cmd.CommandText = storedProcedureName;
                cmd.CommandTimeout = commandTimeout;
                cmd.CommandType = CommandType.StoredProcedure;
                for (int i = 0; i < argument.Count; i++)
                {
                    SqlParameter par = new SqlParameter();
                    par.ParameterName = argument[i].parameterName;
                    par.Value = argument[i].parameterValue;
                    cmd.Parameters.Add(par);
                }
                cmd.ExecuteNonQuery();
            }
            catch (Exception mx)
            {
                throw mx;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }


        }

        /// <summary>
        /// Calls a procedure on the main INI-configured database, filling input parameters from
        /// StoredProcedureArgumentValue. It returns the value of the parameter whose name
        /// getParameterName reports, or "" when that name is blank.
        /// </summary>
        public static object executeStoreProcedure(
            ref List<object> StoredProcedureArgumentValue,
            string StoredProcedureName,
            int commandTimeout = 500
            )
        {
            object objOutput;
            string PARAMETER_NAME = "";
            CalleriaSoft.Common.GlobalVariables.ReadINI();

            // The connection opens before the try, so if opening fails there is nothing to close.
            SqlConnection sqlcon = SQLConnection.Open(
                  SQLConnection.getServerConnection(
                                                    500,
                                                    ""
                                                    )
                                                    );
            try
            {
            SqlCommand cmd = SQLStoredProcedure.getParameterName(StoredProcedureName, out PARAMETER_NAME);

            cmd.Connection = sqlcon;
            cmd.CommandTimeout = commandTimeout;
            int i = 0;
            foreach (SqlParameter p in cmd.Parameters)
            {
                if (p.Direction == ParameterDirection.Input)
                {
                    p.Value = StoredProcedureArgumentValue[i];
                }
                // Unlike SQLDT.dataTable with a value list, i advances for every parameter, so the
                // list needs a slot for each output parameter too. Example: @a input, @r output,
                // @b input takes list[0] for @a and list[2] for @b.
                i = i + 1;
            }
            cmd.ExecuteNonQuery();
            // The output value is read after ExecuteNonQuery, once the server has filled the
            // output parameters.
            objOutput = PARAMETER_NAME.Trim().Equals("") ? "" : cmd.Parameters[PARAMETER_NAME].Value;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
            return objOutput;
        }

        /// <summary>
        /// Runs a procedure on the connection of a caller's open transaction. Committing, rolling
        /// back and closing stay with the caller, and errors propagate unwrapped.
        /// </summary>
        public static void executeStoreProcedure(string storedProcedureName, List<SQLAddParameter> argument, SqlTransaction sqltran, int commandTimeout = 500)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqltran.Connection;
            cmd.Transaction = sqltran;
            cmd.CommandText = storedProcedureName;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandTimeout = commandTimeout;
            for (int i = 0; i < argument.Count; i++)
            {
                SqlParameter par = new SqlParameter();
                par.ParameterName = argument[i].parameterName;
                par.Value = argument[i].parameterValue;
                cmd.Parameters.Add(par);
            }
            cmd.ExecuteNonQuery();
        }
    }


    /// <summary>
    /// Holds a name and string value pair used to build named stored procedure parameters.
    /// </summary>
    public class SQLAddParameter
    {
        public string parameterName { get; set; }
        public string parameterValue { get; set; }
        public SQLAddParameter(string name,string value)
        {
            parameterName = name;
            parameterValue = value;
        }
    }
}
