/*
 * Switches a SQL Server database between single-user and multi-user access. It restarts the
 * instance's Windows service, then hands the change to SYSBatFileExecute.SQLUserAccess, whose last
 * argument is true for single user and false for multi user. The setMultiUser overload without a
 * database name asks SQLDatabaseStatus.checkSingleUser which databases need the change. It
 * restarts the service only when at least one does.
 */
using System;
using GarreDor.Utilities;
using System.Data.SqlClient;
using System.Data;

namespace Calleria.Tools.Common
{
    public static class SQLUserAccess
    {
        #region [Set Status In Single User Mode]
        /// <summary>
        /// The service name is MSSQL$ plus the instance, e.g. SQL1 gives MSSQL$SQL1. It is stopped
        /// and then started before the access change, and the database name is passed upper-cased.
        /// Returns true whenever no step threw; otherwise the exception is rethrown.
        /// </summary>
        public static bool setSingleUser(string sqlServerName, string sqlInstance, string sqlUser, string sqlPassword, string SetSingleUserDatabaseName)
        {
            try
            {
                SYSBatFileExecute.WindowsService("MSSQL$" + sqlInstance, systemAPI.serviceAction.stop);
                SYSBatFileExecute.WindowsService("MSSQL$" + sqlInstance, systemAPI.serviceAction.start);
                SYSBatFileExecute.SQLUserAccess(
                    sqlInstance,
                    sqlUser,
                    sqlPassword,
                    SetSingleUserDatabaseName.ToUpper(),
                    true);
            }
            catch (Exception _ex)
            {
                throw _ex;
            }
            return true;
        }
        #endregion [Set Status In Single User Mode]
        #region [Set Status In Multi User Mode]

        /// <summary>
        /// Same stop, start and access call as setSingleUser, with false as the final argument.
        /// </summary>
        public static bool setMultiUser(string sqlServerName, string sqlInstance, string sqlUser, string sqlPassword, string SetMultiUserUserDatabaseName)
        {
            try
            {
                SYSBatFileExecute.WindowsService("MSSQL$" + sqlInstance, systemAPI.serviceAction.stop);
                SYSBatFileExecute.WindowsService("MSSQL$" + sqlInstance, systemAPI.serviceAction.start);
                SYSBatFileExecute.SQLUserAccess(
                    sqlInstance,
                    sqlUser,
                    sqlPassword,
                    SetMultiUserUserDatabaseName.ToUpper(),
                    false);
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }

        /// <summary>
        /// One restart covers every returned database. Each name is upper-cased and passed with
        /// false. An empty result skips the restart and still returns true.
        /// </summary>
        public static bool setMultiUser(
            string sqlServerName,
            string sqlInstance,
            string sqlUser,
            string sqlPassword)
        {
            try
            {
                DataTable _dt = SQLDatabaseStatus.checkSingleUser(
                    sqlServerName,
                    sqlInstance,
                    sqlUser,
                    sqlPassword);

                if (_dt.Rows.Count > 0)
                {
                    SYSBatFileExecute.WindowsService("MSSQL$" + sqlInstance, systemAPI.serviceAction.stop);
                    SYSBatFileExecute.WindowsService("MSSQL$" + sqlInstance, systemAPI.serviceAction.start);
                    foreach (DataRow _dr in _dt.Rows)
                    {
                        SYSBatFileExecute.SQLUserAccess(
                            sqlInstance,
                            sqlUser,
                            sqlPassword,
                            _dr["Database Name"].ToString().ToUpper(),
                            false);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }
        #endregion [Set Status In Multi User Mode]
    }
}
