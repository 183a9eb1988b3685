using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using XmlEntity = LormeNix.Reporting.RawDataAccess.Objects.XmlEntity;
using LormeNix.Reporting.RawDataAccess.Data;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.MemberImage
{
    /// <summary>
    /// Wraps a member-image settings hierarchy that holds vendor-owned and user-owned records side
    /// by side, and maps entity types onto the XML object DACs that store them.
    /// </summary>
    public class MemberImageSettingsContext
    {
        private MemberSettingsHierarchy _settings;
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

        internal XmlHierarchyContext XmlContext
        { get { return _settings; } }

        /// <summary>
        /// User XML is parsed before the LormeNix XML; the order is kept so that ownership of nodes
        /// present in both is resolved the same way each time.
        /// </summary>
        public MemberImageSettingsContext(string lormeNixSettingsXml, string userSettingsXml)
        {
            _settings = new MemberSettingsHierarchy();

            // User settings are parsed first
            _settings.ParseXml(userSettingsXml, true);

            // LormeNix settings are parsed next
            _settings.ParseXml(lormeNixSettingsXml, false);

            InitialiseTypes();
        }

        /// <summary>
        /// Initialises the context from existing settings XML
        /// </summary>
        public MemberImageSettingsContext(string settingsXml)
        {
            _settings = new MemberSettingsHierarchy();
            // A null ownership flag takes each node's ownership from the XML itself rather than
            // forcing it to user or LormeNix.
            _settings.ParseXml(settingsXml, null);

            InitialiseTypes();
        }

        public MemberImageSettingsContext(DatabasePackage databaseItems)
        {
            _settings = new MemberSettingsHierarchy();

            // Types must be initialised first, because the loop below is built from the DAC map
            // that this call fills.
            InitialiseTypes();

            Dictionary<SqlIdentifier, XmlObjectDac> dacsById = new Dictionary<SqlIdentifier, XmlObjectDac>();
            foreach (XmlObjectDac dac in _dacsByRuntimeType.Values)
            {
                dacsById[dac.Id] = dac;
            }

            MultiMap<SqlIdentifier, PackageItem> itemsByType = databaseItems.ItemsByType;
            foreach (SqlIdentifier typeId in itemsByType.Keys)
            {
                XmlObjectDac dac;
                // Package items whose type has no matching XML DAC are skipped without error.
                if (dacsById.TryGetValue(typeId, out dac))
                {
                    dac.InsertItems(itemsByType[typeId]);
                }
            }
        }

        /// <summary>
        /// Ensures we only update LormeNix setting is they have changed as it will cause Data Refresh on plans unnecessarily
        /// </summary>
        public bool HasLormeNixOwnedSettingsChanged(MemberImageSettingsContext updatedContext)
        {
            // Only LormeNix-owned settings are compared, so a caller can skip rewriting vendor
            // settings when nothing in them differs.
            return _settings.HasLormeNixOwnedSettingsChanged(updatedContext._settings);
        }

        /// <summary>
        /// Updates the context with the settings contained in the settings Xml.
        /// </summary>
        public void ImportSettings(string settingsXml, bool? isUserDefined)
        {
            _settings.ImportRecords(MemberImageSettingsDb.DataTypeNames, settingsXml, isUserDefined);
        }

        /// <summary>
        /// Serialises the entire context to Xml, with the appropriate ownership attributes set per-node.
        /// </summary>
        public bool SerializeAll(out string settingsXml)
        {
            // A null ownership filter writes every node, whoever owns it.
            return _settings.CreateXml("MemberSettings", null, out settingsXml);
        }

        /// <summary>
        /// Serialises the entire context to Xml writer, with the appropriate ownership attributes set per-node
        /// </summary>
        public bool SerializeAll(XmlWriter writer)
        {
            return _settings.CreateXml(writer, "MemberSettings", null);
        }

        /// <summary>
        /// Serialises the context to Xml, excluding any nodes not owned by the specified user (LormeNix or user-defined)
        /// </summary>
        public bool SerializeOwned(bool isUserDefined, out string settingsXml)
        {
            return _settings.CreateXml("MemberSettings", isUserDefined, out settingsXml);
        }

        /// <summary>
        /// Serialises the context to Xml, excluding any nodes not owned by the specified user (LormeNix or user-defined)
        /// </summary>
        public bool SerializeOwned(XmlWriter writer, bool isUserDefined)
        {
            return _settings.CreateXml(writer, "MemberSettings", isUserDefined);
        }

        /// <summary>
        /// Creates entities via their respective factory methods where the type exists in the current context
        /// </summary>
        /// <returns>A collection of individually owned entities</returns>
        public IList<XmlEntity> GetByType(Type runtimeType)
        {
            XmlObjectDac dac;
            if (_dacsByRuntimeType.TryGetValue(runtimeType, out dac))
            {
                // Passing null as the id filter asks for every stored id of this type.
                IList<object> ids = dac.GetIds(ParameterSource.PrimaryKeyId, dac.Id, null);
                if (ids.Count > 0)
                {
                    IList<PackageItem> items = dac.GetItemsById(ids);

                    // Capacity is only a hint; rows that do not build an XmlEntity are dropped, so
                    // the result may hold fewer items than ids.
                    List<XmlEntity> entities = new List<XmlEntity>(ids.Count);
                    foreach (PackageItem item in items)
                    {
                        XmlEntity entity = dac.CreateObjectFromRow(item.FieldValues) as XmlEntity;
                        if (entity != null)
                        {
                            entities.Add(entity);
                        }
                    }
                    return entities;
                }
            }
            // An unmapped type or an empty store both give an empty array, never null.
            return new XmlEntity[0];
        }

        /// <summary>
        /// Bundles the supplied objects into 'PackageItems' and supplies them to the context for reconciliation.
        /// </summary>
        public void SaveEntities(IList<XmlEntity> entities)
        {
            // Entities of types with no mapped DAC are silently ignored.
            MultiMap<Type, PackageItem> rowsByType = new MultiMap<Type, PackageItem>();

            XmlObjectDac dac;

            foreach (XmlEntity entity in entities)
            {
                Type entityType = entity.GetType();
                if (_dacsByRuntimeType.TryGetValue(entityType, out dac))
                {
                    object[] row = dac.CreateRowFromObject(entity);
                    PackageItem item = new PackageEntity(dac.Schema, row);
                    rowsByType.Add(entityType, item);
                }
            }

            foreach (Type entityType in rowsByType.Keys)
            {
                if (_dacsByRuntimeType.TryGetValue(entityType, out dac))
                {
                    Dictionary<object, PackageItem> itemsById = new Dictionary<object, PackageItem>();
                    IList<PackageItem> items = rowsByType[entityType];

                    HashSet<object> newIds = new HashSet<object>();
                    foreach (PackageItem item in items)
                    {
                        // With duplicate keys the last entity wins, so one row per key is written.
                        itemsById[item.Key] = item;
                        newIds.Add(item.Key);
                    }

                    // Get a list of the ids of items in the database
                    IList<object> existingIds = dac.GetIds(ParameterSource.PrimaryKeyId, dac.Id, newIds.ToArray());

                    List<PackageItem> updatedItems = new List<PackageItem>();
                    List<PackageItem> insertedItems = new List<PackageItem>();

                    foreach (object id in existingIds)
                    {
                        PackageItem item;
                        if (itemsById.TryGetValue(id, out item))
                        {
                            newIds.Remove(id);
                            updatedItems.Add(item);
                        }
                    }

                    foreach (object newId in newIds)
                    {
                        PackageItem item;
                        if (itemsById.TryGetValue(newId, out item))
                        {
                            insertedItems.Add(item);
                        }
                    }

                    if (updatedItems.Count > 0)
                    {
                        dac.UpdateItems(updatedItems);
                    }
                    if (insertedItems.Count > 0)
                    {
                        dac.InsertItems(insertedItems);
                    }
                }
            }
        }

        /// <summary>
        /// Only MemberDiagramStyleObject is mapped; other DACs in the hierarchy stay reachable by
        /// id but not by runtime type.
        /// </summary>
        private void InitialiseTypes()
        {
            _dacsByRuntimeType = new Dictionary<Type, XmlObjectDac>();

            Dictionary<SqlIdentifier, XmlObjectDac> dacsById = new Dictionary<SqlIdentifier, XmlObjectDac>();

            foreach (ItemDac dac in _settings.AllDacs)
            {
                XmlObjectDac xmlObjectDac = dac as XmlObjectDac;
                if (xmlObjectDac != null)
                {
                    // Add throws if two DACs share an id, so each id must be unique within the
                    // hierarchy.
                    dacsById.Add(xmlObjectDac.Id, xmlObjectDac);
                }
            }
            
            AddTypeMapping(typeof(MemberDiagramStyleObject), MemberImageSettingsDb.MemberDiagramStyleTypeId, dacsById);
        }

        private bool AddTypeMapping(Type runtimeType, string typeName, Dictionary<SqlIdentifier, XmlObjectDac> dacsById)
        {
            XmlObjectDac targetDac;

            // The type name is turned into the same schema identifier form that the DACs are keyed
            // by, so a bare name would not match.
            SqlIdentifier typeId = Schema.SchemaHelper.MakeObjectSchema(typeName);
            if (dacsById.TryGetValue(typeId, out targetDac))
            {
                _dacsByRuntimeType.Add(runtimeType, targetDac);
                return true;
            }

            return false;
        }

        /// <summary>
        /// A customised hierarchy for managing the raw settings Xml for the <see cref="MemberImageSettingsObjectDac"/>
        /// </summary>
        private class MemberSettingsHierarchy : XmlHierarchyContext
        {
            private int _structureVersion;

            public int StructureVersion
            { get { return _structureVersion; } }

            public MemberSettingsHierarchy()
                : base(MemberImageSettingsDb.DataTypeNames)
            {
                // v2 Includes MemberImageDiagramStyle.xml elements, the earliest use cases store dat in the broader
                // MemberImageSettings
                _structureVersion = 2;
            }

            /// <summary>
            /// Writes the structure version beside the base attributes so that a later read can
            /// tell old layouts from new ones.
            /// </summary>
            protected internal override void WriteRootAttibutes(XmlWriter writer)
            {
                base.WriteRootAttibutes(writer);
                writer.WriteAttributeString("Version", _structureVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            protected internal override void ReadRootAttributes(XmlReader reader)
            {
                base.ReadRootAttributes(reader);

                string version;
                int structureVersion;

                if (XmlHelper.TryFindAttribute(reader, "Version", out version) &&
                    int.TryParse(version, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out structureVersion))
                {
                    // The version is capped at the current one: a file claiming version 5 is
                    // treated as 2, because nothing newer is understood.
                    _structureVersion = Math.Min(structureVersion, _structureVersion);
                }
                else
                {
                    // A missing or unparsable Version attribute marks the XML as the earliest
                    // layout, version 1.
                    _structureVersion = 1;
                }
            }
        }
    }
}
