/*
 * Maps facility item lists between database rows and FacilityItemList entities by overriding the
 * RootEntityDAC hooks. The overrides give stored procedure names, parameter bindings and a row
 * reader for looking up one list by id, listing a facility's lists, and inserting, updating and
 * deleting. Update and delete also send the RecordVersion timestamp that CreateEntity read. Three
 * public methods build and run their own commands: a per-facility name-uniqueness check and a pair
 * that stores and reads list-to-structure links. Each of these routes failures through
 * ExceptionHelper and then rethrows.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.Resources.Errors;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace LormeNix.Administration.DataAccess.StandardItemLists
{
	public sealed class FacilityItemListDAC : RootEntityDAC<FacilityItemList>, IChildrenOfMasterContainerDAC
	{
		#region Constants

		private const string GetFacilityItemListStoredProc = @"EXEC [LormeNix].[Get_FacilityItemListsByFacilitiesId] @p_FacilityId";
		/// <summary>
		/// The key column of a list row, read both by CreateEntity and by GetActiveFacilityLists
		/// when it reads link rows.
		/// </summary>
		private const string IdColumnName = "FacilityItemListsId";

		private const string GetItemListByIdSql = "[LormeNix].[Get_FacilityItemLists]";
		private const string GetItemListsByParentIdSql = "[LormeNix].[Get_FacilityItemListsByFacilitiesId]";
		private const string InsertItemListSql = "[LormeNix].[Insert_FacilityItemLists]";
		private const string UpdateItemListSql = "[LormeNix].[Update_FacilityItemLists]";
		private const string DeleteItemListStoredProcedureSql = "[LormeNix].[Del_FacilityItemLists]";
		private const string InsertFacilityItemListStructuresSql = "[LormeNix].[Insert_FacilityItemListStructures]";
		private const string GetFacilityItemListStructuresSql = "[LormeNix].[Get_FacilityItemListStructures]";

		private const string IsItemListNameUniqueByFacilitySql = @"IF EXISTS (SELECT 1  FROM [BusinessMgmt].[FacilityItemLists]                    
                                                                                   WHERE [ListName] = @ListName 
                                                                                     AND [FacilitiesID] = @FacilitiesID
                                                                                     AND [FacilityItemListsId] <> @FacilityItemListsId)
                                                                        SET @Unique = 0
                                                                    ELSE 
                                                                        SET @Unique = 1";

		#endregion

		protected override string DeleteStoredProcedureName { get { return DeleteItemListStoredProcedureSql; } }

		protected override FacilityItemList CreateEntity(TypedDataReader dataReader)
		{
			Guid id = dataReader.GetGuid(IdColumnName);
			Guid facilitiesId = dataReader.GetGuid("FacilitiesId");
			string listName = dataReader.GetString("ListName");
			bool isActive = dataReader.GetBoolean("IsActive");
			
			return new FacilityItemList(id, facilitiesId, listName, isActive, dataReader.GetTimeStamp("RecordVersion"));
		}

		protected override string GetIdColumnName()
		{
			return IdColumnName;
		}

		protected override string GetEntityQueryStatement()
		{
			return GetItemListByIdSql;
		}

		protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
		{
			dbCommand.CommandType = CommandType.StoredProcedure;
			DACHelper.AddCommandParameter(dbCommand, "@FacilityItemListsId", DbType.Guid, id);
		}

		protected override string GetIdsQueryStatement(Type parentType)
		{
			return GetItemListsByParentIdSql;
		}

		/// <summary>
		/// parentType is ignored, so every parent id is bound as a facility id.
		/// </summary>
		protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
		{
			dbCommand.CommandType = CommandType.StoredProcedure;
			DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, parentId);
		}

		protected override string GetInsertStatement()
		{
			return InsertItemListSql;
		}

		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, FacilityItemList entity)
		{
			dbCommand.CommandType = CommandType.StoredProcedure;
			DACHelper.AddCommandParameter(dbCommand, "@FacilityItemListsId", DbType.Guid, entity.Id);
			DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, entity.FacilityId);
			DACHelper.AddCommandParameter(dbCommand, "@ListName", DbType.String, entity.Name);
			DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, entity.IsActive);
		}

		protected override string GetUpdateStatement()
		{
			return UpdateItemListSql;
		}

		/// <summary>
		/// entity.TimeStamp is the RecordVersion value CreateEntity read, so the procedure receives
		/// the version this entity was loaded with.
		/// </summary>
		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, FacilityItemList entity)
		{
			dbCommand.CommandType = CommandType.StoredProcedure;
			DACHelper.AddCommandParameter(dbCommand, "@FacilityItemListsId", DbType.Guid, entity.Id);
			DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, entity.FacilityId);
			DACHelper.AddCommandParameter(dbCommand, "@ListName", DbType.String, entity.Name);
			DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, entity.IsActive);
			DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
		}

		protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
		{
			DACHelper.AddCommandParameter(dbCommand, "@FacilityItemListsId", DbType.Guid, id);
			DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
		}

		public override string GetAllItemsStatement(Type parentType)
		{
			return GetItemListsByParentIdSql;
		}

		public override void FillParentIdsQueryCommandParams(Database db, DbCommand dbCommand, Type type, Guid parentId)
		{
			dbCommand.CommandType = CommandType.StoredProcedure;
			DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, parentId);
		}

		/// <summary>
		/// Returns true when no other list of itemList.FacilityId has itemList.Name. The command is
		/// built from the inline batch text, and its result comes from an output parameter, not
		/// from a result set.
		/// </summary>
		public bool IsItemListNameUniquePerFacility(FacilityItemList itemList)
		{
			try
			{
				Database db = CreateDatabase();
				using (DbCommand dbCommand = DACHelper.CreateCommand(db, IsItemListNameUniqueByFacilitySql))
				{
					DACHelper.AddCommandParameter(dbCommand, "@ListName", DbType.String, itemList.Name);
					DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, itemList.FacilityId);
					DACHelper.AddCommandParameter(dbCommand, "@FacilityItemListsId", DbType.Guid, itemList.Id);
					// @Unique is added without a value and marked Output. After the batch runs,
					// GetParameterValue reads back whichever value the IF/ELSE set.
					DbParameter dbParameter = DACHelper.AddCommandParameter(dbCommand, "@Unique", DbType.Boolean);
					dbParameter.Direction = ParameterDirection.Output;
					ExecuteNonQuery(db, dbCommand);
					return (bool)db.GetParameterValue(dbCommand, "@Unique");
				}
			}
			catch (Exception dbError)
			{
				// ExceptionHelper sees the error first. The bare throw then rethrows the same
				// exception with its original stack trace, so callers still get the failure.
				ExceptionHelper.Instance.ProcessException(dbError);
				throw;
			}
		}

		/// <summary>
		/// Records a link between a list id and a structure's numeric key. Any scalar the procedure
		/// returns is discarded.
		/// </summary>
		public void InsertActiveFacilityList(Guid facilityItemListId, long structureDbId)
		{
			try
			{
				Database db = CreateDatabase();
				using (DbCommand dbCommand = DACHelper.CreateCommand(db, InsertFacilityItemListStructuresSql, true))
				{
					DACHelper.AddCommandParameter(dbCommand, "@FacilityItemListsId", DbType.Guid, facilityItemListId);
					DACHelper.AddCommandParameter(dbCommand, "@Structures_Id", DbType.Int64, structureDbId);
					ExecuteScalar(db, dbCommand);
				}
			}
			catch (Exception dbError)
			{
				ExceptionHelper.Instance.ProcessException(dbError);
				throw;
			}
		}

		/// <summary>
		/// Returns (list id, Structures_Id) pairs linked to structureDbId. The list is filled
		/// completely before the reader and command are disposed, so callers get an empty list, not
		/// null, when nothing matches. On error nothing is returned and the exception is rethrown.
		/// </summary>
		public IEnumerable<(Guid, long)> GetActiveFacilityLists(long structureDbId)
		{
			List<(Guid, long)> result = new List<(Guid, long)>();
			try
			{
				Database db = CreateDatabase();
				using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetFacilityItemListStructuresSql, true))
				{
					DACHelper.AddCommandParameter(dbCommand, "@Structures_Id", DbType.Int64, structureDbId);
					using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
					{
						while (dataReader.Read())
						{
							result.Add((dataReader.GetGuid(IdColumnName), dataReader.GetInt64("Structures_Id")));
						}
					}
				}
			}
			catch (Exception dbError)
			{
				ExceptionHelper.Instance.ProcessException(dbError);
				throw;
			}
			return result;
		}

		#region IChildrenOfMasterContainerDAC members

		/// <summary>
		/// masterContainerType is ignored; the same facility-keyed EXEC text is returned for any
		/// type.
		/// </summary>
		public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
		{
			return GetFacilityItemListStoredProc;
		}

		#endregion
	}
}
