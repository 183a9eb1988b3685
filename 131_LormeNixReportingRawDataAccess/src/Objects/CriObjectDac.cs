using System;
using System.Collections.Generic;

using LormeNix.Reporting.RawDataAccess.Data;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.Objects
{
	// For backwards compatibility this code has to be able to read from multiple sources 
	// (though not on the initial implementation)
	//    - The reporting_CriEntries table
	//    - The PackageItems in LormeNixCoreData
	// This code understands the MTekCoreData sources.

	internal class CriObjectDac : BaseObjectDac
	{
		//======================================================================
		#region Static configuration

		const string _objectTypeName = "CriEntries";

		const string _reportingSettingsOwnerTypeFieldName = "OwnerType";
		const string _reportingSettingsOwnerIdFieldName = "OwnerId";
		const string _reportingSettingsIsUserFieldName = "IsUserDefined";
		const string _reportingSettingsTargetTypeFieldName = "TargetType";
		const string _reportingSettingsTargetIdFieldName = "TargetId";
		const string _reportingSettingsXmlFieldName = "SettingsXml";

		static readonly TableSchema _criObjectSchema;
		static readonly DacProfile _criObjectProfile;
		static readonly ObjectDacDescriptor _criObjectDacDescriptor;

		public static ObjectDacDescriptor Descriptor
		{
			get { return _criObjectDacDescriptor; }
		}

		//--------------------------------------------------------------------------
		#region Schema sorting Comparer

		static readonly IComparer<object[]> _compareBySequence;

		#endregion // Schema sorting Comparer
		//--------------------------------------------------------------------------

		static readonly object[] _ownerIds = new object[] { ReportingConstants.GenericLormeNixId, ReportingConstants.GenericOperatingCompanyId };

		// Constant Data
		static readonly int _typeFieldId;
		static readonly int _codeModuleFieldId;
		static readonly int _classNameFieldId;
		static readonly int _sequenceFieldId;
		static readonly int _isUserDefinedFieldId;

		#endregion // Static configuration
		//======================================================================
		#region Constructor

		static CriObjectDac()
		{
			// Define the fields known by this object
			TableColumn[] columns = new TableColumn[]
			{
				// CRIs are named by their unique type IDs
				new TableColumn("Type", "NVARCHAR", false, false) { IsPrimaryKey = true },
				new TableColumn("CodeModule", "NVARCHAR", false, false),
				new TableColumn("ClassName", "NVARCHAR", false, false),
				new TableColumn("Sequence", "INT", false, false),
				new TableColumn(_reportingSettingsIsUserFieldName, "BIT", false, false)
			};

			// Setup profile to save only when the IsUserDefined flag is set
			_criObjectProfile = new DacProfile(SchemaHelper.MakeObjectSchema(_objectTypeName));
			// Rows with IsUserDefined false belong to the LormeNix owner rather than the operating
			// company.
			_criObjectProfile.AddLormeNixOwnershipValue(_reportingSettingsIsUserFieldName, false);

			// Define a display caption
			_criObjectProfile.SetDisplayOptions(true, "Type", false);

			// Cache the typed schema
			_criObjectSchema = new TableSchema(_objectTypeName, columns);

			// load the column ids
			_criObjectSchema.TryGetColumnIndexFromName("Type", out _typeFieldId);
			_criObjectSchema.TryGetColumnIndexFromName("CodeModule", out _codeModuleFieldId);
			_criObjectSchema.TryGetColumnIndexFromName("ClassName", out _classNameFieldId);
			_criObjectSchema.TryGetColumnIndexFromName("Sequence", out _sequenceFieldId);
			_criObjectSchema.TryGetColumnIndexFromName(_reportingSettingsIsUserFieldName, out _isUserDefinedFieldId);

			// Make a comparer to sort the cris by their sequence number for presentation
			_compareBySequence = new CompareBySequence(_sequenceFieldId);

			// Create the descriptor
			_criObjectDacDescriptor = new ObjectDacDescriptor(typeof(CriObjectDac), _criObjectProfile, _criObjectSchema);
		}

		public CriObjectDac(DatabaseAccessor database)
			: base(database, _criObjectDacDescriptor)
		{
			// Create a Data Access Component to allow us to load and save the Reporting_Settings items
			_reportingSettingsDac = SettingsHelper.CreateTargetTypeDac(database, ReportingConstants.CriConfigurationSettingsId, _criObjectDacDescriptor.Id);
		}

		#endregion // Constructor
		//======================================================================
		#region Import and Export Conversions

		// Convert the given packageitem containing CRI Entries to 
		// a set of row objects for the interface mechanism.
		// Import from the Settings object is mediated here because the Settings
		// object stores the data as an XML blob of a collection of CRI Definitions.  
		private IEnumerable<object[]> GetCriEntries(PackageItem criSettings, bool isUserDefined)
		{
			List<object[]> results = new List<object[]>();
			string xml = SettingsHelper.GetSettingsXml(criSettings);
			IList<CriDefinition> definitions = CriDefinitionHelper.DecodeCollection(xml);

			foreach (CriDefinition item in definitions)
			{
				// this is how the definition knows where it's from
				item.IsUserDefined = isUserDefined;

				// This actually makes the condition of reading from different tables irrelevant,  
				// as we will have to insert the result into the correct one during Update.
				// (BUT—if InstanceIds were not unique to CRIs this would be problematic.)
				results.Add(RowFromCriDefinition(item));
			}
			return results;
		}

		// Translate a CRI Definition to a DAC model Row (array of values).
		private object[] RowFromCriDefinition(CriDefinition criDef)
		{
			// Column indexes come from the static schema lookups, so the row layout always matches
			// _criObjectSchema.
			object[] row = new object[Schema.Columns.Length];

			row[_typeFieldId] = criDef.TypeId;
			row[_codeModuleFieldId] = criDef.FileName;
			row[_classNameFieldId] = criDef.ClassName;
			row[_sequenceFieldId] = criDef.Sequence;
			row[_isUserDefinedFieldId] = criDef.IsUserDefined;
			return row;
		}

		// Update instance data in a PackageItem where this DAC's CRIs are stored.
		// This converts rows to CRI definitions and encodes an XML blob.
		private void UpdateSettings(PackageItem settingsRecord, List<object[]> criEntries)
		{
			List<CriDefinition> definitions = new List<CriDefinition>(criEntries.Count);

			foreach (object[] row in criEntries)
			{
				definitions.Add(CriDefinitionFromRow(row));
			}

			definitions.Sort(CriDefinitionHelper.CompareBySequence);
			// The owning record already says whether entries are user-defined, so the flag is left
			// out of the XML.
			string xml = CriDefinitionHelper.EncodeCollection(definitions, true);

			SettingsHelper.SetSettingsXml(settingsRecord, xml);
		}

		// Convert data values in a DAC model Row into a CRI Definition value class.
		private CriDefinition CriDefinitionFromRow(object[] row)
		{
			CriDefinition entry = new CriDefinition(
				row[_typeFieldId] as string,
				row[_codeModuleFieldId] as string,
				row[_classNameFieldId] as string,
				(int)row[_sequenceFieldId],
				(bool)row[_isUserDefinedFieldId]
			);
			return entry;
		}

		// Make a new PackageItem with the indicated ownership (true==operating company, false==LormeNix generic) to store this DAC's CRIs.
		private PackageItem CreateSettings(bool isUserDefined)
		{
			int ownerType;
			Guid ownerId;
			if (isUserDefined)
			{
				ownerType = SettingsHelper.OwnerTypeOperatingCompany;
				ownerId = ReportingConstants.GenericOperatingCompanyId;
			}
			else
			{
				ownerType = SettingsHelper.OwnerTypeLormeNix;
				ownerId = ReportingConstants.GenericLormeNixId;
			}
			PackageItem newItem = SettingsHelper.CreateRecord(_reportingSettingsDac.Schema, ownerType, ownerId, SettingsHelper.TargetTypeSystemConfiguration, ReportingConstants.CriConfigurationSettingsId);
			// A new record starts with an empty root element so it decodes to no entries until
			// UpdateSettings fills it.
			SettingsHelper.SetSettingsXml(newItem, string.Format("<{0}/>", CriDefinitionHelper.CriSettingsRootTag));
			return newItem;
		}

		#endregion // Import and Export Conversions
		//======================================================================
		#region ItemDac implementation

		// This implementation uses our dependent Reports_Settings records.
		// This implementation will update and create those records but will 
		// tolerate deletion/absence of them without fault.
		private TableDac _reportingSettingsDac;
		private PackageItem _lormeNixCriSettings;
		private PackageItem _userCriSettings;

		// Surprise!  The peculiarity here is that we read and write from two different locations!
		protected override IEnumerable<object[]> GetAllRows()
		{
			// Only settings records owned by the two generic owner ids are fetched.
			IList<object> indexes = _reportingSettingsDac.GetIds(ParameterSource.ForeignKeyId, _criObjectSchema.Id, _ownerIds);
			List<object[]> results = new List<object[]>();

			// Load LormeNix Cris
			IList<PackageItem> items = _reportingSettingsDac.GetItemsById(indexes);

			foreach (var item in items)
			{
				Guid ownerId = SettingsHelper.GetOwnerId(item);
				if (ownerId == ReportingConstants.GenericLormeNixId)
				{
					// The loaded records are cached so UpdateAllRows can update them instead of
					// inserting duplicates.
					_lormeNixCriSettings = item;
					results.AddRange(GetCriEntries(item, false));
				}
				else if (ownerId == ReportingConstants.GenericOperatingCompanyId)
				{
					_userCriSettings = item;
					results.AddRange(GetCriEntries(item, true));
				}
			}
			return results;
		}

		protected override void UpdateAllRows(IEnumerable<object[]> rows)
		{
			// Split into rows to update and those to modify the PackageItems
			List<object[]> userCriEntries = new List<object[]>();
			List<object[]> miteckCriEntries = new List<object[]>();
			List<object[]> sortedCris = new List<object[]>(rows);
			// Rows are ordered once across both sets, so both stored lists share a single
			// numbering.
			sortedCris.Sort(_compareBySequence);

			IValueFormatter boolFieldFormatter = _criObjectSchema.Columns[_isUserDefinedFieldId].Formatter;

			// This should be getting rowdata from the UI in sequence so there should
			// not need to be any further sorting or resequencing.
			for (int i = 0; i < sortedCris.Count; i++)
			{
				object[] row = sortedCris[i];
				// Renumbering from zero closes gaps; for example sequences 5, 9 and 20 become 0, 1
				// and 2.
				row[_sequenceFieldId] = i;
				if (boolFieldFormatter.GetBoolean(row[_isUserDefinedFieldId]))
				{
					userCriEntries.Add(row);
				}
				else
				{
					miteckCriEntries.Add(row);
				}
			}

			List<ItemChange> changes = new List<ItemChange>();
			// An existing record is rewritten even when its list is now empty, so deleted entries
			// are cleared; no record is created for an empty list.
			if (_lormeNixCriSettings != null || miteckCriEntries.Count > 0)
			{
				ItemChangeType changeType = ItemChangeType.Update;
				if (_lormeNixCriSettings == null)
				{
					_lormeNixCriSettings = CreateSettings(false);
					// A record created here is inserted; a record that was loaded is updated.
					changeType = ItemChangeType.Insert;
				}
				UpdateSettings(_lormeNixCriSettings, miteckCriEntries);
				changes.Add(new ItemChange(changeType, _lormeNixCriSettings));
			}

			if (_userCriSettings != null || userCriEntries.Count > 0)
			{
				ItemChangeType changeType = ItemChangeType.Update;
				if (_userCriSettings == null)
				{
					_userCriSettings = CreateSettings(true);
					changeType = ItemChangeType.Insert;
				}
				UpdateSettings(_userCriSettings, userCriEntries);
				changes.Add(new ItemChange(changeType, _userCriSettings));
			}

			// Both owners' changes are passed together in one call.
			ProcessChanges(_reportingSettingsDac, changes);
		}

		#endregion // ItemDac implementation
		//======================================================================
	}
}
