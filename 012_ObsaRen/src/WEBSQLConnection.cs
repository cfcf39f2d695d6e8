using System;
using System.Data;
using System.Data.SqlClient;
using static WebConfigINI;
using GarreDor.Common;

/// <summary>
    /// General SQL Connection Class
    /// </summary>
    public static class WEBSQLConnection
    {
        /// <summary>
        /// SQL ConnectionString Function
        /// </summary>
        /// <returns></returns>
        public static string ConnectionString()
        {    
            // A new properties object is created on each call, so the connection string is rebuilt
            // every time.
            return new DatabaseConnetionProperties().sqlConnectionStringBuilder.ConnectionString;
        }

        /// <summary>
        ///  Sql Connection Open (using connectionStringBuilder)
        /// </summary>
        /// <returns>this SQLConnection type</returns>
        public static SqlConnection open()
        {
            SqlConnection sqlcon = new SqlConnection(new DatabaseConnetionProperties().sqlConnectionStringBuilder.ConnectionString);
            sqlcon.Open();
            return sqlcon;
        }

        /// <summary>
        ///  Sql Connection Open
        /// </summary>
        /// <returns>this SQLConnection type</returns>
        public static SqlConnection open(SqlConnectionStringBuilder scsb)
        {
            SqlConnection sqlcon = new SqlConnection(scsb.ConnectionString);
            sqlcon.Open();
            return sqlcon;
        }


        /// <summary>
        /// SQLConnection Close
        /// </summary>
        /// <param name="sqlcon"></param>
        public static void close(SqlConnection sqlcon)
        {
            try
            {

                if (sqlcon != null && sqlcon.State != ConnectionState.Closed)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                }
            }
            catch (Exception ex)
            {
                WebLog.writeLog(ex, null, null);
            }
        }
    }
