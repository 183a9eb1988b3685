/*
 * Exposes frame image settings as table rows, one per ownership, whose XML is stored in package
 * items reached through a reporting-settings target DAC. Each constructor must call Initialise,
 * because both row methods read and write only through that DAC. GetAllRows fetches the items for
 * the two generic owner ids, feeds each item's XML to Context.ParseXml and keeps the first row of
 * each ownership. UpdateAllRows asks Context to rebuild the XML for each ownership. It then turns
 * the result into update, delete and insert changes against the same DAC. IsUserDefined true marks
 * the operating-company (data type) settings, and false marks the LormeNix (library) settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LormeNix.Reporting.RawDataAccess.Data;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;
using static LormeNix.Reporting.RawDataAccess.Objects.SettingsHelper;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
	internal class SettingsObjectDac : XmlHierarchyDac
	{
		private const string _idFieldName = "Id";
		private const string _isUserDefinedFieldName = "IsUserDefined";
		private const string _settingsFieldName = "Settings";

		private static readonly ObjectDacDescriptor _frameImageSettingsObjectDacDescriptor;
		private static readonly int _idFieldIndex;
		private static readonly int _isUserFieldIndex;
		private static readonly int _settingsFieldIndex;
		/// <summary>
		/// These are the foreign-key values used to select settings items: one generic LormeNix id
		/// and one generic operating-company id.
		/// </summary>
		private static readonly object[] _ownerIds;

		private TableDac _reportingSettingsDac;

		static SettingsObjectDac()
		{
			_ownerIds = new object[] { ReportingConstants.GenericLormeNixId, ReportingConstants.GenericOperatingCompanyId };

			var columns = new TableColumn[]
				{
					new TableColumn(_idFieldName, "UNIQUEIDENTIFIER", false, false) 
					{ 
						IsPrimaryKey = true 
					},
					new TableColumn(_isUserDefinedFieldName, "BIT", false, false),
					new TableColumn(_settingsFieldName, "XML", true, false)
				};
			// The profile uses an object schema from SchemaHelper, separate from the table schema
			// built below. IsUserDefined false is registered as the LormeNix ownership marker.
			var dataTypeProfile = new DacProfile(
				 SchemaHelper.MakeObjectSchema("FrameImageSettings"));
			dataTypeProfile.AddLormeNixOwnershipValue(_isUserDefinedFieldName, false);
			var tableSchema = new TableSchema("FrameImageSettings", columns);

			_idFieldIndex = tableSchema.LookupFieldByName(_idFieldName);
			_isUserFieldIndex = tableSchema.LookupFieldByName(_isUserDefinedFieldName);
			_settingsFieldIndex = tableSchema.LookupFieldByName(_settingsFieldName);

			_frameImageSettingsObjectDacDescriptor = new ObjectDacDescriptor(
				typeof(SettingsObjectDac), dataTypeProfile, tableSchema);
		}

		public static ObjectDacDescriptor Descriptor
		{
			get { return _frameImageSettingsObjectDacDescriptor; }
		}

		public SettingsObjectDac(DatabaseAccessor database) :
			base(database, _frameImageSettingsObjectDacDescriptor, FrameImageSettingsDb.DataTypeNames)
		{
			Initialise();
		}

		public SettingsObjectDac(XmlHierarchyContext context) :
			base(context, _frameImageSettingsObjectDacDescriptor)
		{
			Initialise();
		}

		private void Initialise()
		{
			// Binds the target-type DAC to the frame image settings id and this descriptor's id.
			// Every fetch and change in this class goes through it.
			_reportingSettingsDac = CreateTargetTypeDac(Database, ReportingConstants.FrameImageSettingsId, _frameImageSettingsObjectDacDescriptor.Id);
		}

		private object[] RowFromSettings(PackageItem reportingSettings)
		{
			TableSchema schema = _frameImageSettingsObjectDacDescriptor.Schema;
			object[] row = new object[schema.Columns.Length];
			// The package item's key is converted to a Guid with the primary key formatter.
			// Ownership and XML come from the statically imported SettingsHelper.
			row[_idFieldIndex] = schema.PrimaryKeyColumn.Formatter.GetGuid(reportingSettings.Key);
			row[_isUserFieldIndex] = IsUserDefined(reportingSettings);
			row[_settingsFieldIndex] = GetSettingsXml(reportingSettings);

			return row;
		}

		/// <summary>
		/// Returns one new entity with a fresh Guid when Context can produce XML for that
		/// ownership. Otherwise it returns an empty array, so InsertItems receives nothing.
		/// </summary>
		private IList<PackageItem> CreateNewRecord(bool isUserDefined)
		{
			if (Context.CreateXml("FrameSettings", isUserDefined, out string xml))
			{
				var packageItem = new PackageEntity(Schema);
				packageItem.FieldValues[_idFieldIndex] = Guid.NewGuid();
				packageItem.FieldValues[_isUserFieldIndex] = isUserDefined;
				packageItem.FieldValues[_settingsFieldIndex] = xml;
				return new PackageItem[] { packageItem };
			}
			return new PackageItem[0];
		}

		/// <summary>
		/// The first row of each ownership gets regenerated XML. Later rows of the same ownership
		/// are collected and deleted, and so is a first row for which Context produces no XML. An
		/// ownership with no row at all gets a new record. For example, two user rows and one
		/// LormeNix row give: first user row updated, second deleted, LormeNix row updated, nothing
		/// inserted.
		/// </summary>
		private void UpdateRowsFromChildDacs()
		{
			var orphanedIds = new List<object>();
			bool userSettingsWritten = false;
			bool lormeNixSettingsWritten = false;

			var isUserFormatter = Schema.Columns[_isUserFieldIndex].Formatter;
			var xmlFormatter = Schema.Columns[_settingsFieldIndex].Formatter;

			foreach (var row in AllSortedRows)
			{
				bool isUserDefined = isUserFormatter.GetBoolean(row[_isUserFieldIndex]);
				bool hasBeenWritten = false;
				if (isUserDefined)
				{
					// The written flag is set before CreateXml is tried. An ownership whose XML
					// cannot be created therefore has its row deleted, and no replacement is
					// inserted.
					hasBeenWritten = userSettingsWritten;
					userSettingsWritten = true;
				}
				else
				{
					hasBeenWritten = lormeNixSettingsWritten;
					lormeNixSettingsWritten = true;
				}

				if (!hasBeenWritten)
				{
					if (Context.CreateXml("FrameSettings", isUserDefined, out string xml))
					{
						row[_settingsFieldIndex] = xml;
					}
					else
					{
						hasBeenWritten = true;
					}
				}
				if (hasBeenWritten)
				{
					orphanedIds.Add(row[_idFieldIndex]);
				}
			}

			if (!userSettingsWritten)
				InsertItems(CreateNewRecord(true));

			if (!lormeNixSettingsWritten)
				InsertItems(CreateNewRecord(false));


			DeleteById(orphanedIds);
		}

		protected override IEnumerable<object[]> GetAllRows()
		{
			var ids = _reportingSettingsDac.GetIds(ParameterSource.ForeignKeyId, _frameImageSettingsObjectDacDescriptor.Id, _ownerIds);
			var rows = new List<object[]>();
			var reportingSettings = _reportingSettingsDac.GetItemsById(ids);
			bool lormeNixSettingsWritten = false;
			bool userSettingsWritten = false;

			var settingsFormatter = _frameImageSettingsObjectDacDescriptor.Schema.Columns[_settingsFieldIndex].Formatter;
			var isUserFormatter = _frameImageSettingsObjectDacDescriptor.Schema.Columns[_isUserFieldIndex].Formatter;

			foreach (var settings in reportingSettings)
			{
				var row = RowFromSettings(settings);
				string xml = settingsFormatter.GetString(row[_settingsFieldIndex]);
				bool isUserDefined = isUserFormatter.GetBoolean(row[_isUserFieldIndex]);

				// ParseXml runs for every fetched item, including the ones whose row is dropped
				// below as a second item of the same ownership.
				Context.ParseXml(xml, isUserDefined);

				if (isUserDefined)
				{
					if (!userSettingsWritten)
					{
						rows.Add(row);
						userSettingsWritten = true;
					}
				}
				else if (!lormeNixSettingsWritten)
				{
					rows.Add(row);
					lormeNixSettingsWritten = true;
				}
			}

			return rows;
		}
		protected override void UpdateAllRows(IEnumerable<object[]> rows)
		{
			var ids = _reportingSettingsDac.GetIds(ParameterSource.ForeignKeyId, Descriptor.Id, _ownerIds);

			// remainingIds starts with every existing key and loses each one that gets updated.
			// Whatever is left is deleted afterwards.
			var existingRecords = new Dictionary<object, PackageItem>();
			var remainingIds = new HashSet<object>();

			var schema = Descriptor.Schema;
			var isUserFormatter = schema.Columns[_isUserFieldIndex].Formatter;
			var xmlFormatter = schema.Columns[_settingsFieldIndex].Formatter;

			foreach (var record in _reportingSettingsDac.GetItemsById(ids))
			{
				existingRecords.Add(record.Key, record);
				remainingIds.Add(record.Key);
			}


			PackageItem libraryRecord = null;
			PackageItem dataTypeRecord = null;

			var changes = new List<ItemChange>();
			// false asks for the library (LormeNix) XML and true for the data type (user) XML. If
			// CreateXml returns false for an ownership, none of its existing records is claimed,
			// so all of them are deleted and none is inserted.
			bool useLibrarySettings = Context.CreateXml("FrameSettings", false, out string libraryXml);
			bool useDataTypeSettings = Context.CreateXml("FrameSettings", true, out string dataTypeXml);
			foreach (var row in rows)
			{
				var key = row[_idFieldIndex];
				bool isUserDefined = isUserFormatter.GetBoolean(row[_isUserFieldIndex]);

				// Rows whose key matches no existing record are ignored. Only the first existing
				// record of each ownership is updated.
				if (existingRecords.TryGetValue(key, out PackageItem record))
				{
					if (isUserDefined)
					{
						if (dataTypeRecord == null && useDataTypeSettings)
						{
							dataTypeRecord = record;
							SetSettingsXml(dataTypeRecord, dataTypeXml);
							changes.Add(new ItemChange(ItemChangeType.Update, dataTypeRecord));
							remainingIds.Remove(key);
						}
					}
					else if (libraryRecord == null && useLibrarySettings)
					{
						libraryRecord = record;
						SetSettingsXml(libraryRecord, libraryXml);
						changes.Add(new ItemChange(ItemChangeType.Update, libraryRecord));
						remainingIds.Remove(key);
					}
				}
			}

			// Deletes every existing record not claimed above: duplicates, records missing from
			// rows, and ownerships without XML.
			foreach (var remainingId in remainingIds)
			{
				if (existingRecords.TryGetValue(remainingId, out PackageItem record))
				{
					changes.Add(new ItemChange(ItemChangeType.Delete, record));
				}
			}

			// XML exists but no record was matched, so a new record is created under the generic
			// LormeNix owner id.
			if (useLibrarySettings && libraryRecord == null)
			{
				libraryRecord = CreateRecord(_reportingSettingsDac.Schema, 0, ReportingConstants.GenericLormeNixId, TargetType.NamedType, ReportingConstants.FrameImageSettingsId);
				SetSettingsXml(libraryRecord, libraryXml);
				changes.Add(new ItemChange(ItemChangeType.Insert, libraryRecord));
			}

			// The same applies to the user settings, which are created under the generic
			// operating-company owner id.
			if (useDataTypeSettings && dataTypeRecord == null)
			{
				dataTypeRecord = CreateRecord(_reportingSettingsDac.Schema, 3, ReportingConstants.GenericOperatingCompanyId, TargetType.NamedType, ReportingConstants.FrameImageSettingsId);
				SetSettingsXml(dataTypeRecord, dataTypeXml);
				changes.Add(new ItemChange(ItemChangeType.Insert, dataTypeRecord));
			}

			// All changes are applied in one call, in the order collected: updates, then deletes,
			// then inserts.
			ProcessChanges(_reportingSettingsDac, changes);
		}
	}
}
