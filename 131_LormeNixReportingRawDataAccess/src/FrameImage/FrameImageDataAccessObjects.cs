/*
 * These classes move frame-image dimension settings between typed objects, database rows and an
 * XML hierarchy. A row is an object array laid out by a table schema. Each class builds its
 * schema, profile and column indexes once in a static constructor. ParseXml turns one XML element
 * into a row, and WriteXml turns stored rows back into XML. Dimension sets are keyed by a composed
 * string. When parsing, a set passes that key as parent to the shared context for its
 * RemovedDimensions and Dimensions collections. When writing, it asks the context to emit those
 * children inside the set element. Definitions and instances keep every child element they do not
 * map to a column as text in a DefinitionXml column, and replay it on output.
 */
namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text;
    using System.Xml;
    using LormeNix.Reporting.RawDataAccess.Objects;
    using LormeNix.Reporting.RawDataAccess.Schema;
    using LormeNix.Reporting.RawDataAccess.Serialization;
    using LormeNix.Reporting.RawDataAccess.Sql;

    #endregion

    #region DimensionDefinitionObjectDac

    /// <summary>
    /// Holds dimension definitions keyed by a Guid. Name, Description and the IsUserDefined flag
    /// are columns, and the rest of the definition's XML is kept verbatim in DefinitionXml. Unlike
    /// the other two classes, its WriteXml emits every stored row, optionally filtered by
    /// ownership, rather than the rows of one parent.
    /// </summary>
    internal class DimensionDefinitionObjectDac : XmlObjectDac
    {
        #region Generated Code

        #region Object Descriptor

        /// <summary>
        /// Assigned last in the static constructor, after the column indexes are resolved, and
        /// shared by every instance of this class.
        /// </summary>
        private static readonly ObjectDacDescriptor _descriptor;

        public static ObjectDacDescriptor Descriptor
        {
            [DebuggerStepThrough]
            get { return _descriptor; }
        }

        #endregion

        #region Columns

        /// <summary>
        /// Each name is used as a schema column name and also as the XML attribute or element name
        /// that ParseXml looks for and WriteXml emits.
        /// </summary>
        private const string _idFieldName = "Id";
        private const string _nameFieldName = "Name";
        private const string _descFieldName = "Description";
        private const string _isUserDefinedFieldName = "IsUserDefined";
        private const string _definitionXmlFieldName = "DefinitionXml";

        /// <summary>
        /// Row array positions come from the schema through LookupFieldByName, so reordering the
        /// column array does not require touching the row code.
        /// </summary>
        private static readonly int _idFieldIndex;
        private static readonly int _nameFieldIndex;
        private static readonly int _descFieldIndex;
        private static readonly int _isUserFieldIndex;
        private static readonly int _definitionXmlFieldIndex;

        #endregion

        /// <summary>
        /// The key flag is set on the Id column before the columns go to TableSchema. WriteXml
        /// later takes the key position from schema.PrimaryKeyIndex.
        /// </summary>
        static DimensionDefinitionObjectDac()
        {
            // Only Name and Description pass true as the third TableColumn argument. Every other
            // column passes false for both flags.
            TableColumn[] columns = new TableColumn[]
            {
                new TableColumn(_idFieldName, "UNIQUEIDENTIFIER", false, false),
                new TableColumn(_nameFieldName, "NVARCHAR", true, false),
                new TableColumn(_descFieldName, "NVARCHAR", true, false),
                new TableColumn(_isUserDefinedFieldName, "BIT", false, false),
                new TableColumn(_definitionXmlFieldName, "XML", false, false)
            };
            columns[0].IsPrimaryKey = true;

            TableSchema schema = new TableSchema("FrameImageDimensionDefinition", columns);

            DacProfile profile = new DacProfile(schema.Id);
            profile.AddLormeNixOwnershipValue(_isUserDefinedFieldName, false);
            profile.AddUniqueNameField(_nameFieldName);

            _idFieldIndex = schema.LookupFieldByName(_idFieldName);
            _nameFieldIndex = schema.LookupFieldByName(_nameFieldName);
            _descFieldIndex = schema.LookupFieldByName(_descFieldName);
            _isUserFieldIndex = schema.LookupFieldByName(_isUserDefinedFieldName);
            _definitionXmlFieldIndex = schema.LookupFieldByName(_definitionXmlFieldName);

            _descriptor = new ObjectDacDescriptor(typeof(DimensionDefinitionObjectDac), profile, schema);
        }

        public DimensionDefinitionObjectDac(DatabaseAccessor database)
            : base(database, _descriptor, FrameImageSettingsDb.DataTypeNames) { }

        public DimensionDefinitionObjectDac(XmlHierarchyContext context)
            : base(context, _descriptor) { }

        /// <summary>
        /// The array length equals the schema's column count, so a column added to the schema but
        /// not filled here stays null.
        /// </summary>
        public static object[] RowFromObject(DimensionDefinitionObject dimension)
        {
            object[] row = new object[_descriptor.Schema.Columns.Length];
            row[_idFieldIndex] = dimension.Id;
            row[_nameFieldIndex] = dimension.Name;
            row[_descFieldIndex] = dimension.Description;
            row[_isUserFieldIndex] = dimension.IsUserDefined;
            row[_definitionXmlFieldIndex] = dimension.DefinitionXml;
            return row;
        }

        /// <summary>
        /// Each value goes through its own column's formatter. This means a row is converted the
        /// same way whether it came from the database or from ParseXml.
        /// </summary>
        public static DimensionDefinitionObject ObjectFromRow(object[] row)
        {
            TableSchema schema = _descriptor.Schema;
            IValueFormatter idFormatter = schema.Columns[_idFieldIndex].Formatter;
            IValueFormatter nameFormatter = schema.Columns[_nameFieldIndex].Formatter;
            IValueFormatter descFormatter = schema.Columns[_descFieldIndex].Formatter;
            IValueFormatter isUserFormatter = schema.Columns[_isUserFieldIndex].Formatter;
            IValueFormatter xmlFormatter = schema.Columns[_definitionXmlFieldIndex].Formatter;

            return new DimensionDefinitionObject(
                idFormatter.GetGuid(row[_idFieldIndex]),
                nameFormatter.GetString(row[_nameFieldIndex]),
                descFormatter.GetString(row[_descFieldIndex]),
                isUserFormatter.GetBoolean(row[_isUserFieldIndex]),
                xmlFormatter.GetString(row[_definitionXmlFieldIndex]));
        }

        #endregion

        #region Writer Methods

        /// <summary>
        /// Rebuilds a definition element from a stored row. The stored DefinitionXml root supplies
        /// the element name and the trailing child nodes, and the typed columns are written in
        /// between. Output order is always Id attribute, Name, Description, IsUserDefined, then the
        /// stored children, whatever order the original XML used.
        /// </summary>
        internal void WriteXml(XmlWriter writer, object[] row, bool suppressOwnership)
        {
            TableSchema schema = Schema;

            IValueFormatter idFormatter = schema.Columns[schema.PrimaryKeyIndex].Formatter;
            IValueFormatter xmlFormatter = schema.Columns[_definitionXmlFieldIndex].Formatter;

            // Not to be confused with a UDD... these can also be non-user-defined, e.g. default
            bool isDefaultDefinition = idFormatter.GetGuid(row[schema.PrimaryKeyIndex]) == FrameImageConstants.DefaultDimensionDefinitionId;

            using (XmlReader reader = XmlHelper.CreateReaderFromString(xmlFormatter.GetString(row[_definitionXmlFieldIndex])))
            {
                XmlHelper.ReadToFirstElement(reader);
                writer.WriteStartElement(reader.LocalName);

                WriteAttributeField(writer, _idFieldName, row, _idFieldIndex);

                // Name is omitted only for the default definition, so that row is written without
                // a Name element.
                if (!isDefaultDefinition)
                {
                    WriteElementField(writer, _nameFieldName, row, _nameFieldIndex);
                }

                WriteElementField(writer, _descFieldName, row, _descFieldIndex);

                // The public WriteXml passes true here whenever it filters by ownership. Every
                // written row then shares the same flag, and the flag is left out of the output.
                if (!suppressOwnership)
                {
                    WriteElementField(writer, _isUserDefinedFieldName, row, _isUserFieldIndex);
                }

                // Copies the children of the stored root into the output. This is how elements
                // that ParseXml did not map to columns reappear.
                XmlHelper.CopyChildNodes(reader, writer);

                writer.WriteEndElement();
            }
        }

        #endregion

        #region Object Dac Members

        public override object CreateObjectFromRow(object[] row)
        {
            return ObjectFromRow(row);
        }

        public override object[] CreateRowFromObject(object obj)
        {
            DimensionDefinitionObject dimension = obj as DimensionDefinitionObject;
            if (dimension == null)
            {
                return base.CreateRowFromObject(obj);
            }

            return RowFromObject(dimension);
        }

        public override IList<string> ElementIds
        {
            [DebuggerStepThrough]
            get { return new[] { "DimensionDefinition" }; }
        }

        public override IList<string> CollectionElementIds
        {
            [DebuggerStepThrough]
            get { return new[] { "DimensionDefinitions" }; }
        }

        /// <summary>
        /// Expects the reader on a definition element. It fills Id, Name, Description and
        /// IsUserDefined from the XML. Every other child element is copied under a new root with
        /// the same local name, and the result is stored as DefinitionXml. For example, with
        /// isUserDefined null and a child &lt;IsUserDefined&gt;false&lt;/IsUserDefined&gt;, the
        /// column ends up false. With no such child it stays true. If the caller passes a value,
        /// that value wins and the element is skipped.
        /// </summary>
        public override object[] ParseXml(XmlReader reader, object parentId, bool? isUserDefined)
        {
            TableSchema schema = Schema;

            object[] row = new object[schema.Columns.Length];

            // Defaults to true when the caller gives no ownership and the XML may not contain one.
            // A later IsUserDefined element can still overwrite it in the null case.
            row[_isUserFieldIndex] = isUserDefined.GetValueOrDefault(true);

            // Name is set to an empty string up front, so the column holds a string even when the
            // element has no Name child.
            row[_nameFieldIndex] = string.Empty;

            StringBuilder xmlText = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(xmlText))
            {
                IValueFormatter idFormatter = schema.Columns[_idFieldIndex].Formatter;

                // The stored root keeps the original element name, so WriteXml can restore it from
                // DefinitionXml later.
                writer.WriteStartElement(reader.LocalName);

                string valueText;
                // The helper reports whether an Id attribute was found. Its text is parsed by the
                // id column's formatter, so the row holds the same value type a database read
                // would give.
                if (XmlHelper.CopyAndExtractAttributes(reader, writer, _idFieldName,
                                                       out valueText))
                {
                    row[_idFieldIndex] = idFormatter.ReadFromString(valueText);
                }
                else
                {
                    // A definition without an Id attribute is treated as the default definition.
                    // Two such elements would therefore map to the same key.
                    row[_idFieldIndex] = FrameImageConstants.DefaultDimensionDefinitionId;
                }

                // An empty element has no children, and calling Read on it would move past the
                // element, so the loop runs only for non-empty ones.
                if (!reader.IsEmptyElement)
                {
                    // Nested elements are consumed by the formatter, skip or copy helpers. The
                    // first EndElement reached at this level is therefore the root's own close.
                    // Text, comments and whitespace directly under the root fall through and are
                    // not kept.
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.EndElement)
                        {
                            break;
                        }

                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.LocalName == _nameFieldName)
                            {
                                IValueFormatter nameFormatter = schema.Columns[_nameFieldIndex].Formatter;
                                row[_nameFieldIndex] = nameFormatter.ReadFromXml(reader);
                                continue;
                            }

                            if (reader.LocalName == _descFieldName)
                            {
                                IValueFormatter descFormatter = schema.Columns[_descFieldIndex].Formatter;
                                row[_descFieldIndex] = descFormatter.ReadFromXml(reader);
                                continue;
                            }

                            if (reader.LocalName == _isUserDefinedFieldName)
                            {
                                if (isUserDefined.HasValue)
                                {
                                    XmlHelper.SkipXmlElement(reader);
                                }
                                else
                                {
                                    IValueFormatter isUserFormatter = schema.Columns[_isUserFieldIndex].Formatter;
                                    row[_isUserFieldIndex] = isUserFormatter.ReadFromXml(reader);
                                }
                                continue;
                            }

                            // Any child element not handled above is copied whole into the
                            // preserved XML.
                            XmlHelper.CopyElement(reader, writer);
                        }
                    }
                }

                // Closing the root here makes DefinitionXml always a single element, which
                // WriteXml depends on when it reads it back.
                writer.WriteEndElement();
            }

            // Read only after the using block disposes the writer, because the XmlWriter may still
            // be buffering output until then.
            row[_definitionXmlFieldIndex] = xmlText.ToString();

            return row;
        }

        /// <summary>
        /// Writes every row from AllSortedRows that passes the ownership filter. A null filter
        /// takes all rows, and true or false takes only rows with that flag. The
        /// DimensionDefinitions wrapper is opened lazily at the first match, so nothing is written
        /// and false is returned when no row matches.
        /// </summary>
        public override bool WriteXml(XmlWriter writer, object parentId, bool? isUserDefined)
        {
            TableSchema schema = Schema;

            bool wroteOpenTag = false;

            IValueFormatter isUserFormatter = schema.Columns[_isUserFieldIndex].Formatter;

            // Is straight XML, copied directly from database
            foreach (object[] row in AllSortedRows)
            {
                if (!isUserDefined.HasValue ||
                    isUserFormatter.GetBoolean(row[_isUserFieldIndex]) == isUserDefined.Value)
                {
                    if (!wroteOpenTag)
                    {
                        writer.WriteStartElement("DimensionDefinitions");
                        wroteOpenTag = true;
                    }

                    WriteXml(writer, row, isUserDefined.HasValue);
                }
            }

            if (wroteOpenTag)
            {
                writer.WriteEndElement();
            }

            return wroteOpenTag;
        }

        #endregion
    }

    #endregion

    #region DimensionInstanceObjectDac

    /// <summary>
    /// Holds dimension instances. Each is a row linked to its owning dimension set through the
    /// set's composed string key, and to a definition through DimensionId. Its own Id is a Guid,
    /// and unmapped XML is kept in DefinitionXml.
    /// </summary>
    internal class DimensionInstanceObjectDac : XmlObjectDac
    {
        #region Generated Code

        #region Object Descriptor

        private static readonly ObjectDacDescriptor _descriptor;

        public static ObjectDacDescriptor Descriptor
        {
            [DebuggerStepThrough]
            get { return _descriptor; }
        }

        #endregion

        #region Columns

        private const string _idFieldName = "Id";
        /// <summary>
        /// Parent id.
        ///   Note: XSD maps parent relationship to Id attribute, while database column is "DimensionSetId".
        ///   For this reason, be careful what constant is used in which scenario.
        /// </summary>
        public const string ParentIdFieldName = "DimensionSetId";
        /// <summary>
        /// The database column is DimensionId, but the XML element read and written for it is
        /// DefinitionId.
        /// </summary>
        private const string _dimensionIdFieldName = "DimensionId";
        private const string _definitionXmlFieldName = "DefinitionXml";

        private static readonly int _idFieldIndex;
        private static readonly int _parentIdFieldIndex;
        private static readonly int _dimensionIdFieldIndex;
        private static readonly int _definitionXmlFieldIndex;

        #endregion

        /// <summary>
        /// The parent column is NVARCHAR because dimension set keys are the text built by
        /// DimensionSetObjectDac.MakeIdentifier. A prerequisite dependency ties DimensionId to the
        /// definition table.
        /// </summary>
        static DimensionInstanceObjectDac()
        {
            TableColumn[] columns = new TableColumn[]
            {
                new TableColumn(_idFieldName, "UNIQUEIDENTIFIER", false, false),
                new TableColumn(ParentIdFieldName, "NVARCHAR", false, false),
                new TableColumn(_dimensionIdFieldName, "UNIQUEIDENTIFIER", false, false),
                new TableColumn(_definitionXmlFieldName, "XML", false, false)
            };
            columns[0].IsPrimaryKey = true;

            TableSchema schema = new TableSchema("FrameImageDimensionInstance", columns);

            DacProfile profile = new DacProfile(schema.Id);
            // Reads DimensionDefinitionObjectDac.Descriptor, which triggers that class's static
            // constructor first, so the definition descriptor is built before this dependency uses
            // it.
            DependencyProfile definitionDependency =
                new DependencyProfile(DimensionDefinitionObjectDac.Descriptor.Id.Identifer, _dimensionIdFieldName);
            profile.AddPrerequisiteDependency(definitionDependency);

            _idFieldIndex = schema.LookupFieldByName(_idFieldName);
            _parentIdFieldIndex = schema.LookupFieldByName(ParentIdFieldName);
            _dimensionIdFieldIndex = schema.LookupFieldByName(_dimensionIdFieldName);
            _definitionXmlFieldIndex = schema.LookupFieldByName(_definitionXmlFieldName);

            _descriptor = new ObjectDacDescriptor(typeof(DimensionInstanceObjectDac), profile, schema);
        }

        public DimensionInstanceObjectDac(DatabaseAccessor database)
            : base(database, _descriptor, FrameImageSettingsDb.DataTypeNames) { }

        public DimensionInstanceObjectDac(XmlHierarchyContext context)
            : base(context, _descriptor) { }

        /// <summary>
        /// Fills all four columns in schema order from the object.
        /// </summary>
        public static object[] RowFromObject(DimensionInstanceObject dimension)
        {
            object[] row = new object[_descriptor.Schema.Columns.Length];
            row[_idFieldIndex] = dimension.Id;
            row[_parentIdFieldIndex] = dimension.DimensionSetId;
            row[_dimensionIdFieldIndex] = dimension.DimensionDefinitionId;
            row[_definitionXmlFieldIndex] = dimension.DefinitionXml;
            return row;
        }

        /// <summary>
        /// The parent id is read back as a string, matching the NVARCHAR column that holds the
        /// set's composed key.
        /// </summary>
        public static DimensionInstanceObject ObjectFromRow(object[] row)
        {
            TableSchema schema = _descriptor.Schema;
            IValueFormatter idFormatter = schema.Columns[_idFieldIndex].Formatter;
            IValueFormatter parentIdFormatter = schema.Columns[_parentIdFieldIndex].Formatter;
            IValueFormatter dimensionIdFormatter = schema.Columns[_dimensionIdFieldIndex].Formatter;
            IValueFormatter xmlFormatter = schema.Columns[_definitionXmlFieldIndex].Formatter;

            return new DimensionInstanceObject(
                idFormatter.GetGuid(row[_idFieldIndex]),
                parentIdFormatter.GetString(row[_parentIdFieldIndex]),
                dimensionIdFormatter.GetGuid(row[_dimensionIdFieldIndex]),
                xmlFormatter.GetString(row[_definitionXmlFieldIndex]));
        }

        #endregion

        #region Writer Methods

        /// <summary>
        /// Restores the stored root element name, writes the Id attribute and the DimensionId
        /// column as a DefinitionId element, then replays the preserved children.
        /// </summary>
        private void WriteXml(XmlWriter writer, object[] row)
        {
            TableSchema schema = Schema;

            IValueFormatter xmlFormatter = schema.Columns[_definitionXmlFieldIndex].Formatter;

            using (XmlReader reader = XmlHelper.CreateReaderFromString(xmlFormatter.GetString(row[_definitionXmlFieldIndex])))
            {
                XmlHelper.ReadToFirstElement(reader);
                writer.WriteStartElement(reader.LocalName);

                WriteAttributeField(writer, _idFieldName, row, _idFieldIndex);

                WriteElementField(writer, "DefinitionId", row, _dimensionIdFieldIndex);

                XmlHelper.CopyChildNodes(reader, writer);

                writer.WriteEndElement();
            }
        }

        #endregion

        #region Object Dac Members

        public override object CreateObjectFromRow(object[] row)
        {
            return ObjectFromRow(row);
        }

        public override object[] CreateRowFromObject(object obj)
        {
            DimensionInstanceObject dimension = obj as DimensionInstanceObject;
            if (dimension == null)
            {
                return base.CreateRowFromObject(obj);
            }

            return RowFromObject(dimension);
        }

        public override IList<string> ElementIds
        {
            [DebuggerStepThrough]
            get { return new[] { "DimensionInstance" }; }
        }

        public override IList<string> CollectionElementIds
        {
            [DebuggerStepThrough]
            get { return new[] { "Dimensions" }; }
        }

        /// <summary>
        /// The caller's parentId goes straight into DimensionSetId. When a set is parsed, this is
        /// the composed set key. Id is filled only when an Id attribute exists; otherwise the slot
        /// stays null, with no default as in definitions. A DefinitionId child fills DimensionId,
        /// and every other child element is preserved in DefinitionXml.
        /// </summary>
        public override object[] ParseXml(XmlReader reader, object parentId, bool? isUserDefined)
        {
            TableSchema schema = Schema;

            object[] row = new object[schema.Columns.Length];

            row[_parentIdFieldIndex] = parentId;

            StringBuilder xmlText = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(xmlText))
            {
                IValueFormatter idFormatter = schema.Columns[_idFieldIndex].Formatter;

                writer.WriteStartElement(reader.LocalName);

                string valueText;
                if (XmlHelper.CopyAndExtractAttributes(reader, writer, _idFieldName,
                                                       out valueText))
                {
                    row[_idFieldIndex] = idFormatter.ReadFromString(valueText);
                }

                // Same reading pattern as the definition parser: stop at the root's EndElement,
                // and skip non-element nodes.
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
                            if (reader.LocalName == "DefinitionId")
                            {
                                IValueFormatter dimensionIdFormatter = schema.Columns[_dimensionIdFieldIndex].Formatter;
                                row[_dimensionIdFieldIndex] = dimensionIdFormatter.ReadFromXml(reader);
                                continue;
                            }

                            XmlHelper.CopyElement(reader, writer);
                        }
                    }
                }

                writer.WriteEndElement();
            }

            // Taken after the writer is disposed, so all buffered output is included.
            row[_definitionXmlFieldIndex] = xmlText.ToString();

            return row;
        }

        /// <summary>
        /// Looks up the primary keys of instances whose foreign key matches parentId, using the
        /// dimension set descriptor as the parent table. Output goes inside one Dimensions wrapper,
        /// which is written only when at least one key is found.
        /// </summary>
        public override bool WriteXml(XmlWriter writer, object parentId, bool? isUserDefined)
        {
            bool wroteAnything = false;

            SqlIdentifier parentSqlId = DimensionSetObjectDac.Descriptor.Id;

            IList<object> primaryKeys = GetIds(ParameterSource.ForeignKeyId, parentSqlId, new[] { parentId });
            if (primaryKeys.Count > 0)
            {
                wroteAnything = true;

                writer.WriteStartElement("Dimensions");

                // With more than one key, a sorted copy makes the output order independent of the
                // order GetIds returns.
                if (primaryKeys.Count > 1)
                {
                    List<object> sortedKeys = new List<object>(primaryKeys);
                    sortedKeys.Sort();
                    primaryKeys = sortedKeys;
                }

                foreach (object primaryKey in primaryKeys)
                {
                    object[] row;
                    // A key with no matching row is skipped. The wrapper has already been opened
                    // by then, so it can end up empty while the method still returns true.
                    if (TryGetRowByPrimaryId(primaryKey, out row))
                    {
                        // is a straight XML
                        WriteXml(writer, row);
                    }
                }

                writer.WriteEndElement();
            }

            return wroteAnything;
        }

        #endregion
    }

    #endregion

    #region DimensionSetObjectDac

    /// <summary>
    /// Holds dimension sets belonging to a diagram style. The key is not read from XML. It is
    /// composed by MakeIdentifier from the parent id and the set's qualifiers. Removed dimensions
    /// and dimension instances hang off that key.
    /// </summary>
    internal class DimensionSetObjectDac : XmlObjectDac
    {
        #region Generated Code

        #region Object Descriptor

        private static readonly ObjectDacDescriptor _descriptor;

        public static ObjectDacDescriptor Descriptor
        {
            [DebuggerStepThrough]
            get { return _descriptor; }
        }

        #endregion

        #region Columns

        /// <summary>
        /// This column holds the composed key text, not a value taken from the XML.
        /// </summary>
        private const string _idFieldName = "SetTypeId";
        /// <summary>
        /// Parent id.
        ///   Note: XSD maps parent relationship to Id attribute, while database column is "DiagramStyleId".
        ///   For this reason, be careful what constant is used in which scenario.
        /// </summary>
        public const string ParentIdFieldName = "DiagramStyleId";
        private const string _setTypeFieldName = "SetType";
        private const string _trussAppFieldName = "TrussApp";
        private const string _trussTypeFieldName = "TrussType";
        private const string _partIdFieldName = "PartId";

        private static readonly int _idFieldIndex;
        private static readonly int _parentIdFieldIndex;
        private static readonly int _setTypeFieldIndex;
        private static readonly int _trussAppFieldIndex;
        private static readonly int _trussTypeFieldIndex;
        private static readonly int _partIdFieldIndex;

        #endregion

        /// <summary>
        /// Registers removed dimensions and dimension instances as children linked through their
        /// DimensionSetId column, with CanMergeChildren set on both. Reading the two descriptors
        /// triggers those classes' static constructors.
        /// </summary>
        static DimensionSetObjectDac()
        {
            TableColumn[] columns = new TableColumn[]
            {
                new TableColumn(_idFieldName, "NVARCHAR", false, false),
                new TableColumn(ParentIdFieldName, "UNIQUEIDENTIFIER", false, false),
                new TableColumn(_setTypeFieldName, "NVARCHAR", false, false),
                new TableColumn(_trussAppFieldName, "NVARCHAR", false, false),
                new TableColumn(_trussTypeFieldName, "NVARCHAR", false, false),
                new TableColumn(_partIdFieldName, "INT", false, false)
            };
            columns[0].IsPrimaryKey = true;

            TableSchema schema = new TableSchema("FrameImageDimensionSet", columns);

            DacProfile profile = new DacProfile(schema.Id);

            DependencyProfile removedDimensionsDependency =
                new DependencyProfile(RemovedDimensionObjectDac.Descriptor.Id.Identifer, "DimensionSetId");
            removedDimensionsDependency.CanMergeChildren = true;
            profile.AddChildDependency(removedDimensionsDependency);

            DependencyProfile dimensionsDependency =
                new DependencyProfile(DimensionInstanceObjectDac.Descriptor.Id.Identifer, "DimensionSetId");
            dimensionsDependency.CanMergeChildren = true;
            profile.AddChildDependency(dimensionsDependency);

            _idFieldIndex = schema.LookupFieldByName(_idFieldName);
            _parentIdFieldIndex = schema.LookupFieldByName(ParentIdFieldName);
            _setTypeFieldIndex = schema.LookupFieldByName(_setTypeFieldName);
            _trussAppFieldIndex = schema.LookupFieldByName(_trussAppFieldName);
            _trussTypeFieldIndex = schema.LookupFieldByName(_trussTypeFieldName);
            _partIdFieldIndex = schema.LookupFieldByName(_partIdFieldName);

            _descriptor = new ObjectDacDescriptor(typeof(DimensionSetObjectDac), profile, schema);
        }

        public DimensionSetObjectDac(DatabaseAccessor database)
            : base(database, _descriptor, FrameImageSettingsDb.DataTypeNames) { }

        public DimensionSetObjectDac(XmlHierarchyContext context)
            : base(context, _descriptor) { }

        /// <summary>
        /// The key is recomputed from the object's own fields, so the same parent and qualifiers
        /// always produce the same key as ParseXml computes.
        /// </summary>
        public static object[] RowFromObject(DimensionSetObject dimensionSet)
        {
            object[] row = new object[_descriptor.Schema.Columns.Length];
            row[_idFieldIndex] = MakeIdentifier(dimensionSet.DiagramStyleId, dimensionSet.SetType,
                                                dimensionSet.TrussApplication, dimensionSet.TrussType, dimensionSet.PartId);
            row[_parentIdFieldIndex] = dimensionSet.DiagramStyleId;
            row[_setTypeFieldIndex] = dimensionSet.SetType;
            row[_trussAppFieldIndex] = dimensionSet.TrussApplication;
            row[_trussTypeFieldIndex] = dimensionSet.TrussType;
            row[_partIdFieldIndex] = dimensionSet.PartId;
            return row;
        }

        /// <summary>
        /// The key column is not read here. The object is rebuilt from the parent id and
        /// qualifiers, and PartId comes back as a nullable int.
        /// </summary>
        public static DimensionSetObject ObjectFromRow(object[] row)
        {
            TableSchema schema = _descriptor.Schema;
            IValueFormatter parentIdFormatter = schema.Columns[_parentIdFieldIndex].Formatter;
            IValueFormatter setTypeFormatter = schema.Columns[_setTypeFieldIndex].Formatter;
            IValueFormatter trussAppFormatter = schema.Columns[_trussAppFieldIndex].Formatter;
            IValueFormatter trussTypeFormatter = schema.Columns[_trussTypeFieldIndex].Formatter;
            IValueFormatter partIdFormatter = schema.Columns[_partIdFieldIndex].Formatter;

            return new DimensionSetObject(
                parentIdFormatter.GetGuid(row[_parentIdFieldIndex]),
                setTypeFormatter.GetString(row[_setTypeFieldIndex]),
                trussAppFormatter.GetString(row[_trussAppFieldIndex]),
                trussTypeFormatter.GetString(row[_trussTypeFieldIndex]),
                partIdFormatter.GetNullableInt32(row[_partIdFieldIndex]));
        }

        /// <summary>
        /// Builds the set key from the parent id, followed by one labelled segment for each
        /// qualifier that is present. For example, parent g, setType "Top", a blank trussApp,
        /// trussType "Roof" and partId 3 give "g:SetType=Top:TrussType=Roof:PartId=3". Null, empty
        /// and whitespace-only strings are all omitted, so they produce the same key. A null
        /// parentId appends nothing.
        /// </summary>
        public static object MakeIdentifier(object parentId, string setType, string trussApp, string trussType,
            int? partId)
        {
            StringBuilder idText = new StringBuilder();
            idText.Append(parentId);

            if (!string.IsNullOrWhiteSpace(setType))
            {
                idText.AppendFormat(":SetType={0}", setType);
            }

            if (!string.IsNullOrWhiteSpace(trussApp))
            {
                idText.AppendFormat(":TrussApp={0}", trussApp);
            }
            
            if (!string.IsNullOrWhiteSpace(trussType))
            {
                idText.AppendFormat(":TrussType={0}", trussType);
            }

            // A PartId of 0 is still appended. Only null is left out.
            if (partId != null)
            {
                idText.AppendFormat( ":PartId={0}", partId );
            }

            return idText.ToString();
        }

        #endregion

        #region Writer Methods

        /// <summary>
        /// Unlike the other two classes, the element name is fixed and no preserved XML is
        /// replayed. Only the mapped fields and the two child collections are written.
        /// </summary>
        private void WriteXml(XmlWriter writer, object[] row)
        {
            writer.WriteStartElement("DimensionSet");

            // Must use XML attribute name, which differs from database field
            WriteAttributeField(writer, _setTypeFieldName, row, _setTypeFieldIndex);
            // The XML element is TrussApplication, while the column is TrussApp.
            WriteElementField(writer, "TrussApplication", row, _trussAppFieldIndex);
            WriteElementField(writer, _trussTypeFieldName, row, _trussTypeFieldIndex);
            WriteElementField(writer, _partIdFieldName, row, _partIdFieldIndex);

            // Passes the composed key as the parent id, which matches the DimensionSetId values
            // that ParseXml gave the child rows. Removed dimensions are written before the
            // instances.
            Context.WriteChildXml(writer, RemovedDimensionObjectDac.Descriptor.Id, row[_idFieldIndex]);
            Context.WriteChildXml(writer, DimensionInstanceObjectDac.Descriptor.Id, row[_idFieldIndex]);

            writer.WriteEndElement();
        }

        #endregion

        #region Object Dac Members

        public override object CreateObjectFromRow(object[] row)
        {
            return ObjectFromRow(row);
        }

        public override object[] CreateRowFromObject(object obj)
        {
            DimensionSetObject dimensionSet = obj as DimensionSetObject;
            if (dimensionSet == null)
            {
                return base.CreateRowFromObject(obj);
            }

            return RowFromObject(dimensionSet);
        }

        public override IList<string> ElementIds
        {
            [DebuggerStepThrough]
            get { return new[] { "DimensionSet" }; }
        }

        public override IList<string> CollectionElementIds
        {
            [DebuggerStepThrough]
            get { return new[] { "DimensionSets" }; }
        }

        /// <summary>
        /// Reads the SetType attribute and the typed child elements into the row. The
        /// RemovedDimensions and Dimensions subtrees are saved as text and parsed only after the
        /// loop. Their rows need the composed key, and that key is known only once every qualifier
        /// has been read, which may come after the collections. Unrecognised children are skipped
        /// and not preserved.
        /// </summary>
        public override object[] ParseXml(XmlReader reader, object parentId, bool? isUserDefined)
        {
            TableSchema schema = Schema;

            object[] row = new object[schema.Columns.Length];

            row[_parentIdFieldIndex] = parentId;

            string setTypeText = null;
            string trussTypeText = null;
            string trussAppText = null;
            // Stays null unless a PartId element parses as an integer. In that case both the key
            // and the PartId column leave it out.
            int? partId = null;
            string removedDimensionsText = null;
            string dimensionsText = null;

            #region Read Typed Fields

            if (XmlHelper.TryFindAttribute(reader, _setTypeFieldName, out setTypeText))
            {
                row[_setTypeFieldIndex] = setTypeText;
            }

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
                        switch (reader.LocalName)
                        {
                            case "TrussApplication":
                                trussAppText = XmlHelper.ReadElementAsText(reader);
                                row[_trussAppFieldIndex] = trussAppText;
                                break;
                            case _trussTypeFieldName:
                                trussTypeText = XmlHelper.ReadElementAsText(reader);
                                row[_trussTypeFieldIndex] = trussTypeText;
                                break;
                            case _partIdFieldName:
                                int n = 0;
                                // The helper's result decides whether PartId is set. On failure
                                // the column slot remains null.
                                if (XmlHelper.ReadElementAsInt(reader, ref n))
                                {
                                    partId = n;
                                    row[_partIdFieldIndex] = partId;
                                }
                                break;
                            case "RemovedDimensions":
                                removedDimensionsText = XmlHelper.SerializeElement(reader);
                                break;
                            case "Dimensions":
                                dimensionsText = XmlHelper.SerializeElement(reader);
                                break;
                            default:
                                XmlHelper.SkipXmlElement(reader);
                                break;
                        }
                    }
                }
            }

            #endregion

            // Uses the same composition as RowFromObject, so a set parsed from XML and one built
            // from an object with equal values share a key.
            object id = MakeIdentifier(parentId, setTypeText, trussAppText, trussTypeText, partId);
            row[_idFieldIndex] = id;

            // Blank text means the collection element was absent. A reader that finds no element
            // parses nothing.
            if (!string.IsNullOrWhiteSpace(removedDimensionsText))
            {
                using (XmlReader childReader = XmlHelper.CreateReaderFromString(removedDimensionsText))
                {
                    if (XmlHelper.ReadToFirstElement(childReader))
                    {
                        // The composed key becomes the parent id for the child rows, and the
                        // caller's ownership filter is passed through unchanged.
                        Context.ParseChildCollection(childReader, id, isUserDefined);
                    }
                }
            }

            if (!string.IsNullOrWhiteSpace(dimensionsText))
            {
                using (XmlReader childReader = XmlHelper.CreateReaderFromString(dimensionsText))
                {
                    if (XmlHelper.ReadToFirstElement(childReader))
                    {
                        Context.ParseChildCollection(childReader, id, isUserDefined);
                    }
                }
            }

            return row;
        }

        /// <summary>
        /// Finds the sets whose DiagramStyleId matches parentId and writes them under one
        /// DimensionSets wrapper, sorted by their composed keys when there is more than one. Each
        /// set then writes its own child collections through the context. Keys without a row are
        /// skipped, although the wrapper is still written.
        /// </summary>
        public override bool WriteXml(XmlWriter writer, object parentId, bool? isUserDefined)
        {
            bool wroteAnything = false;

            SqlIdentifier parentSqlId = DiagramStyleObjectDac.Descriptor.Id;

            IList<object> primaryKeys = GetIds(ParameterSource.ForeignKeyId, parentSqlId, new[] { parentId });
            if (primaryKeys.Count > 0)
            {
                wroteAnything = true;

                writer.WriteStartElement("DimensionSets");

                if (primaryKeys.Count > 1)
                {
                    List<object> sortedKeys = new List<object>(primaryKeys);
                    sortedKeys.Sort();
                    primaryKeys = sortedKeys;
                }

                foreach (object primaryKey in primaryKeys)
                {
                    object[] row;
                    if (TryGetRowByPrimaryId(primaryKey, out row))
                    {
                        // is a straight XML
                        WriteXml(writer, row);
                    }
                }

                writer.WriteEndElement();
            }

            return wroteAnything;
        }

        #endregion
    }

    #endregion
}
