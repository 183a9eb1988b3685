/*
 * Maps member text styles between database rows, domain objects and an XML hierarchy. The static
 * constructor builds the table schema once, registers a child dependency on the member type style
 * table, and caches the column positions that every conversion method indexes into. ParseXml turns
 * an incoming element into a row. It keeps Id, Name, Description and IsUserDefined in their own
 * columns, stores every other child element in DefinitionXml, and hands nested MemberTypeStyles
 * collections to the hierarchy context. WriteXml rebuilds the element from those columns and the
 * stored XML, then asks the context to emit the children.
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
    /// Each row holds one text style keyed by a GUID Id. Member type styles refer back to it
    /// through their MemberTextStyleId column, so both DACs depend on that column name being the
    /// same.
    /// </summary>
    internal class MemberTextStyleObjectDac : XmlObjectDac
    {
        private const string _idFieldName = "Id";
        private const string _nameFieldName = "Name";
        private const string _descFieldName = "Description";
        private const string _isUserDefinedFieldName = "IsUserDefined";
        private const string _definitionXmlFieldName = "DefinitionXml";

        /// <summary>
        /// Column positions are looked up by name from the schema rather than assumed from the
        /// colProfile order, so every row array follows the schema's own column order.
        /// </summary>
        private static readonly int _idFieldIndex;
        private static readonly int _nameFieldIndex;
        private static readonly int _descFieldIndex;
        private static readonly int _isUserFieldIndex;
        private static readonly int _definitionXmlFieldIndex;
        private static readonly ObjectDacDescriptor _descriptor;

        public static ObjectDacDescriptor Descriptor { get { return _descriptor; } }

        public override IList<string> ElementIds { get { return new string[] { "MemberTextStyle" }; } }
        public override IList<string> CollectionElementIds { get { return new string[] { "MemberTextStyles" }; } }

        static MemberTextStyleObjectDac()
        {
            // Columns of the FrameImageMemberTextStyle table; Id is a GUID and is marked below as
            // the only primary key column.
            var colProfile = new TableColumn[] {
                new TableColumn( _idFieldName, "UNIQUEIDENTIFIER", false, false ),
                new TableColumn( _nameFieldName, "NVARCHAR", false, false ),
                new TableColumn( _descFieldName, "NVARCHAR", true, false ),
                new TableColumn( _isUserDefinedFieldName, "BIT", false, false ),
                new TableColumn( _definitionXmlFieldName, "XML", false, false ),
            };
            colProfile[0].IsPrimaryKey = true;

            var schema = new TableSchema( "FrameImageMemberTextStyle", colProfile );
            var desc = new DacProfile( schema.Id );
            desc.AddLormeNixOwnershipValue( _isUserDefinedFieldName, false );
            desc.AddUniqueNameField( _nameFieldName );

            // Declares member type styles as children linked through their MemberTextStyleId
            // column, the same string as MemberTypeStyleObjectDac.ParentIdFieldName. Reading
            // MemberTypeStyleObjectDac.Descriptor here runs that class's static initialisation
            // before this descriptor is assigned.
            var child = new DependencyProfile( MemberTypeStyleObjectDac.Descriptor.Id.Identifer, "MemberTextStyleId" );
            child.CanMergeChildren = true;
            desc.AddChildDependency( child );

            _idFieldIndex = schema.LookupFieldByName( _idFieldName );
            _nameFieldIndex = schema.LookupFieldByName( _nameFieldName );
            _descFieldIndex = schema.LookupFieldByName( _descFieldName );
            _isUserFieldIndex = schema.LookupFieldByName( _isUserDefinedFieldName );
            _definitionXmlFieldIndex = schema.LookupFieldByName( _definitionXmlFieldName );
            _descriptor = new ObjectDacDescriptor(typeof(MemberTextStyleObjectDac), desc, schema);
        }

        public MemberTextStyleObjectDac(DatabaseAccessor database)
            : base(database, _descriptor, FrameImageSettingsDb.DataTypeNames)
        {}

        public MemberTextStyleObjectDac(XmlHierarchyContext context)
            : base(context, _descriptor)
        {}

        /// <summary>
        /// Builds a row sized to the schema and fills each cell straight from the object's
        /// properties; no formatter is applied on the way in.
        /// </summary>
        public static object[] RowFromObject(MemberTextStyleObject textStyle)
        {
            object[] row = new object[_descriptor.Schema.Columns.Length];
            row[_idFieldIndex] = textStyle.Id;
            row[_nameFieldIndex] = textStyle.Name;
            row[_descFieldIndex] = textStyle.Description;
            row[_isUserFieldIndex] = textStyle.IsUserDefined;
            row[_definitionXmlFieldIndex] = textStyle.DefinitionXml;

            return row;
        }

        /// <summary>
        /// Reverses RowFromObject. Each cell is converted through its column's formatter, so raw
        /// values such as the GUID column come back typed.
        /// </summary>
        public static MemberTextStyleObject ObjectFromRow(object[] row)
        {
            var schema = _descriptor.Schema;
            var idFormatter = schema.Columns[_idFieldIndex].Formatter;
            var nameFormatter = schema.Columns[_nameFieldIndex].Formatter;
            var descFormatter = schema.Columns[_descFieldIndex].Formatter;
            var isUserFormatter = schema.Columns[_isUserFieldIndex].Formatter;
            var definitionXmlFormatter = schema.Columns[_definitionXmlFieldIndex].Formatter;

            return new MemberTextStyleObject(
                        idFormatter.GetGuid(row[_idFieldIndex]),
                        nameFormatter.GetString(row[_nameFieldIndex]),
                        descFormatter.GetString(row[_descFieldIndex]),
                        isUserFormatter.GetBoolean(row[_isUserFieldIndex]),
                        definitionXmlFormatter.GetString(row[_definitionXmlFieldIndex])
                        );
        }

        /// <summary>
        /// Emits one text style element. The element name is taken from the root of the stored
        /// DefinitionXml, so whatever name ParseXml saw comes back out. Id is written as an
        /// attribute, Name and Description as child elements, and IsUserDefined only when
        /// suppressOwnership is false.
        /// </summary>
        internal void WriteXml(XmlWriter writer, object[] row, Boolean suppressOwnership)
        {
            var definitionXmlFormatter = this.Schema.Columns[ _definitionXmlFieldIndex ].Formatter;
            using (XmlReader definitionXmlReader = XmlHelper.CreateReaderFromString(definitionXmlFormatter.GetString(row[_definitionXmlFieldIndex])))
            {
                // Positions the reader on the stored root so that its LocalName and child nodes
                // can be reused.
                XmlHelper.ReadToFirstElement( definitionXmlReader );

                writer.WriteStartElement( definitionXmlReader.LocalName );

                WriteAttributeField( writer, _idFieldName, row, _idFieldIndex );
                WriteElementField( writer, _nameFieldName, row, _nameFieldIndex );
                WriteElementField( writer, _descFieldName, row, _descFieldIndex );

                if (!suppressOwnership)
                {
                    WriteElementField( writer, _isUserDefinedFieldName, row, _isUserFieldIndex );
                }

                // Re-inserts the unrecognised child elements that ParseXml saved, after the
                // column-backed fields.
                XmlHelper.CopyChildNodes( definitionXmlReader, writer );

                // Nested member type styles are written last, selected by this row's Id as their
                // parent key.
                this.Context.WriteChildXml( writer, MemberTypeStyleObjectDac.Descriptor.Id, row[_idFieldIndex] );

                writer.WriteEndElement();
            }
        }

        public override object CreateObjectFromRow(object[] row)
        {
            return ObjectFromRow( row );
        }

        public override object[] CreateRowFromObject(object obj)
        {
            var typedInstance = obj as MemberTextStyleObject;
            if (typedInstance == null)
            {
                // Objects that are not MemberTextStyleObject fall back to the base conversion.
                return base.CreateRowFromObject( obj );
            }

            return RowFromObject( typedInstance );
        }

        /// <summary>
        /// Builds a row from one element. When isUserDefined has a value, it overrides any
        /// IsUserDefined element in the XML, which is then skipped. When it is null, the cell
        /// starts as true and an IsUserDefined element may overwrite it. Example: a call with false
        /// yields false even if the XML says true.
        /// </summary>
        public override object[] ParseXml(XmlReader reader, object parentId, bool? isUserDefined)
        {
            object[] row = new object[ this.Schema.Columns.Length ];
            row[ _isUserFieldIndex ] = isUserDefined.GetValueOrDefault(true);
            var remainingXmlBuilder = new StringBuilder();

            using (var remainingXml = XmlWriter.Create(remainingXmlBuilder))
            {
                var idFormatter = this.Schema.Columns[ _idFieldIndex ].Formatter;

                remainingXml.WriteStartElement( reader.LocalName );

                String idValue;
                // When the Id attribute is found it is parsed into the GUID column. Otherwise the
                // Id cell stays null, and any child collection below is parsed with a null parent.
                if (XmlHelper.CopyAndExtractAttributes( reader, remainingXml, _idFieldName, out idValue ))
                {
                    row[ _idFieldIndex ] = idFormatter.ReadFromString( idValue );
                }

                if (!reader.IsEmptyElement)
                {
                    // The loop stops at the first EndElement node it reaches; text and other
                    // non-element nodes are passed over.
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.EndElement)
                        {
                            break;
                        }

                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.LocalName == "MemberTypeStyles")
                            {
                                // Nested member type styles are parsed at once, with the Id read
                                // from the attribute as their parent and the ownership argument
                                // passed through unchanged.
                                this.Context.ParseChildCollection( reader, row[ _idFieldIndex ], isUserDefined );
                            }
                            else if (reader.LocalName == _nameFieldName)
                            {
                                var formatter = this.Schema.Columns[ _nameFieldIndex ].Formatter;
                                row[_nameFieldIndex] = formatter.ReadFromXml(reader);
                            }
                            else if (reader.LocalName == _descFieldName)
                            {
                                var formatter = this.Schema.Columns[ _descFieldIndex ].Formatter;
                                row[_descFieldIndex] = formatter.ReadFromXml(reader);
                            }
                            else if (reader.LocalName == _isUserDefinedFieldName)
                            {
                                if (isUserDefined.HasValue)
                                {
                                    XmlHelper.SkipXmlElement( reader );
                                }
                                else
                                {
                                    var formatter = this.Schema.Columns[ _isUserFieldIndex ].Formatter;
                                    row[_isUserFieldIndex] = formatter.ReadFromXml(reader);
                                }
                            }
                            else
                            {
                                // Any other element is kept verbatim in DefinitionXml so that
                                // WriteXml can emit it again.
                                XmlHelper.CopyElement( reader, remainingXml );
                            }
                        }
                    }
                }

                remainingXml.WriteEndElement();
            }

            // DefinitionXml is a single element named like the input and holding the copied
            // remainder. Name, Description and IsUserDefined live only in their own columns.
            row[_definitionXmlFieldIndex] = remainingXmlBuilder.ToString();
            return row;
        }

        /// <summary>
        /// Writes every matching style inside one MemberTextStyles element, opened lazily so that
        /// nothing is written when no row matches. Returns whether any row was written; parentId is
        /// not used. Passing isUserDefined.HasValue as suppressOwnership leaves out the
        /// IsUserDefined element whenever the output is already filtered by it.
        /// </summary>
        public override Boolean WriteXml(XmlWriter writer, object parentId, Boolean? isUserDefined)
        {
            var hasChildren = false;
            var userDefinedFormatter = this.Schema.Columns[ _isUserFieldIndex ].Formatter;
            foreach (var row in this.AllSortedRows)
            {
                if ( !isUserDefined.HasValue ||
                     userDefinedFormatter.GetBoolean( row[ _isUserFieldIndex ]) == isUserDefined.Value
                   )
                {
                     if (!hasChildren)
                     {
                        writer.WriteStartElement( "MemberTextStyles" );
                        hasChildren = true;
                     }
                     WriteXml( writer, row, isUserDefined.HasValue );
                 }
            }
            if (hasChildren)
            {
                writer.WriteEndElement();
            }
            return hasChildren;
        }
    }
}
