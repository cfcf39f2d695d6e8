/*
 * Keeps a SQL Server session open on master whose host name other code can detect through sp_who2,
 * and ends that session later. start opens a connection that reports the given workstation ID as
 * its host and returns its session id from @@SPID. stop closes that connection and, for a positive
 * id, kills the session through a second connection. WorkstationID checks sp_who2 for any master
 * session from a given host. The connection field is shared, so stop must run on the same instance
 * that ran start.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Calleria.Tools.Common
{
    internal class DataBaseLock
    {
        /// <summary>
        /// Opened by start and left open. stop closes it and then reuses the field for the
        /// connection that sends kill.
        /// </summary>
        SqlConnection sqlServerDBLockCon;
        private string _DataSource;
        private string _UserID;
        private string _Password;
        private string _WorkstationID;

        public DataBaseLock(string DataSource, string UserID, string Password, string WorkstationID)
        {
            _DataSource = DataSource;
            _UserID = UserID;
            _Password = Password;
            _WorkstationID = WorkstationID;
        }

        /// <summary>
        /// Returns 0 when opening the connection or running the query throws, and stop treats 0 as
        /// nothing to kill.
        /// </summary>
        public Int16 start()
        {
            Int16 _spid = 0;
            try
            {
                SqlConnectionStringBuilder sqlConStrBuilder = new SqlConnectionStringBuilder();

                sqlConStrBuilder.DataSource = _DataSource;
                sqlConStrBuilder.UserID = _UserID;
                sqlConStrBuilder.Password = _Password;
                sqlConStrBuilder.PersistSecurityInfo = true;
                sqlConStrBuilder.InitialCatalog = "master";
                // sp_who2 shows this session with the stored workstation ID as its hostname, and
                // WorkstationID(string) matches on that value.
                sqlConStrBuilder.WorkstationID = _WorkstationID;
                sqlConStrBuilder.ApplicationName = SQLConnection.getConnectionApplicationName();
                // The connection is not closed here, so the session lasts until stop or until the
                // connection is released.
                sqlServerDBLockCon = new SqlConnection(sqlConStrBuilder.ConnectionString);
                sqlServerDBLockCon.Open();
                using (SqlCommand cmd = new SqlCommand("SELECT @@SPID", sqlServerDBLockCon))
                {
                    // @@SPID is a smallint, which is what lets the cast to Int16 succeed. If the
                    // cast throws, _spid stays 0.
                    _spid = (Int16)cmd.ExecuteScalar();
                    cmd.Dispose();
                }
                sqlConStrBuilder.Clear();
            }
            catch
            {

            }
            return _spid;
        }

        /// <summary>
        /// Closes the held connection first. When spid is positive, it then kills that session
        /// through a fresh connection. Any exception is caught without being reported, and the
        /// finally closes whichever connection the field holds last.
        /// </summary>
        public void stop(Int16 spid)
        {
            try
            {
                SQLConnection.Close(sqlServerDBLockCon);

                if (spid > 0)
                {

                    SqlConnectionStringBuilder sqlConStrBuilder = new System.Data.SqlClient.SqlConnectionStringBuilder();

                    sqlConStrBuilder.DataSource = _DataSource;
                    sqlConStrBuilder.UserID = _UserID;
                    sqlConStrBuilder.Password = _Password;
                    sqlConStrBuilder.PersistSecurityInfo = true;
                    sqlConStrBuilder.InitialCatalog = "master";
                    // Unlike start, this connection reports the machine name as its host.
                    sqlConStrBuilder.WorkstationID = System.Environment.MachineName;
                    sqlConStrBuilder.ApplicationName = SQLConnection.getConnectionApplicationName();
                    sqlServerDBLockCon = new SqlConnection(sqlConStrBuilder.ConnectionString);
                    sqlServerDBLockCon.Open();
                    // spid is an Int16, so the command text is always kill followed by an integer.
                    using (SqlCommand cmd = new SqlCommand("kill " + spid, sqlServerDBLockCon))
                    {
                        cmd.ExecuteNonQuery();
                        cmd.Dispose();
                    }
                    SQLConnection.Close(sqlServerDBLockCon);
                }
            }
            catch (Exception E)
            {
            }
            finally
            {
                SQLConnection.Close(sqlServerDBLockCon);
            }

        }

        /// <summary>
        /// Returns true if sp_who2 lists at least one session whose hostname matches the argument
        /// as a LIKE pattern (for example 'POS%' matches a host named POS01) and whose dbname is
        /// master. Returns false when no row matches or anything throws.
        /// </summary>
        public Boolean WorkstationID(string WorkstationID)
        {
            try
            {

                SqlConnectionStringBuilder sqlConStrBuilder = new System.Data.SqlClient.SqlConnectionStringBuilder();
                sqlConStrBuilder.DataSource = _DataSource;
                sqlConStrBuilder.UserID = _UserID;
                sqlConStrBuilder.Password = _Password;
                sqlConStrBuilder.PersistSecurityInfo = true;
                sqlConStrBuilder.InitialCatalog = "master";
                sqlConStrBuilder.WorkstationID = System.Environment.MachineName;
                sqlConStrBuilder.ApplicationName = SQLConnection.getConnectionApplicationName();
                SqlConnection dbCon = new SqlConnection(sqlConStrBuilder.ConnectionString);
                using (SqlCommand cmd = new SqlCommand())
                {
                    using (DataTable dtDatabasewho = new DataTable())
                    {
                        dbCon.Open();
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandText = "sp_who2";
                        cmd.Connection = dbCon;
                        dtDatabasewho.Load(cmd.ExecuteReader());
                        cmd.Dispose();
                        dbCon.Close();
                        // The filter runs in memory on the loaded rows, after the server
                        // connection is already closed.
                        DataRow[] rows = dtDatabasewho.Select("hostname like '" + WorkstationID + "' and dbname='master'");
                        if (rows.Length > 0)
                        { return true; }else{ return false; }
                    }
                }
            }catch{ return false; }
        }

    }
}
