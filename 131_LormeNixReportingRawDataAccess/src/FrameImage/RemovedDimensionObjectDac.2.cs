/*
 * Records which dimension instances have been removed from a dimension set, as rows keyed by the
 * set id and instance id together. Each row carries only these two ids. ParseXml reads a single Id
 * attribute and skips the rest of the element. WriteXml emits one empty RemovedDimension element
 * per row, in key order, under a RemovedDimensions wrapper.
 */
using System.Collections.Generic;
using System.Xml;

using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
    internal class RemovedDimensionObjectDac : XmlObjectDac
    {
        private const string _idFieldName = "Id";
        /// <summary>
        /// Unlike the GUID parent in the member style tables, the dimension set id is stored as
        /// NVARCHAR and read back as a string.
        /// </summary>
        public const string ParentIdFieldName = "DimensionSetId";
        private const string _dimensionIdFieldName = "DimensionInstanceId";

        private static readonly int _idFieldIndex;
        private static readonly int _parentIdFieldIndex;
        private static readonly int _dimensionIdFieldIndex;

        private static readonly ObjectDacDescriptor _descriptor;

        public static ObjectDacDescriptor Descriptor { get { return _descriptor; } }

        public override IList<string> ElementIds { get { return new string[] { "RemovedDimension" }; } }
        public override IList<string> CollectionElementIds { get { return new string[] { "RemovedDimensions" }; } }

        static RemovedDimensionObjectDac()
        {
            var colProfile = new TableColumn[] {
                new TableColumn( _idFieldName, "NVARCHAR", false, false ),
                new TableColumn(ParentIdFieldName, "NVARCHAR", false, false),
                new TableColumn( _dimensionIdFieldName, "UNIQUEIDENTIFIER", false, false ),
            };
            colProfile[0].IsPrimaryKey = true;

            var schema = new TableSchema("FrameImageRemovedDimension", colProfile);
            var desc = new DacProfile( schema.Id );

            _idFieldIndex = schema.LookupFieldByName( _idFieldName );
            _parentIdFieldIndex = schema.LookupFieldByName( ParentIdFieldName );
            _dimensionIdFieldIndex = schema.LookupFieldByName( _dimensionIdFieldName );
            _descriptor = new ObjectDacDescriptor( typeof( RemovedDimensionObjectDac ), desc, schema );
        }

        public RemovedDimensionObjectDac(DatabaseAccessor database)
            : base(database, _descriptor, FrameImageSettingsDb.DataTypeNames)
        {
        }

        public RemovedDimensionObjectDac( XmlHierarchyContext context )
            : base( context, _descriptor )
        {
        }

        public static object[] RowFromObject( RemovedDimensionObject removedDimension )
        {
            object[] row = new object[ _descriptor.Schema.Columns.Length ];
            row[ _idFieldIndex ] = MakeIdentifier( removedDimension.DimensionSetId, removedDimension.DimensionId );
            row[ _parentIdFieldIndex ] = removedDimension.DimensionSetId;
            row[ _dimensionIdFieldIndex ] = removedDimension.DimensionId;
            
            return row;
        }

        public static RemovedDimensionObject ObjectFromRow(object[] row)
        {
            var schema = _descriptor.Schema;
            var dimensionIdFormatter = schema.Columns[ _dimensionIdFieldIndex ].Formatter;
            var parentIdFormatter = schema.Columns[ _parentIdFieldIndex ].Formatter;

            // Only the parent and dimension cells are read; the key can be derived from them.
            return new RemovedDimensionObject(
                        parentIdFormatter.GetString( row[ _parentIdFieldIndex ]),
                        dimensionIdFormatter.GetGuid( row[ _dimensionIdFieldIndex ]) );
            }

        public static object MakeIdentifier(object parentId, object dimensionInstanceId)
        {
            // Null arguments format as empty text, so a null instance id yields "S:".
            return string.Format("{0}:{1}", parentId, dimensionInstanceId);
        }

        public override object CreateObjectFromRow(object[] row)
        {
            return ObjectFromRow( row );
        }

        public override object[] CreateRowFromObject(object obj)
        {
            var typedInstance = obj as RemovedDimensionObject;
            if (typedInstance == null)
            {
                return base.CreateRowFromObject( obj );
            }

            return RowFromObject( typedInstance );
        }

        public override object[] ParseXml(XmlReader reader, object parentId, bool? isUserDefined)
        {
            object[] row = new object[this.Schema.Columns.Length];

            string id;
            // The element's Id attribute holds the dimension instance id, not the row key, and is
            // parsed with the instance column's formatter. Without it the instance cell stays
            // null.
            if (XmlHelper.TryFindAttribute( reader, _idFieldName, out id ))
            {
                var idFormatter = this.Schema.Columns[ _dimensionIdFieldIndex ].Formatter;
                row[ _dimensionIdFieldIndex ] = idFormatter.ReadFromString( id );
            }

            // Anything inside the element is skipped, so only the attribute is kept.
            XmlHelper.SkipXmlElement( reader );

            // Set the parent column
            row[ _parentIdFieldIndex ] = parentId;

            // The key is built after both parts are set, from the parent argument and the parsed
            // instance value.
            row[_idFieldIndex] = MakeIdentifier(parentId, row[_dimensionIdFieldIndex]);

            return row;
        }

        /// <summary>
        /// Writes the removed dimensions of one dimension set; isUserDefined has no effect. The
        /// wrapper is written once any id matches, even if a row then cannot be fetched.
        /// </summary>
        public override bool WriteXml(XmlWriter writer, object parentId, bool? isUserDefined)
        {
            var hasChildren = false;
            // The parent schema is built from the DimensionSet type id rather than taken from
            // another DAC's descriptor.
            var parentDac = SchemaHelper.MakeObjectSchema( FrameImageSettingsDb.DimensionSetTypeId );

            var childAttrIds = this.GetIds( ParameterSource.ForeignKeyId, parentDac, parentId );
            if (childAttrIds.Count > 0)
            {
                var idFormatter = this.Schema.Columns[ _dimensionIdFieldIndex ].Formatter;
                hasChildren = true;
                writer.WriteStartElement( "RemovedDimensions" );
                
                // Sort by string name if necessary
                if (childAttrIds.Count > 1)
                {
                    var sortedChildIds = new List<object>( childAttrIds );
                    // Sorting by the "set:instance" key gives a stable output order independent of
                    // storage order.
                    sortedChildIds.Sort();
                    childAttrIds = sortedChildIds;
                }

                foreach(var childId in childAttrIds)
                {
                    object[] row;

                    if (this.TryGetRowByPrimaryId( childId, out row ))
                    {
                        writer.WriteStartElement( "RemovedDimension" );
                        // Writes the instance id back under the attribute name Id, matching what
                        // ParseXml reads.
                        writer.WriteAttributeString( _idFieldName, idFormatter.GetString( row[ _dimensionIdFieldIndex ] ) );
                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement();
            }

            return hasChildren;
        }
    }
}
