using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// return Data view from sql query / Stored Procedure
    /// </summary>
    public static class SQLDV
    {
        /// <summary>
        ///  Returns the DataView for the sql
        /// </summary>
        /// <param name="query">sql query / Stored Procedure (one output result field only)</param>
        /// <param name="sqlConnection">sql connection string</param>
        /// <param name="commandTimeout">sql connection timeout</param>
        /// <returns></returns>
        public static DataView DataView(string query, string sqlConnection, int commandTimeout = 50)
        {
            // Declared outside the try so the finally block can always close the connection.
            SqlConnection mySqlConnection = null;
            try
            {
                mySqlConnection = SQLConnection.Open(sqlConnection);
                SqlCommand mySqlCommand;
                mySqlCommand = new SqlCommand(query, mySqlConnection);
                mySqlCommand.CommandType = CommandType.Text;
                mySqlCommand.CommandTimeout = commandTimeout;
                DataTable tempTable = new DataTable();
                tempTable.Load(mySqlCommand.ExecuteReader());
                mySqlCommand.Dispose();
                SQLConnection.Close(mySqlConnection);
                // The view wraps an in-memory table, so it stays usable after the connection is
                // closed.
                // new DataView(table) is what AsDataView() returns; Mono's DataSetExtensions lacks AsDataView.
                DataView dataView = new DataView(tempTable);
                return dataView;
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
    }
}
