using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace GarreDor.Common
{
    /// <summary>
    /// Runs SQL text and stored procedures on the suite's database: GlobalVariables.ConnectionString
    /// when a web application has set it, else GlobalVariables.SqlConnectionString (read from
    /// Config.ini). Procedure parameters are KeyValuePairs; a DataTable value is sent as a
    /// table-valued parameter, null as DBNull. With blnShowMessage an error is shown to the user
    /// and the empty result returned; otherwise it is thrown to the caller.
    /// </summary>
    public partial class DatabaseUtil
    {
        private static string ConnectionString
        {
            get
            {
                if (string.IsNullOrEmpty(GlobalVariables.ConnectionString) && string.IsNullOrEmpty(GlobalVariables.SqlConnectionString))
                {
                    GlobalVariables.ReadINI();
                }
                return string.IsNullOrEmpty(GlobalVariables.ConnectionString) ? GlobalVariables.SqlConnectionString : GlobalVariables.ConnectionString;
            }
        }

        private static SqlCommand CreateCommand(SqlConnection con, string commandText, CommandType commandType, List<KeyValuePair> parameters)
        {
            SqlCommand cmd = new SqlCommand(commandText, con);
            cmd.CommandType = commandType;
            AddParameters(cmd, parameters);
            return cmd;
        }

        private static void AddParameters(SqlCommand cmd, List<KeyValuePair> parameters)
        {
            if (parameters == null)
            {
                return;
            }
            foreach (KeyValuePair kv in parameters)
            {
                SqlParameter p = new SqlParameter();
                p.ParameterName = kv.Name.StartsWith("@") ? kv.Name : "@" + kv.Name;
                if (kv.Value is DataTable)
                {
                    p.SqlDbType = SqlDbType.Structured;
                }
                p.Value = kv.Value ?? DBNull.Value;
                cmd.Parameters.Add(p);
            }
        }

        private static void ShowError(Exception ex)
        {
            AppMessages.DisplayAlertMessage(ex.Message);
        }

        /// <summary>The first column of the first row, or defaultValue when there is none or it is NULL.</summary>
        public object GetValue(string query, object defaultValue = null, bool blnShowMessage = false)
        {
            return GetParamValue(query, null, defaultValue, blnShowMessage);
        }

        internal object GetParamValue(string query, List<KeyValuePair> parameters, object defaultValue, bool blnShowMessage = false)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(ConnectionString))
                using (SqlCommand cmd = CreateCommand(con, query, CommandType.Text, parameters))
                {
                    con.Open();
                    object value = cmd.ExecuteScalar();
                    return (value == null || value == DBNull.Value) ? defaultValue : value;
                }
            }
            catch (Exception ex)
            {
                if (!blnShowMessage)
                {
                    throw;
                }
                ShowError(ex);
                return defaultValue;
            }
        }

        /// <summary>The first result set of the query.</summary>
        public DataTable ExecuteQuery(string query, bool blnShowMessage = false)
        {
            return ExecuteParamQuery(query, null, blnShowMessage);
        }

        internal DataTable ExecuteParamQuery(string query, List<KeyValuePair> parameters, bool blnShowMessage = false)
        {
            DataTable dt = new DataTable();
            try
            {
                using (SqlConnection con = new SqlConnection(ConnectionString))
                using (SqlCommand cmd = CreateCommand(con, query, CommandType.Text, parameters))
                using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                {
                    da.Fill(dt);
                }
            }
            catch (Exception ex)
            {
                if (!blnShowMessage)
                {
                    throw;
                }
                ShowError(ex);
            }
            return dt;
        }

        /// <summary>Runs SQL that returns no rows; the number of rows it touched.</summary>
        public int ExecuteStatement(string query)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = CreateCommand(con, query, CommandType.Text, null))
            {
                con.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>The first result set of the stored procedure.</summary>
        public DataTable ExecuteProcedure(string procedureName, List<KeyValuePair> parameters = null)
        {
            DataSet ds = ExecuteDataSetProcedure(procedureName, parameters);
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        /// <summary>Every result set of the stored procedure.</summary>
        public DataSet ExecuteDataSetProcedure(string procedureName, List<KeyValuePair> parameters, bool blnShowMessage = false)
        {
            DataSet ds = new DataSet();
            try
            {
                using (SqlConnection con = new SqlConnection(ConnectionString))
                using (SqlCommand cmd = CreateCommand(con, procedureName, CommandType.StoredProcedure, parameters))
                using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                {
                    da.Fill(ds);
                }
            }
            catch (Exception ex)
            {
                if (!blnShowMessage)
                {
                    throw;
                }
                ShowError(ex);
            }
            return ds;
        }

        /// <summary>
        /// Every result set of the stored procedure called with its parameters and its
        /// table-valued parameters.
        /// </summary>
        public DataSet ExecuteRtnProcedure(string procedureName, List<KeyValuePair> parameters, List<KeyValuePair> tableParameters)
        {
            List<KeyValuePair> all = new List<KeyValuePair>();
            if (parameters != null)
            {
                all.AddRange(parameters);
            }
            if (tableParameters != null)
            {
                all.AddRange(tableParameters);
            }
            return ExecuteDataSetProcedure(procedureName, all);
        }

        public object ExecuteNonQueryProcedure(string procedureName, List<KeyValuePair> parameters, string outputParameterName)
        {
            return ExecuteNonQueryProcedure(procedureName, parameters, null, outputParameterName);
        }

        /// <summary>
        /// Runs the stored procedure with its parameters and table-valued parameters. With an
        /// output parameter name ("@returnresult") it returns that parameter's value, else the
        /// number of rows the procedure touched.
        /// </summary>
        public object ExecuteNonQueryProcedure(string procedureName, List<KeyValuePair> parameters, List<KeyValuePair> tableParameters = null, string outputParameterName = null)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = CreateCommand(con, procedureName, CommandType.StoredProcedure, parameters))
            {
                AddParameters(cmd, tableParameters);
                SqlParameter output = null;
                if (!string.IsNullOrEmpty(outputParameterName))
                {
                    if (cmd.Parameters.Contains(outputParameterName))
                    {
                        output = cmd.Parameters[outputParameterName];
                        output.Direction = ParameterDirection.InputOutput;
                    }
                    else
                    {
                        output = cmd.Parameters.Add(outputParameterName, SqlDbType.NVarChar);
                        output.Direction = ParameterDirection.Output;
                    }
                    output.Size = -1;
                }
                con.Open();
                int rows = cmd.ExecuteNonQuery();
                if (output == null)
                {
                    return rows;
                }
                return output.Value == DBNull.Value ? "" : output.Value;
            }
        }
    }
}
