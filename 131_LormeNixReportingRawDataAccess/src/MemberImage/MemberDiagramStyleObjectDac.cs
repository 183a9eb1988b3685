/*
 * Converts diagram style objects to and from five-column rows and XML. The static constructor
 * builds the schema and caches the column indexes that every row read and write uses. ParseXml
 * takes one style element and moves its Id attribute and its Name, Description and IsUserDefined
 * children into their own columns. Every other attribute and child is kept in the Definition
 * column as an XML blob. The row-level WriteXml reverses this: it reopens that blob, re-emits its
 * root element and attributes, inserts the column values, then copies the remaining children. The
 * collection-level WriteXml runs each sorted row through that writer, optionally filtered by
 * ownership.
 */
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace LormeNix.Reporting.RawDataAccess.MemberImage
{
    internal class MemberDiagramStyleObjectDac : XmlObjectDac
    {
        /// <summary>
        /// These constants are used both as schema column names and as the XML attribute and
        /// element names that ParseXml matches and WriteXml emits, so changing one changes the XML
        /// format too.
        /// </summary>
        private const string _idFieldName = "Id";
        private const string _nameFieldName = "Name";
        private const string _descFieldName = "Description";
        private const string _isUserDefinedFieldName = "IsUserDefined";
        private const string _definitionFieldName = "Definition";

        /// <summary>
        /// These are positions in row arrays, set once by the static constructor. Every row built
        /// by RowFromObject or ParseXml and read by ObjectFromRow or WriteXml depends on them.
        /// </summary>
        private static readonly int _idFieldIndex;
        private static readonly int _nameFieldIndex;
        private static readonly int _descFieldIndex;
        private static readonly int _isUserFieldIndex;
        private static readonly int _definitionFieldIndex;

        private static readonly ObjectDacDescriptor _descriptor;

        public static ObjectDacDescriptor Descriptor => _descriptor;

        // =====================================================================
        public override IList<string> ElementIds => new string[] { "MemberDiagramStyle" };

        // =====================================================================
        public override IList<string> CollectionElementIds => new string[] { "MemberDiagramStyles" };

        // =====================================================================
        static MemberDiagramStyleObjectDac()
        {
            // The length of this array sets Schema.Columns.Length, which is the size of every row
            // array. The third argument is true only for Description, making it the one nullable
            // column.
            TableColumn[] columns =
            {
                new TableColumn(_idFieldName        ,"UNIQUEIDENTIFIER" ,false, false), // Required, no default
                new TableColumn(_nameFieldName      ,"NVARCHAR"         ,false, false), // Required, no default
                new TableColumn(_descFieldName      ,"NVARCHAR"         ,true, false) , // Optional
                new TableColumn(_isUserDefinedFieldName    ,"BIT"              ,false, false), // Required
                new TableColumn(_definitionFieldName    ,"XML"              ,false, false)  // Required
            };
            // Marking Id as the key is what lets ParseXml obtain the id formatter through
            // Schema.PrimaryKeyColumn.
            columns[0].IsPrimaryKey = true;

            // The profile registers IsUserDefined with the value false as the LormeNix ownership
            // marker, shows and sorts by Name, and requires Name to be unique.
            DacProfile defintionProfile = new DacProfile(SchemaHelper.MakeObjectSchema("MemberImageDiagramStyle"));
            defintionProfile.AddLormeNixOwnershipValue(_isUserDefinedFieldName, false);
            defintionProfile.SetDisplayOptions(true, _nameFieldName, false);
            defintionProfile.AddUniqueNameField( _nameFieldName );

            TableSchema schema = new TableSchema("MemberImageDiagramStyle", columns);

            // Indexes are looked up by name rather than hard-coded, so reordering the column array
            // does not break row access.
            _idFieldIndex = schema.LookupFieldByName(_idFieldName);
            _nameFieldIndex = schema.LookupFieldByName(_nameFieldName);
            _descFieldIndex = schema.LookupFieldByName(_descFieldName);
            _isUserFieldIndex = schema.LookupFieldByName(_isUserDefinedFieldName);
            _definitionFieldIndex = schema.LookupFieldByName(_definitionFieldName);

            // The descriptor bundles the profile and schema; it is created last because it needs
            // both, and both constructors pass it to the base class.
            _descriptor = new ObjectDacDescriptor(typeof(MemberDiagramStyleObjectDac), defintionProfile, schema);
        }

        // =====================================================================
        public MemberDiagramStyleObjectDac(DatabaseAccessor database) :
            base(database, _descriptor, MemberImageSettingsDb.DataTypeNames)
        {
        }

        // =====================================================================
        public MemberDiagramStyleObjectDac(XmlHierarchyContext context) :
            base(context, _descriptor)
        {
        }

        // ==================================================================================
        public static object[] RowFromObject(MemberDiagramStyleObject diagramStyle)
        {
            // The row is sized from the schema and filled through the cached indexes, so its
            // layout matches rows produced by ParseXml.
            object[] row = new object[_descriptor.Schema.Columns.Length];

            row[_idFieldIndex] =  diagramStyle.Id;
            row[_nameFieldIndex] = diagramStyle.Name;
            row[_descFieldIndex] = diagramStyle.Description;
            row[_isUserFieldIndex] = diagramStyle.IsUserDefined;
            row[_definitionFieldIndex] = diagramStyle.DefinitionXml;

            return row;
        }

        // ==================================================================================
        public static MemberDiagramStyleObject ObjectFromRow(object[] row)
        {
            // Each value goes through its column formatter, so raw stored values and values parsed
            // from XML are converted to the types the object's constructor expects.
            TableSchema schema = _descriptor.Schema;
            IValueFormatter idFormatter = schema.Columns[_idFieldIndex].Formatter;
            IValueFormatter nameFormatter = schema.Columns[_nameFieldIndex].Formatter;
            IValueFormatter descFormatter = schema.Columns[_descFieldIndex].Formatter;
            IValueFormatter isUserFormatter = schema.Columns[_isUserFieldIndex].Formatter;
            IValueFormatter definitionFormatter = schema.Columns[_definitionFieldIndex].Formatter;

            return new MemberDiagramStyleObject(
                idFormatter.GetGuid(row[_idFieldIndex]),
                nameFormatter.GetString(row[_nameFieldIndex]),
                descFormatter.GetString(row[_descFieldIndex]),
                isUserFormatter.GetBoolean(row[_isUserFieldIndex]),
                definitionFormatter.GetString(row[_definitionFieldIndex])
                );
        }

        // ==================================================================================
        /// <summary>
        /// Writes a single diagram style to an XML writer.
        /// </summary>
        /// <param name="writer">An XmlWriter to write the Diagram style to.</param>
        /// <param name="row">A RowFromObject to write out</param>
        /// <param name="surpressOwnership">If true, suppreses the IsUserDefined flag
        /// from the XML output.  Used to guarantee older XML is safely imported by newer
        /// servers.</param>
        internal void WriteXml(XmlWriter writer, object[] row, bool surpressOwnership)
        {
            // This is the blob that ParseXml stored; its root element supplies the output element
            // name and its extra attributes and children.
            string definition = Schema.Columns[_definitionFieldIndex].Formatter.GetString(row[_definitionFieldIndex]);

            using (StringReader sr = new StringReader(definition))
            using (XmlReader rdr = XmlReader.Create(sr))
            {
                // Advance to the XML nodes
                XmlHelper.ReadToFirstElement(rdr);
                // For a blob built by ParseXml, this is the same element name that was read, for
                // example MemberDiagramStyle.
                writer.WriteStartElement(rdr.LocalName);

                // Duplicate all the attributes
                XmlHelper.CopyAttributes(rdr, writer);

                IValueFormatter formatter = Schema.Columns[_idFieldIndex].Formatter;
                Guid id = formatter.GetGuid(row[_idFieldIndex]);

                // XmlWriter requires attributes to come before child content, so the copied
                // attributes and the Id attribute are written before the Name, Description and
                // ownership elements.
                WriteAttributeField(writer, _idFieldName, row, _idFieldIndex);
                WriteElementField(writer, _nameFieldName, row, _nameFieldIndex);
                WriteElementField(writer, _descFieldName, row, _descFieldIndex);
                // The caller sets this when it has already filtered rows by ownership, so the flag
                // would be redundant.
                if (!surpressOwnership)
                {
                    WriteElementField(writer, _isUserDefinedFieldName, row, _isUserFieldIndex);
                }

                // Duplicate the remaining child XML
                XmlHelper.CopyChildNodes(rdr, writer);

                // This closes the element opened from the blob's root.
                writer.WriteEndElement();
            }
        }

        #region XmlObjectDac members
        // ==================================================================================
        public override object CreateObjectFromRow(object[] row)
        {
            return ObjectFromRow(row);
        }

        // ==================================================================================
        public override object[] CreateRowFromObject(object obj)
        {
            // See if this is one of the types we know about... otherwise revert to the singler method
            MemberDiagramStyleObject diagramStyle = obj as MemberDiagramStyleObject;
            // Objects of any other type fall back to the base class's generic conversion.
            if (diagramStyle == null)
            {
                return base.CreateRowFromObject(obj);
            }

            return RowFromObject(diagramStyle);
        }

        // ==================================================================================
        public override object[] ParseXml(System.Xml.XmlReader reader, object parentId, bool? isUserDefined)
        {
            // The default id is kept when the element carries no Id attribute.
            object idVal = FrameImageConstants.DefaultDiagramStyleId;

            // Initializes ownership as user-defined
            object[] row = new object[Schema.Columns.Length];
            // A caller-supplied ownership value wins. When the caller passes null, the row starts
            // as user-defined, and an IsUserDefined child element can still overwrite it.
            row[_isUserFieldIndex] = isUserDefined ?? true;

            //Gets the ID formatter
            IValueFormatter idFormatter = Schema.PrimaryKeyColumn.Formatter;

            // ====================================================
            // First, read the entire DiagramStyle definition as XML...
            StringBuilder strBuilder = new StringBuilder();

            // Only the element name, non-Id attributes and unrecognised children reach this
            // writer; the fields with their own columns are kept out of the blob.
            using (XmlWriter writer = XmlWriter.Create(strBuilder))
            {
                writer.WriteStartElement(reader.LocalName);

                // Copy all attributes as-is
                string strAttr;
                // The Id attribute text is turned into the key type by the primary key's
                // formatter.
                if (XmlHelper.CopyAndExtractAttributes(reader, writer, _idFieldName, out strAttr))
                {
                    idVal = idFormatter.ReadFromString(strAttr);
                }

                // An empty element has no end tag, so reading on would consume content that comes
                // after this style.
                if (reader.IsEmptyElement)
                {
                    // It's an empty element, so we can just exit without doing anything else
                }
                else
                {
                    // Now read in all the elements...
                    while (reader.Read())
                    {
                        // This assumes each branch below consumes its whole child element, so the
                        // next EndElement at this level closes the style itself.
                        if (reader.NodeType == XmlNodeType.EndElement) break;
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            string localName = reader.LocalName;
                            
                           switch (localName)
                            {
                               // Name and Description go only into columns, not into the blob; the
                               // row-level WriteXml adds them back on output.
                               case _nameFieldName:
                                      row[_nameFieldIndex] = Schema.Columns[_nameFieldIndex].Formatter.ReadFromXml(reader);
                                    break;

                                case _descFieldName:
                                    row[_descFieldIndex] = Schema.Columns[_descFieldIndex].Formatter.ReadFromXml(reader);
                                    break;

                                case _isUserDefinedFieldName:
                                    // When the caller fixed ownership, the element is skipped, so
                                    // imported XML cannot override the caller's value.
                                    if (isUserDefined !=null)
                                    {
                                        XmlHelper.SkipXmlElement(reader);
                                    }
                                    else
                                    {
                                        IValueFormatter formatter = Schema.Columns[_isUserFieldIndex].Formatter;
                                        row[_isUserFieldIndex] = formatter.ReadFromXml(reader);
                                    }
                                    break;

                                default:
                                    // Unrecognised children are copied unchanged into the
                                    // definition blob.
                                    XmlHelper.CopyElement(reader, writer);
                                    break;
                            }             
                        }
                    }
                }

                writer.WriteEndElement();
            }

            // The id is set after parsing, so it is either the parsed attribute value or the
            // default.
            row[_idFieldIndex] = idVal;

            // The entire Diagram Style definition comes as a giant blob
            string strDefinition = strBuilder.ToString();
            // For example, an input with Name, Description and one Shape child leaves only the
            // root element, its attributes and the Shape child in this blob.
            row[_definitionFieldIndex] = strDefinition;

            return row;
        }

        // ==================================================================================
        public override bool WriteXml(System.Xml.XmlWriter writer, object parentId, bool? isUserDefined)
        {
            TableSchema schema = Schema;
            bool haveDiagramStyles = false;

            IValueFormatter isUserDefinedFormatter = schema.Columns[_isUserFieldIndex].Formatter;

            // When isUserDefined is null, every row is written; otherwise only rows whose flag
            // equals it are written.
            foreach (var row in AllSortedRows)
            {
                // Restrict to a particular ownership, if requested...
                if (isUserDefined == null || isUserDefinedFormatter.GetBoolean(row[_isUserFieldIndex]) == isUserDefined.Value)
                {
                    // The wrapper element is opened lazily, so an empty MemberDiagramStyles
                    // element is never written. The return value tells the caller whether anything
                    // was written.
                    if (!haveDiagramStyles)
                    {
                        haveDiagramStyles = true;
                        writer.WriteStartElement("MemberDiagramStyles");
                    }
                    // For example, when filtering with true, only user rows are written and their
                    // IsUserDefined element is omitted; with null, all rows are written with their
                    // flags.
                    this.WriteXml(writer, row, isUserDefined != null );
                }
            }

            if (haveDiagramStyles)
                writer.WriteEndElement();

            return haveDiagramStyles;
        }

        #endregion XmlObjectDac members
    }
}
