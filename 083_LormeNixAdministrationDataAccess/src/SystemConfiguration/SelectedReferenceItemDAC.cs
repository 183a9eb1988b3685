using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.DAC;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Administration.DataAccess.SystemConfiguration
{
    /// <summary>
    /// Provides the child entity Data Access functionality for the <see cref="SelectedReferenceItem"/> object.
    /// </summary>
    public sealed class SelectedReferenceItemDAC : ChildEntityDAC<SelectedReferenceItem>
    {
        /// <summary>
        /// The update only matches a row whose RecordVersion still equals the version the entity
        /// was loaded with, so a row changed by someone else in between is left untouched and
        /// OUTPUT returns no version.
        /// </summary>
        private const string _updateSelectedReferenceItemSql = @"
         UPDATE [BusinessMgmt].[SelectedReferenceItems]
         SET
            [ItemOrder] = @p_ItemOrder,
            [ReferenceItemsID] =  @p_ReferenceItemsID,
            [ItemValue] = @p_ItemValue
         OUTPUT INSERTED.RecordVersion
         WHERE
            [SelectedReferenceItemsID] = @p_SelectedReferenceItemsID
            AND [RecordVersion] = @p_TimeStamp";

        /// <summary>
        /// The insert writes the parent numbering system id into NumberingSystemsID and returns the
        /// new RecordVersion through OUTPUT, which the entity needs for its next update or delete.
        /// </summary>
        private const string _insertSelectedReferenceItemSql = @"
         INSERT [BusinessMgmt].[SelectedReferenceItems]
         (
            [SelectedReferenceItemsID],
            [ItemOrder],
            [ReferenceItemsID],
            [NumberingSystemsID],
            [ItemValue]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_SelectedReferenceItemsID,
            @p_ItemOrder,
            @p_ReferenceItemsID,
            @p_NumberingSystemsID,
            @p_ItemValue
         )";

        private const string _deleteStoredProcedureSql = "[LormeNix].[Del_SelectedReferenceItems]";

        /// <summary>
        /// Items of one numbering system come back sorted by ItemOrder, so the loaded collection
        /// keeps the order in which the reference items are meant to be applied.
        /// </summary>
        private const string _selectSelectedReferenceItemsByNumberingSystemIdSql = @"
         SELECT
            [SelectedReferenceItemsID],
            [ItemOrder],
            [ReferenceItemsID],
            [NumberingSystemsID],
            [RecordVersion],
            [ItemValue]
         FROM [BusinessMgmt].[SelectedReferenceItems]
         WHERE [NumberingSystemsID] = @p_NumberingSystemsID
         ORDER BY [ItemOrder]";

        /// <summary>
        /// The filter is on the primary key, so at most one row is returned and the ORDER BY has no
        /// effect on it.
        /// </summary>
        private const string _selectSql = @"
         SELECT
            [SelectedReferenceItemsID],
            [ItemOrder],
            [ReferenceItemsID],
            [NumberingSystemsID],
            [RecordVersion],
            [ItemValue]
         FROM [BusinessMgmt].[SelectedReferenceItems]
         WHERE [SelectedReferenceItemsID] = @p_SelectedReferenceItemID
         ORDER BY [ItemOrder]";

        /// <summary>
        /// An sql query string used when retrieving an entity object
        /// </summary>
        protected override string ChildEntityQueryStatement { get { return _selectSql; } }

        /// <summary>
        /// Overridden.  Name of the delete stored procedure.
        /// </summary>
        protected override string DeleteStoredProcedureName => _deleteStoredProcedureSql;

        /// <summary>
        /// Loads the Insert command parameters for the specified data entity object.
        /// </summary>
        /// <param name="db">The database to load.</param>
        /// <param name="dbCommand">The command to load parameters into.</param>
        /// <param name="entity">The entity object to load.</param>
        /// <param name="parentType">The type of the specified parent object.</param>
        /// <param name="parentId"></param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, SelectedReferenceItem entity, Type parentType, Guid parentId)
        {
            // Parameter names here must match the placeholders in the insert statement exactly;
            // the order of the calls does not matter because the parameters are bound by name.
            DACHelper.AddCommandParameter(dbCommand, "@p_SelectedReferenceItemsID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_ItemOrder", DbType.Int32, entity.ItemOrder);
            DACHelper.AddCommandParameter(dbCommand, "@p_ItemValue", DbType.String, entity.ItemValue);
            DACHelper.AddCommandParameter(dbCommand, "@p_ReferenceItemsID", DbType.Guid, entity.ReferenceItemsId);
            // The parent id supplied by the caller becomes the owning numbering system; the entity
            // itself does not carry it.
            DACHelper.AddCommandParameter(dbCommand, "@p_NumberingSystemsID", DbType.Guid, parentId);
        }

        /// <summary>
        /// Loads the Update command parameters for the specified data entity object.
        /// </summary>
        /// <param name="db">The database to load.</param>
        /// <param name="dbCommand">The command to load parameters into.</param>
        /// <param name="entity">The entity object to load.</param>                
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, SelectedReferenceItem entity)
        {
            // NumberingSystemsID is not bound on update, so an item can never move to another
            // numbering system through this command.
            DACHelper.AddCommandParameter(dbCommand, "@p_SelectedReferenceItemsID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_ItemOrder", DbType.Int32, entity.ItemOrder);
            DACHelper.AddCommandParameter(dbCommand, "@p_ItemValue", DbType.String, entity.ItemValue);
            DACHelper.AddCommandParameter(dbCommand, "@p_ReferenceItemsID", DbType.Guid, entity.ReferenceItemsId);
            // The stored version binds to the WHERE clause; passing a stale version makes the
            // update affect no row.
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        /// Overriden. Fill the delete stored procedure command parameters.        
        /// </summary>
        /// <param name="db">The database that the command belongs to.</param>
        /// <param name="dbCommand">The delete stored procedure command.</param>
        /// <param name="id">The primary key for the database row being deleted.</param>
        /// <param name="timeStamp">The timestamp for the database row being deleted.</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            // These names are the delete procedure's own parameters and differ from the p_
            // prefixed names used by the inline statements.
            DACHelper.AddCommandParameter(dbCommand, "@SelectedReferenceItemsID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Sets the parameters for the SQL statement used when retrieving parent that this entity owns.
        /// </summary>
        /// <param name="db">The database to load.</param>
        /// <param name="dbCommand">The command to load parameters into.</param>                
        /// <param name="parentType">The type of the specified parent object.</param>
        /// <param name="parentId"></param>
        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            // The parent type is ignored because a numbering system is the only parent this query
            // filters by.
            DACHelper.AddCommandParameter(dbCommand, "@p_NumberingSystemsID", DbType.Guid, parentId);
        }

        /// <summary>
        /// Sets the parameters for the SQL statement used when retrieving an entity object.
        /// </summary>
        /// <param name="db">The database to load.</param>
        /// <param name="dbCommand">The command to load parameters into.</param>
        /// <param name="id">The Guid of the entity object to retrieve.</param>
        protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            // The name is singular here, unlike the other id parameters, because it must match
            // @p_SelectedReferenceItemID in the single item query.
            DACHelper.AddCommandParameter(dbCommand, "@p_SelectedReferenceItemID", DbType.Guid, id);
        }

        /// <summary>
        /// Returns the update SQL statement, used when updating the entity.
        /// </summary>        
        protected override string GetUpdateStatement()
        {
            return _updateSelectedReferenceItemSql;
        }

        /// <summary>
        /// Returns the insert SQL statement to use for inserting the entity.
        /// </summary>        
        protected override string GetInsertStatement()
        {
            return _insertSelectedReferenceItemSql;
        }

        /// <summary>
        /// Returns an SQL query string for the retrieval of entity objects.
        /// </summary>
        /// <param name="parentType">The type of the owning parent entity, i.e. the type to use to retrieve the child entities.</param>        
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            // The same statement is returned for every parent type, so any parent id is treated as
            // a numbering system id.
            return _selectSelectedReferenceItemsByNumberingSystemIdSql;
        }

        /// <summary>
        /// Called while an object is being hydrated, depending on the table row data contents of the dataReader.  Used to convert raw data into a database entity
        /// </summary>
        /// <param name="dataReader">The database access object from the container engineering type</param>        
        protected override SelectedReferenceItem CreateEntity(TypedDataReader dataReader)
        {
            // Column names must match the select lists above; NumberingSystemsID is read by
            // neither query consumer because the entity does not hold it.
            return new SelectedReferenceItem(
                dataReader.GetGuid("SelectedReferenceItemsID"),
                dataReader.GetInt32("ItemOrder"),
                dataReader.GetString("ItemValue"),
                dataReader.GetGuid("ReferenceItemsID"),
                dataReader.GetTimeStamp("RecordVersion"));
        }
    }
}
