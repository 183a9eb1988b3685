/*
 * Reads and writes rows of the BusinessMgmt.ApplicationSelectionLists table as
 * ApplicationSelectionListItem entities, mostly by supplying SQL text, parameter fills and a
 * row-to-entity mapping through overrides of the RootEntityDAC base. Items belong to a category,
 * so the id and list queries use the category id as their parent key. Updates and deletes carry
 * the row's RecordVersion, so a caller holding a stale version matches no row. Three public
 * queries run their own commands: an active-names lookup for one category, and name and alias
 * uniqueness checks within a category.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Common.DataAccess.SystemConfiguration
{
   public sealed class ApplicationSelectionListItemDAC : RootEntityDAC<ApplicationSelectionListItem>
   {
      #region Consts

      /// <summary>
      /// Key column name, shared by CreateEntity, GetIdColumnName and the active-names reader.
      /// </summary>
      private const string _idColumnName = "ApplicationSelectionListsID";

      #region Queries

      private const string _selectItemIdsSql = @"
         SELECT [ApplicationSelectionListsID]
         FROM [BusinessMgmt].[ApplicationSelectionLists]
         WHERE [ApplicationSelectionListCategoriesID] = @p_ApplicationSelectionListCategoriesID ";
      private const string _selectItemByIdSql = @"
         SELECT
            [ApplicationSelectionListsID],
            [ListName],
            [ItemOrder],
            [ApplicationSelectionListCategoriesID],
            [Restrictions],
            [IsActive],
            [RecordVersion],
            [Alias]
            FROM [BusinessMgmt].[ApplicationSelectionLists]
            WHERE [ApplicationSelectionListsID] = @p_ApplicationSelectionListsID";
      private const string _selectItemByCategoryIdSql = @"
         SELECT
            [ApplicationSelectionListsID],
            [ListName],
            [ItemOrder],
            [ApplicationSelectionListCategoriesID],
            [Restrictions],
            [IsActive],
            [RecordVersion],
            [Alias]
         FROM [BusinessMgmt].[ApplicationSelectionLists]
         WHERE [ApplicationSelectionListCategoriesID] = @p_ApplicationSelectionListCategoriesID";
      private const string _selectAllItemsSql = @"
         SELECT
            [ApplicationSelectionListsID],
            [ListName],
            [ItemOrder],
            [ApplicationSelectionListCategoriesID],
            [Restrictions],
            [IsActive],
            [RecordVersion],
            [Alias]
         FROM [BusinessMgmt].[ApplicationSelectionLists]";
      /// <summary>
      /// Returns only id and name pairs for active items, sorted by name rather than by ItemOrder.
      /// </summary>
      private const string _selectActiveApplicationSelectionListItemsByCategoryId = @"
         SELECT
            [ApplicationSelectionListsID],
            [ListName]
         FROM [BusinessMgmt].[ApplicationSelectionLists]
         WHERE
            [ApplicationSelectionListCategoriesID] = @p_CategoryId
            AND [IsActive] = 1
         ORDER BY [ListName]";
      /// <summary>
      /// Restrictions is always written as the literal 0, whatever the entity holds, and the OUTPUT
      /// clause returns the RecordVersion the database generated for the new row.
      /// </summary>
      private const string _insertSql = @"
         INSERT [BusinessMgmt].[ApplicationSelectionLists]
         (
            [ApplicationSelectionListsID],
            [ListName],
            [ItemOrder],
            [IsActive],
            [ApplicationSelectionListCategoriesID],
            [Restrictions],
            [Alias]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_ApplicationSelectionListsID,
            @p_ListName,
            @p_ItemOrder,
            @p_IsActive,
            @p_ApplicationSelectionListCategoriesID,
            0,
            @p_Alias
         )";
      private const string _updateSql = @"
         UPDATE [BusinessMgmt].[ApplicationSelectionLists]
         SET
            [ListName] = @p_ListName,
            [ItemOrder] = @p_ItemOrder,
            [IsActive] = @p_IsActive,
            [Alias] = @p_Alias
         OUTPUT INSERTED.RecordVersion
         WHERE
            [ApplicationSelectionListsID] = @p_ApplicationSelectionListsID
            AND [RecordVersion] = @p_TimeStamp";
      private const string _deleteStoredProcedureSql = @"[LormeNix].[Del_ApplicationSelectionLists]";

      #endregion Queries

      #endregion

      #region Load Entity

      protected override string DeleteStoredProcedureName
      {
         get { return _deleteStoredProcedureSql; }
      }

      /// <summary>
      /// Maps one reader row by column name, so the select column order does not matter, but every
      /// select that feeds it must include all eight columns. Restrictions is read back as the
      /// ApplicationSelectionListItemRestrictions enum.
      /// </summary>
      protected override ApplicationSelectionListItem CreateEntity(TypedDataReader dataReader)
      {
         var id = dataReader.GetGuid(_idColumnName);
         var item = new ApplicationSelectionListItem(
            id,
            dataReader.GetEnum<ApplicationSelectionListItemRestrictions>("Restrictions"),
            dataReader.GetBoolean("IsActive"),
            dataReader.GetString("ListName"),
            dataReader.GetInt32("ItemOrder"),
            dataReader.GetGuid("ApplicationSelectionListCategoriesID"),
            dataReader.GetTimeStamp("RecordVersion"),
            dataReader.GetString("Alias"));

         return item;
      }

      protected override string GetEntityQueryStatement()
      {
         return _selectItemByIdSql;
      }

      #endregion //Load Entity

      #region Load Ids

      /// <summary>
      /// Only a category parent has an id query; any other parent type gets null.
      /// </summary>
      protected override string GetIdsQueryStatement(Type parentType)
      {
         if (parentType == typeof(ApplicationSelectionListCategory))
            return _selectItemIdsSql;
         return null;
      }

      protected override string GetIdColumnName()
      {
         return _idColumnName;
      }

      #endregion //Load Ids

      #region Get all items

      /// <summary>
      /// With a category parent the list is filtered by that category; with any other type,
      /// including null, every item in the table is returned.
      /// </summary>
      public override string GetAllItemsStatement(Type parentType)
      {
         if (parentType == typeof(ApplicationSelectionListCategory))
            return _selectItemByCategoryIdSql;
         return _selectAllItemsSql;
      }

      #endregion // Get all items

      #region FillQueryCommandParams

      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationSelectionListsID", DbType.Guid, id);
      }

      /// <summary>
      /// Always binds the category parameter from parentId, whatever parentType is.
      /// </summary>
      protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationSelectionListCategoriesID", DbType.Guid, parentId);
      }

      /// <summary>
      /// Public, non-ref entry point that forwards to the ref overload; the ref arguments are this
      /// method's own parameters, so a reassignment inside the callee would not reach the caller.
      /// </summary>
      public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
      {
         FillIdsQueryCommandParams(ref database, ref command, type, guid);
      }

      #endregion // FillQueryCommandParams

      #region Get Application Selection List Item Names by Category

      /// <summary>
      /// Builds the list with one IdValuePair per row, keyed by item id and holding the list name;
      /// a category with no active items yields an empty list rather than null.
      /// </summary>
      public IEnumerable<IdValuePair> GetActiveApplicationSelectionListItemNamesByCategory(Guid categoryId)
      {
         var itemNames = new List<IdValuePair>();
         try
         {
            var db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, _selectActiveApplicationSelectionListItemsByCategoryId, false, 1))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_CategoryId", DbType.Guid, categoryId);
               using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     itemNames.Add(new IdValuePair(dataReader.GetGuid(_idColumnName), dataReader.GetString("ListName")));
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return itemNames;
      }
      #endregion //Get Application Selection List Item Names by Category

      #region FillInsertCommandParams

      /// <summary>
      /// The entity's Value property is stored in the ListName column, and Restrictions is not
      /// bound because the insert SQL hard-codes it.
      /// </summary>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ApplicationSelectionListItem entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationSelectionListsID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_ListName", DbType.String, entity.Value);
         DACHelper.AddCommandParameter(dbCommand, "@p_ItemOrder", DbType.Int32, entity.ItemOrder);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Boolean, entity.IsActive);
         DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationSelectionListCategoriesID", DbType.Guid, entity.CategoryId);
         DACHelper.AddCommandParameter(dbCommand, "@p_Alias", DbType.String, entity.Alias);
      }

      protected override string GetInsertStatement()
      {
         return _insertSql;
      }

      #endregion //FillInsertCommandParams

      #region FillUpdateCommandParams

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ApplicationSelectionListItem entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationSelectionListsID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_ListName", DbType.String, entity.Value);
         DACHelper.AddCommandParameter(dbCommand, "@p_ItemOrder", DbType.Int32, entity.ItemOrder);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Boolean, entity.IsActive);
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
         DACHelper.AddCommandParameter(dbCommand, "@p_Alias", DbType.String, entity.Alias);
      }

      protected override string GetUpdateStatement()
      {
         return _updateSql;
      }

      #endregion //FillUpdateCommandParams

      #region FillDeleteStoredProcedureParameters

      /// <summary>
      /// The stored procedure receives both the id and the version, so a delete can be checked
      /// against the version the caller last read.
      /// </summary>
      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@ApplicationSelectionListsID", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      #endregion //FillDeleteStoredProcedureParameters

      #region IsUniqueInCategory
      /// <summary>
      /// The row with the given id is left out of the comparison, so an item being edited does not
      /// clash with its own saved name.
      /// </summary>
      private const string _checkUniqueNameInCategorySql =
      @"
         IF EXISTS
         (
            SELECT TOP 1 1
            FROM [BusinessMgmt].[ApplicationSelectionLists]
            WHERE
               [ListName] = @p_ListName
               AND [ApplicationSelectionListsID] != @p_ApplicationSelectionListsID
               AND [ApplicationSelectionListCategoriesID] = @p_ApplicationSelectionListCategoriesID
         )
            SET @p_Unique = 0
         ELSE
            SET @p_Unique = 1";

      /// <summary>
      /// Example: item A named "Red" exists in category C. Checking "Red" with A's id returns true.
      /// Checking "Red" with a new id returns false. Checking "Red" in another category returns
      /// true. Unlike the names lookup, errors here are not passed to ExceptionHelper; they
      /// propagate directly.
      /// </summary>
      public bool IsNameUniqueInCategory(String name, Guid id, Guid categoryId)
      {
         var db = CreateDatabase();
         using (var dbCommand = DACHelper.CreateCommand(db, _checkUniqueNameInCategorySql, false, 1))
         {
            DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationSelectionListsID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationSelectionListCategoriesID", DbType.Guid, categoryId);
            DACHelper.AddCommandParameter(dbCommand, "@p_ListName", DbType.String, name);
            // The output parameter carries the 0 or 1 set by the SQL batch.
            var paramter = DACHelper.AddCommandParameter(dbCommand, "@p_Unique", DbType.Boolean);
            paramter.Direction = ParameterDirection.Output;
            ExecuteNonQuery(db, dbCommand);

            // The value is turned into text and parsed back, which works because a boolean's
            // ToString yields "True" or "False" and Boolean.Parse accepts both.
            return Boolean.Parse(db.GetParameterValue(dbCommand, "@p_Unique").ToString());
         }
      }
      /// <summary>
      /// Same query as the name check, but it compares the Alias column.
      /// </summary>
      private const string _checkUniqueAliasInCategorySql =
      @"
         IF EXISTS
         (
            SELECT TOP 1 1
            FROM [BusinessMgmt].[ApplicationSelectionLists]
            WHERE
               [Alias] = @p_Alias
               AND [ApplicationSelectionListsID] != @p_ApplicationSelectionListsID
               AND [ApplicationSelectionListCategoriesID] = @p_ApplicationSelectionListCategoriesID
         )
            SET @p_Unique = 0
         ELSE
            SET @p_Unique = 1";
      public bool IsAliasUniqueInCategory(String alias, Guid id, Guid categoryId)
      {
         var db = CreateDatabase();
         using (var dbCommand = DACHelper.CreateCommand(db, _checkUniqueAliasInCategorySql, false, 1))
         {
            DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationSelectionListsID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationSelectionListCategoriesID", DbType.Guid, categoryId);
            DACHelper.AddCommandParameter(dbCommand, "@p_Alias", DbType.String, alias);
            var paramter = DACHelper.AddCommandParameter(dbCommand, "@p_Unique", DbType.Boolean);
            paramter.Direction = ParameterDirection.Output;
            ExecuteNonQuery(db, dbCommand);

            return Boolean.Parse(db.GetParameterValue(dbCommand, "@p_Unique").ToString());
         }
      }
      #endregion //IsUnique
   }
}
