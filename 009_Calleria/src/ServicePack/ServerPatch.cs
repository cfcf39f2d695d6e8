/*
 * Builds SQL Server connection strings from settings that are reread on every call, pointed either
 * at master or at an application database. The same strings are used to hold and detect a "lock".
 * lockDatabase opens a master session labelled with a workstation ID and keeps it open in a static
 * field until unlockDatabase closes it. ServicePackRunningInServer lists the server's sessions
 * with sp_who2 and looks for a master session from a given host name. The lock exists only as an
 * open session, so lockDatabase must run before unlockDatabase has anything to release.
 */
using System.Windows.Forms;
using System;
using System.Data;
using System.Data.SqlClient;
using GarreDor.Common;
using GarreDor.Utilities;
using Calleria.Tools.Common;
using System.ServiceProcess;
using Newtonsoft.Json;
using Calleria.Activation;
using Calleria.Combinatorics;
namespace Calleria.ServicePack{
	public static class ServerPatch{

		#region "Sql Server Lock/Unlock"
			/// <summary>
			/// Shared between lockDatabase and unlockDatabase, and null until lockDatabase first
			/// runs.
			/// </summary>
			private static SqlConnection sqlServerSPCon = null;
			///<summary>
			/// Get Database Connection.
			///</summary>
			///<return>
			///Return String.
			///</return>
			public static string getDatabaseConnection(bool useMasterDB, string WorkstationID){
				// Reloads the global settings, so the server, credentials and database name below
				// reflect their current values.
				GlobalVariables.ReadINI();
                SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
                sqlCon.DataSource = SQLDB.SetSQLServerDataSource(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort);
				sqlCon.UserID = GlobalVariables.SqlUserId;
				sqlCon.Password = GlobalVariables.SqlPassword;
				sqlCon.PersistSecurityInfo = true;
				if(useMasterDB){
					sqlCon.InitialCatalog = "master";
				}
				else{
					sqlCon.InitialCatalog = GlobalVariables.SqlDatabaseName;
				}
				// The workstation ID becomes the host name the server reports for this session,
				// which is the value ServicePackRunningInServer matches on.
				sqlCon.WorkstationID = WorkstationID;
				// A timeout of 0 makes opening the connection wait with no time limit.
				sqlCon.ConnectTimeout = 0;
				sqlCon.PersistSecurityInfo = true;
                sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();
				return sqlCon.ConnectionString;
			}
			///<summary>
			/// Get Database Connection.
			///</summary>
			///<return>
			///Return String.
			///</return>
			public static string getDatabaseConnection(bool useMasterDB, string SqlDatabaseName, string WorkstationID){
				GlobalVariables.ReadINI();
                SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
                sqlCon.DataSource = SQLDB.SetSQLServerDataSource(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort);
				sqlCon.UserID = GlobalVariables.SqlUserId;
				sqlCon.Password = GlobalVariables.SqlPassword;
				sqlCon.PersistSecurityInfo = true;
				if(useMasterDB){
					sqlCon.InitialCatalog = "master";
				}
				else{
					// A blank or all-space name falls back to the configured database, so "" or "
					// " uses the setting and " Sales " becomes "Sales". A null name throws on
					// Trim.
					sqlCon.InitialCatalog = SqlDatabaseName.Trim().Equals("")? GlobalVariables.SqlDatabaseName : SqlDatabaseName.Trim();
				}
				sqlCon.WorkstationID = WorkstationID;
				sqlCon.ConnectTimeout = 0;
				sqlCon.PersistSecurityInfo = true;
                sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();
				return sqlCon.ConnectionString;
			}

			/// <summary>
			/// Database Lock
			/// </summary>
			public static void lockDatabase(string WorkstationID){
				// The connection is left open on purpose, because its master session, tagged with
				// WorkstationID, is what marks the lock until unlockDatabase runs.
				sqlServerSPCon = new SqlConnection(ServerPatch.getDatabaseConnection(true, WorkstationID));
				sqlServerSPCon.Open();
			}
			/// <summary>
			/// Database UnLock
			/// </summary>
			public static void unlockDatabase(){
				// All errors are ignored, including the NullReferenceException raised when
				// lockDatabase never ran.
				try{
					sqlServerSPCon.Close();
					sqlServerSPCon.Dispose();
				}
				catch{}
			}

			/// <summary>
			/// Service Pack Running In Server Checking
			/// </summary>
			public static bool ServicePackRunningInServer(string workstationid){
				// This call uses the two-argument overload, so "VSTSP" is the workstation ID and
				// the session opens on master.
				SqlConnection Con = new SqlConnection(ServerPatch.getDatabaseConnection(true, "VSTSP"));
				SqlCommand cmd = new SqlCommand();
				DataTable dt = new DataTable();
				Con.Open();
				cmd.CommandTimeout = 0;
				cmd.CommandType = CommandType.StoredProcedure;
				// sp_who2 returns one row per server session, with hostname and dbname columns
				// used by the filter below.
				cmd.CommandText = "sp_who2";
				cmd.Connection = Con;
				dt.Load(cmd.ExecuteReader());
				cmd.Dispose();
				Con.Close();
				// Single quotes are doubled so the name stays a valid literal in the DataTable
				// filter, for example O'Brien becomes 'O''Brien'. A null name becomes an empty
				// string.
				DataRow[] serachRow = dt.Select("hostname = '" + (workstationid ?? "").Replace("'", "''") + "' and dbname='master'");
				// Returns true when any master session comes from that host, such as one held open
				// by lockDatabase.
				if(serachRow.Length > 0){
					return true;
				}
				return false;
			}
		#endregion
	}
}
