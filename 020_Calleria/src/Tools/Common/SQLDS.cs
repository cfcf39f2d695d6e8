using System;
using System.Data;
using System.Data.SqlClient;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// return DataSet from sql query / Stored Procedure
    /// </summary>
    public static class SQLDS
    {
        /// <summary>
        /// Returns the DataSet for the sql
        /// </summary>
        /// <param name="query">sql query / Stored Procedure (one output result field only)</param>
        /// <param name="sqlConnection">sql connection string</param>
        /// <param name="commandTimeout">sql connection timeout</param>
        /// <returns></returns>
        public static DataSet DataSet(string query, string sqlConnection, int commandTimeout = 50)
        {
            // Declared outside the try so the finally block can close whatever connection was
            // opened, including when Fill throws.
            SqlConnection mySqlConnection = null;
            try
            {
                mySqlConnection = SQLConnection.Open(sqlConnection);
                SqlCommand mySqlCommand;
                SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                DataSet myDataSet = new DataSet();
                mySqlCommand = new SqlCommand(query, mySqlConnection);
                mySqlCommand.CommandTimeout = commandTimeout;
                mySqlDataAdapter.SelectCommand = mySqlCommand;
                // The adapter runs the query on the already open connection and leaves it open;
                // results land in one table named "Create DataView".
                mySqlDataAdapter.Fill(myDataSet, "Create DataView");
                mySqlDataAdapter.Dispose();
                mySqlCommand.Dispose();
                myDataSet.Dispose();
                SQLConnection.Close(mySqlConnection);

                // The DataSet stays usable after Dispose because its rows are held in memory, not
                // on the connection.
                return myDataSet;
            }
            catch (Exception ex)
            {
                // The original exception type and stack are dropped; only the message plus the
                // query text reach the caller.
                throw new Exception(ex.Message + Environment.NewLine + "Query ::" + query);
            }
            finally
            {
                SQLConnection.Close(mySqlConnection);
            }
        }
    }
}
