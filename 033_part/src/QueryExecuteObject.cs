/*
 * Runs SQL against the connection string configured under WebOrderConnection. Each call opens a
 * fresh connection through SQLConnection.open and closes it in a finally block. It offers a read
 * into a DataTable, a scalar read, a non-query, and a list of statements run under one
 * transaction. It also runs a stored procedure whose parameters are looked up in the database and
 * whose JSON output is unpacked. No connection or transaction outlives a single call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;

/// <summary>
///Query Execute Object Using All type of Query Execution Process using Sql
/// </summary>
public static class QueryExecuteObject
{
    #region "DataTable"
    /// <summary>
    /// A Query required parameter from sql connection 
    /// </summary>
    /// <param name="query">Sql Query </param>
    /// <returns> Datatable object<remarks></remarks></returns>
    public static DataTable dataTable(string query)
    {
        DataTable dt = new DataTable();
        SqlConnection sqlcon = null;
        SqlCommand sqlcmd = null;
        try
        {
            sqlcon = SQLConnection.open(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection));
            sqlcmd = new SqlCommand();
            sqlcmd.Connection = sqlcon;
            sqlcmd.CommandText = query;
            sqlcmd.CommandType = CommandType.Text;
            // DataTable.Load reads the whole result before the finally block closes the
            // connection, so the returned table needs no open reader.
            dt.Load(sqlcmd.ExecuteReader());
        }
        catch (Exception ex)
        {
            // The query text is appended to the message so that the error shows which statement
            // failed.
            throw new Exception(ex.Message + Environment.NewLine + " query : " + query);
        }
        finally
        {
            if (sqlcmd != null)
                sqlcmd.Dispose();
            SQLConnection.close(sqlcon);
        }
        return dt;
    }

    /// <summary>
    /// To Retrieve The data from the query. A sql query connection open with sql connection string. A query required parameter from sql connection 
    /// </summary>
    /// <param name="query">Sql Query</param>
    /// <param name="sqlcmd">required parameter froms sql connection</param>
    /// <returns>Data Table</returns>
    public static DataTable dataTable(string query, SqlCommand sqlcmd)
    {
        DataTable dt = new DataTable();
        SqlConnection sqlcon = null;
        try
        {
            sqlcon = SQLConnection.open(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection));
            // The caller supplies the command with its parameters already added. This method sets
            // its connection and text and disposes it in the finally block, so the caller must not
            // reuse the command afterwards.
            sqlcmd.Connection = sqlcon;
            sqlcmd.CommandText = query;
            sqlcmd.CommandType = CommandType.Text;
            dt.Load(sqlcmd.ExecuteReader());
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (sqlcmd != null)
                sqlcmd.Dispose();
            SQLConnection.close(sqlcon);
        }
        return dt;
    }
    #endregion "DataTable"

    #region "ExecuteScalar"
    /// <summary>
    /// To Execute the scalar function .A sql query connection open with sql connection string. A query required parameter from sql connection.
    /// </summary>
    /// <param name="query">Sql Query</param>
    /// <returns></returns>
    public static object ExecuteScalar(string query)
    {
        object returnValue = null;
        SqlConnection sqlcon = null;
        SqlCommand sqlcmd = null;
        try
        {
            sqlcon = SQLConnection.open(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection));
            sqlcmd = new SqlCommand();
            sqlcmd.Connection = sqlcon;
            sqlcmd.CommandText = query;
            sqlcmd.CommandType = CommandType.Text;
            // Returns the first column of the first row, or null when the query yields no rows.
            returnValue = sqlcmd.ExecuteScalar();
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (sqlcmd != null)
                sqlcmd.Dispose();
            SQLConnection.close(sqlcon);
        }

        return returnValue;
    }
    #endregion "ExecuteScalar"

    #region "ExecuteQuery"
    /// <summary>
    /// To Execute the query.A sql query connection open with sql connection string. A query required parameter from sql connection.
    /// </summary>
    /// <param name="query">Sql Query</param>
    public static void ExecuteQuery(string query)
    {
        SqlConnection sqlcon = null;
        SqlCommand sqlcmd = null;
        try
        {
            sqlcon = SQLConnection.open(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection));
            sqlcmd = new SqlCommand();
            sqlcmd.Connection = sqlcon;
            sqlcmd.CommandText = query;
            sqlcmd.CommandType = CommandType.Text;
            sqlcmd.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (sqlcmd != null)
                sqlcmd.Dispose();
            SQLConnection.close(sqlcon);
        }
    }
    #endregion "ExecuteQuery"

    #region "BeginCommit"
    /// <summary>
    /// Transactional Query Execution 
    /// </summary>
    /// <param name="query">Sql Query in List</param>
    public static void BeginCommit(List<string> query)
    {
        string str = "";
        SqlConnection sqlcon = null;
        SqlTransaction sqltrans = null;
        try
        {
            sqlcon = SQLConnection.open(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection));
            // Every statement runs on this one transaction: either all of them commit together, or
            // on the first failure the rollback in the catch block undoes those already run.
            sqltrans = sqlcon.BeginTransaction();
            for (int i = 0; i < query.Count; i++)
            {
                // str keeps the current statement so the error message below can name the one that
                // failed; an empty list commits an empty transaction.
                str = query[i];
                SqlCommand sqlcmd = new SqlCommand(str, sqlcon, sqltrans);
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.ExecuteNonQuery();
                sqlcmd.Dispose();
            }
            sqltrans.Commit();

        }
        catch (Exception ex)
        {
            if (sqltrans != null)
                sqltrans.Rollback();
            throw new Exception(ex.Message + Environment.NewLine + "Query ::" + str);
        }
        finally
        {
            if (sqltrans != null)
                sqltrans.Dispose();
            SQLConnection.close(sqlcon);
        }
    }
    #endregion "BeginCommit"

    #region "StoreProcedure"

    /// <summary>
    /// Execute The Store Procedure. 
    /// </summary>
    /// <param name="StroredProcedure">Stored Procedure Name</param>
    /// <param name="ListSqlParameterValueForOrderSequence">Parameter values in the order of the stored procedure parameters</param>
    /// <returns></returns>
    public static object StoreProcedure(string StroredProcedure, List<object> ListSqlParameterValueForOrderSequence)
    {
        string returnValue = null;
        SqlConnection sqlcon = null;
        SqlCommand sqlcmd = new SqlCommand();
        SqlParameter outPutSqlParameter = null;
        try
        {
            sqlcmd.CommandType = CommandType.StoredProcedure;
            sqlcmd.CommandText = StroredProcedure;
            // The timeout is in seconds, so a long procedure may run for up to 500 seconds.
            sqlcmd.CommandTimeout = 500;

            SqlCommand paramCmd = new SqlCommand();
            paramCmd.Parameters.AddWithValue("@procedureName", StroredProcedure);
            // Parameter metadata comes from a table function over a separate connection opened by
            // dataTable, which also disposes paramCmd. Each row gives a name, type, output flag,
            // length and position.
            DataTable dtparam = dataTable("select * from dbo.ufc_get_storedprocedure_parameters(@procedureName)", paramCmd);

            string param_name;            
            bool param_IsOutput;
            int param_length;
            int param_order;

            foreach (DataRow dr in dtparam.Rows)
            {

                param_name = dr["Parameter_name"].ToString();
                string param_type = dr["Type"].ToString();
                param_IsOutput = Convert.ToBoolean(dr["Output"].ToString());
                param_length = Convert.ToInt32(dr["Length"].ToString());
                // Param_order is 1-based: an input with order 3 reads list index 2, so the list
                // must reach the highest input position. With a null list, only output parameters
                // are added.
                param_order = Convert.ToInt32(dr["Param_order"].ToString());

                // An output parameter gets only a name, size and direction; if several are listed,
                // only the last one stays in outPutSqlParameter and is read afterwards.
                if (param_IsOutput)
                {
                    outPutSqlParameter = new SqlParameter();
                    outPutSqlParameter.ParameterName = param_name;
                    outPutSqlParameter.Size = param_length;
                    outPutSqlParameter.Direction = ParameterDirection.Output;
                    sqlcmd.Parameters.Add(outPutSqlParameter);
                }
                else if (ListSqlParameterValueForOrderSequence != null)
                    sqlcmd.Parameters.Add(new SqlParameter(param_name, ListSqlParameterValueForOrderSequence[param_order - 1]));
            }

            sqlcon = SQLConnection.open(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection));
            sqlcmd.Connection = sqlcon;

            // The scalar result is ignored; only the output parameter carries the outcome.
            sqlcmd.ExecuteScalar();
            if (outPutSqlParameter != null)
            {

               string jObjectValue=outPutSqlParameter.Value.ToString();
               // The output text is parsed as a JSON object that must hold Result and ErrorMessage
               // keys, or the lookups below throw. When parsing yields null, the result stays an
               // empty string and no error is raised.
               var jObject = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(jObjectValue);
               returnValue = "";
               string ErrorMessage = "";
               if (jObject != null)
               {
                   returnValue = jObject["Result"];
                   ErrorMessage = jObject["ErrorMessage"];
               } 

                // A non-blank ErrorMessage becomes an exception, so callers receive the
                // procedure's own error text instead of a result.
                if (!ErrorMessage.Trim().Equals(""))
                {
                    throw new Exception(ErrorMessage);
                }
            }
        }
        catch (Exception ex)
        {
            // Every failure, including the one raised above, is rethrown carrying only its
            // message.
            throw new Exception(ex.Message);
        }
        finally
        {
            if (sqlcmd != null)
                sqlcmd.Dispose();
            SQLConnection.close(sqlcon);
        }
        // This is null when the procedure has no output parameter.
        return returnValue;
    }
    #endregion "StoreProcedure"

}
