using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.Infrastructure.DAC
{
    /// <summary>
    /// Abstract base class that inherits from IDataAccessController
    /// </summary>
    public abstract class BaseDAC : IDataAccessController, ISupportsDataContext
    {
        #region Constants

        /// <summary>
        /// This is plain SQL, not a procedure, which is why the command below is created with the
        /// stored-procedure flag set to false.
        /// </summary>
        private const string getUTCDateTimeSql = "SELECT GETUTCDATE()";

        #endregion

        #region Member Variables

        #region IDataAccessController Member Variables

        /// <summary>
        /// This starts on the shared default context, so a derived class works before any context
        /// is assigned.
        /// </summary>
        private IDataContext _context = DataContextBuilder.DefaultContext;

        #endregion

        private bool _statementsAreStoredProcs;

        #endregion

        #region Properties

        protected bool StatementsAreStoredProcs
        {
            get { return _statementsAreStoredProcs; }
            set { _statementsAreStoredProcs = value; }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Only this helper follows StatementsAreStoredProcs. Delete always creates its command as
        /// a stored procedure.
        /// </summary>
        protected DbCommand GetDbCommand(Database db, string sql) => DACHelper.CreateCommand(db, sql, StatementsAreStoredProcs);

        #endregion

        #region Abstract Methods

        /// <summary>
        /// None by default: a DAC that gives its statements by entity overrides those forms, and
        /// an empty statement makes the insert or update a no-op.
        /// </summary>
        protected virtual string GetUpdateStatement() => null;
        protected virtual string GetInsertStatement() => null;
        /// <summary>
        /// Deletes go through <see cref="DeleteStoredProcedureName"/>, which the DACs set; like it,
        /// this statement is none unless a DAC gives one.
        /// </summary>
        protected virtual string GetDeleteStatement() => null;

        #endregion

        #region GUID-based Virtual Methods (Legacy Process)

        /// <summary>
        /// Gets the update sql/command.
        /// </summary>
        /// <param name="entity">The entity.</param>
        protected virtual string GetUpdateStatement(BaseEntity entity)
        {
            return GetUpdateStatement();
        }

        /// <summary>
        /// Gets the delete sql/command.
        /// </summary>
        /// <param name="entity">The entity.</param>
        protected virtual string GetDeleteStatement(BaseEntity entity)
        {
            return GetDeleteStatement();
        }

        /// <summary>
        /// Fills the Delete stored procedure parameters. Legacy
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="dbCommand">The db command.</param>
        /// <param name="id">The id.</param>
        /// <param name="timeStamp">The time stamp.</param>
        /// <exception cref="System.Exception">Override Method not found</exception>
        protected virtual void FillDeleteCommandParams(ref Database db, ref DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            throw new Exception("Override Method not found");
        }

        /// <summary>
        /// Fills the delete stored procedure parameters.  Legacy
        /// </summary>
        /// <param name="db">The _database.</param>
        /// <param name="dbCommand">The _command.</param>
        /// <param name="id">The id.</param>
        /// <param name="timeStamp">The time stamp.</param>
        protected virtual void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            throw new NotImplementedException("Override Method not found");
        }

        #endregion

        #region Int64-based Virtual Methods

        /// <summary>
        /// Fills the delete stored procedure parameters.
        /// </summary>
        /// <param name="db">The _database.</param>
        /// <param name="dbCommand">The _command.</param>
        /// <param name="databaseId">The database id.</param>
        /// <param name="timeStamp">The time stamp.</param>
        protected virtual void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, long databaseId, SqlBinary timeStamp)
        {
            throw new NotImplementedException("Override Method not found");
        }

        /// <summary>
        /// Fills the delete stored procedure parameters.
        /// </summary>
        /// <param name="db">The _database.</param>
        /// <param name="dbCommand">The _command.</param>
        /// <param name="entity">The entity.</param>
        protected virtual void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity)
        {
            // When a database key exists, the Int64 overload is used. The Guid overload is used
            // only when there is no key. A derived class has to override the overload its entities
            // reach, or the base version throws.
            if (entity.DatabaseId.HasValue)
            {
                FillDeleteStoredProcedureParameters(db, dbCommand, entity.DatabaseId.Value, entity.TimeStamp);
            }
            else
            {
                FillDeleteStoredProcedureParameters(db, dbCommand, entity.Id, entity.TimeStamp);
            }
        }

        #endregion

        #region Delete

        /// <summary>
        /// Deletes the specified entity.
        /// This method is not an override of <see cref="ValidatableBaseImmutableEntity.Delete"/> to allow for multiple signatures in derived classes
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The resulting rules (if the stored procedure failed)</returns>
        internal IList<BrokenRule> Delete(BaseEntity entity)
        {
            // An empty list means success. The delete failed only when the list holds a
            // DatabaseFailedDelete rule. Exceptions are still rethrown.
            List<BrokenRule> _rules = new List<BrokenRule>();
            try
            {
                string storedProcedureName = GetDeleteStoredProcedureName(entity);
                // When no procedure name is set, nothing is deleted and this counts as success.
                if (string.IsNullOrEmpty(storedProcedureName)) { return _rules; }
                Database _database = CreateDatabase();
                using (DbCommand _command = DACHelper.CreateCommand(_database, storedProcedureName, true))
                {
                    FillDeleteStoredProcedureParameters(_database, _command, entity);

                    // Place the return value into the command so we can execute it
                    DbParameter retval = DACHelper.AddCommandParameter(_command, "@ReturnValue", DbType.Int16);
                    retval.Direction = ParameterDirection.ReturnValue;

                    ExecuteNonQuery(_database, _command);

                    // Check to see if we got an error
                    int rv = (int)_database.GetParameterValue(_command, "@ReturnValue");
                    if (rv != 0)
                    {
                        _rules.Add(new BrokenRule(BrokenRuleKeys.DatabaseFailedDelete, null, null));
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return _rules;
        }

        /// <summary>
        /// Gets the name of the Delete stored procedure.
        /// </summary>
        /// <value>The name of the delete stored procedure.</value>
        protected virtual string DeleteStoredProcedureName
        {
            // Null by default, so a derived class has to supply a name, or Delete quietly does
            // nothing.
            get { return null; }
        }
        protected virtual string GetDeleteStoredProcedureName(BaseEntity entity)
        {
            return DeleteStoredProcedureName;
        }

        protected virtual string GetDeleteStoredProcedureName(BaseEntity[] entities)
        {
            return DeleteStoredProcedureName;
        }

        #endregion

        #region Date Methods

        /// <summary>
        /// Always uses the default context and ignores any instance context, because the method is
        /// static.
        /// </summary>
        internal static DateTime GetUTCDateTimeFromDatabase()
        {
            // This value is returned only on success. When an error occurs, the exception is
            // rethrown and the local time is never used.
            DateTime dateTime = DateTime.UtcNow;

            try
            {
                Database _database = DatabaseFactoryWrapper.CreateDatabase(DataContextBuilder.DefaultContext);

                using (DbCommand _command = DACHelper.CreateCommand(_database, getUTCDateTimeSql, false))
                {
                    // Force the DateTime to UTC because of a known issue from the db
                    dateTime = new DateTime(((DateTime)DACHelper.ExecuteScalar(DataContextBuilder.DefaultContext, _database, _command)).Ticks, DateTimeKind.Utc);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return dateTime;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Creates the database.
        /// </summary>
        protected Database CreateDatabase()
        {
            return DatabaseFactoryWrapper.CreateDatabase(DataContext);
        }

        /// <summary>
        /// Wrapper for DACHelper.ExecuteScalar in order to pass this.DataContext first.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="dbCommand">The db command.</param>
        /// <returns>Single value of the first column from the returned stream/recordset.</returns>
        protected object ExecuteScalar(Database database, DbCommand dbCommand)
        {
            return DACHelper.ExecuteScalar(DataContext, database, dbCommand);
        }

        /// <summary>
        /// Wrapper for DACHelper.ExecuteReader in order to pass this.DataContext first.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="dbCommand">The db command.</param>
        /// <returns>A SqlDataReader/OleDbDataReader/OdbcDataReader object that contains the recordset.</returns>
        protected IDataReader ExecuteReader(Database database, DbCommand dbCommand)
        {
            return DACHelper.ExecuteReader(DataContext, database, dbCommand);
        }

        /// <summary>
        /// Wrapper for DACHelper.ExecuteNonQuery in order to pass this.DataContext first.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="dbCommand">The db command.</param>
        /// <returns>Returns the number of rows affected.</returns>
        protected int ExecuteNonQuery(Database database, DbCommand dbCommand)
        {
            return DACHelper.ExecuteNonQuery(DataContext, database, dbCommand);
        }

        /// <summary>
        /// Wrapper for DACHelper.ExecuteDataSet in order to pass this.DataContext first.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="dbCommand">The db command.</param>
        /// <returns>A DataSet that contains the returned results from the specified stored procedure.</returns>
        protected object ExecuteDataSet(Database database, DbCommand dbCommand)
        {
            return DACHelper.ExecuteDataSet(DataContext, database, dbCommand);
        }

        #endregion 

        #region IDataAccessController Members

        public IDataContext DataContext
        {
            get { return _context; }
            set
            {
                // Null is rejected here, so methods that read DataContext never have to check it.
                if (value == null) { throw new ArgumentNullException("DataContext"); }
                _context = value;
            }
        }

        #endregion
    }


}
