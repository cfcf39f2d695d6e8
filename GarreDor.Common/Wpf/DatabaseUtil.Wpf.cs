using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace GarreDor.Common
{
    public partial class DatabaseUtil
    {
        /// <summary>Runs one SQL statement with its values as parameters; returns the rows affected.</summary>
        internal int ExecuteStatement(string query, List<KeyValuePair> parameters)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                con.Open();
                return CreateCommand(con, query, CommandType.Text, parameters).ExecuteNonQuery();
            }
        }

        /// <summary>Runs one SQL query with its values as parameters; returns its rows.</summary>
        internal DataTable ExecuteQuery(string query, List<KeyValuePair> parameters)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                DataTable dt = new DataTable();
                new SqlDataAdapter(CreateCommand(con, query, CommandType.Text, parameters)).Fill(dt);
                return dt;
            }
        }
    }
}
