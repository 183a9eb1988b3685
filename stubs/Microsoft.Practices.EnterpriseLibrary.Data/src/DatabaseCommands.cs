// Stand-in for Enterprise Library's Data block: the commands of a database and their execution,
// alone on a connection of its own or within a caller's transaction. The work is handed on to the
// ADO.NET provider of the database (System.Data.SqlClient for the suite).
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public partial class Database
    {
        /// <summary>A command that calls the named stored procedure.</summary>
        public DbCommand GetStoredProcCommand(string storedProcedureName) => NewCommand(CommandType.StoredProcedure, storedProcedureName);

        /// <summary>A command that runs the given SQL text.</summary>
        public DbCommand GetSqlStringCommand(string query) => NewCommand(CommandType.Text, query);

        public int ExecuteNonQuery(DbCommand command) => OnOwnConnection(command, c => c.ExecuteNonQuery());

        public int ExecuteNonQuery(DbCommand command, DbTransaction transaction) => InTransaction(command, transaction).ExecuteNonQuery();

        public object ExecuteScalar(DbCommand command) => OnOwnConnection(command, c => c.ExecuteScalar());

        public object ExecuteScalar(DbCommand command, DbTransaction transaction) => InTransaction(command, transaction).ExecuteScalar();

        public DataSet ExecuteDataSet(DbCommand command) => OnOwnConnection(command, Fill);

        public DataSet ExecuteDataSet(DbCommand command, DbTransaction transaction) => Fill(InTransaction(command, transaction));

        /// <summary>
        /// Runs the command on a new connection, which the returned reader closes when it is closed.
        /// </summary>
        public IDataReader ExecuteReader(DbCommand command)
        {
            var connection = OpenConnection(command);
            try
            {
                return new RefCountingDataReader(connection, command.ExecuteReader());
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        /// <summary>Runs the command on the transaction's connection, which stays open after the reader.</summary>
        public IDataReader ExecuteReader(DbCommand command, DbTransaction transaction) => InTransaction(command, transaction).ExecuteReader();

        /// <summary>Sets the value of the command's named parameter; null is sent as a database null.</summary>
        public void SetParameterValue(DbCommand command, string parameterName, object value)
        {
            command.Parameters[parameterName].Value = value ?? DBNull.Value;
        }

        /// <summary>Adds an input parameter of the given type and value; null is sent as a database null.</summary>
        public DbParameter AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = dbType;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
            return parameter;
        }

        /// <summary>The value of the command's named parameter, as the provider left it after the call.</summary>
        public object GetParameterValue(DbCommand command, string name) => command.Parameters[name].Value;

        private DbCommand NewCommand(CommandType commandType, string commandText)
        {
            var command = _dbProviderFactory.CreateCommand();
            command.CommandType = commandType;
            command.CommandText = commandText;
            return command;
        }

        private DbConnection OpenConnection(DbCommand command)
        {
            var connection = CreateConnection();
            try
            {
                connection.Open();
            }
            catch
            {
                connection.Dispose();
                throw;
            }
            command.Connection = connection;
            return command.Connection;
        }

        private T OnOwnConnection<T>(DbCommand command, Func<DbCommand, T> execute)
        {
            using (OpenConnection(command))
            {
                return execute(command);
            }
        }

        private static DbCommand InTransaction(DbCommand command, DbTransaction transaction)
        {
            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }
            command.Connection = transaction.Connection;
            command.Transaction = transaction;
            return command;
        }

        private DataSet Fill(DbCommand command)
        {
            var dataSet = new DataSet();
            using (var adapter = _dbProviderFactory.CreateDataAdapter())
            {
                adapter.SelectCommand = command;
                adapter.Fill(dataSet);
            }
            return dataSet;
        }
    }
}
