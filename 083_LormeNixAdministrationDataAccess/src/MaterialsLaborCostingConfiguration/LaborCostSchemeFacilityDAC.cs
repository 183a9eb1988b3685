/*
 * Stores and loads the links between labor cost schemes and facilities; each row records which
 * scheme a facility uses and whether it is the default. As a RootEntityDAC it loads single rows by
 * id, finds ids by parent (a Facility or a LaborCostScheme), inserts, updates with a row-version
 * check and deletes through a stored procedure. Full rows for a parent come either from an inline
 * select by scheme or from the Get_LaborCostSchemeFacilities stored procedure keyed by facility.
 * The Fill method for each path must bind the parameter that the chosen text names. The same
 * stored procedure also serves callers that load children of a master container.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Administration.DataAccess.MaterialsLaborCostingConfiguration
{
   /// <summary>
   /// The data access class for the <see cref="LaborCostSchemeFacility"/> class.
   /// </summary>
   public sealed class LaborCostSchemeFacilityDAC : RootEntityDAC<LaborCostSchemeFacility>, IChildrenOfMasterContainerDAC, IEntityCreator
   {
       #region Fields

      /// <summary>
      /// Handed to the base class through GetIdColumnName.
      /// </summary>
      private const string _idColumnName = "LaborCostSchemeFacilitiesId";
      private const string _getLaborCostSchemeFacilitiesStoredProc = "EXEC [LormeNix].[Get_LaborCostSchemeFacilities] @p_FacilityId";

      private const string _updateSql = @"
         UPDATE [BusinessMgmt].[LaborCostSchemeFacilities]
         SET
            [FacilitiesID] = @p_FacilitiesID,
            [IsDefault] = @p_IsDefault,
            [LaborCostSchemesID] = @p_LaborCostSchemesID
         OUTPUT INSERTED.RecordVersion
         WHERE
            [LaborCostSchemeFacilitiesID] = @p_CostSchemeFacilitiesID
            AND [RecordVersion] = @p_TimeStamp";

      /// <summary>
      /// The new RecordVersion comes back through OUTPUT INSERTED, so no second read is needed.
      /// </summary>
      private const string _insertSql = @"
         INSERT INTO [BusinessMgmt].[LaborCostSchemeFacilities]
         (
            [LaborCostSchemeFacilitiesID],
            [LaborCostSchemesID],
            [IsDefault],
            [FacilitiesID]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_CostSchemeFacilitiesID,
            @p_LaborCostSchemesID,
            @p_IsDefault,
            @p_FacilitiesID
         )";

      private const string _deleteStoredProcedureSql = @"[LormeNix].[Del_LaborCostSchemeFacilities]";

      #region sql

      /// <summary>
      /// Chosen by GetIdsQueryStatement when the parent is a Facility.
      /// </summary>
      private const string _selectIdsFromFacilitySql = @"
         SELECT [LaborCostSchemeFacilitiesID]
         FROM [BusinessMgmt].[LaborCostSchemeFacilities]
         WHERE [FacilitiesID] = @p_FacilityID";

      /// <summary>
      /// Chosen for every parent type other than Facility.
      /// </summary>
      private const string _selectIdsFromLaborCostSchemeSql = @"
         SELECT [LaborCostSchemeFacilitiesID]
         FROM [BusinessMgmt].[LaborCostSchemeFacilities]
         WHERE [LaborCostSchemesID] = @p_LaborCostSchemeID";

      /// <summary>
      /// Single-row load by key for GetEntityQueryStatement; its column list must cover every
      /// column CreateEntity reads.
      /// </summary>
      private const string _selectSql = @"
         SELECT
            [LaborCostSchemeFacilitiesID],
            [LaborCostSchemesID],
            [IsDefault],
            [FacilitiesID],
            [RecordVersion]
         FROM [BusinessMgmt].[LaborCostSchemeFacilities]
         WHERE [LaborCostSchemeFacilitiesID] = @p_LaborCostSchemeFacilityID";

       /// <summary>
       /// The column order differs from _selectSql, which has no effect because CreateEntity reads
       /// by column name.
       /// </summary>
       private const string _selectLaborCostSchemeFacilitiesByCostSchemeIdSql = @"
         SELECT
            [LaborCostSchemeFacilitiesID],
            [FacilitiesID],
            [IsDefault],
            [RecordVersion],
            [LaborCostSchemesID]
         FROM [BusinessMgmt].[LaborCostSchemeFacilities]
         WHERE [LaborCostSchemesID] = @p_LaborCostSchemesID";
      #endregion sql
      #endregion Fields

      #region Properties

      protected override string DeleteStoredProcedureName
      {
         get { return _deleteStoredProcedureSql; }
      }

      #endregion Properties

      #region Methods

      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_LaborCostSchemeFacilityID", DbType.Guid, id);
      }
      /// <summary>
      /// The scheme parameter is added for every parent type. With a Facility parent the facility
      /// parameter is added first, so the command then carries both, each set to the parent id.
      /// </summary>
      protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         if (parentType == typeof(Facility))
         {
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilityID", DbType.Guid, parentId);
         }
         DACHelper.AddCommandParameter(dbCommand, "@p_LaborCostSchemeID", DbType.Guid, parentId);
      }
      /// <summary>
      /// Parameters are bound by name, so their order here need not follow the insert's column
      /// list.
      /// </summary>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, LaborCostSchemeFacility entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_CostSchemeFacilitiesID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesID", DbType.Guid, entity.FacilityId);
         DACHelper.AddCommandParameter(dbCommand, "@p_LaborCostSchemesID", DbType.Guid, entity.LaborCostSchemeId);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsDefault", DbType.Boolean, entity.IsDefault);
      }
      protected override string GetEntityQueryStatement()
      {
         return _selectSql;
      }
      protected override string GetIdColumnName()
      {
         return _idColumnName;
      }
      protected override string GetIdsQueryStatement(Type parentType)
      {
         return (parentType == typeof(Facility)) ? _selectIdsFromFacilitySql : _selectIdsFromLaborCostSchemeSql;
      }

      /// <summary>
      /// Serves both the by-id select and the by-scheme select because it reads each column by
      /// name.
      /// </summary>
      protected override LaborCostSchemeFacility CreateEntity(TypedDataReader dataReader)
      {
         return new LaborCostSchemeFacility(
            dataReader.GetGuid("LaborCostSchemeFacilitiesID"),
            dataReader.GetGuid("FacilitiesID"),
            dataReader.GetBoolean("IsDefault"),
            dataReader.GetTimeStamp("RecordVersion"),
            dataReader.GetGuid("LaborCostSchemesID")
         );
      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, LaborCostSchemeFacility entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_CostSchemeFacilitiesID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesID", DbType.Guid, entity.FacilityId);
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
         DACHelper.AddCommandParameter(dbCommand, "@p_LaborCostSchemesID", DbType.Guid, entity.LaborCostSchemeId);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsDefault", DbType.Boolean, entity.IsDefault);
      }

      protected override string GetInsertStatement()
      {
         return _insertSql;
      }

      protected override string GetUpdateStatement()
      {
         return _updateSql;
      }

      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@LaborCostSchemeFacilitiesID", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      /// <summary>
      /// A LaborCostScheme parent gets the inline select; any other type, Facility included, runs
      /// the stored procedure by facility id.
      /// </summary>
      public override string GetAllItemsStatement(Type parentType)
      {
          return parentType == typeof (LaborCostScheme) ? _selectLaborCostSchemeFacilitiesByCostSchemeIdSql : _getLaborCostSchemeFacilitiesStoredProc;
      }

      public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
      {
          if (type == typeof(LaborCostScheme))
          {
              DACHelper.AddCommandParameter(command, "@p_LaborCostSchemesID", DbType.Guid, guid);
          }
          else
          {
              DACHelper.AddCommandParameter(command, "@p_FacilityId", DbType.Guid, guid);
          }
      }
      #endregion Methods

      #region IChildrenOfMasterContainerDAC Members

      /// <summary>
      /// Gets the SQL string that will select the child Entities where the <paramref name="masterContainerType"/> 
      /// is the master container type.
      /// </summary>
      /// <param name="masterContainerType">Type of the master container.</param>
      /// <returns>
      /// SQL string for SELECTing children entities of the specified master container type.
      /// </returns>
      public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
      {
         // A null type is rejected; every non-null type gets the same stored procedure text, whose
         // @p_FacilityId parameter must then be bound.
         if (masterContainerType == null)
         {
            throw new ArgumentNullException("Master container type can't be null!");
         }

         return _getLaborCostSchemeFacilitiesStoredProc;         
      }

      #endregion
   }
}
