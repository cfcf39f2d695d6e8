/*
 * Shrinks several databases named in one string of quoted names. parseNameList splits the string,
 * a parameterized IN query against sys.databases keeps only names that exist, and DBCC
 * SHRINKDATABASE then runs for each on its own fresh connection. A failure on one database is
 * ignored so the rest continue; the finally clears the builder and closes any open connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Calleria.Tools.Common
{
    public static class SQLSHRINKDATABASE
    {
        public static void shrink(string sqlServerName, string sqlInstance, string sqlUser, string sqlPassword, string shrinkDatabaseNameCollection, string WorkstationID = "VSTDBMaintain-")
        {
            SqlConnection sqlCon = null;
            SqlConnectionStringBuilder connectionBuilder = new SqlConnectionStringBuilder();
            try
            {
                if (sqlInstance.Trim().Length > 0)
                {
                    connectionBuilder.DataSource = sqlServerName + "\\" + sqlInstance;
                }
                else
                {
                    connectionBuilder.DataSource = sqlServerName;
                }
                connectionBuilder.UserID = sqlUser;
                connectionBuilder.Password = sqlPassword;
                connectionBuilder.PersistSecurityInfo = true;
                connectionBuilder.InitialCatalog = "master";
                connectionBuilder.ConnectTimeout = 100000;
                connectionBuilder.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                connectionBuilder.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlCon = SQLConnection.Open(connectionBuilder.ConnectionString);
                // Parsing happens after the connection opens, so a malformed list throws with the
                // connection open, and finally closes it.
                List<string> names = parseNameList(shrinkDatabaseNameCollection);
                StringBuilder parameterList = new StringBuilder();
                // Builds one placeholder per name, e.g. three names give "@name0, @name1, @name2".
                for (int i = 0; i < names.Count; i++)
                {
                    if (i > 0)
                    {
                        parameterList.Append(", ");
                    }
                    parameterList.Append("@name" + i);
                }
                string query = @"select name as [Name] from sys.databases where name in (" + parameterList.ToString() + ")";
                SqlCommand sqlCmd = new SqlCommand(query, sqlCon);
                sqlCmd.CommandTimeout = 100000;
                sqlCmd.CommandType = CommandType.Text;
                for (int i = 0; i < names.Count; i++)
                {
                    sqlCmd.Parameters.AddWithValue("@name" + i, names[i]);
                }


                DataTable dt = new DataTable();
                // With no names the IN list would be empty and invalid SQL, so the query runs only
                // when there is at least one name; otherwise dt stays empty and nothing is shrunk.
                if (names.Count > 0)
                {
                    dt.Load(sqlCmd.ExecuteReader());
                }
                sqlCmd.Dispose();
                // The lookup connection closes before the loop because each shrink opens its own
                // connection.
                SQLConnection.Close(sqlCon);

                // Names come from sys.databases, so unknown names are dropped and duplicates in
                // the input are shrunk only once.
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        sqlCon = SQLConnection.Open(connectionBuilder.ConnectionString);

                        // The name is embedded as an N-prefixed Unicode literal with single quotes
                        // doubled.
                        query = @"DBCC SHRINKDATABASE(N'" + dr["Name"].ToString().Replace("'", "''") + "')";
                        sqlCmd = new SqlCommand(query, sqlCon);
                        sqlCmd.CommandTimeout = 100000;
                        sqlCmd.CommandType = CommandType.Text;
                        sqlCmd.ExecuteNonQuery();

                        sqlCmd.Dispose();
                        SQLConnection.Close(sqlCon);
                    }
                    catch
                    {
                        // Closing here lets the loop move on to the next database with no
                        // connection left open.
                        SQLConnection.Close(sqlCon);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                connectionBuilder.Clear();
                SQLConnection.Close(sqlCon);
            }
        }

        /// <summary>
        /// Accepts single-quoted names separated by commas and/or whitespace, each optionally
        /// prefixed with N or n, where '' inside a name stands for one quote. For example,
        /// "N'Sales', 'O''Brien'" gives Sales and O'Brien. Null or empty input gives an empty list.
        /// A bare token or an unterminated quote throws ArgumentException.
        /// </summary>
        private static List<string> parseNameList(string collection)
        {
            List<string> names = new List<string>();
            string text = collection ?? "";
            int i = 0;
            while (i < text.Length)
            {
                // Commas and whitespace are interchangeable separators, so "'a' 'b'" parses the
                // same as "'a','b'".
                while (i < text.Length && (char.IsWhiteSpace(text[i]) || text[i] == ','))
                {
                    i++;
                }
                if (i >= text.Length)
                {
                    break;
                }
                // N is consumed only when a quote follows it, so a token like Nx falls through to
                // the quote check and throws.
                if ((text[i] == 'N' || text[i] == 'n') && i + 1 < text.Length && text[i + 1] == '\'')
                {
                    i++;
                }
                if (text[i] != '\'')
                {
                    throw new ArgumentException("Invalid database name list.", "shrinkDatabaseNameCollection");
                }
                i++;
                StringBuilder name = new StringBuilder();
                while (true)
                {
                    if (i >= text.Length)
                    {
                        throw new ArgumentException("Invalid database name list.", "shrinkDatabaseNameCollection");
                    }
                    if (text[i] == '\'')
                    {
                        // A doubled quote adds one quote to the name and scanning continues; a
                        // single quote ends the name.
                        if (i + 1 < text.Length && text[i + 1] == '\'')
                        {
                            name.Append('\'');
                            i += 2;
                            continue;
                        }
                        i++;
                        break;
                    }
                    name.Append(text[i]);
                    i++;
                }
                names.Add(name.ToString());
            }
            return names;
        }
    }
}
