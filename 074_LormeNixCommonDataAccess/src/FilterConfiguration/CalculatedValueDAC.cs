/*
 * Maps the CalculatedValue children of a query to stored procedures. The ChildEntitySPDAC base
 * class runs the load, insert, update and delete flow and calls these overrides for procedure
 * names, parameters and row mapping. Each reader row becomes a CalculatedValue through
 * CreateEntity. Inserts and updates fill the same parameters, and an update also sends the row
 * version that was read earlier.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataAccess.FilterConfiguration
{
	public sealed class CalculatedValueDAC : ChildEntitySPDAC<CalculatedValue>
	{
		#region Constants

		//Stored procedures
		private const string InsertCalculatedValueStoredProcedure = "[LormeNix].[Insert_CalculatedValues]";
		private const string GetCalculatedValuesByOwnerStoredProcedure = "[LormeNix].[Get_CalculatedValuesByQueriesId]";
		private const string GetCalculatedValueByIdStoredProcedure = "[LormeNix].[Get_CalculatedValuesById]";
		private const string DeleteCalculatedValueStoredProcedure = "[LormeNix].[Del_CalculatedValues]";
		private const string UpdateCalculatedValueStoredProcedure = "[LormeNix].[Update_CalculatedValues]";

		#endregion Constants

		#region ChildEntitySPDAC abstract implementations

		protected override string DeleteStoredProcedureName
		{
			get { return DeleteCalculatedValueStoredProcedure; }
		}

		protected override string ChildEntityQueryStatement
		{
			get { return GetCalculatedValueByIdStoredProcedure; }
		}

		/// <summary>
		/// Column names must match the result sets of both Get procedures, because the base class
		/// uses this one mapper for the by-owner list and for the by-id lookup.
		/// </summary>
		protected override CalculatedValue CreateEntity(TypedDataReader dataReader)
		{
			return new CalculatedValue(dataReader.GetGuid("CalculatedValuesId"), dataReader.GetInt64("CalculatedValues_Id")
				, dataReader.GetGuid("QueriesId"), dataReader.GetString("Expression"), dataReader.GetEnum<DataType>("DataType"),
				dataReader.GetString("Alias"), dataReader.GetBoolean("IsSelected"), dataReader.GetTimeStamp("RecordVersion"),
				dataReader.GetByte("DecimalPlaces"), dataReader.GetInt16("ItemOrderInQuery"));
		}

		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CalculatedValue entity,
			Type parentType, Guid parentId)
		{
			DACHelper.AddCommandParameter(dbCommand, "@CalculatedValuesId", DbType.Guid, entity.Id);
			DACHelper.AddCommandParameter(dbCommand, "@QueriesId", DbType.Guid, parentId);
			DACHelper.AddCommandParameter(dbCommand, "@Expression", DbType.String, entity.Expression);
			// The DataType enum is sent as a byte, and CreateEntity turns the same column back
			// into the enum with GetEnum.
			DACHelper.AddCommandParameter(dbCommand, "@DataType", DbType.Byte, entity.DataType);
			DACHelper.AddCommandParameter(dbCommand, "@Alias", DbType.String, entity.Alias);
			DACHelper.AddCommandParameter(dbCommand, "@IsSelected", DbType.Boolean, entity.IsSelected);
			DACHelper.AddCommandParameter(dbCommand, "@DecimalPlaces", DbType.Byte, entity.DecimalPlaces);
		}

		protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType,
			Guid parentId)
		{
			DACHelper.AddCommandParameter(dbCommand, "@QueriesId", DbType.Guid, parentId);
		}

		/// <summary>
		/// An update reuses the insert parameters and passes the entity's own QueryId as the
		/// parent, so an update never moves a value to another query.
		/// </summary>
		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, CalculatedValue entity)
		{
			FillInsertCommandParams(ref db, ref dbCommand, entity, typeof(Query), entity.QueryId);
			// RecordVersion is the timestamp that CreateEntity read, and it is sent back unchanged
			// with the update.
			DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
		}

		/// <summary>
		/// A delete needs only the id, so it accepts any BaseEntity and never reads CalculatedValue
		/// fields.
		/// </summary>
		protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity)
		{
			DACHelper.AddCommandParameter(dbCommand, "@CalculatedValuesId", DbType.Guid, entity.Id);
		}

		/// <summary>
		/// The parent type is ignored, because calculated values have only one kind of owner.
		/// </summary>
		protected override string GetEntitiesQueryStatement(Type parentType)
		{
			return GetCalculatedValuesByOwnerStoredProcedure;
		}
		protected override string GetInsertStatement()
		{
			return InsertCalculatedValueStoredProcedure;
		}

		/// <summary>
		/// Both insert overloads return the same procedure, so the entity passed in has no effect
		/// on which procedure runs.
		/// </summary>
		protected override string GetInsertStatement(CalculatedValue calculatedValue)
		{
			return InsertCalculatedValueStoredProcedure;
		}

		protected override string GetUpdateStatement()
		{
			return UpdateCalculatedValueStoredProcedure;
		}

		#endregion ChildEntitySPDAC abstract implementations
	}
}
