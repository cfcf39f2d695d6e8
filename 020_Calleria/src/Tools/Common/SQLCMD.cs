using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;
using GarreDor.Common;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// Helpers that run scalar, non-query, batched, transactional and stored-procedure commands.
    /// </summary>
    public static class SQLCMD
    {
        public static object executeScalar(string query, string sqlConnection, int commandTimeout = 500)
        {
            SqlConnection mySqlConnection = null;
            object result;
            try
            {
                // This placeholder is overwritten before use; ExecuteScalar returns null when
                // there are no rows and DBNull.Value when the first cell is NULL.
                result = new object();
                mySqlConnection = SQLConnection.Open(sqlConnection);
                result = new SqlCommand(query, mySqlConnection)
                {
                    CommandTimeout = commandTimeout
                }.ExecuteScalar();
                SQLConnection.Close(mySqlConnection);
                return result;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + Environment.NewLine + "Query ::" + query);
            }
            finally
            {
                SQLConnection.Close(mySqlConnection);
            }
        }
        /// <summary>
        /// To execute the non query sql
        /// </summary>
        /// <param name="query">query / Stored Procedure</param>
        /// <param name="sqlConnection">sql connection string</param>
        /// <param name="commandTimeout">sql connection timeout</param>
        public static void executeNonQuery(string query, string sqlConnection, int commandTimeout = 50)
        {
            SqlConnection mySqlConnection = null;
            try
            {
                mySqlConnection = SQLConnection.Open(sqlConnection);
                SqlCommand mySqlCommand = new SqlCommand(query, mySqlConnection);
                mySqlCommand.CommandTimeout = commandTimeout;
                mySqlCommand.CommandType = CommandType.Text;
                mySqlCommand.ExecuteNonQuery();
                mySqlCommand.Dispose();
                SQLConnection.Close(mySqlConnection);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + Environment.NewLine + "Query ::" + query);
            }
            finally
            {
                SQLConnection.Close(mySqlConnection);
            }
        }

        /// <summary>
        /// To execute the non query sql
        /// </summary>
        /// <param name="query">List of Query in List<string></param>
        /// <param name="sqlConnection">sql connection string</param>
        /// <param name="commandTimeout">sql connection timeout</param>
        public static void executeNonQuery(List<string> query, string sqlConnection, int commandTimeout = 050)
        {
            // Tracks the statement in progress so the error message names the one that failed.
            string currentExecutedQuery = "";
            SqlConnection mySqlConnection = null;
            try
            {
                mySqlConnection = SQLConnection.Open(sqlConnection);
                // Each statement commits on its own; a failure partway leaves the earlier
                // statements applied.
                for (int i = 0; i < query.Count; i++)
                {
                    currentExecutedQuery = query[i];
                    SqlCommand mySqlCommand = new SqlCommand(currentExecutedQuery, mySqlConnection);
                    mySqlCommand.CommandType = CommandType.Text;
                    mySqlCommand.CommandTimeout = commandTimeout;
                    mySqlCommand.ExecuteNonQuery();
                    mySqlCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + Environment.NewLine + "Query ::" + currentExecutedQuery);
            }
            finally
            {
                SQLConnection.Close(mySqlConnection);
            }
        }

        /// <summary>
        /// Begin the query transaction and if any exception roll back the transaction which is initiate all the query execution is end, save the transaction
        /// </summary>
        /// <param name="query">query / Stored Procedure</param>
        /// <param name="sqlConnection">sql connection string</param>
        /// <param name="commandTimeout">sql connection timeout</param>
        public static void executeQueryBeginCommit(List<string> query, string sqlConnection, int commandTimeout = 500)
        {
            string currentExecutedQuery = "";
            SqlConnection mySqlConnection = null;
            SqlTransaction mySqlTransaction = null;
            try
            {
                mySqlConnection = SQLConnection.Open(sqlConnection);

                // All statements share one transaction, so either every statement is applied or,
                // on error, none is.
                mySqlTransaction = mySqlConnection.BeginTransaction();

                for (int i = 0; i < query.Count; i++)
                {
                    currentExecutedQuery = query[i];
                    SqlCommand mySqlCommand = new SqlCommand(currentExecutedQuery, mySqlConnection, mySqlTransaction);
                    mySqlCommand.CommandType = CommandType.Text;
                    mySqlCommand.CommandTimeout = commandTimeout;
                    mySqlCommand.ExecuteNonQuery();
                    mySqlCommand.Dispose();
                }
                mySqlTransaction.Commit();
            }
            catch (Exception ex)
            {
                if (mySqlTransaction != null)
                {
                    // If Rollback itself throws, that exception replaces the original error and
                    // the failing query text is lost.
                    mySqlTransaction.Rollback();
                }
                throw new Exception(ex.Message + Environment.NewLine + "Query ::" + currentExecutedQuery);
            }
            finally
            {
                if (mySqlTransaction != null)
                    mySqlTransaction.Dispose();
                SQLConnection.Close(mySqlConnection);
            }
        }

        /// <summary>
        /// To execute the sql gy sql connection and get the result from query using execute scalar and return the result to FLL.
        /// </summary>
        /// <param name="query">string variable that contains the query.</param>
        /// <param name="sqlConnection">string variable that contains the sqlconnection.</param>
        /// <param name="commandTimeout">Connection timeout</param>
        /// <returns>return string value to FLL and if equal to null return empty</returns>
        public static string getFieldValue(string query, string sqlConnection, int commandTimeout = 500)
        {
            SqlConnection mySqlConnection = null;
            try
            {
                mySqlConnection = SQLConnection.Open(sqlConnection);
                SqlCommand mySqlCommand = new SqlCommand();

                mySqlCommand = new SqlCommand(query, mySqlConnection);
                mySqlCommand.CommandTimeout = commandTimeout;
                mySqlCommand.CommandType = CommandType.Text;

                object result = mySqlCommand.ExecuteScalar();
                //if data getting null then return empty result
                mySqlCommand.Dispose();
                SQLConnection.Close(mySqlConnection);
                // An empty result set maps to "", while a NULL cell comes back as DBNull and
                // ToString also gives "".
                if (result == null)
                    result = "";


                return result.ToString();


            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + Environment.NewLine + "Query ::" + query);
            }
            finally
            {
                SQLConnection.Close(mySqlConnection);
            }
        }

        /// <summary>
        /// Return output from store procedure with exception check
        /// </summary>
        /// <param name="StroredProcedure"></param>
        /// <param name="ListSqlParameterValueForOrderSequence"></param>
        /// <param name="sqlconnectin"></param>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public static object StoreProcedure(string StroredProcedure, List<object> ListSqlParameterValueForOrderSequence, string sqlconnectin, int commandTimeout = 500)
        {
            string Output = null;
            SqlConnection mySqlConnection = null;
            SqlCommand mySqlCommand = new SqlCommand();
            SqlParameter parm = null;
            try
            {
                mySqlCommand.CommandType = CommandType.StoredProcedure;
                mySqlCommand.CommandText = StroredProcedure;
                mySqlCommand.CommandTimeout = commandTimeout;
                // Parameter metadata comes from dbo.ufc_get_storedprocedure_parameters, which must
                // return the columns read below.
                DataTable StoredPrcedureParametersCollection = SQLDT.dataTable("select * from dbo.ufc_get_storedprocedure_parameters('" + StroredProcedure.Replace("'", "''") + "')", sqlconnectin);
                foreach (DataRow dr in StoredPrcedureParametersCollection.Rows)
                {
                    string ParameterName = dr["Parameter_name"].ToString();
                    string Type = dr["Type"].ToString();
                    bool Outputsp = Convert.ToBoolean(dr["Output"].ToString());
                    int length = Convert.ToInt32(dr["Length"].ToString());
                    int Param_order = Convert.ToInt32(dr["Param_order"].ToString());
                    // Only the last output parameter found is kept in parm; its value is expected
                    // to be a JSON object.
                    if (Outputsp)
                    {
                        //pass the output variable
                        parm = new SqlParameter();
                        parm.ParameterName = ParameterName;
                        parm.Size = length;
                        parm.Direction = ParameterDirection.Output;
                        mySqlCommand.Parameters.Add(parm);
                    }
                    else if (ListSqlParameterValueForOrderSequence != null)
                    {
                        // Param_order is 1-based, so an input declared first takes item 0 of the
                        // list; the list must cover every input's order.
                        mySqlCommand.Parameters.Add(new SqlParameter(ParameterName, ListSqlParameterValueForOrderSequence[Param_order - 1]));
                    }
                }
                mySqlConnection = SQLConnection.Open(sqlconnectin);
                mySqlCommand.Connection = mySqlConnection;
                mySqlCommand.ExecuteScalar();

                if (parm != null)
                {
                    string jsonString = parm.Value.ToString();
                    // Expected shape: {"Result": ..., "ErrorMessage": ...}. A missing key makes
                    // the indexer throw; a null or empty output gives a null dictionary and an
                    // empty result.
                    Dictionary<string, dynamic> Results = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(jsonString);
                    Output = "";
                    string ErrorMessage = "";
                    if (Results != null)
                    {
                        Output = Results["Result"];
                        ErrorMessage = Results["ErrorMessage"];
                    }
                    // A non-blank ErrorMessage from the procedure is turned into an exception,
                    // which the catch below wraps again.
                    if (!ErrorMessage.Trim().Equals(""))
                    {
                        throw new Exception(ErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTrace.Trace(ex));
            }
            finally
            {
                if (mySqlCommand != null)
                    mySqlCommand.Dispose();
                SQLConnection.Close(mySqlConnection);
            }
            // Returns null when the procedure has no output parameter, and "" when the output held
            // no JSON.
            return Output;
        }

        /// <summary>
        /// Return tupple values result and error message from Json Dictionary type
        /// </summary>
        /// <param name="StroredProcedure"></param>
        /// <param name="ListSqlParameterValueForOrderSequence"></param>
        /// <param name="sqlconnectin"></param>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public static Tuple<object, object> StoreProcedureReturnOutputWithException(string StroredProcedure, List<object> ListSqlParameterValueForOrderSequence, string sqlconnectin, int commandTimeout = 500)
        {
            object Result, ErrorMessage;
            Result = null;
            ErrorMessage = null;
            SqlConnection mySqlConnection = null;
            SqlCommand mySqlCommand = new SqlCommand();
            SqlParameter parm = null;
            try
            {
                mySqlCommand.CommandType = CommandType.StoredProcedure;
                mySqlCommand.CommandText = StroredProcedure;
                mySqlCommand.CommandTimeout = commandTimeout;
                DataTable StoredPrcedureParametersCollection = SQLDT.dataTable("select * from dbo.ufc_get_storedprocedure_parameters('" + StroredProcedure.Replace("'", "''") + "')", sqlconnectin);
                foreach (DataRow dr in StoredPrcedureParametersCollection.Rows)
                {
                    string ParameterName = dr["Parameter_name"].ToString();
                    string Type = dr["Type"].ToString();
                    bool Outputsp = Convert.ToBoolean(dr["Output"].ToString());
                    int length = Convert.ToInt32(dr["Length"].ToString());
                    int Param_order = Convert.ToInt32(dr["Param_order"].ToString());
                    if (Outputsp)
                    {
                        //pass the output variable
                        parm = new SqlParameter();
                        parm.ParameterName = ParameterName;
                        parm.Size = length;
                        parm.Direction = ParameterDirection.Output;
                        mySqlCommand.Parameters.Add(parm);
                    }
                    else if (ListSqlParameterValueForOrderSequence != null)
                    {
                        mySqlCommand.Parameters.Add(new SqlParameter(ParameterName, ListSqlParameterValueForOrderSequence[Param_order - 1]));
                    }
                }
                mySqlConnection = SQLConnection.Open(sqlconnectin);
                mySqlCommand.Connection = mySqlConnection;
                mySqlCommand.ExecuteScalar();

                if (parm != null)
                {
                    string jsonString = parm.Value.ToString();
                    // Unlike StoreProcedure, an ErrorMessage is returned to the caller rather than
                    // thrown.
                    Dictionary<string, object> Results = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonString);
                    if (Results != null)
                    {
                        Result = Results["Result"];
                        ErrorMessage = Results["ErrorMessage"];
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTrace.Trace(ex));
            }
            finally
            {
                if (mySqlCommand != null)
                    mySqlCommand.Dispose();
                SQLConnection.Close(mySqlConnection);
            }
            // Both items are null when there is no output parameter or the JSON is empty.
            return new Tuple<object, object>(Result, ErrorMessage);
        }

        /// <summary>
        /// To execute the Stored procedure gy sql connection with the given parameters.
        /// </summary>
        /// <param name="storedProcedureName">string variable that contains the stored procedure name .</param>
        /// <param name="argument">stored procedure parameters.</param>
        /// <param name="sqlConnection">string variable that contains the sqlconnection.</param>
        /// <param name="commandTimeout">Connection timeout</param>
        public static void executeStoreProcedure(string storedProcedureName, List<SQLAddParameter> argument, string sqlConnection, int commandTimeout = 500)
        {
            SqlConnection mySqlConnection = null;
            try
            {
                mySqlConnection = SQLConnection.Open(sqlConnection);

                SqlCommand mySqlCommand = new SqlCommand();
                mySqlCommand.Connection = mySqlConnection;
                mySqlCommand.CommandText = storedProcedureName;
                mySqlCommand.CommandTimeout = commandTimeout;
                mySqlCommand.CommandType = CommandType.StoredProcedure;
                for (int i = 0; i < argument.Count; i++)
                {
                    SqlParameter parm = new SqlParameter();
                    parm.ParameterName = argument[i].parameterName;
                    parm.Value = argument[i].parameterValue;
                    mySqlCommand.Parameters.Add(parm);
                }
                // The command is not disposed here; only the connection is closed in finally.
                mySqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SQLConnection.Close(mySqlConnection);
            }
        }



        /// <summary>
        /// To execute the Stored procedure by sql connection and using value in Pass Propterties
        /// </summary>
        /// <param name="StoredProcedureArgumentValue">Parameter to pass the stored procedure, its string variable.</param>
        /// <param name="StoredProcedureName">string variable that contains the Stored Procedure Name.</param>
        /// <returns>return Stored Procedure Result</returns>
        public static object executeStoreProcedure(ref List<object> StoredProcedureArgumentValue, string StoredProcedureName, int commandTimeout = 500)
        {
            object result;
            string outputParameterName = "";//is used to pass the output parameter name into string varable.

            // Reloads the INI settings so getServerConnection below reads current values.
            GlobalVariables.ReadINI();
            SqlCommand mySqlCommand = SQLStoredProcedure.getParameterName(StoredProcedureName, out outputParameterName);

            mySqlCommand.CommandTimeout = commandTimeout;
            //pass the execution to sql command.
            int parameterCount = 0;
            // Here parameterCount advances for every parameter, so the list index matches the
            // parameter's overall position; output slots must be filled in the list too.
            foreach (SqlParameter parm in mySqlCommand.Parameters)
            {
                if (parm.Direction == ParameterDirection.Input)
                {
                    parm.Value = StoredProcedureArgumentValue[parameterCount];
                }
                parameterCount++;
            }

            // The connection is closed whether or not the execution succeeds.
            SqlConnection SQL_Connection = SQLConnection.Open(SQLConnection.getServerConnection());
            mySqlCommand.Connection = SQL_Connection;
            try
            {
                mySqlCommand.ExecuteNonQuery();//execute the sql
            }
            finally
            {
                SQLConnection.Close(SQL_Connection);
            }

            //if empty return empty value
            if (outputParameterName.Trim().Equals(""))
            {
                result = "";
            }
            else
            {
                // Output values are available only after ExecuteNonQuery has finished.
                result = mySqlCommand.Parameters[outputParameterName].Value;//output parameter
            }

            return result;

        }

        /// <summary>
        /// To execute the Stored procedure gy sql connection and using value in Pass Propterties
        /// </summary>
        /// <param name="StoredProcedureArgumentValue">Parameter to pass the stored procedure, its string variable.</param>
        /// <param name="StoredProcedureName">string variable that contains the Stored Procedure Name.</param>
        /// <param name="sqlConnection">string variable that contains the sqlconnection.</param>
        /// <returns>return Stored Procedure Result</returns>
        public static object executeStoreProcedure(ref List<object> StoredProcedureArgumentValue, string StoredProcedureName, string sqlConnection, int commandTimeout = 500)
        {
            object result;
            string outputParameterName = "";//is used to pass the output parameter name into string varable.

            GlobalVariables.ReadINI();
            SqlCommand mySqlCommand = SQLStoredProcedure.getParameterName(StoredProcedureName, out outputParameterName);

            mySqlCommand.CommandTimeout = commandTimeout;
            //pass the execution to sql command.
            int parameterCount = 0;
            // Same positional rule as above: the list index is the parameter's position counting
            // output parameters as well.
            foreach (SqlParameter parm in mySqlCommand.Parameters)
            {
                if (parm.Direction == ParameterDirection.Input)
                {
                    parm.Value = StoredProcedureArgumentValue[parameterCount];
                }
                parameterCount++;
            }

            SqlConnection SQL_Connection = SQLConnection.Open(sqlConnection);
            mySqlCommand.Connection = SQL_Connection;
            try
            {
                mySqlCommand.ExecuteNonQuery();//execute the sql
            }
            finally
            {
                SQLConnection.Close(SQL_Connection);
            }

            //if empty return empty value
            if (outputParameterName.Trim().Equals(""))
            {
                result = "";
            }
            else
            {
                result = mySqlCommand.Parameters[outputParameterName].Value;//output parameter
            }

            return result;

        }

        /// <summary>
        /// To execute the Stored procedure within the given sql transaction
        /// </summary>
        /// <param name="storedProcedureName">string variable that contains the Stored Procedure Name.</param>
        /// <param name="argument">stored procedure parameters.</param>
        /// <param name="sqltran">sql transaction.</param>
        /// <param name="commandTimeout">Connection timeout</param>
        public static void executeStoreProcedure(string storedProcedureName, List<SQLAddParameter> argument, SqlTransaction sqltran, int commandTimeout = 500)
        {
            // Runs on the transaction's own connection; committing, rolling back and closing are
            // left to the caller.
            SqlCommand mySqlCommand = new SqlCommand();
            mySqlCommand.Connection = sqltran.Connection;
            mySqlCommand.Transaction = sqltran;
            mySqlCommand.CommandText = storedProcedureName;
            mySqlCommand.CommandType = CommandType.StoredProcedure;
            mySqlCommand.CommandTimeout = commandTimeout;
            for (int i = 0; i < argument.Count; i++)
            {
                SqlParameter parm = new SqlParameter();
                parm.ParameterName = argument[i].parameterName;
                parm.Value = argument[i].parameterValue;
                mySqlCommand.Parameters.Add(parm);
            }
            mySqlCommand.ExecuteNonQuery();
        }
    }
}
