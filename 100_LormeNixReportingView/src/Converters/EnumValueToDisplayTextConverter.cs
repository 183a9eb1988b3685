namespace LormeNix.Reporting.View.Converters
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Resources;
	using System.Windows.Data;
	using LormeNix.Reporting.Resources;

	/// <summary>
	///   This class converts an enumeration value into a display name, based on a provided format string.  Converted enum values are cached in a dictionary (one per <see cref="System.Type"/>/<paramref name="parameter" /> combination).
	/// </summary>
	/// <remarks>
	///   This converter accepts a parameter string, which is the format string used to obtain the resource key, in which "{0}" is used as a placeholder for the enum value name.   This format string may also contain "{1}", which is used as a placeholder for the type name.
	/// </remarks>
	public class EnumValueToDisplayTextConverter : IValueConverter
	{
		/// <summary>
		/// Cache key combines the enum type's full name with the format string, e.g.
		/// "Some.Namespace.ImportStatus[EnumValue_{1}_{0}]". Two enums with the same short name in different
		/// namespaces get separate entries.
		/// </summary>
		private const string _cacheKeyFormat = "{0}[{1}]";

		/// <summary>
		///    Converts an enumeration value to a localized display name.
		/// </summary>
		/// <param name="value">
		///    The <see cref = "object" /> value to convert.
		/// </param>
		/// <param name="targetType">
		///    The type of the binding target property.
		/// </param>
		/// <remarks>
		///    <para>
		///       If the supplied <paramref name = "value" /> is an enum value and <paramref name = "parameter" /> is a string, the <paramref name = "value" /> is converted into the associated display name, as defined by the provided format string.
		///    </para>
		///    <para>
		///       If the <paramref name = "value" /> is null or is not an enum value, then null is returned.
		///    </para>
		/// </remarks>
		/// <param name="parameter">
		///    The resource key format string.  It accepts "{0}" as the enum value placeholder and "{1}" as the enum type name placeholder.
		///    <note type="tip">
		///       In the simplest case, the format string may be "EnumValue_{1}_{0}", which will produce the value "EnumValue_MyEnumerationTypeName_MyEnumerationValueName".
		///    </note>
		///    <note type="important">
		///       If a <paramref name="parameter" /> is null or an empty string, then a null value is returned.
		///    </note>
		/// </param>
		/// <returns>
		///   Returns the localized display name or a null value if the enumeration cannot be matched.
		/// </returns>
		public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null)
			{
				// Get the enumeration type, if possible, even if it's defined as a nullable enum type.
				Type enumType;
				// A boxed Nullable<T> that holds a value boxes as T itself, so the nullable branch
				// in IsEnumValue only matters when the runtime type is reported as Nullable<>.
				if (IsEnumValue(value, out enumType))
				{
					// Get the resource key format string, if provided and non-empty.
					var resourceKeyFormat = parameter as string;
					// Whitespace-only format strings are rejected as well as null and empty ones,
					// so no resource lookup is made for them.
					if (! string.IsNullOrWhiteSpace(resourceKeyFormat))
					{
						// Get or build the dictionary that maps enum values to their display names.
						string displayText;
						Dictionary<object, string> dictionary = GetDisplayTextDictionary(enumType, resourceKeyFormat);
						// A value missing from the dictionary, such as a combined flags value that
						// Enum.GetValues does not list, yields null rather than a formatted name.
						if (dictionary != null && dictionary.TryGetValue(value, out displayText))
							return displayText;
					}
				}
			}
			return null;
		}

		/// <summary>
		///    Attempts to convert back, not implemented by this converter.
		/// </summary>
		/// <returns>
		///   Returns <see cref="Binding.DoNothing"/>.
		/// </returns>
		public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}

		/// <summary>
		/// Sets enumType to the enum type itself, or to the single generic argument of
		/// Nullable&lt;&gt;, and returns true only when one was found. The value must not be null.
		/// </summary>
		protected static bool IsEnumValue(object value, out Type enumType)
		{
			enumType = null;
			Type type = value.GetType();
			if (type.IsEnum)
			{
				// Supplied data type is an enum type
				enumType = type;
			}
			else if (type.IsGenericType)
			{
				// Supplied data type is possibly a nullable enum type
				Type genericTypeDefinition = type.GetGenericTypeDefinition();
				if (genericTypeDefinition != null && genericTypeDefinition == typeof (Nullable<>))
				{
					Type[] genericArguments = type.GetGenericArguments();
					if (genericArguments.Length == 1 && genericArguments[0].IsEnum)
					{
						enumType = genericArguments[0];
					}
				}
			}
			return enumType!=null;
		}

		protected static Dictionary<object, string> GetDisplayTextDictionary(Type enumType, string resourceKeyFormat)
		{
			// The dictionary is built once per key and never invalidated, so later culture changes
			// don't refresh display text already cached.
			string cacheKey = string.Format(_cacheKeyFormat, enumType.FullName, resourceKeyFormat);
			Dictionary<object, string> dictionary;
			// The static cache has no locking, so concurrent first use from several threads can
			// race on it.
			if (! _enumDisplayTextCache.TryGetValue(cacheKey, out dictionary))
			{
				// Pre-build dictionary of display text for each enum value using the resource key formatter
				dictionary = BuildDictionary(enumType, resourceKeyFormat);
				_enumDisplayTextCache[cacheKey] = dictionary;
			}
			return dictionary;
		}

		private static Dictionary<object, string> BuildDictionary(Type enumType, string resourceKeyFormat)
		{
			var dictionary = new Dictionary<object, string>();

			foreach (object enumValue in Enum.GetValues(enumType))
			{
				// Pass the enum type name as the second ("{1}") value in the format string
				string resourceKeyName = string.Format(ResourceKeyFormatter.Instance, resourceKeyFormat, enumValue, enumType.Name);
				string displayText = ReportingResourceHelper.GetResourceString(resourceKeyName);
				// Enum.GetValues lists aliased members, which share one underlying value, more
				// than once. Because the boxed values compare equal, the indexer keeps one entry
				// per underlying value.
				dictionary[enumValue] = displayText;
			}

			return dictionary;
		}

		private static Dictionary<string, Dictionary<object, string>> _enumDisplayTextCache = new Dictionary<string, Dictionary<object, string>>();
	}
}
