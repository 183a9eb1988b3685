using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.DataAccess.ProjectsAssociatesProvider;
using LormeNix.Common.ConfigurationBlockComponent.DataAccess;
using LormeNix.Infrastructure.DAC;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;

namespace LormeNix.Administration.DataAccess.OperationsCostsManagement
{
    /// <summary>
    /// This class handles all database CRUD operations for the Tax rate groups.
    /// </summary>
    public sealed class TaxRateGroupDAC : ConfigurationBlockItemDAC<TaxRateGroup>, IChildrenOfMasterContainerDAC, IAssociatesProviderDAC
    {
        #region Constants

        private const string _getTaxRateGroupForFacilityStoredProc = @"EXEC [LormeNix].[Get_TaxRateGroupsByFacilityId] @p_FacilityId";

        #region Property ID Columns 

        //The Tax rate group's ID column
        private const string _idColumnName = "TaxRateGroupsID";

        #endregion

        #region SELECT Command 

        /// <summary>
        /// SQL Command to retrieve a single row from the Tax Rate Groups table
        /// </summary>
        private const string _selectSql =
             @"
         SELECT
            [TaxRateGroupsID],
            [GroupName],
            [IsActive],
            [IsDefault],
            [BlocksID],
            [RecordVersion]
         FROM [BusinessMgmt].[TaxRateGroups]
         WHERE [" + _idColumnName + "] = @p_" + _idColumnName;

        /// <summary>
        /// SQL Command to retrieve the rows of a configuration block from the Tax Rate Groups table
        /// </summary>
        private const string _selectByConfigurationBlockSql =
             @"
         SELECT
            [TaxRateGroupsID],
            [GroupName],
            [IsActive],
            [IsDefault],
            [BlocksID],
            [RecordVersion]
         FROM [BusinessMgmt].[TaxRateGroups]
         WHERE [BlocksID] = @p_BlockID";

        #endregion

        #region INSERT Command

        /// <summary>
        /// SQL Command to retrieve the active group names of a block from the Tax Rate Groups table
        /// </summary>
        private const string _selectActiveNamesByConfigurationBlockSql =
            @"
         SELECT
            [TaxRateGroupsID],
            [GroupName]
         FROM [BusinessMgmt].[TaxRateGroups]
         WHERE
            [BlocksID] = @p_BlocksId
            AND [IsActive] = @p_IsActive
         ORDER BY [GroupName]";

        private const string _getDuplicateTaxRateGroupIdsSql =
            @"
         SELECT [TaxRateGroupsID]
         FROM [BusinessMgmt].[TaxRateGroups]
         WHERE
           [GroupName] = @p_GroupName
           AND (@p_TaxRateGroupsID IS NULL OR [TaxRateGroupsID] != @p_TaxRateGroupsID)
           AND (@p_BlocksID IS NULL OR [BlocksID] = @p_BlocksID)";

        /// <summary>
        /// TaxRateGroupsID is supplied by the caller, not generated here. RecordVersion is left to
        /// the database and read back through OUTPUT so the entity can carry its first version.
        /// </summary>
        private const string _insertSql =
            @"
         INSERT [BusinessMgmt].[TaxRateGroups]
         (
            [TaxRateGroupsID],
            [GroupName],
            [IsActive],
            [IsDefault],
            [BlocksID]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_TaxRateGroupsID,
            @p_GroupName,
            @p_IsActive,
            @p_IsDefault,
            @p_BlockID
         )";

        #endregion

        #region UPDATE Command

        /// <summary>
        /// SQL Command to update the Tax Rate Groups table.
        /// </summary>
        private const string _updateSql =
            @"
         UPDATE [BusinessMgmt].[TaxRateGroups]
         SET
            [GroupName] = @p_GroupName,
            [IsActive] = @p_IsActive,
            [IsDefault] = @p_IsDefault,
            [BlocksID] = @p_BlockID
         OUTPUT INSERTED.RecordVersion
         WHERE
            [" + _idColumnName + @"] = @p_" + _idColumnName + @"
            AND [RecordVersion] = @p_TimeStamp";

        #endregion

        #region UPDATE ELEMENT DEPENDENCY COMMAND

        /// <summary>
        /// Swaps a tax rate type inside group memberships, but only for groups whose BlocksID is
        /// the given block. Groups in other blocks that use the same old type are left untouched.
        /// OUTPUT returns one RecordVersion row per changed membership. The caller runs it with
        /// ExecuteNonQuery, so those rows are discarded.
        /// </summary>
        private const string _updateElementDependencyForTaxRateTypeSql =
        @"
        UPDATE [BusinessMgmt].[TaxRateGroupTypes]
        SET [TaxRateTypesID] = @p_newTaxRateTypesID
        OUTPUT INSERTED.RecordVersion
        WHERE
            [TaxRateTypesID] = @p_oldTaxRateTypesID
            AND [TaxRateGroupsID] IN
            (
               SELECT [TaxRateGroupsID]
               FROM [BusinessMgmt].[TaxRateGroups]
               WHERE [BlocksID] = @p_BlocksID
            )";

        /// <summary>
        /// Repoints child references in TaxRateGroupGroups. The block filter applies to the parent
        /// group (ParentTaxRateGroupsID), not to the referenced child. So only nestings owned by
        /// groups of this block move to the new group.
        /// </summary>
        private const string _updateElementDependencyForOtherTaxRateGroupSql =
        @"
        UPDATE [BusinessMgmt].[TaxRateGroupGroups]
        SET [TaxRateGroupsID] = @p_newTaxRateGroupsID
        OUTPUT INSERTED.RecordVersion
        WHERE
            [TaxRateGroupsID] = @p_oldTaxRateGroupsID
            AND [ParentTaxRateGroupsID] IN
            (
               SELECT [TaxRateGroupsID]
               FROM [BusinessMgmt].[TaxRateGroups]
               WHERE [BlocksID] = @p_BlocksID
            )";
        #endregion

        #region DELETE Command

        private const string _deleteStoredProcedureSql =
            "[LormeNix].[Del_TaxRateGroups]";

        #endregion

        #region BOOLEAN Command

        #region CHECK ASSOCIATION COMMAND

        /// <summary>
        /// Reports 1 only when a company profile refers to the group and the group row itself still
        /// exists. A dangling reference to a deleted group therefore counts as not associated.
        /// </summary>
        private const string _checkAssociateWithCustomersSql =
         @"
         IF
         (
            EXISTS
            (
               SELECT 1
               FROM [BusinessMgmt].[CompanyProfileBlockDetails]
               WHERE [TaxGroupID] = @p_TaxRateGroupsID
            )
            AND EXISTS
            (
               SELECT 1
               FROM [BusinessMgmt].[TaxRateGroups]
               WHERE [TaxRateGroupsID] = @p_TaxRateGroupsID
            )
         )
            SET @p_Associated = 1
         ELSE
            SET @p_Associated = 0";

        private const string _checkAssociateWithTransactionsSql =
        @"
         IF
         (
            EXISTS
            (
               SELECT 1
               FROM [BusinessMgmt].[Transactions]
               WHERE [TaxRateGroupsID] = @p_TaxRateGroupsID
            )
            AND EXISTS
            (
               SELECT 1
               FROM [BusinessMgmt].[TaxRateGroups]
               WHERE [TaxRateGroupsID] = @p_TaxRateGroupsID
            )
         )
            SET @p_Associated = 1
         ELSE
            SET @p_Associated = 0";

        /// <summary>
        /// SQL Command to check whether a Tax Rate Group name is unique in Tax Rate Groups table
        /// </summary>
        private const string _checkTaxRateGroupNameUniqueSql =
        @"
         IF EXISTS
         (
            SELECT 1
            FROM [BusinessMgmt].[TaxRateGroups]
            WHERE
               [GroupName] = @p_GroupName
               AND (@p_TaxRateGroupsID IS NULL OR [TaxRateGroupsID] != @p_TaxRateGroupsID)
               AND (@p_BlocksID IS NULL OR [BlocksID] = @p_BlocksID)
         )
            SET @p_IsUnique = 0
         ELSE
            SET @p_IsUnique = 1";
        #endregion
        #endregion

        #region COPY Command

        private const string _copyTaxRateTypeTaxRateGroupsSql =
            "[LormeNix].[ConfigBlock_CopyTaxRateTypesTaxRateGroups]";

        #endregion

        #endregion

        #region Implementation of BaseDAC and ConfigurationBlockItemDAC

        /// <summary>
        /// Gets the name of the stored procedure that deletes data from this DAC's
        /// data source.
        /// </summary>
        protected override string DeleteStoredProcedureName
        {
            // The value is a procedure name, not an EXEC statement, so the base class is expected
            // to run it as a stored procedure.
            get { return _deleteStoredProcedureSql; }
        }

        /// <summary>
        /// Gets the name of the stored procedure that is used to transfer items
        /// between blocks.
        /// </summary>
        /// <value>
        /// The name of the stored procedure that is used to transfer items
        /// between blocks.
        /// </value>
        protected override string CopyItemStoredProcedureStatement
        {
            // Like the delete procedure, this is a bare procedure name.
            get { return _copyTaxRateTypeTaxRateGroupsSql; }
        }

        /// <summary>
        /// Gets the insert SQL command.
        /// </summary>
        /// <returns>The insert SQL command.</returns>
        protected override string GetInsertStatement()
        {
            return _insertSql;
        }

        /// <summary>
        /// Gets the update SQL command.
        /// </summary>
        /// <returns>The update SQL command.</returns>
        protected override string GetUpdateStatement()
        {
            return _updateSql;
        }

        /// <summary>
        /// Gets the SQL string that must be used to retrieve a single entity object
        /// from the data source. This SQL string (i.e. query) must have one parameter
        /// that corresponds the Id of the entity object.
        /// </summary>
        /// <returns>
        /// The SQL string that must be used to retrieve a single entity object
        /// from the data source.
        /// </returns>
        protected override string GetEntityQueryStatement()
        {
            return _selectSql;
        }

        /// <summary>
        /// Gets the name of the Id column in the data source for this DAC's entity.
        /// </summary>
        /// <returns>
        /// The name of the Id column in the data source for this DAC's entity.
        /// </returns>
        protected override string GetIdColumnName()
        {
            // Used to build parameter names as "@p_" + this value, so renaming the column changes
            // every such parameter.
            return _idColumnName;
        }

        /// <summary>
        /// Gets the SQL string that retrieves the entities that belong to a configuration block.
        /// </summary>
        /// <returns>The SQL string that retrieves the entities of a configuration block.</returns>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            // parentType is ignored; the entities of any parent are looked up by configuration
            // block.
            return _selectByConfigurationBlockSql;
        }

        /// <summary>
        /// Uses the specified data reader to create an instance of this DAC's entity class.
        /// It is assumed that the columns of the specified data reader correspond exactly to
        /// the columns that are in this DAC's data source definition.
        /// </summary>
        /// <param name="dataReader">The data reader to create the entity class from.</param>
        /// <returns>A populated entity class containing data from the datareader.</returns>
        protected override TaxRateGroup CreateEntity(TypedDataReader dataReader)
        {

            // Column names must match the select lists of _selectSql and
            // _selectByConfigurationBlockSql. RecordVersion is read as the timestamp that later
            // update and delete calls send back.
            return new TaxRateGroup(dataReader.GetGuid(_idColumnName), 
                                    dataReader.GetString("GroupName"), 
                                    dataReader.GetBoolean("IsActive"), 
                                    dataReader.GetBoolean("IsDefault"),
                                    dataReader.GetGuid("BlocksID"),
                                    dataReader.GetTimeStamp("RecordVersion"));
        }

        /// <summary>
        /// Fills in the command parameters that are used by the SELECT command for accessing
        /// data from the data source for this DAC's associated entity.
        /// </summary>
        /// <param name="db">The database that the given command runs against.</param>
        /// <param name="dbCommand">
        /// The db command that is about to be executed - and the one we are assigning
        /// the command parameters to.
        /// </param>
        /// <param name="id">The PK of the entity being retrieved.</param>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            // The name must equal "@p_" + _idColumnName, because that is how _selectSql names its
            // parameter.
            DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateGroupsID", DbType.Guid, id);
        }

        /// <summary>
        /// Fills in the command parameter for the given parent container that is used
        /// by the SELECT command for accessing all ids off entities that belong to
        /// the parent.
        /// </summary>
        /// <param name="db">The database that the given command runs against.</param>
        /// <param name="dbCommand">
        /// The db command that is about to be executed - and the one we are assigning
        /// the command parameters to.
        /// </param>
        /// <param name="parentType">The type of the parent.</param>
        /// <param name="parentId">The Id of the parent.</param>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            // parentId is always treated as a block id, whatever parentType is passed.
            DACHelper.AddCommandParameter(dbCommand, "@p_BlockID", DbType.Guid, parentId);
        }

        /// <summary>
        /// Fills in the command parameters that are used by the INSERT command for adding data
        /// to the data source for this DAC's associated entity.
        /// </summary>
        /// <param name="db">The database the command will be executed against.</param>
        /// <param name="dbCommand">
        /// The db command that is about to be executed - and the one we are assigning
        /// the command parameters to.
        /// </param>
        /// <param name="entity">The entity to use when constructing the command parameters.</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TaxRateGroup entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_" + _idColumnName, DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_GroupName", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Boolean, entity.IsActive);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsDefault", DbType.Boolean, entity.IsDefault);
            DACHelper.AddCommandParameter(dbCommand, "@p_BlockID", DbType.Guid, entity.ConfigurationBlockId);
        }

        /// <summary>
        /// Fills in the command parameters that are used by the UPDATE command for updating
        /// data in the data source for this DAC's associated entity.
        /// </summary>
        /// <param name="db">The database the command will be executed against.</param>
        /// <param name="dbCommand">
        /// The db command that is about to be executed - and the one we are assigning
        /// the command parameters to.
        /// </param>
        /// <param name="entity">The entity to use when constructing the command parameters.</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TaxRateGroup entity)
        {
            // The update statement needs the same parameters as the insert: @p_TaxRateGroupsID for
            // the WHERE, plus name, flags and @p_BlockID. It adds only the expected row version.
            // Any new insert parameter is therefore also sent on update, and the update SQL must
            // accept it.
            FillInsertCommandParams( ref db, ref dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
         }

        /// <summary>
        /// Fills in the parameters of the given stored procedure. The stored procedures
        /// that this method can fill in parameters for are the stored procedures that many
        /// of the entity DACs use to delete data from the data source.
        /// </summary>
        /// <param name="db">The database that the command will execute against.</param>
        /// <param name="dbCommand">
        /// The db command that is about to be executed - and the one we are assigning
        /// the command parameters to.
        /// </param>
        /// <param name="id">The id of the item to be deleted.</param>
        /// <param name="timeStamp">The time stamp of the entity that is being deleted.</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            // Stored procedure parameters are named without the "p_" prefix used by the inline
            // SQL. @PrimaryKeyTimeStamp passes the row version the procedure checks before
            // deleting.
            DACHelper.AddCommandParameter(dbCommand, "@" + _idColumnName, DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
            
        }

        /// <summary>
        /// Fills in the parameters of the given stored procedure.
        /// </summary>
        /// <param name="db">The database that the command will execute against.</param>
        /// <param name="dbCommand">
        /// The db command that is about to be executed - and the one we are assigning
        /// the command parameters to.
        /// </param>
        /// <param name="guidsToCopy">
        /// The Guids of the items, in CSV format, that need to be copied to the target block.
        /// </param>
        /// <param name="dependentGuidsToCopy">
        /// The Guids of the dependent items, in CSV format, that need to be copied to the target block.
        /// </param>
        /// <param name="targetBlocksId">
        /// This is the Blocks Id of the location to which the items needs to be copied to.
        /// </param>
        protected override void FillCopyItemStoredProcedureParams(Database db, DbCommand dbCommand,
            string guidsToCopy, string dependentGuidsToCopy, Guid targetBlocksId)
        {
            // The copy procedure takes the target block first. The primary CSV is bound to
            // @TaxRateTypesIds and the dependent CSV to @TaxRateGroupsIds, so swapping the two
            // arguments would copy the wrong kind of item.
            DACHelper.AddCommandParameter(dbCommand, "@BlocksID", DbType.Guid, targetBlocksId);
            DACHelper.AddCommandParameter(dbCommand, "@TaxRateTypesIds", DbType.String, guidsToCopy);
            DACHelper.AddCommandParameter(dbCommand, "@TaxRateGroupsIds", DbType.String, dependentGuidsToCopy);
        }

        #endregion

        #region public_method
        /// <summary>
        /// Check the Tax Rate Group is associated with Customers.
        /// </summary>
        /// <param name="taxRateGroupId">The ID of the Tax Rate Group SQL Server DB.</param>
        /// <returns>return true if Tax Rate Groups is associated with Customers otherwise false</returns>
        public bool IsTaxRateGroupAssociateWithCustomers(Guid taxRateGroupId)
        {
            try
            {
                Database db = CreateDatabase();
                // The final false argument and the default timeout are shared by all inline
                // statements in this class.
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, _checkAssociateWithCustomersSql, false, (byte)CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateGroupsID", DbType.Guid, taxRateGroupId);
                    var outputParameter = DACHelper.AddCommandParameter(dbCommand, "@p_Associated", DbType.Boolean);
                    outputParameter.Direction = ParameterDirection.Output;
                    ExecuteNonQuery(db, dbCommand);
                    // The output parameter is declared Boolean. Its value's ToString() is "True"
                    // or "False", which bool.Parse accepts. A DBNull would make bool.Parse throw,
                    // but the SQL always assigns 0 or 1.
                    return bool.Parse(db.GetParameterValue(dbCommand, "@p_Associated").ToString());
                }
            }
            catch (Exception ex)
            {
                // The exception is handed to the shared handler, then rethrown unchanged so
                // callers still see the failure. The same pattern repeats in every data method
                // here.
                Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Check the Tax Rate Group is associated with transaction
        /// </summary>
        /// <param name="taxRateGroupId">The ID of the Tax Rate Group SQL Server DB.</param>
        /// <returns>return true if Tax Rate Groups is associated with transaction otherwise false</returns>
        public bool IsTaxRateGroupAssociateWithTransactions(Guid taxRateGroupId)
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, _checkAssociateWithTransactionsSql, false, (byte)CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateGroupsID", DbType.Guid, taxRateGroupId);
                    var outputParameter = DACHelper.AddCommandParameter(dbCommand, "@p_Associated", DbType.Boolean);
                    outputParameter.Direction = ParameterDirection.Output;
                    ExecuteNonQuery(db, dbCommand);
                    return bool.Parse(db.GetParameterValue(dbCommand, "@p_Associated").ToString());
                }
            }
            catch (Exception ex)
            {
                Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Checks for whether the given tax Rate group name is unique within the Blocks id (in the
        /// case the blocks ID is not <see cref="Guid.Empty"/>) or within the data source, when
        /// the blocks ID is <see cref="Guid.Empty"/>. In addition, if the given Blocks ID is not <see cref="Guid.Empty"/>,
        /// the tax rate group name will be compared also to the unique names within the Blocks Id
        /// that the tax rate group was created under (that was passed to the constructor of the
        /// entity).
        /// </summary>
        /// <param name="taxRateGroup">The tax rate group name to unique test.</param>
        /// <returns><c>True</c> if the tax rate group's name to unique test was unique;
        /// otherwise, <c>False</c>.</returns>
        public bool IsTaxRateGroupNameUnique(TaxRateGroup taxRateGroup)
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, _checkTaxRateGroupNameUniqueSql, false, (byte)CommandTimeout.Default))
                {
                    // The entity's own id goes in so that a group being edited is not reported as
                    // a duplicate of itself.
                    DACHelper.AddCommandParameter(dbCommand, "@p_" + _idColumnName, DbType.Guid, taxRateGroup.Id);
                    DACHelper.AddCommandParameter(dbCommand, "@p_GroupName", DbType.String, taxRateGroup.Name);
                    // The group's own block sets the uniqueness scope, so equal names in different
                    // blocks are allowed.
                    DACHelper.AddCommandParameter(dbCommand, "@p_BlocksID", DbType.Guid, taxRateGroup.ConfigurationBlockId);
                    var outputParameter = DACHelper.AddCommandParameter(dbCommand, "@p_IsUnique", DbType.Boolean);
                    outputParameter.Direction = ParameterDirection.Output;
                    ExecuteNonQuery(db, dbCommand);
                    return bool.Parse(db.GetParameterValue(dbCommand, "@p_IsUnique").ToString());
                }
            }
            catch (Exception ex)
            {
                Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        #endregion

        #region Internal method

        /// <summary>
        /// Gets the specified tax rate groups for the given Blocks Id.
        /// </summary>
        /// <param name="blockId">The block ID to retrieve the data for.</param>
        /// <returns>The specified tax rate groups; returns an empty collection if no such tax rate
        /// groups could be found.</returns>
        internal List<TaxRateGroup> GetTaxRateGroupsByConfigurationBlock(Guid blockId)
        {
            // Created before the query, so a block with no groups returns an empty list, never
            // null.
            List<TaxRateGroup> taxRateGroupList = new List<TaxRateGroup>();
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, _selectByConfigurationBlockSql, false, (byte)CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@p_BlockID", DbType.Guid, blockId);
                    using (TypedDataReader taxRateGroupTypedDataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        // Each row yields a new entity; the variable is only reused as a holder.
                        TaxRateGroup taxRateGroup = null;
                        while (taxRateGroupTypedDataReader.Read())
                        {
                            taxRateGroup = CreateEntity(taxRateGroupTypedDataReader);
                            taxRateGroupList.Add(taxRateGroup);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return taxRateGroupList;
        }

        /// <summary>
        /// Gets the active tax rate group names for the given configuration block.
        /// </summary>
        /// <param name="blockId">The configuration block id.</param>
        /// <returns>
        /// The active tax rate group names for the given configuration block.
        /// </returns>
        internal IEnumerable<IdValuePair> GetActiveTaxRateGroupNamesByConfigurationBlock(Guid blockId)
        {
            // Stays null only if an exception is thrown, and that exception is rethrown. A
            // successful call always returns a list, which may be empty.
            IEnumerable<IdValuePair> customerStatusGroupNames = null;

            try
            {
                var db = CreateDatabase();

                using (var dbCommand = DACHelper.CreateCommand(db, _selectActiveNamesByConfigurationBlockSql, false, (byte)CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@p_BlocksId", DbType.Guid, blockId);
                    // Only active groups are listed. The SQL sorts them by GroupName, so the
                    // result is in name order.
                    DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Boolean, true);

                    using (var customerStatusGroupTypedDataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        // The reader is consumed fully inside this call, before the using block
                        // disposes it. The returned list therefore stays valid afterwards.
                        customerStatusGroupNames = GetActiveTaxRateGroupNamesByBlockId(customerStatusGroupTypedDataReader);
                    }
                }
            }
            catch (Exception exception)
            {
                Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }

            return customerStatusGroupNames;
        }

        /// <summary>
        /// Gets the duplicate tax rate group records.
        /// </summary>
        /// <param name="taxRateGroup">The tax rate group.</param>
        /// <param name="blockId">The Id of the block to query for.</param>
        /// <returns>The duplicate tax rate group records.</returns>
        internal List<Guid> GetDuplicateTaxRateGroupNameId(TaxRateGroup taxRateGroup, Guid blockId)
        {

            List<Guid> list = new List<Guid>();
            try
            {
                // A null group skips the query and yields an empty list rather than throwing.
                if (taxRateGroup != null)
                {
                    var db = CreateDatabase();

                    using (var dbCommand = DACHelper.CreateCommand(db, _getDuplicateTaxRateGroupIdsSql, false, (byte)CommandTimeout.Default))
                    {
                        DACHelper.AddCommandParameter(dbCommand, "@p_" + _idColumnName, DbType.Guid, taxRateGroup.Id);
                        DACHelper.AddCommandParameter(dbCommand, "@p_GroupName", DbType.String, taxRateGroup.Name);
                        // blockId here, not the entity's ConfigurationBlockId, sets the scope of
                        // the search. This lets a caller check a name against another block, for
                        // example before copying.
                        DACHelper.AddCommandParameter(dbCommand, "@p_BlocksID", DbType.Guid, blockId);

                        using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                        {
                            while (dataReader.Read())
                            {
                                // A group can match more than once only by distinct ids, so the
                                // list has no repeated entries.
                                list.Add(dataReader.GetGuid(_idColumnName));
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }

            return list;
        }

        /// <summary>
        /// Repoints references from oldId to newId inside one configuration block. Dispatch
        /// compares the element type's simple Name as a string, so renaming either element class
        /// silently turns its branch into a no-op. Any other type does nothing, and a null type
        /// throws NullReferenceException on the Name access.
        /// </summary>
        public void UpdateElementDependency(Guid blockId, Type blockElementType, Guid oldId, Guid newId)
        {
            // These literal names must match the element types exactly; matching is
            // case-sensitive.
            if (blockElementType.Name == "RateTypeTaxConfigurationBlockElement")
                UpdateTaxRateGroupType(blockId, oldId, newId);
            else if (blockElementType.Name == "RateGroupTaxConfigurationBlockElement")
                UpdateTaxRateGroupAssigment(blockId, oldId, newId);
        }

        private void UpdateTaxRateGroupType(Guid blockId, Guid oldId, Guid newId)
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, _updateElementDependencyForTaxRateTypeSql, false, (byte)CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@p_newTaxRateTypesID", DbType.Guid, newId);
                    DACHelper.AddCommandParameter(dbCommand, "@p_oldTaxRateTypesID", DbType.Guid, oldId);
                    DACHelper.AddCommandParameter(dbCommand, "@p_BlocksID", DbType.Guid, blockId);
                    // No rows affected is not treated as an error here either.
                    ExecuteNonQuery(db, dbCommand);
                }
            }
            catch (Exception ex)
            {
                Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        private void UpdateTaxRateGroupAssigment(Guid blockId, Guid oldId, Guid newId)
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, _updateElementDependencyForOtherTaxRateGroupSql, false, (byte)CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@p_newTaxRateGroupsID", DbType.Guid, newId);
                    DACHelper.AddCommandParameter(dbCommand, "@p_oldTaxRateGroupsID", DbType.Guid, oldId);
                    DACHelper.AddCommandParameter(dbCommand, "@p_BlocksID", DbType.Guid, blockId);
                    // No rows affected is not treated as an error; an old id without references
                    // simply changes nothing.
                    ExecuteNonQuery(db, dbCommand);
                }
            }
            catch (Exception ex)
            {
                Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }
        #endregion

        #region Implementation of IChildrenOfMasterContainerDAC

        /// <summary>
        /// Gets the SQL string that selects the children entities of the given master container type.
        /// </summary>
        /// <param name="masterContainerType">Type of the parent.</param>
        /// <returns>
        /// The SQL string that selects the tax rate groups of a facility.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">Master container type can't be null!</exception>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            // The type is checked only for null. Every non-null master container type gets the
            // same facility query.
            if (masterContainerType == null)
            {
                // The text is passed as the parameter name argument of ArgumentNullException, not
                // as its message.
                throw new ArgumentNullException("Master container type can't be null!");
            }

            return _getTaxRateGroupForFacilityStoredProc;

        }
        #endregion

        #region Implementation of IAssociatesProviderDAC

        /// <summary>
        /// Fills the parameters.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="command">The command.</param>
        /// <param name="associatesParameter">The associates parameter.</param>
        public void FillParameters(Database db, DbCommand command, ISupplyAssociatesParameter associatesParameter)
        {
            // Fills exactly the two parameters of _selectActiveNamesByConfigurationBlockSql, the
            // statement returned by GetAssociateSqlStatement. The two must be changed together.
            DACHelper.AddCommandParameter(command, "@p_BlocksId", DbType.Guid, associatesParameter.BusinessLevelParameter.CompaniesBlocksId);
            DACHelper.AddCommandParameter(command, "@p_IsActive", DbType.Boolean, true);
        }

        /// <summary>
        /// Gets the associate SQL statement.
        /// </summary>
        /// <param name="OwnerType">Type of the owner.</param>
        /// <returns>The SQL statement that selects the active tax rate group names of a block.</returns>
        public string GetAssociateSqlStatement(Type OwnerType)
        {
            // The owner type is ignored; every owner gets the active groups of a companies block.
            return _selectActiveNamesByConfigurationBlockSql;
        }

        /// <summary>
        /// Gets the tax rate group ids and names from the given data reader.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        /// <returns>The specified tax rate groups; returns an empty collection if no such tax rate
        /// groups could be found.</returns>
        public IEnumerable<IdValuePair> GetActiveTaxRateGroupNamesByBlockId(TypedDataReader dataReader)
        {
            // Expects a reader whose rows carry TaxRateGroupsID and GroupName, as the active-names
            // query provides. Rows keep the reader's order, and no rows give an empty list.
            List<IdValuePair> taxRateGroupList = new List<IdValuePair>();

            while (dataReader.Read())
            {
                taxRateGroupList.Add(new IdValuePair(dataReader.GetGuid(_idColumnName), dataReader.GetString("GroupName")));
            }
            return taxRateGroupList;
        }
        #endregion
    }
}
