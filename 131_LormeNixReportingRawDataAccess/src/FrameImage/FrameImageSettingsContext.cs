/*
 * Keeps the frame image settings read from XML or from a database package in one
 * FrameSettingsHierarchy, and maps each entity class to the XML object DAC that stores rows of
 * that kind. Every constructor first creates the hierarchy and then calls InitialiseTypes, which
 * resolves the DACs from the hierarchy by schema name. GetByType and SaveEntities then find the
 * DAC from an entity's runtime type and convert between rows and entities. Serialization writes a
 * FrameSettings root, either for all rows or only for rows of one ownership. The nested hierarchy
 * tracks the lowest structure version seen in the XML it read.
 */
using System;
using System.Xml;
using XmlEntity = LormeNix.Reporting.RawDataAccess.Objects.XmlEntity;
using LormeNix.Reporting.RawDataAccess.Data;
using LormeNix.Reporting.RawDataAccess.Serialization;
using System.Collections.Generic;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Sql;
using LormeNix.Reporting.RawDataAccess.Schema;
using System.Globalization;
using System.Linq;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
	/// <summary>
	/// Stores settings that came from various sources.
	/// </summary>
	public class FrameImageSettingsContext
	{
		/// <summary>
		/// Holds every row and DAC for this context; XmlContext hands this same object to the
		/// entity classes' TryCreateFromXml, and the rows they parse are added here.
		/// </summary>
		private FrameSettingsHierarchy _settings;
      /// <summary>
      /// Filled only by InitialiseTypes; a type whose DAC was not found in the hierarchy has no
      /// entry, and calls for that type do nothing or return empty.
      /// </summary>
      private Dictionary<Type, XmlObjectDac> _dacsByRuntimeType;

      /// <summary>
      /// The structure version of the settings read; a context read from nothing has the newest.
      /// </summary>
      public int StructureVersion
      {
         get { return _settings.StructureVersion; }
      }

      public bool IsLormeNixUser
      {
         get { return _settings.IsLormeNixUser; }
         set { _settings.IsLormeNixUser = value; }
      }

      internal XmlHierarchyContext XmlContext { get { return _settings; } }

      public FrameImageSettingsContext(string lormeNixSettingsXml, string userSettingsXml)
      {
         _settings = new FrameSettingsHierarchy();
         // User settings are parsed first with true as the flag, and LormeNix settings second with
         // false; the single-string constructor passes null instead.
         _settings.ParseXml(userSettingsXml, true);
         _settings.ParseXml(lormeNixSettingsXml, false);
         InitialiseTypes();
      }

      public FrameImageSettingsContext(string settingsXml)
      {
         _settings = new FrameSettingsHierarchy();
         _settings.ParseXml(settingsXml, null);
         InitialiseTypes();
      }

      public FrameImageSettingsContext(DatabasePackage databaseItems)
      {
         _settings = new FrameSettingsHierarchy();

         // InitialiseTypes must run before the loop below, because the id map is built from the
         // runtime-type mapping it fills.
         InitialiseTypes();

         Dictionary<SqlIdentifier, XmlObjectDac> _dacsById = new Dictionary<SqlIdentifier, XmlObjectDac>();
         foreach (XmlObjectDac dac in _dacsByRuntimeType.Values) {
            _dacsById[dac.Id] = dac;
         }

         MultiMap<SqlIdentifier, PackageItem> itemsByType = databaseItems.ItemsByType;
         // Package items whose type name has no mapped DAC are skipped, so only the mapped entity
         // kinds are loaded.
         foreach (SqlIdentifier typeName in itemsByType.Keys) {
            XmlObjectDac dac;
            if (_dacsById.TryGetValue(typeName, out dac)) {
               dac.InsertItems(itemsByType[typeName]);
            }
         }
      }

      public bool HasLormeNixOwnedSettingsChanged(FrameImageSettingsContext updatedContext)
      {
         return _settings.HasLormeNixOwnedSettingsChanged(updatedContext._settings);
      }

		public void ImportSettings(string settingsXml, bool? isUserDefined)
      {
         _settings.ImportRecords(FrameImageSettingsDb.DataTypeNames, settingsXml, isUserDefined);
		}

      public bool SerializeAll(out string settingsXml)
      {
         return _settings.CreateXml("FrameSettings", null, out settingsXml);
      }

      public bool SerializeAll(XmlWriter writer)
      {
         return _settings.CreateXml(writer, "FrameSettings", null);
      }

		public bool SerializeOwned(bool isUserDefined, out string settingsXml)
		{
         return _settings.CreateXml("FrameSettings", isUserDefined, out settingsXml);
		}

		public bool SerializeOwned(XmlWriter writer, bool isUserDefined)
		{
         return _settings.CreateXml(writer, "FrameSettings", isUserDefined);
		}

		public IList<XmlEntity> GetByType(Type runtimeType)
		{
         XmlObjectDac objectDac;
         if (   _dacsByRuntimeType.TryGetValue(runtimeType, out objectDac)) {
            // No id list is passed here, whereas SaveEntities passes the keys it wants checked.
            IList<object> ids = objectDac.GetIds(ParameterSource.PrimaryKeyId, objectDac.Id, null);
            if (ids.Count > 0) {
               List<XmlEntity> entities = new List<XmlEntity>(ids.Count);
               IList<PackageItem> rows = objectDac.GetItemsById(ids);
               foreach (PackageItem row in rows) {
                  // Rows whose created object is not an XmlEntity are dropped, so the result can
                  // be shorter than the id list.
                  XmlEntity entity = objectDac.CreateObjectFromRow(row.FieldValues) as XmlEntity;
                  if (entity != null) {
                     entities.Add(entity);
                  }
               }
               return entities;
            }
         }
         // An unmapped type and a type with no stored ids both give an empty array, never null.
         return new XmlEntity[0];
      }

		public void SaveEntities(IList<XmlEntity> entities)
		{
         // Group items by runtime type.
         MultiMap<Type, PackageItem> itemsByType = new MultiMap<Type, PackageItem>();
         foreach (XmlEntity entity in entities) {
            Type runtimeType = entity.GetType();
            XmlObjectDac objectDac;
            // Entities of a type with no mapped DAC are left out of the save without any error.
            if (_dacsByRuntimeType.TryGetValue(runtimeType, out objectDac)) {
               object[] row = objectDac.CreateRowFromObject(entity);
               PackageItem item = new PackageEntity(objectDac.Schema, row);
               itemsByType.Add(runtimeType, item);
            }
         }

         // Look up each category of item.
         foreach (Type runtimeType in itemsByType.Keys) {
            XmlObjectDac objectDac;
            if (_dacsByRuntimeType.TryGetValue(runtimeType, out objectDac)) {
               // Build a transient map of package items by key.
               Dictionary<object, PackageItem> itemsByKey = new Dictionary<object, PackageItem>();
               IList<PackageItem> items = itemsByType[runtimeType];
               HashSet<object> remainingIds = new HashSet<object>();
               foreach (PackageItem item in items) {
                  // If two entities share a key, the later one replaces the earlier in the map and
                  // the set keeps one id, so only the last of them is saved.
                  itemsByKey[item.Key] = item;
                  remainingIds.Add(item.Key);
               }

               // Query existing items in this category.
               IList<object> existingIds = objectDac.GetIds(ParameterSource.PrimaryKeyId, objectDac.Id, remainingIds.ToArray());

               // Identify items that already exist.
               List<PackageItem> updatedItems = new List<PackageItem>();
               foreach (object existingId in existingIds) {
                  PackageItem item;
                  if (itemsByKey.TryGetValue(existingId, out item)) {
                     remainingIds.Remove(existingId);
                     updatedItems.Add(item);
                  }
               }

               // Identify items that don't exist.
               List<PackageItem> insertedItems = new List<PackageItem>();
               foreach (object remainingId in remainingIds) {
                  PackageItem item;
                  if (itemsByKey.TryGetValue(remainingId, out item)) {
                     insertedItems.Add(item);
                  }
               }

               // For each type, updates run before inserts, and an empty list skips its call.
               if (updatedItems.Count > 0) {
                  objectDac.UpdateItems(updatedItems);
               }

               if (insertedItems.Count > 0) {
                  objectDac.InsertItems(insertedItems);
               }
            }
         }
      }

      private void InitialiseTypes()
      {
         _dacsByRuntimeType = new Dictionary<Type, XmlObjectDac>();

         Dictionary<SqlIdentifier, XmlObjectDac> dacsById = new Dictionary<SqlIdentifier, XmlObjectDac>();
         // Dictionary.Add throws if two DACs in the hierarchy share an id.
         foreach (ItemDac dac in _settings.AllDacs) {
            XmlObjectDac objectDac = dac as XmlObjectDac;
            if (objectDac != null) {
               dacsById.Add(objectDac.Id, objectDac);
            }
         }

         // Each runtime type appears only once, since a second Add for the same type would throw.
         // Each schema name must produce, through SchemaHelper.MakeObjectSchema, the same
         // identifier as the id its DAC was built with.
         AddTypeMapping(typeof(NamedColourObject),           "FrameImageNamedColour",           dacsById);
         AddTypeMapping(typeof(ColourSchemeObject),          "FrameImageColourScheme",          dacsById);
         AddTypeMapping(typeof(ColourDefinitionObject),      "FrameImageColourDefinition",      dacsById);
         AddTypeMapping(typeof(MemberTextStyleObject),       "FrameImageMemberTextStyle",       dacsById);
         AddTypeMapping(typeof(MemberTypeStyleObject),       "FrameImageMemberTypeTextStyle",   dacsById);
         AddTypeMapping(typeof(DimensionDefinitionObject),   "FrameImageDimensionDefinition",   dacsById);
         AddTypeMapping(typeof(DiagramStyleObject),          "FrameImageDiagramStyle",          dacsById);
         AddTypeMapping(typeof(DimensionSetObject),          "FrameImageDimensionSet",          dacsById);
         AddTypeMapping(typeof(DimensionInstanceObject),     "FrameImageDimensionInstance",     dacsById);
         AddTypeMapping(typeof(RemovedDimensionObject),      "FrameImageRemovedDimension",      dacsById);
         AddTypeMapping(typeof(ViewportDefinitionObject),    "FrameImageViewportDefinition",    dacsById);
      }

      private bool AddTypeMapping(Type runtimeType, string typeName, Dictionary<SqlIdentifier, XmlObjectDac> dacsById)
      {
         XmlObjectDac objectDac;
         SqlIdentifier typeId = SchemaHelper.MakeObjectSchema(typeName);
         // When no DAC is found the method returns false and leaves the type unmapped;
         // InitialiseTypes does not check the result.
         if (dacsById.TryGetValue(typeId, out objectDac)) {
            _dacsByRuntimeType.Add(runtimeType, objectDac);
            return true;
         }
         return false;
      }

      class FrameSettingsHierarchy : XmlHierarchyContext
      {
         private int _structureVersion;
         
         public int StructureVersion
         {
            get { return _structureVersion; }
         }

         public FrameSettingsHierarchy()
            : base(FrameImageSettingsDb.DataTypeNames)
         {
            // A new hierarchy starts at 10, a ceiling that ReadRootAttributes can only lower.
            _structureVersion = 10;
         }

         protected internal override void WriteRootAttibutes(XmlWriter writer)
         {
            base.WriteRootAttibutes(writer);
            // The written version is the current value, so a context read from a version 7 file
            // writes Version="7" back, not 10.
            writer.WriteAttributeString("Version", _structureVersion.ToString(CultureInfo.InvariantCulture));
         }

         protected internal override void ReadRootAttributes(XmlReader reader)
         {
            base.ReadRootAttributes(reader);

            string version;
            int structureVersion;
            // The new value is the smaller of the parsed version and the current one, and a
            // missing or non-integer attribute sets 0. Example: reading a version 8 root and then
            // a version 9 root leaves 8; a root above 10 still gives 10; once a root lacks the
            // attribute, the value stays 0 for all later reads.
            if (reader.TryFindAttribute("Version", out version) && int.TryParse(version, NumberStyles.Integer, CultureInfo.InvariantCulture, out structureVersion)) {
               _structureVersion = System.Math.Min(structureVersion, _structureVersion);
            }
            else {
               _structureVersion = 0;
            }
         }
      }
	}
}
