namespace LormeNix.Reporting.BusinessEntities.OutputContext
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlTypes;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using LormeNix.Reporting.Resources;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Reporting.ReportEngine.Integration;
    using LormeNix.Reporting.SystemHelper;

    /// <summary>
    /// A parameter to be passed into a report to be used when generating the document.
    /// </summary>
    [System.SerializableAttribute]
    public class ParameterValue : BaseEntity
    {
        /// <summary>
        /// The maximum number of characters allowed for the name.
        /// </summary>
        public const int MaxNameLength = 50;

        /// <summary>
        /// The name of the element that represents this class type in the serialised form.
        /// </summary>
        public const string RootElementName = "ParameterValue";

        /// <summary>
        /// Textual representation of a generic quotation mark;
        /// character that signifies the beginning and end 
        /// of a string value.
        /// </summary>
        private const string _quote = "\"";

        /// <summary>
        /// The name of the ReportParameterDefinitionId element.
        /// </summary>
        private const string _reportParameterDefinitionIdElementName = "ReportParameterDefinitionId";

        /// <summary>
        /// The name of the ReportDefinitionId element.
        /// </summary>
        private const string _reportDefinitionIdElementName = "ReportDefinitionId";

        /// <summary>
        /// The name of the OutputSchemeId element.
        /// </summary>
        private const string _outputSchemeIdElementName = "OutputSchemeId";

        /// <summary>
        /// The name of the OutputReportId element.
        /// </summary>
        private const string _outputReportIdElementName = "OutputReportId";

        /// <summary>
        /// The name of the Name element.
        /// </summary>
        private const string _nameElementName = "Name";

        /// <summary>
        /// The name of the Value element.
        /// </summary>
        private const string _valueElementName = "Value";

        /// <summary>
        /// The id of the report parameter.
        /// </summary>
        private Guid? _reportParameterDefinitionId;

        /// <summary>
        /// The id of the report definition.
        /// </summary>
        private Guid? _reportDefinitionId;

        /// <summary>
        /// The id of the output scheme.
        /// </summary>
        private Guid? _outputSchemeId;

        /// <summary>
        /// The id of the output report.
        /// </summary>
        private Guid? _outputReportId;

        /// <summary>
        /// The name of the report parameter value.
        /// </summary>
        private string _name;

        /// <summary>
        /// The value of the report parameter.
        /// </summary>
        private string _value;

        /// <summary>
        /// Unlike the other ids, the block id has no element name constant and is neither written
        /// by WriteToXml nor read by the XML constructor, so it does not survive an XML round trip.
        /// </summary>
        private Guid? _blockId;

        /// <summary>
        /// Gets or sets the id of the report parameter this value belongs to.
        /// </summary>
        public Guid? ReportParameterDefinitionId
        {
            get
            {
                return _reportParameterDefinitionId;
            }

            set
            {
                if (_reportParameterDefinitionId != value)
                {
                    _reportParameterDefinitionId = value;

                    OnPropertyChanged(_reportParameterDefinitionIdElementName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the id of the report definition this value belongs to.
        /// </summary>
        public Guid? ReportDefinitionId
        {
            get
            {
                return _reportDefinitionId;
            }

            set
            {
                if (_reportDefinitionId != value)
                {
                    _reportDefinitionId = value;

                    OnPropertyChanged(_reportDefinitionIdElementName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the id of the output scheme this value belongs to.
        /// </summary>
        public Guid? OutputSchemeId
        {
            get
            {
                return _outputSchemeId;
            }

            set
            {
                if (_outputSchemeId != value)
                {
                    _outputSchemeId = value;

                    OnPropertyChanged(_outputSchemeIdElementName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the id of the output report this value belongs to.
        /// </summary>
        public Guid? OutputReportId
        {
            get
            {
                return _outputReportId;
            }

            set
            {
                if (_outputReportId != value)
                {
                    _outputReportId = value;

                    OnPropertyChanged(_outputReportIdElementName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the report parameter value.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                if (_name != value)
                {
                    _name = value;

                    OnPropertyChanged(_nameElementName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the report parameter.
        /// </summary>
        public string Value
        {
            get
            {
                return _value;
            }

            set
            {
                if (_value != value)
                {
                    _value = value;

                    OnPropertyChanged(_valueElementName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the block id of the report parameter value.
        /// </summary>
        public Guid? BlockId
        {
            get
            {
                return _blockId;
            }

            set
            {
                if (_blockId != value)
                {
                    _blockId = value;

                    OnPropertyChanged(nameof(BlockId));
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterValue"/> class.
        /// </summary>
        public ParameterValue()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterValue"/> class.
        /// </summary>
        /// <param name="id">The id of this parameter value.</param>
        /// <param name="reportParameterDefinitionId">The id of the report parameter definition this value belongs to</param>
        /// <param name="reportDefinitionId">The id of the report definition</param>
        /// <param name="outputSchemeId">The outputSchemeId which this BOM refers to</param>
        /// <param name="outputReportId">The outputReportId which this BOM refers to</param>
        /// <param name="name">The name of the report parameter value.</param>
        /// <param name="value">The value of the report parameter.</param>
        /// <param name="blockId">The id of the report parameter block Id.</param>
        /// <param name="timestamp">The concurrency timestamp.</param>
        public ParameterValue(
            Guid id,
            Guid? reportParameterDefinitionId,
            Guid? reportDefinitionId,
            Guid? outputSchemeId,
            Guid? outputReportId,
            string name,
            string value,
            Guid? blockId,
            SqlBinary timestamp)
            : base(id)
        {
            _reportParameterDefinitionId = reportParameterDefinitionId;
            _reportDefinitionId = reportDefinitionId;
            _outputSchemeId = outputSchemeId;
            _outputReportId = outputReportId;
            _name = name;
            _value = value;
            _blockId = blockId;
            // Set last so every field already holds its stored value when the concurrency
            // timestamp is attached.
            TimeStamp = timestamp;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterValue"/> class.
        /// </summary>
        /// <param name="node">The <see cref="XmlNode"/> to de-serialize.</param>
        public ParameterValue(XmlNode node)
        {
            // Child elements may come in any order; unknown elements are ignored, and a repeated
            // element overwrites the value read earlier.
            foreach (XmlNode childNode in node)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    switch (childNode.Name)
                    {
                        case "Id":
                            XmlHelper.Deserialise(childNode, "Id", Guid.TryParse, ref _id);
                            break;
                        case _reportParameterDefinitionIdElementName:
                            XmlHelper.DeserialiseNullable(
                                childNode,
                                _reportParameterDefinitionIdElementName,
                                Guid.TryParse,
                                ref _reportParameterDefinitionId);
                            break;
                        case _reportDefinitionIdElementName:
                            XmlHelper.DeserialiseNullable(
                                childNode,
                                _reportDefinitionIdElementName,
                                Guid.TryParse,
                                ref _reportDefinitionId);
                            break;
                        case _outputSchemeIdElementName:
                            XmlHelper.DeserialiseNullable(
                                childNode,
                                _outputSchemeIdElementName,
                                Guid.TryParse,
                                ref _outputSchemeId);
                            break;
                        case _outputReportIdElementName:
                            XmlHelper.DeserialiseNullable(
                                childNode,
                                _outputReportIdElementName,
                                Guid.TryParse,
                                ref _outputReportId);
                            break;
                        case _nameElementName:
                            XmlHelper.Deserialise(childNode, _nameElementName, ref _name);
                            break;
                        case _valueElementName:
                            XmlHelper.Deserialise(childNode, _valueElementName, ref _value);
                            break;
                    }
                }
            }

            // Name is the only element checked after reading; a missing or blank Name raises a
            // deserialisation error reporting the id, while missing id elements just leave those
            // fields null.
            if (string.IsNullOrWhiteSpace(_name))
            {
                XmlHelper.RaiseDeserialisationError(
                    ReportingResourceHelper.GetResourceString,
                    "JobPersistence_ParamValueNameErrorFormat",
                    _id);
            }
        }

        /// <summary>
        /// Cast a string value to one of the permissible .NET value types.
        /// </summary>
        /// <param name="value">The string representation of the value.</param>
        /// <param name="dataType">The type to cast the string to.</param>
        /// <param name="internalValue">flag to determine locale sensitive values</param>
        /// <returns>The .NET representation of the value.</returns>
        /// <remarks>
        /// Valid values for <paramref name="dataType"/> is limited to:
        /// <list type="bullet">
        /// <item><see cref="System.TypeCode.Char"/>.</item>
        /// <item><see cref="System.TypeCode.DateTime"/>.</item>
        /// <item><see cref="System.TypeCode.Decimal"/>.</item>
        /// <item><see cref="System.TypeCode.Double"/>.</item>
        /// <item><see cref="System.TypeCode.Int32"/>.</item>
        /// <item><see cref="System.TypeCode.Int64"/>.</item>
        /// <item><see cref="System.TypeCode.Boolean"/>.</item>
        /// <item><see cref="System.TypeCode.String"/>.</item>
        /// </list>
        /// All other values will result in a null value being returned.
        /// </remarks>
        public static object ConvertStringToValueType(string value, TypeCode dataType, bool internalValue)
        {
            if (value == null)
            {
                return null;
            }

            // Sometimes we want the locale sensitive value rather than the internal value.
            // e.g. When parsing a date for a SQL query should be the internal value.
            CultureInfo culture = internalValue ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;

            switch (dataType)
            {
                case TypeCode.Char:
                    char charValue;
                    return char.TryParse(value, out charValue) ? (object)charValue : null;
                case TypeCode.DateTime:
                    DateTime dateValue;

                    // Internal dates are parsed with RoundtripKind so the Kind and offset written
                    // by the "o" format in ConvertValueToString come back unchanged.
                    if (internalValue)
                    {
                        // RoundTrip the date during String->Date
                        return DateTime.TryParse(
                            value,
                            CultureInfo.InvariantCulture,
                            DateTimeStyles.RoundtripKind,
                            out dateValue)
                                ? (object)dateValue
                                : null;
                    }

                    return DateTime.TryParse(
                        value,
                        CultureInfo.CurrentCulture,
                        DateTimeStyles.None,
                        out dateValue)
                           ? (object)dateValue
                           : null;
                case TypeCode.Decimal:
                    decimal decimalValue;
                    // Only AllowDecimalPoint and AllowLeadingSign are passed, so thousands separators,
                    // exponents and surrounding whitespace all fail the parse and yield null:
                    // "1,000.5" returns null, "-1.5" returns -1.5 and "12.5" returns 12.5.
                    return decimal.TryParse(value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, culture, out decimalValue)
                               ? (object)decimalValue
                               : null;
                case TypeCode.Double:
                    double doubleValue;
                    return double.TryParse(value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowExponent, culture, out doubleValue)
                               ? (object)doubleValue
                               : null;
                case TypeCode.Int32:
                    int int32Value;
                    // Integers are parsed with the current culture's default integer style,
                    // independent of internalValue; text out of range such as "3000000000" fails
                    // and yields null.
                    return int.TryParse(value, out int32Value) ? (object)int32Value : null;
                case TypeCode.Int64:
                    long int64Value;
                    return long.TryParse(value, out int64Value) ? (object)int64Value : null;
                case TypeCode.Boolean:
                    bool booleanValue;

                    if (bool.TryParse(value, out booleanValue))
                    {
                        return booleanValue;
                    }

                    // An empty string counts as false, but any other text that is not "True" or
                    // "False" (case-insensitive) returns null, so "1" and "yes" are rejected.
                    return string.IsNullOrEmpty(value) ? (object)false : null;
                case TypeCode.String:
                    return value;
            }

            // Type codes not handled above fall through to null, the same result as a failed
            // parse, so callers cannot tell the two apart.
            return null;
        }

        /// <summary>
        /// Cast a string value to a list of one of the permissible .NET value types.
        /// </summary>
        /// <param name="value">The string representation of the value.</param>
        /// <param name="dataType">The type to cast the string to.</param>
        /// <param name="internalValue">flag to determine locale sensitive values</param>
        /// <returns>A list of the .NET representations of the values.</returns>
        /// <remarks>
        /// Valid values for <paramref name="dataType"/> is limited to:
        /// <list type="bullet">
        /// <item><see cref="System.TypeCode.Char"/>.</item>
        /// <item><see cref="System.TypeCode.DateTime"/>.</item>
        /// <item><see cref="System.TypeCode.Decimal"/>.</item>
        /// <item><see cref="System.TypeCode.Double"/>.</item>
        /// <item><see cref="System.TypeCode.Int32"/>.</item>
        /// <item><see cref="System.TypeCode.Int64"/>.</item>
        /// <item><see cref="System.TypeCode.Boolean"/>.</item>
        /// <item><see cref="System.TypeCode.String"/>.</item>
        /// </list>
        /// All other values will result in a null value being returned.
        /// </remarks>
        public static List<object> ConvertStringToMultiValueType(string value, TypeCode dataType, bool internalValue)
        {
            if (value != null)
            {
                // Each piece is converted on its own and a failed piece becomes a null entry
                // rather than being dropped, so the output has one entry per piece: "1;x;3" as
                // Int32 gives 1, null, 3.
                var values = GetDefinedValues(value);

                var multiValues = new List<object>();
                foreach (var temp in values)
                {
                    multiValues.Add(ConvertStringToValueType(temp, dataType, internalValue));
                }

                return multiValues;
            }

            // A null input gives null, while an empty string gives an empty list, because
            // GetDefinedValues returns no items for it.
            return null;
        }

        /// <summary>
        /// Cast a value of one of the permissible .NET value types to a string.
        /// </summary>
        /// <param name="value">The .NET representation of the value.</param>
        /// <param name="dataType">The .NET type of the value.</param>
        /// <param name="culture">The locale of the string value.</param>
        /// <returns>The string representation of the .NET value.</returns>
        /// <remarks>
        /// Valid values for <paramref name="dataType"/> is limited to:
        /// <list type="bullet">
        /// <item><see cref="System.TypeCode.Char"/>.</item>
        /// <item><see cref="System.TypeCode.DateTime"/>.</item>
        /// <item><see cref="System.TypeCode.Decimal"/>.</item>
        /// <item><see cref="System.TypeCode.Double"/>.</item>
        /// <item><see cref="System.TypeCode.Int32"/>.</item>
        /// <item><see cref="System.TypeCode.Int64"/>.</item>
        /// <item><see cref="System.TypeCode.Boolean"/>.</item>
        /// <item><see cref="System.TypeCode.String"/>.</item>
        /// </list>
        /// All other values will result in an empty string being returned.
        /// </remarks>
        public static string ConvertValueToString(object value, TypeCode dataType, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // Strings are returned as-is whatever dataType says, so an already-textual value is
            // never reformatted.
            string textValue = value as string;
            if (textValue != null)
            {
                return textValue;
            }

            switch (dataType)
            {
                case TypeCode.Char:
                    return XmlConvert.ToString((char)value);
                case TypeCode.DateTime:
                    // The "o" round-trip format is culture-independent, so the culture argument
                    // does not change the text for dates; this matches the RoundtripKind parse
                    // used for internal values.
                    return ((DateTime)value).ToString("o", culture);
                case TypeCode.Decimal:
                    decimal dVal = (decimal)value;
                    return dVal.ToString(culture);
                case TypeCode.Double:
                    double dblVal = (double)value;
                    // Uses the default ToString format for the culture given, so the decimal
                    // separator follows that culture and must match the culture used later to
                    // parse it back.
                    return dblVal.ToString(culture);
                case TypeCode.Int32:
                    return XmlConvert.ToString((int)value);
                case TypeCode.Int64:
                    return XmlConvert.ToString((long)value);
                case TypeCode.Boolean:
                    // Bools use special sentinel values that fail the common ToString.
                    return XmlConvert.ToString((bool)value);
                // Unknown type codes are grouped with String and use ToString, so they produce the
                // object's own text, not an empty string.
                default:
                case TypeCode.String:
                    return value.ToString();
            }
        }

        /// <summary>
        /// Cast a multi-value of one of the permissible .NET value types to a string.
        /// </summary>
        /// <param name="values">The .NET representation of the value.</param>
        /// <param name="dataType">The .NET type of the value.</param>
        /// <param name="culture">The locale of the string value.</param>
        /// <param name="quoteValues">True to quote the values in the resulting serialized value.</param>
        /// <returns>The string representation of the .NET value.</returns>
        /// <remarks>
        /// Valid values for <paramref name="dataType"/> is limited to:
        /// <list type="bullet">
        /// <item><see cref="System.TypeCode.Char"/>.</item>
        /// <item><see cref="System.TypeCode.DateTime"/>.</item>
        /// <item><see cref="System.TypeCode.Decimal"/>.</item>
        /// <item><see cref="System.TypeCode.Double"/>.</item>
        /// <item><see cref="System.TypeCode.Int32"/>.</item>
        /// <item><see cref="System.TypeCode.Int64"/>.</item>
        /// <item><see cref="System.TypeCode.Boolean"/>.</item>
        /// <item><see cref="System.TypeCode.String"/>.</item>
        /// </list>
        /// All other values will result in an empty string being returned.
        /// </remarks>
        public static string ConvertMultiValueToString(ICollection<object> values, TypeCode dataType, CultureInfo culture, bool quoteValues)
        {
            if (values == null || values.Count == 0)
            {
                return string.Empty;
            }

            var returnString = new StringBuilder();

            var firstValue = true;
            foreach (var testValue in values)
            {
                if (!firstValue)
                {
                    // Items are always joined with ";" even if the input used ",", so the output
                    // is normalised to semicolon separators: values 1 and 2 give "1;2".
                    returnString.Append(";");
                }
                else
                {
                    firstValue = false;
                }

                string retValue;

                // Convert valid options into raw values
                var validValue = testValue as ValidParameterValue;
                // Items wrapped as ValidParameterValue are unwrapped to their DataValue so the
                // stored string holds the raw value, not the wrapper.
                if (validValue != null)
                {
                    retValue = ConvertValueToString(validValue.DataValue, dataType, culture);
                }
                else
                {
                    retValue = ConvertValueToString(testValue, dataType, culture);
                }

                if (quoteValues)
                {
                    retValue = MakeQuotedString(retValue);
                }

                returnString.Append(retValue);
            }

            return returnString.ToString();
        }

        /// <summary>
        /// Convert values with separators into quoted strings
        /// </summary>
        /// <param name="valueToAdd">The value to add for serialization</param>
        /// <returns>The sanitized value</returns>
        public static string MakeQuotedString(string valueToAdd)
        {
            // Need to add quotes to items with separator characters.
            bool quotesNeeded = valueToAdd.Contains(";") || valueToAdd.Contains(",");

            // Only values containing ";" or "," are quoted, and only when not already wrapped in
            // quotes at both ends: a,b becomes "a,b", while "a,b" is left as it is. Embedded
            // quotes are not escaped.
            if (quotesNeeded && (!valueToAdd.StartsWith(_quote, StringComparison.Ordinal)
                                 || !valueToAdd.EndsWith(_quote, StringComparison.Ordinal)))
            {
                valueToAdd = _quote + valueToAdd + _quote;
            }

            return valueToAdd;
        }

        /// <summary>
        /// Write the instance of this class to a XmlWriter.
        /// </summary>
        /// <param name="writer">The XmlWriter to write this class to.</param>
        /// <param name="parameterValue">The instance of the parameter value to write.</param>
        public static void WriteToXml(XmlWriter writer, ParameterValue parameterValue)
        {
            writer.WriteStartElement(RootElementName);
            // Element order here is the order readers see, but the XML constructor matches
            // elements by name, so reordering does not break reading. BlockId is not written.
            XmlHelper.WriteGuidElement(writer, "Id", parameterValue.Id);
            XmlHelper.WriteNullableGuidElement(writer, _reportParameterDefinitionIdElementName, parameterValue.ReportParameterDefinitionId);
            XmlHelper.WriteNullableGuidElement(writer, _reportDefinitionIdElementName, parameterValue.ReportDefinitionId);
            XmlHelper.WriteNullableGuidElement(writer, _outputSchemeIdElementName, parameterValue.OutputSchemeId);
            XmlHelper.WriteNullableGuidElement(writer, _outputReportIdElementName, parameterValue.OutputReportId);
            XmlHelper.Serialise(writer, _nameElementName, parameterValue.Name);
            XmlHelper.Serialise(writer, _valueElementName, parameterValue.Value);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the XmlNode and returns parameter value representing
        /// the node.
        /// </summary>
        /// <param name="node">The XmlNode containing the serialized representation of the ParameterValue.</param>
        /// <returns>The object representation of the XmlNode.</returns>
        public static ParameterValue ReadFromXml(XmlNode node)
        {
            return new ParameterValue(node);
        }

        /// <summary>
        /// Looks for items that are separated.
        /// Items can be in    1,2,3 or "1,2","3",4.
        /// </summary>
        /// <param name="parameterValue">The parameter value to extract items from</param>
        /// <returns>The list of raw parameter values</returns>
        private static List<string> GetDefinedValues(string parameterValue)
        {
            var retVal = new List<string>();
            if (!string.IsNullOrEmpty(parameterValue))
            {
                // Quoted parsing runs only when a quote appears anywhere in the text; otherwise
                // the quick split below applies.
                if (parameterValue.Contains(_quote))
                {
                    // this is tricky. It is possible that the values are quoted
                    // e.g. "a",b,"c",d
                    // To determine separators, we count quote characters.
                    // We count up until we find an odd-numbered quote (i.e. open quote)
                    // We count on until we find an even-numbered quote (i.e. closing quote)
                    // Then we expect a separator character.
                    // Valid separator characters are ; and ,
                    // We won't worry about leading or trailing spaces as the validation stuff won't allow them.

                    var escapeSequenceStarted = false;
                    var inQuotedText = false;
                    var needSeparator = false;
                    var currentValue = new StringBuilder();

                    foreach (var x in parameterValue)
                    {
                        switch (x)
                        {
                            // A quote preceded by a backslash is kept as a literal; the backslash
                            // itself stays in the value too, so \" yields both characters.
                            case '"':
                                {
                                    if (escapeSequenceStarted)
                                    {
                                        // Handle escaped quote character.
                                        currentValue.Append(x);
                                    }
                                    else
                                    {
                                        // A closing quote ends the item immediately, so text after
                                        // it and before the next separator goes into the following
                                        // item.
                                        inQuotedText = !inQuotedText;
                                        if (!inQuotedText)
                                        {
                                            // We found our closing quote.
                                            retVal.Add(currentValue.ToString());
                                            currentValue = new StringBuilder();

                                            // We need to consume this quote
                                            needSeparator = true;
                                        }
                                    }

                                    escapeSequenceStarted = false;
                                    break;
                                }

                            case '\\':
                                {
                                    escapeSequenceStarted = true;
                                    currentValue.Append(x);
                                    break;
                                }

                            // Both "," and ";" separate items; inside quotes they are kept as part
                            // of the value, so "1,2","3",4 gives 1,2 then 3 then 4.
                            case ',':
                            case ';':
                                {
                                    // Test for the separator.
                                    // shouldn't ever get an open quote at the same time as a separator,
                                    // but just to be sure be strict about checking for it as well.
                                    if (needSeparator)
                                    {
                                        needSeparator = false;
                                    }
                                    else
                                    {
                                        // Need to check if it is quoted (and inside the quotes)
                                        if (inQuotedText)
                                        {
                                            // Just normal non-separator characters
                                            currentValue.Append(x);
                                        }
                                        else
                                        {
                                            // We found an unquoted separator.
                                            retVal.Add(currentValue.ToString());
                                            currentValue = new StringBuilder();

                                            // If we encounter a comma, we don't need a separator because that comma serves that purpose!
                                            needSeparator = false;
                                        }
                                    }

                                    escapeSequenceStarted = false;
                                    break;
                                }

                            default:
                                {
                                    currentValue.Append(x);
                                    escapeSequenceStarted = false;
                                    break;
                                }
                        }
                    }

                    // We finished off the string without a separator, so we are consuming the end of the string so we are done.
                    if (currentValue.Length > 0)
                    {
                        retVal.Add(currentValue.ToString());
                    }
                }
                else
                {
                    // Easier case (no quotes), just replace "," with ";" and then use split.
                    string[] items = parameterValue.Replace(",", ";").Split(new[] { ';' });
                    retVal.AddRange(items);
                }
            }

            return retVal;
        }
    }
}
