/*
 * Holds a SQL Server session open on master as a marker for a workstation, and lets callers find
 * or end such sessions. start opens a connection whose workstation ID is the value given to the
 * constructor and returns its session id (SPID). stop closes that connection and, for a positive
 * spid, opens a second connection and sends KILL for it. The WorkstationID method lists sessions
 * with sp_who2 and looks for a host name match on master. The connection from start is kept in a
 * field until stop, so both must be called on the same instance.
 */
using System;
using System.Windows.Forms;
using GarreDor.Common;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Data;
using Newtonsoft.Json;


namespace Calleria.Tools.Common
{
    class DataBaseLock
    {
        String _DataSource;
        String _UserID;
        String _Password;
        String _WorkstationID;
        /// <summary>
        /// Set by start and closed by stop. stop then reuses it for the connection that sends KILL.
        /// </summary>
        SqlConnection sqlServerDBLockCon = null;

        public DataBaseLock(String DataSource, String UserID, String Password, String WorkstationID)
        {
            this._DataSource = DataSource;
            this._UserID = UserID;
            this._Password = Password;
            this._WorkstationID = WorkstationID;
        }
        /// <summary>
        /// The connection is not closed here. It stays in sqlServerDBLockCon so that the session,
        /// and its spid, outlive this call. Every error is swallowed and 0 is returned, and stop
        /// takes 0 as nothing to kill.
        /// </summary>
        public short start()
        {
            short spid = 0;
            try
            {

                SqlConnectionStringBuilder conStr = new SqlConnectionStringBuilder();
                conStr.DataSource = _DataSource;
                conStr.UserID = _UserID;
                conStr.Password =_Password;
                conStr.PersistSecurityInfo = true;
                conStr.InitialCatalog = "master";

                Random randomGenerator = new Random();
                // This value becomes the host name that sp_who2 reports for the session, which is
                // what the WorkstationID method matches against.
                conStr.WorkstationID = this._WorkstationID;
                conStr.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlServerDBLockCon = new SqlConnection(conStr.ConnectionString);
                sqlServerDBLockCon.Open();

                using (SqlCommand sqlcmd = new SqlCommand("SELECT @@SPID", sqlServerDBLockCon))
                {
                    // @@SPID is a smallint, so the boxed value unboxes only to Int16; a cast to
                    // any other type would throw.
                    spid = (Int16)(sqlcmd.ExecuteScalar());
                    sqlcmd.Dispose();
                }
                conStr.Clear();

            }
            catch
            {
            }
            return spid;
        }
        /// <summary>
        /// Closing a pooled connection, and pooling is on by default, returns it to the ADO.NET
        /// pool and can leave the server session alive. The KILL sent on a separate connection ends
        /// that session.
        /// </summary>
        public void stop(Int16 spid)
        {
            try
            {
                SQLConnection.Close(sqlServerDBLockCon);
                if (spid > 0)
                {
                    SqlConnectionStringBuilder conStr = new SqlConnectionStringBuilder();
                    conStr.DataSource = _DataSource;
                    conStr.UserID = _UserID;
                    conStr.Password = _Password;
                    conStr.PersistSecurityInfo = true;
                    conStr.InitialCatalog = "master";
                    // Unless it equals the stored workstation ID, the machine name gives this
                    // connection a different connection string, so it does not come from the same
                    // pool as the session it kills.
                    conStr.WorkstationID = Environment.MachineName;
                    conStr.ApplicationName = SQLConnection.getConnectionApplicationName();
                    sqlServerDBLockCon = new SqlConnection(conStr.ConnectionString);
                    sqlServerDBLockCon.Open();
                    using (SqlCommand sqlcmd = new SqlCommand("kill " + spid, sqlServerDBLockCon))
                    {
                        sqlcmd.ExecuteNonQuery();
                        sqlcmd.Dispose();
                    }
                    SQLConnection.Close(sqlServerDBLockCon);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Closes whichever connection the field holds last, so a failed KILL does not
                // leave the second connection open. Errors are swallowed, so the caller cannot
                // tell whether the KILL ran.
                SQLConnection.Close(sqlServerDBLockCon);
            }
        }
        /// <summary>
        /// Returns true when at least one session on master has a host name matching the argument.
        /// Returns false when none matches or when any step throws.
        /// </summary>
        public bool WorkstationID(String WorkstationID)
        {
            try
            {
                SqlConnectionStringBuilder conStr = new SqlConnectionStringBuilder();
                conStr.DataSource = _DataSource;
                conStr.UserID = _UserID;
                conStr.Password = _Password;
                conStr.PersistSecurityInfo = true;
                conStr.InitialCatalog = "master";
                conStr.WorkstationID = Environment.MachineName;
                conStr.ApplicationName = SQLConnection.getConnectionApplicationName();
                // This local hides the field, so a session held open by start on this instance is
                // not touched.
                SqlConnection sqlServerDBLockCon = new SqlConnection(conStr.ConnectionString);
                
                SqlCommand Cmd = new SqlCommand();
                DataTable tdata = new DataTable();
                sqlServerDBLockCon.Open();
                Cmd.CommandType = CommandType.StoredProcedure;
                Cmd.CommandText = "sp_who2";
                Cmd.Connection = sqlServerDBLockCon;
                tdata.Load(Cmd.ExecuteReader());
                Cmd.Dispose();
                sqlServerDBLockCon.Close();

                // The argument is used as a DataTable LIKE pattern, where * and % are wildcards. A
                // value without wildcards must match the whole host name.
                DataRow[] sd = tdata.Select("hostname like '" + WorkstationID + "' and dbname='master'");
                if (sd.Length > 0)
                {
                    return true;
                }

                return false;
            }
            catch { return false; }
        }
    }
}
