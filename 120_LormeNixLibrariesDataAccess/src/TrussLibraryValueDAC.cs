/*
 * Reads, inserts and deletes truss library value rows through stored procedures and two
 * parameterised SQL queries, turning the result rows into TrussLibraryValue entities or plain name
 * strings. Each public method asks DatabaseFactoryWrapper for a Database built from the stored
 * context, builds a command, adds and then sets its named parameters through the helper pairs, and
 * runs it through DACHelper. Reads go through TypedDataReader and are copied fully into lists
 * before the reader is disposed. Most methods pass any exception to ExceptionHelper and rethrow
 * it, but GetTrussLibraryValuesForSingleTruss and GetValue let exceptions propagate directly.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Libraries.BusinessEntities;

#endregion

namespace LormeNix.Libraries.DataAccess
{
    /// <summary>
    /// The only instance state is the data context; every call creates its own Database and
    /// command, so no command or reader outlives a single method call.
    /// </summary>
    public class TrussLibraryValueDAC
    {
        #region Fields

        /// <summary>
        /// Passed to DatabaseFactoryWrapper and to every DACHelper execute call, so all commands
        /// from one instance run against the same context.
        /// </summary>
        private readonly IDataContext context;

        /// <summary>
        /// Used by both Put and PutAll, so a single row and a batch go through the same insert
        /// procedure with the same parameter set.
        /// </summary>
        private const string InsertStoredProc = "[LormeNix].[Insert_TrussLibraryValues]";

        private const string DeleteByComponentFileStoredProc = "[LormeNix].[Del_TrussLibraryValuesByComponentFile]";

        private const string DeleteStoredProc = "[LormeNix].[Del_TrussLibraryValues]";

        private const string QueryByBlockStoredProc = "[LormeNix].[Get_TrussLibraryValuesByBlock]";

        private const string FindAllStoredProc = "[LormeNix].[Get_TrussLibraryValuesBySearch]";

        private const string FindAllUniqueLibraryNamesStoredProc = "[LormeNix].[Get_TrussLibraryValuesByTrussLibraryFieldsId]";

        private const string FindFilteredUniqueLibraryNamesStoredProc = "[LormeNix].[Get_TrussLibraryValuesByTrussLibraryFieldsIdAndBlockId]";

        private const string GetBlocksIdFromLibraryProc = "[LormeNix].[Get_TrussLibraryValuesBlocksIdByName]";

        /// <summary>
        /// The parameter name constants are shared by the Add and Set helpers; SetParameterValue
        /// looks a parameter up by this name, so each Set helper assumes the matching Add helper
        /// has already put the same name on the command.
        /// </summary>
        private const string TrussLibraryFieldsIdParam = "@TrussLibraryFieldsId";

        private const string BlocksIdParam = "@BlocksId";

        private const string ComponentFilesIdParam = "@ComponentFilesId";

        private const string StringValueParam = "@StringValue";

        private const string HashValueParam = "@HashValue";

        private const string TimeStampParam = "@PrimaryKeyTimeStamp";

        private const string LibraryNameParam = "@LibraryName";

        private static readonly string GetValueSqlQuery = string.Format("SELECT * FROM Common.TrussLibraryValues WHERE ComponentFilesID = {0} AND TrussLibraryFieldsID = {1} AND BlocksID = {2}", ComponentFilesIdParam, TrussLibraryFieldsIdParam, BlocksIdParam);

        /// <summary>
        /// Same pattern as GetValueSqlQuery but without the field id, so it matches every field row
        /// for one component file and block.
        /// </summary>
        private static readonly string GetTrussSqlQuery = string.Format("SELECT * FROM Common.TrussLibraryValues WHERE ComponentFilesID = {0} AND BlocksID = {1}", ComponentFilesIdParam, BlocksIdParam);
        #endregion

        #region Constructor

        public TrussLibraryValueDAC(IDataContext context)
        {
            // Rejecting null here means the later methods can use the context without checking it
            // again.
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            this.context = context;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns every value row for one block through the block query procedure; when nothing
        /// matches, the result is an empty list, not null.
        /// </summary>
        public IEnumerable<TrussLibraryValue> GetAll(Guid blockId)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(context);

                using (DbCommand cmd = DACHelper.CreateCommand(db, QueryByBlockStoredProc, isStoredProc: true))
                {
                    AddBlockIDParam(cmd);
                    SetBlockIdParam(db, cmd, blockId);

                    using (TypedDataReader reader = new TypedDataReader(DACHelper.ExecuteReader(context, db, cmd), false))
                    {
                        // ReadEntities drains the reader into a List before the using block
                        // disposes it, so the caller never enumerates a closed reader.
                        return ReadEntities(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                // The bare throw rethrows the original exception with its stack trace after
                // ExceptionHelper has processed it, so callers still receive the failure.
                throw;
            }
        }

        /// <summary>
        /// Has no try/catch, so database errors reach the caller without passing through
        /// ExceptionHelper.
        /// </summary>
        public IEnumerable<TrussLibraryValue> GetTrussLibraryValuesForSingleTruss(Guid componentFileID, Guid blocksID)
        {
            IList<TrussLibraryValue> result = null;
            Database db = DatabaseFactoryWrapper.CreateDatabase(context);

            // Uses the plain SQL query filtered by ComponentFilesID and BlocksID, so the command has
            // those two parameters.
            using (DbCommand cmd = DACHelper.CreateCommand(db, GetTrussSqlQuery, isStoredProc: false))
            {
                AddComponentIDParam(cmd);
                SetComponentIdParam(db, cmd, componentFileID);
                AddBlockIDParam(cmd);
                SetBlockIdParam(db, cmd, blocksID);

                using (TypedDataReader reader = new TypedDataReader(DACHelper.ExecuteReader(context, db, cmd), isStoredProc: false))
                {
                    result = ReadEntities(reader);
                }
            }

            // An empty read is returned as a new zero-length array, so callers can enumerate the
            // result without a null check.
            return (result == null || result.Count <= 0) ? new TrussLibraryValue[0] : result;
        }

        /// <summary>
        /// Returns the StringValue column of each row from the field-id procedure; ReadStrings
        /// stops at the first row whose value comes back as null.
        /// </summary>
        public IEnumerable<string> GetAllUniqueTrussLibraryNames(Guid trussLibraryFieldID)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(context);

                using (DbCommand cmd = DACHelper.CreateCommand(db, FindAllUniqueLibraryNamesStoredProc, isStoredProc: true))
                {
                    AddFieldIDParam(cmd);
                    SetFieldIdParam(db, cmd, trussLibraryFieldID);

                    using (TypedDataReader reader = new TypedDataReader(DACHelper.ExecuteReader(context, db, cmd), false))
                    {
                        return ReadStrings(reader);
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
        /// Returns Truss Library names filtered by a single block type. Needed when UnLocking jobs, to prevent
        /// cross job library name contamination, resulting in a potentially corrupted library.
        /// </summary>
        /// <param name="trussLibraryFieldID">based upon the library being unlocked (member, hanger etc).</param>
        /// <param name="blockIdFilter">unique id of a single block type located in our Common library blocks table.</param>
        public IEnumerable<string> GetFilteredUniqueTrussLibraryNames(Guid trussLibraryFieldID, Guid blockIdFilter)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(context);

                using (DbCommand cmd = DACHelper.CreateCommand(db, FindFilteredUniqueLibraryNamesStoredProc, isStoredProc: true))
                {
                    AddFieldIDParam(cmd);
                    SetFieldIdParam(db, cmd, trussLibraryFieldID);
                    AddBlockIDParam(cmd);
                    // Adding the block id as a second parameter is what narrows the names to that
                    // one block, unlike GetAllUniqueTrussLibraryNames.
                    SetBlockIdParam(db, cmd, blockIdFilter);

                    using (TypedDataReader reader = new TypedDataReader(DACHelper.ExecuteReader(context, db, cmd), false))
                    {
                        return ReadStrings(reader);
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
        /// Looks up the block that a library name belongs to for one field id, using the library
        /// name as a string parameter.
        /// </summary>
        public Guid GetBlocksIdForLibrary(Guid trussLibraryFieldID, string libraryName)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(context);

                using (DbCommand cmd = DACHelper.CreateCommand(db, GetBlocksIdFromLibraryProc, isStoredProc: true))
                {
                    AddFieldIDParam(cmd);
                    SetFieldIdParam(db, cmd, trussLibraryFieldID);
                    AddLibraryNameParam(cmd);
                    SetLibraryNameParam(db, cmd, libraryName);

                    using (TypedDataReader reader = new TypedDataReader(DACHelper.ExecuteReader(context, db, cmd), false))
                    {
                        // Only the first row is used; any further rows the procedure returns are
                        // ignored.
                        if (reader.Read())
                        {
                            return reader.GetGuid("BlocksId");
                        }

                        // Guid.Empty signals that no row matched, so callers must test for it
                        // rather than for an exception.
                        return Guid.Empty;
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
        /// Searches by field id, integer hash and block id together; the stored procedure decides
        /// how the hash is matched, and the rows are mapped exactly as in GetAll.
        /// </summary>
        public IEnumerable<TrussLibraryValue> FindAll(Guid trussLibraryFieldId, int hashValue, Guid blocksID)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(context);
                using (DbCommand cmd = DACHelper.CreateCommand(db, FindAllStoredProc, isStoredProc: true))
                {
                    AddFieldIDParam(cmd);
                    SetFieldIdParam(db, cmd, trussLibraryFieldId);

                    AddHashValueParam(cmd);
                    SetHashValueParam(db, cmd, hashValue);

                    AddBlockIDParam(cmd);
                    SetBlockIdParam(db, cmd, blocksID);

                    using (TypedDataReader reader = new TypedDataReader(DACHelper.ExecuteReader(context, db, cmd), false))
                    {
                        return ReadEntities(reader);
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
        /// Inserts many values while reusing one command: parameters are created once, then their
        /// values are overwritten and the command re-executed for each item.
        /// </summary>
        public void PutAll(IEnumerable<TrussLibraryValue> trussLibraryValues)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(context);
                using (DbCommand cmd = DACHelper.CreateCommand(db, InsertStoredProc, isStoredProc: true))
                {
                    // The parameters are added once, outside the loop, because adding them per
                    // item would put duplicate names on the reused command.
                    AddCompositeKeyIdParams(cmd);
                    AddBlockIDParam(cmd);
                    AddValueParams(cmd);

                    // A null sequence makes foreach throw inside the try, so that error is also
                    // processed and rethrown.
                    foreach (TrussLibraryValue trussLibraryValue in trussLibraryValues)
                    {
                        SetCompositeKeyIdParams(db, cmd, trussLibraryValue.TrussLibraryFieldsID, trussLibraryValue.ComponentFilesID);
                        SetBlockIdParam(db, cmd, trussLibraryValue.BlocksId);
                        SetValueParams(db, cmd, trussLibraryValue.StringValue, trussLibraryValue.HashValue);

                        // Each item is executed as its own insert; if one fails, the rows inserted
                        // before it are not undone by this method.
                        DACHelper.ExecuteNonQuery(context, db, cmd);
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
        /// Performs one insert with the same parameter set as a single pass of the PutAll loop.
        /// </summary>
        public void Put(TrussLibraryValue value)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(context);
                using (DbCommand cmd = DACHelper.CreateCommand(db, InsertStoredProc, isStoredProc: true))
                {
                    AddCompositeKeyIdParams(cmd);
                    AddBlockIDParam(cmd);
                    AddValueParams(cmd);

                    SetCompositeKeyIdParams(db, cmd, value.TrussLibraryFieldsID, value.ComponentFilesID);
                    SetBlockIdParam(db, cmd, value.BlocksId);
                    SetValueParams(db, cmd, value.StringValue, value.HashValue);

                    DACHelper.ExecuteNonQuery(context, db, cmd);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Deletes the rows for one component file and block by passing just those two ids to the
        /// delete procedure, without a field id or timestamp.
        /// </summary>
        public void DeleteByComponentFile(Guid componentFileID, Guid blocksID)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(context);

                using (DbCommand cmd = DACHelper.CreateCommand(db, DeleteByComponentFileStoredProc, isStoredProc: true))
                {
                    AddComponentIDParam(cmd);
                    SetComponentIdParam(db, cmd, componentFileID);

                    AddBlockIDParam(cmd);
                    SetBlockIdParam(db, cmd, blocksID);

                    DACHelper.ExecuteNonQuery(context, db, cmd);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Deletes one row identified by field, component file and block ids, also passing the row
        /// version so the procedure receives the timestamp with the key.
        /// </summary>
        public void Delete(Guid trussLibraryFieldID, Guid componentFileID, Guid blocksID, SqlBinary timeStamp)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(context);

                using (DbCommand cmd = DACHelper.CreateCommand(db, DeleteStoredProc, isStoredProc: true))
                {
                    AddCompositeKeyIdParams(cmd);
                    SetCompositeKeyIdParams(db, cmd, trussLibraryFieldID, componentFileID);

                    AddBlockIDParam(cmd);
                    SetBlockIdParam(db, cmd, blocksID);

                    AddTimeStampParam(cmd);
                    // The SqlBinary is handed to SetParameterValue unchanged, as a parameter
                    // declared as DbType.Binary.
                    SetTimeStampParam(db, cmd, timeStamp);

                    DACHelper.ExecuteNonQuery(context, db, cmd);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the first row matching all three ids, or null when none is read; like
        /// GetTrussLibraryValuesForSingleTruss it has no exception handling of its own.
        /// </summary>
        public TrussLibraryValue GetValue(Guid trussLibraryFieldID, Guid componentFileID, Guid blocksID)
        {
            IList<TrussLibraryValue> result = null;
            Database db = DatabaseFactoryWrapper.CreateDatabase(context);

            using (DbCommand cmd = DACHelper.CreateCommand(db, GetValueSqlQuery, isStoredProc: false))
            {
                AddComponentIDParam(cmd);
                SetComponentIdParam(db, cmd, componentFileID);
                AddFieldIDParam(cmd);
                SetFieldIdParam(db, cmd, trussLibraryFieldID);
                AddBlockIDParam(cmd);
                SetBlockIdParam(db, cmd, blocksID);

                using (TypedDataReader reader = new TypedDataReader(DACHelper.ExecuteReader(context, db, cmd), isStoredProc: false))
                {
                    result = ReadEntities(reader);
                }
            }

            TrussLibraryValue trussLibraryValue = null;
            //Guard against null or no data read
            if (result != null && result.Count > 0)
            {
                // Taking element zero means that if the query ever returns several rows, only the
                // first one is returned.
                trussLibraryValue = result[0];
            }

            return trussLibraryValue;
        }

        #endregion

        #region Helper Methods

        #region AddParameter Helpers

        /// <summary>
        /// Adds the component file id and the field id, the two ids that every insert and key-based
        /// delete pass together with the block id.
        /// </summary>
        void AddCompositeKeyIdParams(DbCommand cmd)
        {
            AddComponentIDParam(cmd);
            AddFieldIDParam(cmd);
        }

        void AddComponentIDParam(DbCommand cmd)
        {
            DACHelper.AddCommandParameter(cmd, ComponentFilesIdParam, DbType.Guid);
        }

        void AddFieldIDParam(DbCommand cmd)
        {
            DACHelper.AddCommandParameter(cmd, TrussLibraryFieldsIdParam, DbType.Guid);
        }

        void AddBlockIDParam(DbCommand cmd)
        {
            DACHelper.AddCommandParameter(cmd, BlocksIdParam, DbType.Guid);
        }

        /// <summary>
        /// Adds the Int32 hash parameter and the String value parameter that SetValueParams later
        /// fills.
        /// </summary>
        void AddValueParams(DbCommand cmd)
        {
            AddHashValueParam(cmd);
            DACHelper.AddCommandParameter(cmd, StringValueParam, DbType.String);
        }

        void AddHashValueParam(DbCommand cmd)
        {
            DACHelper.AddCommandParameter(cmd, HashValueParam, DbType.Int32);
        }

        void AddLibraryNameParam(DbCommand cmd)
        {
            DACHelper.AddCommandParameter(cmd, LibraryNameParam, DbType.String);
        }

        #endregion

        #region SetParameter Helpers

        /// <summary>
        /// The Guid arguments come in the order field id then component file id, which is the
        /// reverse of the order in which AddCompositeKeyIdParams adds them, so callers must pass
        /// them in this signature's order.
        /// </summary>
        void SetCompositeKeyIdParams(Database db, DbCommand cmd, Guid fieldID, Guid componentFileID)
        {
            SetComponentIdParam(db, cmd, componentFileID);

            SetFieldIdParam(db, cmd, fieldID);
        }

        void SetFieldIdParam(Database db, DbCommand cmd, Guid fieldID)
        {
            db.SetParameterValue(cmd, TrussLibraryFieldsIdParam, fieldID);
        }

        void SetBlockIdParam(Database db, DbCommand cmd, Guid blocksID)
        {
            db.SetParameterValue(cmd, BlocksIdParam, blocksID);
        }

        void SetComponentIdParam(Database db, DbCommand cmd, Guid componentFileID)
        {
            db.SetParameterValue(cmd, ComponentFilesIdParam, componentFileID);
        }

        void SetValueParams(Database db, DbCommand cmd, string stringValue, int hashValue)
        {
            SetHashValueParam(db, cmd, hashValue);
            // A null string is sent as DBNull.Value so the parameter carries a database null
            // instead of a missing value.
            object value = (object)stringValue ?? DBNull.Value;

            db.SetParameterValue(cmd, StringValueParam, value);
        }

        void SetHashValueParam(Database db, DbCommand cmd, int hashValue)
        {
            db.SetParameterValue(cmd, HashValueParam, hashValue);
        }

        void AddTimeStampParam(DbCommand cmd)
        {
            DACHelper.AddCommandParameter(cmd, TimeStampParam, DbType.Binary);
        }

        /// <summary>
        /// Pairs with AddTimeStampParam; the value is usually the RecordVersion read by
        /// ReadNextTLValueRow and carried on the entity.
        /// </summary>
        void SetTimeStampParam(Database db, DbCommand cmd, SqlBinary timeStamp)
        {
            db.SetParameterValue(cmd, TimeStampParam, timeStamp);
        }

        /// <summary>
        /// Unlike SetValueParams, a null library name is passed as it is, with no conversion to
        /// DBNull.
        /// </summary>
        void SetLibraryNameParam(Database db, DbCommand cmd, string value)
        {
            db.SetParameterValue(cmd, LibraryNameParam, value);
        }

        #endregion

        /// <summary>
        /// Calls ReadNextTLValueRow until it returns null, so a null reader or an empty result both
        /// give an empty list, never null.
        /// </summary>
        List<TrussLibraryValue> ReadEntities(TypedDataReader dataReader)
        {
            List<TrussLibraryValue> result = new List<TrussLibraryValue>();
            TrussLibraryValue current = null;
            while ((current = ReadNextTLValueRow(dataReader)) != null)
            {
                result.Add(current);
            }

            return result;
        }

        /// <summary>
        /// Advances the reader by one row and maps it, returning null when there is no reader or no
        /// further row; that null ends the ReadEntities loop.
        /// </summary>
        TrussLibraryValue ReadNextTLValueRow(TypedDataReader dataReader)
        {
            TrussLibraryValue value = null;
            if (dataReader != null)
            {
                if (!dataReader.Read())
                {
                    return null;
                }

                // Columns are read by name, so any query whose results are mapped here must return
                // these six column names, as SELECT * on the values table does.
                Guid trussLibraryFieldsID = dataReader.GetGuid("TrussLibraryFieldsId");
                Guid componentFilesID = dataReader.GetGuid("ComponentFilesID");
                Guid blocksID = dataReader.GetGuid("BlocksId");
                string stringValue = dataReader.GetString("StringValue");
                int hashValue = dataReader.GetInt32("HashValue");
                // The row version is kept as SqlBinary so it can be handed back unchanged as the
                // timestamp parameter of Delete.
                SqlBinary recordVersion = dataReader.GetTimeStamp("RecordVersion");

                value = new TrussLibraryValue(trussLibraryFieldsID, componentFilesID, blocksID, stringValue, hashValue, recordVersion);
            }

            return value;
        }

        /// <summary>
        /// Collects StringValue strings until ReadNextString returns null; since null also marks
        /// the end, a row whose value reads as null stops the collection early.
        /// </summary>
        private List<string> ReadStrings(TypedDataReader dataReader)
        {
            var result = new List<string>();
            string current = null;
            while ((current = ReadNextString(dataReader)) != null)
            {
                result.Add(current);
            }

            return result;
        }

        /// <summary>
        /// Returns null both when there is no reader and when Read finds no further row; otherwise
        /// it returns the current row's StringValue.
        /// </summary>
        string ReadNextString(TypedDataReader dataReader)
        {
            string value = null;
            if (dataReader != null)
            {
                if (!dataReader.Read())
                {
                    return null;
                }

                value = dataReader.GetString("StringValue");
            }

            return value;
        }

        #endregion

    }
}
