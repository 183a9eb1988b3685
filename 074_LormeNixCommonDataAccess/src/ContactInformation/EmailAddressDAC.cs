using System;
using System.Data;
using System.Data.Common;
using LormeNix.Common.BusinessEntities.ContactInformation;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataAccess.ContactInformation
{
   /// <summary>
   /// This wraps the persistance of <see cref="EmailAddress"/> to and from the database tables that
   /// store their representation.
   /// </summary>
   public sealed class EmailAddressDAC : ChildEntityDAC<EmailAddress>, IChildrenOfMasterContainerDAC, IEntityCreator
   {
      private const string _getEmailAddressForFacilityStoredProc = @"
         EXEC [LormeNix].[Get_EmailAddressByFacilityId] @p_FacilityId";
      #region Private Members

      #region SQL
      /// <summary>
      /// SQL statement to select all email addresses for the given referenceID (entityId)
      /// </summary>
      private const string _selectByParentSql = @"
         SELECT
            [EmailAddressesID],
            [EmailAddress],
            [IsDefault],
            [SelectionListsID],
            [Description],
            [ReferenceID],
            [RecordVersion]
         FROM [BusinessMgmt].[EmailAddresses]
         WHERE [ReferenceID] = @p_ReferenceID";

      /// <summary>
      /// SQL statement to select the email dress details for the given email address ID
      /// </summary>
      private const string _selectSql = @"
         SELECT
            [EmailAddressesID],
            [EmailAddress],
            [IsDefault],
            [SelectionListsID],
            [Description],
            [ReferenceID],
            [RecordVersion]
         FROM [BusinessMgmt].[EmailAddresses]
         WHERE [EmailAddressesID] = @p_EmailAddressesID";

      /// <summary>
      /// SQL statement to insert a new email address.
      /// </summary>
      private const string _insertSql = @"
         INSERT [BusinessMgmt].[EmailAddresses]
         (
            [EmailAddressesID],
            [EmailAddress],
            [IsDefault],
            [SelectionListsID],
            [Description],
            [ReferenceID]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_EmailAddressesID,
            @p_EmailAddress,
            @p_IsDefault,
            @p_SelectionListsID,
            @p_Description,
            @p_ReferenceID
         )";
      /// <summary>
      /// The RecordVersion match makes this an optimistic concurrency check: if the row changed
      /// since it was read, no row is updated and OUTPUT returns nothing. ReferenceID is not
      /// updated, so an address never moves to another parent.
      /// </summary>
      private const string _updateSql = @"
         UPDATE [BusinessMgmt].[EmailAddresses]
         SET
            [EmailAddress] = @p_EmailAddress,
            [IsDefault] = @p_IsDefault,
            [SelectionListsID] = @p_SelectionListsID,
            [Description] = @p_Description
         OUTPUT INSERTED.RecordVersion
         WHERE
            [EmailAddressesID] = @p_EmailAddressesID
            AND [RecordVersion] = @p_TimeStamp";
      /// <summary>
      /// Unlike the reads and writes above, delete goes through a stored procedure that takes its
      /// own parameter names.
      /// </summary>
      private const string _deleteStoredProcedureSql = "[LormeNix].[Del_EmailAddresses]";

      #endregion SQL
      #endregion Private Members

      #region ChildEntityDAC<EmailAddress> Overrides

      /// <summary>
      /// Gets the sql statement to query child entities of type <see cref="EmailAddress"/>.
      /// </summary>
      protected override string ChildEntityQueryStatement
      {
         get { return _selectSql; }
      }

      /// <summary>
      /// Gets the stored procedure name to execute to delete the mapped business entity, which
      /// is a child entity of <see cref="EmailAddress"/>.
      /// </summary>
      protected override string DeleteStoredProcedureName
      {
         get { return _deleteStoredProcedureSql; }
      }

      /// <summary>
      /// Creates an object from the dataReader passed through
      /// </summary>
      protected override EmailAddress CreateEntity(TypedDataReader dataReader)
      {
         // ReferenceID comes first, matching the constructor's parent-then-id order; the id is
         // read as "SelectionListsId" while the SQL selects "SelectionListsID", which depends on
         // the reader matching names without regard to case.
         return new EmailAddress(
               dataReader.GetGuid("ReferenceID"),
               dataReader.GetGuid("EmailAddressesID"),
               dataReader.GetString("EmailAddress"),
               dataReader.GetString("Description"),
               dataReader.GetBoolean("IsDefault"),
               dataReader.GetGuid("SelectionListsId"),
               dataReader.GetTimeStamp("RecordVersion"));
      }

      /// <summary>
      /// The same parent query is used whatever the parent type, because every parent is matched by
      /// ReferenceID alone.
      /// </summary>
      protected override string GetEntitiesQueryStatement(Type parentType)
      {
         return _selectByParentSql;
      }

      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ReferenceID", DbType.Guid, parentId);
      }

      protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_EmailAddressesID", DbType.Guid, id);
      }

      protected override string GetUpdateStatement()
      {
         return _updateSql;
      }

      protected override string GetInsertStatement()
      {
         return _insertSql;
      }
      
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, EmailAddress entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_EmailAddressesID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_EmailAddress", DbType.String, entity.Email);
         DACHelper.AddCommandParameter(dbCommand, "@p_Description", DbType.String, entity.Description);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsDefault", DbType.Boolean, entity.IsDefault);
         DACHelper.AddCommandParameter(dbCommand, "@p_SelectionListsID", DbType.Guid, entity.EmailTypeId);
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
      }

      /// <summary>
      /// The parent id comes from the caller, not the entity, so the inserted row belongs to
      /// parentId even if the entity refers elsewhere.
      /// </summary>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, EmailAddress entity, Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_EmailAddressesID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_EmailAddress", DbType.String, entity.Email);
         DACHelper.AddCommandParameter(dbCommand, "@p_Description", DbType.String, entity.Description);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsDefault", DbType.Boolean, entity.IsDefault);
         DACHelper.AddCommandParameter(dbCommand, "@p_SelectionListsID", DbType.Guid, entity.EmailTypeId);
         DACHelper.AddCommandParameter(dbCommand, "@p_ReferenceID", DbType.Guid, parentId);
      }

      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
      {
         // The parameter names here carry no "p_" prefix, unlike the inline SQL, because they must
         // match the delete procedure's own parameters.
         DACHelper.AddCommandParameter(dbCommand, "@EmailAddressesID", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      #endregion ChildEntityDAC<EmailAddress> Overrides

      /// <summary>
      /// Gets the name of the stored procedure that can be executed to retrieve a collection of <see cref="EmailAddress"/> 
      /// contained by the specified <see cref="MasterContainerEntity"/>.
      /// </summary>
      /// <param name="masterContainerType">The <see cref="MasterContainerEntity"/>-derived type whose database-mapped complement
      /// can be queried for a collection of <see cref="EmailAddress"/> it/they contain.</param>
      /// <returns>
      /// The name of the stored procedure that can be executed to retrieve a collection of <see cref="EmailAddress"/> 
      /// contained by the specified <paramref name="masterContainerType"/>.
      /// </returns>

      public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
      {
         // Returns an EXEC statement, not just a procedure name, and returns the same facility
         // query for any type passed in.
         return _getEmailAddressForFacilityStoredProc;
      }

   }
}
