/*
 * Executes SQL Server commands through one SqlConnection per instance, with the connection string
 * read in the constructor from a named entry of the given configuration file. Every Execute
 * overload reaches the server through CreateCommand, which calls GetConnection, so the first
 * command opens the connection; overloads without a transaction pass null. Close clears the field,
 * so a later call builds and opens a new connection.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace Bralerio.Shared.DataAccess
{
    /// <summary>
    /// Runs commands on the SQL Server database whose connection string is stored under a key
    /// in a configuration file. One connection per instance, opened on first use, kept open until Close().
    /// </summary>
    public class DataLib
    {
        private readonly string connectionString;
        private SqlConnection connection;

        public DataLib(string key, string configFilePath)
        {
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = configFilePath;
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
            ConnectionStringSettings settings = config.ConnectionStrings.ConnectionStrings[key];
            if (settings == null)
            {
                // A missing key fails here, at construction, rather than at the first command.
                throw new ConfigurationErrorsException("No connection string named '" + key + "' in " + configFilePath);
            }
            connectionString = settings.ConnectionString;
        }

        public IDbConnection GetConnection()
        {
            if (connection == null)
            {
                connection = new SqlConnection(connectionString);
            }
            // Also reopens an existing connection that is no longer open, so a connection closed
            // outside Close is opened again before use.
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
            return connection;
        }

        public DataSet ExecuteDataset(CommandType commandType, string commandText, params IDbDataParameter[] parameters)
        {
            return ExecuteDataset(null, commandType, commandText, parameters);
        }

        public DataSet ExecuteDataset(IDbTransaction transaction, CommandType commandType, string commandText, params IDbDataParameter[] parameters)
        {
            DataSet dataSet = new DataSet();
            // Because the connection is already open, Fill leaves it open afterwards; each result
            // set becomes its own table, named Table, Table1 and so on.
            using (SqlDataAdapter adapter = new SqlDataAdapter(CreateCommand(transaction, commandType, commandText, parameters)))
            {
                adapter.Fill(dataSet);
            }
            return dataSet;
        }

        public int ExecuteNonQuery(CommandType commandType, string commandText, params IDbDataParameter[] parameters)
        {
            return ExecuteNonQuery(null, commandType, commandText, parameters);
        }

        public int ExecuteNonQuery(IDbTransaction transaction, CommandType commandType, string commandText, params IDbDataParameter[] parameters)
        {
            using (SqlCommand command = CreateCommand(transaction, commandType, commandText, parameters))
            {
                // Returns the number of rows affected, or -1 for statements other than INSERT,
                // UPDATE and DELETE.
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar(CommandType commandType, string commandText, params IDbDataParameter[] parameters)
        {
            return ExecuteScalar(null, commandType, commandText, parameters);
        }

        public object ExecuteScalar(IDbTransaction transaction, CommandType commandType, string commandText, params IDbDataParameter[] parameters)
        {
            using (SqlCommand command = CreateCommand(transaction, commandType, commandText, parameters))
            {
                // Null when no row comes back, DBNull.Value when the first cell is NULL.
                return command.ExecuteScalar();
            }
        }

        public DataTable GetDataTable(string commandText)
        {
            // If the command returns no result set, Tables is empty and indexing it throws.
            return ExecuteDataset(CommandType.Text, commandText).Tables[0];
        }

        public void Close()
        {
            if (connection != null)
            {
                connection.Close();
                connection = null;
            }
        }

        private SqlCommand CreateCommand(IDbTransaction transaction, CommandType commandType, string commandText, IDbDataParameter[] parameters)
        {
            // A transaction that is not a SqlTransaction makes the cast throw; null passes through
            // and the command runs outside any transaction.
            SqlCommand command = new SqlCommand(commandText, (SqlConnection)GetConnection(), (SqlTransaction)transaction);
            command.CommandType = commandType;
            if (parameters != null)
            {
                foreach (IDbDataParameter parameter in parameters)
                {
                    // A parameter object can belong to only one command's collection, so passing
                    // the same instances to a second call throws.
                    if (parameter != null)
                    {
                        command.Parameters.Add(parameter);
                    }
                }
            }
            return command;
        }
    }
}
