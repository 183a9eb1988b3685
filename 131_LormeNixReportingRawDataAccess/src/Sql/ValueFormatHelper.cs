using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Xml;
using LormeNix.Reporting.RawDataAccess.Properties;
using LormeNix.Reporting.RawDataAccess.Serialization;

namespace LormeNix.Reporting.RawDataAccess.Sql
{
	/// <summary>
	/// This class defines a static set of formatter/translators used to provide null safe and typesafe
	/// formatting of column values in different formats.
	/// </summary>
	static class ValueFormatHelper
	{
		#region SQL Data Types

		/// <summary>
		/// This SQL Type constant defines the string column type
		/// </summary>
		public const string StringSqlType = "NVARCHAR";

		/// <summary>
		/// This SQL Type constant defines the guid column type
		/// </summary>
		public const string GuidSqlType = "UNIQUEIDENTIFIER";

		/// <summary>
		/// This SQL Type constant defines the bool column type
		/// </summary>
		public const string BoolSqlType = "BIT";

		/// <summary>
		/// This SQL Type constant defines the xml column type
		/// </summary>
		public const string XmlSqlType = "XML";

		/// <summary>
		/// This SQL Type constant defines the integer column type
		/// </summary>
		public const string IntSqlType = "INT";

		#endregion

		#region Private nested types

		/// <summary>
		/// This class implements the value formatter interface for the Boolean (BIT) type.
		/// </summary>
		private class BooleanFormatter : BaseValueFormatter
		{
			public BooleanFormatter(bool isNullable)
				: base(isNullable, true, typeof(bool), DbType.Boolean)
			{
			}

			/// <summary>
			/// This method can operate on a null-encapsulated string as well as a plain string.
			/// </summary>
			/// <param name="xmlText">the XML text</param>
			/// <returns>the boolean value</returns>
			public override object ReadFromString(string xmlText)
			{
				// Blank text only maps to null for nullable columns; for a non-nullable column it
				// reaches bool.Parse and throws FormatException.
				if (IsNullable && string.IsNullOrWhiteSpace(xmlText))
				{
					return null;
				}
				// bool.Parse accepts only "True" or "False" in any case, with surrounding
				// whitespace, and not "1" or "0".
				return bool.Parse(xmlText);
			}

			/// <summary>
			/// Converts a value read directly from the database table column into a column value.
			/// </summary>
			/// <param name="reader">the database result-set</param>
			/// <param name="columnId">the column to read as a boolean</param>
			/// <returns>the boolean value</returns>
			public override object ReadFromQuery(IDataReader reader, int columnId)
			{
				if (reader.IsDBNull(columnId))
				{
					return null;
				}
				return reader.GetBoolean(columnId);
			}

			/// <summary>
			/// This method converts a column value to a native boolean value.
			/// </summary>
			/// <param name="value">the column value</param>
			/// <returns>the typed boolean value</returns>
			public override bool GetBoolean(object value)
			{
				return (bool)value;
			}
		}

		/// <summary>
		/// This class implements the value formatter interface for the Byte (TINYINT) type.
		/// </summary>
		private class ByteFormatter : BaseValueFormatter
		{
			public ByteFormatter(bool isNullable)
				: base(isNullable, true, typeof(byte), DbType.Byte)
			{
			}

			public override object ReadFromString(string xmlText)
			{
				if (IsNullable && string.IsNullOrWhiteSpace(xmlText))
				{
					return null;
				}
				// Parsing uses the invariant culture so exported numbers read back the same on any
				// machine; values outside 0 to 255 throw OverflowException.
				return byte.Parse(xmlText, CultureInfo.InvariantCulture);
			}

			public override object ReadFromQuery(IDataReader reader, int columnId)
			{
				if (reader.IsDBNull(columnId))
				{
					return null;
				}
				return reader.GetByte(columnId);
			}

			public override byte GetByte(object value)
			{
				return (byte)value;
			}
		}

		/// <summary>
		/// This class implements the value formatter interface for the short (SMALLINT) type.
		/// </summary>
		private class ShortFormatter : BaseValueFormatter
		{
			public ShortFormatter(bool isNullable)
				: base(isNullable, true, typeof(short), DbType.Int16)
			{
			}

			public override object ReadFromString(string xmlText)
			{
				if (IsNullable && string.IsNullOrWhiteSpace(xmlText))
				{
					return null;
				}
				return short.Parse(xmlText, CultureInfo.InvariantCulture);
			}

			public override object ReadFromQuery(IDataReader reader, int columnId)
			{
				if (reader.IsDBNull(columnId))
				{
					return null;
				}
				return reader.GetInt16(columnId);
			}

			public override short GetInt16(object value)
			{
				return (short)value;
			}
		}

		/// <summary>
		/// This class implements the value formatter interface for the 32-bit Integer (INT) type.
		/// </summary>
		private class IntegerFormatter : BaseValueFormatter
		{
			public IntegerFormatter(bool isNullable)
				: base(isNullable, true, typeof(int), DbType.Int32)
			{
			}

			public override object ReadFromString(string xmlText)
			{
				if (IsNullable && string.IsNullOrWhiteSpace(xmlText))
				{
					return null;
				}
				return int.Parse(xmlText, CultureInfo.InvariantCulture);
			}

			public override object ReadFromQuery(IDataReader reader, int columnId)
			{
				if (reader.IsDBNull(columnId))
				{
					return null;
				}
				return reader.GetInt32(columnId);
			}

			public override int GetInt32(object value)
			{
				return (int)value;
			}
		}

		/// <summary>
		/// This class implements the value formatter interface for the 64-bit long (BIGINT) type.
		/// </summary>
		private class LongFormatter : BaseValueFormatter
		{
			public LongFormatter(bool isNullable)
				: base(isNullable, true, typeof(long), DbType.Int64)
			{
			}

			public override object ReadFromString(string xmlText)
			{
				if (IsNullable && string.IsNullOrWhiteSpace(xmlText))
				{
					return null;
				}
				return long.Parse(xmlText, CultureInfo.InvariantCulture);
			}

			public override object ReadFromQuery(IDataReader reader, int columnId)
			{
				if (reader.IsDBNull(columnId))
				{
					return null;
				}
				return reader.GetInt64(columnId);
			}

			public override long GetInt64(object value)
			{
				return (long)value;
			}
		}

		/// <summary>
		/// This class implements the value formatter interface for the GUID type.
		/// </summary>
		private class GuidFormatter : BaseValueFormatter
		{
			public GuidFormatter(bool isNullable)
				: base(isNullable, true, typeof(Guid), DbType.Guid)
			{
			}

			/// <summary>
			/// This method can operate on a null-encapsulated string as well as a plain string.
			/// </summary>
			/// <param name="xmlText">the XML text</param>
			/// <returns>the guid value</returns>
			public override object ReadFromString(string xmlText)
			{
				if (IsNullable && string.IsNullOrWhiteSpace(xmlText))
				{
					return null;
				}
				// Guid.Parse accepts the standard textual forms, such as 32 hex digits with or
				// without hyphens and braces; anything else throws FormatException.
				return Guid.Parse(xmlText);
			}

			/// <summary>
			/// This method is different than the base behaviour from ReadFromString and implements
			/// special handling for the case where the XML element is an empty node.  This mode checks
			/// for a node without any inner text and returns null if it is found.
			/// </summary>
			/// <param name="reader">the reader</param>
			/// <returns>a null value if the element is empty</returns>
			public override object ReadFromXml(XmlReader reader)
			{
				// An empty element such as <Id/> means null regardless of nullability, before any
				// text is read.
				if (reader.IsEmptyElement)
				{
					return null;
				}
				string text = XmlHelper.ReadElementAsText(reader);
				return ReadFromString(text);
			}

			/// <summary>
			/// Converts a value read directly from the database table column into a column value.
			/// </summary>
			/// <param name="reader">the database result-set</param>
			/// <param name="columnId">the column to read as a guid column</param>
			/// <returns>the guid value</returns>
			public override object ReadFromQuery(IDataReader reader, int columnId)
			{
				if (reader.IsDBNull(columnId))
				{
					return null;
				}
				return reader.GetGuid(columnId);
			}

			public override string FormatForQuery(object value)
			{
				return FormatQuotedSqlValue(value);
			}

			public override Guid GetGuid(object value)
			{
				return (Guid)value;
			}
		}

		/// <summary>
		/// This class implements the value formatter interface for the 64-bit real (FLOAT) type.
		/// </summary>
		private class DoubleFormatter : BaseValueFormatter
		{
			public DoubleFormatter(bool isNullable)
				: base(isNullable, true, typeof(double), DbType.Double)
			{
			}

			/// <summary>
			/// As with the other numeric formatters, blank text maps to null for nullable columns.
			/// </summary>
			public override object ReadFromString(string xmlText)
			{
				if (IsNullable && string.IsNullOrWhiteSpace(xmlText))
				{
					return null;
				}
				return double.Parse(xmlText, CultureInfo.InvariantCulture);
			}

			public override object ReadFromQuery(IDataReader reader, int columnId)
			{
				if (reader.IsDBNull(columnId))
				{
					return null;
				}
				return reader.GetDouble(columnId);
			}

			public override double GetDouble(object value)
			{
				return (double)value;
			}

			public override float GetFloat(object value)
			{
				// The double is narrowed to float, so precision beyond about seven significant
				// digits is lost and values beyond the float range become infinity.
				return (float)(double)value;
			}
		}

		/// <summary>
		/// This class implements the value formatter interface for the binary (VARBINARY, TIMESTAMP) types.
		/// </summary>
		private class BinaryFormatter : BaseValueFormatter
		{
			public BinaryFormatter(bool isNullable)
				: base(isNullable, false, typeof(byte[]), DbType.Binary)
			{
			}

			public override object ReadFromString(string xmlText)
			{
				if (IsNullable && string.IsNullOrWhiteSpace(xmlText))
				{
					return null;
				}
				return Convert.FromBase64String(xmlText);
			}

			public override void WriteToXml(XmlWriter writer, string name, object value)
			{
				byte[] byteArray = (byte[])(value);
				// An "as"-style null check cannot be reached for a wrong type, since the direct
				// cast above throws InvalidCastException first; this only catches a null value.
				if (byteArray == null)
					throw new InvalidCastException();
				writer.WriteElementString(name, Convert.ToBase64String(byteArray));
			}

			public override object ReadFromQuery(IDataReader reader, int columnId)
			{
				if (reader.IsDBNull(columnId))
				{
					return null;
				}

				// Query the column data in an estimation at first to 
				// determine the underlying length of the binary object.

				long dataLength = reader.GetBytes(columnId, 0, null, 0, int.MaxValue);
				// A field longer than int.MaxValue bytes would overflow this array size, since
				// arrays take an int length.
				byte[] buffer = new byte[dataLength];

				// We now retrieve the actual entire underlying data
				// into the estimated length buffer.

				reader.GetBytes(columnId, 0, buffer, 0, buffer.Length);

				return buffer;
			}

			public override string FormatForQuery(object value)
			{
				throw new NotSupportedException(Properties.Resources.ValueFormatHelper_BinaryCannotBeSqlLiteral);
			}

			public override byte[] GetBytes(object value)
			{
				return (byte[])value;
			}
		}

		/// <summary>
		/// This class implements the value formatter interface for XML Data types.
		/// </summary>
		private class XmlFormatter : BaseValueFormatter
		{
			public XmlFormatter(bool isNullable)
				: base(isNullable, false, typeof(string), DbType.String)
			{
			}

			public override object ReadFromString(string xmlText)
			{
				return xmlText;
			}

			public override object ReadFromXml(XmlReader reader)
			{
				// An empty element reads as an empty string, not null, so the null written from
				// the database does not round-trip through an empty tag.
				if (reader.IsEmptyElement)
				{
					return string.Empty;
				}
				return XmlHelper.ReadElementAsXml(reader);
			}

			public override void WriteToXml(XmlWriter writer, string name, object value)
			{
				string xmlString = (value as string);
				// Null, empty or whitespace-only XML writes no element at all, so the column is
				// absent from the export.
				if (!string.IsNullOrWhiteSpace(xmlString))
				{
					string xmlFormattedString;
					bool isXmlFragment = false;
					// Text without an XML declaration is treated as a fragment and wrapped in a
					// temporary root so that several sibling elements or bare text can be parsed.
					if (xmlString.StartsWith("<?xml"))
					{
						xmlFormattedString = xmlString;
					}
					else
					{
						// The declaration says utf-16 because the text is parsed from a .NET
						// string, which the reader takes as UTF-16 content.
						xmlFormattedString = "<?xml version=\"1.0\" encoding=\"utf-16\"?>" + "<root>" + xmlString + "</root>";
						isXmlFragment = true;
					}

					using (XmlReader reader = XmlHelper.CreateReaderFromString(xmlFormattedString))
					{
						if (XmlHelper.ReadToFirstElement(reader))
						{
							// Write out the top level element for the XML column tag.

							writer.WriteStartElement(name);

							// If we were reading an XML fragment we write out each of the child tags
							// in the top level root element manually.  Otherwise we just write out the
							// top level tag and its children straight away.

							if (isXmlFragment)
							{
								// Moves past the synthetic root's start tag to its first child;
								// WriteNode then advances the reader past each node it copies, so
								// the loop stops at the closing </root>.
								if (reader.Read())
								{
									while (reader.NodeType != XmlNodeType.EndElement)
									{
										writer.WriteNode(reader, false);
									}
								}
							}
							else
							{
								// A full document is copied from its root element, so the stored
								// root becomes the single child of the column element.
								writer.WriteNode(reader, false);
							}

							writer.WriteEndElement();
						}
					}
				}
			}

			public override object ReadFromQuery(IDataReader reader, int columnId)
			{
				if (reader.IsDBNull(columnId))
				{
					return null;
				}
				return reader.GetString(columnId);
			}

			public override string FormatForQuery(object value)
			{
				throw new NotSupportedException(Properties.Resources.ValueFormatHelper_XmlCannotBeSqlLiteral);
			}

			public override string GetString(object value)
			{
				return (string)value;
			}
		}

		/// <summary>
		/// This class implements the value formatter interface for the variable-length character 
		/// string type (VARCHAR).
		/// </summary>
		private class StringFormatter : BaseValueFormatter
		{
			public StringFormatter(bool isNullable)
				: base(isNullable, true, typeof(string), DbType.String)
			{
			}

			public override object ReadFromString(string xmlText)
			{
				return xmlText;
			}

			public override object ReadFromQuery(IDataReader reader, int columnId)
			{
				if (reader.IsDBNull(columnId))
				{
					return null;
				}
				return reader.GetString(columnId);
			}

			public override string FormatForQuery(object value)
			{
				if (value == null)
				{
					return base.FormatForQuery(value);
				}

				string s = value.ToString();
				// Size the buffer for the worst case upfront: 
				// all the characters are single quotes, so every char will be repeated.

				int firstEscape = s.IndexOf('\'');
				// Strings without a single quote take the quick path below, wrapped in quotes
				// unchanged.
				if (firstEscape >= 0)
				{
					// Worst case every character is a quote and doubles, for example five quotes
					// grow to ten characters plus the two surrounding quotes.
					StringBuilder escaped = new StringBuilder(s.Length * 2);

					int bufferedCopyPosition = 0;

					// Write out an opening quote.
					escaped.Append('\'');

					// This loop buffers up contiguous runs of normal chars so we can write them out
					// in batch rather than individually.
					while (firstEscape < s.Length)
					{
						// The run of ordinary characters between the previous quote and this one
						// is copied in one append; for O'Brien the first pass copies "O", then
						// writes two quotes.
						int nonEscapedCharCount = firstEscape - bufferedCopyPosition;
						if (nonEscapedCharCount > 0)
						{
							escaped.Append(s, bufferedCopyPosition, nonEscapedCharCount);
						}

						// escapes a character - doubled quotes in SQL.
						escaped.Append("''");
						bufferedCopyPosition = firstEscape + 1;
						firstEscape = s.IndexOf('\'', bufferedCopyPosition);

						// if we have no more quotes, end the loop.
						if (firstEscape < 0)
						{
							// Setting the position to the length makes the loop end after the last
							// quote has been doubled.
							firstEscape = s.Length;
						}
					}

					// Dump out any remaining unescaped characters.
					if (bufferedCopyPosition < s.Length)
					{
						// For O'Brien this copies "Brien", giving 'O''Brien' overall.
						escaped.Append(s, bufferedCopyPosition, s.Length - bufferedCopyPosition);
					}

					// Write out another qoute to end the string.
					escaped.Append('\'');
					return escaped.ToString();
				}
				else
				{
					return string.Format("'{0}'", s);
				}
			}

			public override string GetString(object value)
			{
				return value as string;
			}

			public override char[] GetChars(object value)
			{
				// Throws NullReferenceException for a null value or a non-string, unlike
				// GetString, which returns null.
				return (value as string).ToCharArray();
			}
		}

		/// <summary>
		/// This class implements the value formatter interface for the Date/Time (DATETIME) type.
		/// </summary>
		private class DateTimeFormatter : BaseValueFormatter
		{
			public DateTimeFormatter(bool isNullable)
				: base(isNullable, false, typeof(DateTime), DbType.DateTime)
			{
			}

			public override object ReadFromString(string xmlText)
			{
				if (IsNullable && string.IsNullOrWhiteSpace(xmlText))
				{
					return null;
				}
				// DateTime.Parse with the invariant culture reads the format PackageHeader writes
				// with ToString(InvariantCulture), for example 03/15/2021 14:30:00.
				return DateTime.Parse(xmlText, CultureInfo.InvariantCulture);
			}

			/// <summary>
			/// Converts a value read directly from the database table column into a column value.
			/// </summary>
			/// <param name="reader">the database result-set</param>
			/// <param name="columnId">the column to read as a date/time</param>
			/// <returns>the date/time value</returns>
			public override object ReadFromQuery(IDataReader reader, int columnId)
			{
				if (reader.IsDBNull(columnId))
				{
					return null;
				}
				return reader.GetDateTime(columnId);
			}

			public override string FormatForQuery(object value)
			{
				throw new NotSupportedException(Properties.Resources.ValueFormatHelper_DateTimeCannotBeSqlLiteral);
			}

			public override DateTime GetDateTime(object value)
			{
				return (DateTime)value;
			}
		}
		#endregion

		#region Private implementation

		/// <summary>
		/// This static dictionary provides a lookup of value formatters for different types
		/// </summary>
		private static Dictionary<string, IValueFormatter> _valueFormattersByType;

		/// <summary>
		/// This static dictionary provides a lookup of null-enabled value formatters for different types
		/// </summary>
		private static Dictionary<string, IValueFormatter> _nullableValueFormattersByType;

		/// <summary>
		/// This static constructor initialises the static fields in the class, including
		/// the value formatter collections.
		/// </summary>
		static ValueFormatHelper()
		{
			_valueFormattersByType = new Dictionary<string, IValueFormatter>();
			_nullableValueFormattersByType = new Dictionary<string, IValueFormatter>();

			// Initialise formatters for various data types.

			BinaryFormatter binaryFormatter = new BinaryFormatter(false);
			StringFormatter stringFormatter = new StringFormatter(false);
			DateTimeFormatter dateTimeFormatter = new DateTimeFormatter(false);

			_valueFormattersByType.Add(BoolSqlType, new BooleanFormatter(false));
			_valueFormattersByType.Add("TINYINT", new ByteFormatter(false));
			_valueFormattersByType.Add("SMALLINT", new ShortFormatter(false));
			_valueFormattersByType.Add(IntSqlType, new IntegerFormatter(false));
			_valueFormattersByType.Add("BIGINT", new LongFormatter(false));
			_valueFormattersByType.Add(GuidSqlType, new GuidFormatter(false));
			_valueFormattersByType.Add("FLOAT", new DoubleFormatter(false));
			// TIMESTAMP is mapped to the binary formatter because SQL Server rowversion values are
			// eight-byte binary, not dates.
			_valueFormattersByType.Add("TIMESTAMP", binaryFormatter);
			_valueFormattersByType.Add("VARBINARY", binaryFormatter);
			_valueFormattersByType.Add(XmlSqlType, new XmlFormatter(false));
			_valueFormattersByType.Add("NCHAR", stringFormatter);
			_valueFormattersByType.Add("VARCHAR", stringFormatter);
			_valueFormattersByType.Add(StringSqlType, stringFormatter);
			_valueFormattersByType.Add("DATETIME", dateTimeFormatter);
			_valueFormattersByType.Add("SMALLDATETIME", dateTimeFormatter);

			// Null-capable value formatters

			BinaryFormatter nbinaryFormatter = new BinaryFormatter(true);
			StringFormatter nstringFormatter = new StringFormatter(true);
			DateTimeFormatter ndateTimeFormatter = new DateTimeFormatter(true);

			_nullableValueFormattersByType.Add(BoolSqlType, new BooleanFormatter(true));
			_nullableValueFormattersByType.Add("TINYINT", new ByteFormatter(true));
			_nullableValueFormattersByType.Add("SMALLINT", new ShortFormatter(true));
			_nullableValueFormattersByType.Add(IntSqlType, new IntegerFormatter(true));
			_nullableValueFormattersByType.Add("BIGINT", new LongFormatter(true));
			_nullableValueFormattersByType.Add(GuidSqlType, new GuidFormatter(true));
			_nullableValueFormattersByType.Add("FLOAT", new DoubleFormatter(true));
			_nullableValueFormattersByType.Add("TIMESTAMP", nbinaryFormatter);
			_nullableValueFormattersByType.Add("VARBINARY", nbinaryFormatter);
			_nullableValueFormattersByType.Add(XmlSqlType, new XmlFormatter(true));
			_nullableValueFormattersByType.Add("NCHAR", nstringFormatter);
			_nullableValueFormattersByType.Add("VARCHAR", nstringFormatter);
			_nullableValueFormattersByType.Add(StringSqlType, nstringFormatter);
			_nullableValueFormattersByType.Add("DATETIME", ndateTimeFormatter);
			_nullableValueFormattersByType.Add("SMALLDATETIME", ndateTimeFormatter);
		}

		#endregion

		#region Public implementations

		/// <summary>
		/// This method checks to see if the supplied SQL type, and all copies of it, 
		/// are actually timestamp columns.
		/// </summary>
		/// <param name="sqlDataType">The data type to check</param>
		/// <returns>A bool indicating whether this column is a timestamp/rowversion type</returns>
		public static bool IsTimeStampType(string sqlDataType)
		{
			// ROWVERSION is recognised here but has no formatter entry, so GetFieldFormatter
			// throws for that name; sys.columns reports such columns as TIMESTAMP.
			string type = sqlDataType.ToUpperInvariant();
			return (type == "TIMESTAMP" || type == "ROWVERSION");
		}

		public static bool IsIdType(string sqlDataType)
		{
			return (string.Compare(sqlDataType, GuidSqlType, true) == 0);
		}

		/// <summary>
		/// This method checks to see if the supplied SQL type, and all copies of it, 
		/// are datetime columns (which we treat as probably GMT datetimes).
		/// </summary>
		/// <param name="sqlDataType">The data type to check</param>
		/// <returns>A bool indicating whether this column is a date/time type</returns>
		public static bool IsDateTimeType(string sqlDataType)
		{
			string type = sqlDataType.ToUpperInvariant();
			return (type == "DATETIME" || type == "SMALLDATETIME");
		}

		/// <summary>
		/// This method returns the formatter for the SQL type specified, that 
		/// is able to take a column value of the SQL type and produce either XML
		/// or a SQL literal string from the value.
		/// </summary>
		/// <param name="sqlDataType">the SQL datatype to locate</param>
		/// <param name="isNullable">whether the column is nullable</param>
		/// <returns>the formatter that matches the given type</returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// The SQL type specified is not registered in the formatter collection.
		/// </exception>
		public static IValueFormatter GetFieldFormatter(string sqlDataType, bool isNullable)
		{
			// Lookup is by upper-cased type name so TYPE_NAME results in any case match the keys;
			// types such as DECIMAL, CHAR or DATE are not registered and throw.
			string targetType = sqlDataType.ToUpperInvariant();

			IValueFormatter formatter;
			if (isNullable)
			{
				if (_nullableValueFormattersByType.TryGetValue(targetType, out formatter))
				{
					return formatter;
				}
			}
			else
			{
				if (_valueFormattersByType.TryGetValue(targetType, out formatter))
				{
					return formatter;
				}
			}

			// The type name is passed as the parameter-name argument of the exception, so it
			// appears in the message.
			throw new ArgumentOutOfRangeException(sqlDataType);
		}
		#endregion
	}
}
