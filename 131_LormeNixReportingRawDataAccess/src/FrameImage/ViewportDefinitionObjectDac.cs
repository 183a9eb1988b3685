/*
 * Maps viewport definitions between objects, database rows and XML. A row keeps the Id, name,
 * description, style Guid and ownership flag in their own columns. Every other child element of
 * the XML, wrapped in the root element's name, is kept as a raw XML string in DefinitionBodyXml.
 * ParseXml splits incoming XML into those parts, and the row-level WriteXml merges them back: it
 * writes the known fields first, then the stored body's children, so content this class does not
 * recognise survives a round trip. The collection-level WriteXml filters rows by ownership and
 * wraps the matches in a single ViewportDefinitions element.
 */
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Xml;

using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;
using LormeNix.Reporting.RawDataAccess.Schema;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
	/// <summary>
	/// Defines an object dac that persists/reads viewport definition data to/from our storage database.
	/// </summary>
	internal class ViewportDefinitionObjectDac : XmlObjectDac
	{
		/// <summary>
		/// These strings name both the table columns and the XML nodes, except that the style Guid
		/// is read and written as a StyleId element.
		/// </summary>
		private const string _idFieldName = "Id";
		private const string _nameFieldName = "Name";
		private const string _descFieldName = "Description";
		private const string _diagramStyleIdFieldName = "DiagramStyleId";
		private const string _isUserDefinedFieldName = "IsUserDefined";
		private const string _definitionBodyXmlFieldName = "DefinitionBodyXml";

		private static readonly int _idFieldIndex;
		private static readonly int _nameFieldIndex;
		private static readonly int _descFieldIndex;
		private static readonly int _diagramStyleIdFieldIndex;
		private static readonly int _isUserFieldIndex;
		private static readonly int _definitionBodyXmlFieldIndex;
		private static readonly ObjectDacDescriptor _descriptor;

		/// <summary>
		/// Get the descriptor detailing this dac's persistence options.
		/// </summary>
		public static ObjectDacDescriptor Descriptor
		{
			get { return _descriptor; }
		}

		/// <inheritdoc/>
		public override IList<string> ElementIds
		{
			get { return new string[] { "ViewportDefinition" }; }
		}

		/// <inheritdoc/>
		public override IList<string> CollectionElementIds
		{
			get { return new string[] { "ViewportDefinitions" }; }
		}

		static ViewportDefinitionObjectDac()
		{
			// name, idType, nullable, unique
			TableColumn[] columns = new TableColumn[] {
				new TableColumn(_idFieldName, "UNIQUEIDENTIFIER", false, false),
				new TableColumn(_nameFieldName, "NVARCHAR", true, false),
				new TableColumn(_descFieldName, "NVARCHAR", true, false),
				new TableColumn(_diagramStyleIdFieldName, "UNIQUEIDENTIFIER", false, false),
				new TableColumn(_isUserDefinedFieldName, "BIT", false, false),
				new TableColumn(_definitionBodyXmlFieldName, "XML", false, false)
			};
			// Id is the primary key. Name and Description are the only nullable columns.
			columns[0].IsPrimaryKey = true;

			TableSchema schema = new TableSchema("FrameImageViewportDefinition", columns);
			DacProfile profile = new DacProfile(schema.Id);
			// The profile uses the IsUserDefined column for ownership, sets display options on
			// Name and registers Name as a unique-name field.
			profile.AddLormeNixOwnershipValue(_isUserDefinedFieldName, false);
			profile.SetDisplayOptions(true, _nameFieldName, false);
			profile.AddUniqueNameField(_nameFieldName);

			// Each viewport's DiagramStyleId is declared as a prerequisite dependency on the
			// diagram style dac.
			DependencyProfile profileDependency = new DependencyProfile(DiagramStyleObjectDac.Descriptor.Id.Identifer, _diagramStyleIdFieldName);
			profile.AddPrerequisiteDependency(profileDependency);

			_idFieldIndex = schema.LookupFieldByName(_idFieldName);
			_nameFieldIndex = schema.LookupFieldByName(_nameFieldName);
			_descFieldIndex = schema.LookupFieldByName(_descFieldName);
			_diagramStyleIdFieldIndex = schema.LookupFieldByName(_diagramStyleIdFieldName);
			_isUserFieldIndex = schema.LookupFieldByName(_isUserDefinedFieldName);
			_definitionBodyXmlFieldIndex = schema.LookupFieldByName(_definitionBodyXmlFieldName);
			_descriptor = new ObjectDacDescriptor(typeof(ViewportDefinitionObjectDac), profile, schema);
		}

		public ViewportDefinitionObjectDac(DatabaseAccessor database)
			: base(database, _descriptor, FrameImageSettingsDb.DataTypeNames)
		{ }

		public ViewportDefinitionObjectDac(XmlHierarchyContext context)
			: base(context, _descriptor)
		{ }

		public static object[] RowFromObject(ViewportDefinitionObject viewport)
		{
			object[] row = new object[_descriptor.Schema.Columns.Length];
			// Values are stored as the object's own types (Guid, string, bool). ObjectFromRow
			// converts them back through each column's formatter.
			row[_idFieldIndex] = viewport.Id;
			row[_nameFieldIndex] = viewport.Name;
			row[_descFieldIndex] = viewport.Description;
			row[_diagramStyleIdFieldIndex] = viewport.DiagramStyleId;
			row[_isUserFieldIndex] = viewport.IsUserDefined;
			row[_definitionBodyXmlFieldIndex] = viewport.DefinitionBodyXml;
			return row;
		}

		public static ViewportDefinitionObject ObjectFromRow(object[] row)
		{
			TableSchema schema = _descriptor.Schema;
			IValueFormatter idFormatter = schema.Columns[_idFieldIndex].Formatter;
			IValueFormatter nameFormatter = schema.Columns[_nameFieldIndex].Formatter;
			IValueFormatter descFormatter = schema.Columns[_descFieldIndex].Formatter;
			IValueFormatter styleIdFormatter = schema.Columns[_diagramStyleIdFieldIndex].Formatter;
			IValueFormatter isUserFormatter = schema.Columns[_isUserFieldIndex].Formatter;
			IValueFormatter layoutXmlFormatter = schema.Columns[_definitionBodyXmlFieldIndex].Formatter;
			return new ViewportDefinitionObject(
				idFormatter.GetGuid(row[_idFieldIndex]),
				nameFormatter.GetString(row[_nameFieldIndex]),
				descFormatter.GetString(row[_descFieldIndex]),
				styleIdFormatter.GetGuid(row[_diagramStyleIdFieldIndex]),
				isUserFormatter.GetBoolean(row[_isUserFieldIndex]),
				layoutXmlFormatter.GetString(row[_definitionBodyXmlFieldIndex]));
		}

		/// <summary>
		/// Writes one viewport element. It reopens the stored body to reuse its root element name,
		/// writes Id as an attribute, then Name, Description, StyleId and, unless suppressed,
		/// IsUserDefined as elements, and finally copies the body's child nodes. The Id attribute
		/// must come before any child content, because an XmlWriter accepts no attributes after
		/// content.
		/// </summary>
		internal void WriteXml(XmlWriter writer, object[] row, bool suppressOwnership)
		{
			IValueFormatter layoutFormatter = this.Schema.Columns[_definitionBodyXmlFieldIndex].Formatter;
			using (XmlReader reader = XmlHelper.CreateReaderFromString(layoutFormatter.GetString(row[_definitionBodyXmlFieldIndex])))
			{
				// First, advance to the first element of the definition body.
				XmlHelper.ReadToFirstElement(reader);
				// The element name comes from the stored body, not from ElementIds, so it repeats
				// whatever name was parsed.
				writer.WriteStartElement(reader.LocalName);
				WriteAttributeField(writer, _idFieldName, row, _idFieldIndex);
				WriteElementField(writer, _nameFieldName, row, _nameFieldIndex);
				WriteElementField(writer, _descFieldName, row, _descFieldIndex);
				WriteElementField(writer, "StyleId", row, _diagramStyleIdFieldIndex);
				if (!suppressOwnership)
				{
					WriteElementField(writer, _isUserDefinedFieldName, row, _isUserFieldIndex);
				}
				XmlHelper.CopyChildNodes(reader, writer);
				writer.WriteEndElement();
			}
		}

		/// <inheritdoc/>
		public override object CreateObjectFromRow(object[] row)
		{
			return ObjectFromRow(row);
		}

		/// <inheritdoc/>
		public override object[] CreateRowFromObject(object obj)
		{
			ViewportDefinitionObject viewport = obj as ViewportDefinitionObject;
			// Objects of other types, and null, go to the base implementation.
			if (viewport == null) return base.CreateRowFromObject(obj);
			return RowFromObject(viewport);
		}

		/// <inheritdoc/>
		public override object[] ParseXml(XmlReader reader, object parentId, bool? isUserDefined)
		{
			// Fills the row while copying unrecognised content into a new XML string, which
			// becomes DefinitionBodyXml.
			object[] row = new object[this.Schema.Columns.Length];
			// Ownership starts as the caller's value, or true when none is given. An IsUserDefined
			// element can overwrite it below only when the caller passed null.
			row[_isUserFieldIndex] = isUserDefined.GetValueOrDefault(true);
			StringBuilder layoutXmlBuilder = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(layoutXmlBuilder))
			{
				IValueFormatter idFormatter = this.Schema.Columns[_idFieldIndex].Formatter;
				// The body's root reuses the incoming element's name. Id is parsed with its column
				// formatter; if no Id is found, that cell stays null.
				writer.WriteStartElement(reader.LocalName);
				string idString;
				if (XmlHelper.CopyAndExtractAttributes(reader, writer, _idFieldName, out idString))
					row[_idFieldIndex] = idFormatter.ReadFromString(idString);

				// A self-closing element has no children, so the body becomes just an empty root
				// element.
				if (!reader.IsEmptyElement)
				{
					while (reader.Read())
					{
						// The loop stops at the first EndElement the reader lands on. Text,
						// comments and other non-element nodes between children are neither stored
						// nor copied.
						if (reader.NodeType == XmlNodeType.EndElement) break;
						if (reader.NodeType == XmlNodeType.Element)
						{
							if (reader.LocalName == _nameFieldName)
							{
								IValueFormatter formatter = this.Schema.Columns[_nameFieldIndex].Formatter;
								row[_nameFieldIndex] = formatter.ReadFromXml(reader);
							}
							else if (reader.LocalName == _descFieldName)
							{
								IValueFormatter formatter = this.Schema.Columns[_descFieldIndex].Formatter;
								row[_descFieldIndex] = formatter.ReadFromXml(reader);
							}
							else if (reader.LocalName == "StyleId")
							{
								IValueFormatter formatter = this.Schema.Columns[_diagramStyleIdFieldIndex].Formatter;
								row[_diagramStyleIdFieldIndex] = formatter.ReadFromXml(reader);
							}
							else if (reader.LocalName == _isUserDefinedFieldName)
							{
								// Ignore the ownership, if passed.
								if (isUserDefined != null)
								{
									// When the caller fixes ownership, the stored flag is skipped,
									// so the value set earlier from the caller stays in the row.
									XmlHelper.SkipXmlElement(reader);
								}
								else
								{
									IValueFormatter formatter = this.Schema.Columns[_isUserFieldIndex].Formatter;
									row[_isUserFieldIndex] = formatter.ReadFromXml(reader);
								}
							}
							else
							{
								// Any other child element is copied into the body unchanged; this
								// is how extra viewport settings are preserved.
								XmlHelper.CopyElement(reader, writer);
							}
						}
					}
				}
				writer.WriteEndElement();
			}
			// Read after the writer is disposed, so everything written has been flushed into the
			// builder.
			row[_definitionBodyXmlFieldIndex] = layoutXmlBuilder.ToString();
			return row;
		}

		/// <inheritdoc/>
		public override bool WriteXml(XmlWriter writer, object parentId, bool? isUserDefined)
		{
			// The wrapper element is opened only once a row passes the filter, so nothing at all
			// is written when no row matches. The result tells the caller whether anything was
			// written.
			bool haveItems = false;
			IValueFormatter ownershipFormatter = this.Schema.Columns[_isUserFieldIndex].Formatter;
			foreach (object[] row in this.AllSortedRows)
			{
				// A null filter accepts every row. Otherwise only rows whose stored flag equals
				// the filter are written; for example, false selects only the rows flagged false.
				if (isUserDefined == null || ownershipFormatter.GetBoolean(row[_isUserFieldIndex]) == isUserDefined)
				{
					if (!haveItems)
					{
						writer.WriteStartElement("ViewportDefinitions");
						haveItems = true;
					}
					// The ownership element is left out whenever a filter was given, because every
					// row written then has that same value.
					WriteXml(writer, row, isUserDefined != null);
				}
			}
			if (haveItems)
				writer.WriteEndElement();
			return haveItems;
		}

	}
}
