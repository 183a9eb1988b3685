/*
 * Maps production schedule tracking points between SQL Server stored procedures and
 * ProductionScheduleTrackingPoint entities. The overrides supply statement text and parameters.
 * Reads bind the parent id as the facility, and CreateEntity builds each entity from a reader row.
 * Inserts and updates send the entity's own fields. A separate EXEC text serves the
 * master-container interface for loading all points of one facility.
 */
using System;
using System.Data;
using System.Data.Common;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.DAC;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Administration.DataAccess.TrackingPoints
{
   public sealed class ProductionScheduleTrackingPointDAC : ChildEntitySPDAC<ProductionScheduleTrackingPoint>, IChildrenOfMasterContainerDAC, IEntityCreator
   {
      #region Sql Statements
      private const string SelectAllByFacilitiesIdSql = "[LormeNix].[Get_ProductionScheduleTrackingPointsByFacilitiesId]";
      private const string SelectAllForFacilityStoredProc = "EXEC [LormeNix].[Get_ProductionScheduleTrackingPointsByFacilitiesId] @p_FacilityId";      
      private const string InsertSql = "[LormeNix].[Insert_ProductionScheduleTrackingPoints]";
      private const string UpdateSql = "[LormeNix].[Update_ProductionScheduleTrackingPoints]";
      #endregion

      #region Methods
      protected override ProductionScheduleTrackingPoint CreateEntity(TypedDataReader dataReader)
      {
         return new ProductionScheduleTrackingPoint(
            dataReader.GetGuid("ProductionScheduleTrackingPointsId"),
            dataReader.GetEnum<BusinessObjectType>("BusinessObjectType"),
            dataReader.GetGuid("ConfigureTrackingPointsId"),
            dataReader.GetGuid("FacilitiesId"),
            dataReader.GetTimeStamp("RecordVersion")
         );
      }

      /// <summary>
      /// The parent type is ignored; every parent gets the same facility procedure.
      /// </summary>
      protected override String GetEntitiesQueryStatement(Type parentType)
      {
         return SelectAllByFacilitiesIdSql;
      }

      protected override void FillQueryCommandParams(ref Database db,
         ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         // parentId is bound as the facility id.
         DACHelper.AddCommandParameter(dbCommand, "@FacilityId", DbType.Guid, parentId);
      }

      protected override String GetInsertStatement()
      {
         return InsertSql;
      }

      /// <summary>
      /// Insert ignores parentType and parentId and takes the facility from entity.FacilityId;
      /// unlike the update, no version is sent.
      /// </summary>
      protected override void FillInsertCommandParams(ref Database db,
         ref DbCommand dbCommand, ProductionScheduleTrackingPoint entity,
         Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@ProductionScheduleTrackingPointsId", DbType.Guid, entity.Id);
         // The enum goes through its int value and its text to reach a byte: value 3 becomes "3"
         // and then byte 3. A value below 0 or above 255 makes byte.Parse throw OverflowException.
         DACHelper.AddCommandParameter(dbCommand, "@BusinessObjectType", DbType.Byte, byte.Parse(((int)entity.BusinessObjectType).ToString()));
         DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilityId);
         DACHelper.AddCommandParameter(dbCommand, "@ConfigureTrackingPointsId", DbType.Guid, entity.TrackingPointDefinitionId);
      }

      protected override String GetUpdateStatement()
      {
         return UpdateSql;
      }

      protected override void FillUpdateCommandParams(ref Database db,
         ref DbCommand dbCommand, ProductionScheduleTrackingPoint entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@ProductionScheduleTrackingPointsId", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@BusinessObjectType", DbType.Byte, byte.Parse(((int)entity.BusinessObjectType).ToString()));
         DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilityId);
         DACHelper.AddCommandParameter(dbCommand, "@ConfigureTrackingPointsId", DbType.Guid, entity.TrackingPointDefinitionId);
         // The version read from RecordVersion in CreateEntity is passed back to the procedure as
         // binary.
         DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
      }
      #endregion

      #region IChildrenOfMasterContainerDAC Members

      /// <summary>
      /// masterContainerType is ignored.
      /// </summary>
      public String GetSelectChildrenEntitiesSqlString(Type masterContainerType)
      {
         return SelectAllForFacilityStoredProc;
      }

      #endregion
   }
}
