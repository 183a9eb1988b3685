/*
 * Reads and writes numbering-system rows in BusinessMgmt.NumberingSystems, and wraps the stored
 * procedures that generate sequence numbers, record reference numbers, keep sequence counters per
 * owner and manage a pool of unused sequences. The overrides supply the SQL text, the parameter
 * filling and the row-to-entity mapping that the RootEntityDAC base uses for its get, insert,
 * update and delete operations, so those members must stay consistent with each other and with the
 * column names. The remaining methods each create a Database, build one command, run it, and read
 * either an output parameter or the first row of a result set. All of them hand any exception to
 * ExceptionHelper and then rethrow it. The only fields are constants, so instances hold no
 * per-call state. Any ordering between the sequence and reference calls is left to the callers.
 */
namespace LormeNix.Administration.DataAccess.SystemConfiguration
{
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlTypes;

    using Microsoft.Practices.EnterpriseLibrary.Data;

    using LormeNix.Infrastructure.DAC;
    using LormeNix.Foundation.Core.Exceptions;
    using LormeNix.Administration.BusinessEntities.SystemConfiguration;
    using LormeNix.Administration.BusinessEntities;
    using LormeNix.Infrastructure.BusinessEntities;
    #endregion

    /// <summary>
    /// This class implements methods defined in abstract class RootEntityDAC to provide data services for
    /// the NumberingSystem business entity.
    /// </summary>
    public sealed class NumberingSystemDAC : RootEntityDAC<NumberingSystem>
    {
        #region Fields

        #region Column & Parameter Names

        /// <summary>
        /// Primary-key column name, returned by GetIdColumnName and read by CreateEntity; both
        /// select statements must return a column with exactly this name.
        /// </summary>
        private const string _idColumnName = "NumberingSystemsID";

        #endregion

        #region Sql Command Text

        private const string _selectAllNumberingSystemIdsByBlockSql =
            @"
         SELECT [NumberingSystemsID]
         FROM [BusinessMgmt].[NumberingSystems]
         WHERE [BlocksID] = @p_BlocksID";

        /// <summary>
        /// Selects the all command text to query by configuration block id.
        /// </summary>
        private const string _selectAllNumberingSystemByBlockIdSql =
            @"
         SELECT
            [NumberingSystemsID],
            [Threshold],
            [SequenceLength],
            [AlphaLength],
            [StartFromNumeric],
            [StartFromAlpha],
            [IsCalendarYear],
            [SchemeType],
            [CyclingFrequencyOwner],
            [CyclingFrequency],
            [CategoryType],
            [BlocksID],
            [NumberingMethod],
            [UniquenessLevel],
            [IsNumericSequence],
            [RecordVersion],
            [SuppressLeftSequencePadding]
         FROM [BusinessMgmt].[NumberingSystems]
         WHERE [BlocksID] = @p_BlocksID";

        /// <summary>
        /// Selects the base command text to query.
        /// </summary>
        private const string _selectByIdSql =
            @"
         SELECT
            [NumberingSystemsID],
            [Threshold],
            [SequenceLength],
            [AlphaLength],
            [StartFromNumeric],
            [StartFromAlpha],
            [IsCalendarYear],
            [SchemeType],
            [CyclingFrequencyOwner],
            [CyclingFrequency],
            [CategoryType],
            [BlocksID],
            [NumberingMethod],
            [UniquenessLevel],
            [IsNumericSequence],
            [RecordVersion],
            [SuppressLeftSequencePadding]
         FROM [BusinessMgmt].[NumberingSystems]
         WHERE [NumberingSystemsID] = @p_NumberingSystemsID";

        /// <summary>
        /// Selects used to retrieve the command text used for Update
        /// </summary>
        private const string _updateSql =
            @"
         UPDATE [BusinessMgmt].[NumberingSystems]
         SET
	         [Threshold] = @p_Threshold,
	         [SequenceLength] = @p_SequenceLength,
            [AlphaLength] = @p_AlphaLength,
	         [StartFromNumeric] = @p_StartFromNumeric,
            [StartFromAlpha] = @p_StartFromAlpha,
	         [IsCalendarYear] = @p_IsCalendarYear,
	         [SchemeType] = @p_SchemeType,
            [CyclingFrequencyOwner] = @p_CyclingFrequencyOwner,
	         [CyclingFrequency] = @p_CyclingFrequency,
	         [CategoryType] = @p_CategoryType,
            [NumberingMethod] = @p_NumberingMethod,
            [UniquenessLevel] = @p_UniquenessLevel,
            [IsNumericSequence] = @p_IsNumericSequence,
            [SuppressLeftSequencePadding] = @p_SuppressLeftSequencePadding
         OUTPUT INSERTED.RecordVersion
         WHERE
            [NumberingSystemsID] = @p_NumberingSystemsID
            AND [RecordVersion] = @p_TimeStamp";

        /// <summary>
        /// Selects used to retrieve the command text used for Insert
        /// </summary>
        private const string _insertSql =
            @"
         IF @p_BlocksID = '{00000000-0000-0000-0000-000000000000}' SET @p_BlocksID = NULL;
         INSERT [BusinessMgmt].[NumberingSystems]
         (
            [NumberingSystemsID],
            [Threshold],
            [SequenceLength],
            [AlphaLength],
            [StartFromNumeric],
            [StartFromAlpha],
            [SchemeType],
            [CyclingFrequencyOwner],
            [CyclingFrequency],
            [CategoryType],
            [BlocksID],
            [IsCalendarYear],
            [NumberingMethod],
            [UniquenessLevel],
            [IsNumericSequence],
            [SuppressLeftSequencePadding],
            [CreatedDate]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_NumberingSystemsID,
            @p_Threshold,
            @p_SequenceLength,
            @p_AlphaLength,
            @p_StartFromNumeric,
            @p_StartFromAlpha,
            @p_SchemeType,
            @p_CyclingFrequencyOwner,
            @p_CyclingFrequency,
            @p_CategoryType,
            @p_BlocksID,
            @p_IsCalendarYear,
            @p_NumberingMethod,
            @p_UniquenessLevel,
            @p_IsNumericSequence,
            @p_SuppressLeftSequencePadding,
            GETDATE()
         )";

        /// <summary>
        /// Delete procedure
        /// </summary>
        private const string _deleteStoredProcedureSql = "[LormeNix].[Del_NumberingSystems]";

        private const string _generateSequenceNumberSQL = "[LormeNix].[Get_GeneratedSequenceCounter]";

        private const string _saveUniqueReferenceNumber = "[LormeNix].[Save_UniqueReference]";

        /// <summary>
        /// Procedure used by SaveUsedReferencesOwner to attach an owner id to a reference number
        /// under a uniqueness level.
        /// </summary>
        private const string _saveUsedReferenceOwnerSQL = "[LormeNix].[Update_UsedReferenceOwner]";

        /// <summary>
        /// Procedure used by DeleteSequenceCounter; it is keyed by the numbering system id alone,
        /// whereas the ByOwner variant also takes an owner id.
        /// </summary>
        private const string _deleteSequenceCounterSQL = "[LormeNix].[Del_ManageNumberingSystems]";

        /// <summary>
        /// Procedure used by SaveSequenceCounterCurrentAlpha, called with the numbering system id
        /// and an alpha length.
        /// </summary>
        private const string _saveSequenceCounterCurrentAlphaSQL = "[LormeNix].[Save_ManageNumberingSystems]";

        /// <summary>
        /// Procedure used by GetSequenceCounter; its first row must carry CurrentAlpha and
        /// CurrentNumber columns.
        /// </summary>
        private const string _getSequenceCounterSQL = "[LormeNix].[Get_ManageNumberingSystems]";

        private const string _deleteUnusedSequencesSQL = "[LormeNix].[Del_UnusedSequences]";

        /// <summary>
        /// Procedure used by AddSequenceNumberToUnusedPool.
        /// </summary>
        private const string _saveUnusedSequenceNumberSQL = "[LormeNix].[Save_UnusedSequences]";

        /// <summary>
        /// Procedure used by DeleteUsedReference.
        /// </summary>
        private const string _deleteUsedReferencesSQL = "[LormeNix].[Del_UsedReferences]";

        /// <summary>
        /// Procedure used by GetPreviousStatusReference; only the ReferenceNo column of its first
        /// row is read.
        /// </summary>
        private const string _getPreviousStatusReferenceByOwnerIdSQL = "[LormeNix].[Get_PreviousStatusReferenceNumberByOwnerId]";

        /// <summary>
        /// Procedure used by GetGeneratedSequence; only the SequenceNo column of its first row is
        /// read.
        /// </summary>
        private const string _getGeneratedSequenceByOwnerIdSQL = "[LormeNix].[Get_GeneratedSequenceNumberByOwnerId]";

        /// <summary>
        /// Procedure used by CopySequenceCounterByOwner.
        /// </summary>
        private const string _copySequenceCounterByOwnerSQL = "[LormeNix].[Copy_ManageNumberingSystemsByOwner]";

        /// <summary>
        /// Procedure used by DeleteSequenceCounterByOwner.
        /// </summary>
        private const string _deleteSequenceCounterByOwnerSQL = "[LormeNix].[Del_ManageNumberingSystemsByOwner]";

        /// <summary>
        /// Procedure used by the second GetSequenceNumber overload; only the SequenceNo column of
        /// its first row is read.
        /// </summary>
        private const string _getSequenceNumberById = "[LormeNix].[Get_SequenceNumberByIds]";

        /// <summary>
        /// Procedure used by GetSourceSequenceNo.
        /// </summary>
        private const string _getSourceSequenceNoSQL = "[LormeNix].[Get_SourceSequenceNo]";

        private const string _getUnusedSequencesSQL =
          @"
         SELECT [Sequence]
         FROM [BusinessMgmt].[UnusedSequences]
         WHERE
            [NumberingSystemsId] = @p_numberingSystemsId
            AND [OwnerId] = @p_configurationBlockId";


        #endregion

        #endregion

        /// <summary>
        /// Property contains Stored Procedure Name to delete an entity.
        /// </summary>
        protected override string DeleteStoredProcedureName
        {
            // Procedure name the base class runs for deletes; its parameters come from
            // FillDeleteStoredProcedureParameters.
            get { return _deleteStoredProcedureSql; }
        }

        /// <summary>
        /// Gets the numbering systems by configuration block.
        /// </summary>
        /// <param name="blockId">The configuration block id.</param>
        public List<NumberingSystem> GetNumberingSystemsByConfigurationBlock(Guid blockId)
        {
            // The list is created before the try block, so a block with no numbering systems
            // yields an empty list, never null.
            List<NumberingSystem> configurationBlocks = new List<NumberingSystem>();

            try
            {
                // A new Database object is created on each call; the instance keeps no connection
                // between calls.
                Database db = this.CreateDatabase();

                // The false flag is passed wherever the text is inline SQL, as here; calls that
                // pass a procedure name pass true.
                using (DbCommand cmd = DACHelper.CreateCommand(db, _selectAllNumberingSystemByBlockIdSql, false, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@p_BlocksID", DbType.Guid, blockId);

                    // The reader sits in a using block, so it is disposed even when CreateEntity
                    // throws part-way through the loop.
                    using (TypedDataReader dataReader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        NumberingSystem numberingSystem = null;

                        while (dataReader.Read())
                        {
                            // Rows are mapped by the same CreateEntity used for the by-id query,
                            // so this SELECT must return every column CreateEntity reads.
                            numberingSystem = CreateEntity(dataReader);
                            configurationBlocks.Add(numberingSystem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is passed to ExceptionHelper first, and then the bare throw
                // rethrows the original exception with its stack trace intact. Every data method
                // below follows the same pattern, so callers still receive the failure.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            // The query has no ORDER BY, so the order of the list is whatever order the database
            // returns the rows in.
            return configurationBlocks;
        }

        #region CrudOperation - FillParams

        /// <summary>
        /// Fills the Entity Query command params.
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="dbCommand">The db command.</param>
        /// <param name="id">The id.</param>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            // The name must match @p_NumberingSystemsID in _selectByIdSql, the text returned by
            // GetEntityQueryStatement.
            DACHelper.AddCommandParameter(dbCommand, "@p_NumberingSystemsID", DbType.Guid, id);
        }

        /// <summary>
        /// Fills the Ids Query command params.
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="dbCommand">The db command.</param>
        /// <param name="parentType">The parent entity type.</param>
        /// <param name="parentId">The parent id.</param>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            // parentType is not consulted; the parent id is always bound as a block id, matching
            // the only ids query this class returns.
            DACHelper.AddCommandParameter(dbCommand, "@p_BlocksID", DbType.Guid, parentId);
        }

        /// <summary>
        /// Fills the update command params.
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="dbCommand">The db command.</param>
        /// <param name="entity">The numbering system.</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, NumberingSystem entity)
        {
            // The update reuses the whole insert parameter set, so a column added to both
            // statements needs adding only in FillInsertCommandParams. BlocksID is not in the
            // update's SET list, so an update never moves a numbering system to another block.
            FillInsertCommandParams(ref db, ref dbCommand, entity);

            // @p_TimeStamp is compared with RecordVersion in the update's WHERE clause. If the row
            // changed after the entity was read, the versions differ, no row is updated and the
            // OUTPUT clause returns nothing.
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        /// Fills the insert command params.
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="dbCommand">The db command.</param>
        /// <param name="entity">The numbering system.</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, NumberingSystem entity)
        {
            // Each enum is cast to byte to match its DbType.Byte parameter, and CreateEntity turns
            // the stored values back into enums with GetEnum, so the enum values must fit in a
            // byte.
            DACHelper.AddCommandParameter(dbCommand, "@p_NumberingSystemsID", DbType.Guid, entity.Id);
            // Threshold is written as a Decimal, while CreateEntity reads the column back with
            // GetFloat and casts the result to decimal.
            DACHelper.AddCommandParameter(dbCommand, "@p_Threshold", DbType.Decimal, entity.Threshold);
            DACHelper.AddCommandParameter(dbCommand, "@p_SequenceLength", DbType.Byte, entity.SequenceLength);
            DACHelper.AddCommandParameter(dbCommand, "@p_AlphaLength", DbType.Byte, entity.AlphaLength);
            DACHelper.AddCommandParameter(dbCommand, "@p_StartFromNumeric", DbType.Decimal, entity.StartFromNumeric);
            DACHelper.AddCommandParameter(dbCommand, "@p_StartFromAlpha", DbType.String, entity.StartFromAlpha);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsCalendarYear", DbType.Boolean, entity.IsCalendarYear);
            DACHelper.AddCommandParameter(dbCommand, "@p_SchemeType", DbType.Byte, (byte)entity.SchemeType);
            DACHelper.AddCommandParameter(dbCommand, "@p_CyclingFrequencyOwner", DbType.Byte, entity.CyclingFrequencyOwner);
            DACHelper.AddCommandParameter(dbCommand, "@p_CyclingFrequency", DbType.Byte, entity.CyclingFrequency);
            DACHelper.AddCommandParameter(dbCommand, "@p_CategoryType", DbType.Byte, (byte)entity.CategoryType);
            // The owning configuration block. It is written only on insert, because the update
            // statement leaves BlocksID unchanged.
            DACHelper.AddCommandParameter(dbCommand, "@p_BlocksID", DbType.Guid, entity.ConfigurationBlockId);
            DACHelper.AddCommandParameter(dbCommand, "@p_NumberingMethod", DbType.Byte, (byte)entity.NumberingMethod);
            DACHelper.AddCommandParameter(dbCommand, "@p_UniquenessLevel", DbType.Byte, (byte)entity.UniquenessLevel);
            // The NumeringSystemSequenceType enum is stored in the IsNumericSequence column as a
            // byte, and CreateEntity reads it back as that enum.
            DACHelper.AddCommandParameter(dbCommand, "@p_IsNumericSequence", DbType.Byte, (byte)entity.NumeringSystemSequenceType);
            // CreateEntity reads this column into its isZeroPadded local and passes it as the last
            // constructor argument.
            DACHelper.AddCommandParameter(dbCommand, "@p_SuppressLeftSequencePadding", DbType.Boolean, entity.SuppressLeftSequencePadding);

        }

        /// <summary>
        /// Fills the delete stored procedure parameters.
        /// </summary>
        /// <param name="db">The database connection.</param>
        /// <param name="dbCommand">The DbCommand.</param>
        /// <param name="id">The id.</param>
        /// <param name="timeStamp">The time stamp.</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            // These procedure parameter names have no p_ prefix, unlike the parameters of the
            // inline statements. The caller's row version is sent alongside the key.
            DACHelper.AddCommandParameter(dbCommand, "@NumberingSystemsID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);

        }
        #endregion

        #region CrudOperation - GetStatement

        /// <summary>
        /// Gets the Sql statement text to query.
        /// </summary>
        protected override string GetEntityQueryStatement()
        {
            // The by-id query. Its single row is mapped by CreateEntity, so it selects the same
            // columns as the by-block query.
            return _selectByIdSql;
        }

        /// <summary>
        /// Gets the Sql statement text to query for the Ids.
        /// </summary>
        /// <param name="parentType">The Type of the parent entity for whom child Ids are queried.</param>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            // The same block-scoped ids query is returned whatever parentType is.
            return _selectAllNumberingSystemIdsByBlockSql;
        }

        /// <summary>
        /// Gets the name of the PrimaryKey column.
        /// </summary>
        protected override string GetIdColumnName()
        {
            // Returned to the base class as the key column name; it is the same constant
            // CreateEntity reads the id from.
            return _idColumnName;
        }

        /// <summary>
        /// Gets the Sql statement text to update.
        /// </summary>
        protected override string GetUpdateStatement()
        {
            // The update statement returns INSERTED.RecordVersion, which is the row's new version,
            // and its WHERE clause makes the write depend on the caller's version still matching.
            return _updateSql;
        }


        /// <summary>
        /// Gets the Sql statement text to insert.
        /// </summary>
        protected override string GetInsertStatement()
        {
            // On insert the server sets CreatedDate with GETDATE() and generates RecordVersion,
            // which the OUTPUT clause returns; neither value is supplied as a parameter.
            return _insertSql;
        }

        #endregion

        #region CrudOperation - CreateEntity
        /// <summary>
        /// Creates the numbering system entity.
        /// </summary>
        /// <param name="dataReader">The typed reader.</param>
        protected override NumberingSystem CreateEntity(TypedDataReader dataReader)
        {
            // Columns are read by name, so their order in the SELECT does not matter, but every
            // name read here must be selected by both _selectByIdSql and
            // _selectAllNumberingSystemByBlockIdSql.
            Guid id = dataReader.GetGuid(_idColumnName);
            // The threshold is read as a float and then cast to decimal, while inserts and updates
            // write it as a Decimal parameter.
            decimal threshold = (decimal)dataReader.GetFloat("Threshold");
            Byte numberLength = (byte)dataReader.GetByte("SequenceLength");
            Byte characterLength = (byte)dataReader.GetByte("AlphaLength");
            decimal startFromNumeric = (decimal)dataReader.GetDecimal("StartFromNumeric");
            string startFromAlpha = (string)dataReader.GetString("StartFromAlpha");
            bool isCalendarYear = (bool)dataReader.GetBoolean("IsCalendarYear");
            // The SuppressLeftSequencePadding column is read into isZeroPadded, which goes to the
            // constructor as its final argument.
            bool isZeroPadded = dataReader.GetBoolean("SuppressLeftSequencePadding");
            // GetEnum turns each stored byte column back into the enum that
            // FillInsertCommandParams cast to byte.
            NumberingScheme numberingScheme = (NumberingScheme)dataReader.GetEnum<NumberingScheme>("SchemeType");
            CyclingFrequencyOwner cyclingFrequencyOwner = (CyclingFrequencyOwner)dataReader.GetEnum<CyclingFrequencyOwner>("CyclingFrequencyOwner");
            CyclingFrequency cyclingFrequency = (CyclingFrequency)dataReader.GetEnum<CyclingFrequency>("CyclingFrequency");
            CategoryType categoryType = (CategoryType)dataReader.GetEnum<CategoryType>("CategoryType");
            Guid configurationBlockid = dataReader.GetGuid("BlocksID");
            NumberingMethod numberingMethod = (NumberingMethod)dataReader.GetEnum<NumberingMethod>("NumberingMethod");
            NumberingSystemUniquenessLevel uniquenessLevel = (NumberingSystemUniquenessLevel)dataReader.GetEnum<NumberingSystemUniquenessLevel>("UniquenessLevel");
            NumberingSystemSequenceType numberingSystemSequenceType = (NumberingSystemSequenceType)dataReader.GetEnum<NumberingSystemSequenceType>("IsNumericSequence");
            // The RecordVersion value is kept as SqlBinary. It is what FillUpdateCommandParams
            // later sends as @p_TimeStamp and what a delete passes as PrimaryKeyTimeStamp.
            SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");

            // The arguments are positional and must follow the NumberingSystem constructor's
            // order: timeStamp comes second to last and isZeroPadded last.
            NumberingSystem numberingSystem = new NumberingSystem(id, threshold, numberLength, characterLength, startFromNumeric, startFromAlpha, isCalendarYear, numberingScheme, cyclingFrequencyOwner, cyclingFrequency, categoryType, configurationBlockid, numberingMethod, uniquenessLevel, numberingSystemSequenceType, timeStamp, isZeroPadded);
            return numberingSystem;
        }


        public string GetSequenceNumber(Guid numberingSystemsId, Guid ownerId, bool isStructureGroup)
        {
            string sequence = string.Empty;
            try
            {
                Database db = this.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, _generateSequenceNumberSQL, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@NumberingSystemsId", DbType.Guid, numberingSystemsId);
                    DACHelper.AddCommandParameter(cmd, "@OwnerId", DbType.Guid, ownerId);
                    DACHelper.AddCommandParameter(cmd, "@IsStructureGroup", DbType.Boolean, isStructureGroup);
                    // A string output parameter needs an explicit Size; at 100 characters, that is
                    // the longest sequence value this method can receive.
                    DbParameter pSequence = DACHelper.AddCommandParameter(cmd, "@Sequence", DbType.String);
                    pSequence.Direction = ParameterDirection.Output;
                    pSequence.Size = 100;
                    // The output value is only available after the command has finished, so it is
                    // read after ExecuteNonQuery returns.
                    ExecuteNonQuery(db, cmd);
                    // The output value is converted with ToString instead of being cast, so the
                    // method returns a string whatever type the provider hands back.
                    sequence = db.GetParameterValue(cmd, "@Sequence").ToString();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return sequence;
        }

        public bool SaveUniqueReference(Guid uniquenessLevelId, long? ownerId, string referenceNumber, string sequenceNumber, CategoryType categoryType, Guid? transactionStatusesId)
        {
            bool isUnique = false;
            try
            {
                Database db = this.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, _saveUniqueReferenceNumber, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@UniqueLevelId", DbType.Guid, uniquenessLevelId);
                    // When ownerId is null, the @Owner_Id parameter is left off the command
                    // entirely, so the procedure runs without it.
                    if (ownerId != null)
                    {
                        DACHelper.AddCommandParameter(cmd, "@Owner_Id", DbType.Int64, (long)ownerId);
                    }
                    DACHelper.AddCommandParameter(cmd, "@ReferenceNo", DbType.String, referenceNumber);
                    DACHelper.AddCommandParameter(cmd, "@SequenceNo", DbType.String, sequenceNumber);
                    DACHelper.AddCommandParameter(cmd, "@CategoryType", DbType.Byte, (byte)categoryType);
                    // Unlike the owner id, the transaction status id is always added, even when it
                    // is null.
                    DACHelper.AddCommandParameter(cmd, "@TransactionStatusesId", DbType.Guid, transactionStatusesId);
                    DbParameter pSequence = DACHelper.AddCommandParameter(cmd, "@IsUnique", DbType.Boolean);
                    pSequence.Direction = ParameterDirection.Output;
                    ExecuteNonQuery(db, cmd);
                    // The output is cast directly to bool, so the procedure must assign @IsUnique;
                    // a DBNull value would make the cast throw InvalidCastException.
                    isUnique = (bool)db.GetParameterValue(cmd, "@IsUnique");
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return isUnique;
        }

        /// <summary>
        /// Attaches a numeric owner id to a reference number under a uniqueness level and category;
        /// nothing is returned.
        /// </summary>
        public void SaveUsedReferencesOwner(Guid uniquenessLevelId, long ownerId, CategoryType categoryType, string reference, Guid? transactionStatusesId)
        {
            try
            {
                Database db = this.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, _saveUsedReferenceOwnerSQL, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@UniqueLevelId", DbType.Guid, uniquenessLevelId);
                    DACHelper.AddCommandParameter(cmd, "@Owner_Id", DbType.Int64, ownerId);
                    DACHelper.AddCommandParameter(cmd, "@CategoryType", DbType.Byte, (byte)categoryType);
                    // The status id is added only when it has a value. When it is null, the
                    // parameter is left off the command.
                    if (transactionStatusesId != null)
                    {
                        DACHelper.AddCommandParameter(cmd, "@TransactionStatusesId", DbType.Guid, transactionStatusesId);
                    }
                    DACHelper.AddCommandParameter(cmd, "@ReferenceNo", DbType.String, reference);
                    ExecuteNonQuery(db, cmd);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Clears the counter through a procedure keyed only by the numbering system id, unlike
        /// DeleteSequenceCounterByOwner, which also takes an owner.
        /// </summary>
        public void DeleteSequenceCounter(System.Guid numberingSystemId)
        {
            try
            {
                Database db = this.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, _deleteSequenceCounterSQL, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@NumberingSystemsId", DbType.Guid, numberingSystemId);
                    ExecuteNonQuery(db, cmd);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Sends the numbering system id and an alpha length to the counter-saving procedure;
        /// nothing is read back.
        /// </summary>
        public void SaveSequenceCounterCurrentAlpha(Guid numberingSystemId, byte alphaLength)
        {
            try
            {
                Database db = this.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, _saveSequenceCounterCurrentAlphaSQL, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@NumberingSystemsId", DbType.Guid, numberingSystemId);
                    DACHelper.AddCommandParameter(cmd, "@AlphaLength", DbType.Byte, alphaLength);
                    ExecuteNonQuery(db, cmd);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Declared as object but returns either a two-element object[] or null when the procedure
        /// returns no row, so callers must cast the result and check it for null.
        /// </summary>
        internal object GetSequenceCounter(System.Guid numberingSystemId)
        {
            try
            {
                Database db = this.CreateDatabase();

                using (DbCommand cmd = DACHelper.CreateCommand(db, _getSequenceCounterSQL, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@NumberingSystemsId", DbType.Guid, numberingSystemId);
                    using (TypedDataReader dataReader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        if (dataReader.Read())
                        {
                            // Element 0 is the CurrentAlpha string and element 1 the CurrentNumber
                            // decimal; for example, a row with "AB" and 42 gives { "AB", 42m }.
                            // Returning inside the using blocks still disposes the reader and the
                            // command.
                            return new object[] { dataReader.GetString("CurrentAlpha"), dataReader.GetDecimal("CurrentNumber") };
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            // Reached only when the reader had no first row.
            return null;
        }

        /// <summary>
        /// Sends a sequence number with its reference number, owner, cycling-frequency owner,
        /// uniqueness level and category to the unused-pool procedure.
        /// </summary>
        internal void AddSequenceNumberToUnusedPool(System.Guid numberingSystemsId, long? entityId, System.Guid cyclingFrequencyOwnerId, string sequenceNumber, string referenceNumber, Guid? transactionStatusesID, Guid uniqueLevelId, CategoryType categoryType)
        {
            try
            {
                Database db = this.CreateDatabase();

                using (DbCommand cmd = DACHelper.CreateCommand(db, _saveUnusedSequenceNumberSQL, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@NumberingSystemsId", DbType.Guid, numberingSystemsId);
                    // The nullable entityId is added as given, whereas SaveUniqueReference leaves
                    // @Owner_Id off when the owner is null.
                    DACHelper.AddCommandParameter(cmd, "@Owner_Id", DbType.Int64, entityId);
                    DACHelper.AddCommandParameter(cmd, "@SequenceNumber", DbType.String, sequenceNumber);
                    DACHelper.AddCommandParameter(cmd, "@CyclingFreqOwnerId", DbType.Guid, cyclingFrequencyOwnerId);
                    DACHelper.AddCommandParameter(cmd, "@ReferenceNumber", DbType.String, referenceNumber);
                    DACHelper.AddCommandParameter(cmd, "@UniqueLevelId", DbType.Guid, uniqueLevelId);
                    // categoryType is passed as the enum itself with DbType.Byte, whereas most
                    // other methods here cast it to byte first.
                    DACHelper.AddCommandParameter(cmd, "@CategoryType", DbType.Byte, categoryType);
                    if (transactionStatusesID != null)
                    {
                        // The nullable id is unwrapped only after the null check, so a null status
                        // id leaves the parameter off the command.
                        DACHelper.AddCommandParameter(cmd, "@TransactionStatusesID", DbType.Guid, (Guid)transactionStatusesID);
                    }
                    ExecuteNonQuery(db, cmd);
                }

            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Removes a recorded reference number for a uniqueness level and category, optionally
        /// narrowed by a transaction status id.
        /// </summary>
        internal void DeleteUsedReference(Guid uniquenessLevelId, Guid? transactionStatusesID, string referenceNumber, CategoryType categoryType)
        {
            try
            {
                Database db = this.CreateDatabase();

                using (DbCommand cmd = DACHelper.CreateCommand(db, _deleteUsedReferencesSQL, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@UniqueLevelId", DbType.Guid, uniquenessLevelId);
                    DACHelper.AddCommandParameter(cmd, "@ReferenceNo", DbType.String, referenceNumber);
                    DACHelper.AddCommandParameter(cmd, "@CategoryType", DbType.Byte, categoryType);
                    if (transactionStatusesID != null)
                    {
                        DACHelper.AddCommandParameter(cmd, "@TransactionStatusesID", DbType.Guid, (Guid)transactionStatusesID);
                    }
                    ExecuteNonQuery(db, cmd);
                }

            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Internal overload that passes only the numbering system id to the shared procedure.
        /// </summary>
        internal void DeleteUnusedSequences(System.Guid numberingSystemsId)
        {
            try
            {
                Database db = this.CreateDatabase();

                using (DbCommand cmd = DACHelper.CreateCommand(db, _deleteUnusedSequencesSQL, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@NumberingSystemsId", DbType.Guid, numberingSystemsId);
                    ExecuteNonQuery(db, cmd);
                }

            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        public void DeleteUnusedSequences(System.Guid numberingSystemsId, System.Guid ownerId)
        {
            try
            {
                Database db = this.CreateDatabase();

                using (DbCommand cmd = DACHelper.CreateCommand(db, _deleteUnusedSequencesSQL, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@NumberingSystemsId", DbType.Guid, numberingSystemsId);
                    DACHelper.AddCommandParameter(cmd, "@OwnerId", DbType.Guid, ownerId);
                    ExecuteNonQuery(db, cmd);
                }

            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the ReferenceNo of the first row for the owner and status, or an empty string
        /// when the procedure returns no row.
        /// </summary>
        internal string GetPreviousStatusReference(long ownerId, Guid transactionStatusesId)
        {
            try
            {
                Database db = this.CreateDatabase();

                using (DbCommand cmd = DACHelper.CreateCommand(db, _getPreviousStatusReferenceByOwnerIdSQL, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@Owner_Id", DbType.Int64, ownerId);
                    DACHelper.AddCommandParameter(cmd, "@TransactionStatusesId", DbType.Guid, transactionStatusesId);
                    using (TypedDataReader dataReader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        if (dataReader.Read())
                        {
                            return dataReader.GetString("ReferenceNo");
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the SequenceNo of the first row for the owner and status, or an empty string
        /// when the procedure returns no row.
        /// </summary>
        internal string GetGeneratedSequence(long ownerId, Guid transactionStatusesId)
        {
            try
            {
                Database db = this.CreateDatabase();

                using (DbCommand cmd = DACHelper.CreateCommand(db, _getGeneratedSequenceByOwnerIdSQL, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@Owner_Id", DbType.Int64, ownerId);
                    DACHelper.AddCommandParameter(cmd, "@TransactionStatusesId", DbType.Guid, transactionStatusesId);
                    using (TypedDataReader dataReader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        if (dataReader.Read())
                        {
                            return dataReader.GetString("SequenceNo");
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return string.Empty;
        }

        /// <summary>
        /// Looks up the sequence number recorded for a reference number within a uniqueness level
        /// and category; it returns an empty string when there is no row.
        /// </summary>
        internal string GetSourceSequenceNo(Guid uniquenessLevelId, CategoryType categoryType, string referenceNumber)
        {
            try
            {
                Database db = this.CreateDatabase();

                using (DbCommand cmd = DACHelper.CreateCommand(db, _getSourceSequenceNoSQL, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@UniqueLevelId", DbType.Guid, uniquenessLevelId);
                    DACHelper.AddCommandParameter(cmd, "@CategoryType", DbType.Byte, (byte)categoryType);
                    DACHelper.AddCommandParameter(cmd, "@ReferenceNo", DbType.String, referenceNumber);

                    using (TypedDataReader dataReader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        if (dataReader.Read())
                        {
                            return dataReader.GetString("SequenceNo");
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns one Sequence value from the unused pool for the numbering system and the given
        /// id (matched against OwnerId), or an empty string when none is found.
        /// </summary>
        internal string GetUnusedSequences(Guid numberingSystemsId, Guid configurationBlockId)
        {
            try
            {
                Database db = this.CreateDatabase();

                using (DbCommand cmd = DACHelper.CreateCommand(db, _getUnusedSequencesSQL, false, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@p_numberingSystemsId", DbType.Guid, numberingSystemsId);
                    DACHelper.AddCommandParameter(cmd, "@p_configurationBlockId", DbType.Guid, configurationBlockId);

                    using (TypedDataReader dataReader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        if (dataReader.Read())
                        {
                            // Only the first row is read, so at most one pooled sequence comes
                            // back per call, even when several match.
                            return dataReader.GetString("Sequence");
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return string.Empty;
        }

        /// <summary>
        /// Hands the numbering system id and both owner ids to the copy procedure; the order of
        /// fromOwnerId and toOwnerId matters.
        /// </summary>
        public void CopySequenceCounterByOwner(System.Guid numberingSystemId, Guid fromOwnerId, Guid toOwnerId)
        {
            try
            {
                Database db = this.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, _copySequenceCounterByOwnerSQL, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@NumberingSystemsId", DbType.Guid, numberingSystemId);
                    DACHelper.AddCommandParameter(cmd, "@FromOwnerId", DbType.Guid, fromOwnerId);
                    DACHelper.AddCommandParameter(cmd, "@ToOwnerId", DbType.Guid, toOwnerId);

                    ExecuteNonQuery(db, cmd);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

        }

        /// <summary>
        /// Counterpart of DeleteSequenceCounter that also sends an owner id to a separate
        /// procedure.
        /// </summary>
        public void DeleteSequenceCounterByOwner(System.Guid numberingSystemId, Guid ownerId)
        {
            try
            {
                Database db = this.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, _deleteSequenceCounterByOwnerSQL, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@NumberingSystemsId", DbType.Guid, numberingSystemId);
                    DACHelper.AddCommandParameter(cmd, "@OwnerId", DbType.Guid, ownerId);
                    ExecuteNonQuery(db, cmd);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// This overload differs from the generating one by its parameter types: it takes a
        /// uniqueness level, a numeric owner and a category, and reads SequenceNo from the first
        /// row instead of an output parameter.
        /// </summary>
        public string GetSequenceNumber(Guid uniqueLevelId, long ownerId, CategoryType categoryType)
        {
            string sequenceNumber = string.Empty;
            try
            {
                Database db = this.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, _getSequenceNumberById, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@UniqueLevelId", DbType.Guid, uniqueLevelId);
                    DACHelper.AddCommandParameter(cmd, "@Owner_Id", DbType.Int64, ownerId);
                    // categoryType is passed as the enum with DbType.Byte, without the byte cast
                    // used elsewhere.
                    DACHelper.AddCommandParameter(cmd, "@CategoryType", DbType.Byte, categoryType);
                    using (TypedDataReader dataReader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        if (dataReader.Read())
                        {
                            sequenceNumber = dataReader.GetString("SequenceNo");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            // If no row was read, the method returns the string.Empty set before the try block.
            return sequenceNumber;
        }

        #endregion

    }
}
