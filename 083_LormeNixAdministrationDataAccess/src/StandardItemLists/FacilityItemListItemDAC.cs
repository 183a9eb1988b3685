/*
 * Maps the entries of a facility item list (ConfigureItemLists rows) to FacilityItemListItem
 * entities by overriding the ChildEntityDAC hooks. The overrides supply procedures and bindings
 * for lookup by id, listing by owning list id, insert, update and delete. Insert and update bind
 * the same fifteen entity fields, and update and delete add the RecordVersion timestamp that
 * CreateEntity read. The master-container EXEC text is keyed by facility rather than by list.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.Resources.Errors;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using System;
using System.Data;
using System.Data.Common;
using LormeNix.ManagementApp.Interfaces.Database;

namespace LormeNix.Administration.DataAccess.StandardItemLists
{
	public sealed class FacilityItemListItemDAC : ChildEntityDAC<FacilityItemListItem>, IChildrenOfMasterContainerDAC
	{
		#region Constants

		private const string GetFacilityItemListItemStoredProc = @"EXEC [LormeNix].[Get_ConfigureItemListsByFacilityId] @p_FacilityId";

		private const string GetListItemByIdSql = "[LormeNix].[Get_ConfigureItemLists]";
		private const string GetListItemsByParentIdSql = "[LormeNix].[Get_ConfigureItemListsByFacilityItemListsId]";
		private const string InsertListItemSql = "[LormeNix].[Insert_ConfigureItemLists]";
		private const string UpdateListItemSql = "[LormeNix].[Update_ConfigureItemLists]";
		private const string DeleteListItemStoredProcedureSql = "[LormeNix].[Del_ConfigureItemLists]";
		#endregion

		protected override string DeleteStoredProcedureName { get { return DeleteListItemStoredProcedureSql; } }

		protected override string ChildEntityQueryStatement { get { return GetListItemByIdSql; } }

		/// <summary>
		/// Columns are read by name, and the optional ids, CalculatedQuantity and Quantity come
		/// through nullable getters. RecordVersion becomes the timestamp sent back on update and
		/// delete.
		/// </summary>
		protected override FacilityItemListItem CreateEntity(TypedDataReader dataReader)
		{
			Guid id = dataReader.GetGuid("ConfigureItemListsId");
			Guid facilityItemListId = dataReader.GetGuid("FacilityItemListsId");
			int itemOrder = dataReader.GetInt32("ListOrder");
			Guid materialId = dataReader.GetGuid("MaterialsId");
			Guid? materialCategoryId = dataReader.GetGuid("MaterialCategoriesId");
			Guid? applicationCategoryId = dataReader.GetNullableGuid("ApplicationCategoriesID");
			Guid? formulaId = dataReader.GetNullableGuid("FormulasID");
			// The nullable decimal is narrowed to float?: null stays null, and values with more
			// than about seven significant digits lose precision, so 1.23456789 becomes roughly
			// 1.234568.
			float? calculatedQuantity = (float?)dataReader.GetNullableDecimal("CalculatedQuantity");
			int? quantity = dataReader.GetNullableInt32("Quantity");
			// Read as an enum here and written back with DbType.Byte by insert and update.
			UserInputModeTypes inputType = dataReader.GetEnum<UserInputModeTypes>("InputType");
			float length = dataReader.GetFloat("Length");
			bool isRoundedToStock = dataReader.GetBoolean("IsRoundedToStock");
			bool isAlternateLength = dataReader.GetBoolean("IsAlternateLength");
			Guid? itemGroupsId = dataReader.GetNullableGuid("ItemGroupsId");
			string label = dataReader.GetString("Label");
			string note = dataReader.GetString("Note");

			return new FacilityItemListItem(id, facilityItemListId, itemOrder, materialId, materialCategoryId, applicationCategoryId,
				formulaId, calculatedQuantity, quantity, inputType, length, isRoundedToStock, isAlternateLength, itemGroupsId,
				label, note, dataReader.GetTimeStamp("RecordVersion"));
		}

		protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
		{
			dbCommand.CommandType = CommandType.StoredProcedure;
			DACHelper.AddCommandParameter(dbCommand, "@ConfigureItemListsId", DbType.Guid, id);
		}

		protected override string GetEntitiesQueryStatement(Type parentType)
		{
			return GetListItemsByParentIdSql;
		}

		/// <summary>
		/// parentType is ignored; parentId is always bound as the owning item list id.
		/// </summary>
		protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
		{
			dbCommand.CommandType = CommandType.StoredProcedure;
			DACHelper.AddCommandParameter(dbCommand, "@FacilityItemListsId", DbType.Guid, parentId);
		}

		protected override string GetInsertStatement()
		{
			return InsertListItemSql;
		}

		/// <summary>
		/// parentType and parentId are not used. The owning list comes from
		/// entity.FacilityItemListId, so the entity must already carry it. The parameter set
		/// matches FillUpdateCommandParams minus the timestamp, and a column added to one method
		/// needs adding to the other.
		/// </summary>
		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, FacilityItemListItem entity, Type parentType, Guid parentId)
		{
			dbCommand.CommandType = CommandType.StoredProcedure;
			DACHelper.AddCommandParameter(dbCommand, "@ConfigureItemListsId", DbType.Guid, entity.Id);
			DACHelper.AddCommandParameter(dbCommand, "@MaterialsId", DbType.Guid, entity.MaterialId);
			DACHelper.AddCommandParameter(dbCommand, "@FormulasID", DbType.Guid, entity.FormulaId);
			DACHelper.AddCommandParameter(dbCommand, "@FacilityItemListsId", DbType.Guid, entity.FacilityItemListId);
			DACHelper.AddCommandParameter(dbCommand, "@ApplicationCategoriesId", DbType.Guid, entity.ApplicationCategoryId);
			DACHelper.AddCommandParameter(dbCommand, "@ListOrder", DbType.Int32, entity.ItemOrder);
			// Sent as Single, matching the float? the entity holds after CreateEntity's narrowing
			// from decimal.
			DACHelper.AddCommandParameter(dbCommand, "@CalculatedQuantity", DbType.Single, entity.CalculatedQuantity);
			DACHelper.AddCommandParameter(dbCommand, "@Quantity", DbType.Int32, entity.Quantity);
			DACHelper.AddCommandParameter(dbCommand, "@InputType", DbType.Byte, entity.InputType);
			DACHelper.AddCommandParameter(dbCommand, "@Length", DbType.Single, entity.Length);
			DACHelper.AddCommandParameter(dbCommand, "@IsRoundedToStock", DbType.Boolean, entity.IsRoundedToStock);
			DACHelper.AddCommandParameter(dbCommand, "@IsAlternateLength", DbType.Boolean, entity.IsAlternateLength);
			DACHelper.AddCommandParameter(dbCommand, "@ItemGroupsId", DbType.Guid, entity.ItemGroupsId);
			DACHelper.AddCommandParameter(dbCommand, "@Label", DbType.String, entity.Label);
			DACHelper.AddCommandParameter(dbCommand, "@Note", DbType.String, entity.Note);
		}

		protected override string GetUpdateStatement()
		{
			return UpdateListItemSql;
		}

		/// <summary>
		/// Binds the same fifteen fields as insert, plus entity.TimeStamp. That value is the
		/// RecordVersion read with the row, so the procedure receives the version this entity was
		/// loaded with.
		/// </summary>
		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, FacilityItemListItem entity)
		{
			dbCommand.CommandType = CommandType.StoredProcedure;
			DACHelper.AddCommandParameter(dbCommand, "@ConfigureItemListsId", DbType.Guid, entity.Id);
			DACHelper.AddCommandParameter(dbCommand, "@MaterialsId", DbType.Guid, entity.MaterialId);
			DACHelper.AddCommandParameter(dbCommand, "@FormulasID", DbType.Guid, entity.FormulaId);
			DACHelper.AddCommandParameter(dbCommand, "@FacilityItemListsId", DbType.Guid, entity.FacilityItemListId);
			DACHelper.AddCommandParameter(dbCommand, "@ApplicationCategoriesId", DbType.Guid, entity.ApplicationCategoryId);
			DACHelper.AddCommandParameter(dbCommand, "@ListOrder", DbType.Int32, entity.ItemOrder);
			DACHelper.AddCommandParameter(dbCommand, "@CalculatedQuantity", DbType.Single, entity.CalculatedQuantity);
			DACHelper.AddCommandParameter(dbCommand, "@Quantity", DbType.Int32, entity.Quantity);
			DACHelper.AddCommandParameter(dbCommand, "@InputType", DbType.Byte, entity.InputType);
			DACHelper.AddCommandParameter(dbCommand, "@Length", DbType.Single, entity.Length);
			DACHelper.AddCommandParameter(dbCommand, "@IsRoundedToStock", DbType.Boolean, entity.IsRoundedToStock);
			DACHelper.AddCommandParameter(dbCommand, "@IsAlternateLength", DbType.Boolean, entity.IsAlternateLength);
			DACHelper.AddCommandParameter(dbCommand, "@ItemGroupsId", DbType.Guid, entity.ItemGroupsId);
			DACHelper.AddCommandParameter(dbCommand, "@Label", DbType.String, entity.Label);
			DACHelper.AddCommandParameter(dbCommand, "@Note", DbType.String, entity.Note);
			DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
		}

		/// <summary>
		/// Sets the stored-procedure command type itself before binding the row id and the
		/// timestamp the entity was read with.
		/// </summary>
		protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
		{
			dbCommand.CommandType = CommandType.StoredProcedure;
			DACHelper.AddCommandParameter(dbCommand, "@ConfigureItemListsId", DbType.Guid, id);
			DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
		}

		#region IChildrenOfMasterContainerDAC members

		/// <summary>
		/// masterContainerType is ignored; the facility-keyed EXEC text is returned for every type.
		/// </summary>
		public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
		{
			return GetFacilityItemListItemStoredProc;
		}

		#endregion
	}
}
