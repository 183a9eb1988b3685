using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Xml;

using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;
using LormeNix.Reporting.RawDataAccess.Schema;
using System.Text.RegularExpressions;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
	/// <summary>
	/// Defines an object dac that persists/reads named frame image colour data to/from our storage database.
	/// </summary>
	internal class NamedColourObjectDac : XmlObjectDac
	{
		// Serialization constants
		private const string _idFieldName = "Id";
		private const string _defFieldName = "Definition";
		private const string _userDefinedField = "IsUserDefined";

		// Database table row indexes for easy access when working with individual rows.
		private static readonly int _idFieldIndex;
		private static readonly int _defFieldIndex;
		private static readonly int _userDefinedFieldIndex;

		/// <summary>
		/// Matches a "#" followed by six hexadecimal digits anywhere in the text.
		/// </summary>
		private static readonly Regex _colorRegex;

		/// <summary>
		/// Get the descriptor detailing this dac's persistence options.
		/// </summary>
		public static ObjectDacDescriptor Descriptor
		{
			get { return _descriptor; }
		}

		/// <summary>
		/// Get the table requirements for this dac.
		/// </summary>
		private static readonly ObjectDacDescriptor _descriptor;

		/// <inheritdoc/>
		public override IList<string> ElementIds
		{
			get { return new string[] { "NamedColour" }; }
		}

		/// <inheritdoc/>
		public override IList<string> CollectionElementIds
		{
			get { return new string[] { "NamedColours" }; }
		}

		/// <summary>
		/// Static constructor defines the structure of this dac.
		/// </summary>
		static NamedColourObjectDac()
		{
			// name, idType, nullable, unique
			TableColumn[] columns = new TableColumn[] {
				new TableColumn(_idFieldName, "NVARCHAR", false, false),
				new TableColumn(_defFieldName, "NVARCHAR", false, false),
				new TableColumn(_userDefinedField, "BIT", false, false),
			};
			columns[0].IsPrimaryKey = true;

			// The table name comes from the schema revision so the dac and the revision agree.
			TableSchema schema = new TableSchema(FrameImageNamedColourSchemaRevision.ExpectedTableName, columns);
			DacProfile profile = new DacProfile(schema.Id);
			// Rows whose IsUserDefined is false are treated as built in.
			profile.AddLormeNixOwnershipValue(_userDefinedField, false);

			_idFieldIndex = schema.LookupFieldByName(_idFieldName);
			_defFieldIndex = schema.LookupFieldByName(_defFieldName);
			_userDefinedFieldIndex = schema.LookupFieldByName(_userDefinedField);

			_descriptor = new ObjectDacDescriptor(typeof(NamedColourObjectDac), profile, schema);
			_colorRegex = new Regex("#[0-9A-Fa-f]{6}");
		}

		/// <summary>
		/// Construct a new object dac providing access to database tables.
		/// </summary>
		/// <param name="database">The <see cref="DatabaseAccessor"/> from which the dac pulls transaction facilities.</param>
		public NamedColourObjectDac(DatabaseAccessor database)
			: base(database, _descriptor, FrameImageSettingsDb.DataTypeNames)
		{ }

		/// <summary>
		/// Construct a new object dac for xml serialization.
		/// </summary>
		/// <param name="context">An <see cref="XmlHierarchyContext"/> managing the serialization.</param>
		public NamedColourObjectDac(XmlHierarchyContext context)
			: base(context, _descriptor)
		{ }

		/// <summary>
		/// Serialize a single object as a row of properties.
		/// </summary>
		/// <param name="colour">The <see cref="NamedColourObject"/> to convert from.</param>
		/// <returns>An array of objects for insertion into a table.</returns>
		public static object[] RowFromObject(NamedColourObject colour)
		{
			object[] row = new object[_descriptor.Schema.Columns.Length];
			// The name goes into the Id column, which is the primary key.
			row[_idFieldIndex] = colour.Name;
			row[_defFieldIndex] = colour.Definition;
			row[_userDefinedFieldIndex] = colour.IsUserDefined;
			return row;
		}

		/// <summary>
		/// Deserialize an object from a row object.
		/// </summary>
		/// <param name="row">The deserialized array of objects.</param>
		/// <returns>A new <see cref="NamedColourObject"/>.</returns>
		public static NamedColourObject ObjectFromRow(object[] row)
		{
			TableSchema schema = _descriptor.Schema;
			IValueFormatter idFormatter = schema.Columns[_idFieldIndex].Formatter;
			IValueFormatter defFormatter = schema.Columns[_defFieldIndex].Formatter;
			IValueFormatter userDefinedformatter = schema.Columns[_userDefinedFieldIndex].Formatter;

			return new NamedColourObject(idFormatter.GetString(row[_idFieldIndex]),
				defFormatter.GetString(row[_defFieldIndex]),
				userDefinedformatter.GetBoolean(row[_userDefinedFieldIndex]));
		}

		/// <inheritdoc/>
		public override object CreateObjectFromRow(object[] row)
		{
			return ObjectFromRow(row);
		}

		/// <inheritdoc/>
		public override object[] CreateRowFromObject(object obj)
		{
			NamedColourObject namedColour = obj as NamedColourObject;
			if (namedColour == null) return base.CreateRowFromObject(obj);
			return RowFromObject(namedColour);
		}

		/// <inheritdoc/>
		public override object[] ParseXml(XmlReader reader, object parentId, bool? isUserDefined)
		{
			// Build us a fully populated row from the xml in reader.
			object[] row = new object[this.Schema.Columns.Length];

			string name;
			if (XmlHelper.TryFindAttribute(reader, _idFieldName, out name))
			{
				row[_idFieldIndex] = name;
			}
			
			// Only a six-digit hex colour found in the attribute is kept; for example "#12ab34;x"
			// becomes "#12ab34". With no match the definition stays null.
			if (XmlHelper.TryFindAttribute(reader, _defFieldName, out string def))
			{
				Match match = _colorRegex.Match(def);
				if (match.Success)
				{
					row[_defFieldIndex] = match.Value;
				}
			}
			
			// Ownership comes only from the caller and defaults to user-defined; an IsUserDefined
			// element in the XML is not read.
			row[_userDefinedFieldIndex] = isUserDefined.GetValueOrDefault(true);
			return row;
		}

		/// <inheritdoc/>
		public override bool WriteXml(XmlWriter writer, object parentId, bool? isUserDefined)
		{
			bool result = false;
			IValueFormatter ownershipFormatter = this.Schema.Columns[_userDefinedFieldIndex].Formatter;
			// Rows come in sorted order, so exports are stable between runs.
			foreach (object[] row in this.AllSortedRows)
			{
				if (isUserDefined == null || ownershipFormatter.GetBoolean(row[_userDefinedFieldIndex]) == isUserDefined)
				{
					if (!result)
					{
						// The collection element is opened only once a row matches, so nothing is
						// written for an empty selection.
						writer.WriteStartElement("NamedColours");
						result = true;
					}
					WriteXml(writer, row, isUserDefined != null);
				}
			}
			if (result)
				writer.WriteEndElement();
			return result;
		}

		/// <summary>
		/// Writes a single <see cref="NamedColourObject"/> to xml.
		/// </summary>
		/// <param name="writer">The <see cref="XmlWriter"/> to write to.</param>
		/// <param name="row">The object's property collection as assembled by an object dac.</param>
		/// <param name="suppressOwnership">Set to true if the lormenix-owned flag is not to be written, else false to write it.</param>
		internal void WriteXml(XmlWriter writer, object[] row, bool suppressOwnership)
		{
			// Name and definition are written as attributes, which is where ParseXml looks for
			// them.
			writer.WriteStartElement(ElementIds[0]);
			WriteAttributeField(writer, _idFieldName, row, _idFieldIndex);
			WriteAttributeField(writer, _defFieldName, row, _defFieldIndex);
			if (!suppressOwnership)
			{
				// Ownership is written as a child element, which ParseXml never reads back.
				WriteElementField(writer, _userDefinedField, row, _userDefinedFieldIndex); 
			}
			writer.WriteEndElement();
		}
	}
}
