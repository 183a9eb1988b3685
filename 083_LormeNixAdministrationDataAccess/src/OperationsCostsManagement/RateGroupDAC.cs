namespace LormeNix.Administration.DataAccess.OperationsCostsManagement
{
   using System;
   using System.Collections.Generic;
   using System.Data;
   using System.Data.Common;
   using System.Data.SqlTypes;
   using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
   using LormeNix.Administration.BusinessEntities.Proxies;
   using LormeNix.Common.BusinessEntities;
   using LormeNix.Common.BusinessEntities.Interfaces;
   using LormeNix.Common.DataAccess.ProjectsAssociatesProvider;
   using LormeNix.Common.ConfigurationBlockComponent.DataAccess;
   using LormeNix.Infrastructure.DAC;
   using Microsoft.Practices.EnterpriseLibrary.Data;
   using LormeNix.Foundation.Core.Exceptions;

   /// <summary>
   /// Data access class for the RateGroup entity.
   /// </summary>
   public sealed class RateGroupDAC : ConfigurationBlockItemDAC<RateGroup>, IChildrenOfMasterContainerDAC, IEntityCreator, IAssociatesProviderDAC
   {
      #region Constants

      private const byte _readDatabase = 1;

      private const string _getRateGroupsForFacilityStoredProc = @"EXEC [LormeNix].[Get_RateGroupsByFacilityId] @p_FacilityId";
      private const string _idColumnName = "RateGroupsID";
      private const string _getActiveRateGroupNamesAndTypeSql = @"EXEC [LormeNix].[Get_RateGroupsNamesAndTypeByBlocksId] @x_BlocksID, @x_IsActive";

      private const string _selectSql = @"
         SELECT
            [RateGroupsID],
            [GroupName],
            [SystemSelectionListsID],
            [IsActive],
            [IsDefault],
            [BlocksID],
            [RecordVersion]
         FROM [BusinessMgmt].[RateGroups]
         WHERE [RateGroupsID] = @p_RateGroupsID";

      private const string _selectByConfigurationBlockSql = @"
         SELECT
            [RateGroupsID],
            [GroupName],
            [SystemSelectionListsID],
            [IsActive],
            [IsDefault],
            [BlocksID],
            [RecordVersion]
         FROM [BusinessMgmt].[RateGroups]
         WHERE [BlocksID] = @p_BlocksId";

      private const string _selectByConfigurationBlockAndTypeSql = @"
         SELECT
            [RateGroupsID],
            [GroupName],
            [SystemSelectionListsID],
            [IsActive],
            [IsDefault],
            [BlocksID],
            [RecordVersion]
         FROM [BusinessMgmt].[RateGroups]
         WHERE
            [BlocksID] = @p_BlocksId
            AND [SystemSelectionListsID] = @p_SystemSelectionListsId";

      /// <summary>
      /// IsActive is passed as a parameter rather than a literal, so the same text can serve either
      /// state.
      /// </summary>
      private const string _selectActiveNamesByConfigurationBlockAndTypeSql = @"
         SELECT
            [RateGroupsID],
            [GroupName]
         FROM [BusinessMgmt].[RateGroups]
         WHERE
            [BlocksID] = @p_BlocksId
            AND [SystemSelectionListsID] = @p_SystemSelectionListsId
            AND [IsActive] = @p_IsActive
         ORDER BY [GroupName]";

      /// <summary>
      /// This uses the same filter as the uniqueness check so that both agree. A name counts as
      /// duplicate whenever this returns at least one id.
      /// </summary>
      private const string _getDuplicateRateGroupIdsSql = @"
         SELECT RateGroupsID
         FROM [BusinessMgmt].[RateGroups]
         WHERE
            [GroupName] = @p_GroupName
            AND (@p_RateGroupsID IS NULL OR [RateGroupsID] != @p_RateGroupsID)
            AND (@p_BlocksID IS NULL OR [BlocksID] = @p_BlocksID)
            AND [SystemSelectionListsID] = @p_SystemSelectionListsId";

      private const string _deleteStoredProcedureSql = "[LormeNix].[Del_RateGroups]";
      private const string _configurationBlockDeleteRateGroupsRateTypesStoredProcedureSql = "[LormeNix].[ConfigBlock_DelRateTypesRateGroups]";

      private const string _updateSql = @"
         UPDATE [BusinessMgmt].[RateGroups]
         SET
            [GroupName] = @p_GroupName,
            [SystemSelectionListsID] = @p_SystemSelectionListsID,
            [IsActive] = @p_IsActive,
            [IsDefault] = @p_IsDefault,
            [BlocksID] = @p_BlocksID
         OUTPUT INSERTED.RecordVersion
         WHERE
            [RateGroupsID] = @p_RateGroupsID
            AND [RecordVersion] = @p_TimeStamp";

      /// <summary>
      /// References move only inside effective dates of rate groups that belong to the given block,
      /// so the same rate type used in other blocks keeps its old id. The OUTPUT rows are returned
      /// to the caller's ExecuteNonQuery and not read.
      /// </summary>
      private const string _updateElementDependencyForRateTypeSql = @"
         UPDATE [BusinessMgmt].[RateGroupEffectiveDateTypes]
         SET [RateTypesID] = @p_newRateTypesID
         OUTPUT INSERTED.RecordVersion 
         WHERE
            [RateTypesID] = @p_oldRateTypesID
            AND [RateGroupEffectiveDatesID] IN
            (
               SELECT [RateGroupEffectiveDatesID]
               FROM
                  [BusinessMgmt].[RateGroupEffectiveDates] AS ED
                  JOIN [BusinessMgmt].[RateGroups] AS RG ON ED.[RateGroupsID] = RG.[RateGroupsID]
               WHERE RG.[BlocksID] = @p_BlocksID
            )";

      /// <summary>
      /// RateGroupsID is supplied by the caller rather than generated here. RecordVersion is
      /// produced by the database and returned through OUTPUT so the entity can carry it into later
      /// updates and deletes.
      /// </summary>
      private const string _insertSql = @"
         INSERT [BusinessMgmt].[RateGroups]
         (
            [RateGroupsID],
            [GroupName],
            [SystemSelectionListsID],
            [IsActive],
            [IsDefault],
            [BlocksID]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_RateGroupsID,
            @p_GroupName,
            @p_SystemSelectionListsID,
            @p_IsActive,
            @p_IsDefault,
            @p_BlocksID
         )";

      private const string _checkRateGroupNameUniqueSql = @"
         IF EXISTS
         (
            SELECT 1
            FROM [BusinessMgmt].[RateGroups]
            WHERE
               [GroupName] = @p_GroupName
               AND (@p_RateGroupsID IS NULL OR [RateGroupsID] != @p_RateGroupsID)
               AND (@p_BlocksID IS NULL OR [BlocksID] = @p_BlocksID)
               AND [SystemSelectionListsID] = @p_SystemSelectionListsId
         )
            SET @p_IsUnique = 0
         ELSE
            SET @p_IsUnique = 1";

      /// <summary>
      /// A group counts as associated only when a company profile block detail references it
      /// through the column that matches its own type. That means MarkupGroupID together with the
      /// first type id, or DiscountGroupID together with the second. A reference through the other
      /// column, or a group of any other type, yields 0.
      /// </summary>
      private const string _checkAssociateWithCompanySql = @"
         IF
         (
            EXISTS
            (
               SELECT 1
               FROM [BusinessMgmt].[CompanyProfileBlockDetails]
               WHERE [MarkupGroupID] = @p_RateGroupsID
            )
            AND EXISTS
            (
               SELECT 1
               FROM [BusinessMgmt].[RateGroups]
               WHERE
                  [RateGroupsID] = @p_RateGroupsID
                  AND [SystemSelectionListsID] = '0B2BB1BF-C05E-4B72-A8D3-51A737EC33C8'
            )
         )
         OR
         (
            EXISTS
            (
               SELECT 1
               FROM [BusinessMgmt].[CompanyProfileBlockDetails]
               WHERE [DiscountGroupID] = @p_RateGroupsID
            )
            AND EXISTS
            (
               SELECT 1
               FROM [BusinessMgmt].[RateGroups]
               WHERE
                  [RateGroupsID] = @p_RateGroupsID
                  AND [SystemSelectionListsID] = 'C45A6302-99D5-47EE-9790-4585EB2700D4'
            )
         )
            SET @p_Associated = 1
         ELSE
            SET @p_Associated = 0";

      private const string _copyRateTypeRateGroupsSPSql = @"[LormeNix].[ConfigBlock_CopyRateTypesRateGroups]";

      #endregion Constants

      #region ConfigurationBlockParentBaseDAC overrides

      protected override string DeleteStoredProcedureName
      {
         get
         {
            return _deleteStoredProcedureSql;
         }
      }

      /// <summary>
      /// Gets sql statement used to create copy item Stored Procedure. Derived classes must override to supply stored procedure to be used to copy entity data.
      /// </summary>
      protected override string CopyItemStoredProcedureStatement
      {
         get
         {
            return _copyRateTypeRateGroupsSPSql;
         }
      }

      #endregion ConfigurationBlockParentBaseDAC overrides

      #region BaseDAC Overrides

      protected override string GetInsertStatement()
      {
         return _insertSql;
      }

      protected override string GetUpdateStatement()
      {
         return _updateSql;
      }

      protected override string GetEntityQueryStatement()
      {
         return _selectSql;
      }

      protected override string GetIdColumnName()
      {
         return _idColumnName;
      }

      /// <summary>
      /// parentType is ignored; children are always listed by configuration block.
      /// </summary>
      protected override string GetIdsQueryStatement(Type parentType)
      {
         return _selectByConfigurationBlockSql;
      }

      /// <summary>
      /// The column names read here must appear in every SELECT that feeds this method, including
      /// both block queries.
      /// </summary>
      protected override RateGroup CreateEntity(TypedDataReader dataReader)
      {
         RateGroup entity = new RateGroup(
            dataReader.GetGuid(_idColumnName),
            dataReader.GetString("GroupName"),
            dataReader.GetBoolean("IsActive"),
            dataReader.GetBoolean("IsDefault"),
            dataReader.GetGuid("SystemSelectionListsID"),
            dataReader.GetGuid("BlocksID"),
            dataReader.GetTimeStamp("RecordVersion"));

         return entity;
      }

      /// <summary>
      /// Fills the parameters of the entity query command.
      /// </summary>
      /// <param name="db">Database instance this DAC instance is operating upon.</param>
      /// <param name="dbCommand">Database command to be used.</param>
      /// <param name="id">Id of the entity.</param>
      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_RateGroupsID", DbType.Guid, id);
      }

      /// <summary>
      /// Fills the data need for get list of Ids command.
      /// </summary>
      /// <param name="db">Database instance that will be use to supply parameters.</param>
      /// <param name="dbCommand">Database command to be used.</param>
      /// <param name="parentType">Parent type of te entities about to get dependent id's.</param>
      /// <param name="parentId">Id of the parent entity.</param>
      protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         // The parent id is always treated as a block id.
         DACHelper.AddCommandParameter(dbCommand, "@p_BlocksId", DbType.Guid, parentId);
      }

      /// <summary>
      /// Fills the entity from the data about to insert.
      /// </summary>
      /// <param name="db">Database instance this DAC instance is operating upon.</param>
      /// <param name="dbCommand">Database command to be used.</param>
      /// <param name="entity">The rate group entity.</param>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, RateGroup entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_RateGroupsID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_GroupName", DbType.String, entity.Name);
         DACHelper.AddCommandParameter(dbCommand, "@p_SystemSelectionListsID", DbType.Guid, entity.TypeId);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Boolean, entity.IsActive);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsDefault", DbType.Boolean, entity.IsDefault);
         DACHelper.AddCommandParameter(dbCommand, "@p_BlocksID", DbType.Guid, entity.ConfigurationBlockId);
      }

      /// <summary>
      /// Fills the entity from the data about to update.
      /// </summary>
      /// <param name="db">Database instance this DAC instance is operating upon.</param>
      /// <param name="dbCommand">Database command to be used.</param>
      /// <param name="entity">The rate group entity.</param>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, RateGroup entity)
      {
         // The update reuses every insert parameter, because the UPDATE names the same parameters
         // and needs the id for its WHERE clause. Only the concurrency token is added.
         FillInsertCommandParams(ref db, ref dbCommand, entity);
         // This must be the RecordVersion read with the entity, otherwise the update matches no
         // row.
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
      }

      /// <summary>
      /// This method is used to fill the delete parameter
      /// </summary>
      /// <param name="db">Database instance that will be use to supply parameters.</param>
      /// <param name="dbCommand">Database command to be used.</param>
      /// <param name="id">Id of the item to delete.</param>
      /// <param name="timeStamp">record version of the entity</param>
      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
      {
         // The parameter names follow the Del_RateGroups stored procedure, not the @p_ prefix used
         // by the inline SQL.
         DACHelper.AddCommandParameter(dbCommand, "@RateGroupsID", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }


      /// <summary>
      /// This method is used to fill the copy parameter
      /// </summary>
      /// <param name="db">Database instance that will be use to supply parameters.</param>
      /// <param name="dbCommand">Database command to be used.</param>
      /// <param name="guidsToCopy">List of Id of the item to copy.</param>
      /// <param name="dependentGuidsToCopy">List of Id of the dependent items to copy.</param>
      /// <param name="targetBlocksId">Configuration Block Id to be used to copy the element to</param>
      protected override void FillCopyItemStoredProcedureParams(Database db, DbCommand dbCommand, string guidsToCopy, string dependentGuidsToCopy, Guid targetBlocksId)
      {
         // guidsToCopy carries the rate type ids and dependentGuidsToCopy the rate group ids. Both
         // are passed as single strings for the stored procedure to split.
         DACHelper.AddCommandParameter(dbCommand, "@BlocksID", DbType.Guid, targetBlocksId);
         DACHelper.AddCommandParameter(dbCommand, "@RateTypesIds", DbType.String, guidsToCopy);
         DACHelper.AddCommandParameter(dbCommand, "@RateGroupsIds", DbType.String, dependentGuidsToCopy);
      }
      #endregion BaseDAC Overrides


      #region Data retrieval methods

      /// <summary>
      /// This method return bool value indicating that whether Rate Group name was unique or not
      /// </summary>
      /// <param name="rateGroup">Rate Group Entity </param>      
      /// <returns>It will return bool indicating whether Rate Group name was unique or not</returns>
      public bool IsRateGroupNameUnique(RateGroup rateGroup)
      {
         try
         {
            Database db = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _checkRateGroupNameUniqueSql, false, _readDatabase))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_RateGroupsID", DbType.Guid, rateGroup.Id);
               DACHelper.AddCommandParameter(dbCommand, "@p_GroupName", DbType.String, rateGroup.Name);
               DACHelper.AddCommandParameter(dbCommand, "@p_BlocksID", DbType.Guid, rateGroup.ConfigurationBlockId);
               DACHelper.AddCommandParameter(dbCommand, "@p_SystemSelectionListsId", DbType.Guid, rateGroup.TypeId);
               DbParameter param = DACHelper.AddCommandParameter(dbCommand, "@p_IsUnique", DbType.Boolean);
               param.Direction = ParameterDirection.Output;

               ExecuteNonQuery(db, dbCommand);

               // The cast relies on the batch setting @p_IsUnique on both branches, so the output
               // is never DBNull after a successful run.
               return (bool)db.GetParameterValue(dbCommand, "@p_IsUnique");
            }
         }
         catch (Exception exception)
         {
            // The exception is handed to the shared handler and then rethrown with "throw;" so the
            // original stack trace is kept.
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      /// <summary>
      /// This method return bool value indicating that whether a markup/discount group rate group has been associated with the company profile when checking Parent Block Details
      /// </summary>
      /// <param name="rateGroupId">Rate Group Id </param>      
      /// <returns>It will return bool indicating whether Rate Group was being used or not</returns>
      public bool IsRateGroupAssociateWithCustomers(Guid rateGroupId)
      {
         try
         {
            Database db = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _checkAssociateWithCompanySql, false, _readDatabase))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_RateGroupsID", DbType.Guid, rateGroupId);
               DbParameter param = DACHelper.AddCommandParameter(dbCommand, "@p_Associated", DbType.Boolean);
               param.Direction = ParameterDirection.Output;

               ExecuteNonQuery(db, dbCommand);

               // Going through ToString and Boolean.Parse accepts the boxed bit value. Both SQL
               // branches assign @p_Associated, so the value is always set.
               return Boolean.Parse(db.GetParameterValue(dbCommand, "@p_Associated").ToString());
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      /// <summary>
      /// This method returns all the rate groups that corresponds to the configuration block id and rate Group type
      /// </summary>
      /// <param name="blockId">configuration block id</param>
      /// <param name="rateGroupType">element type</param>
      /// <returns>Returns the list of rate groups</returns>
      internal List<RateGroup> GetRateGroupsByConfigurationBlock(Guid blockId, Guid rateGroupType)
      {
         // No matching rows give an empty list, never null.
         List<RateGroup> rateGroups = new List<RateGroup>();
         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _selectByConfigurationBlockAndTypeSql, false, _readDatabase))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_BlocksId", DbType.Guid, blockId);
               DACHelper.AddCommandParameter(dbCommand, "@p_SystemSelectionListsId", DbType.Guid, rateGroupType);

               using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
               {
                  RateGroup entity = null;
                  while (dataReader.Read())
                  {
                     entity = CreateEntity(dataReader);
                     rateGroups.Add(entity);
                  }
               }
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }

         return rateGroups;
      }

      /// <summary>
      /// This will fetch the Rate Group IDs of the Rate Groups that have a matching name and type and the same Configuration Block Id or have 
      /// a Configuration Block Id value of NULL (depending of whether or not the Rate Group is of a "default config block only" type or not);
      /// the current Rate Group (that belongs to the editor) is ignored in this query; if there are any values returned in the query the
      /// Rate Group name is determined to be a duplicate.
      /// </summary>
      /// <param name="rateGroup">Rate Group Name which is to be checked</param>
      /// <param name="blockId">Configuration Block Id to check within</param>
      /// <returns>If Rate Group name exists other Rate group,it will return all duplicate Rate Group Ids,Otherwise it will return an empty list</returns>
      internal List<Guid> GetDuplicateRateGroupNameId(RateGroup rateGroup, Guid blockId)
      {
         List<Guid> existingRateGroups = new List<Guid>();

         try
         {
            // A null rate group returns an empty list without querying, which callers read as "no
            // duplicates".
            if (rateGroup != null)
            {
               Database db = CreateDatabase();
               using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getDuplicateRateGroupIdsSql, false, _readDatabase))
               {
                  DACHelper.AddCommandParameter(dbCommand, "@p_RateGroupsID", DbType.Guid, rateGroup.Id);
                  DACHelper.AddCommandParameter(dbCommand, "@p_GroupName", DbType.String, rateGroup.Name);
                  // The block comes from the argument, not from rateGroup.ConfigurationBlockId, so
                  // the caller chooses the scope.
                  DACHelper.AddCommandParameter(dbCommand, "@p_BlocksID", DbType.Guid, blockId);
                  DACHelper.AddCommandParameter(dbCommand, "@p_SystemSelectionListsId", DbType.Guid, rateGroup.TypeId);

                  using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
                  {
                     while (dataReader.Read())
                     {
                        existingRateGroups.Add(dataReader.GetGuid(_idColumnName));
                     }
                  }
               }
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }

         return existingRateGroups;
      }

      /// <summary>
      /// This method is used to get updateElementDependency in Rate Group.
      /// When update Rate type name value then we have to update all the rate type IDs associated with in all the Configuration Block
      /// </summary>
      /// <param name="blockId">configuration Block id containing the element</param>
      /// <param name="blockElementType">The type of the element to be updated</param>
      /// <param name="oldId">The Id of the element about to be updated</param>
      /// <param name="newId">The Id of the element to be updated with</param>
      public void UpdateElementDependency(Guid blockId, Type blockElementType, Guid oldId, Guid newId)
      {
         try
         {
            Database db = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _updateElementDependencyForRateTypeSql, false, _readDatabase))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_newRateTypesID", DbType.Guid, newId);
               DACHelper.AddCommandParameter(dbCommand, "@p_oldRateTypesID", DbType.Guid, oldId);
               DACHelper.AddCommandParameter(dbCommand, "@p_BlocksID", DbType.Guid, blockId);

               ExecuteNonQuery(db, dbCommand);
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      /// <summary>
      /// This method is used to delete ConfigurationBlock_DelRateGroupsRateTypes.
      /// When deleting the Configuration Block need to deleting the Rate Groups associated with that block
      /// </summary>
      /// <param name="blockId"></param>
      public void ConfigurationBlockDeleteRateGroupsRateTypes(Guid blockId)
      {
         try
         {
            Database db = CreateDatabase();
            // true is passed only with stored procedure names; the inline SQL commands in this
            // class pass false.
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _configurationBlockDeleteRateGroupsRateTypesStoredProcedureSql, true, _readDatabase))
            {
               DACHelper.AddCommandParameter(dbCommand, "@BlocksID", DbType.Guid, blockId);

               ExecuteNonQuery(db, dbCommand);
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }
      #endregion Data retrieval methods

      #region IChildrenOfMasterContainerDAC Members

      /// <summary>
      /// Used to select the list of children entities that belong to a concrete master container given its Type
      /// </summary>
      /// <param name="masterContainerType">The Type of the MasterContainer</param>
      /// <returns>Will return the stored precedure to be called</returns>
      public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
      {
         // Any non-null container type gets the same procedure; only null is rejected.
         if (masterContainerType == null)
         {
            throw new ArgumentNullException("Master container type can't be null!");
         }

         return _getRateGroupsForFacilityStoredProc;
      }

      /// <summary>
      ///  Used to get parameters for the select SP - Get_RateGroupsByFacilityId
      /// </summary>
      /// <param name="db">Databse Instance</param>
      /// <param name="command">A DbCommand object instance to fill parameters to</param>
      /// <param name="associatesParameter">Associates Parameter</param>
      public void FillParameters(Database db, DbCommand command, ISupplyAssociatesParameter associatesParameter)
      {
         // The block comes from the business level parameter's CompaniesBlocksId, so the caller
         // must supply a BusinessLevelParameter.
         DACHelper.AddCommandParameter(command, "@x_BlocksId", DbType.Guid, associatesParameter.BusinessLevelParameter.CompaniesBlocksId);
         // The procedure receives a fixed true, so inactive groups are never offered as
         // associates.
         DACHelper.AddCommandParameter(command, "@x_IsActive", DbType.Boolean, true); //Following line added to assign a boolean since only active rate groups are to be returned
      }
      #endregion IChildrenOfMasterContainerDAC Members

      #region IAssociatesProviderDAC Members

      /// <summary>
      /// This method will return dropdown active rate group list.
      /// </summary>
      /// <param name="OwnerType">object of Type</param>
      /// <returns>list of rate groups</returns>
      public string GetAssociateSqlStatement(Type OwnerType)
      {
         return _getActiveRateGroupNamesAndTypeSql;
      }

      /// <summary>
      /// This method will fetch active rate group by business.
      /// </summary>
      /// <param name="dataReader">is a object</param>
      /// <returns>list of active Rate Groups</returns>
      public IEnumerable<RateGroupModel> GetActiveGroupNamesAndTypeByBlock(TypedDataReader dataReader)
      {
         List<RateGroupModel> activeRateGroup = new List<RateGroupModel>();

         // The reader must come from Get_RateGroupsNamesAndTypeByBlocksId or any source that
         // exposes RateGroupsID, GroupName and SystemSelectionListsID. The reader is not disposed
         // here; the caller owns it.
         while (dataReader.Read()){
            activeRateGroup.Add(new RateGroupModel(
                  dataReader.GetGuid(_idColumnName),
                  dataReader.GetString("GroupName"),
                  dataReader.GetGuid("SystemSelectionListsID")));
         } 
         return activeRateGroup;
      }

      /// <summary>
      /// This method wiill fetch Rate group name
      /// </summary>
      /// <param name="blockId">it can be null or not null</param>
      /// <param name="typeId">type of rate group</param>
      /// <returns>List of Name-ID</returns>
      internal IEnumerable<IdValuePair> GetActiveRateGroupNamesByConfigurationBlock(Guid blockId, Guid typeId)
      {
         List<IdValuePair> activeRateGroupNames = new List<IdValuePair>();

         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _selectActiveNamesByConfigurationBlockAndTypeSql, false, _readDatabase))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_BlocksId", DbType.Guid, blockId);
               DACHelper.AddCommandParameter(dbCommand, "@p_SystemSelectionListsId", DbType.Guid, typeId);
               // Only active groups are returned, ordered by GroupName, for use as name/id pairs
               // in lists.
               DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Boolean, true);

               using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
               {
                  while (dataReader.Read())
                  {
                     activeRateGroupNames.Add(new IdValuePair(dataReader.GetGuid(_idColumnName), dataReader.GetString("GroupName")));
                  }
               }
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }

         return activeRateGroupNames;
      }
      #endregion IAssociatesProviderDAC Members
   }
}
