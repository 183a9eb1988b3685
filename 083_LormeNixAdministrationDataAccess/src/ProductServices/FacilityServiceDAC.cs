/*
 * Maps facility-service records to FacilityService entities and back through stored procedures, by
 * overriding the hooks of ChildEntitySPDAC. Each hook pairs a statement name with a parameter
 * filler. The select pair loads one record by id, the query pair loads the children of a Facility
 * or a Service, and the insert and update pairs send an entity's fields. Insert also attaches a
 * table-valued parameter listing the entity's cost and price formulas. Two public methods run
 * their own commands, a duplicate check for a facility and service pair and a load of all auto-add
 * records, and both pass errors to the shared exception handler before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Administration.DataAccess.ProductServices
{
   /// <summary>
   /// Represents the DAC for ConfigureService.
   /// </summary>
   public sealed class FacilityServiceDAC : ChildEntitySPDAC<FacilityService>,
      IChildrenOfMasterContainerDAC, IEntityCreator
   {
      #region Private Constants

      /// <summary>
      /// Unlike the other constants, this is a complete EXEC statement with its parameter name
      /// written inline, and GetSelectChildrenEntitiesSqlString returns it unchanged.
      /// </summary>
      private const string _getFacilityServiceForFacilityStoredProc =
        "EXEC [LormeNix].[Get_FacilityServiceByFacilityId] @p_FacilityId";
      private const string _getFacilityServicesByFacility = "[LormeNix].[Get_ConfigureServicesByFacilitiesId]";
      private const string _getFacilityServicesByService = "[LormeNix].[Get_ConfigureServicesByServicesId]";
      private const string _selectSql = "[LormeNix].[Get_ConfigureServicesByConfigureServicesId]";
      private const string _insertSql = "[LormeNix].[Insert_ConfigureServices]";
      private const string _updateSql = "[LormeNix].[Update_ConfigureServices]";
      private const string _checkFacilityServiceCombinationDoesNotExistSql = "[LormeNix].[Check_ConfigureServiceCombinationDoesNotExist]";
      private const string _getAllAutoAddFacilityServices = "[LormeNix].[Get_AllActiveAutoAddConfigureServices]";

      #endregion Private Constants

      #region Overridden Protected Properties

      protected override string ChildEntityQueryStatement
      {
         get { return _selectSql; }
      }

      #endregion Overridden Protected Properties

      #region Overridden Protected Methods

      protected override string GetUpdateStatement()
      {
         return _updateSql;
      }

      protected override void FillChildEntityQueryCommandParams(
         ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@ConfigureServicesId", DbType.Guid, id);
      }

      protected override string GetInsertStatement()
      {
         return _insertSql;
      }

      /// <summary>
      /// Column names must match the result set of every procedure whose rows pass through here,
      /// including the auto-add query. The two formula ids are read as nullable and the other ids
      /// as plain Guids.
      /// </summary>
      protected override FacilityService CreateEntity(TypedDataReader dataReader)
      {
         FacilityService facilityService = new FacilityService(
            dataReader.GetGuid("ConfigureServicesId"),
            dataReader.GetDecimal("UnitCost"),
            dataReader.GetBoolean("CanApplyTax"),
            dataReader.GetGuid("FacilitiesID"),
            dataReader.GetGuid("DiscountRateTypesID"),
            dataReader.GetGuid("MarkupRateTypesID"),
            dataReader.GetTimeStamp("RecordVersion"),
            dataReader.GetGuid("ServicesId"),
            dataReader.GetString("PartCode"),
            dataReader.GetDecimal("UnitPrice"),
            dataReader.GetBoolean("IsActive"),
            dataReader.GetBoolean("AutoAdditem"),
            dataReader.GetNullableGuid("UnitCostFormulaId"),
            dataReader.GetNullableGuid("UnitPriceFormulaId")
         );

         return facilityService;
      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, 
                                                      FacilityService entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilitiesId);
         DACHelper.AddCommandParameter(dbCommand, "@ServicesId", DbType.Guid, entity.ServicesId);
         // A null cost or price is sent as 0 rather than as a database null.
         DACHelper.AddCommandParameter(dbCommand, "@UnitCost", DbType.Decimal, entity.UnitCost ?? 0);
         DACHelper.AddCommandParameter(dbCommand, "@UnitPrice", DbType.Decimal, entity.UnitPrice ?? 0);
         DACHelper.AddCommandParameter(dbCommand, "@CanApplyTax", DbType.Boolean, entity.CanApplyTax);
         // Both null and Guid.Empty are sent as null for the discount and markup rate types, so
         // either way of leaving them unset reaches the procedure the same way.
         DACHelper.AddCommandParameter(dbCommand, "@DiscountRateTypesId", DbType.Guid, 
            (entity.DiscountRateTypesId == null || entity.DiscountRateTypesId == Guid.Empty)
            ? null : entity.DiscountRateTypesId);
         DACHelper.AddCommandParameter(dbCommand, "@MarkupRateTypesId", DbType.Guid,
            (entity.MarkupRateTypesId == null || entity.MarkupRateTypesId == Guid.Empty)
            ? null : entity.MarkupRateTypesId);
         DACHelper.AddCommandParameter(dbCommand, "@PartCode", DbType.String, 
            entity.PartCode ?? string.Empty);
         DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, entity.IsActive);
         DACHelper.AddCommandParameter(dbCommand, "@ConfigureServicesId", DbType.Guid, entity.Id);
         // Carries the record version the entity was loaded with, alongside the id that selects
         // the row.
         DACHelper.AddCommandParameter(dbCommand, "@TimeStamp", DbType.Binary, entity.TimeStamp);
         DACHelper.AddCommandParameter(dbCommand, "@AutoAdditem", DbType.Boolean, entity.IsAutoAdd);
         // Formula ids are passed as they are, null included. Unlike insert, update adds no
         // table-valued parameter of formula rows.
         DACHelper.AddCommandParameter(dbCommand, "@UnitCostFormulaId", DbType.Guid, entity.UnitCostFormulaId);
         DACHelper.AddCommandParameter(dbCommand, "@UnitPriceFormulaId", DbType.Guid, entity.UnitPriceFormulaId);
      }

      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, 
       FacilityService entity, Type parentType, Guid parentId)
      {
         // The entity's own Id is sent as the new record's key.
         DACHelper.AddCommandParameter(dbCommand, "@ConfigureServicesId", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilitiesId);
         DACHelper.AddCommandParameter(dbCommand, "@ServicesId", DbType.Guid, entity.ServicesId);
         DACHelper.AddCommandParameter(dbCommand, "@UnitPrice", DbType.Decimal, entity.UnitPrice ?? 0);
         DACHelper.AddCommandParameter(dbCommand, "@UnitCost", DbType.Decimal, entity.UnitCost ?? 0);
         DACHelper.AddCommandParameter(dbCommand, "@CanApplyTax", DbType.Boolean, entity.CanApplyTax);
         DACHelper.AddCommandParameter(dbCommand, "@DiscountRateTypesId", DbType.Guid, 
            (entity.DiscountRateTypesId == null || entity.DiscountRateTypesId == Guid.Empty)
            ? null : entity.DiscountRateTypesId);
         DACHelper.AddCommandParameter(dbCommand, "@MarkupRateTypesId", DbType.Guid,
            (entity.MarkupRateTypesId == null || entity.MarkupRateTypesId == Guid.Empty)
            ? null : entity.MarkupRateTypesId);
         DACHelper.AddCommandParameter(dbCommand, "@PartCode", DbType.String, entity.PartCode ?? string.Empty);
         DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, entity.IsActive);
         DACHelper.AddCommandParameter(dbCommand, "@AutoAdditem", DbType.Boolean, entity.IsAutoAdd);
         // Appended after all scalar parameters; AddAutoAddItemTableParameter decides which
         // formula rows it holds.
         AddAutoAddItemTableParameter(entity, ref dbCommand);
      }

      public bool IsFacilityServiceCombinationValidForInsert(FacilityService facilityService)
      {
         try
         {
            Database db = CreateDatabase();
            using (DbCommand cmd = DACHelper.CreateCommand(db, _checkFacilityServiceCombinationDoesNotExistSql, true))
            {
               DACHelper.AddCommandParameter(cmd, "@ServicesId", DbType.Guid, facilityService.ServicesId);
               DACHelper.AddCommandParameter(cmd, "@FacilitiesId", DbType.Guid, facilityService.FacilitiesId);
               DbParameter parameter = DACHelper.AddCommandParameter(cmd, "@DoesNotExist", DbType.Boolean);
               // Marked as output so the procedure can set it, and it is read back only after
               // ExecuteNonQuery has run.
               parameter.Direction = ParameterDirection.Output;
               ExecuteNonQuery(db, cmd);
               return (bool)db.GetParameterValue(cmd, "@DoesNotExist");
            }
         }
         catch (Exception ex)
         {
            // The exception goes to the shared handler and is then rethrown with a bare throw, so
            // callers still see the original exception and stack trace.
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      protected override string GetEntitiesQueryStatement(Type parentType)
      {
         if (parentType == typeof(Facility))
            return _getFacilityServicesByFacility;
         if (parentType == typeof(Service))
            return _getFacilityServicesByService;

         throw new NotSupportedException();
      }

      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, 
       Type parentType, Guid parentId)
      {
         if (parentType == typeof(Facility))
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, parentId);
         else if (parentType == typeof(Service))
            DACHelper.AddCommandParameter(dbCommand, "@ServicesId", DbType.Guid, parentId);
         else
            throw new NotSupportedException();
      }

      /// <summary>
      /// Turns every row the auto-add procedure returns into a new entity through CreateEntity.
      /// With no rows the result is an empty list, not null.
      /// </summary>
      public List<FacilityService> GetAllAutoAddServices()
      {
         List<FacilityService> facilityServiceList = new List<FacilityService>();

         try
         {
            Database db = CreateDatabase();
            // The reader is declared inside the command's using, so it is disposed before the
            // command.
            using (DbCommand command = DACHelper.CreateCommand(db, _getAllAutoAddFacilityServices, true))
            using (TypedDataReader dataReader = new TypedDataReader(db.ExecuteReader(command)))
            {
               while (dataReader.Read())
                  facilityServiceList.Add(CreateEntity(dataReader));
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return facilityServiceList;
      }

      #endregion Overridden Protected Methods

      #region Private Methods

      private void AddAutoAddItemTableParameter(FacilityService service, ref DbCommand dbCommand)
      {
         DataTable autoAddItemsDataTable = new DataTable();
         // Column order and types must match the [LormeNix].[AutoAddItemType] table type, since
         // DataTable rows are mapped to it by position.
         autoAddItemsDataTable.Columns.Add("FormulasId", typeof(Guid));
         autoAddItemsDataTable.Columns.Add("ConfigureServicesId", typeof(Guid));
         autoAddItemsDataTable.Columns.Add("FormulaType", typeof(short));

         if (service.UnitCostFormulaId != null)
            autoAddItemsDataTable.Rows.Add(
               service.UnitCostFormulaId,
               service.Id,
               AutoAddFormulaType.ServiceUnitCost);

         if (service.UnitPriceFormulaId != null)
            autoAddItemsDataTable.Rows.Add(
               service.UnitPriceFormulaId,
               service.Id,
               AutoAddFormulaType.ServiceUnitPrice);

         // Setting Structured and TypeName sends the DataTable as a table-valued parameter of that
         // server type. Because it is a SqlParameter, the command must be a SQL Server command to
         // accept it.
         SqlParameter autoAddItemsParameter = new SqlParameter("@tvpAutoAddItems", autoAddItemsDataTable);
         autoAddItemsParameter.TypeName = "[LormeNix].[AutoAddItemType]";
         autoAddItemsParameter.SqlDbType = SqlDbType.Structured;

         dbCommand.Parameters.Add(autoAddItemsParameter);
      }

      public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
      {
         return _getFacilityServiceForFacilityStoredProc;
      }
      #endregion Private Methods
   }
}
