/*
 * Reads and writes tracking point definitions through stored procedures and inline SQL. It plugs
 * into the RootEntitySPDAC base class by supplying statement names, parameter fillers and a
 * row-to-entity mapper, while the base class runs the get, list, insert, update and delete flows.
 * On top of that it offers its own queries: name and reporting-field uniqueness checks, an in-use
 * check that yields broken rules, loop checks for new links, maintenance of parent/child links,
 * and two lookups. Each of these opens a database through CreateDatabase and disposes its command
 * before returning. Most of them hand failures to ExceptionHelper and then rethrow.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Resources;
using Resource = LormeNix.Administration.Resources.Resource;

namespace LormeNix.Administration.DataAccess.TrackingPoints
{
   /// <summary>
   /// Data access for TrackingPointDefinition rows keyed by ConfigureTrackingPointsId. The class
   /// holds no per-call state beyond constants, so each public method stands alone and needs no
   /// call order.
   /// </summary>
   public sealed class TrackingPointDefinitionDAC: RootEntitySPDAC<TrackingPointDefinition>
   {
      /// <summary>
      /// Return code that Check_InUseTrackingPoints uses for a definition still referenced by
      /// project entities. CheckTrackingPointDefinitionInUse maps it to a specific message rather
      /// than the generic cannot-delete key.
      /// </summary>
      private static readonly int _errorCode_usedInProjects = -1;
      private const string CheckAdvancedRuleLoopWhenAddingParentSql = "[LormeNix].[CheckAdvancedRuleLoopWhenAddingParent]";
      private const string CheckAdvancedRuleLoopWhenAddingAdvancedRuleSql = "[LormeNix].[CheckAdvancedRuleLoopWhenAddingAdvancedRule]";
      private const string CheckTrackingPointDefinitionNameIsUniqueSql = @"
         if not exists (select 1 from BusinessMgmt.ConfigureTrackingPoints
                        where [Name] = @p_Name
                        and ConfigureTrackingPointsId <> @p_ConfigureTrackingPointsId
                        and TrackingPointGroupsId in (Select A.TrackingPointGroupsId from BusinessMgmt.TrackingPointGroups as A
                                                      inner join BusinessMgmt.TrackingPointGroups as B on A.BusinessObjectType = B.BusinessObjectType and B.TrackingPointGroupsId = @p_GroupId))
            SET @p_Unique = 1
         else
            SET @p_Unique = 0";
      /// <summary>
      /// Same scoping as the name check, but it compares ReportingField. Two definitions in
      /// different groups of one object type therefore cannot share a reporting field, even when
      /// their names differ.
      /// </summary>
      private const string CheckTrackingPointDefinitionReportingFieldIsUniqueSql = @"
         if not exists (select 1 from BusinessMgmt.ConfigureTrackingPoints
                        where [ReportingField] = @p_ReportingField
                        and ConfigureTrackingPointsId <> @p_ConfigureTrackingPointsId
                        and TrackingPointGroupsId in (Select A.TrackingPointGroupsId from BusinessMgmt.TrackingPointGroups as A
                                                      inner join BusinessMgmt.TrackingPointGroups as B on A.BusinessObjectType = B.BusinessObjectType and B.TrackingPointGroupsId = @p_GroupId))
            SET @p_Unique = 1
         else
            SET @p_Unique = 0";

      private const string CheckDynamicPropertyInUseSql = @"
            SELECT COUNT(*) FROM [BusinessMgmt].[NewQueries] 
            WHERE [QueryContent].value('/QueryContent/Select/Property/attribute::DynamicId=sql:variable(""@p_DynamicId"")', 'bit') = cast(1 as bit);
           ";

      private const string CheckInUseTrackingPointsStoreProc = "[LormeNix].[Check_InUseTrackingPoints]";
      private const string GetTopMostIndependentConfigureTrackingPointsIdSql = "[LormeNix].[Get_TrackingPointDependentRelationshipsByRecursiveTopMost]";
      private const string GetParentRestrictorConfigureTrackingPointIdsSql = "[LormeNix].[Get_ParentConfigureTrackingPointsByIsJobRestrictor]";
      /// <summary>
      /// Key column name, used both when mapping rows in CreateEntity and as the value the base
      /// class gets from GetIdColumnName.
      /// </summary>
      private const string IdColumn = "ConfigureTrackingPointsId";
      private const string GetByParentIdStoredProcedure = "[LormeNix].[Get_ConfigureTrackingPointsByParentId]";
      private const string GetByGroupIdStoredProcedure = "[LormeNix].[Get_ConfigureTrackingPointsByGroupId]";
      /// <summary>
      /// Plain SELECT on the link table. It returns one row per parent of the given definition, so
      /// a definition with no parents yields no rows.
      /// </summary>
      private const string SelectParentIdsSql = @"
            SELECT   p.ParentConfigureTrackingPointsId
            FROM [BusinessMgmt].[ParentConfigureTrackingPoints] p
            WHERE p.ConfigureTrackingPointsId = @p_ConfigureTrackingPointsId
            ";
      private const string GetByIdStoredProcedure = "[LormeNix].[Get_ConfigureTrackingPoints]";
      private const string InsertSql = "[LormeNix].[Insert_ConfigureTrackingPoint]";
      private const string InsertParentTrackingPointDetailsByTransaction = "[LormeNix].[Insert_ParentTrackingPointDetailsByTransaction]";
      private const string InsertParentTrackingPointDetailsByStructure = "[LormeNix].[Insert_ParentTrackingPointDetailsByStructure]";
      private const string InsertParentTrackingPointDetailsByStructureGroups = "[LormeNix].[Insert_ParentTrackingPointDetailsByStructureGroups]";
      private const string InsertParentTrackingPointDetailsByTransactionGroups = "[LormeNix].[Insert_ParentTrackingPointDetailsByTransactionGroups]";
      private const string UpdateSql = "[LormeNix].[Update_ConfigureTrackingPoint]";
      private const string DeleteStoredProcedureSql = "[LormeNix].[Del_ConfigureTrackingPoints]";
      private const string DeleteParentTrackingPointDetailsWithConfigurationIds = "[LormeNix].[Del_ParentTrackingPointDetailsWithConfigurationIds]";
      private const string SaveChildrenAndParentsSql = "[LormeNix].[Save_TrackingPointDefinitionChildrenAndParents]";

      /// <summary>
      /// The base class runs this procedure for deletes, with parameters from
      /// FillDeleteStoredProcedureParameters.
      /// </summary>
      protected override string DeleteStoredProcedureName => DeleteStoredProcedureSql;

      /// <summary>
      /// Chooses the list procedure by parent type: child definitions of a definition, or members
      /// of a TrackingPointDefinitionGroup. Any other parent type gets an empty statement.
      /// </summary>
      public override string GetAllItemsStatement(Type parentType)
      {
         if (parentType == typeof(TrackingPointDefinition))
            return GetByParentIdStoredProcedure;

         return parentType == typeof(TrackingPointDefinitionGroup) ? GetByGroupIdStoredProcedure : string.Empty;
      }

      public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
      {
         DACHelper.AddCommandParameter(command, "@ParentId", System.Data.DbType.Guid, guid);
      }

      /// <summary>
      /// Returns the ids of the definitions linked as parents of the given one, in reader order.
      /// The result is an empty list when there are no links.
      /// </summary>
      public IList<Guid> GetParentIds(Guid? id)
      {
         IList<Guid> parentIds = new List<Guid>();

         Database database = CreateDatabase();
         using (DbCommand command = DACHelper.CreateCommand(database, SelectParentIdsSql))
         {
            DACHelper.AddCommandParameter(command, "@p_ConfigureTrackingPointsId", System.Data.DbType.Guid, id);

            using (TypedDataReader reader = new TypedDataReader(ExecuteReader(database, command), false))
            {
               // AppendIdFromDataReader, from the base class, adds the
               // ParentConfigureTrackingPointsId value of each row to the list.
               while (reader.Read())
                  AppendIdFromDataReader(parentIds, reader, "ParentConfigureTrackingPointsId");
            }
         }

         return parentIds;
      }

      /// <summary>
      /// Replaces the child and parent links of entityId in one stored-procedure call, with each id
      /// list sent as a comma-separated string. For example, children {a, b} become "a,b" and no
      /// parents become "". A null array throws a NullReferenceException at Length before any
      /// database work.
      /// </summary>
      public void SaveChildrenAndParents(Guid entityId, Guid[] childrenIds, Guid[] parentsIds)
      {
         var childrenIdsStringBuilder = new StringBuilder();
         // The separator starts empty and becomes a comma after the first id, so the string has no
         // leading or trailing comma.
         string separator = string.Empty;
         for (int i = 0; i < childrenIds.Length; i++)
         {
            Guid relationshipEntityId = childrenIds[i];
            childrenIdsStringBuilder.AppendFormat("{0}{1}", separator, relationshipEntityId);
            separator = ",";
         }

         var parentsIdsStringBuilder = new StringBuilder();
         separator = string.Empty;
         for (int i = 0; i < parentsIds.Length; i++)
         {
            Guid relationshipEntityId = parentsIds[i];
            parentsIdsStringBuilder.AppendFormat("{0}{1}", separator, relationshipEntityId);
            separator = ",";
         }

         //relationship lists are csv
         Database database = CreateDatabase();
         // Passes true with a bracketed procedure name, as does every procedure call in this
         // class; the inline SQL texts are created without it.
         using (DbCommand command = DACHelper.CreateCommand(database, SaveChildrenAndParentsSql, true))
         {
            // The three trailing type arguments are always 0 from this method.
            FillSaveChildrenAndParentsCommandParams(command, entityId, childrenIdsStringBuilder.ToString(), parentsIdsStringBuilder.ToString()
               , 0, 0, 0);

            ExecuteNonQuery(database, command);
         }
      }

      /// <summary>
      /// Builds a TrackingPointDefinition from the current row. Several columns are named
      /// differently from the entity members: TrackingPointGroupsId, TransactionStatusesID,
      /// SetAtCreation and OffsetDays. Nullable columns are read with the nullable getters, so only
      /// those three may be NULL here.
      /// </summary>
      protected override TrackingPointDefinition CreateEntity(TypedDataReader dataReader)
      {
         var id = dataReader.GetGuid(IdColumn);
         var name = dataReader.GetString("Name");
         var description = dataReader.GetString("Description");
         bool isActive = dataReader.GetBoolean("IsActive");
         bool isReadOnly = dataReader.GetBoolean("IsReadOnly");
         bool isDateShown = dataReader.GetBoolean("IsDateShown");
         bool isTimeShown = dataReader.GetBoolean("IsTimeShown");
         bool isWeekCommencingShown = dataReader.GetBoolean("IsWeekCommencingShown");
         bool isUserAliasShown = dataReader.GetBoolean("IsUserAliasShown");
         bool isPercentShown = dataReader.GetBoolean("IsPercentShown");
         bool isCompletedShown = dataReader.GetBoolean("IsCompletedShown");
         short listOrder = dataReader.GetInt16("ListOrder");
         bool isPreDefined = dataReader.GetBoolean("IsPreDefined");
         Guid trackingPointDefinitionGroupId = dataReader.GetGuid("TrackingPointGroupsId");
         Guid? transactionStatusId = dataReader.GetNullableGuid("TransactionStatusesID");
         short productsTracked = dataReader.GetInt16("ProductsTracked");
         var reportingField = dataReader.GetString("ReportingField");
         bool isTextEntryShown = dataReader.GetBoolean("IsTextEntryShown");
         bool isSelectionListShown = dataReader.GetBoolean("IsSelectionListShown");
         Guid? selectionListCategoryId = dataReader.GetNullableGuid("SelectionListCategoryId");
         bool isSetAtCreation = dataReader.GetBoolean("SetAtCreation");
         bool inheritParentValues = dataReader.GetBoolean("InheritParentValues");
         var daysOffset = dataReader.GetNullableInt16("OffsetDays");
         // Widens the nullable short column to int?. NULL stays null and a stored 5 becomes 5.
         int? offsetDays = daysOffset == null ? (int?)null : daysOffset.Value;
         bool isJobRestrictor = dataReader.GetBoolean("IsJobRestrictor");
         bool isFlattened = dataReader.GetBoolean("IsFlattened");
         string flattenedFieldName = dataReader.GetString("FlattenedFieldName");
         string reportingFieldLink = dataReader.GetString("ReportingFieldLink");
         bool isResubmitter = dataReader.GetBoolean("IsResubmitter");

         // RecordVersion becomes the entity's timestamp. FillUpdateCommandParams sends it back as
         // @TimeStamp, and the delete flow passes a timestamp as @PrimaryKeyTimeStamp.
         return new TrackingPointDefinition(id, name, description, isActive, isReadOnly, isDateShown, isTimeShown, isWeekCommencingShown, isUserAliasShown,
            isPercentShown, isCompletedShown, listOrder, isPreDefined, trackingPointDefinitionGroupId, transactionStatusId, productsTracked, reportingField,
            isTextEntryShown, isSelectionListShown, selectionListCategoryId, isSetAtCreation, inheritParentValues, offsetDays, isJobRestrictor, isFlattened, flattenedFieldName,
            reportingFieldLink, isResubmitter, dataReader.GetTimeStamp("RecordVersion"));
      }

      protected override string GetEntityQueryStatement()
      {
         return GetByIdStoredProcedure;
      }

      /// <summary>
      /// Any parent type other than TrackingPointDefinition falls through to the by-group procedure
      /// here. GetAllItemsStatement, by contrast, returns an empty string for unknown types.
      /// </summary>
      protected override string GetIdsQueryStatement(Type parentType)
      {
         return parentType == typeof(TrackingPointDefinition) ? GetByParentIdStoredProcedure : GetByGroupIdStoredProcedure;
      }

      protected override string GetUpdateStatement()
      {
         return UpdateSql;
      }

      protected override string GetInsertStatement()
      {
         return InsertSql;
      }

      protected override string GetIdColumnName()
      {
         return IdColumn;
      }

      /// <summary>
      /// Adds the six parameters of Save_TrackingPointDefinitionChildrenAndParents. The three long
      /// type values are declared as DbType.Byte, so they must fit 0 to 255; the only caller passes
      /// 0.
      /// </summary>
      private void FillSaveChildrenAndParentsCommandParams(DbCommand dbCommand, Guid entityId, string childrenTrackingPointDefinitionsIds, string parentsTrackingPointDefinitionsIds
         , long parentCompleteType, long parentDateType, long addChildToCompleteParentType)
      {
         DACHelper.AddCommandParameter(dbCommand, "@TrackingPointDefinitionsId", System.Data.DbType.Guid, entityId);
         DACHelper.AddCommandParameter(dbCommand, "@ChildrenTrackingPointDefinitionsIds", System.Data.DbType.String, childrenTrackingPointDefinitionsIds);
         DACHelper.AddCommandParameter(dbCommand, "@ParentsTrackingPointDefinitionsIds", System.Data.DbType.String, parentsTrackingPointDefinitionsIds);
         DACHelper.AddCommandParameter(dbCommand, "@ParentCompleteType", System.Data.DbType.Byte, parentCompleteType);
         DACHelper.AddCommandParameter(dbCommand, "@ParentDateType", System.Data.DbType.Byte, parentDateType);
         DACHelper.AddCommandParameter(dbCommand, "@AddChildToCompleteParentType", System.Data.DbType.Byte, addChildToCompleteParentType);
      }

      /// <summary>
      /// Binds the id for GetByIdStoredProcedure. The ref arguments come from the base signature
      /// and are not reassigned here.
      /// </summary>
      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@ConfigureTrackingPointsId", System.Data.DbType.Guid, id);
      }

      protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@ParentId", System.Data.DbType.Guid, parentId);
      }

      /// <summary>
      /// Binds every insertable column of the entity. FlattenedFieldName and the timestamp are
      /// absent here, so an insert leaves them to the procedure. Nullable members such as
      /// TransactionStatusId, SelectionListCategoryId and OffsetDays go through the same helper as
      /// the rest.
      /// </summary>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TrackingPointDefinition entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@ConfigureTrackingPointsId", System.Data.DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@Name", System.Data.DbType.String, entity.Name);
         DACHelper.AddCommandParameter(dbCommand, "@Description", System.Data.DbType.String, entity.Description);
         DACHelper.AddCommandParameter(dbCommand, "@IsActive", System.Data.DbType.Boolean, entity.IsActive);
         DACHelper.AddCommandParameter(dbCommand, "@IsReadOnly", System.Data.DbType.Boolean, entity.IsReadOnly);
         DACHelper.AddCommandParameter(dbCommand, "@IsDateShown", System.Data.DbType.Boolean, entity.IsDateShown);
         DACHelper.AddCommandParameter(dbCommand, "@IsTimeShown", System.Data.DbType.Boolean, entity.IsTimeShown);
         DACHelper.AddCommandParameter(dbCommand, "@IsWeekCommencingShown", System.Data.DbType.Boolean, entity.IsWeekCommencingShown);
         DACHelper.AddCommandParameter(dbCommand, "@IsUserAliasShown", System.Data.DbType.Boolean, entity.IsUserAliasShown);
         DACHelper.AddCommandParameter(dbCommand, "@IsPercentShown", System.Data.DbType.Boolean, entity.IsPercentShown);
         DACHelper.AddCommandParameter(dbCommand, "@IsCompletedShown", System.Data.DbType.Boolean, entity.IsCompletedShown);
         DACHelper.AddCommandParameter(dbCommand, "@ListOrder", System.Data.DbType.Int16, entity.ListOrder);
         DACHelper.AddCommandParameter(dbCommand, "@IsPreDefined", System.Data.DbType.Boolean, entity.IsPreDefined);
         DACHelper.AddCommandParameter(dbCommand, "@TrackingPointGroupsId", System.Data.DbType.Guid, entity.TrackingPointDefinitionGroupId);
         DACHelper.AddCommandParameter(dbCommand, "@TransactionStatusesID", System.Data.DbType.Guid, entity.TransactionStatusId);
         DACHelper.AddCommandParameter(dbCommand, "@ProductsTracked", System.Data.DbType.Int16, entity.ProductsTracked);
         DACHelper.AddCommandParameter(dbCommand, "@ReportingField", System.Data.DbType.String, entity.ReportingField);
         DACHelper.AddCommandParameter(dbCommand, "@IsTextEntryShown", System.Data.DbType.Boolean, entity.IsTextEntryShown);
         DACHelper.AddCommandParameter(dbCommand, "@IsSelectionListShown", System.Data.DbType.Boolean, entity.IsSelectionListShown);
         DACHelper.AddCommandParameter(dbCommand, "@SelectionListCategoryId", System.Data.DbType.Guid, entity.SelectionListCategoryId);
         DACHelper.AddCommandParameter(dbCommand, "@IsSetAtCreation", System.Data.DbType.Boolean, entity.IsSetAtCreation);
         DACHelper.AddCommandParameter(dbCommand, "@InheritParentValues", System.Data.DbType.Boolean, entity.InheritParentValues);
         DACHelper.AddCommandParameter(dbCommand, "@OffsetDays", System.Data.DbType.Int16, entity.OffsetDays);
         DACHelper.AddCommandParameter(dbCommand, "@IsJobRestrictor", System.Data.DbType.Boolean, entity.IsJobRestrictor);
         DACHelper.AddCommandParameter(dbCommand, "@ReportingFieldLink", System.Data.DbType.String, entity.ReportingFieldLink);
         DACHelper.AddCommandParameter(dbCommand, "@IsResubmitter", System.Data.DbType.Boolean, entity.IsResubmitter);
         DACHelper.AddCommandParameter(dbCommand, "@IsFlattened", System.Data.DbType.Boolean, entity.IsFlattened);
      }

      /// <summary>
      /// Reuses the insert parameter set, then adds the two fields that only
      /// Update_ConfigureTrackingPoint takes. The shared parameter names must stay in step between
      /// the insert and update procedures.
      /// </summary>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TrackingPointDefinition entity)
      {
         FillInsertCommandParams(ref db, ref dbCommand, entity);
         DACHelper.AddCommandParameter(dbCommand, "@FlattenedFieldName", System.Data.DbType.String, entity.FlattenedFieldName);
         DACHelper.AddCommandParameter(dbCommand, "@TimeStamp", System.Data.DbType.Binary, entity.TimeStamp);
      }

      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@ConfigureTrackingPointsId", System.Data.DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", System.Data.DbType.Binary, timeStamp);
      }

      /// <summary>
      /// Returns true when no other definition in a group of the same object type already uses this
      /// name. For example, renaming A to "Cut" returns false if B, in a sibling group of that
      /// type, is already "Cut". The check runs against the current database state, before any
      /// save.
      /// </summary>
      public bool IsTrackingPointDefinitionNameUnique(TrackingPointDefinition trackingPointDefinition)
      {
         try
         {
            Database database = this.CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(database, CheckTrackingPointDefinitionNameIsUniqueSql))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_Name", System.Data.DbType.String, trackingPointDefinition.Name);
               DACHelper.AddCommandParameter(dbCommand, "@p_GroupId", System.Data.DbType.Guid, trackingPointDefinition.TrackingPointDefinitionGroupId);
               DACHelper.AddCommandParameter(dbCommand, "@p_ConfigureTrackingPointsId", System.Data.DbType.Guid, trackingPointDefinition.Id);
               // @p_Unique is an output parameter that the SQL batch sets, so it is read only
               // after ExecuteNonQuery completes.
               var parameter = DACHelper.AddCommandParameter(dbCommand, "@p_Unique", System.Data.DbType.Boolean);
               parameter.Direction = System.Data.ParameterDirection.Output;

               this.ExecuteNonQuery(database, dbCommand);

               return (bool)database.GetParameterValue(dbCommand, "@p_Unique");
            }
         }
         catch (Exception ex)
         {
            // The exception is handed to ExceptionHelper, and then the bare throw rethrows the
            // original exception with its stack intact.
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Same flow as IsTrackingPointDefinitionNameUnique, but for ReportingField, with the same
      /// group-by-object-type scope and self-exclusion by id.
      /// </summary>
      public bool IsTrackingPointDefinitionReportingFieldUnique(TrackingPointDefinition trackingPointDefinition)
      {
         try
         {
            Database database = this.CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(database, CheckTrackingPointDefinitionReportingFieldIsUniqueSql))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_ReportingField", System.Data.DbType.String, trackingPointDefinition.ReportingField);
               DACHelper.AddCommandParameter(dbCommand, "@p_GroupId", System.Data.DbType.Guid, trackingPointDefinition.TrackingPointDefinitionGroupId);
               DACHelper.AddCommandParameter(dbCommand, "@p_ConfigureTrackingPointsId", System.Data.DbType.Guid, trackingPointDefinition.Id);
               var parameter = DACHelper.AddCommandParameter(dbCommand, "@p_Unique", System.Data.DbType.Boolean);
               parameter.Direction = System.Data.ParameterDirection.Output;

               this.ExecuteNonQuery(database, dbCommand);

               return (bool)database.GetParameterValue(dbCommand, "@p_Unique");
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Asks Check_InUseTrackingPoints whether the definition may be removed and returns the
      /// reasons it may not. An empty list means the procedure reported nothing blocking.
      /// </summary>
      public IEnumerable<BrokenRule> CheckTrackingPointDefinitionInUse(Guid configureTrackingPointsId)
      {
         List<BrokenRule> brokenRules = new List<BrokenRule>();

         try
         {
            Database database = CreateDatabase();

            using (DbCommand command = DACHelper.CreateCommand(database, CheckInUseTrackingPointsStoreProc, true))
            {
               DACHelper.AddCommandParameter(command, "@ConfigureTrackingPointsId", System.Data.DbType.Guid, configureTrackingPointsId);
               // The procedure's RETURN value is captured through a ReturnValue parameter and read
               // after execution.
               var rtnParam = DACHelper.AddCommandParameter(command, "@ReturnValue", System.Data.DbType.Int16);
               rtnParam.Direction = System.Data.ParameterDirection.ReturnValue;

               ExecuteNonQuery(database, command);
               int rtnValue = (int)database.GetParameterValue(command, "@ReturnValue");
               // Maps the return code: 0 adds nothing, -1 adds the still-in-use-by-projects
               // message, and any other nonzero value adds the generic ItemCannotBeDeleted rule.
               if (rtnValue == _errorCode_usedInProjects)
                  brokenRules.Add(new BrokenRule(Resource.TrackingPointDefinition_StillInUseByProjectEntitiesMsg));
               else if (rtnValue != 0)
                  brokenRules.Add(new BrokenRule(BrokenRuleKeys.ItemCannotBeDeleted));
            }
         }
         catch (SqlException ex)
         {
            // A SqlException whose message equals the ItemCannotBeDeleted key becomes a broken
            // rule instead of an error. Other SqlExceptions are processed and rethrown, and
            // non-SQL exceptions propagate without processing.
            if (ex.Message == BrokenRuleKeys.ItemCannotBeDeleted)
               brokenRules.Add(new BrokenRule(ex.Message));
            else
            {
               ExceptionHelper.Instance.ProcessException(ex);
               throw;
            }
         }

         return brokenRules;
      }

      /// <summary>
      /// Calls the recursive top-most procedure for a dependent definition within one facility.
      /// Each row gives an independent definition id, an accumulated offset in days and an optional
      /// work-day schedule id, and rows are returned in reader order.
      /// </summary>
      public IList<(Guid IndependentConfigureTrackingPointsId, int AccumulatedOffsetDays, Guid? WorkDaySchedulesId)> GetTopMostIndependentConfigureTrackingPointsId(
         Guid dependentConfigureTrackingPointsId, Guid facilityId)
      {
         List<(Guid IndependentConfigureTrackingPointsId, int AccumulatedOffsetDays, Guid? WorkDaySchedulesId)> independentConfigureTrackingPointsInfo = 
            new List<(Guid IndependentConfigureTrackingPointsId, int AccumulatedOffsetDays, Guid? WorkDaySchedulesId)>();

         try
         {
            Database database = CreateDatabase();
            using (DbCommand command = DACHelper.CreateCommand(database, GetTopMostIndependentConfigureTrackingPointsIdSql, true))
            {
               DACHelper.AddCommandParameter(command, "@DependentConfigureTrackingPointsId", System.Data.DbType.Guid, dependentConfigureTrackingPointsId);
               DACHelper.AddCommandParameter(command, "@FacilitiesId", System.Data.DbType.Guid, facilityId);

               using (TypedDataReader reader = new TypedDataReader(ExecuteReader(database, command), false))
               {
                  // AccumulatedOffsetDays is read as Int16 and widened to int for the tuple.
                  // WorkDaySchedulesId may be NULL and then comes back as null.
                  while (reader.Read())
                     independentConfigureTrackingPointsInfo.Add((reader.GetGuid("IndependentConfigureTrackingPointsId"), reader.GetInt16("AccumulatedOffsetDays"), 
                        reader.GetNullableGuid("WorkDaySchedulesId")));
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return independentConfigureTrackingPointsInfo;
      }

      /// <summary>
      /// Adds a parent/child detail link, choosing the insert procedure from the parent's business
      /// object type. Both ids go under the same two parameter names whichever procedure is chosen.
      /// </summary>
      public void AddParentTrackingPointDetailsWithConfigurationIds(Guid parentTrackingPointDefinitionId, Guid childTrackingPointDefinitionId, BusinessObjectType parentObjectType)
      {
         try
         {
            string sqlQuery = null;
            if (parentObjectType == BusinessObjectType.OrderTransaction)
               sqlQuery = InsertParentTrackingPointDetailsByTransaction;
            if (parentObjectType == BusinessObjectType.Structure)
               sqlQuery = InsertParentTrackingPointDetailsByStructure;
            // Both structure-group pairings share the structure-groups procedure. The four if
            // statements test disjoint values, so at most one assignment applies.
            if (parentObjectType == BusinessObjectType.StructuresStructuresGroup || parentObjectType == BusinessObjectType.GroupOfStructuresStructure)
               sqlQuery = InsertParentTrackingPointDetailsByStructureGroups;
            if (parentObjectType == BusinessObjectType.GroupOfTransactionsTransaction)
               sqlQuery = InsertParentTrackingPointDetailsByTransactionGroups;

            Database database = this.CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(database, sqlQuery, true))
            {
               DACHelper.AddCommandParameter(dbCommand, "@ParentConfigureId", System.Data.DbType.Guid, parentTrackingPointDefinitionId);
               DACHelper.AddCommandParameter(dbCommand, "@ChildConfigureId", System.Data.DbType.Guid, childTrackingPointDefinitionId);
               ExecuteNonQuery(database, dbCommand);
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Removing a link uses a single procedure regardless of the parent's business object type,
      /// unlike the add path.
      /// </summary>
      public void RemoveParentTrackingPointDetailsWithConfigurationIds(Guid parentTrackingPointDefinitionId, Guid childTrackingPointDefinitionId)
      {
         try
         {
            Database database = this.CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(database, DeleteParentTrackingPointDetailsWithConfigurationIds, true))
            {
               DACHelper.AddCommandParameter(dbCommand, "@ParentConfigureId", System.Data.DbType.Guid, parentTrackingPointDefinitionId);
               DACHelper.AddCommandParameter(dbCommand, "@ChildConfigureId", System.Data.DbType.Guid, childTrackingPointDefinitionId);
               ExecuteNonQuery(database, dbCommand);
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Asks whether making parentDefinitionsId a parent of editingDefinitionsId would close a
      /// loop. Call it before adding the parent link.
      /// </summary>
      public bool IsCausingLoopWhenAddingParent(Guid editingDefinitionsId, Guid parentDefinitionsId)
      {
         return IsCausingLoop(CheckAdvancedRuleLoopWhenAddingParentSql, "@ParentConfigureTrackingPointsId", editingDefinitionsId, parentDefinitionsId);
      }

      /// <summary>
      /// Same loop check for an advanced-rule dependency; only the procedure and the name of the
      /// second parameter differ from the parent case.
      /// </summary>
      public bool IsCausingLoopWhenAddingAdvancedRule(Guid editingDefinitionsId, Guid dependentedDefinitionsId)
      {
         return IsCausingLoop(CheckAdvancedRuleLoopWhenAddingAdvancedRuleSql, "@DependentedConfigureTrackingPointsId", editingDefinitionsId, dependentedDefinitionsId);
      }

      /// <summary>
      /// Returns the parent definition ids that the procedure reports for the given IsJobRestrictor
      /// flag, in reader order. The result is empty when none match.
      /// </summary>
      public IList<Guid> GetParentRestrictorConfigureTrackingPointIds(bool checkForJobRestrictor)
      {
         List<Guid> parentRestrictorConfigureTrackingPointsIds = new List<Guid>();

         try
         {
            Database database = CreateDatabase();
            using (DbCommand command = DACHelper.CreateCommand(database, GetParentRestrictorConfigureTrackingPointIdsSql, true))
            {
               DACHelper.AddCommandParameter(command, "@IsJobRestrictor", System.Data.DbType.Boolean, checkForJobRestrictor);

               using (TypedDataReader reader = new TypedDataReader(ExecuteReader(database, command), false))
               {
                  while (reader.Read())
                     parentRestrictorConfigureTrackingPointsIds.Add(reader.GetGuid("ParentConfigureTrackingPointsId"));
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return parentRestrictorConfigureTrackingPointsIds;
      }

      private bool IsCausingLoop(string checkLoopSql, string parameterName, Guid editingTrackingPointDefinitionsId, Guid relationshipTrackingPointDefinitionsId)
      {
         try
         {
            Database database = this.CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(database, checkLoopSql, true))
            {
               DACHelper.AddCommandParameter(dbCommand, "@ConfigureTrackingPointsId", System.Data.DbType.Guid, editingTrackingPointDefinitionsId);
               DACHelper.AddCommandParameter(dbCommand, parameterName, System.Data.DbType.Guid, relationshipTrackingPointDefinitionsId);

               var parameter = DACHelper.AddCommandParameter(dbCommand, "@ReturnValue", System.Data.DbType.Int16);
               parameter.Direction = System.Data.ParameterDirection.ReturnValue;

               this.ExecuteNonQuery(database, dbCommand);
               var returnValue = (int)database.GetParameterValue(dbCommand, "@ReturnValue");

               // Only a return value of exactly 1 means a loop. Zero or any other value yields
               // false.
               return returnValue == 1 ? true : false;
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }
   }
}
