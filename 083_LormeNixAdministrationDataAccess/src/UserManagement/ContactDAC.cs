/*
 * Reads and writes contacts through a mix of stored procedures and inline SQL, and supplies
 * contact phone, email and name rows to an associates provider. Inserts and updates both run one
 * save procedure with the same parameter set from FillInsertAndUpdateCommandParams, and
 * CreateEntity turns each reader row back into a Contact. The internal helpers IsAliasUnique and
 * GetBusinessObjectDependenciesForContact run their own commands and pass any exception to
 * ExceptionHelper before rethrowing. For associate lookups, GetAssociateSqlStatement returns EXEC
 * text whose table-valued parameter FillParameters builds from the caller's contact ids, and
 * GetContactInfo reads the rows that come back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.DataAccess.ProjectsAssociatesProvider;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.DataAccess.UserManagement
{
   public sealed class ContactDAC : RootEntityDAC<Contact>, IAssociatesProviderDAC
   {
      #region Constants

      // Identifier Used to identify the Entity Id.
      private const string _idColumn = "ContactsID";

      /// <summary>
      /// Takes a table-valued parameter of contact ids, which AddDataTableParam builds.
      /// </summary>
      private const string _getContactsInfoStoredProc = "EXEC [LormeNix].[Get_ContactProjects] @tvpContactIds";
      private const string _getContactsInfoByCompanyIdStoredProc = "EXEC [LormeNix].[Get_ContactByCompanyProfilesIdProjects] @CompanyProfilesId";

      #region SQL Statements

      /// <summary>
      /// Insert and update name the same save procedure and send identical parameters.
      /// </summary>
      private const string _insertSql = "[LormeNix].[Save_Contacts]";

      private const string _updateSql = "[LormeNix].[Save_Contacts]";

      private const string _deleteStoredProcedureSql = "[LormeNix].[Del_Contacts]";

      private const string _selectSql = "[LormeNix].[Get_ContactById]";

      private const string _selectAllSql = @"
         SELECT c.*
         FROM [LormeNix].[VwPersonnelContacts] c";

      private const string _selectIdsByCompanyIdSql = @"
         SELECT
	         [ContactsID]
         FROM [BusinessMgmt].[Contacts]
         WHERE [CompanyProfilesID] = @p_CompanyProfilesID";

      private const string _aliasExistedCheckSql = @"
         SELECT TOP 1 1
         FROM [LormeNix].[VwPersonnelContacts]
         WHERE
            [Alias] = @p_Alias
            AND (@p_ContactsID IS NULL OR [ContactsID] != @p_ContactsID)";

      private const string _checkDeleteStoredProcedureSql = "[LormeNix].[Get_AssignedContactDependencies]";

      #endregion

      #endregion

      #region Overrides

      protected override String DeleteStoredProcedureName
      {
         get { return _deleteStoredProcedureSql; }
      }

      public override string GetAllItemsStatement(Type parentType)
      {
         // Reads every contact and optionally appends a company filter bound to @ParentId.
         var stmt = _selectAllSql;
         // For a CompanyProfile parent, the text ends with "... c WHERE c.CompanyProfilesID =
         // @ParentId". For any other type there is no WHERE clause, so all rows come back.
         return parentType == typeof(CompanyProfile) ? String.Format("{0} {1}", stmt, "WHERE c.CompanyProfilesID = @ParentId") : stmt;
      }

      public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
      {
         // @ParentId is always added, even when GetAllItemsStatement produced no WHERE clause that
         // uses it.
         DACHelper.AddCommandParameter(command, "@ParentId", DbType.Guid, guid);
      }

      #endregion

      #region Methods

      protected override void FillUpdateCommandParams(ref Database db,
         ref DbCommand dbCommand, Contact entity)
      {
         FillInsertAndUpdateCommandParams(dbCommand, entity);
      }

      protected override void FillInsertCommandParams(ref Database db,
         ref DbCommand dbCommand, Contact entity)
      {
         FillInsertAndUpdateCommandParams(dbCommand, entity);
      }

      /// <summary>
      /// Insert and update both route here, so a parameter added for one is sent by the other as
      /// well.
      /// </summary>
      private void FillInsertAndUpdateCommandParams(DbCommand dbCommand, Contact entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@PersonnelId", DbType.Guid,
            entity.PersonnelId);

         DACHelper.AddCommandParameter(dbCommand, "@ContactsID", DbType.Guid,
            entity.Id);

         DACHelper.AddCommandParameter(dbCommand, "@FirstName", DbType.String,
            entity.FirstName);

         DACHelper.AddCommandParameter(dbCommand, "@MiddleName", DbType.String,
            entity.MiddleName);

         DACHelper.AddCommandParameter(dbCommand, "@LastName", DbType.String,
            entity.LastName);

         DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean,
            entity.IsActive);

         DACHelper.AddCommandParameter(dbCommand, "@AddNoteToJob", DbType.Boolean,
            entity.AddNotesToJob);

         DACHelper.AddCommandParameter(dbCommand, "@Alias", DbType.String,
            entity.Alias);

         DACHelper.AddCommandParameter(dbCommand, "@JobTitle", DbType.String,
            entity.JobTitle);

         DACHelper.AddCommandParameter(dbCommand, "@Suffix", DbType.String,
            entity.Suffix);

         DACHelper.AddCommandParameter(dbCommand, "@Note", DbType.String,
            entity.Note);

         DACHelper.AddCommandParameter(dbCommand, "@CompanyProfilesID", DbType.Guid,
             entity.CompanyProfileId);

         DACHelper.AddCommandParameter(dbCommand, "@ImagesID", DbType.Guid,
            entity.SignatureId);

         DACHelper.AddCommandParameter(dbCommand, "@UserIDNumber", DbType.String,
            entity.UserIDNumber);

         DACHelper.AddCommandParameter(dbCommand, "@LicenseNumber", DbType.String,
            entity.LicenseNumber);

         // A missing or empty title id is sent as DBNull; for example, Guid.Empty goes to the
         // procedure as NULL rather than as an all-zero id.
         if (entity.TitleId.HasValue && entity.TitleId != System.Guid.Empty)
            DACHelper.AddCommandParameter(dbCommand, "@SelectionListsID", DbType.Guid,
            entity.TitleId);
         else
            DACHelper.AddCommandParameter(dbCommand, "@SelectionListsID",
               DbType.Guid, DBNull.Value);

         // The version from RecordVersion is sent with inserts as well as updates.
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary,
            entity.TimeStamp);
         // The statement texts are bare procedure names, so the command is marked as a stored
         // procedure here.
         dbCommand.CommandType = CommandType.StoredProcedure;
      }

      protected override void FillDeleteStoredProcedureParameters(Database db,
         DbCommand dbCommand, Guid id, SqlBinary timeStamp)
      {
         // Delete sends the id together with the version the caller holds.
         DACHelper.AddCommandParameter(dbCommand, "@ContactsID", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary,
            timeStamp);
      }

      protected override void FillEntityQueryCommandParams(ref Database db,
         ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@ContactsID", DbType.Guid, id);
         // _selectSql is a bare procedure name, so the command type is set here, as it is for
         // saves.
         dbCommand.CommandType = CommandType.StoredProcedure;
      }

      protected override void FillIdsQueryCommandParams(ref Database db,
         ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         // parentType is ignored, and the parent id is always bound as the company profile id that
         // _selectIdsByCompanyIdSql filters on.
         DACHelper.AddCommandParameter(dbCommand, "@p_CompanyProfilesID",
            DbType.Guid, parentId);
      }

      protected override String GetUpdateStatement()
      {
         return _updateSql;
      }

      protected override String GetInsertStatement()
      {
         return _insertSql;
      }

      protected override String GetEntityQueryStatement()
      {
         return _selectSql;
      }

      protected override String GetIdsQueryStatement(Type parentType)
      {
         return _selectIdsByCompanyIdSql;
      }

      protected override String GetIdColumnName()
      {
         return _idColumn;
      }

      /// <summary>
      /// Reads every column by name. Only titleId and signatureId are read as nullable; the other
      /// ids are read as required Guids.
      /// </summary>
      protected override Contact CreateEntity(TypedDataReader dataReader)
      {
         Guid id = dataReader.GetGuid(_idColumn);
         String firstName = dataReader.GetString("FirstName");
         String middleName = dataReader.GetString("MiddleName");
         String lastName = dataReader.GetString("LastName");
         Boolean isActive = dataReader.GetBoolean("IsActive");
         String alias = dataReader.GetString("Alias");
         String jobTitle = dataReader.GetString("JobTitle");
         String suffix = dataReader.GetString("Suffix");
         String notes = dataReader.GetString("Note");
         Guid? titleId = dataReader.GetNullableGuid("SelectionListsID");
         Guid companyId = dataReader.GetGuid("CompanyProfilesId");
         Guid personnelId = dataReader.GetGuid("PersonnelId");
         Guid? signatureId = dataReader.GetNullableGuid("ImagesID");
         Boolean addNoteToJob = dataReader.GetBoolean("AddNoteToJob");
         String userIdNumber = dataReader.GetString("UserIDNumber");
         String licenseNumber = dataReader.GetString("LicenseNumber");
         SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");

         // The constructor takes suffix before alias, so the argument order here differs from the
         // read order above.
         return new Contact(id, firstName, middleName, lastName, isActive, suffix, alias,
            jobTitle, notes, titleId, companyId, personnelId, signatureId, addNoteToJob, userIdNumber,licenseNumber,
            timeStamp);
      }

      #region Others

      /// <summary>
      /// Returns true when no other contact in the personnel view uses the alias.
      /// </summary>
      internal bool IsAliasUnique(string alias, Guid? contactId, Guid companyId)
      {
         try
         {
            Database database = CreateDatabase();

            DbCommand command = database.GetSqlStringCommand(_aliasExistedCheckSql);

            DACHelper.AddCommandParameter(command, "@p_CompanyProfilesID", DbType.Guid,
                companyId);

            DACHelper.AddCommandParameter(command, "@p_Alias", DbType.String,
                alias);

            DACHelper.AddCommandParameter(command, "@p_ContactsID", DbType.Guid,
                contactId);

            // SELECT TOP 1 1 yields the integer 1 when a clash exists and no row otherwise. An
            // alias held by another contact gives 1, so the method returns false.
            object result = ExecuteScalar(database, command);

            if (result != null && ((Int32)result) > 0)
            {
               return false;
            }

            return true;
         }
         catch (Exception exception)
         {
            // The exception is processed and then rethrown with a bare throw, which keeps its
            // original stack trace.
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      /// <summary>
      /// Returns one Reference string per row from the dependency procedure; if the procedure
      /// returns no rows, the list is empty.
      /// </summary>
      internal IList<string> GetBusinessObjectDependenciesForContact(Contact entity)
      {
         IList<string> dependencies = new List<string>();

         try
         {
            Database database = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(database, _checkDeleteStoredProcedureSql, true, CommandTimeout.Default))
            {
               DACHelper.AddCommandParameter(dbCommand, "@ContactsID", DbType.Guid, entity.Id);

               // The reader wraps the base ExecuteReader result and is disposed before the
               // command.
               using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(database, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     dependencies.Add(dataReader.GetString("Reference"));
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return dependencies;
      }

      #endregion

      #endregion

      #region IAssociatesProviderDAC Members

      public string GetAssociateSqlStatement(Type ownerType)
      {
         return _getContactsInfoStoredProc;
      }

      /// <summary>
      /// Only associatesParameter.CustomerParameter.ContactIds is read.
      /// </summary>
      public void FillParameters(Database db, DbCommand command, ISupplyAssociatesParameter associatesParameter)
      {
         AddDataTableParam(command, associatesParameter.CustomerParameter.ContactIds);
      }

      /// <summary>
      /// Consumes the reader until it ends and returns a fully built list. Because of this,
      /// GetContactInfoByCompanyId can dispose the reader right after the call and still return
      /// valid results.
      /// </summary>
      public IEnumerable<ContactModel> GetContactInfo(TypedDataReader dataReader)
      {
         var contactInfo = new List<ContactModel>();

         while (dataReader.Read())
         {
            // Name is composed from the first and last name through Person.GetFullName, with an
            // empty third part.
            contactInfo.Add(new ContactModel
            {
               ContactId = dataReader.GetGuid("ContactsId"),
               PhoneNumber = dataReader.GetString("PhoneNumber"),
               EmailAddress = dataReader.GetString("EmailAddress"),
               Name = Person.GetFullName(dataReader.GetString("FirstName"), dataReader.GetString("LastName"), string.Empty)
            });
         }

         return contactInfo;
      }

      public IEnumerable<ContactModel> GetContactInfoByCompanyId(Guid companyId)
      {
         IEnumerable<ContactModel> contactInfo = null;

         try
         {
            var db = CreateDatabase();

            // This command runs EXEC text rather than a bare procedure name.
            using (DbCommand command = DACHelper.CreateCommand(db, _getContactsInfoByCompanyIdStoredProc, false, CommandTimeout.Default))
            {
               DACHelper.AddCommandParameter(command, "@CompanyProfilesId", DbType.Guid, companyId);

               using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, command), false))
               {
                  contactInfo = GetContactInfo(dataReader);
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return contactInfo;
      }

      /// <summary>
      /// Builds a one-column Guid table with one row per id. An empty array sends an empty table,
      /// and a null array makes Array.ForEach throw ArgumentNullException.
      /// </summary>
      private void AddDataTableParam(DbCommand cmd, Guid[] ids)
      {
         var table = new DataTable();
         table.Columns.Add("ID", typeof(Guid));
         Array.ForEach(ids, i => table.Rows.Add(i));

         // A SqlParameter is added to the general DbCommand, so the command must be a SQL Server
         // command, and TypeName must name the matching table type on the server.
         var param = new SqlParameter("@tvpContactIds", table);
         param.TypeName = "[LormeNix].[Generic_GuidType]";
         param.SqlDbType = SqlDbType.Structured;

         cmd.Parameters.Add(param);
      }

      #endregion
   }
}
