/*
 * Compares and sets the rm_version value in registration_master of the main and web-order
 * databases. Check reads the first rm_version from each database and throws a message showing both
 * values when they differ. Update writes a given version into the web-order database.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Calleria.Tools.Common;

namespace Calleria.DataSync
{
    public static class woVersion
    {
        public static void Check()
        {
            SqlConnection SqlCon = null;
            try
            {

                string SQLConnection1 = SQLConnection.getServerConnection(500);
                string WOServerConnectionString = SQLConnection.getWOServerConnection(500);
                
                SqlCon = SQLConnection.Open(SQLConnection1);
                // Each database is opened, read and closed in turn. The finally block closes
                // whichever connection SqlCon last held.
                SqlCommand SqlCmd = new SqlCommand("select rm_version from registration_master", SqlCon);
                SqlCmd.CommandType = CommandType.Text;
                SqlCmd.CommandTimeout = 500;
                Object rm_data_version = SqlCmd.ExecuteScalar();
                SqlCmd.Dispose();
                SQLConnection.Close(SqlCon);

  
                SqlCon = SQLConnection.Open(WOServerConnectionString);
                SqlCmd = new SqlCommand("select rm_version from registration_master", SqlCon);
                SqlCmd.CommandType = CommandType.Text;
                SqlCmd.CommandTimeout = 500;
                Object woRm_data_version = SqlCmd.ExecuteScalar();
                SqlCmd.Dispose();
                SQLConnection.Close(SqlCon);

                // Equals on the two boxed scalars compares type and value, so the same text on
                // both sides passes.
                if (!rm_data_version.Equals(woRm_data_version))
                    throw new Exception("Version Mismatch" + Environment.NewLine + "Main Database Version Is " + rm_data_version + Environment.NewLine + "WebOrder Database Version Is " + woRm_data_version);


            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SQLConnection.Close(SqlCon);
            }
        }
        public static void Update(String version)
        {
            SqlConnection SqlCon = null;
            try
            {
                string WOServerConnectionString = SQLConnection.getWOServerConnection(500);
                SqlCon = SQLConnection.Open(WOServerConnectionString);
                // There is no WHERE clause, so every row of the web-order registration_master gets
                // the version. The value goes in as a parameter, not as SQL text.
                SqlCommand SqlCmd = new SqlCommand("update registration_master set rm_version=@version", SqlCon);
                SqlCmd.Parameters.AddWithValue("@version", version);
                SqlCmd.CommandType = CommandType.Text;
                SqlCmd.CommandTimeout = 500;
                SqlCmd.ExecuteNonQuery();
                SqlCmd.Dispose();
                SQLConnection.Close(SqlCon);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SQLConnection.Close(SqlCon);
            }
        }
    }
}
