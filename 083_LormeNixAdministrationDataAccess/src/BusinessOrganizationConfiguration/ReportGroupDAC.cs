/*
 * Persists ReportGroup entities in the ItemGroups table through the RootEntityDAC base, which
 * takes procedure names, parameter sets and a row mapper from this class. Lookup, list, insert,
 * update and delete go through stored procedures, while the full id list and the name list come
 * from inline SELECTs over BusinessMgmt.ItemGroups. Update and delete send the entity's row
 * version timestamp along with its Guid, and update reuses the insert parameter set.
 * GetReportGroupNames skips entity mapping and returns id and name pairs in ItemOrder sequence for
 * lightweight lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.DAC;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration
{
   public  sealed class ReportGroupDAC : RootEntityDAC<ReportGroup>
   {
      #region Constants

      private const string InsertReportGroupSQL = "[LormeNix].[Insert_ItemGroups]";
      private const string UpdateReportGroupSQL = "[LormeNix].[Update_ItemGroups]";
      private const string SelectReportGroupSQL = "[LormeNix].[Get_ItemGroupsById]";
      private const string SelectAllReportGroupsSQL = "[LormeNix].[Get_ItemGroups]";
      /// <summary>
      /// Inline SELECT with no parameters, which is why FillIdsQueryCommandParams adds nothing.
      /// </summary>
      private const string SelectAllReportGroupsIdsSQL = @"
                     SELECT 
                        [ItemGroupsId]
                     FROM
                        [BusinessMgmt].[ItemGroups]";
      private const string DeleteStoredProcedureSql = @"[LormeNix].[Del_ItemGroups]";
      private const string IdColumnName = "ItemGroupsId";
      /// <summary>
      /// Read by GetReportGroupNames; ordering by ItemOrder fixes the sequence of the returned
      /// pairs.
      /// </summary>
      private const string SelectReportGroupNames = @"
         SELECT
            [ItemGroupsID]
            ,[Name]
         FROM [BusinessMgmt].[ItemGroups]
         ORDER BY [ItemOrder]
         ";
      #endregion

      /// <summary>
      /// Gets the delete stored procedure name.
      /// </summary>
      /// <value>
      /// The name of the delete stored procedure.
      /// </value>
      protected override string DeleteStoredProcedureName
      {
         get { return DeleteStoredProcedureSql; }
      }

      #region Base Class Implementation
      protected override void FillEntityQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref DbCommand dbCommand, Guid id)
      {
         // Forces stored procedure mode so the bare procedure name runs with @ItemGroupsId as a
         // named argument.
         dbCommand.CommandType = CommandType.StoredProcedure;
         DACHelper.AddCommandParameter(dbCommand, "@ItemGroupsId", DbType.Guid, id);
      }

      /// <summary>
      /// Left empty because the ids query reads every group and takes no filter; parentType and
      /// parentId are ignored.
      /// </summary>
      protected override void FillIdsQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      { }

      protected override void FillInsertCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref DbCommand dbCommand, ReportGroup entity)
      {
         dbCommand.CommandType = CommandType.StoredProcedure;
         DACHelper.AddCommandParameter(dbCommand, "@ItemGroupsId", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@Name", DbType.String, entity.Name);
         // The entity's Header is stored in the Description column, and CreateEntity maps it back
         // the same way.
         DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, entity.Header);
         DACHelper.AddCommandParameter(dbCommand, "@OrganizingRuleID", DbType.Guid, entity.OrganizingRuleId);
         DACHelper.AddCommandParameter(dbCommand, "@GroupCompositionID", DbType.Guid, entity.GroupCompositionId);
         // ItemOrder is sent as Int16, the same width CreateEntity reads back.
         DACHelper.AddCommandParameter(dbCommand, "@ItemOrder", DbType.Int16, entity.ItemOrder);
         DACHelper.AddCommandParameter(dbCommand, "@IncludeAsOptional", DbType.Boolean, entity.IncludeAsOptional);
      }

      protected override void FillUpdateCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref DbCommand dbCommand, ReportGroup entity)
      {
         dbCommand.CommandType = CommandType.StoredProcedure;
         // An update sends every insert parameter plus the row version, so both procedures must
         // accept the same base set.
         FillInsertCommandParams(ref db, ref dbCommand, entity);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
      }

      protected override void FillDeleteStoredProcedureParameters(Microsoft.Practices.EnterpriseLibrary.Data.Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
      {
         // Delete passes the key together with the caller's timestamp, the same pairing update
         // uses.
         DACHelper.AddCommandParameter(dbCommand, "@ItemGroupsID", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      protected override string GetEntityQueryStatement()
      {
         return SelectReportGroupSQL;
      }

      protected override string GetIdColumnName()
      {
         return IdColumnName;
      }

      protected override string GetIdsQueryStatement(Type parentType)
      {
         return SelectAllReportGroupsIdsSQL;
      }

      protected override ReportGroup CreateEntity(TypedDataReader dataReader)
      {
         var id = dataReader.GetGuid(IdColumnName);
         var name = dataReader.GetString("Name");
         var header =  dataReader.GetString("Description");
         // Group composition and organizing rule are both optional. The constructor takes
         // composition before rule, while insert binds rule first.
         var groupCompositionId = dataReader.GetNullableGuid("GroupCompositionId");
         var organizingRuleId = dataReader.GetNullableGuid("OrganizingRuleId");
         var itemOrder = dataReader.GetInt16("ItemOrder");
         var includeAsOptional = dataReader.GetBoolean("IncludeAsOptional");
         var timeStamp = dataReader.GetTimeStamp("RecordVersion");

         return new ReportGroup(id, name, header, groupCompositionId, organizingRuleId, itemOrder, includeAsOptional, timeStamp);
      }
      #endregion

      /// <summary>
      /// Returns an empty list when the table has no rows. Any failure goes to ExceptionHelper and
      /// is then rethrown, so a partly filled list is never returned.
      /// </summary>
      internal IEnumerable<IdValuePair> GetReportGroupNames()
      {
         var reportGroupNames = new List<IdValuePair>();
         
         try
         {
            var database = CreateDatabase();
            // Runs the inline SELECT as a command and reads the id under the same column name that
            // CreateEntity uses.
            using (var dbCommand = DACHelper.CreateCommand(database, SelectReportGroupNames, false))
            {
               using (var dataReader = new TypedDataReader(ExecuteReader(database, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     reportGroupNames.Add(new IdValuePair(dataReader.GetGuid(IdColumnName), dataReader.GetString("Name")));
                  }
               }
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
         return reportGroupNames;
      }

      public override string GetAllItemsStatement(Type parentType)
      {
         return SelectAllReportGroupsSQL;
      }

      /// <summary>
      /// Returns the insert command string.
      /// </summary>
      protected override string GetInsertStatement()
      {
         return InsertReportGroupSQL;
      }

      /// <summary>
      /// Returns the update command string.
      /// </summary>
      protected override string GetUpdateStatement()
      {
         return UpdateReportGroupSQL;
      }
   }
}
