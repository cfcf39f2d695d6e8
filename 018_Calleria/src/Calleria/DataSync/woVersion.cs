/*
 * Compares and sets the rm_version value of registration_master across the main and WO databases.
 * Check reads the value from each database in turn, closing each connection before opening the
 * next. When the two differ, it throws a message that names both. Update writes a version into the
 * WO database only.
 */
using System;
using System.Linq;
using Calleria.Activation;
using System.Data.SqlClient;
using Calleria.Tools;
using System.Data;
using Calleria.Tools.Common;

namespace Calleria.DataSync
{
    public static class woVersion
    {
        public static void Check()
        {
            SqlConnection mycon = null;

            try
            {
                string ws_con_main = Calleria.Tools.Common.SQLConnection.getServerConnection(500, "");
                string ws_con_wo = Calleria.Tools.Common.SQLConnection.getWOServerConnection(500, "");

                mycon = Calleria.Tools.Common.SQLConnection.Open(ws_con_main);
                SqlCommand myCmd = new SqlCommand("select rm_version from registration_master", mycon);
                myCmd.CommandType = System.Data.CommandType.Text;
                myCmd.CommandTimeout = 500;
                object DSO_Version = myCmd.ExecuteScalar();
                myCmd.Dispose();
                Calleria.Tools.Common.SQLConnection.Close(mycon);

                mycon = Calleria.Tools.Common.SQLConnection.Open(ws_con_wo);
                myCmd = new SqlCommand("select rm_version from registration_master", mycon);
                myCmd.CommandType = System.Data.CommandType.Text;
                myCmd.CommandTimeout = 500;
                object DWO_Version = myCmd.ExecuteScalar();
                myCmd.Dispose();
                Calleria.Tools.Common.SQLConnection.Close(mycon);

                // Equals compares the boxed values, so both the type and the value must match. For
                // example, "1.2" on both sides passes, while "1.2" against "1.3" throws with both
                // values in the message.
                if (!DSO_Version.Equals(DWO_Version)) { throw new Exception("Version Mismatch" + Environment.NewLine + "Main Database Version Is " + DSO_Version + Environment.NewLine + "WebOrder Database Version Is " + DWO_Version); }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The connection is closed again here so that it is also released when a query
                // throws.
                Calleria.Tools.Common.SQLConnection.Close(mycon);
            }
        }

        public static void Update(string version)
        {
            SqlConnection mycon = null;

            try
            {
                string ws_con_wo = Calleria.Tools.Common.SQLConnection.getWOServerConnection(500, "");

                mycon = Calleria.Tools.Common.SQLConnection.Open(ws_con_wo);
                // The update has no WHERE clause, so every row of the WO table gets the version.
                // The value is sent as a parameter.
                SqlCommand myCmd = new SqlCommand("update registration_master set rm_version=@version", mycon);
                myCmd.Parameters.AddWithValue("@version", version);
                myCmd.CommandType = System.Data.CommandType.Text;
                myCmd.CommandTimeout = 500;
                myCmd.ExecuteNonQuery();
                myCmd.Dispose();
                Calleria.Tools.Common.SQLConnection.Close(mycon);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Calleria.Tools.Common.SQLConnection.Close(mycon);
            }
        }
    }
}
