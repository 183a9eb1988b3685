/*
 * Maps PhoneNumber entities, stored as children of a parent record through ReferenceId, to the
 * BusinessMgmt.PhoneNumbers table for the ChildEntityDAC<PhoneNumber> base class. The base class
 * calls these overrides to get each statement and fill its parameters. Reads, inserts and updates
 * use inline SQL, while delete runs a stored procedure. Insert and update both return the row's
 * new RecordVersion through an OUTPUT clause. Update changes a row only when its stored
 * RecordVersion equals the timestamp sent, so a stale entity updates nothing, and a missing or
 * empty country id is written as a database NULL.
 */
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
   /// This wraps the persistance of <see cref="PhoneNumber"/> to and from the database tables that
   /// store their representation.
   /// </summary>
   public sealed class PhoneNumberDAC : ChildEntityDAC<PhoneNumber>, IChildrenOfMasterContainerDAC, IEntityCreator
   {
      private const string _getPhoneNumbersForFacilityStoredProc = @"
         EXEC [LormeNix].[Get_PhoneNumberByFacilityId] @p_FacilityId";
      #region Private Members

      #region SQL

      /// <summary>
      /// SQL statement to select all phone numbers for the given refernce Id (entityId)
      /// </summary>
      private const string _selectByParentSql = @"
         SELECT
            pn.[PhoneNumbersId],
            pn.[Description],
            pn.[CountryCode],
            pn.[AreaCode],
            pn.[Number],
            pn.[Extension],
            pn.[IsDefault],
            pn.[IsDisplayed],
            pn.[ReferenceId],
            pn.[ReferenceType],
            pn.[SelectionListsId],
            pn.[DisplayPhone],
            pn.[CountriesID],
            pn.[RecordVersion]
         FROM
            [BusinessMgmt].[PhoneNumbers] AS pn
            INNER JOIN [BusinessMgmt].[ApplicationSelectionLists] AS sl
               ON (pn.[SelectionListsId] = sl.[ApplicationSelectionListsID])
         WHERE pn.[ReferenceId] = @p_ReferenceId";

      /// <summary>
      /// SQL statement to select details for a particular phone number
      /// </summary>
      private const string _selectSql = @"
         SELECT
            [PhoneNumbersId],
            [Description],
            [CountryCode],
            [AreaCode],
            [Number],
            [Extension],
            [IsDefault],
            [IsDisplayed],
            [ReferenceId],
            [ReferenceType],
            [SelectionListsId],
            [DisplayPhone],
            [CountriesID],
            [RecordVersion]
         FROM [BusinessMgmt].[PhoneNumbers]
         WHERE [PhoneNumbersId] = @p_PhoneNumbersID";

      /// <summary>
      /// SQL statement to insert a new phone number.
      /// </summary>
      private const string _insertSql = @"
         INSERT [BusinessMgmt].[PhoneNumbers]
         (
            [PhoneNumbersId],
            [Description],
            [CountryCode],
            [AreaCode],
            [Number],
            [Extension],
            [IsDefault],
            [IsDisplayed],
            [ReferenceId],
            [SelectionListsId],
            [DisplayPhone],
            [CountriesID]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_PhoneNumbersId,
            @p_Description,
            @p_CountryCode,
            @p_AreaCode,
            @p_Number,
            @p_Extension,
            @p_IsDefault,
            @p_IsDisplayed,
            @p_ReferenceId,
            @p_TypeId,
            @p_DisplayPhone,
            @p_CountriesID
         )";

      /// <summary>
      /// SQL statement to update an existing phone number.
      /// </summary>
      private const string _updateSql = @"
         UPDATE [BusinessMgmt].[PhoneNumbers]
         SET
            [Description] = @p_Description,
            [CountryCode] = @p_CountryCode,
            [AreaCode] = @p_AreaCode,
            [Number] = @p_Number,
            [Extension] = @p_Extension,
            [IsDefault] = @p_IsDefault,
            [IsDisplayed] = @p_IsDisplayed,
            [SelectionListsId] = @p_TypeId,
            [DisplayPhone] = @p_DisplayPhone,
            [CountriesID] = @p_CountriesID
         OUTPUT INSERTED.RecordVersion
         WHERE
            [PhoneNumbersId] = @p_PhoneNumbersId
            AND [RecordVersion] = @p_TimeStamp";

      private const string _deleteStoredProcedureSql = "[LormeNix].[Del_PhoneNumbers]";

      #endregion SQL

      #endregion Private Members

      #region ChildEntityDAC<PhoneNumber> Overrides

      /// <summary>
      /// Gets the sql statement to query child entities of type <see cref="PhoneNumber"/>.
      /// </summary>
      protected override string ChildEntityQueryStatement
      {
         // Loads one row by key; its @p_PhoneNumbersID placeholder is filled by
         // FillChildEntityQueryCommandParams.
         get { return _selectSql; }
      }

      /// <summary>
      /// Gets the stored procedure name to execute to delete the mapped business entity, which
      /// is a child entity of type <see cref="PhoneNumber"/>.
      /// </summary>
      protected override string DeleteStoredProcedureName
      {
         get { return _deleteStoredProcedureSql; }
      }

      /// <summary>
      /// Creates an object from the dataReader passed through
      /// </summary>
      protected override PhoneNumber CreateEntity(TypedDataReader dataReader)
      {
         // Reads every column by name, and the argument order must follow the PhoneNumber
         // constructor. The reference id comes first, then the row key, the text fields, the type
         // list id, the two flags, the timestamp and, last, the country id.
         return new PhoneNumber(
               dataReader.GetGuid("ReferenceID"),
               dataReader.GetGuid("PhoneNumbersId"),
               dataReader.GetString("Description"),
               dataReader.GetString("CountryCode"),
               dataReader.GetString("AreaCode"),
               dataReader.GetString("Number"),
               dataReader.GetString("Extension"),
               dataReader.GetGuid("SelectionListsId"),
               dataReader.GetString("DisplayPhone"),
               dataReader.GetBoolean("IsDefault"),
               dataReader.GetBoolean("IsDisplayed"),
               dataReader.GetTimeStamp("RecordVersion"),
               dataReader.GetGuid("CountriesID"));
      }

      /// <summary>
      /// The same statement serves every parent type. Its inner join to ApplicationSelectionLists
      /// means a phone number is returned only when its SelectionListsId matches a selection list
      /// row.
      /// </summary>
      protected override string GetEntitiesQueryStatement(Type parentType)
      {
         return _selectByParentSql;
      }

      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         // Binds the parent's id to the ReferenceId filter of the by-parent query.
         DACHelper.AddCommandParameter(dbCommand, "@p_ReferenceId", DbType.Guid, parentId);
      }

      protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_PhoneNumbersID", DbType.Guid, id);
      }

      protected override string GetUpdateStatement()
      {
         return _updateSql;
      }

      protected override string GetInsertStatement()
      {
         return _insertSql;
      }

      /// <summary>
      /// Fills the update statement: the id and timestamp feed its WHERE clause and the rest feed
      /// its SET list. ReferenceId is not sent, so an update never moves a phone number to another
      /// parent.
      /// </summary>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, PhoneNumber entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_PhoneNumbersId", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_Description", DbType.String, entity.Description);
         // Country code, area code, number and extension are sent as separate strings and
         // DisplayPhone as its own value; nothing here derives one from the others.
         DACHelper.AddCommandParameter(dbCommand, "@p_CountryCode", DbType.String, entity.CountryCode);
         DACHelper.AddCommandParameter(dbCommand, "@p_AreaCode", DbType.String, entity.AreaCode);
         DACHelper.AddCommandParameter(dbCommand, "@p_Number", DbType.String, entity.Number);
         DACHelper.AddCommandParameter(dbCommand, "@p_Extension", DbType.String, entity.Extension);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsDefault", DbType.Boolean, entity.IsDefault);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsDisplayed", DbType.Boolean, entity.IsDisplayed);
         // The entity's PhoneTypeId travels as @p_TypeId, which the SQL writes into
         // SelectionListsId.
         DACHelper.AddCommandParameter(dbCommand, "@p_TypeId", DbType.Guid, entity.PhoneTypeId);
         DACHelper.AddCommandParameter(dbCommand, "@p_DisplayPhone", DbType.String, entity.DisplayPhone);
         // The RecordVersion read with the entity. If the row has changed since then, the WHERE
         // clause matches no row and OUTPUT returns nothing.
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
         
         // Treats a null CountryId and Guid.Empty alike and stores NULL for both; only a real
         // country id reaches the column. Each branch adds the parameter under the same name, so
         // the command always holds exactly one @p_CountriesID.
         if (!entity.CountryId.HasValue || entity.CountryId.Value == Guid.Empty)
         {
            DACHelper.AddCommandParameter(dbCommand, "@p_CountriesID", DbType.Guid, DBNull.Value);
         }
         else
         {
            // Passes the nullable Guid itself; HasValue was checked above.
            DACHelper.AddCommandParameter(dbCommand, "@p_CountriesID", DbType.Guid, entity.CountryId);
         }
      }

      /// <summary>
      /// Fills the insert statement. The new row's ReferenceId comes from parentId, not from the
      /// entity. No timestamp is sent because the database creates RecordVersion and the OUTPUT
      /// clause returns it. parentType is not used.
      /// </summary>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, PhoneNumber entity, Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_PhoneNumbersId", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_Description", DbType.String, entity.Description);
         DACHelper.AddCommandParameter(dbCommand, "@p_CountryCode", DbType.String, entity.CountryCode);
         DACHelper.AddCommandParameter(dbCommand, "@p_AreaCode", DbType.String, entity.AreaCode);
         DACHelper.AddCommandParameter(dbCommand, "@p_Number", DbType.String, entity.Number);
         DACHelper.AddCommandParameter(dbCommand, "@p_Extension", DbType.String, entity.Extension);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsDefault", DbType.Boolean, entity.IsDefault);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsDisplayed", DbType.Boolean, entity.IsDisplayed);
         DACHelper.AddCommandParameter(dbCommand, "@p_TypeId", DbType.Guid, entity.PhoneTypeId);
         // Ties the new phone number to its parent; this is the value the by-parent query later
         // filters on.
         DACHelper.AddCommandParameter(dbCommand, "@p_ReferenceId", DbType.Guid, parentId);
         DACHelper.AddCommandParameter(dbCommand, "@p_DisplayPhone", DbType.String, entity.DisplayPhone);

         // Same null-or-empty rule as the update path. The two must stay in step, or the same
         // entity would store different country values on insert and on update.
         if (!entity.CountryId.HasValue || entity.CountryId.Value == Guid.Empty)
         {
            DACHelper.AddCommandParameter(dbCommand, "@p_CountriesID", DbType.Guid, DBNull.Value);
         }
         else
         {
            DACHelper.AddCommandParameter(dbCommand, "@p_CountriesID", DbType.Guid, entity.CountryId);
         }
      }

      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@PhoneNumbersId", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      #endregion ChildEntityDAC<PhoneNumber> Overrides

      /// <summary>
      /// Gets the name of the stored procedure that can be executed to retrieve a collection of <see cref="PhoneNumber"/> 
      /// contained by the specified <see cref="MasterContainerEntity"/>.
      /// </summary>
      /// <param name="masterContainerType">The <see cref="MasterContainerEntity"/>-derived type whose database-mapped complement
      /// can be queried for a collection of <see cref="PhoneNumber"/> it/they contain.</param>
      /// <returns>
      /// The name of the stored procedure that can be executed to retrieve a collection of <see cref="PhoneNumber"/> 
      /// contained by the specified <paramref name="masterContainerType"/>.
      /// </returns>

      public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
      {
         // Returns the facility statement whatever masterContainerType is passed.
         return _getPhoneNumbersForFacilityStoredProc;
      }
   }
}
