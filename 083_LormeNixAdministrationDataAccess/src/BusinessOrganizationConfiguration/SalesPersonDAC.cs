/*
 * Maps SalesPerson entities to rows of BusinessMgmt.SalesPeople, which link an employee to a sales
 * delivery area, for the ChildEntityDAC base, and also acts as an associates provider that lists
 * sales people by full name. The base-class overrides supply SQL and parameters for reading by id
 * or by delivery area, inserting and deleting; updates are not supported. Two further queries run
 * directly: the delivery areas of an employee, and a stored procedure that returns a facility's
 * sales people. That procedure is reached through GetSalesPersonDetails or through the associates
 * path of GetAssociateSqlStatement and FillParameters, and both paths share one private parameter
 * binder.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.DataAccess;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.ApplicationFramework.AssociateParameters;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;

namespace LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration
{
   /// <summary>
   ///    The SalesPerson DAC.
   /// </summary>
   public sealed class SalesPersonDAC : ChildEntityDAC<SalesPerson>, IChildrenOfMasterContainerDAC, 
                                        LormeNix.Common.DataAccess.ProjectsAssociatesProvider.IAssociatesProviderDAC
   {
      #region Constants

      /// <summary>
      /// Serves both GetSalesPersonDetails and the associates statement; all three parameters are
      /// bound by the private FillParameters overload.
      /// </summary>
      private const string _getSalesPersonNamesStoredProc =
         "EXEC [LormeNix].[Get_SalesPersonProjects] @FacilityId, @SkillsSalesId, @SalesDeliveryAreaId";

      /// <summary>
      ///    SQL to retrieve list of SalesDeliveryAreaIDs given an employee ID.
      /// </summary>
      private const string _getSalesDeliveryAreaIdsByEmployeeIdSql =
         @"
         SELECT [SalesDeliveryAreasID]
         FROM [BusinessMgmt].[SalesPeople]
         WHERE [EmployeesID] = @p_EmployeesID";

      /// <summary>
      /// Lists the sales people of one delivery area; SalesDeliveryAreasID is not selected because
      /// CreateEntity does not read it, which lets this query and the select by id share that
      /// mapping.
      /// </summary>
      private const string _getSalesPeopleIdsBySaleDeliveryAreaIdSql =
         @"
         SELECT
            [SalesPeopleID],
            [EmployeesID],
            [RecordVersion]
         FROM [BusinessMgmt].[SalesPeople]
         WHERE [SalesDeliveryAreasID] = @p_SaleDeliveryAreaId";

      /// <summary>
      ///    The SQL to get an SalesPerson.
      /// </summary>
      private const string _selectSql =
         @"
         SELECT
            [SalesPeopleID],
            [SalesDeliveryAreasID],
            [EmployeesID],
            [RecordVersion]
         FROM [BusinessMgmt].[SalesPeople]
         WHERE [SalesPeopleID] = @p_SalesPeopleID";

      /// <summary>
      ///    SQL to insert a SalesPerson.
      /// </summary>
      private const string _insertSalesPersonSql =
         @"
         INSERT INTO [BusinessMgmt].[SalesPeople]
         (
            [SalesPeopleID],
            [EmployeesID],
            [SalesDeliveryAreasID],
            [CreatedDate]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_SalesPeopleID,
            @p_EmployeeId,
            @p_SalesDeliveryAreaId,
            GETDATE()
         )";

      /// <summary>
      ///    Delete stored procedure name.
      /// </summary>
      private const string _deleteStoredProcedureSql = "[LormeNix].[Del_SalesPeople]";

      private static readonly Guid _skillsSalesId = new Guid("89068675-65BE-487B-8ECA-A9A1D8ADB710");

      #endregion

      /// <summary>
      ///    The query string for get child entity.
      /// </summary>
      protected override string ChildEntityQueryStatement
      {
         // Paired with FillChildEntityQueryCommandParams, which binds @p_SalesPeopleID.
         get { return _selectSql; }
      }

      protected override string DeleteStoredProcedureName
      {
         // Procedure used for deletes, with id and timestamp from
         // FillDeleteStoredProcedureParameters.
         get { return _deleteStoredProcedureSql; }
      }

      /// <summary>
      ///    Return the implementation specific sql necessary to retrieve a set of child entities.
      /// </summary>
      /// <param name="parentType">The type of the parent.</param>
      /// <returns>
      ///    The implementation specific sql necessary to retrieve a set of child entities.
      /// </returns>
      protected override string GetEntitiesQueryStatement(Type parentType)
      {
         // Same query for every parent type; the parent id is always treated as a delivery area
         // id.
         return _getSalesPeopleIdsBySaleDeliveryAreaIdSql;
      }

      protected override string GetUpdateStatement()
      {
         // Sales people are never updated here: there is no update SQL, and
         // FillUpdateCommandParams binds nothing.
         return string.Empty;
      }

      protected override string GetInsertStatement()
      {
         // CreatedDate is set by the database at insert time, and RecordVersion comes back through
         // OUTPUT.
         return _insertSalesPersonSql;
      }

      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType,
                                                     Guid parentId)
      {
         // The parent id is bound as the delivery area to filter on.
         DACHelper.AddCommandParameter(dbCommand, "@p_SaleDeliveryAreaId", DbType.Guid, parentId);
      }

      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, SalesPerson entity,
                                                      Type parentType, Guid parentId)
      {
         // The delivery area comes from parentId and the employee from the entity; the row id must
         // already be set on the entity.
         DACHelper.AddCommandParameter(dbCommand, "@p_SalesPeopleID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_SalesDeliveryAreaID", DbType.Guid, parentId);
         DACHelper.AddCommandParameter(dbCommand, "@p_EmployeeID", DbType.Guid, entity.EmployeeId);
      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, SalesPerson entity)
      {
         // no update
      }

      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id,
                                                                  SqlBinary timeStamp)
      {
         // Names without the @p_ prefix must match the delete procedure's own parameters.
         DACHelper.AddCommandParameter(dbCommand, "@SalesPeopleID", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_SalesPeopleID", DbType.Guid, id);
      }

      protected override SalesPerson CreateEntity(TypedDataReader dataReader)
      {
         // Only the columns present in both selects are read; the delivery area is not put on the
         // entity.
         Guid id = dataReader.GetGuid("SalesPeopleID");
         Guid employeeID = dataReader.GetGuid("EmployeesID");
         SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");

         return new SalesPerson(id, employeeID, timeStamp);
      }

      /// <summary>
      ///    Get the list of delivery area IDs associated with the employeeid.
      /// </summary>
      public List<Guid> GetSalesDeliveryAreaIDsByEmployeeID(Guid employeeId)
      {
         // An employee may sit in several delivery areas, so each matching row adds one id; no
         // match gives an empty list, and repeated ids are kept as returned.
         List<Guid> result = new List<Guid>();
         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getSalesDeliveryAreaIdsByEmployeeIdSql))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_EmployeesID", DbType.Guid, employeeId);
               using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
               {
                  while (dataReader.Read())
                  {
                     result.Add(dataReader.GetGuid("SalesDeliveryAreasID"));
                  }
               }
            }
         }
         catch (Exception ex)
         {
            // The exception passes through the shared handler and is then rethrown with its
            // original stack, so callers still see the failure.
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return result;
      }

      /// <summary>
      /// salesDeliveryAreaId may be null and is passed on to the procedure unchanged.
      /// </summary>
      public IEnumerable<IdValuePair> GetSalesPersonDetails(Guid facilityId, Guid? salesDeliveryAreaId)
      {
         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getSalesPersonNamesStoredProc))
            {
               FillParameters(dbCommand, facilityId, salesDeliveryAreaId);
               using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
               {
                  // Returning inside the using blocks works because GetEmployeeIdAndName builds a
                  // complete list before the reader and command are disposed.
                  return GetEmployeeIdAndName(dataReader);
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      public IEnumerable<IdValuePair> GetEmployeeIdAndName(TypedDataReader dataReader)
      {
         List<IdValuePair> idValues=new List<IdValuePair>();

         // Expects EmployeesId, FirstName, LastName and Suffix columns; each row becomes one pair
         // of employee id and the full name built by Person.GetFullName.
         while (dataReader.Read())
         {
            Guid employeeId = dataReader.GetGuid("EmployeesId");
            String firstName = dataReader.GetString("FirstName");
            String lastName = dataReader.GetString("LastName");
            String suffix = dataReader.GetString("Suffix");

            idValues.Add(new IdValuePair(employeeId,
               Person.GetFullName(firstName, lastName, suffix)));
         }

         return idValues;
      }

      public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
      {
         // This class supplies no master-container query, so calling this through that interface
         // always throws.
         throw new NotSupportedException();
      }

      public string GetAssociateSqlStatement(Type ownerType)
      {
         // Same procedure as GetSalesPersonDetails whatever the owner type; FillParameters
         // supplies its parameters.
         return _getSalesPersonNamesStoredProc;
      }

      /// <summary>
      ///    Fills all parameters from the associates parameter.
      /// </summary>
      /// <param name="db">Database object.</param>
      /// <param name="command">DbCommand with parameters.</param>
      /// <param name="associatesParameter">Context information.</param>
      public void FillParameters(Database db, DbCommand command, ISupplyAssociatesParameter associatesParameter)
      {
         // The parameter is cast with as, so only an OrderTransactionAssociatesParameter carries
         // the facility and delivery area read on the next line.
         OrderTransactionAssociatesParameter orderTransactionAssociatesParameter =
            associatesParameter as OrderTransactionAssociatesParameter;

         FillParameters(command, orderTransactionAssociatesParameter.BusinessLevelParameter.FacilityId,
            orderTransactionAssociatesParameter.SalesDeliveryAreaId);
      }

      private void FillParameters(DbCommand command, Guid facilityId, Guid? salesDeliveryAreaId)
      {
         // Binds all three procedure parameters in one place for both call paths, with the skills
         // id always the fixed value.
         DACHelper.AddCommandParameter(command, "@FacilityId", DbType.Guid, facilityId);
         DACHelper.AddCommandParameter(command, "@SkillsSalesId", DbType.Guid, _skillsSalesId);
         DACHelper.AddCommandParameter(command, "@SalesDeliveryAreaId", DbType.Guid, salesDeliveryAreaId);
      }
   }
}
