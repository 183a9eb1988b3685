using System;

using LormeNix.Reporting.RawDataAccess.Data;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.Objects
{
	/// <summary>
	/// This class encapsulates a few miscellaneous opertions for dealing with 
	/// the LormeNixCoreData shared settings items as stored in a table called
	/// "ReportingSettings", an entity in DataGenerator.
	/// 
	/// Since we can't specify a code dependency here on LormeNixCoreData, we define
	/// this Type-3 dependency to mean that "ReportingSettings" corresponds to a 
	/// [LormeNixCoreData].[PackageItems].
	/// </summary>
	internal static class SettingsHelper
	{
		// Names of fields in the underlying settings object
		public const string OwnerTypeFieldName = "OwnerType";
		public const string OwnerIdFieldName = "OwnerId";
		public const string IsUserFieldName = "IsUserDefined";
		public const string TargetTypeFieldName = "TargetType";
		public const string TargetIdFieldName = "TargetId";
		public const string XmlFieldName = "SettingsXml";

		// Settings for OwnerType
		public const int OwnerTypeLormeNix = 0;
		public const int OwnerTypeFacility = 1;
		public const int OwnerTypeUser = 2;
		public const int OwnerTypeOperatingCompany = 3;

		// Settings for TargetType
		public const int TargetTypeSystemConfiguration = 4;

		/// <summary>
		/// Target types by kind: a setting of a fixed, named target id is stored under the system
		/// configuration target type, as the member image and translation settings are.
		/// </summary>
		public static class TargetType
		{
			public const int NamedType = TargetTypeSystemConfiguration;
		}

		// some helpers for PackageItem

		public static PackageItem CreateRecord(TableSchema schema, int ownerType, Guid ownerId, int targetType, Guid targetId)
		{
			// if OwnerType == 0, it's more generic and we should store it at 
			// LormeNix level so it doesn't get changed with a DataGenerator update
			PackageEntity entityResult = new PackageEntity(schema);

			// These items are what's called a "cross-relating dimension".  None of the
			// key fields directly relates this table adjacent to another one.
			// This table is designed to allow a shared vocabulary across body types
			// and interfaces.  It is intended to be used in multiple ways to capture
			// context on stored values.  The multiple uses for this table are marked
			// by a single datatype key (smallint).
			int ownerTypeField = schema.LookupFieldByName(OwnerTypeFieldName);
			int ownerIdField = schema.LookupFieldByName(OwnerIdFieldName);
			int targetTypeField = schema.LookupFieldByName(TargetTypeFieldName);
			int targetIdField = schema.LookupFieldByName(TargetIdFieldName);
			int isUserField = schema.LookupFieldByName(IsUserFieldName);
			// Any owner type other than LormeNix, such as facility, user or operating company,
			// marks the record as user-defined.
			bool isUserDefined = ownerType != OwnerTypeLormeNix;

			// It needs an ID
			entityResult.FieldValues[schema.PrimaryKeyIndex] = Guid.NewGuid();
			entityResult.FieldValues[ownerTypeField] = ownerType;
			entityResult.FieldValues[ownerIdField] = ownerId;
			entityResult.FieldValues[targetTypeField] = targetType;
			entityResult.FieldValues[targetIdField] = targetId;
			entityResult.FieldValues[isUserField] = isUserDefined;

			return entityResult;
		}

		public static Guid GetId(PackageItem settingsItem)
		{
			// This could be delegated to the ItemDac, but it depends on the database, not the item
			return settingsItem.Schema.PrimaryKeyColumn.Formatter.GetGuid(settingsItem.Key);
		}

		public static Guid GetOwnerId(PackageItem settingsItem)
		{
			int columnId = settingsItem.Schema.LookupFieldByName(OwnerIdFieldName);
			IValueFormatter formatter = settingsItem.Schema.Columns[columnId].Formatter;
			return formatter.GetGuid(settingsItem.FieldValues[columnId]);
		}

		public static bool IsUserDefined(PackageItem settingsItem)
		{
			TableSchema schema = settingsItem.Schema;
			int columnId = schema.LookupFieldByName(OwnerTypeFieldName);
			IValueFormatter formatter = schema.Columns[columnId].Formatter;
			return formatter.GetInt32(settingsItem.FieldValues[columnId]) != OwnerTypeLormeNix;
		}

		public static string GetSettingsXml(PackageItem settingsItem)
		{
			int columnId = settingsItem.Schema.LookupFieldByName(XmlFieldName);
			IValueFormatter formatter = settingsItem.Schema.Columns[columnId].Formatter;
			return formatter.GetString(settingsItem.FieldValues[columnId]);
		}

		public static void SetSettingsXml(PackageItem settingsItem, string xml)
		{
			int columnId = settingsItem.Schema.LookupFieldByName(XmlFieldName);
			settingsItem.FieldValues[columnId] = xml;
		}

		public static TableDac CreateTargetTypeDac(DatabaseAccessor database, Guid filterTargetId, SqlIdentifier ownerTableId)
		{
			// Make a new DAC on the same dataset				
			TableSchema settingsSchema = new TableSchema(new SqlIdentifier("ReportingSettings"), database);
			DacProfile settingsProfile = new DacProfile(settingsSchema.Id);
			// The Guid is written straight into the SQL filter text, so the constraint matches
			// only that target id.
			settingsProfile.AddExportQueryConstraint(string.Format("[{0}]='{1}'", TargetIdFieldName, filterTargetId));
			// Records of the owner table must be present before these settings records.
			settingsProfile.AddPrerequisiteDependency(new DependencyProfile(ownerTableId.Identifer, OwnerIdFieldName));
			TableDac result = new TableDac(database, settingsSchema, settingsProfile);

			TableRelation[] relations = new TableRelation[]
			{
				new TableRelation(
					ownerTableId,
					OwnerIdFieldName,
					result.Id,
					OwnerIdFieldName
				) 
			};

			result.RegisterExternalRelations(relations);

			return result;
		}
	}
}
