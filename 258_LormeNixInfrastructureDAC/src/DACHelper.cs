using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Configuration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities.Exceptions;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.DAC
{
   /// <summary>
   /// Defines helper methods for DAC classes.
   /// </summary>
   public static class DACHelper
   {
      /// <summary>
      /// Create a <see cref="DbCommand"/> instance with proper timeout.
      /// </summary>
      /// <param name="db">The target database.</param>
      /// <param name="sql">The SQL statement.</param>
      /// <param name="isStoredProc">If true, creates a stored procedure <see cref="DbCommand"/>; otherwise a command from an SQL statement.</param>
      /// <returns>The new <see cref="DbCommand"/> instance that has its timeout set.</returns>
      public static DbCommand CreateCommand(Database db, string sql, bool isStoredProc = true)
      {
         // Null and blank checks run before the database is touched, so a bad argument surfaces as
         // an argument exception rather than a library error.
         if (db == null)
         {
            throw new ArgumentNullException("db");
         }
         if (string.IsNullOrWhiteSpace(sql))
         {
            throw new ArgumentException("Cannot be null/empty/whitespace", "sql");
         }
         // Stored procedure commands take only the procedure name, while SQL string commands take
         // the full statement text; the flag must match what sql holds.
         DbCommand dbCommand = isStoredProc ? db.GetStoredProcCommand(sql) : db.GetSqlStringCommand(sql);
         // The timeout comes from configuration on every call, so a changed setting applies to
         // commands created afterwards.
         dbCommand.CommandTimeout = ConfigLibrary.GetCommandTimeout();
         return dbCommand;
      }

      /// <summary>
      /// Create a <see cref="DbCommand"/> with the timeout of the given timeout definition. The
      /// settings hold one definition, the default (1), the configured command timeout.
      /// </summary>
      public static DbCommand CreateCommand(Database db, string sql, bool isStoredProc, byte timeoutDefinitionId)
      {
         return CreateCommand(db, sql, isStoredProc);
      }

      /// <summary>
      /// Executes the scalar method with a filler for parameters.
      /// </summary>
      /// <param name="context">The desired data context.</param>
      /// <param name="sqlStatement">The SQL Statement to execute.</param>
      /// <param name="parameterFiller">The parameter filler.</param>
      /// <param name="isStoredProc">If true, the call is a stored procedure; otherwise, the call is an SQL statement.</param>
      /// <returns>The result of the scalar query.</returns>
      public static object ExecuteScalar(IDataContext context, string sqlStatement, Action<Database, DbCommand> parameterFiller, bool isStoredProc = false)
      {
         // Only this overload demands a filler; the overload without one passes null, which the
         // shared implementation skips.
         if (parameterFiller == null)
         {
            throw new ArgumentNullException("parameterFiller");
         }

         return ExecuteScalarImplementation(context, sqlStatement, parameterFiller, isStoredProc);
      }

      /// <summary>
      /// Executes the scalar.
      /// </summary>
      /// <param name="context">The desired data context.</param>
      /// <param name="sqlStatement">The SQL Statement to execute.</param>
      /// <param name="parameterFiller">The parameter filler.</param>
      /// <param name="isStoredProc">If true, the call is a stored procedure; otherwise, the call is an SQL statement.</param>
      /// <returns>The result of the scalar query.</returns>
      /// <exception cref="System.ArgumentException">sqlStatement must have a valid body to it.</exception>
      /// <exception cref="System.ArgumentNullException">If a parameter isn't given.</exception>
      private static object ExecuteScalarImplementation(IDataContext context, string sqlStatement, Action<Database, DbCommand> parameterFiller, bool isStoredProc)
      {
         // Unlike CreateCommand, this check lets a whitespace-only statement through, so such a
         // statement fails later inside CreateCommand with its own message.
         if (string.IsNullOrEmpty(sqlStatement))
         {
            throw new ArgumentException("SQL Statement has to have a body", "sqlStatement");
         }
         if (context == null)
         {
            throw new ArgumentNullException("context");
         }

         try
         {
            // The database instance is cached and shared by the factory wrapper, so only the
            // command is disposed here, never the database.
            Database db = DatabaseFactoryWrapper.CreateDatabase(context);
            using (DbCommand command = CreateCommand(db, sqlStatement, isStoredProc))
            {
               if (parameterFiller != null)
               {
                  // The filler runs after the command exists and before execution, so it can add
                  // parameters that refer to the command's own provider.
                  parameterFiller(db, command);
               }

               // This routes through the context-aware overload so that a transaction-scoped
               // context runs the command inside its transaction.
               return ExecuteScalar(context, db, command);
            }
         }
         catch (Exception ex)
         {
            // Every failure goes to the central exception handler and is then rethrown with its
            // stack intact; callers still see the original exception.
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Executes the scalar (without and argument filler).
      /// </summary>
      /// <param name="context">The desired data context.</param>
      /// <param name="sqlStatement">The SQL Statement to execute.</param>
      /// <param name="isStoredProc">If true, the call is a stored procedure; otherwise, the call is an SQL statement.</param>
      /// <returns>The result of the scalar query.</returns>
      public static object ExecuteScalar(IDataContext context, string sqlStatement, bool isStoredProc = false)
      {
         // A null filler is allowed on this path only, since the implementation skips a null
         // filler.
         return ExecuteScalarImplementation(context, sqlStatement, null, isStoredProc);
      }

      /// <summary>
      /// Executes a Non-Query call on a stored procedure.
      /// </summary>
      /// <param name="context">The data context.</param>
      /// <param name="sqlStatement">Name of the stored procedure or the sql command.</param>
      /// <param name="parameterFiller">Fills the parameters for the sproc.</param>
      /// <param name="isStoredProc">If true, the call is a stored procedure; otherwise, the call is an SQL statement.</param>
      /// <returns>The number of rows manipulated by the execution (deleted, updated, etc).</returns>
      public static int ExecuteNonQuery(IDataContext context, string sqlStatement, Action<Database, DbCommand> parameterFiller, bool isStoredProc = false)
      {
         int rowsAffected;
         // The non-query path ignores the reader result; rowsAffected is the only output here.
         ExecuteStatement(context, sqlStatement, isStoredProc, parameterFiller, false, out rowsAffected);
         return rowsAffected;
      }

      /// <summary>
      /// Executes a stored procedure for non-query purposes.
      /// </summary>
      /// <param name="context">The data context.</param>
      /// <param name="storedProcedureName">Name of the stored procedure</param>
      /// <param name="parameterFiller">The parameter filler delegate for the sproc.</param>
      public static void ExecuteStoredProcedure(IDataContext context, string storedProcedureName, Action<Database, DbCommand> parameterFiller)
      {
         int rowsAffected;
         // The row count is discarded, so callers of this method cannot tell whether any row
         // changed.
         ExecuteStatement(context, storedProcedureName, true, parameterFiller, false, out rowsAffected);
      }

      /// <summary>
      /// Executes a Stored procedure that has an output parameter.
      /// </summary>
      /// <param name="context">The data context.</param>
      /// <param name="storedProcedureName">Name of the stored procedure.</param>
      /// <param name="parameterFiller">The parameter filler delegate for the sproc.</param>
      /// <returns>Returns an <see cref="IDataReader"/> instance.</returns>
      public static IDataReader ExecuteStoredProcedureWithOutput(IDataContext context, string storedProcedureName, Action<Database, DbCommand> parameterFiller)
      {
         int rowsAffected;
         // The reader is returned open, and the caller must close it to release the connection.
         return ExecuteStatement(context, storedProcedureName, true, parameterFiller, true, out rowsAffected);
      }

      /// <summary>
      /// Executes a Non-Query call on a command.
      /// </summary>
      /// <param name="context">The data context.</param>
      /// <param name="sql">SQL command.</param>
      /// <param name="isStoredProc">If true, the call is a stored procedure; otherwise, the call is an SQL statement.</param>
      /// <param name="parameterFiller">The parameter filler delegate for the sproc.</param>
      /// <param name="returnResults">If executing, return results.</param>
      /// <param name="rowsAffected">Where the number of rows manipulated updates.</param>
      /// <returns>Returns a data reader if <paramref name="returnResults"/> is true; null otherwise.</returns>
      /// <exception cref="ArgumentException">SQL string argument is empty or null.</exception>
      /// <exception cref="ArgumentNullException">A parameter wasn't given.</exception>
      private static IDataReader ExecuteStatement(IDataContext context, string sql, bool isStoredProc, Action<Database, DbCommand> parameterFiller, bool returnResults, out int rowsAffected)
      {
         // The out value must be set on every path, including exceptions and the reader path,
         // where it stays 0.
         rowsAffected = 0;
         IDataReader reader = null;

         if (string.IsNullOrEmpty(sql))
         {
            throw new ArgumentException("sql must have content", "sql");
         }
         // Unlike the scalar and reader paths, this path requires a filler, even for statements
         // without parameters.
         if (parameterFiller == null)
         {
            throw new ArgumentNullException("parameterFiller");
         }
         if (context == null)
         {
            throw new ArgumentNullException("context");
         }
         try
         {
            Database db = DatabaseFactoryWrapper.CreateDatabase(context);
            using (DbCommand command = CreateCommand(db, sql, isStoredProc))
            {
               parameterFiller(db, command);
               if (returnResults)
               {
                  // The reader outlives the disposed command and is handed back to the caller, who
                  // owns it from here on.
                  reader = ExecuteReader(context, db, command);
               }
               else
               {
                  // The count is whatever the provider reports; with NOCOUNT on, or for a
                  // procedure without data changes, it can be -1 or 0.
                  rowsAffected = ExecuteNonQuery(context, db, command);
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return reader;
      }

      /// <summary>
      /// Executes a Non-Query call on a command.
      /// </summary>
      /// <param name="dataContext">The data context.</param>
      /// <param name="database">The database </param>
      /// <param name="dbCommand">The database command.</param>
      /// <returns>The number of rows affected.</returns>
      /// <exception cref="ArgumentNullException">A parameter wasn't given.</exception>
      public static int ExecuteNonQuery(IDataContext dataContext, Database database, DbCommand dbCommand)
      {
         // When the context carries a transaction, the command must run on that transaction's
         // connection, or its work would fall outside the transaction.
         DbTransaction tx = GetTransactionScopedDataContext(dataContext, database, dbCommand);
         if (tx != null)
         {
            return database.ExecuteNonQuery(dbCommand, tx);
         }

         return database.ExecuteNonQuery(dbCommand);
      }

      /// <summary>
      /// Determines whether a connection string is represents a PMUtility database (specified via the catalog part).
      /// </summary>
      /// <param name="connectionString">A connection string.</param>
      /// <returns>True if the connection string is a PM Utility database; otherwise false.</returns>
      public static bool IsPMUtilityDatabase(string connectionString)
      {
         if (string.IsNullOrEmpty(connectionString))
         {
            return false;
         }
         // The builder throws on a malformed connection string; only a null or empty string yields
         // false without parsing.
         var sbldr = new SqlConnectionStringBuilder(connectionString);
         // The match is on the catalog prefix alone and ignores case, so "pmutil.x" also counts.
         return sbldr.InitialCatalog.StartsWith("PMUtil.", StringComparison.InvariantCultureIgnoreCase);
      }

      /// <summary>
      /// Validates the parameters, and throws ArgumentExceptions if these fail.
      /// </summary>
      /// <param name="database">The database.</param>
      /// <param name="dbCommand">The database command.</param>
      /// <exception cref="System.ArgumentNullException">
      /// Database is null
      /// or
      /// dbCommand is null
      /// </exception>
      private static void VerifyParameters(Database database, DbCommand dbCommand)
      {
         if (database == null)
            throw new ArgumentNullException("database");
         if (dbCommand == null)
            throw new ArgumentNullException("dbCommand");
      }

      /// <summary>
      /// Gets the transaction.
      /// </summary>
      /// <param name="dataContext">The data context.</param>
      /// <param name="database">The database.</param>
      /// <param name="dbCommand">The database command.</param>
      /// <returns>The transaction of a transaction scoped data context; otherwise, null.</returns>
      /// <exception cref="System.ArgumentNullException">
      /// Database is null
      /// or
      /// dbCommand is null
      /// </exception>
      private static DbTransaction GetTransactionScopedDataContext(IDataContext dataContext, Database database, DbCommand dbCommand)
      {
         // Null checks happen here, so every public Execute overload that passes through this
         // method rejects a null database or command.
         VerifyParameters(database, dbCommand);
         // Any context that does not implement the transaction-scoped interface, including a null
         // context, runs without a transaction.
         if (dataContext is ITransactionScopedDataContext)
         {
            var tsContext = dataContext as ITransactionScopedDataContext;
            return tsContext.Transaction;
         }
         return null;
      }

      /// <summary>
      /// Executes a SQL statement that returns a scalar value (i.e. MIN(ID) FROM Users)
      /// on the supplied database instance.
      /// </summary>
      /// <param name="dataContext">The data context (used to find an ongoing transaction).</param>
      /// <param name="database">The database on which to execute the command.</param>
      /// <param name="dbCommand">The fully initialized DbCommand to execute.</param>
      /// <returns>The scalar statement value.</returns>
      public static object ExecuteScalar(IDataContext dataContext, Database database, DbCommand dbCommand)
      {
         // The same transaction rule as ExecuteNonQuery applies: an ongoing transaction takes
         // precedence over a fresh connection.
         DbTransaction tx = GetTransactionScopedDataContext(dataContext, database, dbCommand);
         if (tx != null)
         {
            return database.ExecuteScalar(dbCommand, tx);
         }
         return database.ExecuteScalar(dbCommand);
      }

      /// <summary>
      /// Executes the specified database command and returns the DataSet.
      /// </summary>
      /// <param name="dataContext">The data context.</param>
      /// <param name="database">The database.</param>
      /// <param name="dbCommand">The database command.</param>
      /// <returns>The resulting DataSet.</returns>
      public static DataSet ExecuteDataSet(IDataContext dataContext, Database database, DbCommand dbCommand)
      {
         // With a transaction, the data set is filled on the transaction's connection, so it sees
         // that transaction's uncommitted rows.
         DbTransaction tx = GetTransactionScopedDataContext(dataContext, database, dbCommand);
         if (tx != null)
         {
            return database.ExecuteDataSet(dbCommand, tx);
         }
         return database.ExecuteDataSet(dbCommand);
      }

      /// <summary>
      /// Executes the specified database command and returns the DataReader.
      /// </summary>
      /// <param name="dataContext">The data context.</param>
      /// <param name="database">The database.</param>
      /// <param name="dbCommand">The database command.</param>
      /// <returns>IDataReader interface that provides access to DataReader.</returns>
      public static IDataReader ExecuteReader(IDataContext dataContext, Database database, DbCommand dbCommand)
      {
         // Without a transaction, the library's reader owns its connection and releases it when
         // the reader closes.
         DbTransaction tx = GetTransactionScopedDataContext(dataContext, database, dbCommand);
         if (tx != null)
         {
            return database.ExecuteReader(dbCommand, tx);
         }
         return database.ExecuteReader(dbCommand);
      }


      /// <summary>
      /// Executes the stored procedure that has a reader as a result.
      /// </summary>
      /// <param name="context">The connection to get the right database.</param>
      /// <param name="sqlStatement">SQL Statement.</param>
      /// <param name="parameterFiller">The parameter filler method.</param>
      /// <param name="dataReaderMethod">The data reader method.</param>
      /// <param name="isStoredProc">If true, the call is a stored procedure; otherwise, the call is an SQL statement.</param>
      /// <exception cref="ArgumentException">SQL String required.</exception>
      /// <exception cref="ArgumentNullException"><para>DataConfiguration cannot be null</para><para>Reader delegate cannot be null</para></exception>
      public static void ExecuteReader(IDataContext context, string sqlStatement, Action<Database, DbCommand> parameterFiller, Action<TypedDataReader> dataReaderMethod, bool isStoredProc = false)
      {
         // The filler is optional on this path, but the reader callback is required, since its
         // result is consumed only through the callback.
         if (string.IsNullOrEmpty(sqlStatement))
         {
            throw new ArgumentException("SQL Statement has to have a body", "sqlStatement");
         }
         if (dataReaderMethod == null)
         {
            throw new ArgumentNullException("dataReaderMethod");
         }
         if (context == null)
         {
            throw new ArgumentNullException("context");
         }
         try
         {
            Database db = DatabaseFactoryWrapper.CreateDatabase(context);
            using (DbCommand command = CreateCommand(db, sqlStatement, isStoredProc))
            {
               if (parameterFiller != null)
               {
                  parameterFiller(db, command);
               }

               // Disposing the typed reader at the end of the callback closes the underlying
               // reader, so the callback must not keep the reader or return it.
               using (TypedDataReader reader = new TypedDataReader(ExecuteReader(context, db, command)))
               {
                  dataReaderMethod(reader);
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Builds the comma delimited guid string.
      /// </summary>
      /// <param name="guids">The guids.</param>
      public static string BuildCommaDelimitedGuidString(IEnumerable<Guid> guids)
      {
         if (guids == null)
         {
            throw new ArgumentNullException("guids");
         }
         // Empty input gives an empty string; each Guid uses the default hyphenated format.
         return string.Join(",", guids.Select(g => g.ToString()).ToArray());
      }

      /// <summary>
      /// Creates the data table for a list of ids
      /// </summary>
      /// <param name="guids">Guids ids list</param>
      /// <returns>Data Table</returns>
      /// <exception cref="ArgumentException">Parameter cannot be null.</exception>
      public static DataTable CreateDataTableForIdList(this IEnumerable<Guid> guids)
      {
         if (guids == null)
         {
            throw new ArgumentNullException("guids");
         }
         DataTable dt = new DataTable();
         // The column name and type must match the table-valued parameter type the receiving
         // procedure expects.
         dt.Columns.Add("ID", typeof(Guid));
         foreach (Guid g in guids)
         {
            // Duplicate ids are kept as separate rows, and order follows the enumeration.
            dt.Rows.Add(g);
         }

         return dt;
      }

      /// <summary>
      /// Creates the data table for a list of ids
      /// </summary>
      /// <param name="values">Values.</param>
      /// <param name="columnName">The column name.</param>
      /// <returns>Data Table</returns>
      /// <exception cref="ArgumentException">Parameter cannot be null.</exception>
      public static DataTable CreateDataTableForIdList<T>(this IEnumerable<T> values, string columnName = "ID")
      {
         if (values == null)
         {
            throw new ArgumentNullException("values");
         }
         DataTable dt = new DataTable();
         // When T is nullable, DataTable rejects it as a column type, so T must be a non-nullable
         // type.
         dt.Columns.Add(columnName, typeof(T));
         foreach (T val in values)
         {
            dt.Rows.Add(val);
         }

         return dt;
      }

      /// <summary>
      /// Create a table to support Id-Owner Id lookups.
      /// </summary>
      /// <typeparam name="T">The type of the identifier.</typeparam>
      /// <param name="ids">The id/owner id pairs.</param>
      /// <returns>Data Table</returns>
      public static DataTable CreateDataTableForIdOwnerTypeList<T>(KeyValuePair<T, int>[] ids)
      {
         // A null array throws a NullReferenceException here, not an ArgumentNullException.
         DataTable dt = new DataTable();
         dt.Columns.Add("ID", typeof(T));
         dt.Columns.Add("OwnerType", typeof(int));
         // Each pair becomes one row of (ID, OwnerType); duplicate keys are allowed.
         foreach (KeyValuePair<T, int> kvp in ids)
         {
            dt.Rows.Add(kvp.Key, kvp.Value);
         }
         return dt;
      }

      /// <summary>
      /// Creates the data table for a list of ids (Guid/long)
      /// </summary>
      /// <param name="ids">The ids.</param>
      /// <returns>Data Table</returns>
      public static DataTable CreateDataTableForIdDbIdList(IEnumerable<KeyValuePair<Guid, long>> ids)
      {
         // A null sequence throws a NullReferenceException here, because this method has no null
         // check.
         DataTable dt = new DataTable();
         dt.Columns.Add("Guid_Id", typeof(Guid));
         dt.Columns.Add("Int_Id", typeof(long));
         foreach (KeyValuePair<Guid, long> g in ids)
         {
            dt.Rows.Add(g.Key, g.Value);
         }

         return dt;
      }

      /// <summary>
      /// Returns a comma-deliminated list (held by a string) based on the IEnumerable
      /// </summary>
      /// <typeparam name="T">The type of the list items.</typeparam>
      /// <param name="list">Collection of <typeparamref name="T"/> used to generate a comma-delimited string of values</param>
      /// <returns>Comma delimited string of the entire list.</returns>
      public static string ListToString<T>(IEnumerable<T> list)
      {
         // This overload quotes each value, because it forwards to the three-argument overload
         // with hasSingleQuote set to true.
         return DACHelper.ListToString(list, ",");
      }

      /// <summary>
      /// Returns a delimited list (held by a string) based on the IEnumerable
      /// </summary>
      /// <typeparam name="T">The type of the list items.</typeparam>
      /// <param name="list">Collection of <typeparamref name="T"/> used to generate a deliminated string of values</param>
      /// <param name="delimit">Deliminator to separate each value</param>
      /// <returns>Deliminated string of the entire list.</returns>
      public static string ListToString<T>(IEnumerable<T> list, string delimit)
      {
         return DACHelper.ListToString(list, delimit, true);
      }

      /// <summary>
      /// Returns a delimited list (held by a string) based on the IEnumerable
      /// </summary>
      /// <typeparam name="T">The type of the list items.</typeparam>
      /// <param name="list">Collection of <typeparamref name="T"/> used to generate a deliminated string of values</param>
      /// <param name="delimit">Deliminator to separate each value</param>
      /// <param name="hasSingleQuote">whether to wrap values in single quotes: true for string types; false for numeric or non-string types.</param>
      /// <returns>Deliminated string of the entire list.</returns>
      public static string ListToString<T>(IEnumerable<T> list, string delimit, bool hasSingleQuote)
      {
         // Values are not escaped, so an embedded single quote in a value goes through unchanged.
         var builder = new System.Text.StringBuilder();
         foreach (T listItem in list)
         {
            if (hasSingleQuote)
            {
               builder.Append('\'');
               builder.Append(Convert.ToString(listItem));
               builder.Append('\'');
            }
            else
            {
               builder.Append(Convert.ToString(listItem));
            }
            // A delimiter follows every item and the last one is trimmed below; for example, [1,2]
            // with "," gives "'1','2',".
            builder.Append(delimit);
         }

         // The length check matters only when the list is empty; a non-empty list always ends with
         // one delimiter to remove.
         if (builder.Length > 0)
         {
            // An empty delimiter removes zero characters, so this step is harmless in that case.
            builder.Remove(builder.Length - delimit.Length, delimit.Length);
         }
         return builder.ToString();
      }

      /// <summary>
      /// Determines whether the vales in one <see cref="SqlBinary"/> value 
      /// are equal to the values in another <see cref="SqlBinary"/> value.
      /// </summary>
      /// <param name="ts1">The <see cref="T:System.Data.SqlTypes.SqlBinary"/> to compare.</param>
      /// <param name="ts2">The second <see cref="T:System.Data.SqlTypes.SqlBinary"/> to compare.</param>
      /// <returns>
      /// 	<c>true</c> if both <see cref="SqlBinary"/> are equivalent; otherwise, <c>false</c>.
      /// </returns>
      public static bool HasSame(SqlBinary ts1, SqlBinary ts2)
      {
         // Lengths are unequal, no need to compare further
         if (ts1.Length != ts2.Length)
            return false;

         // Go through each element and compute the comparison
         // If one does not match, return false
         for (int i = 0; i < ts1.Length; i++)
         {
            // Value throws on a null SqlBinary, so two null inputs must not reach this loop.
            if (ts1.Value[i] != ts2.Value[i])
               return false;
         }

         // Two values of the same length with all bytes equal count as the same; zero-length
         // values are equal.
         return true;
      }

      /// <summary>
      /// Flushes the reader.  Usually useful when a typed reader closing function is not called.  Helps with cleanup of the connection.
      /// </summary>
      /// <param name="reader">The reader.</param>
      /// <exception cref="ArgumentNullException">The reader is null.</exception>
      public static void FlushReader(IDataReader reader)
      {
         if (reader == null)
         {
            throw new ArgumentNullException("reader");
         }
         // Draining is skipped while another exception is in progress, so cleanup does not run
         // during error handling.
         if (!reader.IsClosed && !ExceptionHelper.InException)
         {
            try
            {
               // Reading every row of every result set lets the server finish the batch before the
               // connection is released.
               do
               {
               } while (reader.Read() || reader.NextResult());
            }
// ReSharper disable UnusedVariable
            catch (Exception ex)
// ReSharper restore UnusedVariable
            {
               // Don't care about any errors, do not want to inject an error into another task/catch block
            }
         }
      }

      /// <summary>
      /// Adds the deleted entity record.
      /// </summary>
      /// <param name="context">The context.</param>
      /// <param name="deletedEntityId">The deleted entity identifier.</param>
      /// <param name="deletedEntityParentId">The parent identifier (i.e. PCAssemblies.VerticalLayoutsId for a vertical layout).</param>
      public static void AddDeletedEntityRecord(IDataContext context, Guid deletedEntityId, Guid deletedEntityParentId)
      {
         // The entity type is fixed at 1 in this statement; the parent id is stored as given, even
         // Guid.Empty.
         string sql = @"
         INSERT INTO [Common].[DeletedEntities] (
            [DeletedEntitiesId],
            [ParentId],
            [EntityType])
         VALUES (
            @p_DeletedEntityId, 
            @p_DeletedEntityParentId,
            1)";

         // This call joins the context's transaction when there is one, so the delete record
         // commits or rolls back with the caller's delete.
         DACHelper.ExecuteNonQuery(
            context,
            sql,
            (db, dbcommand) =>
            {
               DACHelper.AddCommandParameter(dbcommand, "@p_DeletedEntityId", DbType.Guid, deletedEntityId);
               DACHelper.AddCommandParameter(dbcommand, "@p_DeletedEntityParentId", DbType.Guid, deletedEntityParentId);
            },
            false);
      }




      /// <summary>
      /// Retrieves a concatenated string of the select sql statements of the 
      /// child entities of an object and an argument used to fill the parameters for the select children entities for each sql statement
      /// </summary>
      /// <typeparam name="T">Type of the parameter</typeparam>
      /// <param name="childrenTypes">The children types.</param>
      /// <param name="masterContainerType">Type of the master container.</param>
      /// <param name="dataContext">The data context.</param>
      /// <param name="fillParameters">The fill parameters.</param>
      /// <returns>concatenated strings of the select sql statements of the child entities of an object and an argument used to fill the parameters for the select children entities for each sql statement</returns>
      public static string GetSelectChildrenSqlStrings<T>(IEnumerable<Type> childrenTypes, Type masterContainerType, IDataContext dataContext, out FillParameters<T> fillParameters)
      {
         // This stays null when no child supplies a filler; the caller must handle null.
         fillParameters = null;
         var sb = new System.Text.StringBuilder();

         foreach (var t in childrenTypes)
         {
            FillParameters<T> localFillParameters;
            // The lookup is by the child type's short name, so two types with the same Name in
            // different namespaces resolve to the same DAC.
            var dac = DACMapper.Instance.GetDAC(dataContext, t.Name) as IEntityCreator;
            if (dac is IChildrenOfMasterContainerDAC)
            {
               sb.Append((dac as IChildrenOfMasterContainerDAC).GetSelectChildrenEntitiesSqlString(masterContainerType));
            }
            else
            {
               // A DAC that implements neither interface gives null here, and the next line throws
               // a NullReferenceException.
               var of = (dac as IChildrenOfMasterContainerDAC<T>);
               sb.Append(of.GetSelectChildrenEntitiesSqlString(masterContainerType, out localFillParameters));
               // Delegate += combines the fillers, so all of them run in child order when the
               // combined delegate is invoked.
               fillParameters += localFillParameters;
            }
            // Each statement ends with ";\n", so the result is one batch with one result set per
            // child, in the order given.
            sb.Append(";\n");
         }

         return sb.ToString();
      }

      /// <summary>
      /// Adds a command parameter.
      /// </summary>
      /// <param name="command">The command.</param>
      /// <param name="paramName">Name of the param.</param>
      /// <param name="paramType">Type of the param.</param>
      /// <returns>The <see cref="DbParameter"/> instance added to the command</returns>
      /// <exception cref="ArgumentException">A parameter was not given (or empty/null).</exception>
      public static DbParameter AddCommandParameter(this DbCommand command, string paramName, DbType paramType)
      {
         if (command == null)
         {
            throw new ArgumentNullException("command");
         }
         if (string.IsNullOrEmpty(paramName))
         {
            throw new ArgumentNullOrEmptyException("paramName");
         }

         // The parameter is always a SqlParameter, whatever provider the command uses, so this
         // only suits SQL Server commands.
         var parameter = new SqlParameter();
         parameter.ParameterName = paramName;
         parameter.DbType = paramType;
         command.Parameters.Add(parameter);
         return parameter;
      }

      /// <summary>
      /// Adds a command parameter with a specific value.
      /// </summary>
      /// <param name="command">The command.</param>
      /// <param name="paramName">Parameter name.</param>
      /// <param name="paramType">Parameter data type.</param>
      /// <param name="paramValue">Parameter value.</param>
      /// <returns>The <see cref="DbParameter"/> instance added to the command</returns>
      /// <exception cref="ArgumentException">A parameter was not given (or empty/null).</exception>
      public static DbParameter AddCommandParameter(this DbCommand command, string paramName, DbType paramType, object paramValue)
      {
         DbParameter parameter = DACHelper.AddCommandParameter(command, paramName, paramType);
         // A null value becomes DBNull, since ADO.NET would otherwise treat the parameter as
         // unset.
         parameter.Value = paramValue ?? DBNull.Value;
         return parameter;
      }
   }
}
