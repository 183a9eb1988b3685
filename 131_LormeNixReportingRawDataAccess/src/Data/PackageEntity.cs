using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace LormeNix.Reporting.RawDataAccess.Data
{
    /// <summary>
    /// The PackageEntity class describes a record in memory while they are being read from a package.
    /// </summary>
    /// <remarks>
    /// <para>
    /// In a package a PackageEntity is serialized to its own unique <i>Entity</i> or <i>Object</i> element. This
    /// contains the values of the field columns of its <see cref="PackageItem.Schema">Schema</see>.See the Package Format document for a
    /// description of Entity element and Object element structure.
    /// </para>
    /// <para>
    /// A PackageEntity may also store <see cref="PackageItem.IsUpsert">Upsert</see> status, <see cref="Prerequisite">Prerequisite</see>
    /// and <see cref="Association">Association</see> values. It exposes accessors to Upsert status because
    /// this is appropriate to single PackageEntities that are read from packages. Prerequisites and Associations are combined
    /// with a PackageEntity's Children and are read and written together.
    /// </para>
    /// <para>
    /// A PackageEntity may be returned by a PackageManager as part of a <see cref="PackageContent">PackageContent</see>. This
    /// class makes specific provision for this role by exposing implementations of PackageItem virtual members that perform
    /// uniform handling of all PackageItems.
    /// </para>
    /// <para>
    /// Routines that are specific to reading and writing the XML content of a package to or from PackageEntities are in
    /// the PackageSerializer class.
    /// </para>
    /// <para>The PackageEntity class adheres to build configuration <see cref="RawDataAccess/#safety-of-packageentities">use
    /// rules</see></para>.
    /// </remarks>
    public class PackageEntity : PackageItem
    {
        private const string DataTypeAttributeId = "DataType";

        public const string ObjectTag = "Object";
        
        internal const string EntityTag = "Entity";

        private const string PrerequisitesGroupTag = "Prerequisites";
        private const string PrerequisiteTag = "Prerequisite";

        private const string AssociationsGroupTag = "Associations";
        private const string AssociationTag = "Association";

        private const string TableAttributeId = "Table";
        private const string ObjectAttributeId = "ObjectType";
        private const string IdAttributeId = "Id";
        private const string SequenceAttributeId = "Sequence";

        private const string ChildrenGroupTag = "Children";

        private static readonly IComparer<Association> _compareByType = new CompareAssociationsByType();

        /// <summary>
        /// Groups associations by target table, then orders by sequence within a table, so
        /// WriteAssociations can write one group element per table.
        /// </summary>
        private class CompareAssociationsByType : IComparer<Association>
        {
            public int Compare(Association lhs, Association rhs)
            {
                int result = lhs.ChildTableId.CompareTo(rhs.ChildTableId);
                if (result == 0)
                {
                    if (lhs.Sequence != rhs.Sequence)
                    {
                        // Explicit comparison instead of subtraction, which could overflow for
                        // sequences far apart such as int.MinValue and int.MaxValue.
                        result = (lhs.Sequence < rhs.Sequence) ? -1 : 1;
                    }
                }
                return result;
            }
        }

        private static readonly PackageItem[] _emptyItems = new PackageItem[0];
        private List<PackageItem> _children;

        private static readonly Association[] _emptyAssociations = new Association[0];
        private List<Association> _associations;

        private static readonly Prerequisite[] _emptyPrerequisites = new Prerequisite[0];
        private List<Prerequisite> _prerequisites;

        // --- Public interface

        /// <summary>
        /// Return true if the PackageEntity has any Association objects.
        /// </summary>
        public bool HasAssociations
        {
            get { return _associations != null && _associations.Count > 0; }
        }

        /// <summary>
        /// Get the collection of Association objects from this PackageEntity.
        /// </summary>
        public IEnumerable<Association> AssociatedItems
        {
            get { return _associations ?? (IEnumerable<Association>)_emptyAssociations; }
        }

        /// <summary>
        /// Return true if the PackageEntity has any Prerequisite objects.
        /// </summary>
        public bool HasPrerequisites
        {
            get { return _prerequisites != null && _prerequisites.Count > 0; }
        }

        /// <summary>
        /// Get the collection of Prerequisite objects from this PackageEntity.
        /// </summary>
        public IEnumerable<Prerequisite> Prerequisites
        {
            get { return _prerequisites ?? (IEnumerable<Prerequisite>)_emptyPrerequisites; }
        }

        /// <summary>
        /// Return true if the PackageEntity has any child PackageItem objects.
        /// </summary>
        public bool HasChildren
        {
            get { return _children != null && _children.Count > 0; }
        }

        /// <summary>
        /// Get the collection of PackageItem objects from this PackageEntity.
        /// </summary>
        public IEnumerable<PackageItem> Children
        {
            get { return _children ?? (IEnumerable<PackageItem>)_emptyItems; }
        }

        /// <summary>
        /// Create a new instance of the PackageEntity class from the Schema of the table it corresponds to.
        /// </summary>
        internal PackageEntity(TableSchema schema)
            : base(schema)
        {

        }

        /// <summary>
        /// Create a new instance of the PackageEntity class from Schema and Value.
        /// </summary>
        /// <param name="schema">The Schema of the table whose Columns this PackageEntity encapsulates.</param>
        /// <param name="fieldValues">A collection of required TableColumn values.</param>
        internal PackageEntity(TableSchema schema, object[] fieldValues)
            : base(schema)
        {
            // The field values must match the schema's columns one for one; any other length
            // throws.
            if (fieldValues.Length != schema.Columns.Length)
            {
                throw new InvalidOperationException();
            }

            for (int i = 0; i < fieldValues.Length; ++i)
            {
                FieldValues[i] = fieldValues[i];
            }
        }

        /// <summary>
        /// Create a new instance of the PackageEntity class from a reader with the specified table Schema.
        /// </summary>
        internal PackageEntity(TableSchema schema, DbPackageManager packageContext, XmlReader reader)
            : base(schema)
        {
            // An empty element has no content or end tag, so reading on would consume the parent's
            // content.
            if (!reader.IsEmptyElement)
            {
                // Read over the content, reading in fields and children
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.LocalName)
                        {
                            case _fieldsGroupTag:
                                ReadFields(reader);
                                break;

                            case PrerequisitesGroupTag:
                                ReadPrerequisites(reader);
                                break;

                            case AssociationsGroupTag:
                                ReadAssociations(reader);
                                break;

                            case ChildrenGroupTag:
                                ReadChildren(packageContext, reader);
                                break;

                            default:
                                reader.SkipXmlElement();
                                break;
                        }
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        // The end tag of this element ends the loop; nested groups are read by
                        // their own helpers, which are expected to consume their end tags.
                        break;
                    }
                }
            }
        }

        internal void AddChildItem(PackageItem child)
        {
            if (_children == null)
            {
                _children = new List<PackageItem>();
            }
            _children.Add(child);
        }

        internal void AddPrerequisite(Prerequisite prerequisite)
        {
            if (_prerequisites == null)
            {
                _prerequisites = new List<Prerequisite>();
            }
            _prerequisites.Add(prerequisite);
        }

        internal void AddAssociation(Association association)
        {
            if (_associations == null)
            {
                _associations = new List<Association>();
            }
            _associations.Add(association);
        }

        internal static PackageEntity ReadXml(DbPackageManager packageContext, XmlReader reader)
        {
            PackageEntity result = null;

            // Read the entity or object's attributes
            string tableName = null;
            bool isObject = false;
            // The first Table or Object attribute found decides the schema kind; any later one is
            // ignored.
            for (var more = reader.MoveToFirstAttribute(); more; more = reader.MoveToNextAttribute())
            {
                if (reader.LocalName == TableAttributeId)
                {
                    tableName = reader.Value;
                    isObject = false;
                    break;
                }
                else if (reader.LocalName == ObjectAttributeId)
                {
                    tableName = reader.Value;
                    isObject = true;
                    break;
                }
            }

            // Parse the element with information about the schema.
            reader.MoveToElement();

            if (!string.IsNullOrWhiteSpace(tableName))
            {
                TableSchema schema;
                // An object name with no object schema falls back to a table schema of the same
                // name.
                if (isObject && packageContext.TryGetObjectSchema(tableName, out schema))
                {
                    result = new PackageEntity(schema, packageContext, reader);
                }
                else if (packageContext.TryGetTableSchema(tableName, out schema))
                {
                    result = new PackageEntity(schema, packageContext, reader);
                }
                else
                {
                    // Schema not resolved, skip element contents
                    reader.SkipXmlElement();
                }
            }
            else
            {
                // Schema not resolved, skip element contents
                reader.SkipXmlElement();
            }

            // Null when the schema cannot be resolved; the element is then skipped so reading
            // continues after it.
            return result;
        }

        /// <summary>
        /// Order of fields, prerequisites, associations and children is the order read back; the
        /// reader also accepts any order.
        /// </summary>
        internal override void WriteXml(XmlWriter writer)
        {
            // Using the packed form of the schema, write a table definition

            if (SchemaHelper.IsObjectSchema(Schema.Id))
            {
                writer.WriteStartElement(ObjectTag);
                writer.WriteAttributeString(ObjectAttributeId, SchemaHelper.GetObjectTypeName(Schema.Id));
            }
            else
            {
                writer.WriteStartElement(EntityTag);
                writer.WriteAttributeString(TableAttributeId, Schema.Id.Identifer);
            }

            WriteFields(writer);

            WritePrerequisites(writer);
            WriteAssociations(writer);
            WriteChildren(writer);

            writer.WriteEndElement();
        }

        private void ReadChildren(DbPackageManager packageContext, XmlReader reader)
        {
            // Read over the content, reading in child Records
            if (!reader.IsEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.LocalName)
                        {
                            case EntityTag:
                                ReadPackageEntity(packageContext, reader);
                                break;

                            case ObjectTag:
                                ReadPackageEntity(packageContext, reader);
                                break;

                            default:
                                reader.SkipXmlElement();
                                break;
                        }
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                }
            }
        }

        private void WriteChildren(XmlWriter writer)
        {
            if (HasChildren)
            {
                writer.WriteStartElement(ChildrenGroupTag);

                foreach (var child in _children)
                {
                    child.WriteXml(writer);
                }

                writer.WriteEndElement();
            }
        }

        private void ReadPackageEntity(DbPackageManager packageContext, XmlReader reader)
        {
            // Unresolved children are dropped silently.
            var item = PackageEntity.ReadXml(packageContext, reader);
            if (item != null)
            {
                if (_children == null)
                {
                    _children = new List<PackageItem>();
                }
                _children.Add(item);
            }
        }

        private void ReadPrerequisites(XmlReader reader)
        {
            if (!reader.IsEmptyElement)
            {
                while (reader.GetNextNamedElement(PrerequisiteTag))
                {
                    var prerequisite = ParsePrerequisite(reader);
                    if (prerequisite != null)
                    {
                        if (_prerequisites == null)
                        {
                            _prerequisites = new List<Prerequisite>();
                        }
                        _prerequisites.Add(prerequisite);
                    }
                }
            }
        }

        private Prerequisite ParsePrerequisite(XmlReader reader)
        {
            // Read the prerequisite's attributes
            bool more = reader.MoveToFirstAttribute();

            // A prerequisite without a Table attribute is treated as an object prerequisite.
            bool isTable = false;
            string schemaString = null;
            string id = null;
            while (more)
            {
                switch (reader.LocalName)
                {
                    case TableAttributeId:
                        schemaString = reader.Value;
                        isTable = true;
                        break;

                    case ObjectAttributeId:
                        schemaString = reader.Value;
                        isTable = false;
                        break;

                    case IdAttributeId:
                        id = reader.Value;
                        break;
                }

                more = reader.MoveToNextAttribute();
            }

            // Parse the element's content, its associated data.
            reader.MoveToElement();

            // Content of a prerequisite is skipped; only its attributes are kept.
            reader.SkipXmlElement();

            // Prerequisites lacking a schema name or an id are dropped.
            if (!string.IsNullOrWhiteSpace(schemaString) && !string.IsNullOrWhiteSpace(id))
            {
                if (isTable)
                {
                    return Prerequisite.CreateTablePrerequisite(schemaString, id);
                }
                else
                {
                    return Prerequisite.CreateObjectPrerequisite(schemaString, id);
                }
            }

            return null;
        }

        private void WritePrerequisites(XmlWriter writer)
        {
            if (HasPrerequisites)
            {
                writer.WriteStartElement(PrerequisitesGroupTag);

                foreach (var prerequisite in _prerequisites)
                {
                    writer.WriteStartElement(PrerequisiteTag);
                    // IsRecord decides whether the name is written as Table or ObjectType,
                    // matching how ParsePrerequisite reads them back.
                    if (prerequisite.IsRecord)
                    {
                        writer.WriteAttributeString(TableAttributeId, prerequisite.TableName);
                    }
                    else
                    {
                        writer.WriteAttributeString(ObjectAttributeId, prerequisite.ObjectType);
                    }
                    writer.WriteAttributeString(IdAttributeId, prerequisite.Id);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
        }

        private void ReadAssociations(XmlReader reader)
        {
            // Read the entity or object's attributes
            if (reader.IsEmptyElement)
            {
                return;
            }

            // The target table is taken from the group element's Table attribute and applies to
            // every Association inside it.
            bool more = reader.MoveToFirstAttribute();
            string tableName = null;
            while (more)
            {
                if (reader.LocalName == TableAttributeId)
                {
                    tableName = reader.Value;
                    break;
                }

                more = reader.MoveToNextAttribute();
            }

            // Parse the element with information about the schema.
            reader.MoveToElement();

            // A group without a table name leaves its Association elements unread.
            if (!string.IsNullOrWhiteSpace(tableName))
            {
                SqlIdentifier tableId = new SqlIdentifier(tableName);

                while (reader.GetNextNamedElement(AssociationTag))
                {
                    var association = ParseAssociation(reader, tableId);
                    if (association != null)
                    {
                        if (_associations == null)
                        {
                            _associations = new List<Association>();
                        }
                        _associations.Add(association);
                    }
                }
            }
        }

        private Association ParseAssociation(XmlReader reader, SqlIdentifier childTableId)
        {
            // Read the association's attributes
            bool more = reader.MoveToFirstAttribute();

            string id = null;
            // A missing or non-integer Sequence is kept as -1.
            int sequence = -1;
            while (more)
            {
                switch (reader.LocalName)
                {
                    case IdAttributeId:
                        id = reader.Value;
                        break;

                    case SequenceAttributeId:
                        int xmlSequence;
                        if (int.TryParse(reader.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out xmlSequence))
                        {
                            sequence = xmlSequence;
                        }
                        break;
                }

                more = reader.MoveToNextAttribute();
            }

            // Parse the element's content, its associated data.
            reader.MoveToElement();

            reader.SkipXmlElement();

            // Associations without an id are dropped.
            if (string.IsNullOrWhiteSpace(id))
            {
                return null;
            }

            return new Association(childTableId.Identifer, id, sequence);
        }

        private void WriteAssociations(XmlWriter writer)
        {
            if (HasAssociations)
            {
                // The associations should be written in Schema ID groups so create a sorted copy.
                List<Association> associations = new List<Association>(_associations);
                // Sorting a copy keeps the stored order unchanged.
                associations.Sort(_compareByType);

                SqlIdentifier? lastTableId = null;

                for (int i = 0; i < associations.Count; ++i)
                {
                    var association = associations[i];

                    // If required write a new group element to group Associations by target Table.
                    if (lastTableId.HasValue && !lastTableId.Value.Equals(association.ChildTableId))
                    {
                        writer.WriteEndElement();
                        writer.WriteStartElement(AssociationsGroupTag);
                        writer.WriteAttributeString(TableAttributeId, association.ChildTableId.Identifer);
                    }
                    else if (!lastTableId.HasValue)
                    {
                        writer.WriteStartElement(AssociationsGroupTag);
                        writer.WriteAttributeString(TableAttributeId, association.ChildTableId.Identifer);
                    }
                    lastTableId = association.ChildTableId;

                    // Write the actual association.
                    writer.WriteStartElement(AssociationTag);
                    writer.WriteAttributeString(IdAttributeId, association.ChildId);
                    writer.WriteAttributeString(SequenceAttributeId, association.Sequence.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }

                // Closes the last group; at least one was opened because the list is not empty.
                writer.WriteEndElement();
            }
        }
    }
}
