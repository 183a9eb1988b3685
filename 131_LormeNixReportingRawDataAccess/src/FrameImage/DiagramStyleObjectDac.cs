using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Objects;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
	/// <summary>
	/// <para>Implements access to <see cref="FrameImageDiagramStyle"/> and
	/// <see cref="FrameImageDiagramStyle"/> serialization to and from XML files.</para>
	/// </summary>
	internal class DiagramStyleObjectDac : XmlObjectDac
	{
		#region Fields


		// built-in database fields
		private const string _idFieldName = "Id";
		private const string _nameFieldName = "Name";
		private const string _descFieldName = "Description";
		/// <summary>
		/// This column links a style to its parent style in the same table.
		/// </summary>
		private const string _parentStyleIdFieldName = "ParentStyleId";
		private const string _isUserDefinedFieldName = "IsUserDefined";
		private const string _definitionFieldName = "Definition";
		private const string _colourSchemeIdFieldName = "ColourSchemeId";
		private const string _memberTextStyleIdFieldName = "MemberTextStyleId";

		// Dac XML reader tags
		private const string _namedColoursTag = "NamedColours";
		private const string _namedColourTag = "NamedColour";
		private const string _colourIdAttrib = "Id";

		private static readonly int _idFieldIndex;
		private static readonly int _nameFieldIndex;
		private static readonly int _descFieldIndex;
		private static readonly int _isUserFieldIndex;
		private static readonly int _parentStyleFieldIndex;
		private static readonly int _definitionFieldIndex;
		private static readonly int _colourSchemeFieldIndex;
		private static readonly int _memberTextStyleFieldIndex;

		// we implement a multiton for this DAC - used by the bridge
		private static readonly ObjectDacDescriptor _descriptor;
		public static ObjectDacDescriptor Descriptor
		{
			get { return _descriptor; }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Names of the XML elements that hold a single diagram style.
		/// </summary>
		public override IList<string> ElementIds
		{
			get { return new string[] { "DiagramStyle" }; }
		}

		/// <summary>
		/// Names of the XML elements that hold a collection of diagram styles.
		/// </summary>
		public override IList<string> CollectionElementIds
		{
			get { return new string[] { "DiagramStyles" }; }
		}

		#endregion

		#region Construction and destruction

		/// <summary>
		/// Static constructor
		/// </summary>
		static DiagramStyleObjectDac()
		{
			// Create the normal table schema
			TableColumn[] columns = new TableColumn[]
			{
				//          name                    type,          not null, unique 
				new TableColumn(_idFieldName,           "UNIQUEIDENTIFIER", false, false),
				new TableColumn(_nameFieldName,			"NVARCHAR", false, false),
				new TableColumn(_descFieldName,			"NVARCHAR", true,  false),
				new TableColumn(_isUserDefinedFieldName, "BIT", false, false),
				new TableColumn(_parentStyleIdFieldName, "UNIQUEIDENTIFIER", true, false),
				new TableColumn(_definitionFieldName, "XML", false, false),
				new TableColumn(_colourSchemeIdFieldName, "UNIQUEIDENTIFIER", true, false),
				new TableColumn(_memberTextStyleIdFieldName, "UNIQUEIDENTIFIER", true, false)
			};
			// mark primary key column
			columns[0].IsPrimaryKey = true;

			DacProfile profile = new DacProfile(SchemaHelper.MakeObjectSchema("FrameImageDiagramStyle"))
			{
			};
			// Standard styles are deployed with IsUserDefined = false.
			profile.AddLormeNixOwnershipValue(_isUserDefinedFieldName, false);
			profile.SetDisplayOptions(true, _nameFieldName, false);
			profile.AddUniqueNameField(_nameFieldName);

			DependencyProfile childDependency = new DependencyProfile
				(SchemaHelper.MakeObjectSchema("FrameImageDimensionSet").Identifer, "DiagramStyleId");
			// Dimension sets are linked to this table through their DiagramStyleId column.
			childDependency.CanMergeChildren = true;		// when merged, use new from merge data instead
			profile.AddChildDependency(childDependency);

			// This self-reference through ParentStyleId gives styles a parent and child hierarchy
			// within this table.
			DependencyProfile selfRefDependency = new DependencyProfile(profile.TableId.Identifer, _parentStyleIdFieldName);
			selfRefDependency.DisplayAsChild = true;		// view self as having a child relationship
			selfRefDependency.SurpressNonPrerequisiteChildren = true;
			selfRefDependency.CanMergeChildren = true;		// when merged, use new from merge data instead
			profile.AddChildDependency(selfRefDependency);

			// we need the colour schemes before we collect styles. This is required
			// for the process of loading standard styles - if it changes from
			// our current definition of a standard style, then it should not
			// the argument should be removed.
			DependencyProfile colourSchemeProfile = new DependencyProfile
				(ColourSchemeObjectDac.Descriptor.Id.Identifer, _colourSchemeIdFieldName);
			// Prerequisite tables are handled before this one, so a referenced colour scheme or
			// member text style already exists when a style row arrives.
			profile.AddPrerequisiteDependency(colourSchemeProfile);

			DependencyProfile memberTextStyleProfile = new DependencyProfile
				(MemberTextStyleObjectDac.Descriptor.Id.Identifer, _memberTextStyleIdFieldName);
			profile.AddPrerequisiteDependency(memberTextStyleProfile);

			TableSchema normalSchema = new TableSchema("FrameImageDiagramStyle", columns);
			// This flags the self-reference on the schema, because rows in this table can point at
			// other rows of the same table.
			normalSchema.IsSelfReferential = true;

			// locate the various fields once, to make lookups in rows quicker
			// during work
			_idFieldIndex = normalSchema.LookupFieldByName("Id");
			_nameFieldIndex = normalSchema.LookupFieldByName(_nameFieldName);
			_descFieldIndex = normalSchema.LookupFieldByName(_descFieldName);
			_isUserFieldIndex = normalSchema.LookupFieldByName(_isUserDefinedFieldName);
			_parentStyleFieldIndex = normalSchema.LookupFieldByName(_parentStyleIdFieldName);
			_definitionFieldIndex = normalSchema.LookupFieldByName(_definitionFieldName);
			_colourSchemeFieldIndex = normalSchema.LookupFieldByName(_colourSchemeIdFieldName);
			_memberTextStyleFieldIndex = normalSchema.LookupFieldByName(_memberTextStyleIdFieldName);

			// prepare the object DAC descriptor
			_descriptor = new ObjectDacDescriptor
				(typeof(DiagramStyleObjectDac), profile, normalSchema);
		}

		/// <summary>
		/// Create an DAC that can support data stored in an Sql Table and XML files.
		/// </summary>
		/// <param name="database">Database reference.</param>
		public DiagramStyleObjectDac(DatabaseAccessor database)
			:
			base(database, _descriptor, FrameImageSettingsDb.DataTypeNames)
		{
		}

		/// <summary>
		/// Create a DAC that can work as an IXmlElementDac.
		/// </summary>
		/// <param name="context">Context of table hierarchy</param>
		public DiagramStyleObjectDac(XmlHierarchyContext context)
			:
			base(context, _descriptor)
		{
		}
		#endregion

		#region Methods

		#region Converting item <-> rows

		/// <summary>
		/// Convert a user defined DiagramStyle object to a row.
		/// </summary>
		/// <param name="diagramStyle">The object to convert to a row.</param>
		/// <returns>A new row is always returned.</returns>
		public static object[] RowFromObject(DiagramStyleObject diagramStyle)
		{
			// Entries not assigned here stay null; the nullable Guid columns accept that.
			object[] row = new object[_descriptor.Schema.Columns.Length];
			row[_idFieldIndex] = diagramStyle.Id;
			row[_nameFieldIndex] = diagramStyle.Name;
			row[_descFieldIndex] = diagramStyle.Description;
			row[_isUserFieldIndex] = diagramStyle.IsUserDefined;
			row[_parentStyleFieldIndex] = diagramStyle.ParentStyleId;
			row[_definitionFieldIndex] = diagramStyle.DefinitionXml;
			row[_colourSchemeFieldIndex] = diagramStyle.ColourSchemeId;
			row[_memberTextStyleFieldIndex] = diagramStyle.MemberTextStyleId;

			return row;
		}

		/// <summary>
		/// Convert a row to a user defined DiagramStyle object.
		/// </summary>
		/// <param name="row">The array of values containing a row from the
		/// database.</param>
		/// <returns>The new diagram style.</returns>
		public static DiagramStyleObject ObjectFromRow(object[] row)
		{
			TableSchema schema = _descriptor.Schema;
			IValueFormatter idFormatter = schema.Columns[_idFieldIndex].Formatter;
			IValueFormatter nameFormatter = schema.Columns[_nameFieldIndex].Formatter;
			IValueFormatter descFormatter = schema.Columns[_descFieldIndex].Formatter;
			IValueFormatter isUserFormatter = schema.Columns[_isUserFieldIndex].Formatter;
			IValueFormatter parentStyleFormatter = schema.Columns[_parentStyleFieldIndex].Formatter;
			IValueFormatter definitionFormatter = schema.Columns[_definitionFieldIndex].Formatter;
			IValueFormatter colourSchemeFormatter = schema.Columns[_colourSchemeFieldIndex].Formatter;
			IValueFormatter memberSchemeFormatter = schema.Columns[_memberTextStyleFieldIndex].Formatter;

			// The parent style, colour scheme and member text style ids are nullable, so a missing
			// reference becomes null rather than an empty Guid.
			return new DiagramStyleObject(idFormatter.GetGuid(row[_idFieldIndex]),
				parentStyleFormatter.GetNullableGuid(row[_parentStyleFieldIndex]),
				nameFormatter.GetString(row[_nameFieldIndex]), descFormatter.GetString(row[_descFieldIndex]),
				isUserFormatter.GetBoolean(row[_isUserFieldIndex]), definitionFormatter.GetString(row[_definitionFieldIndex]))
			{
				ColourSchemeId = colourSchemeFormatter.GetNullableGuid(row[_colourSchemeFieldIndex]),
				MemberTextStyleId = memberSchemeFormatter.GetNullableGuid(row[_memberTextStyleFieldIndex])
			};
		}
		#endregion

		#region Xml read
		/// <summary>
		/// Convert a row that defines a diagram style into XML. A custom writer is
		/// required because the XML in the database is stored in LormeNix attribute element
		/// syntax but that we are writing to XML file in LormeNix property syntax.
		/// </summary>
		/// <param name="writer">Writer to send the XML to.</param>
		/// <param name="row">Row containing a diagram style.</param>
		/// <param name="suppressOwnership">True if database ownership columns
		/// should be suppressed (because the export format has no place for them).</param>
		internal void WriteXml(XmlWriter writer, object[] row, bool suppressOwnership)
		{
			// scan the xml until we find the top element from the XML
			IValueFormatter definitionFormatter = Schema.Columns[_definitionFieldIndex].Formatter;
			// The stored definition keeps the root element, its attributes and the unmapped
			// content only.
			string xmlString = definitionFormatter.GetString(row[_definitionFieldIndex]);
			using (StringReader stringReader = new StringReader(xmlString))
			using (XmlReader reader = XmlReader.Create(stringReader))
			{
				XmlHelper.ReadToFirstElement(reader);

				writer.WriteStartElement(reader.LocalName);
				// The root attributes of the stored definition are copied before the Id attribute
				// is added.
				XmlHelper.CopyAttributes(reader, writer);

				// output fields
				IValueFormatter idFormatter = Schema.Columns[_idFieldIndex].Formatter;
				// The Id is parsed here because the dimension set children are looked up by this
				// value.
				Guid id = idFormatter.GetGuid(row[_idFieldIndex]);
				WriteAttributeField(writer, "Id", row, _idFieldIndex);
				WriteElementField(writer, _nameFieldName, row, _nameFieldIndex);
				WriteElementField(writer, _descFieldName, row, _descFieldIndex);
				// exclude IsUserDefined if no context to cover it
				if (!suppressOwnership)
					WriteElementField(writer, _isUserDefinedFieldName, row, _isUserFieldIndex);
				// The parent column is written under the element name "ParentStyle", not its
				// column name; ParseXml matches this same name.
				WriteElementField(writer, "ParentStyle", row, _parentStyleFieldIndex);

				XmlHelper.CopyChildNodes(reader, writer);

				// after we have saved all our defined field data, we append the
				// children from their collections
				Context.WriteChildXml(writer, "FrameImageDimensionSet", id);

				// done
				writer.WriteEndElement();
			}
		}
		#endregion

		/// <summary>
		/// Copies the colour scheme and member text style references out of the definition into
		/// their own columns, so the prerequisite links can be resolved. An empty definition, or
		/// one with no element, leaves the row unchanged.
		/// </summary>
		private void ScanDefinition(string xmlDefintion, object[] row)
		{
			if (string.IsNullOrWhiteSpace(xmlDefintion))
				return;

			using (StringReader stringReader = new StringReader(xmlDefintion))
			using (XmlReader reader = XmlReader.Create(stringReader))
			{
				if (!XmlHelper.ReadToFirstElement(reader))
					return;

				while (reader.Read())
				{
					// Reaching an end element at this level means the root closed without any
					// StyleProperties element.
					if (reader.NodeType == XmlNodeType.EndElement)
						return;

					if (reader.NodeType != XmlNodeType.Element)
						continue;

					// Only the first StyleProperties element is read; scanning stops after it.
					if (reader.LocalName == "StyleProperties")
					{
						ScanStyleProperties(reader, row);
						// we don't care about anything else (for now)
						return;
					}

					// skip any xml elements that we don't care about
					XmlHelper.SkipXmlElement(reader);
				}
			}
		}

		private void ScanStyleProperties(XmlReader reader, object[] row)
		{
			// A self-closing StyleProperties element has no Property children to read.
			if (reader.IsEmptyElement)
				return;

			// scan each property and watch for ones we care about
			while (XmlHelper.GetNextNamedElement(reader, "Property"))
			{
				// the ID valid is in an attribute
				bool hasMore = reader.MoveToFirstAttribute();
				string property = null;
				while (hasMore)
				{
					if (reader.LocalName == _idFieldName)
					{
						property = reader.Value;
						// no need to continue checking attributes
						hasMore = false;
					}
					else
						hasMore = reader.MoveToNextAttribute();
				}
				// restore position to the start of the element
				reader.MoveToElement();

				// the properties that we need to scan
				if (property == "MemberTextStyle")
				{
					// The property element's value becomes the referenced id column.
					IValueFormatter idFormatter = Schema.Columns[_memberTextStyleFieldIndex].Formatter;
					row[_memberTextStyleFieldIndex] = idFormatter.ReadFromXml(reader);
				}
				else if (property == "ColourScheme")
				{
					IValueFormatter idFormatter = Schema.Columns[_colourSchemeFieldIndex].Formatter;
					row[_colourSchemeFieldIndex] = idFormatter.ReadFromXml(reader);
				}
				else
				{
					// unknown property, ignore it
					XmlHelper.SkipXmlElement(reader);
				}
			}
		}

		#region implementation of ObjectDac<T>

		/// <summary>
		/// Convert a table row to an object representation. (Parameterless version)
		/// </summary>
		/// <param name="row">Row that contains all the values for the object.</param>
		/// <returns>Strongly-typed object instance.</returns>
		public override object CreateObjectFromRow(object[] row)
		{
			return ObjectFromRow(row);
		}

		/// <summary>
		/// Convert an object to a table row. (object version)
		/// </summary>
		/// <param name="obj">An object that is the same type or a subclass of the type
		/// that this adapter is for.</param>
		/// <returns>Row that contains all the values for the <c>obj</c> typed object.</returns>
		public override object[] CreateRowFromObject(object obj)
		{
			DiagramStyleObject tableStyle = obj as DiagramStyleObject;
			if (tableStyle == null)
				return base.CreateRowFromObject(obj);

			return RowFromObject(tableStyle);
		}

		#endregion

		#region Abstract function implementations

		/// <summary>
		/// Implements the XML deserialization for the DAC implementation.
		/// </summary>
		/// <param name="reader">An XmlReader instance.</param>
		/// <param name="parentId">The identifier of the parent element (or null if
		/// the context provided none).</param>
		/// <param name="isUserDefined">User defined flag to supersede settings for the
		/// object type.</param>
		/// <returns>A parsed XML object as a row.</returns>
		public override object[] ParseXml(XmlReader reader, object parentId, bool? isUserDefined)
		{
			// A style without an Id attribute is stored under the default diagram style id.
			object id = FrameImageConstants.DefaultDiagramStyleId;
			object[] row = new object[Schema.Columns.Length];

			// This defaults to user defined unless the caller or the XML says otherwise.
			row[_isUserFieldIndex] = isUserDefined ?? true;
			// shred the xml into fields and child collections
			IValueFormatter idFormatter = Schema.PrimaryKeyColumn.Formatter;
			StringBuilder builder = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(builder))
			{
				#region Scan the XML
				// write the opening tag
				writer.WriteStartElement(reader.LocalName);
				string idString;
				// Only the Id attribute is taken out as a column value; the other attributes are
				// copied into the definition.
				if (XmlHelper.CopyAndExtractAttributes(reader, writer, _idFieldName, out idString))
					id = idFormatter.ReadFromString(idString);

				// scan to the end element for the object type
				if (!reader.IsEmptyElement)
				{
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.EndElement)
							break;

						if (reader.NodeType != XmlNodeType.Element)
							continue;

						string name = reader.LocalName;
						switch (name)
						{
							case _nameFieldName:		// element format name
							{
								row[_nameFieldIndex] = Schema.Columns[_nameFieldIndex].Formatter.ReadFromXml(reader);
								break;
							}

							case _descFieldName:		// element format description
							{
								row[_descFieldIndex] = Schema.Columns[_descFieldIndex].Formatter.ReadFromXml(reader);
								break;
							}

							case "ParentStyle":	// element format parent style id
							{
								row[_parentStyleFieldIndex] = Schema.Columns[_parentStyleFieldIndex].Formatter.ReadFromXml(reader);
								break;
							}

							case _isUserDefinedFieldName:	// element format user defined
							{
								// A flag supplied by the caller overrides the XML value, which is
								// skipped.
								if (isUserDefined != null)
									XmlHelper.SkipXmlElement(reader);		// ignore XML version of changing record
								else
								{
									IValueFormatter userFormatter = Schema.Columns[_isUserFieldIndex].Formatter;
									row[_isUserFieldIndex] = userFormatter.ReadFromXml(reader);
								}
								break;
							}

							case "DimensionSets":		// access child collection of dimension sets
							{
								// Dimension sets are parsed against the id known at this point:
								// the Id attribute if present, otherwise the default style id.
								Context.ParseChildCollection(reader, id, isUserDefined);
								break;
							}

							default:
							{
								// otherwise we just copy it to the Xml in the database
								XmlHelper.CopyElement(reader, writer);
								break;
							}
						}
					}
				}
				// done writing and recording XML.
				writer.WriteEndElement();
				#endregion Scan the XML
			}
			row[_idFieldIndex] = id;
			// The default style is the root of the hierarchy, so any parent given in the file is
			// dropped for it.
			if (idFormatter.GetGuid(id) == FrameImageConstants.DefaultDiagramStyleId)
				row[_parentStyleFieldIndex] = null;

			// update the xml columns
			string definitionXml = builder.ToString();
			row[_definitionFieldIndex] = definitionXml;
			// This runs after the definition is complete, because the colour scheme and member
			// text style ids are read only from the stored XML.
			ScanDefinition(definitionXml, row);

			return row;
		}

		/// <summary>
		/// Write all table rows represented by this DAC to an XML format.
		/// </summary>
		/// <param name="writer">Writer to send output to.</param>
		/// <param name="parentId">Parent of this table or null if unknown or not required.</param>
		/// <param name="isUserDefined">Filter to objects with a matching IsUserDefined
		/// property.</param>
		/// <returns>True if nodes were written or already exist in the XmlObject instance,
		/// false otherwise.</returns>
		public override bool WriteXml(XmlWriter writer, object parentId, bool? isUserDefined)
		{
			// When no row matches the filter, no DiagramStyles element is written and the method
			// returns false.
			bool didWrite = false;
			IValueFormatter isUserFormatter = Schema.Columns[_isUserFieldIndex].Formatter;

			// checked sorted rows because this is the order that the rows will appear
			// in the list when xml data is requested.
			foreach (object[] row in AllSortedRows)
			{
				// only processed if included by filter
				if (isUserDefined == null || isUserFormatter.GetBoolean(row[_isUserFieldIndex]) == isUserDefined.Value)
				{
					// start the collection element
					if (didWrite == false)
					{
						didWrite = true;
						writer.WriteStartElement("DiagramStyles");
					}

					// Ownership is omitted when a filter is applied, because every written row
					// then carries the same flag.
					WriteXml(writer, row, isUserDefined != null);
				}
			}

			if (didWrite)
				writer.WriteEndElement();

			return didWrite;
		}

		#endregion
		#endregion
	}
}
