using System;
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
	/// Defines an object dac that persists/reads frame image colour scheme data to/from our storage database.
	/// </summary>
	internal class ColourDefinitionObjectDac : XmlObjectDac
	{
		// Serialization constants:
		private const string _idFieldName = "Id";
		/// <summary>
		/// In XML the entity goes in the Id attribute; the Id column holds the composite key
		/// instead.
		/// </summary>
		private const string _colourEntityFieldName = "Entity";
		private const string _definitionFieldName = "Definition";
		/// <summary>
		/// Filled only when the definition is a named colour, and left null for a hexadecimal
		/// value.
		/// </summary>
		private const string _namedColourIdFieldName = "NamedColour";

		// Database table column names:
		public const string ColourSchemeIdFieldName = "ColourSchemeId";

		// Field indexes in our schema:
		private static readonly int _idFieldIndex;
		private static readonly int _colourEntityFieldIndex;
		private static readonly int _parentIdFieldIndex;
		private static readonly int _definitionFieldIndex;
		private static readonly int _namedColourIdFieldIndex;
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
			get { return new string[] { "EntityColour" }; }
		}

		/// <inheritdoc/>
		public override IList<string> CollectionElementIds
		{
			get { return new string[] { "EntityColours" }; }
		}

		static ColourDefinitionObjectDac()
		{
			// name, idType, nullable, unique
			TableColumn[] columns = new TableColumn[] {
				new TableColumn(_idFieldName, "NVARCHAR", false, false),
				new TableColumn(_colourEntityFieldName, "NVARCHAR", false, false),
				new TableColumn(ColourSchemeIdFieldName, "UNIQUEIDENTIFIER", false, false),
				new TableColumn(_definitionFieldName, "NVARCHAR", false, false),
				new TableColumn(_namedColourIdFieldName, "NVARCHAR", true, false)
			};
			// The key is the composite "scheme:entity" string, not the entity alone.
			columns[0].IsPrimaryKey = true;

			TableSchema schema = new TableSchema("FrameImageColourDefinition", columns);
			DacProfile profile = new DacProfile(schema.Id);
			// NOTE: NO "profile.SetDisplayOptions(...)" since this is not a top level entity.
			string imageColourId = NamedColourObjectDac.Descriptor.Id.Identifer;
			// Both Definition and NamedColour are listed as dependencies on named colours, so
			// named colours must be loaded first.
			profile.AddPrerequisiteDependency(new DependencyProfile(imageColourId, _definitionFieldName));
			profile.AddPrerequisiteDependency(new DependencyProfile(imageColourId, _namedColourIdFieldName));

			_idFieldIndex = schema.LookupFieldByName(_idFieldName);
			_colourEntityFieldIndex = schema.LookupFieldByName(_colourEntityFieldName);
			_parentIdFieldIndex = schema.LookupFieldByName(ColourSchemeIdFieldName);
			_definitionFieldIndex = schema.LookupFieldByName(_definitionFieldName);
			_namedColourIdFieldIndex = schema.LookupFieldByName(_namedColourIdFieldName);
			_descriptor = new ObjectDacDescriptor(typeof(ColourDefinitionObjectDac), profile, schema);
		}

		/// <summary>
		/// Construct a new object dac providing access to database tables.
		/// </summary>
		/// <param name="database">The <see cref="DatabaseAccessor"/> from which the dac pulls transaction facilities.</param>
		public ColourDefinitionObjectDac(DatabaseAccessor database)
			: base(database, _descriptor, FrameImageSettingsDb.DataTypeNames)
		{ }

		/// <summary>
		/// Construct a new object dac for xml serialization.
		/// </summary>
		/// <param name="context">An <see cref="XmlHierarchyContext"/> managing the serialization.</param>
		public ColourDefinitionObjectDac(XmlHierarchyContext context)
			: base(context, _descriptor)
		{ }

		/// <summary>
		/// Serialize a colour as a row of properties.
		/// </summary>
		/// <param name="colour">The <see cref="ColourDefinitionObject"/> to convert from.</param>
		/// <returns>An array of objects for insertion into a table.</returns>
		public static object[] RowFromObject(ColourDefinitionObject colour)
		{
			object[] row = new object[_descriptor.Schema.Columns.Length];
			// For example, scheme identifier X and entity "String" give the key "X:String".
			row[_idFieldIndex] = MakeIdentifier(colour.ColourSchemeId, colour.ColourEntityId);
			// The entity column holds the entity alone, and the scheme identifier its own column.
			row[_colourEntityFieldIndex] = colour.ColourEntityId;
			row[_parentIdFieldIndex] = colour.ColourSchemeId;
			row[_definitionFieldIndex] = colour.Definition;
			if (IsNamedColour(colour.Definition))
			{
				row[_namedColourIdFieldIndex] = colour.Definition;
			}
			return row;
		}

		/// <summary>
		/// Deserialize a colour from a row object.
		/// </summary>
		/// <param name="row">The deserialized array of objects.</param>
		/// <returns>A new <see cref="ColourDefinitionObject"/>.</returns>
		public static ColourDefinitionObject ObjectFromRow(object[] row)
		{
			TableSchema schema = _descriptor.Schema;
			IValueFormatter entityFormatter = schema.Columns[_colourEntityFieldIndex].Formatter;
			IValueFormatter definitionFormatter = schema.Columns[_definitionFieldIndex].Formatter;
			IValueFormatter parentFormatter = schema.Columns[_parentIdFieldIndex].Formatter;
			return new ColourDefinitionObject(parentFormatter.GetGuid(row[_parentIdFieldIndex]),
				entityFormatter.GetString(row[_colourEntityFieldIndex]),
				definitionFormatter.GetString(row[_definitionFieldIndex]));
		}

		/// <summary>
		/// Make a composite unique identifier from the parent's and this dac's unique identifiers.
		/// </summary>
		/// <param name="parentId">The parent colour scheme's unique identifier.</param>
		/// <param name="entityId">The db key for this colour definition.</param>
		/// <returns>A composite unique identifier for this object.</returns>
		public static object MakeIdentifier(object parentId, string entityId)
		{
			// Both parts are joined as text; a colon in the entity name makes the key ambiguous.
			return string.Format("{0}:{1}", parentId, entityId);
		}

		/// <summary>
		/// Values starting with "#" are taken as literal colours; any other non-empty value is
		/// taken as a colour name.
		/// </summary>
		private static bool IsNamedColour(string colourValue)
		{
			// Null or empty definitions refer to no named colour.
			if (String.IsNullOrEmpty(colourValue))
			{
				return false;
			}
			return !colourValue.StartsWith("#");
		}

		/// <inheritdoc/>
		public override object CreateObjectFromRow(object[] row)
		{
			return ObjectFromRow(row);
		}

		/// <inheritdoc/>
		public override object[] CreateRowFromObject(object obj)
		{
			ColourDefinitionObject colourDef = obj as ColourDefinitionObject;
			if (colourDef == null) return base.CreateRowFromObject(obj);
			return RowFromObject(colourDef);
		}

		/// <inheritdoc/>
		public override object[] ParseXml(XmlReader reader, object parentId, bool? isUserDefined)
		{
			// Build us a fully populated row from the xml in reader.
			object[] row = new object[this.Schema.Columns.Length];
			// The parent identifier comes from the caller, since the XML item does not carry it.
			row[_parentIdFieldIndex] = parentId;
			string entity;
			// Without an Id attribute, both the entity and the key stay null.
			if (XmlHelper.TryFindAttribute(reader, _idFieldName, out entity))
			{
				row[_colourEntityFieldIndex] = entity;
				row[_idFieldIndex] = MakeIdentifier(parentId, entity);
			}
			// The element's text is the definition, for example "#FF0000" or a colour name.
			string definition = XmlHelper.ReadElementAsText(reader);
			row[_definitionFieldIndex] = definition;
			if (IsNamedColour(definition))
			{
				row[_namedColourIdFieldIndex] = definition;
			}
			return row;
		}

		/// <inheritdoc/>
		public override bool WriteXml(XmlWriter writer, object parentId, bool? isUserDefined)
		{
			bool result = false;
			SqlIdentifier parentType = ColourSchemeObjectDac.Descriptor.Id;
			// Only the definitions of the given colour scheme are written.
			IList<object> items = this.GetIds(ParameterSource.ForeignKeyId, parentType, parentId);
			if (items.Count > 0)
			{
				result = true;
				// Sorting keys gives a stable export order; a single key needs no copy.
				if (items.Count > 1)
				{
					List<object> list = new List<object>(items);
					list.Sort();
					items = list;
				}
				writer.WriteStartElement("EntityColours");
				IValueFormatter formatter = this.Schema.Columns[_definitionFieldIndex].Formatter;
				foreach (object id in items)
				{
					object[] row;
					// Keys with no row behind them are skipped without error.
					if (this.TryGetRowByPrimaryId(id, out row))
					{
						writer.WriteStartElement("EntityColour");
						// Writes the entity column into the Id attribute, matching what ParseXml
						// reads.
						WriteAttributeField(writer, _idFieldName, row, _colourEntityFieldIndex);
						writer.WriteString(formatter.GetString(row[_definitionFieldIndex]));
						writer.WriteEndElement();
					}
				}
				writer.WriteEndElement();
			}
			return result;
		}
	}
}
