/*
 * Opens SQL Server connections, either from a given string or from the WebOrderConnection setting,
 * and closes them. Each open call returns a new, already opened connection that the caller owns
 * until it passes it to close.
 */
using System.Data.SqlClient;

/// <summary>
///DatabaseUpdation : To databass connection and version update from database
/// </summary>
public static class SQLConnection
{
    /// <summary>
    /// Call a Sql Connection with given connetcion string.
    /// </summary>
    /// <param name="sqlConnectionString">Sql Connction String <remarks></remarks></param>
    /// <returns>Sql Connection <remarks></remarks></returns>
    public static SqlConnection open(string sqlConnectionString)
    {
        var sqlcon = new SqlConnection(sqlConnectionString);
        sqlcon.Open();
        return sqlcon;
    }

    /// <summary>
    /// Call a Sql connection with connection string from web config.
    /// </summary>
    /// <returns>Sql Connection <remarks></remarks></returns>
    public static SqlConnection open()
    {

        var sqlcon = new SqlConnection(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection));


        sqlcon.Open();
        return sqlcon;
    }

    /// <summary>
    /// To close the connection by dispose it for a given sql connection. 
    /// </summary>
    /// <param name="sqlcon">Sql Connection <remarks></remarks></param>
    public static void close(SqlConnection sqlcon)
    {
        // Null and already closed connections are ignored, so close can sit in a finally block
        // even when opening failed; closing and disposing happen together.
        if (sqlcon != null && sqlcon.State != System.Data.ConnectionState.Closed)
        {
            sqlcon.Close();
            sqlcon.Dispose();
        }
    }
}
