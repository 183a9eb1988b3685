namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using LormeNix.Foundation.UI.Converters;
    using LormeNix.Foundation.Utilities;

    /// <summary>
    /// A TypeConverter to be used only for displaying an Enum.
    /// </summary>
    public static class EnumToDisplayTypeConverter
    {
        /// <summary>
        /// Creates the TypeConverter for the given enumeration type.
        /// </summary>
        /// <param name="enumType">Enumeration type</param>
        /// <returns>The TypeConverter for the given enumeration type</returns>
        public static TypeConverter Create(Type enumType)
        {
            // Throws if enumType is not an enum, from the generic constraint check or from
            // Initialize.
            return (TypeConverter)Activator.CreateInstance(typeof(EnumToDisplayTypeConverter<>).MakeGenericType(enumType));
        }
    }

    /// <summary>
    /// A TypeConverter to be used only for displaying an Enum. 
    /// </summary>
    /// <typeparam name="TEnum">The enumeration to covert to display.</typeparam>
    public class EnumToDisplayTypeConverter<TEnum> : TypeConverter where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        #region Construction

        /// <summary>
        /// Public constructor, TEnum must be an enum
        /// </summary>
        /// <exception cref="System.ArgumentException">TEnum must be an enum type.</exception>
        public EnumToDisplayTypeConverter()
        {
            Initialize();
        }
        #endregion

        public Type EnumType => typeof(TEnum);

        /// <summary>
        /// Gets a value indicating this EnumToDisplayTypeConverter supports a standard list of values.
        /// </summary>
        /// <param name="context">A <see cref="ITypeDescriptorContext"/></param>
        /// <returns>Always returns a true value.</returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Gets a value indicating the StandardValues is an exclusive list.
        /// </summary>
        /// <param name="context">A <see cref="ITypeDescriptorContext"/></param>
        /// <returns>Always returns a true value.</returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Gets a list of Strings representing the Enum type, converted to Displaying form.
        /// </summary>
        /// <param name="context">A <see cref="ITypeDescriptorContext"/></param>
        /// <returns>A sorted StandardValue collection of enum values in their User Interface form (i.e. no underscores).</returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Without a context that resolves a property descriptor, the method returns null
            // rather than a list.
            var enumValues = Enum.GetValues(typeof(TEnum)).Cast<Enum>();
            var descriptor = context != null ? DisplayTypeHelper.GetPropertyDescriptor(context) : null;
            if (descriptor != null)
            {
                EnumToDisplayFilterAttribute filterAttribute = descriptor.Attributes.OfType<EnumToDisplayFilterAttribute>().FirstOrDefault();
                if (filterAttribute != null)
                {
                    foreach (var filterValue in filterAttribute.FilterValues)
                    {
                        if (!Enum.IsDefined(typeof(TEnum), filterValue))
                        {
                            throw new InvalidEnumArgumentException("This property has been configured with an " + nameof(EnumToDisplayFilterAttribute) + " with an unsupported filter value: " + filterValue + ".");
                        }
                    }

                    switch (filterAttribute.FilterType)
                    {
                        case EnumToDisplayFilterType.Include:
                            // Include keeps the filter's order before later sorting; duplicates
                            // are removed by Intersect.
                            enumValues = filterAttribute.FilterValues.Cast<Enum>().Intersect(enumValues);
                            break;
                        case EnumToDisplayFilterType.Exclude:
                            enumValues = enumValues.Except(filterAttribute.FilterValues.Cast<Enum>());
                            break;
                        default:
                            throw new InvalidOperationException("This property has been configured with an " + nameof(EnumToDisplayFilterAttribute) + " with an unsupported filter type.");
                    }
                    // Materialised so the repeated enumeration below does not recompute the set
                    // operations.
                    enumValues = enumValues.ToList();
                }

                // String properties get sorted display texts, enum properties get values sorted by
                // value; any other property type yields null.
                if (typeof(string).Equals(descriptor.PropertyType))
                {
                    var list = new List<string>(enumValues.Count());
                    lock (_enumToStringTable)
                    {
                        foreach (var enumValue in enumValues)
                        {
                            list.Add(_enumToStringTable[enumValue]);
                        }
                    }
                    list.Sort();
                    return new(list);
                }
                else if (typeof(TEnum).Equals(descriptor.PropertyType))
                {
                    return new(enumValues.OrderBy(e => e).ToArray());
                }
            }

            return null;
        }

        /// <summary>
        /// Determines whether or not converting from the given type if possible.
        /// </summary>
        /// <param name="context">A <see cref="ITypeDescriptorContext"/></param>
        /// <param name="sourceType">A <see cref="Type"/></param>
        /// <returns>True if the type is either Enum and its generic argument; and False otherwise.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return typeof(string).Equals(sourceType) || typeof(TEnum).Equals(sourceType);
        }

        /// <summary>
        /// Determines whether or not converting to the given <see cref="Type"/> if possible.
        /// </summary>
        /// <param name="context">A <see cref="ITypeDescriptorContext"/></param>
        /// <param name="destinationType">A <see cref="Type"/></param>
        /// <returns>True if the type is either Enum and its generic argument; and False otherwise.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return typeof(string).Equals(destinationType) || typeof(TEnum).Equals(destinationType);
        }

        /// <summary>
        /// Attempts to convert the object to its enum value.
        /// </summary>
        /// <param name="context">A <see cref="ITypeDescriptorContext"/></param>
        /// <param name="culture">The <see cref="CultureInfo"/> to use.</param>
        /// <param name="value">The object to convert.</param>
        /// <returns>The corresponding Enum value.</returns>
        /// <exception cref="FormatException">
        /// When a valid enumeration value could not be found, 
        /// when <paramref name="value"/> is not in the correct format
        /// or when <paramref name="value"/> is a comma seperated
        /// string but the enumeration type does not support it.
        /// </exception>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value != null)
            {
                {
                    if (value is string)
                    {
                        var strValue = (string)value;
                        // A single name is first looked up by display text and then by the enum's
                        // own name. Several comma-separated names are combined as flags.
                        var values = strValue.Split(',');

                        // if one value
                        if (values.Length == 1)
                        {
                            lock (_stringToEnumTable)
                            {
                                Enum result;
                                // search for enum in language value
                                if (_stringToEnumTable.TryGetValue(strValue, out result))
                                    return result;

                                // search for enum in enum value
                                foreach (var pair in _stringToEnumTable)
                                {
                                    if (pair.Value.ToString() == strValue)
                                    {
                                        return pair.Value;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // if comma separate values
                            ulong flags = 0;
                            lock (_stringToEnumTable)
                            {
                                Enum result;
                                foreach (var str in values)
                                {
                                    if (_stringToEnumTable.TryGetValue(str.Trim(), out result)) // have to trim here because ',' may not eliminate the surrounding whitespace
                                    {
                                        // Values are OR-ed, so naming the same flag
                                        // twice, e.g. "A, A" with A = 2, gives 2.
                                        flags |= Convert.ToUInt64(result);
                                        continue;
                                    }
                                    // Any unknown part abandons the whole string and defers to the
                                    // base converter, which throws.
                                    return base.ConvertFrom(context, culture, value);
                                }
                            }
                            return Enum.ToObject(typeof(TEnum), flags);
                        }
                    }
                    else if (typeof(TEnum).Equals(value.GetType()))
                    {
                        return value;
                    }
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Attempts to convert the enum value to TEnum's string value.
        /// </summary>
        /// <param name="context">A <see cref="ITypeDescriptorContext"/></param>
        /// <param name="culture">The <see cref="CultureInfo"/> to use.</param>
        /// <param name="value">The object to convert.</param>
        /// <param name="destinationType">Either a string or TEnum type.</param>
        /// <returns>A new instance of a string that represents this TEnum's localized value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (value != null)
            {
                if (typeof(string).Equals(destinationType))
                {
                    // Assumes at least one component value; a zero or empty result from EnumHelper
                    // would make values[0] fail.
                    var values = EnumHelper.GetValues((Enum)value);
                    lock (_enumToStringTable)
                    {
                        var result = _enumToStringTable[values[0]];
                        for (int i = 1; i < values.Length; i++)
                        {
                            result += "," + _enumToStringTable[values[i]];
                        }
                        return result;
                    }
                }
                else if (typeof(TEnum).Equals(destinationType))
                {
                    return value;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        private static void Initialize()
        {
            // Double-checked so the tables for each closed TEnum are filled once even when
            // converters are created concurrently.
            if (!_initialized)
            {
                lock (_initializationLockObject)
                {
                    if (!_initialized)
                    {
                        var type = typeof(TEnum);
                        if (!type.IsEnum)
                        {
                            throw new ArgumentException("EnumToDisplayTypeConverter<> must be instantiated with an enum type");
                        }
                        foreach (Enum val in Enum.GetValues(type))
                        {
                            var str = (string)EnumToDisplayConverter.ToDisplayString(val);
                            // If two values share a display text, the later value wins in the
                            // text-to-value table.
                            _stringToEnumTable[str] = val;
                            _enumToStringTable[val] = str;
                        }
                        _initialized = true;
                    }
                }
            }
        }

        /// <summary>
        /// Static fields are per closed generic type, so each enum type has its own tables and
        /// initialisation flag.
        /// </summary>
        private static readonly Dictionary<string, Enum> _stringToEnumTable = new Dictionary<string, Enum>();
        private static readonly Dictionary<Enum, string> _enumToStringTable = new Dictionary<Enum, string>();
        private static readonly object _initializationLockObject = new object();
        private static bool _initialized = false;
    }
}
