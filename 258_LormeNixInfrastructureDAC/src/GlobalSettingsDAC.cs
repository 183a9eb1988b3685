/*
 * Maps GlobalSetting entities onto the settings stored procedures used by RootEntityDAC. Reads use
 * one query statement that takes a settings id plus a table of owner ids. Insert and update both
 * run the same save procedure, always as a system-owned setting stored as XML. CreateEntity turns
 * a result row into a GlobalSetting and tolerates rows that lack a DataVersion column.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Core.Validation;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace LormeNix.Infrastructure.DAC
{
	/// <summary>
	/// This class performs CRUD operations on GlobalSettings.
	/// </summary>
	public class GlobalSettingsDAC : RootEntityDAC<GlobalSetting>
	{
		#region Query Statements
		/// <summary>
		/// These names must match the parameters in the EXEC statements below, which bind them by
		/// name.
		/// </summary>
		private const string _settingsIdParm = "@SettingsId";
		private const string _ownerIdParm = "@OwnerId";
		private const string _ownerIdListParm = "@OwnerIdList";
		private const string _ownerTypeParm = "@OwnerType";
		private const string _settingTypeParm = "@SettingType";
		private const string _dependenciesParam = "@Dependencies";
		private const string _xmlParam = "@SettingXMLData";
		private const string _storageModeParam = "@SettingDataType";
		private const string _dataVersionParam = "@DataVersion";
		/// <summary>
		/// The same query serves both single-entity lookup and GetAllItemsStatement; only the
		/// parameters filled in differ.
		/// </summary>
		private const string _getQueryStatement = "EXEC [LormeNix].[Get_SettingsInfo] @SettingsId, @OwnerIdList";
		private const string _saveQueryStatement = "EXEC [LormeNix].[Upd_SettingsInfo] @SettingsId, @SettingType, @SettingDataType, @SettingXMLData, @OwnerId, @OwnerType, @DataVersion";
		private const string _deleteQueryStatement = "EXEC [LormeNix].[Del_Settings] @SettingsId, @OwnerId";
		#endregion /* Query Statements */

		protected override string GetEntityQueryStatement()
		{
			return _getQueryStatement;
		}

		public override string GetAllItemsStatement(Type parentType)
		{
			return _getQueryStatement;
		}

		public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
		{
			// The parent type's own GUID is passed as the settings id. The owner list is the same
			// fixed pair used by every read.
			FillGetParams(command, type.GUID);
		}

		protected override string GetIdsQueryStatement(Type parentType)
		{
			// Returning null here, together with the throwing FillIdsQueryCommandParams, means
			// settings do not support listing ids by parent.
			return null;
		}

		protected override string GetIdColumnName()
		{
			return "SettingsId";
		}

		protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
		{
			FillGetParams(dbCommand, id);
		}

		protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
		{
			throw new NotSupportedException();
		}

		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, GlobalSetting entity)
		{
			FillSaveParams(dbCommand, entity);
		}

		protected override GlobalSetting CreateEntity(TypedDataReader dataReader)
		{
			// The id comes from SettingsId, matching GetIdColumnName, while Name and Xml come from
			// the SettingType and SettingXMLData columns.
			GlobalSetting entity = new GlobalSetting(dataReader.GetGuid("SettingsId"));
			entity.Name = dataReader.GetString("SettingType");
			entity.Xml = dataReader.GetString("SettingXMLData");
			try
			{
				// Only IndexOutOfRangeException is caught here; any other exception from reading
				// or parsing the value propagates.
				entity.DataVersion = new SchemaVersion(dataReader.GetString("DataVersion"));
			}
			catch (IndexOutOfRangeException e)
			{
				// This column is new, with no default, so old data won't have it.
				// The error is logged and the schema version will
				// simply not have been set on the object.
				SuiteLogger.Instance.WriteError(e.ToString());
			}
			return entity;
		}

		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, GlobalSetting entity)
		{
			FillSaveParams(dbCommand, entity);
		}

		protected override string GetUpdateStatement()
		{
			return _saveQueryStatement;
		}

		protected override string GetInsertStatement()
		{
			return _saveQueryStatement;
		}

		protected override string GetDeleteStatement()
		{
			return _deleteQueryStatement;
		}

		private void FillSaveParams(DbCommand dbCommand, GlobalSetting entity)
		{
			DACHelper.AddCommandParameter(dbCommand, _settingsIdParm, DbType.Guid, entity.Id);
			// Owner, owner type and storage mode are fixed, so every save writes a system-level
			// XML setting whatever the entity holds.
			DACHelper.AddCommandParameter(dbCommand, _ownerIdParm, DbType.Guid, SettingsData.SystemSettingsId);
			DACHelper.AddCommandParameter(dbCommand, _ownerTypeParm, DbType.Int32, SettingsOwnerType.System);
			DACHelper.AddCommandParameter(dbCommand, _settingTypeParm, DbType.String, entity.Name);
			DACHelper.AddCommandParameter(dbCommand, _storageModeParam, DbType.Int16, SettingStorageMode.Xml);
			DACHelper.AddCommandParameter(dbCommand, _xmlParam, DbType.Xml, entity.Xml);
			DACHelper.AddCommandParameter(dbCommand, _dataVersionParam, DbType.String, null);
		}

		private void FillGetParams(DbCommand dbCommand, Guid id)
		{
			DACHelper.AddCommandParameter(dbCommand, _settingsIdParm, DbType.Guid, id);
			var settingsIds = new List<Guid> {
				new Guid("9E4206EF-7867-4689-8103-C84B7C3D3901"),
				new Guid("BB900354-DC8B-42F7-9D2B-858D1D2503F3")
			};
			var tableOfIds = DACHelper.CreateDataTableForIdList(settingsIds);
			// A table-valued parameter needs SqlDbType.Structured and the server table type name.
			// This is why a SqlParameter is built directly, which ties the command to SQL Server.
			var paramIds = new SqlParameter(_ownerIdListParm, tableOfIds);
			paramIds.SqlDbType = SqlDbType.Structured;
			paramIds.TypeName = "[LormeNix].[Generic_GuidType]";
			dbCommand.Parameters.Add(paramIds);
		}
	}
}
