/*
 * Converts named colours between NamedColourObject instances, rows of the "FrameImageNamedColour"
 * table and XML. The static constructor builds the table schema once, looks up each column's index
 * and wraps both in the shared descriptor. Every row conversion indexes arrays by those looked-up
 * positions. ParseXml turns one NamedColour element into a row. The public WriteXml writes the
 * stored rows as a "NamedColours" collection, and the internal WriteXml writes one given row. In
 * both directions a caller-supplied IsUserDefined value overrides or filters the ownership flag;
 * otherwise the flag travels as an XML attribute.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
	internal class NamedColourObjectDac : XmlObjectDac
	{
		private const string _idFieldName = "Name";
		private const string _definitionFieldName = "Definition";
		private const string _isUserDefinedFieldName = "IsUserDefined";

		/// <summary>
		/// Indexes come from the schema by column name, so row positions follow the order of the
		/// column array, not the order of these constant declarations.
		/// </summary>
		private static readonly int _idFieldIndex;
		private static readonly int _definitionFieldIndex;
		private static readonly int _isUserFieldIndex;
		private static readonly ObjectDacDescriptor _descriptor;

		static NamedColourObjectDac()
		{
			var columns = new TableColumn[]
			{
				new TableColumn(_idFieldName, "NVARCHAR", false, false) { IsPrimaryKey = true },
				new TableColumn(_isUserDefinedFieldName, "BIT", false, false),
				new TableColumn(_definitionFieldName, "NVARCHAR", false, false) 
			};
			var tableSchema = new TableSchema("FrameImageNamedColour", columns);
			var dataTypeProfile = new DacProfile(tableSchema.Id);
			// Registers IsUserDefined with the value false as the LormeNix ownership marker, and
			// Name as the field whose values must be unique.
			dataTypeProfile.AddLormeNixOwnershipValue(_isUserDefinedFieldName, false);
			dataTypeProfile.AddUniqueNameField(_idFieldName);

			_idFieldIndex = tableSchema.LookupFieldByName(_idFieldName);
			_definitionFieldIndex = tableSchema.LookupFieldByName(_definitionFieldName);
			_isUserFieldIndex = tableSchema.LookupFieldByName(_isUserDefinedFieldName);

			_descriptor = new ObjectDacDescriptor(typeof(NamedColourObjectDac), dataTypeProfile, tableSchema);
		}

		public static ObjectDacDescriptor Descriptor
		{
			get { return _descriptor; }
		}

		public override IList<string> ElementIds
		{
			get { return new string[] { "NamedColour" }; }
		}

		public override IList<string> CollectionElementIds
		{
			get { return new string[] { "NamedColours" }; }
		}

		public NamedColourObjectDac(DatabaseAccessor database) :
			base(database, _descriptor, FrameImageSettingsDb.DataTypeNames)
		{
		}
		public NamedColourObjectDac(XmlHierarchyContext context) :
			base(context, _descriptor)
		{
		}

		/// <summary>
		/// The row is sized from the schema's column count, and each property goes to its looked-up
		/// index, so the layout always matches the table schema.
		/// </summary>
		public static object[] RowFromObject(NamedColourObject namedColour)
		{
			object[] row = new object[_descriptor.Schema.Columns.Length];

			row[_idFieldIndex] = namedColour.Name;
			row[_definitionFieldIndex] = namedColour.Definition;
			row[_isUserFieldIndex] = namedColour.IsUserDefined;

			return row;
		}

		/// <summary>
		/// Each value is read back through its own column formatter, which turns the stored object
		/// into the string or boolean the constructor takes.
		/// </summary>
		public static NamedColourObject ObjectFromRow(object[] row)
		{
			var schema = _descriptor.Schema;
			var nameFormatter = schema.Columns[_idFieldIndex].Formatter;
			var definitionFormatter = schema.Columns[_definitionFieldIndex].Formatter;
			var isUserFormatter = schema.Columns[_isUserFieldIndex].Formatter;

			return new NamedColourObject(
				nameFormatter.GetString(row[_idFieldIndex]),
				definitionFormatter.GetString(row[_definitionFieldIndex]),
				isUserFormatter.GetBoolean(row[_isUserFieldIndex]));
		}

		/// <summary>
		/// The Name value is written under an "Id" attribute and the definition as the element's
		/// text. With suppressOwnership true, the IsUserDefined attribute is left out.
		/// </summary>
		internal void WriteXml(XmlWriter writer, object[] row, bool suppressOwnership)
		{
			var definitionFormatter = this.Schema.Columns[_definitionFieldIndex].Formatter;

			writer.WriteStartElement("NamedColour");
			WriteAttributeField(writer, "Id", row, _idFieldIndex);
			if (!suppressOwnership)
			{
				WriteAttributeField(writer, _isUserDefinedFieldName, row, _isUserFieldIndex);
			}
			writer.WriteString(definitionFormatter.GetString(row[_definitionFieldIndex]));
			writer.WriteEndElement();
		}

		public override object CreateObjectFromRow(object[] row)
		{
			return ObjectFromRow(row);
		}

		public override object[] CreateRowFromObject(object obj)
		{
			// Objects that are not NamedColourObject are handed to the base conversion.
			if (!(obj is NamedColourObject namedColour))
				return base.CreateRowFromObject(obj);


			return RowFromObject(namedColour);
		}

		public override object[] ParseXml(XmlReader reader, object parentId, bool? isUserDefined)
		{
			var row = new object[this.Schema.Columns.Length];

			// A supplied isUserDefined wins, because the attribute is only read when no value was
			// passed. For example, isUserDefined false keeps the flag false even if the attribute
			// says true, and null with no attribute gives true.
			row[_isUserFieldIndex] = isUserDefined.GetValueOrDefault(true);
			for (bool hasAttribute = reader.MoveToFirstAttribute(); hasAttribute; hasAttribute = reader.MoveToNextAttribute())
			{
				switch (reader.LocalName)
				{
					case "Id":
						row[_idFieldIndex] = reader.Value;
						break;
					case _isUserDefinedFieldName:
						if (!isUserDefined.HasValue && bool.TryParse(reader.Value, out bool isUserDef))
						{
							row[_isUserFieldIndex] = isUserDef;
						}
						break;
				}
			}

			// Moves the reader from the last attribute back to the element, so its text content
			// can be read as the definition.
			reader.MoveToElement();
			row[_definitionFieldIndex] = XmlHelper.ReadElementAsText(reader);

			return row;
		}

		public override bool WriteXml(XmlWriter writer, object parentId, bool? isUserDefined)
		{
			// The "NamedColours" wrapper is opened lazily on the first matching row, so no empty
			// collection element is written. The return value tells the caller whether anything
			// was written.
			bool hasValues = false;
			var isUserFormatter = this.Schema.Columns[_isUserFieldIndex].Formatter;
			var definitionFormatter = this.Schema.Columns[_definitionFieldIndex].Formatter;

			foreach (var row in AllSortedRows)
			{
				if (!isUserDefined.HasValue || isUserFormatter.GetBoolean(row[_isUserFieldIndex]) == isUserDefined.Value)
				{
					if (!hasValues)
					{
						hasValues = true;
						writer.WriteStartElement("NamedColours");
					}

					writer.WriteStartElement("NamedColour");
					WriteAttributeField(writer, "Id", row, _idFieldIndex);
					// When filtering by ownership, the flag is implied by the caller's value, so
					// it is only written when all rows are written.
					if (!isUserDefined.HasValue)
					{
						WriteAttributeField(writer, _isUserDefinedFieldName, row, _isUserFieldIndex);
					}
					writer.WriteString(definitionFormatter.GetString(row[_definitionFieldIndex]));
					writer.WriteEndElement();
				}
			}

			if (hasValues)
			{
				writer.WriteEndElement();
			}

			return hasValues;
		}
	}
}
