using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// Helpers that fill DataTables from queries or stored procedures and write DataTable changes
    /// back to SQL Server.
    /// </summary>
    public static class SQLDT
    {
        /// <summary>
        /// Writes the pending changes of dt back through a command builder, using selectScript to
        /// learn the table and key columns, inside one transaction on the default server
        /// connection.
        /// </summary>
        public static void DataTableRowAffectToSQLTable(string selectScript, ref DataTable dt)
        {
            if (dt == null)
            {
                return;
            }

            // GetChanges returns null when no row was added, changed or deleted, so nothing is
            // sent in that case.
            DataTable dtChanged = dt.GetChanges();

            if (dtChanged != null)
            {
                SqlConnection connection = SQLConnection.Open(SQLConnection.getServerConnection(500, ""));
                SqlTransaction myTran = connection.BeginTransaction();
                try
                {
                    SqlDataAdapter SDA = new SqlDataAdapter();
                    SDA.SelectCommand = new SqlCommand(selectScript, connection, myTran);
                    // The builder derives the update command from the select command, so
                    // selectScript must read a single table that has a primary key.
                    SqlCommandBuilder cb = new SqlCommandBuilder(SDA);

                    // PreserveChanges keeps the pending current values and row states while the
                    // database values become the original versions.
                    SDA.FillLoadOption = LoadOption.PreserveChanges;
                    SDA.Fill(dtChanged);
                    //Set the Update Command.
                    SDA.UpdateCommand = cb.GetUpdateCommand();
                    SDA.Update(dtChanged);
                    // AcceptChanges runs before Commit; if Commit then fails, dt no longer shows
                    // the rows as pending even though the database rolled back.
                    dt.AcceptChanges();
                    myTran.Commit();
                }
                catch (SqlException se)
                {
                    // Rollback can itself throw if the connection already dropped; that error is
                    // swallowed so the original SqlException is the one rethrown.
                    try
                    {
                        myTran.Rollback();
                    }
                    catch
                    {
                        //no action
                    }
                    // Rethrowing with "throw se" resets the stack trace to this line.
                    throw se;
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    SQLConnection.Close(connection);
                }
            }
        }

        /// <summary>
        /// Adds a column only when the name is not taken; a duplicate name leaves the existing
        /// column untouched.
        /// </summary>
        public static void addDataColumn(DataTable DT, string Datatype, string ColumnName)
        {
            if (!DT.Columns.Contains(ColumnName))
            {
                DataColumn DC = new DataColumn();
                DC.ColumnName = ColumnName;
                // Type names are matched case-sensitively; an unlisted name such as "Int" leaves
                // the column as the DataColumn default, string.
                if (Datatype.Equals("int"))
                {
                    DC.DataType = typeof(int);
                }
                else if (Datatype.Equals("date"))
                {
                    DC.DataType = typeof(DateTime);
                }
                else if (Datatype.Equals("decimal"))
                {
                    DC.DataType = typeof(decimal);
                }
                else if (Datatype.Equals("string"))
                {
                    DC.DataType = typeof(string);
                }
                else if (Datatype.Equals("bit"))
                {
                    DC.DataType = typeof(bool);
                }
                else if (Datatype.Equals("boolean"))
                {
                    DC.DataType = typeof(bool);

                }
                else if (Datatype.Equals("bool"))
                {
                    DC.DataType = typeof(bool);
                }
                DT.Columns.Add(DC);
            }
        }

        /// <summary>
        /// Returns the DataTable for the sql used for query which is passed from UI level.
        /// Once created connection with sql, the DataTable is retrived from query and the result is returned to FLL.
        /// </summary>
        /// <param name="query">string variable that contains the query.</param>
        /// <param name="sqlConnection">string variable that contains the sqlconnection.</param>
        /// <param name="commandTimeout">Connection timeout</param>
        /// <returns>DataTable</returns>
        public static DataTable dataTable(string query, string sqlConnection, int commandTimeout = 500)
        {
            SqlConnection mySqlConnection = null;
            try
            {
                mySqlConnection = SQLConnection.Open(sqlConnection);
                SqlCommand mySqlCommand = new SqlCommand(query, mySqlConnection);
                mySqlCommand.CommandType = CommandType.Text;
                mySqlCommand.CommandTimeout = commandTimeout;
                DataTable tempTable = new DataTable();
                // Load consumes the whole reader, so the connection can be closed straight after.
                tempTable.Load(mySqlCommand.ExecuteReader());
                mySqlCommand.Dispose();
                SQLConnection.Close(mySqlConnection);
                return tempTable;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + Environment.NewLine + "Query ::" + query);
            }
            finally
            {
                // Close is also called on success above; the second call does nothing because
                // Close only acts on an open connection.
                SQLConnection.Close(mySqlConnection);
            }
        }

        /// <summary>
        /// Returns the DataTable for the sql used for query which is passed from UI level.
        /// Once created connection with sql, the DataTable is retrived from query and the result is returned to FLL.
        /// </summary>
        /// <param name="query">string variable that contains the query.</param>
        /// <param name="sqlcon">open sql connection.</param>
        /// <param name="sqltran">sql transaction.</param>
        /// <param name="commandTimeout">Connection timeout</param>
        /// <returns>DataTable</returns>
        public static DataTable dataTableWithBeginTran(string query, ref SqlConnection sqlcon, ref SqlTransaction sqltran, int commandTimeout = 500)
        {
            // The caller owns the connection and transaction; they are neither closed nor rolled
            // back here, even on error.
            try
            {
                SqlCommand mySqlCommand = new SqlCommand(query, sqlcon, sqltran);
                mySqlCommand.CommandType = CommandType.Text;
                mySqlCommand.CommandTimeout = commandTimeout;
                DataTable tempTable = new DataTable();
                tempTable.Load(mySqlCommand.ExecuteReader());
                mySqlCommand.Dispose();
                return tempTable;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + Environment.NewLine + "Query ::" + query);
            }
        }

        /// <summary>
        /// Returns the DataTable for the sql used for query which is passed from UI level.
        /// Once created connection with sql, the DataTable is retrived from query and the result is returned to FLL.
        /// </summary>
        /// <param name="ArgumentValue">argument name is passed as string</param>
        /// <param name="ExecuteObjectName">string variable that contains the query.</param>
        /// <param name="sqlConnection">string variable that contains the sqlconnection.</param>
        /// <param name="commandTimeout">Connection timeout</param>
        /// <returns>DataTable</returns>
        public static DataTable dataTable(List<object> ArgumentValue, string ExecuteObjectName, string sqlConnection, int commandTimeout = 500)
        {
            SqlConnection mySqlConnection = null;
            try
            {
                mySqlConnection = SQLConnection.Open(sqlConnection);
                // Looks up the object type in sys.objects to decide whether ExecuteObjectName is a
                // stored procedure or plain SQL text; quotes are doubled so the name cannot end
                // the literal.
                string type = SQLCMD.getFieldValue("select type from sys.objects where name ='" + ExecuteObjectName.Replace("'", "''") + "'", sqlConnection, commandTimeout);
                DataTable tempTable = new DataTable();
                SqlCommand mySqlCommand = new SqlCommand();
                //if type is P [Stored Procedure] then get the parameters and pass the values.
                if (type.Trim().ToLower().Equals("p"))
                {
                    string unknownOuputParameterName = "";
                    // The command returned here carries the procedure's parameters; the connection
                    // is attached further down.
                    mySqlCommand = SQLStoredProcedure.getParameterName(ExecuteObjectName, out unknownOuputParameterName);
                    int parameterCount = 0;
                    foreach (SqlParameter parm in mySqlCommand.Parameters)
                    {
                        // Values are matched to input parameters by position, so ArgumentValue
                        // must list them in parameter order and hold at least as many items as
                        // there are inputs.
                        if (parm.Direction == ParameterDirection.Input)
                        {
                            // With a null list the inputs keep no value and the procedure sees its
                            // defaults or fails for required ones.
                            if (ArgumentValue != null)
                                parm.Value = ArgumentValue[parameterCount];
                            parameterCount++;
                        }
                    }
                }
                else
                {
                    //pass the execution to sql command.
                    mySqlCommand.CommandType = CommandType.Text;
                    mySqlCommand.CommandText = ExecuteObjectName;
                }

                mySqlCommand.Connection = mySqlConnection;//connect with sql.
                mySqlCommand.CommandTimeout = commandTimeout;
                tempTable.Load(mySqlCommand.ExecuteReader());//load back data to temprow.
                mySqlCommand.Dispose();
                SQLConnection.Close(mySqlConnection);

                return tempTable;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + Environment.NewLine + "Query ::" + ExecuteObjectName);
            }
            finally
            {
                SQLConnection.Close(mySqlConnection);
            }
        }

        /// <summary>
        /// Returns the DataTable for the sql used for query which is passed from UI level.
        /// Once created connection with sql, the DataTable is retrived from query and the result is returned to FLL.
        /// </summary>
        /// <param name="storedProcdureName">string variable that contains the stored procedure name.</param>
        /// <param name="argument">stored procedure parameters.</param>
        /// <param name="sqlConnection">string variable that contains the sqlconnection.</param>
        /// <param name="commandTimeout">Connection timeout</param>
        /// <returns>DataTable</returns>
        public static DataTable dataTable(string storedProcdureName, List<SQLAddParameter> argument, string sqlConnection, int commandTimeout = 500)
        {
            SqlConnection mySqlConnection = null;
            try
            {
                mySqlConnection = SQLConnection.Open(sqlConnection);
                DataTable tempTable = new DataTable();
                SqlCommand mySqlCommand = new SqlCommand();
                mySqlCommand.Connection = mySqlConnection;
                mySqlCommand.CommandType = CommandType.StoredProcedure;
                mySqlCommand.CommandText = storedProcdureName;
                mySqlCommand.CommandTimeout = commandTimeout;
                // Each value is sent as a string and SQL Server converts it to the declared
                // parameter type; a null argument list throws here.
                for (int i = 0; i < argument.Count; i++)
                {
                    SqlParameter parm = new SqlParameter();
                    parm.ParameterName = argument[i].parameterName;
                    parm.Value = argument[i].parameterValue;
                    mySqlCommand.Parameters.Add(parm);
                }
                tempTable.Load(mySqlCommand.ExecuteReader());
                mySqlCommand.Dispose();
                SQLConnection.Close(mySqlConnection);
                return tempTable;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + Environment.NewLine + "Stored Procedure ::" + storedProcdureName);
            }
            finally
            {
                SQLConnection.Close(mySqlConnection);
            }
        }
    }
}
