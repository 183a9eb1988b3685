/*
 * Gives stored-procedure data access for FacilityWorkStation rows, each pairing a facility id with
 * a workstation id, by supplying the procedure names, reader mapping and parameter fillers that
 * the RootEntitySPDAC overrides require. Listing by facility uses one procedure for both the
 * all-items and the ids queries, and both get the same @FacilityID parameter from
 * FillParentIdsQueryCommandParams. A separate EXEC text batch is returned for master-container
 * child selection. Insert writes the facility and workstation ids, while update leaves them out
 * and sends the changeable fields plus the timestamp.
 */
namespace LormeNix.Administration.DataAccess.WorkStations
{
	using Microsoft.Practices.EnterpriseLibrary.Data;
	using LormeNix.Administration.BusinessEntities.WorkStations;
	using LormeNix.Infrastructure.DAC;
	using LormeNix.Infrastructure.Entity;
	using System;
	using System.Data;
	using System.Data.Common;
	using System.Data.SqlTypes;

	public sealed class FacilityWorkStationDAC : RootEntitySPDAC<FacilityWorkStation>, IChildrenOfMasterContainerDAC, IEntityCreator
	{
		private const string IdColumn = "WorkStationFacilitiesId";
		private const string GetFacilityWorkstationsExecutionSQL = "EXEC [LormeNix].[Get_FacilityWorkstationsByFacilityId] @p_FacilityId";
		private const string GetFacilityWorkstationsStoredProcedureSQL = "[LormeNix].[Get_FacilityWorkStationsByFacilityId]";
		private const string SelectStoredProcedureSQL = "[LormeNix].[Get_FacilityWorkStationsById]";
		private const string InsertStoredProcedureSql = "[LormeNix].[Insert_FacilityWorkStations]";
		private const string UpdateStoredProcedureSql = "[LormeNix].[Update_FacilityWorkStations]";
		private const string DeleteStoredProcedureSql = "[LormeNix].[Del_FacilityWorkStations]";

		protected override string DeleteStoredProcedureName
		{
			get { return DeleteStoredProcedureSql; }
		}

		/// <summary>
		/// Nullable columns LaborCostSchemesID, SortWorkStationsID and ProductionGroupTypeID are
		/// read as Guid?; IsActive fills the value that insert and update later write back from
		/// fws.InUse.
		/// </summary>
		protected override FacilityWorkStation CreateEntity(TypedDataReader dataReader)
		{
			return new FacilityWorkStation(dataReader.GetGuid(IdColumn),
										   dataReader.GetGuid("FacilitiesId"),
										   dataReader.GetGuid("WorkStationsId"),
										   dataReader.GetNullableGuid("LaborCostSchemesID"),
										   dataReader.GetNullableGuid("SortWorkStationsID"),
										   dataReader.GetBoolean("IsActive"),
										   dataReader.GetBoolean("CostComparison"),
										   dataReader.GetNullableGuid("ProductionGroupTypeID"),
										   dataReader.GetTimeStamp("RecordVersion"));
		}

		public override string GetAllItemsStatement(Type parentType)
		{
			return GetFacilityWorkstationsStoredProcedureSQL;
		}

		protected override string GetEntityQueryStatement()
		{
			return SelectStoredProcedureSQL;
		}

		/// <summary>
		/// Delegating keeps the ids query and the all-items query on the same by-facility
		/// procedure.
		/// </summary>
		protected override string GetIdsQueryStatement(Type parentType)
		{
			return GetAllItemsStatement(parentType);
		}

		protected override string GetIdColumnName()
		{
			return IdColumn;
		}

		protected override string GetUpdateStatement()
		{
			return UpdateStoredProcedureSql;
		}

		protected override string GetInsertStatement()
		{
			return InsertStoredProcedureSql;
		}

		protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
		{
			DACHelper.AddCommandParameter(dbCommand, "@WorkStationFacilitiesId", DbType.Guid, id);
		}

		protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
		{
			FillParentIdsQueryCommandParams(db, dbCommand, parentType, parentId);
		}

		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, FacilityWorkStation fws)
		{
			DACHelper.AddCommandParameter(dbCommand, "@WorkStationFacilitiesId", DbType.Guid, fws.Id);
			DACHelper.AddCommandParameter(dbCommand, "@LaborCostSchemesId", DbType.Guid, fws.LaborCostSchemesID);
			DACHelper.AddCommandParameter(dbCommand, "@SortWorkStationsID", DbType.Guid, fws.SortWorkStationsID);
			DACHelper.AddCommandParameter(dbCommand, "@ProductionGroupTypeID", DbType.Guid, fws.ProductionGroupTypeID);
			// The entity's InUse value is written to the IsActive column.
			DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, fws.InUse);
			DACHelper.AddCommandParameter(dbCommand, "@CostComparison", DbType.Boolean, fws.CostComparison);
			DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, fws.TimeStamp);
		}

		/// <summary>
		/// Insert adds the facility and workstation ids that update omits, and sends no timestamp.
		/// </summary>
		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, FacilityWorkStation fws)
		{
			DACHelper.AddCommandParameter(dbCommand, "@WorkStationFacilitiesId", DbType.Guid, fws.Id);
			DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, fws.FacilityID);
			DACHelper.AddCommandParameter(dbCommand, "@WorkStationsId", DbType.Guid, fws.WorkStationID);
			DACHelper.AddCommandParameter(dbCommand, "@LaborCostSchemesId", DbType.Guid, fws.LaborCostSchemesID);
			DACHelper.AddCommandParameter(dbCommand, "@SortWorkStationsID", DbType.Guid, fws.SortWorkStationsID);
			DACHelper.AddCommandParameter(dbCommand, "@ProductionGroupTypeID", DbType.Guid, fws.ProductionGroupTypeID);
			DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, fws.InUse);
			DACHelper.AddCommandParameter(dbCommand, "@CostComparison", DbType.Boolean, fws.CostComparison);
		}

		protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
		{
			DACHelper.AddCommandParameter(dbCommand, "@WorkStationFacilitiesId", DbType.Guid, id);
			DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
		}

		#region IChildrenDAC Members

		public override void FillParentIdsQueryCommandParams(Database db, DbCommand dbCommand, Type type, Guid parentId)
		{
			DACHelper.AddCommandParameter(dbCommand, "@FacilityID", DbType.Guid, parentId);
		}

		#endregion

		/// <summary>
		/// Returns the same EXEC text whatever the master container type.
		/// </summary>
		public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
		{
			return GetFacilityWorkstationsExecutionSQL;
		}
	}
}
