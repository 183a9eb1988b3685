/*
 * Shared base for converting column values between CLR objects, SQL text, XML elements and typed
 * reads. It holds four facts fixed at construction: whether null is allowed, whether values can be
 * written as SQL text, the CLR type and the ADO.NET DbType. Text and typed conversions go through
 * Convert.ChangeType with the invariant culture, so output does not depend on the machine's
 * locale. Subclasses supply the parsing this class cannot know: ReadFromString, which ReadFromXml
 * calls for non-empty elements, and ReadFromQuery for reading a column from a data reader.
 */
using System;
using System.Data;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.RawDataAccess.Properties;
using LormeNix.Reporting.RawDataAccess.Serialization;

namespace LormeNix.Reporting.RawDataAccess.Sql
{
    internal abstract class BaseValueFormatter : IValueFormatter
    {
        #region Members

        private bool _isNullable;
        private bool _canFormatSql;
        private Type _clrDataType;
        private DbType _databaseType;

        #endregion

        #region Properties and Accessors

        public bool IsNullable
        {
            get
            {
                return _isNullable;
            }
        }

        public bool CanFormatSql
        {
            get
            {
                return _canFormatSql;
            }
        }

        public Type ClrDataType
        {
            get
            {
                return _clrDataType;
            }
        }

        public DbType DatabaseType
        {
            get
            {
                return _databaseType;
            }
        }

        #endregion

        #region Constructor/Factory Method

        protected internal BaseValueFormatter(bool isNullable, bool canFormatSql, Type clrDataType, DbType databaseType)
        {
            _isNullable = isNullable;
            _canFormatSql = canFormatSql;
            _clrDataType = clrDataType;
            _databaseType = databaseType;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a quoted SQL literal: the value becomes invariant-culture text, every single
        /// quote is doubled and the result is wrapped in quotes. So O'Brien becomes 'O''Brien', and
        /// 1.5 becomes '1.5' even on a locale that writes 1,5. Null is rejected because it has no
        /// quoted form.
        /// </summary>
        protected internal static string FormatQuotedSqlValue(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value", Resources.BaseValueFormatter_SqlLiteralNull);
            }

            IConvertible convertible = value as IConvertible;
            if (convertible == null)
            {
                return string.Format(CultureInfo.InvariantCulture, "'{0}'", EscapeQuotes(value.ToString()));
            }

            string formatted = Convert.ChangeType(value, typeof(string), CultureInfo.InvariantCulture) as string;
            return string.Format(CultureInfo.InvariantCulture, "'{0}'", EscapeQuotes(formatted));
        }

        private static string EscapeQuotes(string text)
        {
            return text == null ? null : text.Replace("'", "''");
        }

        /// <summary>
        /// Writes one element holding the value as text. A null value on a nullable formatter
        /// writes nothing at all, so readers must treat an absent element as null; on a
        /// non-nullable formatter it throws.
        /// </summary>
        public virtual void WriteToXml(XmlWriter writer, string name, object value)
        {
            if (value == null)
            {
                if (_isNullable)
                {
                    return;
                }
                else
                {
                    throw new ArgumentNullException("value");
                }
            }

            // IFormattable values such as dates and decimals are formatted with the invariant
            // culture and no format string; all other values use plain ToString.
            IFormattable formattable = value as IFormattable;
            if (formattable == null)
            {
                writer.WriteElementString(name, value.ToString());
            }
            else
            {
                writer.WriteElementString(name, formattable.ToString(null, CultureInfo.InvariantCulture));                
            }
        }

        /// <summary>
        /// An empty element such as &lt;Name/&gt; returns an empty string without going through
        /// ReadFromString; otherwise the element's text is read and handed to the subclass parser.
        /// </summary>
        public virtual object ReadFromXml(XmlReader reader)
        {
            if (reader.IsEmptyElement)
            {
                return string.Empty;
            }
            else
            {
                string val = XmlHelper.ReadElementAsText(reader);
                return ReadFromString(val);
            }
        }

        /// <summary>
        /// Same conversion as FormatQuotedSqlValue, but returns the bare text with no quotes and no
        /// escaping.
        /// </summary>
        public virtual string FormatForQuery(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value", Resources.BaseValueFormatter_SqlLiteralNull);
            }

            IConvertible convertible = value as IConvertible;
            if (convertible == null)
            {
                return value.ToString();
            }

            return Convert.ChangeType(value, typeof(string), CultureInfo.InvariantCulture) as string;
        }

        #region Strongly Typed Value Readers

        /// <summary>
        /// Each typed reader below converts with Convert.ChangeType under the invariant culture. So
        /// GetInt32("42") gives 42, a value out of range such as GetByte(300) throws
        /// OverflowException, and text that does not parse throws FormatException.
        /// </summary>
        public virtual bool GetBoolean(object value)
        {
            return (bool)Convert.ChangeType(value, typeof(bool), CultureInfo.InvariantCulture);
        }

        public virtual byte GetByte(object value)
        {
            return (byte)Convert.ChangeType(value, typeof(byte), CultureInfo.InvariantCulture);
        }

        public virtual byte[] GetBytes(object value)
        {
            throw new NotImplementedException();
        }

        public virtual char GetChar(object value)
        {
            return (char)Convert.ChangeType(value, typeof(char), CultureInfo.InvariantCulture);
        }

        public virtual char[] GetChars(object value)
        {
            throw new NotImplementedException();
        }

        public virtual DateTime GetDateTime(object value)
        {
            return (DateTime)Convert.ChangeType(value, typeof(DateTime), CultureInfo.InvariantCulture);
        }

        public virtual decimal GetDecimal(object value)
        {
            return (decimal)Convert.ChangeType(value, typeof(decimal), CultureInfo.InvariantCulture);
        }

        public virtual double GetDouble(object value)
        {
            return (double)Convert.ChangeType(value, typeof(double), CultureInfo.InvariantCulture);
        }

        public virtual float GetFloat(object value)
        {
            return (float)Convert.ChangeType(value, typeof(float), CultureInfo.InvariantCulture);
        }

        public virtual Guid GetGuid(object value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Null maps to a null Guid?; any other value goes through GetGuid, so a subclass override
        /// of GetGuid decides the result.
        /// </summary>
        public virtual Guid? GetNullableGuid(object value)
        {
            return value == null ? (Guid?)null : GetGuid(value);
        }

        public virtual short GetInt16(object value)
        {
            return (short)Convert.ChangeType(value, typeof(short), CultureInfo.InvariantCulture);
        }

        public virtual int GetInt32(object value)
        {
            return (int)Convert.ChangeType(value, typeof(int), CultureInfo.InvariantCulture);
        }        

        /// <summary>
        /// Null maps to a null int?; anything else is converted exactly as in GetInt32.
        /// </summary>
        public virtual int? GetNullableInt32(object value)
        {
            return value == null ? (int?)null : GetInt32(value);
        }        

        public virtual long GetInt64(object value)
        {
            return (long)Convert.ChangeType(value, typeof(long), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Null returns null; non-convertible objects use ToString, and convertible ones use the
        /// invariant-culture string conversion.
        /// </summary>
        public virtual string GetString(object value)
        {
            IConvertible convertible = value as IConvertible;
            if (convertible == null)
            {
                return value == null ? null : value.ToString();                
            }
            else
            {
                return Convert.ChangeType(convertible, typeof(string), CultureInfo.InvariantCulture) as string;
            }
        }

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Called by ReadFromXml with the element text; each subclass parses it into its own CLR
        /// type.
        /// </summary>
        public abstract object ReadFromString(string value);

        /// <summary>
        /// Reads the value at the given column ordinal of the current row; callers pass ordinals
        /// from their own SELECT lists.
        /// </summary>
        public abstract object ReadFromQuery(IDataReader reader, int columnId);
        
        #endregion

        #endregion
    }
}
