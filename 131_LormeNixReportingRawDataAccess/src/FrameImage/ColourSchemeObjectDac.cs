using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
	/// <summary>
	/// <para>Implements the colour set.</para>
	/// </summary>
	internal class ColourSchemeObjectDac : XmlObjectDac
	{
		#region Fields

		// built-in database fields
		private const string _idFieldName = "Id";
		private const string _nameFieldName = "Name";
		private const string _descFieldName = "Description";
		private const string _isUserDefinedFieldName = "IsUserDefined";
		private const string _definitionXmlFieldName = "DefinitionXml";

		/// <summary>
		/// Column positions, filled once by the static constructor; every row array in this class
		/// is indexed through these.
		/// </summary>
		private static readonly int _idFieldIndex;
		private static readonly int _nameFieldIndex;
		private static readonly int _descFieldIndex;
		private static readonly int _isUserFieldIndex;
		private static readonly int _definitionXmlFieldIndex;

		// we implement a multiton for this DAC - used by the bridge
		private static readonly ObjectDacDescriptor _descriptor;
		public static ObjectDacDescriptor Descriptor
		{
			get { return _descriptor; }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Names of the XML elements that hold a single colour scheme.
		/// </summary>
		public override IList<string> ElementIds
		{
			get { return new string[] { "ColourScheme" }; }
		}

		/// <summary>
		/// Names of the XML elements that hold a collection of colour schemes.
		/// </summary>
		public override IList<string> CollectionElementIds
		{
			get { return new string[] { "ColourSchemes" }; }
		}

		#endregion

		#region Construction and destruction

		/// <summary>
		/// Static constructor
		/// </summary>
		static ColourSchemeObjectDac()
		{
			#region Normal table schema
			// Create the normal table schema
			TableColumn[] columns = new TableColumn[]
			{
				//          name                    type,          not null, unique 
				new TableColumn(_idFieldName,          "UNIQUEIDENTIFIER", false, false),
				new TableColumn(_nameFieldName,        "NVARCHAR",         false, false),
				new TableColumn(_descFieldName,        "NVARCHAR",         true,  false),
				new TableColumn(_isUserDefinedFieldName, "BIT",            false, false),
				new TableColumn(_definitionXmlFieldName, "XML",            false, false),
			};
			// mark primary key column
			columns[0].IsPrimaryKey = true;

			// The columns array order sets the row layout, so the field indexes are looked up from
			// this schema rather than hard-coded.
			TableSchema normalSchema = new TableSchema("FrameImageColourScheme", columns);
			#endregion

			#region Dataset profile
			// create a profile that will guide the deployment of our data
			DacProfile profile = new DacProfile(normalSchema.Id)
			{
			};
			// the IsUserDefined flag should contain the corresponding flag
			profile.AddLormeNixOwnershipValue(_isUserDefinedFieldName, false);
			// the definge fields form a unique compound key (we ignore the
			// primary key because it is auto-generated).
			profile.AddUniqueNameField(_nameFieldName);

			// add dependency on child objects
			DependencyProfile childDep = new DependencyProfile(ColourDefinitionObjectDac.Descriptor.Id.Identifer, "ColourSchemeId");
			// Merging a scheme also merges its ColourDefinition children, which are linked through
			// their ColourSchemeId column.
			childDep.CanMergeChildren = true;		// permits ColourDefinitions to be merged
			profile.AddChildDependency(childDep);
			#endregion

			#region Get all column positions
			// These lookups must run after the schema exists and before the descriptor is built,
			// because RowFromObject and ObjectFromRow rely on them.
			_idFieldIndex = normalSchema.LookupFieldByName(_idFieldName);
			_nameFieldIndex = normalSchema.LookupFieldByName(_nameFieldName);
			_descFieldIndex = normalSchema.LookupFieldByName(_descFieldName);
			_isUserFieldIndex = normalSchema.LookupFieldByName(_isUserDefinedFieldName);
			_definitionXmlFieldIndex = normalSchema.LookupFieldByName(_definitionXmlFieldName);
			#endregion

			#region prepare the object DAC descriptor
			// The descriptor is assigned last so that Descriptor never exposes a profile or schema
			// that is only half set up.
			_descriptor = new ObjectDacDescriptor
				(typeof(ColourSchemeObjectDac), profile, normalSchema);
			#endregion
		}

		/// <summary>
		/// Create a DAC that can work as an IXmlElementDac.
		/// </summary>
		/// <param name="database">Database reference to use</param>
		public ColourSchemeObjectDac(DatabaseAccessor database)
			:
			base(database, _descriptor, FrameImageSettingsDb.DataTypeNames)
		{
		}

		/// <summary>
		/// Create a DAC that can work as an IXmlElementDac.
		/// </summary>
		/// <param name="context">Context of table hierarchy</param>
		public ColourSchemeObjectDac(XmlHierarchyContext context)
			:
			base(context, _descriptor)
		{
		}

		#endregion

		#region Methods

		#region Converting item <-> rows

		/// <summary>
		/// Convert a user defined colour scheme object to a row.
		/// </summary>
		/// <param name="colourScheme">The object to convert to a row.</param>
		/// <returns>A new row is always returned.</returns>
		public static object[] RowFromObject(ColourSchemeObject colourScheme)
		{
			// The array length follows the schema column count, so adding a column only needs a
			// new assignment here and in ObjectFromRow.
			object[] row = new object[_descriptor.Schema.Columns.Length];
			row[_idFieldIndex] = colourScheme.Id;
			row[_nameFieldIndex] = colourScheme.Name;
			row[_descFieldIndex] = colourScheme.Description;
			row[_isUserFieldIndex] = colourScheme.IsUserDefined;
			row[_definitionXmlFieldIndex] = colourScheme.DefinitionXml;

			return row;
		}

		/// <summary>
		/// Convert a row to a user defined colour scheme object.
		/// </summary>
		/// <param name="row">The array of values containing a row from the
		/// database.</param>
		/// <returns>The new colour scheme.</returns>
		public static ColourSchemeObject ObjectFromRow(object[] row)
		{
			TableSchema schema = _descriptor.Schema;
			IValueFormatter idFormatter = schema.Columns[_idFieldIndex].Formatter;
			IValueFormatter nameFormatter = schema.Columns[_nameFieldIndex].Formatter;
			IValueFormatter descFormatter = schema.Columns[_descFieldIndex].Formatter;
			IValueFormatter isUserFormatter = schema.Columns[_isUserFieldIndex].Formatter;
			IValueFormatter definitionsFormatter = schema.Columns[_definitionXmlFieldIndex].Formatter;

			// Each value passes through its column's formatter, so database-specific values such
			// as DBNull become typed values here.
			return new ColourSchemeObject(idFormatter.GetGuid(row[_idFieldIndex]),
				nameFormatter.GetString(row[_nameFieldIndex]), descFormatter.GetString(row[_descFieldIndex]),
				isUserFormatter.GetBoolean(row[_isUserFieldIndex]), definitionsFormatter.GetString(row[_definitionXmlFieldIndex]));
		}
		#endregion

		#region Xml read
		/// <summary>
		/// Convert a row that defines a colour scheme into XML. A custom writer is
		/// required because the XML in the database is stored in LormeNix attribute element
		/// syntax but that we are writing to XML file in LormeNix property syntax.
		/// </summary>
		/// <param name="writer">Writer to send the XML to.</param>
		/// <param name="row">Row containing a colour scheme.</param>
		/// <param name="suppressOwnership">True if database ownership columns
		/// should be suppressed (because the export format has no place for them).</param>
		internal void WriteXml(XmlWriter writer, object[] row, bool suppressOwnership)
		{
			// scan the xml until we find the top element from the XML field
			IValueFormatter definitionFormatter = Schema.Columns[_definitionXmlFieldIndex].Formatter;
			// The stored definition holds only the extra XML content; Id, Name, Description and
			// IsUserDefined live in their own columns.
			string xmlString = definitionFormatter.GetString(row[_definitionXmlFieldIndex]);
			using (XmlReader reader = XmlHelper.CreateReaderFromString(xmlString))
			{
				// The root element of the stored definition supplies the output element name, so a
				// scheme is written under the same tag it was parsed from.
				XmlHelper.ReadToFirstElement(reader);

				writer.WriteStartElement(reader.LocalName);

				// Id goes out as an attribute and the other fields as elements, which is the same
				// shape ParseXml reads back.
				WriteAttributeField(writer, _idFieldName, row, _idFieldIndex);
				WriteElementField(writer, _nameFieldName, row, _nameFieldIndex);
				WriteElementField(writer, _descFieldName, row, _descFieldIndex);
				// exclude IsUserDefined if no context to cover it
				if (!suppressOwnership)
					WriteElementField(writer, _isUserDefinedFieldName, row, _isUserFieldIndex);

				// Stored content is written after the column fields and before the children, so
				// the element order stays stable on a round trip.
				XmlHelper.CopyChildNodes(reader, writer);

				// Colour definitions are written from their own table, keyed by this scheme's Id,
				// rather than from the stored XML.
				Context.WriteChildXml(writer, ColourDefinitionObjectDac.Descriptor.Id, row[_idFieldIndex]);

				// done
				writer.WriteEndElement();
			}
		}
		#endregion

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
			ColourSchemeObject scheme = obj as ColourSchemeObject;
			if (scheme == null)
				return base.CreateRowFromObject(obj);

			return RowFromObject(scheme);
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
			object[] row = new object[Schema.Columns.Length];

			// With no override from the caller, imported schemes default to user defined unless
			// the XML contains an IsUserDefined element.
			row[_isUserFieldIndex] = isUserDefined ?? true;
			// shred the xml into fields and child collections
			StringBuilder builder = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(builder))
			{
				#region Scan the XML
					IValueFormatter idFormatter = Schema.Columns[_idFieldIndex].Formatter;
					// write the opening tag
					writer.WriteStartElement(reader.LocalName);
					string idString;
					// Id is set only when the attribute is present; otherwise the column stays
					// null.
					if (XmlHelper.CopyAndExtractAttributes(reader, writer, _idFieldName, out idString))
						row[_idFieldIndex] = idFormatter.ReadFromString(idString);

					// scan to the end element for the object type
					if (!reader.IsEmptyElement)
					{
						while (reader.Read())
						{
							// Child elements are consumed whole by the helpers below, so the first
							// end element reached here closes the scheme element itself.
							if (reader.NodeType == XmlNodeType.EndElement)
								break;

							if (reader.NodeType != XmlNodeType.Element)
								continue;

							if (reader.LocalName == "EntityColours")
							{
								// Colour definitions are parsed against the Id already read from
								// the attribute, which always comes before the child elements.
								Context.ParseChildCollection(reader, row[_idFieldIndex], isUserDefined);
								continue;
							}
							else if (reader.LocalName == _nameFieldName)
							{
								IValueFormatter nameFormatter = Schema.Columns[_nameFieldIndex].Formatter;
								row[_nameFieldIndex] = nameFormatter.ReadFromXml(reader);
								continue;
							}
							else if (reader.LocalName == _descFieldName)
							{
								IValueFormatter descFormatter = Schema.Columns[_descFieldIndex].Formatter;
								row[_descFieldIndex] = descFormatter.ReadFromXml(reader);
								continue;
							}
							else if (reader.LocalName == _isUserDefinedFieldName)
							{
								// A flag supplied by the caller wins, so the file's own value is
								// skipped and never overrides it.
								if (isUserDefined != null)
									XmlHelper.SkipXmlElement(reader);		// ignore XML version of changing record
								else
								{
									IValueFormatter userFormatter = Schema.Columns[_isUserFieldIndex].Formatter;
									row[_isUserFieldIndex] = userFormatter.ReadFromXml(reader);
								}
								continue;
							}
							// copy it to the Xml in the database
							XmlHelper.CopyElement(reader, writer);
						}
					}
					// done writing and recording XML.
					writer.WriteEndElement();
				#endregion Scan the XML
			}
			// The definition holds the root tag, its attributes and the unmapped elements only,
			// never the column fields.
			row[_definitionXmlFieldIndex] = builder.ToString();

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
			// When no row matches, nothing is written, not even an empty ColourSchemes element,
			// and false is returned.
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
						// The collection element is opened lazily on the first matching row.
						writer.WriteStartElement("ColourSchemes");
						didWrite = true;
					}
					// Ownership is suppressed exactly when a filter is applied, because then every
					// written row shares the same flag.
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
