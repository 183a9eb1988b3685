/*
 * LockDAC reads and writes EntityLock records through stored procedures, using the data context it
 * holds. Each public method follows the same steps: build a Database from the context, create a
 * stored-procedure command, add parameters taken from an EntityLock, run it through DACHelper with
 * the same context, and map any returned rows back through CreateEntityLock. The only state is the
 * IDataContext; the constructor sets it, DataContext can replace it, and both reject null. The set
 * of locked ids travels as one comma-delimited string, both into the procedures and back out. The
 * update, refresh, delete and force-unlock calls key on DatabaseId, which SaveEntityLock fills in
 * when it inserts a lock.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Linq;
using System.Collections.Generic;
using LormeNix.Infrastructure.SoftLocking.Entity;

namespace LormeNix.Infrastructure.SoftLocking.DAC
{
    public class LockDAC : IDataAccessController, ISupportsDataContext   
    {
        #region Member Variables
        /// <summary>
        /// Every command in this class is built with the stored-procedure flag set to true, so
        /// these strings are sent as procedure names, not as SQL text.
        /// </summary>
        private static readonly string GetEntityLockSql = "[LormeNix].[Get_EntityLock]";
        private static readonly string GetAllEntityLocksSql = "[LormeNix].[Get_AllEntityLocks]";
        private static readonly string GetRescindedEntityLockSql = "[LormeNix].[Get_EntityLockRescinded]";
        private static readonly string UpdateEntityLockRefreshSql = "[LormeNix].[Update_EntityLockRefresh]";
        private static readonly string InsertEntityLockSql = "[LormeNix].[Insert_EntityLock]";
        private static readonly string UpdateEntityLockSql = "[LormeNix].[Update_EntityLock]";
        private static readonly string DeleteEntityLockSql = "[LormeNix].[Del_EntityLock]";        
        private static readonly string DeleteAbandonedLockSql = "[LormeNix].[Del_EntityLockAbandoned]";   
        private static readonly string UpdateEntityLockRescindSql ="[LormeNix].[Update_EntityLockRescind]";                


        /// <summary>
        /// Each method reads this field when it is called, both to create the Database and to run
        /// the command, so replacing it changes where the next call goes.
        /// </summary>
        private IDataContext _context;
        #endregion Member Variables


        #region Constructors

        /// <summary>
        /// Null is rejected here, so no method needs to check _context before using it.
        /// </summary>
        public LockDAC(IDataContext context)
        {
            if (context == null) { throw new ArgumentNullException("context"); }

            _context = context;
        }
        #endregion Constructors


        #region Public Methods

        /// <summary>
        /// Returns only the first row, mapped to an EntityLock, or null when the procedure returns
        /// no rows; any further rows are ignored.
        /// </summary>
        public EntityLock GetEntityLock(IEnumerable<Guid> entityIds)
        {
            // Any failure is passed to ExceptionHelper and then rethrown with a bare throw, which
            // keeps the original stack trace; every public method here ends with the same pattern.
            try
            {
                // Wrappered, shared static method
                Database _database = DatabaseFactoryWrapper.CreateDatabase(_context);

                using (DbCommand _command = DACHelper.CreateCommand(_database, GetEntityLockSql, true))
                {

                    // The whole id set goes as a single string parameter, so the procedure matches
                    // the list as one value rather than id by id.
                    DACHelper.AddCommandParameter(_command, "@LockedEntityIdList", DbType.String, DACHelper.BuildCommaDelimitedGuidString(entityIds));

                    EntityLock _returnValue = null;
                    // The reader is disposed when this using block ends, before the method
                    // returns, so the returned lock holds no open reader.
                    using (TypedDataReader _dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, _database, _command)))
                    {
                        if (_dataReader.Read())
                        {
                            _returnValue = CreateEntityLock(_dataReader);
                        }
                    }

                    return _returnValue;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Every lock row held now, for the administrator's view of the locks.
        /// </summary>
        public IEnumerable<EntityLock> GetAllEntityLocks()
        {
            try
            {
                Database _database = DatabaseFactoryWrapper.CreateDatabase(_context);
                using (DbCommand _command = DACHelper.CreateCommand(_database, GetAllEntityLocksSql, true))
                using (TypedDataReader _dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, _database, _command)))
                {
                    // Rows are copied into a list while the reader is still open, so the caller
                    // gets a finished collection, which is empty when there are no lock rows.
                    var _locks = new List<EntityLock>();
                    while (_dataReader.Read())
                    {
                        _locks.Add(CreateEntityLock(_dataReader));
                    }
                    return _locks;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Does the same lookup as the first overload, but also returns the CurrentDateTime column
        /// from the same row.
        /// </summary>
        public EntityLock GetEntityLock(IEnumerable<Guid> entityIds, out DateTime currentDateTime)
        {
            // If no row comes back, currentDateTime keeps this default value (DateTime.MinValue)
            // and the method returns null, so a caller must test the lock for null before it
            // trusts the time.
            currentDateTime = new DateTime();

            try
            {
                // Wrappered, shared static method
                Database _database = DatabaseFactoryWrapper.CreateDatabase(_context);

                using (DbCommand _command = DACHelper.CreateCommand(_database, GetEntityLockSql, true))
                {

                    DACHelper.AddCommandParameter(_command, "@LockedEntityIdList", DbType.String, DACHelper.BuildCommaDelimitedGuidString(entityIds));

                    EntityLock _returnValue = null;
                    using (TypedDataReader _dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, _database, _command)))
                    {
                        if (_dataReader.Read())
                        {
                            _returnValue = CreateEntityLock(_dataReader);
                            currentDateTime = _dataReader.GetDateTime("CurrentDateTime");
                        }
                    }

                    return _returnValue;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Sends the lock's id list together with the owner's login, machine, process id and shell
        /// id. It returns the first matching row mapped to a lock, or null when no row matches.
        /// </summary>
        public EntityLock GetRescindedEntityLock(EntityLock entityLock)
        {
            try
            {
                // Wrappered, shared static method
                Database _database = DatabaseFactoryWrapper.CreateDatabase(_context);


                using (DbCommand _command = DACHelper.CreateCommand(_database, GetRescindedEntityLockSql, true))
                {
                    DACHelper.AddCommandParameter(_command, "@LockedEntityIdList", DbType.String, DACHelper.BuildCommaDelimitedGuidString(entityLock.LockedEntityIdList));
                    DACHelper.AddCommandParameter(_command, "@LockOwnerLoginName", DbType.String, entityLock.LockOwnerLoginName);
                    DACHelper.AddCommandParameter(_command, "@LockOwnerMachineName", DbType.String, entityLock.LockOwnerMachineName);
                    DACHelper.AddCommandParameter(_command, "@LockOwnerProcessId", DbType.Int32, entityLock.LockOwnerProcessId);
                    DACHelper.AddCommandParameter(_command, "@LockOwnerShellId", DbType.String, entityLock.LockOwnerShellId);

                    EntityLock _returnValue = null;
                    using (TypedDataReader _dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, _database, _command)))
                    {
                        if (_dataReader.Read())
                        {
                            _returnValue = CreateEntityLock(_dataReader);
                        }
                    }

                    return _returnValue;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }


        /// <summary>
        /// Sends DatabaseId, LockInfo and LockResult. The single value the procedure returns is
        /// cast to DateTime and written to LastRefreshTime on the same object, which is then
        /// returned. A returned value that is not a DateTime makes the cast throw, and that
        /// exception goes through the catch below.
        /// </summary>
        public EntityLock RefreshLock(EntityLock entityLock)
        {
            try
            {
                // Wrappered, shared static method
                Database _database = DatabaseFactoryWrapper.CreateDatabase(_context);

                using (DbCommand _command = DACHelper.CreateCommand(_database, UpdateEntityLockRefreshSql, true))
                {
                    DACHelper.AddCommandParameter(_command, "@EntityLock_Id", DbType.Int64, entityLock.DatabaseId);
                    DACHelper.AddCommandParameter(_command, "@LockInfo", DbType.String, entityLock.LockInfo);
                    DACHelper.AddCommandParameter(_command, "@LockStatus", DbType.Byte, entityLock.LockResult);

                    entityLock.LastRefreshTime = (DateTime)DACHelper.ExecuteScalar(_context, _database, _command);
                }

                return entityLock;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        public EntityLock SaveEntityLock(EntityLock entityLock)
        {
            #region Parameter Validation
            if (entityLock == null) 
            { 
                throw new ArgumentNullException("entityLock"); 
            }

            // A null or empty id list is rejected before any database work, so such a lock never
            // reaches either procedure.
            if (entityLock.LockedEntityIdList == null || !entityLock.LockedEntityIdList.Any())
            { 
                throw new ArgumentException(Resource.SoftLocking_NullOrEmptyIdsList);
            }
            #endregion Parameter Validation

            try
            {

                // Wrappered, shared static method
                Database _database = DatabaseFactoryWrapper.CreateDatabase(_context);
                // For example, a lock read back with EntityLock_Id 42 goes to the update procedure
                // keyed by 42, while a new lock whose DatabaseId is null goes to the insert
                // procedure keyed by its Guid Id.
                string _sp = (entityLock.DatabaseId.HasValue) ? UpdateEntityLockSql : InsertEntityLockSql;

                using (DbCommand _command = DACHelper.CreateCommand(_database, _sp, true))
                {
                    // If the id is specified it is an update. Otherwise it is an insert.
                    if (entityLock.DatabaseId.HasValue)
                    {
                        DACHelper.AddCommandParameter(_command, "@EntityLock_Id", DbType.Int64, entityLock.DatabaseId);
                    }
                    else
                    {
                        DACHelper.AddCommandParameter(_command, "@EntityLockId", DbType.Guid, entityLock.Id);
                    }

                    DACHelper.AddCommandParameter(_command, "@LockedEntityIdList", DbType.String, DACHelper.BuildCommaDelimitedGuidString(entityLock.LockedEntityIdList));
                    DACHelper.AddCommandParameter(_command, "@LockedEntityType", DbType.String, entityLock.LockedEntityType);
                    DACHelper.AddCommandParameter(_command, "@LockInfo", DbType.String, entityLock.LockInfo);
                    DACHelper.AddCommandParameter(_command, "@LockOwnerLoginName", DbType.String, entityLock.LockOwnerLoginName);
                    DACHelper.AddCommandParameter(_command, "@LockOwnerMachineName", DbType.String, entityLock.LockOwnerMachineName);
                    DACHelper.AddCommandParameter(_command, "@LockOwnerProcessId", DbType.Int32, entityLock.LockOwnerProcessId);
                    // The enum is cast to byte to match DbType.Byte. Its numeric value is what the
                    // database stores, and CreateEntityLock turns it back into a LockResult with
                    // GetEnum.
                    DACHelper.AddCommandParameter(_command, "@LockStatus", DbType.Byte, (byte)entityLock.LockResult);
                    DACHelper.AddCommandParameter(_command, "@LockOwnerShellId", DbType.String, entityLock.LockOwnerShellId);
                    DACHelper.AddCommandParameter(_command, "@LockCheckoutPath", DbType.String, entityLock.LockCheckoutPath);
                    
                    using (TypedDataReader _dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, _database, _command)))
                    {
                        //The proc will always return the LockInitiated.
                        if (_dataReader.Read())
                        {
                            // Column 0 is read as UTC. LastRefreshTime is set to the same instant,
                            // so a lock that was just saved counts as refreshed at the moment it
                            // started.
                            entityLock.LockInitiated = _dataReader.GetUtcDateTime(0);
                            entityLock.LastRefreshTime = entityLock.LockInitiated;

                            // The proc should always return the Id if the inserted. But use this trick to protect against accidently modifying the sql
                            // The proc always returns the DatabaseId on insert; but updates the DatabaseId value if it is null.
                            // We only want to get the database id on insert.
                            if (_dataReader.FieldCount > 1)
                            {
                                entityLock.DatabaseId = _dataReader.GetNullableInt64(1);
                            }
                        }
                    }
                }

                // If the procedure returns no row, LockInitiated, LastRefreshTime and DatabaseId
                // keep the values they had, and the entity comes back exactly as it was passed in.
                return entityLock;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Only DatabaseId is sent. The row count from ExecuteNonQuery is discarded, so a call that
        /// removes no row raises no error here.
        /// </summary>
        public void DeleteEntityLock(EntityLock entityLock)
        {
            try
            {
                // Wrappered, shared static method
                Database _database = DatabaseFactoryWrapper.CreateDatabase(_context);

                using (DbCommand _command = DACHelper.CreateCommand(_database, DeleteEntityLockSql, true))
                {
                    DACHelper.AddCommandParameter(_command, "@EntityLock_Id", DbType.Int64, entityLock.DatabaseId);

                    DACHelper.ExecuteNonQuery(_context, _database, _command);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// The timeout is passed as an Int32, unchanged; this method adds no rule about its units
        /// or range.
        /// </summary>
        public void DeleteAbandonedLocks(int abandonedLockTimeout)
        {
            try
            {
                // Wrappered, shared static method
                Database _database = DatabaseFactoryWrapper.CreateDatabase(_context);

                using (DbCommand _command = DACHelper.CreateCommand(_database, DeleteAbandonedLockSql, true))
                {
                    DACHelper.AddCommandParameter(_command, "@AbandonedLockTimeout", DbType.Int32, abandonedLockTimeout);

                    DACHelper.ExecuteNonQuery(_context, _database, _command);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Sends the lock's DatabaseId and, as LockInfo, the name of the current thread principal,
        /// so the row records which identity forced the unlock.
        /// </summary>
        public void ForceUnlockEntity(EntityLock entityLock)
        {
            try
            {
                // Wrappered, shared static method
                Database _database = DatabaseFactoryWrapper.CreateDatabase(_context);

                using (DbCommand _command = DACHelper.CreateCommand(_database, UpdateEntityLockRescindSql, true))
                {
                    DACHelper.AddCommandParameter(_command, "@EntityLock_Id", DbType.Int64, entityLock.DatabaseId);
                    DACHelper.AddCommandParameter(_command, "@LockInfo", DbType.String, Thread.CurrentPrincipal.Identity.Name);

                    DACHelper.ExecuteNonQuery(_context, _database, _command);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        #endregion Public Methods


        #region Private Methods

        /// <summary>
        /// Maps one reader row to an EntityLock by column name. LockedEntityIdList is split on
        /// commas and each piece is parsed with new Guid, which reverses
        /// BuildCommaDelimitedGuidString: a stored value of two ids joined by one comma gives two
        /// Guids. A piece that is not a valid Guid throws FormatException.
        /// </summary>
        private static EntityLock CreateEntityLock(TypedDataReader dataReader)
        {
            var entityLock = new EntityLock(dataReader.GetGuid("EntityLockId")
                                , dataReader.GetNullableInt64("EntityLock_Id")
                                , dataReader.GetString("LockedEntityIdList").Split(',').Select(id => new Guid(id))
                                , dataReader.GetString("LockedEntityType")
                                , dataReader.GetString("LockInfo")
                                , dataReader.GetDateTime("LockInitiated")
                                , dataReader.GetDateTime("LastRefreshTime")
                                , dataReader.GetString("LockOwnerLoginName")
                                , dataReader.GetString("LockOwnerMachineName")
                                , dataReader.GetInt32("LockOwnerProcessId")
                                , dataReader.GetEnum<LockResult>("LockStatus")
                                , dataReader.GetString("LockOwnerShellId")
                                , dataReader.GetString("LockCheckoutPath")
                                );
            // The locked entity's name comes only where the row carries that column.
            if (Enumerable.Range(0, dataReader.FieldCount).Any(i => dataReader.GetName(i) == "LockedEntityName"))
            {
                // The column scan above compares names with ==, which is case-sensitive, so a
                // column with different casing is not picked up and LockedEntityName stays unset.
                entityLock.LockedEntityName = dataReader.GetString("LockedEntityName");
            }
            return entityLock;
        }

        #endregion Private Methods


        #region ISupportsDataContext Members

        /// <summary>
        /// Setting a new context sends every later call to the database that context describes,
        /// because each method reads _context at call time. Null is rejected, as in the
        /// constructor.
        /// </summary>
        public IDataContext DataContext
        {
            get { return _context; }
            set
            {
                if (value == null) { throw new ArgumentNullException("value"); }

                _context = value;
            }
        }

        #endregion

    }
}
