/*
 * Stores per-member-type text styles that sit under a member text style, converting them between
 * rows, objects and XML. Each row gets a composite string key built from the parent style's GUID,
 * the member type and an optional specialization, so the key is derived rather than read from XML.
 * ParseXml lifts MemberType and MemberTypeSpecialization out of the element's attributes and keeps
 * the rest of the element in DefinitionXml; the private WriteXml reverses that. The public
 * WriteXml takes a parent id and emits that parent's children in sorted key order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
    /// <summary>
    /// Its DacProfile declares no dependencies; the parent link is declared by
    /// MemberTextStyleObjectDac, using the MemberTextStyleId column name.
    /// </summary>
    internal class MemberTypeStyleObjectDac : XmlObjectDac
    {
        private const string _idFieldName = "Id";
        /// <summary>
        /// Must match the MemberTextStyleId string that MemberTextStyleObjectDac uses for its child
        /// dependency.
        /// </summary>
        public const string ParentIdFieldName = "MemberTextStyleId";
        private const string _memberTypeFieldName = "MemberType";
        private const string _memberTypeSpecializationFieldName = "MemberTypeSpecialization";
        private const string _definitionXmlFieldName = "DefinitionXml";

        private static readonly int _idFieldIndex;
        private static readonly int _parentIdFieldIndex;
        private static readonly int _memberTypeFieldIndex;
        private static readonly int _memberTypeSpecializationFieldIndex;
        private static readonly int _definitionXmlFieldIndex;

        private static readonly ObjectDacDescriptor _descriptor;

        public static ObjectDacDescriptor Descriptor { get { return _descriptor; } }

        public override IList<string> ElementIds { get { return new string[] { "MemberTypeTextStyle" }; } }
        public override IList<string> CollectionElementIds { get { return new string[] { "MemberTypeStyles" }; } }


        static MemberTypeStyleObjectDac()
        {
            // DefinitionXml comes before MemberTypeSpecialization in this array. The indices below
            // are looked up by name, so the code does not rely on this order.
            var colProfile = new TableColumn[] {
                new TableColumn(_idFieldName, "NVARCHAR", false, false),
                new TableColumn(ParentIdFieldName, "UNIQUEIDENTIFIER", false, false),
                new TableColumn(_memberTypeFieldName, "NVARCHAR", false, false),
                new TableColumn(_definitionXmlFieldName, "XML", false, false),
                new TableColumn(_memberTypeSpecializationFieldName, "NVARCHAR", false, false),
            };
            // The primary key is the composite string Id, not the parent GUID, so one parent can
            // own several rows.
            colProfile[0].IsPrimaryKey = true;

            var schema = new TableSchema("FrameImageMemberTypeTextStyle", colProfile);
            var desc = new DacProfile( schema.Id );

            _idFieldIndex = schema.LookupFieldByName(_idFieldName);
            _parentIdFieldIndex = schema.LookupFieldByName(ParentIdFieldName);
            _memberTypeFieldIndex = schema.LookupFieldByName(_memberTypeFieldName);
            _memberTypeSpecializationFieldIndex = schema.LookupFieldByName( _memberTypeSpecializationFieldName );
            _definitionXmlFieldIndex = schema.LookupFieldByName(_definitionXmlFieldName);
            _descriptor = new ObjectDacDescriptor(typeof(MemberTypeStyleObjectDac), desc, schema);
        }

        public MemberTypeStyleObjectDac(DatabaseAccessor database)
            : base(database, _descriptor, FrameImageSettingsDb.DataTypeNames)
        {  }

        public MemberTypeStyleObjectDac( XmlHierarchyContext context )
            : base( context, _descriptor )
        {  }

        public static object[] RowFromObject( MemberTypeStyleObject memberStyle )
        {
            object[] row = new object[ _descriptor.Schema.Columns.Length ];
            // The key is rebuilt from the parent id and the member type values, so it changes
            // whenever any of them changes.
            row[_idFieldIndex] = MakeIdentifier( memberStyle.MemberTextStyleId, memberStyle.MemberType, memberStyle.MemberTypeSpecialization );
            row[_parentIdFieldIndex] = memberStyle.MemberTextStyleId;
            row[_memberTypeFieldIndex] = memberStyle.MemberType;
            row[_definitionXmlFieldIndex] = memberStyle.DefinitionXml;
            row[_memberTypeSpecializationFieldIndex] = memberStyle.MemberTypeSpecialization;
            return row;
        }

        /// <summary>
        /// The Id column is not read, because the object carries only the parts the key is built
        /// from.
        /// </summary>
        public static MemberTypeStyleObject ObjectFromRow( object[] row )
        {
            var schema = _descriptor.Schema;
            var memberTypeFormatter = schema.Columns[ _memberTypeFieldIndex ].Formatter;
            var memberTypeSpecializationFormatter = schema.Columns[_memberTypeSpecializationFieldIndex].Formatter;
            var parentFormatter = schema.Columns[ _parentIdFieldIndex ].Formatter;
            var definitionXmlFormatter = schema.Columns[ _definitionXmlFieldIndex ].Formatter;
            return new MemberTypeStyleObject(
                        parentFormatter.GetGuid( row[ _parentIdFieldIndex ] ),
                        memberTypeFormatter.GetString( row[ _memberTypeFieldIndex ] ),
                        definitionXmlFormatter.GetString(row[_definitionXmlFieldIndex]),
                        memberTypeSpecializationFormatter.GetString(row[_memberTypeSpecializationFieldIndex])
                        );
        }

        /// <summary>
        /// Example: parent P, member type Beam and specialization Column give "P:Beam:Column". A
        /// null, empty or whitespace-only specialization gives "P:Beam". A null parentId formats as
        /// empty text.
        /// </summary>
        public static object MakeIdentifier( object parentId, string memberType, string memberUIType )
        {
            string id = string.Format("{0}:{1}", parentId, memberType);
            if (!string.IsNullOrWhiteSpace(memberUIType))
                id += $":{memberUIType}";
            return id;
        }

        /// <summary>
        /// Rebuilds one element from its row. The root name and attributes come from the stored
        /// DefinitionXml, then MemberType and MemberTypeSpecialization are added as attributes from
        /// their columns, then the stored child nodes are copied.
        /// </summary>
        private void WriteXml(XmlWriter writer, object[] row)
        {
            var definitionXmlFormatter = this.Schema.Columns[ _definitionXmlFieldIndex ].Formatter;
            using (XmlReader definitionXmlReader = XmlHelper.CreateReaderFromString(definitionXmlFormatter.GetString(row[_definitionXmlFieldIndex])))
            {
                XmlHelper.ReadToFirstElement( definitionXmlReader );

                writer.WriteStartElement( definitionXmlReader.LocalName );
                writer.WriteAttributes( definitionXmlReader, false );

                WriteAttributeField( writer, _memberTypeFieldName, row, _memberTypeFieldIndex );
                WriteAttributeField( writer, _memberTypeSpecializationFieldName, row, _memberTypeSpecializationFieldIndex );

                XmlHelper.CopyChildNodes( definitionXmlReader, writer );

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Walks the element's attributes once, capturing MemberType and MemberTypeSpecialization
        /// into the out values and writing every other attribute to the destination. Returns true
        /// only when MemberType was present; a specialization alone does not count. On a
        /// non-element node nothing is copied and both outputs stay empty.
        /// </summary>
        private bool ExtractMemberTypesAndCopyAttributes(XmlReader source, XmlWriter destination, out string memberType, out string memberTypeSpecialization)
        {
            memberType = String.Empty;
            memberTypeSpecialization = String.Empty;
            var extracted = false;

            if (source.NodeType == XmlNodeType.Element)
            {
                for ( bool hasAttributes = source.MoveToFirstAttribute(); hasAttributes; hasAttributes = source.MoveToNextAttribute() )
                {
                    if ( source.LocalName == _memberTypeFieldName )
                    {
                        memberType = source.Value;
                        extracted = true;
                    }
                    else if ( source.LocalName == _memberTypeSpecializationFieldName )
                    {
                        memberTypeSpecialization = source.Value;
                    }
                    else
                    {
                        destination.WriteAttributeString( source.LocalName, source.Value );
                    }
                }

                // Returns the reader to the element node, so the caller's IsEmptyElement check and
                // child copy see the element and not its last attribute.
                source.MoveToElement();
            }

            return extracted;
        }

        public override object CreateObjectFromRow(object[] row)
        {
            return ObjectFromRow( row );
        }

        public override object[] CreateRowFromObject(object obj)
        {
            var typedInstance = obj as MemberTypeStyleObject;
            if (typedInstance == null)
            {
                return base.CreateRowFromObject( obj );
            }

            return RowFromObject( typedInstance );
        }


        /// <summary>
        /// isUserDefined is not used; this table has no ownership column.
        /// </summary>
        public override object[] ParseXml(XmlReader reader, object parentId, bool? isUserDefined)
        {
            object[] row = new object[this.Schema.Columns.Length];
            // The parent link comes from the caller, not from the XML.
            row[_parentIdFieldIndex] = parentId;
            var remainingXmlBuilder = new StringBuilder();

            using (var remainingXml = XmlWriter.Create(remainingXmlBuilder))
            {
                var membertStyleFormatter = this.Schema.Columns[ _memberTypeFieldIndex ].Formatter;

                remainingXml.WriteStartElement( reader.LocalName );

                string memberType;
                string memberUIType;
                // Without a MemberType attribute, the Id, MemberType and MemberTypeSpecialization
                // cells stay null. A missing specialization reaches ReadFromString as an empty
                // string.
                if (ExtractMemberTypesAndCopyAttributes( reader, remainingXml, out memberType, out memberUIType))
                {
                    row[ _idFieldIndex ] = MakeIdentifier( parentId, memberType, memberUIType );
                    row[ _memberTypeFieldIndex ] = membertStyleFormatter.ReadFromString( memberType );
                    // The specialization is read through the MemberType column's formatter; both
                    // columns are NVARCHAR.
                    row[ _memberTypeSpecializationFieldIndex ] = membertStyleFormatter.ReadFromString( memberUIType );
                }

                // Since we're not handling sub-elements, we just want to copy the
                // rest of the element over
                if (!reader.IsEmptyElement)
                {
                    XmlHelper.CopyChildNodes( reader, remainingXml );
                }

                remainingXml.WriteEndElement();
            }

            // DefinitionXml keeps the element name, its remaining attributes and its children, but
            // not the two member type attributes.
            row[ _definitionXmlFieldIndex ] = remainingXmlBuilder.ToString();
            return row;
        }

        /// <summary>
        /// Emits the children of one parent style, and isUserDefined does not filter them. The
        /// wrapper is opened as soon as any id matches. If none of the matching rows can then be
        /// fetched, an empty MemberTypeStyles element is still written and true is returned.
        /// </summary>
        public override Boolean WriteXml(XmlWriter writer, object parentId, Boolean? isUserDefined)
        {
            var hasChildren = false;
            var pkId = MemberTextStyleObjectDac.Descriptor.Id;
            var childIds = this.GetIds(ParameterSource.ForeignKeyId, pkId, parentId);
            if (childIds.Count > 0)
            {
                hasChildren = true;
                writer.WriteStartElement( "MemberTypeStyles" );

                // Sort by string name if necessary
                if (childIds.Count > 1)
                {
                    var sortedChildIds = new List<object>( childIds );
                    // Sorting uses the default comparer on the composite string keys, so output
                    // order follows the keys' text rather than storage order.
                    sortedChildIds.Sort();
                    childIds = sortedChildIds;
                }

                foreach( var childId in childIds )
                {
                    object[] row;
                    if (this.TryGetRowByPrimaryId( childId, out row ))
                    {
                        WriteXml( writer, row );
                    }
                }

                writer.WriteEndElement();
            }
            return hasChildren ;
        }
    }
}
