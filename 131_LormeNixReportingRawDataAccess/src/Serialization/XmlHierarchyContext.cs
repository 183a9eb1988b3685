namespace LormeNix.Reporting.RawDataAccess.Serialization
{
        using System;
        using System.Collections.Generic;
        using System.IO;
        using System.Text;
        using System.Xml;
        using LormeNix.Reporting.RawDataAccess.Data;
        using LormeNix.Reporting.RawDataAccess.Objects;
        using LormeNix.Reporting.RawDataAccess.Schema;
        using LormeNix.Reporting.RawDataAccess.Sql;

        /// <summary>
        /// Holds every DAC in one hierarchy, indexes the XML-capable ones by type id, element name
        /// and collection element name, and collects parsed rows per type id until they are loaded
        /// or imported.
        /// </summary>
        internal class XmlHierarchyContext
    {
                        private DatabaseAccessor _database;
                        private List<ItemDac> _allDacs;
                        private Dictionary<SqlIdentifier, XmlObjectDac> _dacsById;
                        private Dictionary<string, XmlObjectDac> _dacsByElementId;
                        private Dictionary<string, XmlObjectDac> _dacsByCollectionId;
                        private MultiMap<SqlIdentifier, object[]> _recordsByType;
                        private bool _recordsLoaded;
                        private bool _isModified;
                        private bool _isLormeNixUser;

                public DatabaseAccessor Database
        {
            get { return _database; }
        }

                public IList<ItemDac> AllDacs
        {
            get { return _allDacs; }
        }

                public bool IsLormeNixUser
        {
            get { return _isLormeNixUser; }
            set { _isLormeNixUser = value; }
        }

        /// <summary>
        /// Builds a detached context with no database, used for parsing an incoming package;
        /// physical DAC types are left out because there is nothing to read them from.
        /// </summary>
        public XmlHierarchyContext(IEnumerable<string> hierarchyObjectTypes)
            : this( null, null, hierarchyObjectTypes )
        {
            // Relations are gathered across all DACs first so each DAC receives every relation
            // that names it, whether as parent or as child.
            List<TableRelation> allRelations = new List<TableRelation>();
            foreach (ItemDac dac in _allDacs)
            {
                SchemaHelper.EnumerateRelations( dac.Id, allRelations );
            }

            if (allRelations.Count > 0)
            {
                MultiMap<SqlIdentifier, TableRelation> relatedItemsById = new MultiMap<SqlIdentifier, TableRelation>();
                foreach (TableRelation currentRelation in allRelations)
                {
                    relatedItemsById.Add( currentRelation.ParentTableId, currentRelation );
                    // A self-referencing relation is registered once, so its DAC does not see the
                    // same relation twice.
                    if (currentRelation.ParentTableId != currentRelation.ChildTableId)
                    {
                        relatedItemsById.Add( currentRelation.ChildTableId, currentRelation );
                    }
                }

                foreach (ItemDac dac in _allDacs)
                {
                    IList<TableRelation> relatedItems = relatedItemsById[dac.Id];
                    if (relatedItems.Count > 0)
                    {
                        dac.RegisterExternalRelations( relatedItems );
                    }
                }
            }
        }

        /// <summary>
        /// Duplicate type names are ignored, but a DAC whose element or collection id is already
        /// mapped makes Dictionary.Add throw.
        /// </summary>
        public XmlHierarchyContext(
            DatabaseAccessor database, 
            ItemDac rootDac, 
            IEnumerable<string> hierarchyObjectTypes )
        {
            _database = database;
            _allDacs = new List<ItemDac>();
            _dacsById = new Dictionary<SqlIdentifier, XmlObjectDac>();
            _recordsByType = new MultiMap<SqlIdentifier, object[]>( true );

            _dacsByElementId = new Dictionary<string, XmlObjectDac>();
            _dacsByCollectionId = new Dictionary<string, XmlObjectDac>();

            _isLormeNixUser = true;

            InitialiseDac( rootDac );

            foreach (string objectType in hierarchyObjectTypes)
            {
                SqlIdentifier typeId = SchemaHelper.MakeObjectSchema( objectType );
                if(!_dacsById.ContainsKey( typeId ))
                {
                    // Without a database only non-physical DAC types are created; with a database
                    // every requested type is created.
                    if((_database != null) || !SchemaHelper.IsPhysicalDacType( typeId ))
                    {
                        ItemDac dac = SchemaHelper.CreateObjectDac( typeId, this );
                        InitialiseDac( dac );
                    }
                }
            }
        }

        /// <summary>
        /// Runs at most once per context; the flag is set before loading, so a load that throws is
        /// not retried by a later call.
        /// </summary>
        public void LoadAllRecords()
        {
            if (_recordsLoaded)
            {
                return;
            }

            _recordsLoaded = true;

            // load all hierarchies first
            List<XmlObjectDac> objects = new List<XmlObjectDac>( _allDacs.Count );
            // Plain hierarchy DACs are loaded before any object DAC, so objects can rely on their
            // hierarchy data being present.
            foreach (ItemDac dac in _allDacs)
            {
                XmlObjectDac xmlDac = dac as XmlObjectDac;
                if (xmlDac == null)
                {
                    XmlHierarchyDac hierarchyDac = dac as XmlHierarchyDac;
                    if (hierarchyDac != null)
                    {
                        hierarchyDac.LoadFromCoreRecords();
                    }
                }
                else
                {
                    objects.Add( xmlDac );
                }
            }

            // now load objects
            foreach (XmlObjectDac dac in objects)
            {
                dac.LoadFromCoreRecords();
            }
        }

        /// <summary>
        /// Only the first call propagates; after that the context stays modified and later calls
        /// return at once.
        /// </summary>
        public void SetModified()
        {
            if (_isModified)
            {
                return;
            }

            _isModified = true;

            foreach (ItemDac currentDac in _allDacs)
            {
                XmlHierarchyDac xmlDac = currentDac as XmlHierarchyDac;
                // XmlObjectDac is excluded here, so only pure hierarchy DACs are told about the
                // change.
                if ((xmlDac != null) && !(xmlDac is XmlObjectDac))
                {
                    xmlDac.SetModified();
                }
            }
        }

        public IList<object[]> GetRecordsByType( SqlIdentifier typeId )
        {
            return _recordsByType[typeId];
        }

        /// <summary>
        /// Null, empty or whitespace input leaves the context unchanged, and malformed XML is
        /// swallowed so that a bad stored document does not stop an update.
        /// </summary>
        public void ParseXml( string xml, bool? isUserDefined )
        {
            if (!String.IsNullOrWhiteSpace( xml ))
            {
                try
                {
                    using (StringReader xmlReader = new StringReader( xml ))
                    using (XmlReader reader = XmlReader.Create( xmlReader ))
                    {
                        if (XmlHelper.ReadToFirstElement( reader ))
                        {
                            ParseOwnedXml( reader, isUserDefined );
                        }
                    }
                }
                catch (XmlException)
                {
                    // it is possible that we have somehow created some bad xml
                    // do not prevent update from succeeding
                }
            }
        }

        public void ParseXml( XmlReader reader, bool? isUserDefined )
        {
            ParseOwnedXml( reader, isUserDefined );
        }

        public void ParseChild( XmlReader reader, Object parentId, bool? isUserDefined )
        {
            XmlObjectDac dac;
            // As in ParseChildCollection, the parsed record is added only when ParseXml returns
            // a row.
            if (_dacsByElementId.TryGetValue( reader.LocalName, out dac ))
            {
                object[] childRecord = dac.ParseXml( reader, parentId, isUserDefined );
                if (childRecord != null)
                {
                    _recordsByType.Add( dac.Id, childRecord );
                }
            }
            else
            {
                // just skip over anything we do not recognise
                XmlHelper.SkipXmlElement( reader );
            }
        }

        /// <summary>
        /// Reads the children of a collection wrapper element up to its end tag; unknown elements
        /// are skipped whole so the reader stays aligned.
        /// </summary>
        public void ParseChildCollection( XmlReader reader, Object parentId, bool? isUserDefined )
        {
            if (!reader.IsEmptyElement)
            {
                // parse this element
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        XmlObjectDac childDac;
                        if (_dacsByElementId.TryGetValue( reader.LocalName, out childDac ))
                        {
                            object[] childRecord = childDac.ParseXml( reader, parentId, isUserDefined );
                            if (childRecord != null)
                            {
                                _recordsByType.Add( childDac.Id, childRecord );
                            }
                        }
                        else
                        {
                            XmlHelper.SkipXmlElement( reader );
                        }
                    }
                }
            }
        }

        public bool CreateXml( XmlWriter writer, string rootElement, bool? isUserDefined )
        {
            bool addedContent = false;
            // Only top-level types are written here; child types are left to their parents'
            // WriteXml through WriteChildXml.
            HashSet<SqlIdentifier> typesToExport = CalculateTopLevelTypes();

            writer.WriteStartElement( rootElement );
            WriteRootAttibutes( writer );
            foreach (SqlIdentifier currentType in typesToExport)
            {
                XmlObjectDac childDac;
                if (_dacsById.TryGetValue( currentType, out childDac ))
                {
                    addedContent |= childDac.WriteXml( writer, null, isUserDefined );
                }
            }
            writer.WriteEndElement();

            return addedContent;
        }

        /// <summary>
        /// The writer is disposed before the builder is read, so all buffered output, including the
        /// closing root tag, is already in the string.
        /// </summary>
        public bool CreateXml( string rootElement, bool? isUserDefined, out string xml )
        {
            bool addedContent = false;

            StringBuilder xmlBuilder = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create( xmlBuilder ))
            {
                addedContent = CreateXml( writer, rootElement, isUserDefined );
            }
            xml = xmlBuilder.ToString();

            return addedContent;
        }

        public bool WriteChildXml( XmlWriter writer, string childType, Object parentId )
        {
            return WriteChildXml( writer, SchemaHelper.MakeObjectSchema( childType ), parentId );
        }

        public bool WriteChildXml( XmlWriter writer, SqlIdentifier childTypeId, Object parentId )
        {
            bool addedContent = false;
            XmlObjectDac childDac;
            if (_dacsById.TryGetValue( childTypeId, out childDac ))
            {
                // Child output is always written with isUserDefined set to true, whatever the
                // caller passed to CreateXml.
                addedContent = childDac.WriteXml( writer, parentId, true );
            }

            return addedContent;
        }

        /// <summary>
        /// Parses the package into a separate context, then updates or inserts each known type;
        /// types without a DAC in this context are dropped.
        /// </summary>
        public void ImportRecords( IEnumerable<string> hierarchyObjectTypes, string xmlData, bool? isUserDefined )
        {
            // read xml into a new temporary context, we will move this into the current context later
            XmlHierarchyContext incomingContext = new XmlHierarchyContext( hierarchyObjectTypes );
            incomingContext.ParseXml( xmlData, isUserDefined );

            // iterate through the import context and upate/insert records
            MultiMap<SqlIdentifier, object[]> dataByTypeId = incomingContext._recordsByType;
            if (dataByTypeId.KeyCount > 0)
            {
                MultiMap<SqlIdentifier, object> existingIds = null;

                foreach (SqlIdentifier currentTypeId in dataByTypeId.Keys)
                {
                    XmlObjectDac targetDac;
                    if (_dacsById.TryGetValue( currentTypeId, out targetDac ))
                    {
                        IList<object[]> rawData = dataByTypeId[currentTypeId];
                        if (rawData.Count > 0)
                        {
                            List<PackageItem> incomingData = new List<PackageItem>( rawData.Count );
                            // For a LormeNix user every incoming record is taken and may overwrite
                            // an existing one with the same primary key.
                            if (_isLormeNixUser)
                            {
                                // siteworks user is importing a package, we are allowed to overwrite any 
                                // records with the same primary key field/value pair
                                foreach (object[] rawEntity in rawData)
                                {
                                    PackageItem dataRecord = new PackageEntity( targetDac.Schema, rawEntity );
                                    incomingData.Add( dataRecord );
                                }
                            }
                            else
                            {
                                // only overwrite those records that are marked as "not user-defined"
                                if(existingIds == null)
                                {
                                    // The ids of existing user-defined records, including their
                                    // child records, are built once, and only when the first type
                                    // actually needs them.
                                    existingIds = GetEnumerateIds( true );
                                }

                                int primaryKeyIndex = targetDac.Schema.PrimaryKeyIndex;
                                foreach (object[] rawEntity in rawData)
                                {
                                    object entityId = rawEntity[primaryKeyIndex];
                                    // An incoming record whose key matches an existing
                                    // user-defined record is skipped, so package imports never
                                    // overwrite a user's own records.
                                    if (!existingIds.ContainsValue(currentTypeId, entityId))
                                    {
                                        PackageItem dataRecord = new PackageEntity( targetDac.Schema, rawEntity );
                                        incomingData.Add( dataRecord );
                                    }
                                }
                            }

                            if (incomingData.Count > 0)
                            {
                            // update target records
                            ImportItems( targetDac, incomingData );
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True as soon as any DAC with a BIT ownership column has a differing vendor-owned record,
        /// either directly or through its child records.
        /// </summary>
        public bool HasLormeNixOwnedSettingsChanged( XmlHierarchyContext updatedContext )
        {
            foreach (ItemDac dac in this.AllDacs)
            {
                // Check for lormeNix-Owned records changing, indicating a field is not UserOwned (lormeNix owned settings)
                XmlObjectDac xmlDac = dac as XmlObjectDac;
                int isUserFieldIndex;
                if ((xmlDac != null) && TryGetIsUserDefinedField(xmlDac, out isUserFieldIndex) && HasDifferingLormeNixOwnedRecords(xmlDac, updatedContext, isUserFieldIndex))
                {
                    return true;
                }
            }
            return false;
        }

        public bool TryGetDacByTypeId( SqlIdentifier typeId, out XmlObjectDac dac )
        {
            return _dacsById.TryGetValue( typeId, out dac );
        }

        internal void AddItemData( SqlIdentifier typeId, object[] row )
        {
            _recordsByType.Add( typeId, row );
        }

        protected internal virtual void ReadRootAttributes( XmlReader reader )
        {
            // nothing to do in primitive implementation
        }

        protected internal virtual void WriteRootAttibutes( XmlWriter writer )
        {
            // nothing to do in primitive implementation
        }

        private void InitialiseDac( ItemDac dac )
        {
            if (dac != null)
            {
                _allDacs.Add( dac );

                XmlObjectDac xmlDac = dac as XmlObjectDac;
                if (xmlDac != null)
                {
                    _dacsById.Add( xmlDac.Id, xmlDac );
                    foreach (string elementId in xmlDac.ElementIds)
                    {
                        _dacsByElementId.Add( elementId, xmlDac );
                    }
                    foreach(string elementId in xmlDac.CollectionElementIds)
                    {
                        _dacsByCollectionId.Add( elementId, xmlDac );
                    }
                }
            }
        }

        /// <summary>
        /// The reader must sit on the root element; a top-level collection element is parsed with
        /// no parent id.
        /// </summary>
        private void ParseOwnedXml( XmlReader reader, bool? isUserDefined )
        {
            ReadRootAttributes( reader );

            if (!reader.IsEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        XmlObjectDac targetDac;
                        if (_dacsByElementId.TryGetValue( reader.LocalName, out targetDac ))
                        {
                            object[] result = targetDac.ParseXml( reader, null, isUserDefined );
                            if (result != null)
                            {
                                _recordsByType.Add( targetDac.Id, result );
                            }
                        }
                        else if(_dacsByCollectionId.TryGetValue( reader.LocalName, out targetDac ))
                        {
                            ParseChildCollection( reader, null, isUserDefined );
                        }
                        else
                        {
                            // just skip over anything we do not recognise
                            XmlHelper.SkipXmlElement( reader );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts from every known type and removes each type that another DAC lists as a child, so
        /// that type is written only under its parent. A self-reference does not remove a type.
        /// </summary>
        private HashSet<SqlIdentifier> CalculateTopLevelTypes()
        {
            /*
             * Should calculate top level objects from the hierarchy - it is assumed that child dependencies
             * that declared their own child dependency list entirely match the primary key of the related
             * record. So, work out top level objects based upon that and remove them from the hierarchy tree
             * to ensure they area not written out twice.
             */
            HashSet<SqlIdentifier> topLevelObjects = new HashSet<SqlIdentifier>( _dacsById.Keys );
            foreach (XmlObjectDac dac in _dacsById.Values)
            {
                foreach (DependencyProfile childProfile in dac.Profile.ChildDependencies)
                {
                    if (childProfile.ChildTableId != dac.Id)
                    {
                        topLevelObjects.Remove( childProfile.ChildTableId );
                    }
                }
            }
            return topLevelObjects;
        }

        /// <summary>
        /// The first ownership column that exists in the schema with SQL type BIT is taken as the
        /// user-defined flag; -1 is returned when there is none.
        /// </summary>
        private static bool TryGetIsUserDefinedField( XmlObjectDac dac, out int isUserFieldIndex )
        {
            DacProfile profile = dac.Profile;
            if (profile.HasLormeNixOwnershipValues)
            {
                TableSchema schema = dac.Schema;
                foreach (Tuple<string, object> ownershipPair in profile.LormeNixOwnershipValues)
                {
                    int checkIndex;
                    if (schema.TryGetColumnIndexFromName( ownershipPair.Item1, out checkIndex ))
                    {
                        TableColumn column = schema.Columns[checkIndex];
                        if (column.SqlDataType == "BIT")
                        {
                            isUserFieldIndex = checkIndex;
                            return true;
                        }
                    }
                }
            }
            isUserFieldIndex = -1;
            return false;
        }

        private bool HasDifferingLormeNixOwnedRecords( XmlObjectDac original, XmlHierarchyContext updateContext, int isUserDefinedFieldIndex )
        {
            XmlObjectDac updatedDac;
            if (updateContext.TryGetDacByTypeId( original.Id, out updatedDac ))
            {
                // The compare is limited to the shorter column list, so a schema with extra or
                // fewer columns on one side still compares the shared leading columns.
                int columnCount = Math.Min( original.Schema.Columns.Length, updatedDac.Schema.Columns.Length );

                IValueFormatter formatter = original.Schema.Columns[isUserDefinedFieldIndex].Formatter;

                IList<object[]> newRecords;
                // Records are paired by FindMatchingRecords; only those in the updated set without
                // a match come back in newRecords.
                IList<Tuple<object[], object[]>> sharedRecords = original.FindMatchingRecords( updatedDac, out newRecords );

                // if we found any records that have been added that are not user defined, we have clearly
                // changed this hierarchy also - return signal data change
                foreach (object[] entity in newRecords)
                {
                    // A new record that is not flagged as user-defined counts as a change to
                    // vendor-owned settings.
                    if(!formatter.GetBoolean(entity[isUserDefinedFieldIndex]))
                    {
                        return true;
                    }
                }

                // keep track of modified records (so we can check child records), but only if this object
                // has any child correspondence lists associated with it
                HashSet<object> modifiedRecordIds = null;
                // Modified ids are collected only when there are child dependencies to check; a
                // null set also skips the child pass below.
                if (original.Profile.ChildDependencies.Count > 0)
                {
                    modifiedRecordIds = new HashSet<object>();
                }

                // now check the updated records, if these are not user-defined, we have clearly changed that user owned values
                // must have been changed, and therefore, we have found a modified record
                // again - return signal data change
                foreach (Tuple<object[], object[]> recordPair in sharedRecords)
                {
                    object[] originalRecord = recordPair.Item1;
                    object[] updatedRecord = recordPair.Item2;

                    if (!formatter.GetBoolean( originalRecord[isUserDefinedFieldIndex] )) // current assumption: updateRecords have formatted using same formatter (would be very strange to have a formatter that did not do the same formatting per entity type)
                    {
                        // start with columns in current enity/model (may have been downgraded, hence may no longer have matching columns)
                        for (int currentColumn = 0; currentColumn < columnCount; currentColumn++)
                        {
                            // Any difference in a shared column of a vendor-owned record counts as
                            // a change, Object.Equals is used so boxed values of the same value
                            // compare equal.
                            if (!Object.Equals( originalRecord[currentColumn], updatedRecord[currentColumn] ))
                            {
                                return true;
                            }
                        }

                        // store primary keys of modified records to check child hierarchies later
                        if (modifiedRecordIds != null)
                        {
                            modifiedRecordIds.Add( originalRecord[original.Schema.PrimaryKeyIndex] );
                        }
                    }
                }

                // Now check for modified lormeNix-Owned settings in child dependencies

                // if there were no records to check, or no child dependency, we can skip this check
                if (modifiedRecordIds != null)
                {
                    foreach (DependencyProfile childDependency in original.Profile.ChildDependencies)
                    {
                        XmlObjectDac childDac;
                        int parentIdColumnIndex;
                        // A dependency that points back at the same type is skipped so that the
                        // recursion cannot loop on itself.
                        if ((childDependency.ChildTableId != updatedDac.Id) && TryGetDacByTypeId( childDependency.ChildTableId, out childDac )
                            && !String.IsNullOrWhiteSpace( childDependency.ParentIdField ) && childDac.Schema.TryGetColumnIndexFromName( childDependency.ParentIdField, out parentIdColumnIndex )
                            && HasDifferingLormeNixOwnedChildRecords( modifiedRecordIds, original.Id, parentIdColumnIndex, childDac, updateContext ))
                        {
                            // signal user config has changed
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Scopes the comparison to child records whose parent id is in parentIds; any new child
        /// record under such a parent counts as a change, whatever its own ownership flag.
        /// </summary>
        private bool HasDifferingLormeNixOwnedChildRecords( HashSet<object> parentIds, SqlIdentifier parentTypeId, int parentFieldIndex, XmlObjectDac originalChildDac, XmlHierarchyContext updateContext )
        {
            XmlObjectDac updatedDac;
            if (updateContext.TryGetDacByTypeId( originalChildDac.Id, out updatedDac ))
            {
                IList<object[]> newRecords;
                IList<Tuple<object[], object[]>> shareRecords = originalChildDac.FindMatchingRecords( updatedDac, out newRecords );

                // if we found any records that have been added that are not user defined, we have clearly
                // changed this hierarchy also - return signal data change
                foreach (object[] entity in newRecords)
                {
                    if (parentIds.Contains( entity[parentFieldIndex] ))
                    {
                        return true;
                    }
                }

                int columnCount = Math.Min( originalChildDac.Schema.Columns.Length, updatedDac.Schema.Columns.Length );

                // keep track of modified records (so we can check child records), but only if this object
                // has any child correspondence lists associated with it
                HashSet<object> modifiedRecordIds = null;
                // When this child type has no dependencies the set stays null; the loop below then
                // has nothing to iterate, so the null is never passed on.
                if (originalChildDac.Profile.ChildDependencies.Count > 0)
                {
                    modifiedRecordIds = new HashSet<object>();
                }

                // now check the updated records, if these are not user-defined, we have clearly changed that user owned values
                // must have been changed, and therefore, we have found a modified record
                // again - return signal data change
                foreach (Tuple<object[], object[]> recordPair in shareRecords)
                {
                    object[] originalRecord = recordPair.Item1;
                    object[] updatedRecord = recordPair.Item2;

                    if (parentIds.Contains( originalRecord[parentFieldIndex] ))
                    {
                        // start with columns in current enity/model (may have been downgraded, hence may no longer have matching columns)
                        for (int currentColumn = 0; currentColumn < columnCount; currentColumn++)
                        {
                            if (!Object.Equals( originalRecord[currentColumn], updatedRecord[currentColumn] ))
                            {
                                return true;
                            }
                        }

                        // store primary keys of modified records to check child hierarchies later
                        if (modifiedRecordIds != null)
                        {
                            modifiedRecordIds.Add( originalRecord[originalChildDac.Schema.PrimaryKeyIndex] );
                        }
                    }
                }

                // Now check for modified lormeNix-Owned settings in child dependencies
                foreach (DependencyProfile childDependency in originalChildDac.Profile.ChildDependencies)
                {
                    XmlObjectDac childDac;
                    int parentIdColumnIndex;
                    // Unlike the top level, self-referencing dependencies are not skipped here.
                    if ((modifiedRecordIds.Count > 0) && TryGetDacByTypeId( childDependency.ChildTableId, out childDac ) && !String.IsNullOrWhiteSpace( childDependency.ParentIdField )
                        && childDac.Schema.TryGetColumnIndexFromName( childDependency.ParentIdField, out parentIdColumnIndex )
                        && HasDifferingLormeNixOwnedChildRecords( modifiedRecordIds, originalChildDac.Id, parentIdColumnIndex, childDac, updateContext ))
                    {
                        // signal user config has changed
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Enumerates the ids of all records held by the loaded context, including their child records
        /// </summary>
        /// <param name="isUserDefined">Parameter used to filter return in only user defined/lormeNix owned records</param>
        /// <returns>Multi-Map of records keyed by SQL Schema object ids</returns>
        private MultiMap<SqlIdentifier, object> GetEnumerateIds( bool? isUserDefined )
        {
            // note didn't encapuslate the logic in this query on the DAC to avoid vulnerability to modification of underlying loaded data resulting in error while iterating
            MultiMap<SqlIdentifier, object> recordIdsByType = new MultiMap<SqlIdentifier, object>();

            foreach (XmlObjectDac currentDac in _dacsById.Values)
            {
                int isUserDefinedFieldIndex;
                if (TryGetIsUserDefinedField( currentDac, out isUserDefinedFieldIndex ))
                {
                    IValueFormatter valueFormatter = currentDac.Schema.Columns[isUserDefinedFieldIndex].Formatter;
                    int primaryKeyIndex = currentDac.Schema.PrimaryKeyIndex;
                    foreach (object[] currentRecord in currentDac.RowsById.Values)
                    {
                        bool isUserDefinedRecord = valueFormatter.GetBoolean( currentRecord[isUserDefinedFieldIndex] );
                        if (!isUserDefined.HasValue || (isUserDefinedRecord == isUserDefined.Value))
                        {
                            recordIdsByType.Add( currentDac.Id, currentRecord[primaryKeyIndex] );
                        }
                    }

                    if (recordIdsByType.ContainsKey( currentDac.Id ))
                    {
                        foreach (DependencyProfile childRelation in currentDac.Profile.ChildDependencies)
                        {
                            if (childRelation.ChildTableId != currentDac.Id)
                            {
                                EnumerateChildIds( currentDac.Id, childRelation, recordIdsByType );
                            }
                        }
                    }
                }
            }
            return recordIdsByType;
        }

        /// <summary>
        /// Adds the ids of all child records whose parent id has already been enumerated
        /// </summary>
        private void EnumerateChildIds( SqlIdentifier parentTypeId, DependencyProfile childRelation, MultiMap<SqlIdentifier, object> recordIdsByType )
        {
            XmlObjectDac childDac;
            int parentIdColumnIndex;
            if (_dacsById.TryGetValue( childRelation.ChildTableId, out childDac ) && !String.IsNullOrWhiteSpace( childRelation.ParentIdField )
                && childDac.Schema.TryGetColumnIndexFromName( childRelation.ParentIdField, out parentIdColumnIndex ))
            {
                int primaryKeyIndex = childDac.Schema.PrimaryKeyIndex;
                bool addedIds = false;
                foreach (object[] currentRecord in childDac.RowsById.Values)
                {
                    // A child is included only if its parent key was already recorded for the
                    // parent type, so the walk follows the hierarchy downward one level at a time.
                    if (recordIdsByType.ContainsValue( parentTypeId, currentRecord[parentIdColumnIndex] )
                        && !recordIdsByType.ContainsValue( childDac.Id, currentRecord[primaryKeyIndex] ))
                    {
                        recordIdsByType.Add( childDac.Id, currentRecord[primaryKeyIndex] );
                        addedIds = true;
                    }
                }

                if (addedIds)
                {
                    foreach (DependencyProfile grandchildRelation in childDac.Profile.ChildDependencies)
                    {
                        EnumerateChildIds( childDac.Id, grandchildRelation, recordIdsByType );
                    }
                }
            }
        }

        /// <summary>
        /// Existing primary keys are read first and names are made unique against them before
        /// records are split into updates and inserts.
        /// </summary>
        private void ImportItems( XmlObjectDac dac, IList<PackageItem> items )
        {
            // iterate existing records and check names do not conflict, rename records if required
            HashSet<object> outIds = new HashSet<object>( dac.GetIds(ParameterSource.PrimaryKeyId, dac.Id, null) );
            Dictionary<object, object> updatedIds;
            DbPackageManager.EnforceUniqueNaming( dac, items, outIds, out updatedIds );

            // split this up according to what must be inserted and what must be updated 
            List<PackageItem> recordsToInsert = new List<PackageItem>();
            List<PackageItem> recordsToUpdate = new List<PackageItem>();
            int primaryKeyIndex = dac.Schema.PrimaryKeyIndex;
            foreach (PackageItem entity in items)
            {
                // The split happens after EnforceUniqueNaming, so it sees any keys that call may
                // have changed in the items.
                if (outIds.Contains( entity.FieldValues[primaryKeyIndex] ))
                {
                    recordsToUpdate.Add( entity );
                }
                else
                {
                    recordsToInsert.Add( entity );
                }
            }

            // do the update
            if (recordsToUpdate.Count > 0)
            {
                // Updates run before inserts.
                dac.UpdateItems( recordsToUpdate );
            }

            // do the inserts
            if (recordsToInsert.Count > 0)
            {
                dac.InsertItems( recordsToInsert );
            }
        }
    }
}
