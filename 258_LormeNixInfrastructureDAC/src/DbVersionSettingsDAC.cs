/*
 * Checks whether the database can be reached and reads the server version, using plain connections
 * from the base class's CreateDatabase rather than the entity query pipeline. Every entity-mapping
 * override inherited from ChildEntityDAC throws NotSupportedException, so only the two connection
 * methods are usable. Both methods pass any failure to ExceptionHelper and then rethrow it.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.Entity;
using System;
using System.Data.Common;

namespace LormeNix.Infrastructure.DAC
{
    /// <summary>
    /// Data access class for the database version settings.
    /// </summary>
    public class DbVersionSettingsDAC : ChildEntityDAC<DbVersionSettings>
    {
        #region Methods

        /// <summary>
        /// Tests the database connection. Throws exception if there is a connection issue.
        /// </summary>
        internal void TestDbConnection()
        {
            try
            {
                // Each call creates and opens a new connection and caches nothing, so every test
                // reflects the current connection settings.
                Database db = CreateDatabase();
                using (var conn = db.CreateConnection())
                {
                    conn.Open();
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                // A bare throw keeps the original stack trace after the exception has been
                // processed.
                throw;
            }
        }

        /// <summary>
        /// Gets the database management system version as reported by the database provider.
        /// </summary>
        /// <returns>The database management system version.</returns>
        internal string GetDatabaseManagementSystemVersion()
        {
            try
            {
                Database db = CreateDatabase();
                using (var conn = db.CreateConnection())
                {
                    conn.Open();
                    // ServerVersion is read while the connection is still open, before the using
                    // block disposes it.
                    return conn.ServerVersion;
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
        }

        /// <summary>
        /// This override and all the query, mapping and write overrides below throw. Any base-class
        /// load or save on this type therefore fails at once instead of running SQL.
        /// </summary>
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            throw new NotSupportedException();
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            throw new NotSupportedException();
        }

        protected override DbVersionSettings CreateEntity(TypedDataReader dataReader)
        {
            throw new NotSupportedException();
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, DbVersionSettings entity)
        {
            throw new NotSupportedException();
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, DbVersionSettings entity, Type parentType, Guid parentId)
        {
            throw new NotSupportedException();
        }

        protected override string GetUpdateStatement()
        {
            throw new NotSupportedException();
        }

        protected override string GetInsertStatement()
        {
            throw new NotSupportedException();
        }

        protected override string GetDeleteStatement()
        {
            throw new NotSupportedException();
        }

        #endregion /* Methods */
    }
}
